/*
 * Plain holder for command-line arguments, a template definition string and a Cancelled flag that
 * starts true.
 */
using System.Windows.Forms;

namespace DALSATO.APP
{
	internal class NewGeneratorParams
	{
		internal string[] CommandLineArgs = null;
		internal string TemplateDefinition = "";
		internal bool Cancelled = true;
	}
}
