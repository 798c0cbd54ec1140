/*
 * Generator controller with no settings of its own. The constructor makes sure a
 * NoneGeneratorConfig exists on the shared GeneratorConfig. Each step then goes to the base class
 * and to a NoneGeneratorUI whose methods do nothing. Setup runs the base before the UI, and
 * removal runs the UI before the base.
 */
using System.Windows.Forms;
using DALSATO.GEN;
using DALSATO.UTL;
using Microsoft.Win32;

namespace DALSATO.APP
{
	/// <summary>
	/// Summary description for NoneGeneratorController.
	/// </summary>
	public class NoneGeneratorController : GeneratorController
	{
		private NoneGeneratorUI myForm = new NoneGeneratorUI();

		public NoneGeneratorController(GeneratorConfig cfg) : base(cfg)
		{
			// Creating the section on demand means the later SetConfigFields and GetConfigFields
			// calls hand the UI an existing object.
			if (cfg.NoneGeneratorConfig == null)
				cfg.NoneGeneratorConfig = new NoneGeneratorConfig();
		}

		public override void ParseCommandLine(string[] args)
		{
			base.ParseCommandLine (args);
		}

		public override void SetConfigFields()
		{
			base.SetConfigFields ();
			myForm.SetConfigFields(config.NoneGeneratorConfig);
		}

		public override void GetConfigFields()
		{
			base.GetConfigFields ();
			myForm.GetConfigFields(config.NoneGeneratorConfig);
		}

		public override void RemoveForm (LayoutPanel leftpanel)
		{
			myForm.RemoveForm(leftpanel);
			base.RemoveForm (leftpanel);
		}

		public override void InitialiseForm (LayoutPanel leftpanel)
		{
			base.InitialiseForm (leftpanel);
			myForm.InitialiseForm(leftpanel);
		}

	}
	/// <summary>
	/// Every method here has an empty body, so this generator adds no controls and moves no
	/// settings.
	/// </summary>
	internal class NoneGeneratorUI
	{
		#region Methods

		internal void SetConfigFields(NoneGeneratorConfig config)
		{
		}

		internal void GetConfigFields(NoneGeneratorConfig config)
		{
		}

		internal void RemoveForm(LayoutPanel panel)
		{
		}

		internal void InitialiseForm(LayoutPanel panel) 
		{
		}

		#endregion Methods
	}
}
