/*
 * Connects the SQL Server settings in the owner's configuration to both the command line and a set
 * of form controls. The constructor makes sure a SqlServerHelperConfig object exists, and every
 * later read or write goes through myconfig to that one shared object. ParseCommandLine fills it
 * from arguments, while the overridden form methods hand it to a SqlServerHelperUI. InitialiseForm
 * must run before the field-copying methods, because the UI's controls only exist after it.
 */
using System;
using System.Windows.Forms;
using DALSATO.APP;
using DALSATO.GEN;

namespace DALSATO.APP
{
	internal class SqlServerHelperController : DatabaseHelperController
	{
		/// <summary>
		/// One UI instance serves this controller for its whole life; its controls are rebuilt on
		/// each InitialiseForm.
		/// </summary>
		SqlServerHelperUI myForm=new SqlServerHelperUI();

		internal SqlServerHelperController(SchemaGeneratorController o) : base(o)
		{
			// Creating the config here lets ParseCommandLine and the form methods write to it
			// without null checks.
			if(owner.Config.SchemaGeneratorConfig.SqlServerHelperConfig==null)
			{
				owner.Config.SchemaGeneratorConfig.SqlServerHelperConfig=new SqlServerHelperConfig();
			}
		}
		private SqlServerHelperConfig myconfig
		{
			set
			{
				owner.Config.SchemaGeneratorConfig.SqlServerHelperConfig=value;
			}
			get
			{
				return owner.Config.SchemaGeneratorConfig.SqlServerHelperConfig;
			}
		}

		internal override void ParseCommandLine(string[] args)
		{				
			for(int a=0;a<args.Length;a++)
			{
				// Flags match case-insensitively after the leading dash, so -SQLAuth and -sqlauth
				// both switch off Windows authentication; arguments that match no flag are
				// skipped.
				if(args[a][0]=='-' && args[a].Substring(1).ToLower()=="sqlauth")
				{
					myconfig.WindowsAuthentication=false;				
				}
				else
				if(args[a][0]=='-' && args[a].Substring(1).ToLower()=="username")
				{
					// A valued flag in last position has no value to read, so it fails instead of
					// indexing past the array.
					if(a==args.Length-1)
						throw new GeneratorException("Username value not present (-username value)");

					myconfig.Username=args[a+1];
					// Skipping the consumed value stops it being scanned as a flag, e.g. -server
					// db1 -database x sets ServerName to db1 and DatabaseName to x.
					a++;
						
				}
				else
				if(args[a][0]=='-' && args[a].Substring(1).ToLower()=="password")
				{
					if(a==args.Length-1)
						throw new GeneratorException("Password value not present (-password value)");

					myconfig.Password=args[a+1];
					a++;
				}
				else
				if(args[a][0]=='-' && args[a].Substring(1).ToLower()=="database")
				{
					if(a==args.Length-1)
						throw new GeneratorException("Datagbase name not present (-database name)");

					myconfig.DatabaseName=args[a+1];
					a++;
				}
				else
				if(args[a][0]=='-' && args[a].Substring(1).ToLower()=="server")
				{
					if(a==args.Length-1)
						throw new GeneratorException("Server name not present (-server name)");

					myconfig.ServerName=args[a+1];
					a++;
				}				
			}	
		}




		#region baseform related stuff...
		// inherated virtual functions

		public override void SetConfigFields()
		{	
			// Copies the form's current values into the config.
			myForm.SetHelperConfigFields(myconfig);
		}
	
		public override void GetConfigFields()
		{
			// Loads the config's values into the form controls.
			myForm.GetHelperConfigFields(myconfig);			
		}

		public override void RemoveForm(LayoutPanel panel)
		{
			myForm.RemoveHelperForm(panel);
		}
			
	
		public override void InitialiseForm(LayoutPanel panel) 
		{
			myForm.InitialiseHelperForm(panel) ;
		}
		#endregion
	}
}
