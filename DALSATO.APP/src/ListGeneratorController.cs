using System;
using System.Windows.Forms;

using DALSATO.GEN;

namespace DALSATO.APP
{

	/// <summary>
	/// A subclass of GeneratorController associated with a list generator.
	/// </summary>
	public class ListGeneratorController:GeneratorController
	{
		private ListGeneratorUI myForm=new ListGeneratorUI();

		public ListGeneratorController (GeneratorConfig cfg):base(cfg)
		{
			// Gives the command line and the form a config object to write into.
			if (cfg.ListGeneratorConfig==null) cfg.ListGeneratorConfig=new ListGeneratorConfig();

		} // end of constructor	

		public override void ParseCommandLine (string[] args)
		{
			for (int i=0; i<args.Length; i++)
			{
				// Matches "-filename" in any case. The value is the next argument, which ++i
				// consumes so it is not scanned as an option. If it is the last argument, it is
				// ignored.
				if (args [i][0] == '-' && args [i].Substring (1).ToLower () == "filename" && i < args.Length-1)
				{
					config.ListGeneratorConfig.InputFile = args [++i].Trim ();
				}
				if (args [i][0] == '-' && args [i].Substring (1).ToLower () == "headings")
				{
					config.ListGeneratorConfig.ColumnHeadings = true;
				}
			}
			// The base class still receives the full array, including these options.
			base.ParseCommandLine (args);
		}

		public override void SetConfigFields ()
		{	// Set all GUI control's values into the generator configuration object.
			base.SetConfigFields ();
			myForm.SetConfigFields (config.ListGeneratorConfig);
		}

		public override void GetConfigFields ()
		{	// Get configuration object values and set them into all GUI controls.
			base.GetConfigFields ();
			myForm.GetConfigFields (config.ListGeneratorConfig);
		}

		public override void RemoveForm (LayoutPanel leftpanel)
		{
			myForm.RemoveForm (leftpanel);
			base.RemoveForm (leftpanel);
		}

		public override void InitialiseForm (LayoutPanel leftpanel)
		{
			// Base fields are laid out first, so these rows appear below them on the same cursor.
			// RemoveForm undoes the two steps in reverse order.
			base.InitialiseForm (leftpanel);
			myForm.InitialiseForm (leftpanel);
		}

	} // class
}// namespace
