/*
 * Database helper for OLE DB sources. It reads provider, data source, database name and Windows
 * security switches into the OleDbHelperConfig stored under the owner's schema generator config.
 * It hands control layout and config transfer to an OleDbHelperUI. The constructor creates that
 * config section when it is absent, so the myconfig property can be read and written without null
 * checks afterwards.
 */
using System;
using System.Windows.Forms;
using DALSATO.GEN;
using Microsoft.Win32;

namespace DALSATO.APP
{
	/// <summary>
	/// Summary description for OleDbHelperController.
	/// </summary>
	internal class OleDbHelperController : DatabaseHelperController
	{
		#region Overrides

		internal OleDbHelperController (SchemaGeneratorController o) : base(o)
		{
			if (this.owner.Config.SchemaGeneratorConfig.OleDbHelperConfig == null)
				this.owner.Config.SchemaGeneratorConfig.OleDbHelperConfig = new OleDbHelperConfig();
		}

		private OleDbHelperConfig myconfig
		{
			get { return this.owner.Config.SchemaGeneratorConfig.OleDbHelperConfig; }
			set { this.owner.Config.SchemaGeneratorConfig.OleDbHelperConfig = value; }
		}


		/// <summary>
		/// Switches are matched case-insensitively after a leading '-'. The switches -provider,
		/// -database and -source consume the next argument, which the i++ then skips. The switch
		/// -windows takes no value, and unrecognised arguments are ignored. Example:
		/// {"-Source","a.mdb","-windows"} sets DataSource to a.mdb and WindowsSecurity to true.
		/// </summary>
		internal override void ParseCommandLine(string[] args)
		{
			for (int i=0; i<args.Length; i++)
			{
				if ((args[i][0] == '-') && (args[i].Substring(1).ToLower() == "provider"))
				{
					// A value switch in last position has nothing to read, so it throws rather
					// than indexing past the end of args.
					if (i == args.Length-1)
						throw new GeneratorException("OLE DB provider name not present on the command line (-provider name)");
					myconfig.Provider = args[i+1];
					i++;
				}
				else if ((args[i][0] == '-') && (args[i].Substring(1).ToLower() == "database"))
				{
					if (i == args.Length-1)
						throw new GeneratorException("Database name not present on the command line (-database name)");
					myconfig.DatabaseName = args[i+1];
					i++;
				}
				else if ((args[i][0] == '-') && (args[i].Substring(1).ToLower() == "windows"))
				{
					myconfig.WindowsSecurity = true;
				}
				else if ((args[i][0] == '-') && (args[i].Substring(1).ToLower() == "source"))
				{
					if (i == args.Length-1)
						throw new GeneratorException("Data source name was not present (-source name)");
					myconfig.DataSource = args[i+1];
					i++;
				}
			}
		}

		/// <summary>
		/// Copies the form's current values into the config, because the UI's Set method reads from
		/// its controls.
		/// </summary>
		public override void SetConfigFields()
		{
			myForm.SetHelperConfigFields(myconfig);
		}

		/// <summary>
		/// Copies the config into the form's controls.
		/// </summary>
		public override void GetConfigFields()
		{
			myForm.GetHelperConfigFields(myconfig);
		}

		public override void RemoveForm (LayoutPanel panel)
		{
			myForm.RemoveHelperForm(panel);
		}

		public override void InitialiseForm (LayoutPanel panel)
		{
			myForm.InitialiseHelperForm(panel);
		}

		#endregion

		OleDbHelperUI myForm = new OleDbHelperUI();
	}

}
