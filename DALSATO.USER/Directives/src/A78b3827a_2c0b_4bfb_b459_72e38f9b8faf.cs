/*
 * Writes a fixed sample document through a generator object. Literal lines are mixed with calls
 * that include files at generate time, keep user-edited regions and switch the output file.
 * GenerateSource drives all output, and every piece goes through the IGenerator in the order
 * written. The other overrides supply metadata: template variables, the assembly that holds the
 * template definition, an embedded license, and a clip handler that rejects every clip. Each
 * usercode region is opened and closed as a pair with the same language and key, and the output
 * file switch comes last.
 */
using System;
using System.Reflection;

using DALSATO.GEN;
using DALSATO.USER;

namespace DALSATO.USER
{
	internal class A78b3827a_2c0b_4bfb_b459_72e38f9b8faf : NoneGenerator
	{
		/// <summary>
		/// Emits the whole sample in one linear pass. Output order is exactly call order, so moving
		/// a GenWrite, IncludeFile or InsertUserCode call moves its text in the generated file.
		/// LineNumber is set before each directive-style call, and again after some of them.
		/// </summary>
		protected override void GenerateSource(IGenerator _igen)
		{
			_igen.GenWriteLine(@"Sample usercode and include");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"This template contains samples of the @USERCODE and @INCLUDE directives");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"To use the @USERCODE directives a language must be specified. The language");
			_igen.GenWriteLine(@"is in the <Output Language=""XXXX"" /> attribute in the template header. When a ");
			_igen.GenWriteLine(@"language is specified the Syntax colouring in the editor also changes. Not all");
			_igen.GenWriteLine(@"languages support the @USERCODE directive.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"The output language also determines the default file extension for the output");
			_igen.GenWriteLine(@"file for this template. The file extension can also be explicitly specified");
			_igen.GenWriteLine(@"using the <Output FileMask=""xxxx"" /> attribute.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"To include line numbers in the output file an output language must be");
			_igen.GenWriteLine(@"specified. Not all languages support line numbering.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"New language definitions can be added by creating a .language file");
			_igen.GenWriteLine(@"and saving it in the application directory.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"if you change the language in the source template, user code entered");
			_igen.GenWriteLine(@"into output files created with previous compiled versions of the template");
			_igen.GenWriteLine(@"(using a different language) may be lost.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"======================================================================");
			_igen.GenWriteLine(@"Example 5-1:");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"Include some text from an external file 'input1.txt' in the output");
			_igen.GenWriteLine(@"template. Note that text is included at generate time, not at compile");
			_igen.GenWriteLine(@"time and therefore variable substitution and Dalsato commands are not");
			_igen.GenWriteLine(@"processed. This is useful for adding literal 'boilerplate' text to ");
			_igen.GenWriteLine(@"multiple templates such as standard copyright notices.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"--");
			_igen.GenWriteLine(@"** the inserted text follows **");
			_igen.LineNumber = 45; 
			_igen.GenWrite(@"");
			_igen.LineNumber = 45; 
			// The file's contents are pulled in while generating, so the included text is copied
			// as-is rather than processed as template code. The GenWriteLine after it ends the
			// line the include wrote into.
			_igen.IncludeFile(@"input1.txt");
			_igen.LineNumber = 45; 
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"** end of the inserted text **");
			_igen.GenWriteLine(@"--");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"Now include some text from the file 'input2.txt' in the middle of a line (between");
			_igen.GenWriteLine(@"the == and == characters).");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"--");
			// GenWrite adds no line break, so the included text continues on the same output line
			// as this opening marker. The following GenWriteLine then appends the closing marker
			// and ends that line.
			_igen.GenWrite(@"the inserted text is here ==");
			_igen.LineNumber = 53; 
			_igen.GenWrite(@"");
			_igen.LineNumber = 53; 
			_igen.IncludeFile(@"input2.txt");
			_igen.LineNumber = 53; 
			_igen.GenWriteLine(@"==");
			_igen.GenWriteLine(@"--");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"======================================================================");
			_igen.GenWriteLine(@"Example 5-2:");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"Templates can define 'usercode'. This special text is written to the");
			_igen.GenWriteLine(@"output file, however if the text in the output file is editted it is");
			_igen.GenWriteLine(@"preserved when the output file is re-generated.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"NB: To use the usercode mechanism the output language must be");
			_igen.GenWriteLine(@"specified in the <DalsatoTemplate> header.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"Add text between the comments below and see the text preserved between");
			_igen.GenWriteLine(@"generations of this output file.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"--");
			_igen.LineNumber = 70; 
			// The key is built as "uc" plus the number and lower-cased, so 1 gives "uc1". When
			// InsertUserCodeBegin returns false, the block writes default content, here three
			// empty lines. When it returns true, nothing is written here.
			if (!_igen.InsertUserCodeBegin("XML",string.Format("uc{0}",1).ToLower()))
			{
				_igen.LineNumber = 70; 
				_igen.GenWriteLine(@"");
				_igen.LineNumber = 70; 
				_igen.GenWriteLine(@"");
				_igen.LineNumber = 70; 
				_igen.GenWriteLine(@"");
				_igen.LineNumber = 70; 
			}
			_igen.LineNumber = 70; 
			// Called on both branches, with the same language and key as the matching begin call.
			// If the key differed, the region would not be closed under the name it was opened
			// with.
			_igen.InsertUserCodeEnd("XML",string.Format("uc{0}",1).ToLower());
			_igen.LineNumber = 71; 
			_igen.GenWriteLine(@"--");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"======================================================================");
			_igen.GenWriteLine(@"Example 5-3:");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"Default text can be included for usercode by using the @USERCODE_BEGIN");
			_igen.GenWriteLine(@"and @USERCODE_END directives. If there is no existing output ");
			_igen.GenWriteLine(@"file, or if the specific usercode section is missing then the default");
			_igen.GenWriteLine(@"text is inserted.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"--");
			_igen.LineNumber = 82; 
			// Same pattern with key "uc2". The default text is written only when
			// InsertUserCodeBegin returns false.
			if (!_igen.InsertUserCodeBegin("XML",string.Format("uc{0}",2).ToLower()))
			{
				_igen.LineNumber = 83; 
				_igen.GenWriteLine(@"CHANGE THIS DEFAULT TEXT");
				_igen.LineNumber = 84; 
			}
			_igen.LineNumber = 84; 
			_igen.InsertUserCodeEnd("XML",string.Format("uc{0}",2).ToLower());
			_igen.LineNumber = 85; 
			_igen.GenWriteLine(@"--");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"======================================================================");
			_igen.GenWriteLine(@"Example 5-4:");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"Multiple output files can be created by a single template by using ");
			_igen.GenWriteLine(@"the @OUTPUT directive. The @OUTPUT directive closes the current");
			_igen.GenWriteLine(@"output file. All future text appears in the new output file. Once an");
			_igen.GenWriteLine(@"output file is closed it cannot be re-opened.");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"The following example closes the current output file and opens");
			_igen.GenWriteLine(@"a new output file called Sample5B.out");
			_igen.GenWriteLine(@"");
			_igen.GenWriteLine(@"--");
			_igen.GenWriteLine(@"This is the last line of text in Sample5.out");
			_igen.LineNumber = 100; 
			// Lines written before this call go to the earlier output name. The writes after it
			// follow the switch to the new file name.
			_igen.SetOutputFileName(@"Sample5B.out");
			_igen.LineNumber = 100; 
			_igen.LineNumber = 101; 
			_igen.GenWriteLine(@"This text will appear in the file Sample5B.out");
			_igen.GenWriteLine(@"--");
		}

		/// <summary>
		/// Reads the template definition from the executing assembly, which is the same assembly
		/// GetTemplateAssembly returns.
		/// </summary>
		protected override TemplateDefinition LoadTemplateDefinition()
		{
			return GEN.TemplateAssembly.GetTemplateDefinition(Assembly.GetExecutingAssembly());
		}

		protected override void SetTemplateInfo() 
		{
			// These name/value pairs are fixed strings, except TemplateVersion.
			SetTemplateVariable(@"Type",@"NONE");
			SetTemplateVariable(@"CompilerVersion",@"0.9.6.0");
			SetTemplateVariable(@"LicenseDescription",@"RenveLix - Standard Edition (BETA)");
			SetTemplateVariable(@"Description",@"Demonstrates @USERCODE and @INCLUDE directives");
			SetTemplateVariable(@"TemplateFile",@"Directives.ats");
			SetTemplateVariable(@"TemplateTime",@"30/06/2004 1:26:58 PM");
			SetTemplateVariable(@"Name",@"05 - Dalsato Directives");
			SetTemplateVariable(@"LicenseExpiry",@"20/08/2004");
			SetTemplateVariable(@"UID",@"78b3827a-2c0b-4bfb-b459-72e38f9b8faf");
			// Taken at run time from the version of the assembly that contains this object's
			// actual type.
			SetTemplateVariable(@"TemplateVersion",Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
		}

		protected override Assembly GetTemplateAssembly()
		{
			return Assembly.GetExecutingAssembly();
		}

		/// <summary>
		/// Hands the embedded key string to the license manager and returns whatever license it
		/// produces.
		/// </summary>
		protected override License GetTemplateLicense()
		{
			string licenseKey= "<EMBEDDED_LICENSE_KEY>";
			return LicenseManager.GetEmbeddedLicense(licenseKey);
		}

		/// <summary>
		/// Throws for every clip name because this template handles no clips. Any clip request
		/// therefore fails with the requested name in the message.
		/// </summary>
		protected override void GenerateClip(IGenerator _igen, string name, object[] args)
		{
			throw new GeneratorException("Unknown clip '"+ name+ "'");
		}
	}
}
