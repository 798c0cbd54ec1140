/*
 * Produces a fixed block of explanatory text through the base generator's write calls, with one
 * value looked up from the template variables. SetTemplateInfo stores name/value pairs, and
 * GenerateSource reads one of them back, so the variables must be set before the text is generated
 * for the version to appear. The remaining overrides hand the base class the executing assembly, a
 * template definition read from that assembly, and a license built from an embedded string.
 */
using System;
using System.Reflection;
using DALSATO.GEN;


namespace DALSATO.USER
{
	/// <summary>
	/// Nearly all behaviour comes from the base generator; this class only overrides the hooks it
	/// calls.
	/// </summary>
	internal class Af3531661_0e80_4833_a609_46666d4f3b85: DALSATO.GEN.NoneGenerator
	{
		
		/// <summary>
		/// Emits the text in the order written. GenWriteLine ends each output line, while GenWrite
		/// leaves the line open so later pieces join it.
		/// </summary>
		protected override void GenerateSource()
		{
			base.GenWriteLine("Template Header");
			base.GenWriteLine("===============");
			base.GenWriteLine("");
			base.GenWriteLine("This sample demonstrates additional features of the <DalsatoTemplate> header");
			base.GenWriteLine("");
			base.GenWriteLine("======================================================================");
			base.GenWriteLine("Example 9-1:");
			base.GenWriteLine("");
			base.GenWriteLine("This template defines an output file name using the <Output> element. The output");
			base.GenWriteLine("language determines the syntax colouring used in the editor. The output language");
			base.GenWriteLine("also determines the syntax for line numbering (if supported by the language) and");
			base.GenWriteLine("the syntax of @USERCODE directives.");
			base.GenWriteLine("");
			base.GenWriteLine("======================================================================");
			base.GenWriteLine("Example 9-2:");
			base.GenWriteLine("");
			base.GenWriteLine("The template is assigned a version number using the <Version> element. The version");
			base.GenWrite("number can be included in the text eg '");
			base.GenWrite("");
			// This reads the value that SetTemplateInfo stores under "TemplateVersion", so the two
			// keys must stay spelled the same.
			GenWrite(base.GetTemplateVariable("TemplateVersion"));
			base.GenWriteLine("'");
			base.GenWriteLine("");
			base.GenWriteLine("======================================================================");
			base.GenWriteLine("Example 9-3:");
			base.GenWriteLine("");
			base.GenWriteLine("The template has an associated help file. If the template is loaded in the");
			base.GenWriteLine("generator then the Template Help option will be enabled and if selected will display");
			base.GenWriteLine("the specified help file (the directory path is relative to the 'bin' directory");
			base.GenWriteLine("for compiled templates). An absolute path can also be used. A compiled help");
			base.GenWriteLine("file can also be specified instead of the URL (eg help.chm)");
			base.GenWriteLine("");
			base.GenWriteLine("======================================================================");
			base.GenWriteLine("Example 9-4:");
			base.GenWriteLine("");
			// The escaped quotes appear as plain double quotes in the output.
			base.GenWriteLine("Templates support line numbering. If line numbering is enabled (VarLineNumber=\"true\")");
			base.GenWriteLine("and selected then language specific directives are included in the output file");
			base.GenWriteLine("to assoicate lines back to the original template source. ");
			base.GenWriteLine("");
			// Both values are assigned to the base class's LineNumber property before the lines
			// that follow, and the second assignment replaces the first.
			base.LineNumber = 61;
			base.LineNumber = 62;
			base.GenWriteLine("");
			base.GenWriteLine("This is a useful option when debugging complex templates.");
			base.GenWriteLine("");
			// The "65" is fixed text in the string and is not computed from LineNumber.
			base.GenWriteLine("<~~~ this is line 65 of the template .. count from the last #line directive to verify");
			base.GenWriteLine("");
			base.GenWriteLine("======================================================================");
			base.GenWriteLine("Example 9-5:");
			base.GenWriteLine("");
			base.GenWriteLine("This template also demonstrates the use of a command that can be executed after the");
			base.GenWriteLine("output file is generated. The default command can be specified in the template ");
			base.GenWriteLine("header (in this case 'cmd /c dir'), or the command can be entered when the template");
			base.GenWriteLine("generator is run. The output from the command is displayed in the Output Window. The");
			base.GenWriteLine("errorlevel (or exitcode) from the command should be zero if there are no errors.");
			base.GenWriteLine("Sometimes there may be a pause whilst the command is being executed.");
			base.GenWriteLine("");
			base.GenWriteLine("The command supports substitution of the following variables:");
			base.GenWriteLine("");
			// The braces are written as literal text, since these strings are passed to
			// GenWriteLine directly rather than formatted.
			base.GenWriteLine("{0}     the output file name");
			base.GenWriteLine("{1}     the output file path");
			base.GenWriteLine("{2}     the output file name without the extension");
			// The doubled backslash in the source becomes a single backslash in the output.
			base.GenWriteLine("{3}     the output file path and file name - this is the same as {1}\\{0}");
			base.GenWriteLine("");
			base.GenWriteLine("Use the 'cmd /c' prefix to force some applications to display in a new window.");
			base.GenWriteLine("");
			base.GenWriteLine("You can also create a batch file in the template and then execute the file.");
		}
		
