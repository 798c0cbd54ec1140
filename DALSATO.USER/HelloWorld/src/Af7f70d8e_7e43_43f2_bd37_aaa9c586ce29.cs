/*
 * Defines a template class that plugs into the generator base class by overriding its hooks.
 * GenerateSource writes one fixed line of output through the generator it is given. The other
 * overrides supply the template definition, descriptive template variables, the owning assembly
 * and an embedded license, each taken from the assembly that holds this class. GenerateClip
 * rejects every clip name because the template defines no clips.
 */
namespace DALSATO.USER
{
	//
	// Template UserTemplate ATS/ATL output class
	//
	//<AutogenDoNotModify>
	internal class Af7f70d8e_7e43_43f2_bd37_aaa9c586ce29 : DALSATO.GEN.NoneGenerator
	{
		//<NoneFragment File="HelloWorld.ats" FragmentID="" LineNumber="10">
		protected override void GenerateSource(DALSATO.GEN.IGenerator _igen)
		{
			// Output goes only through the passed generator, and the template reads no variables
			// or input, so every run emits the same single line.
			_igen.GenWriteLine("Hello World");
		}
		//</NoneFragment>

		//<FileBasedTemplate templateassembly="Dalsato.Template.Resources.TemplateAssembly">
		//<TemplateDefinition File="HelloWorld.ats">
		protected override DALSATO.GEN.TemplateDefinition LoadTemplateDefinition()
		{
			// The definition is looked up in the assembly that contains this class, not loaded
			// from a file path.
			return DALSATO.GEN.TemplateAssembly.GetTemplateDefinition(System.Reflection.Assembly.GetExecutingAssembly());
		}
		//</TemplateDefinition>
		//<InfoVariables>
		protected override void SetTemplateInfo()
		{
			// Each value is stored as a string under a key, so the keys must match whatever the
			// base class reads.
			SetTemplateVariable("Type", "NONE");
			SetTemplateVariable("CompilerVersion", "0.9.6.0");
			SetTemplateVariable("Description", "Simple Hello World template");
			SetTemplateVariable("TemplateFile", "HelloWorld.ats");
			SetTemplateVariable("TemplateTime", "14/07/2004 8:39:09 AM");
			SetTemplateVariable("Name", "01 - Hello World");
			SetTemplateVariable("UID", "f7f70d8e-7e43-43f2-bd37-aaa9c586ce29");
			SetTemplateVariable("TemplateExpires", "1/10/2004");
			// TemplateVersion is read at run time from the assembly of this object's runtime type,
			// so it follows the built assembly rather than a fixed string.
			SetTemplateVariable("TemplateVersion", System.Reflection.Assembly.GetAssembly(GetType()).GetName().Version.ToString());
		}
		//</InfoVariables>

		protected override System.Reflection.Assembly GetTemplateAssembly()
		{
			return System.Reflection.Assembly.GetExecutingAssembly();
		}
		//</FileBasedTemplate>
		//<TemplateLicense>
		protected override DALSATO.GEN.License GetTemplateLicense()
		{
			// The license is kept inline as encoded text and passed unchanged to the license
			// manager to turn into a License object.
			string data = @"PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+DQo8TGljZW5zZSB4bWxuczp4c2Q9Imh0dHA6Ly93d3cudzMub3JnLzIwMDEvWE1MU2NoZW1hIiB4bWxuczp4c2k9Imh0dHA6Ly93d3cudzMub3JnLzIwMDEvWE1MU2NoZW1hLWluc3RhbmNlIj4NCiAgPFR5cGU+QUdFTllTX1RFTVBMQVRFX1VTRVI8L1R5cGU+DQogIDxQcm9kdWN0PkFHRU5ZU19URU1QTEFURV9VU0VSPC9Qcm9kdWN0Pg0KICA8RGVzY3JpcHRpb24+QWdlbnlzIERldmVsb3BlciAtIEVudGVycHJpc2UgRWRpdGlvbjwvRGVzY3JpcHRpb24+DQogIDxMaWNlbnNlZFVzZXI+QWdlbnlzIEludGVybmFsIFVzZTwvTGljZW5zZWRVc2VyPg0KICA8VmVyc2lvbj4xLiouKi4qPC9WZXJzaW9uPg0KICA8RXhwaXJ5RGF0ZT4yMDA0LTEwLTAxPC9FeHBpcnlEYXRlPg0KICA8SXNzdWVUaW1lPjYzMjI0Mjg0NTI1Nzk2ODc1MDwvSXNzdWVUaW1lPg0KICA8TGljZW5zZUdyb3VwPjU1MzktYTU5MzwvTGljZW5zZUdyb3VwPg0KICA8TGljZW5zZU51bWJlcj41NTM5LWE1OTM8L0xpY2Vuc2VOdW1iZXI+DQogIDxTZXJpYWxOdW1iZXIxPjE3Mzc4MjU8L1NlcmlhbE51bWJlcjE+DQogIDxTZXJpYWxOdW1iZXIxU3BlY2lmaWVkPnRydWU8L1NlcmlhbE51bWJlcjFTcGVjaWZpZWQ+DQogIDxTZXJpYWxOdW1iZXIyPjE3Mzc4MjU8L1NlcmlhbE51bWJlcjI+DQogIDxTZXJpYWxOdW1iZXIyU3BlY2lmaWVkPnRydWU8L1NlcmlhbE51bWJlcjJTcGVjaWZpZWQ+DQogIDxLZXk+SFozNHExYzNjL3RjVm9yd1VHRWhySk1nanNWUnNJQlpyYWpuNFAwZmhuRnBUSmFVcm5vK25nPT08L0tleT4NCjwvTGljZW5zZT4=";
			return DALSATO.GEN.LicenseManager.GetEmbeddedLicense(data);
		}
		//</TemplateLicense>
		//</AutogenDoNotModify>

		//
		// User defined clip dispatcher 
		//
		//<AutogenDoNotModify>
		protected override void GenerateClip(DALSATO.GEN.IGenerator _igen, string name, object[] args)
		{
			// Any requested clip name ends in a GeneratorException whose message quotes that name.
			throw new DALSATO.GEN.GeneratorException("Unknown clip '" + name + "'");
		}
		//</AutogenDoNotModify>
	}
}
