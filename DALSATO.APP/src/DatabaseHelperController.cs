/*
 * Abstract base for database helpers attached to a SchemaGeneratorController: each keeps its owner
 * and must implement command-line parsing, config transfer, and adding or removing its controls on
 * a LayoutPanel.
 */
using System.Windows.Forms;

namespace DALSATO.APP
{
	/// <summary>
	/// Summary description for DatabaseHelperController.
	/// </summary>
	internal abstract class DatabaseHelperController : DynamicForm
	{
		#region Methods

		internal abstract void ParseCommandLine(string[] args);
		public abstract void SetConfigFields();
		public abstract void GetConfigFields();
		public abstract void RemoveForm(LayoutPanel panel);
		public abstract void InitialiseForm (LayoutPanel panel);
		#endregion Methods
		protected SchemaGeneratorController owner = null;
		internal DatabaseHelperController (SchemaGeneratorController o)
		{
			this.owner = o;
		}
	}
}