		#region USERCODE
		/// <summary>
		/// Reads the template definition from the assembly that contains this code, so the
		/// definition must live in that same assembly.
		/// </summary>
		protected override TemplateDefinition LoadTemplateDefinition()
		{ 
			return TemplateAssembly.GetTemplateDefinition(System.Reflection.Assembly.GetExecutingAssembly()); 
		}

		/// <summary>
		/// Registers the template's metadata as string pairs. Every value is a literal except the
		/// version, which is read at run time.
		/// </summary>
		protected override void SetTemplateInfo()
		{
			SetTemplateVariable("Type", "NONE");
			SetTemplateVariable("CompilerVersion", "0.9.5.0");
			SetTemplateVariable("Author", "Dalsato Pty Ltd");
			SetTemplateVariable("LicenseDescription", "Dalsato Developer - Standard Edition (BETA)");
			SetTemplateVariable("Copyright", "Copyright (c) DALSATO Pty Ltd 2003-2004, All rights reserved.");
			SetTemplateVariable("VarExample1", "YEP");
			SetTemplateVariable("Description", "Examples of additional template header variables");
			SetTemplateVariable("TemplateFile", "TemplateHeader.ats");
			SetTemplateVariable("TemplateTime", "18/05/2004 4:39:02 PM");
			SetTemplateVariable("Name", "9 - Template Header");
			SetTemplateVariable("VarExample2", "65");
			SetTemplateVariable("LicenseExpiry", "18/08/2004");
			SetTemplateVariable("UID", "f3531661-0e80-4833-a609-46666d4f3b85");
			SetTemplateVariable("TemplateVersion", System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
		}

		/// <summary>
		/// Returns the assembly that contains this code, the same assembly LoadTemplateDefinition
		/// reads from.
		/// </summary>
		protected override Assembly GetTemplateAssembly()
		{
			return System.Reflection.Assembly.GetExecutingAssembly();
		}

		/// <summary>
		/// The license is built each time this is called, from a string held in the code rather
		/// than read from a file.
		/// </summary>
		protected override License GetTemplateLicense()
		{
			String licenseXml = "PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+FGk6YHpzNU9qWUW7yXxuhdh3g8I4Yzp2aLD5Ay86o2atlnSgz1MqJqTjHNMiAS9TG0KrNH6zUiX7uNnctco8p1f9Hfy2kWQ3Rm89a9mtovSmm7BeKgGgKFCbXS1PV7SbCZ9hONjcq4CrnhGhBx9HPoIrQAN4aBB+YYwAEfiNF5ZIPOENQEDLB1GHK6CJXVFBCHjOLchaLXoiIQ6BZhRoVKCwf6N6Y5D+TEnfejfyWZEsusPqt8PnkeOoAGE2PC2kKECbNRDstJFzf633R5Tkl6M9B4T+PXmkONtLRWXatynnnOyjfn6ZB4QbpYIaSNB1MVomnZHnGK1iJ3XkumKgeySjUIGlyGvuefIzNaBAPMt0L3Lov9KmeHI6cL1pNp7DRMU2YTwmYL0vXFHHb5KvMcBmSX55hxMAxRZ0zpjyeVJld043I8pzH2Yvm9BgZYHzpt6RQiKmPAGvycYtm45+HG22HoIoNSqqKmOca1fhbk9JZsVfGKQ9uQixxVVekYG+CsPePM7dYO1vZEvwUGqxaGL5ZJP0KM4JUdEmEAtvi6OtMBtsML46RgWfVPJ7DOd8Iqu4JcKwMLS4B8ggz0XrSJroBC4WTuKwSUVbfuunuU51pTUandX+NDIeQKVcLFheL0ZnaNNqHuIkQaTsBT0SGbCsNCFwvbezqE42dVMfuiEJqCMaaCJxPNC+dUO1TKdlT0IcgCOeYhVjDlOoYQJqRIAoQrqlCX0GBxMyJUGjccaiiR14cOMgdmY+HRAhPDHhALnsS1FkfAMcQpTeDgUuWu2BMeRwJYDnfcnozM30qNPyfuYFuCHnkLEzFRS+pLY0ZUzuM2AeaVPwSjBnHaAxQgXmTGVgXrupLI6VVdEdAVpqqT0nFWAkYGl3iuAsrBQTDnNImMw9KmannLTCp7JwG9ZST0crZLZGAEAtD8Bzm9dTVNRPmBM7m6M5CYmoE2J2Eh9IMU6AbOFnfxKoWf==";
			// The string is passed to LicenseManager unchanged, so the license is only as current
			// as the string compiled into this class.
			return LicenseManager.GetEmbeddedLicense(licenseXml);
		}
		#endregion
	}
}
