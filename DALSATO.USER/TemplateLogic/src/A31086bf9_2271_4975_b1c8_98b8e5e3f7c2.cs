/*
 * Writes a fixed demonstration text through the IGenerator handed to GenerateSource, mixing
 * literal lines with loops and conditions driven by a counter and by the CompilerVersion template
 * variable. SetTemplateInfo stores the template variables that those conditions later read back.
 * LoadTemplateDefinition, GetTemplateAssembly and the TemplateVersion lookup all resolve against
 * the assembly this class is built into. The #line directives and LineNumber assignments tie
 * compiler messages and the generator's current position to lines of the ".none" template file.
 * Clip requests all fail, because GenerateClip handles no names.
 */
using System;
using DALSATO.GEN;

namespace DALSATO.USER
{
	class A31086bf9_2271_4975_b1c8_98b8e5e3f7c2 : DALSATO.GEN.NoneGenerator
	{
		#region Source generation
		/// <summary>
		/// Emits the whole output in one pass, in source order, so the order of the GenWrite calls
		/// is the order of the text. Before each template step, _igen.LineNumber is set to the same
		/// value as the nearby #line directive, so both stay on one template line.
		/// </summary>
		protected override void GenerateSource(IGenerator _igen)
		{
			#line 1 "06 - Template Logic.none"
_igen.GenWriteLine("");
_igen.GenWriteLine("This template source is converted to C# program code and compiled. Additional");
_igen.GenWriteLine("program code can be inserted to control the operation of the template. The");
_igen.GenWriteLine("additional code can be included anywhere in the template.");
_igen.GenWriteLine("");
_igen.GenWriteLine("VisualBasic and/or Java may be included as template programming languages");
_igen.GenWriteLine("in a future release.");
_igen.GenWriteLine("");
_igen.GenWriteLine("The use of C# as the programming language for the template does not limit");
_igen.GenWriteLine("the languages that can be generated. Java, Visual Basic, C#, C++, C, SQL");
_igen.GenWriteLine("Delphi, XML, HTML etc can all be generated.");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-1:");
_igen.GenWriteLine("");
_igen.GenWriteLine("This is a basic 'Hello World' text");
_igen.GenWriteLine("");
_igen.GenWriteLine("--");
_igen.GenWriteLine("Hello world");
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-2:");
_igen.GenWriteLine("");
_igen.GenWriteLine("This is an example of a loop that repeats the text 'Hello World' 10 times.");
_igen.GenWriteLine("");
_igen.GenWriteLine("All text between the < # and # > characters is treated as 'literal' text");
_igen.GenWriteLine("and is included directly in the template intermediate source code file (C#).");
_igen.GenWriteLine("");
_igen.GenWriteLine("--");
#line 39
#line 39
// Ten passes, i from 0 to 9, each writing one identical "Hello world" line between the "--"
// markers.
_igen.LineNumber = 39;
for (int i=0;i<10;i++)
{
	#line 40 "06 - Template Logic.none"
	_igen.LineNumber = 40;
#line 40
_igen.GenWriteLine("Hello world");
	#line 41 "06 - Template Logic.none"
	_igen.LineNumber = 41;
}
	#line 42 "06 - Template Logic.none"
	_igen.LineNumber = 42;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-3:");
_igen.GenWriteLine("");
_igen.GenWriteLine("Variables used in the template logic can be included in the output text");
_igen.GenWriteLine("");
_igen.GenWriteLine("--");
#line 50
#line 50
_igen.LineNumber = 50;
for (int i=0;i<10;i++)
{
	#line 51 "06 - Template Logic.none"
	_igen.LineNumber = 51;
#line 51
// Each inline row is built from several GenWrite calls on one line and finished by a GenWriteLine,
// which ends the line. For i = 3 the result is "3 Hello world".
_igen.GenWrite("");
_igen.GenWrite(i.ToString());
_igen.GenWriteLine(" Hello world");
	#line 52 "06 - Template Logic.none"
	_igen.LineNumber = 52;
}
	#line 53 "06 - Template Logic.none"
	_igen.LineNumber = 53;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-4:");
_igen.GenWriteLine("");
_igen.GenWriteLine("Conditions can be used to selectively output text. This example only");
_igen.GenWriteLine("displays the output text for EVEN rows (i % 2 is the C# modulus).");
_igen.GenWriteLine("");
_igen.GenWriteLine("IMPORTANT NOTE: Always use the { and } around any output text. Even though");
_igen.GenWriteLine("only a single row of text may appear in the output the generator will");
_igen.GenWriteLine("add extra C# statements.");
_igen.GenWriteLine("");
_igen.GenWriteLine("--");
#line 66
#line 66
_igen.LineNumber = 66;
// Only the five even values 0, 2, 4, 6 and 8 pass the modulus test, so five lines appear where the
// loop runs ten times.
for (int i=0;i<10;i++)
{
	#line 67 "06 - Template Logic.none"
	_igen.LineNumber = 67;
#line 67
// The braces around the output matter here because each output line expands to several statements.
// Without them, only the first statement would be governed by the if.
if (i%2 == 0)
{
	#line 68 "06 - Template Logic.none"
	_igen.LineNumber = 68;
#line 68
_igen.GenWrite("");
_igen.GenWrite(i.ToString());
_igen.GenWriteLine(" Hello world");
	#line 69 "06 - Template Logic.none"
	_igen.LineNumber = 69;
}
	#line 70 "06 - Template Logic.none"
	_igen.LineNumber = 70;
}
	#line 71 "06 - Template Logic.none"
	_igen.LineNumber = 71;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-5:");
_igen.GenWriteLine("");
_igen.GenWriteLine("Conditions can be used to selectively output text in-line");
_igen.GenWriteLine("");
_igen.GenWriteLine("--");
#line 79
#line 79
_igen.LineNumber = 79;
for (int i=0;i<10;i++)
{
	#line 80 "06 - Template Logic.none"
	_igen.LineNumber = 80;
#line 80
_igen.GenWrite("");
_igen.GenWrite(i.ToString());
// The trailing space here plus the leading space of " EVEN " or " ODD " gives two spaces before
// the word. For example, i = 4 yields "4 Hello world  EVEN ".
_igen.GenWrite(" Hello world ");
_igen.LineNumber = 80;
// Only a suffix is chosen inside the condition. The line is completed after the if/else, so every
// row is ended exactly once whichever branch runs.
if (i%2 == 0)
{
_igen.LineNumber = 80;
_igen.GenWrite(" EVEN ");
_igen.LineNumber = 80;
}
else
{
_igen.LineNumber = 80;
_igen.GenWrite(" ODD ");
_igen.LineNumber = 80;
}
_igen.LineNumber = 80;
_igen.GenWriteLine("");
	#line 81 "06 - Template Logic.none"
	_igen.LineNumber = 81;
}
	#line 82 "06 - Template Logic.none"
	_igen.LineNumber = 82;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-6:");
_igen.GenWriteLine("");
_igen.GenWriteLine("The value of Template Variables or User Variables can be tested and ");
_igen.GenWriteLine("output can be changed accordingly.");
_igen.GenWriteLine("");
_igen.GenWriteLine("--");
#line 91
_igen.LineNumber = 91;
if (GetTemplateVariable("CompilerVersion").StartsWith("1.0"))
{
	#line 92 "06 - Template Logic.none"
	_igen.LineNumber = 92;
#line 92
_igen.GenWriteLine("PRODUCTION RELEASE");
	#line 93 "06 - Template Logic.none"
	_igen.LineNumber = 93;
}
else
{
	#line 94 "06 - Template Logic.none"
	_igen.LineNumber = 94;
#line 94
_igen.GenWriteLine("BETA RELEASE");
	#line 95 "06 - Template Logic.none"
	_igen.LineNumber = 95;
}
	#line 96 "06 - Template Logic.none"
	_igen.LineNumber = 96;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-7:");
_igen.GenWriteLine("");
_igen.GenWriteLine("Variable substitution can also be included within the template program ");
_igen.GenWriteLine("logic.");
_igen.GenWriteLine("");
_igen.GenWriteLine("--");
#line 105
_igen.LineNumber = 105;
// Runs the same test as Example 6-6, but reads the variable through _igen and converts it with
// ToString before testing the prefix. A null result would throw here rather than fall to the else
// branch.
if (_igen.GetTemplateVariable("CompilerVersion").ToString().StartsWith("1.0"))
{
	#line 106 "06 - Template Logic.none"
	_igen.LineNumber = 106;
#line 106
_igen.GenWriteLine("PRODUCTION RELEASE");
	#line 107 "06 - Template Logic.none"
	_igen.LineNumber = 107;
}
else
{
	#line 108 "06 - Template Logic.none"
	_igen.LineNumber = 108;
#line 108
_igen.GenWriteLine("BETA RELEASE");
	#line 109 "06 - Template Logic.none"
	_igen.LineNumber = 109;
}
	#line 110 "06 - Template Logic.none"
	_igen.LineNumber = 110;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("======================================================================");
_igen.GenWriteLine("Example 6-8:");
_igen.GenWriteLine("");
_igen.GenWriteLine("Comments can be included in the template source that are not to appear");
_igen.GenWriteLine("in the output by enclosing the comment within < # and # > and using the");
_igen.GenWriteLine("C# comment delimiters.");
_igen.GenWriteLine("");
_igen.GenWriteLine("Multi-line comment");
_igen.GenWriteLine("--");
#line 125
// The template's comments leave only LineNumber assignments behind, so nothing is written between
// these "--" markers.
_igen.LineNumber = 125;
	#line 126 "06 - Template Logic.none"
	_igen.LineNumber = 126;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
_igen.GenWriteLine("Single-line comment");
_igen.GenWriteLine("--");
#line 130
_igen.LineNumber = 130;
	#line 131 "06 - Template Logic.none"
	_igen.LineNumber = 131;
_igen.GenWriteLine("--");
_igen.GenWriteLine("");
		}
		#endregion


		#region Template definition
		protected override TemplateDefinition LoadTemplateDefinition()
		{
			// Builds the definition from the assembly containing this code, the same assembly
			// GetTemplateAssembly returns.
			return TemplateAssembly.GetTemplateDefinition(System.Reflection.Assembly.GetExecutingAssembly());
		}
		#endregion


		#region Template call-back handlers
		protected override void SetTemplateInfo()
		{
			SetTemplateVariable("Type", "NONE");
			// Examples 6-6 and 6-7 test this value's prefix. Changing it to begin with "1.0"
			// switches both to "PRODUCTION RELEASE".
			SetTemplateVariable("CompilerVersion", "0.9.6.0");
			SetTemplateVariable("LicenseDescription", "RenveLix - Standard Edition (BETA)");
			SetTemplateVariable("Description", "This template demonstrates the use of program logic to control the operation of the template. Examples include conditional code, loops and calling methods in the .NET framework libraries.");
			SetTemplateVariable("TemplateFile", "TemplateLogic.ats");
			SetTemplateVariable("TemplateTime", "30/06/2004 1:27:08 PM");
			SetTemplateVariable("Name", "06 - Template Logic");
			SetTemplateVariable("LicenseExpiry", "20/08/2004");
			SetTemplateVariable("UID", "31086bf9-2271-4975-b1c8-98b8e5e3f7c2");
			// Taken at run time from the version of the assembly that defines this type, so it
			// follows whatever version the assembly is built with rather than a fixed string.
			SetTemplateVariable("TemplateVersion", System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
		}
						
		protected override System.Reflection.Assembly GetTemplateAssembly()
		{
			return System.Reflection.Assembly.GetExecutingAssembly();
		}
						
		protected override License GetTemplateLicense()
		{
			string encodedLicense = "PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+IWl0JQwpNI8iPME3iOmzykw6p5G5Ktr1qHV9Sr06l1zojvFhr9DdFuSkXWEkAA5PQ7DqTW1oCkG1pXmgyir4k2c1Ggv3tRO6No81k7jsnvZxb6JaOdUoZKHgRF7LI6AxGX8tRKgyc9CabeRdJk0VVjBhLAZ1eMI+LUhMQawIO8SIKYXOSEWNR2KRL6KFXEMPDVrXWtoyDLxlCI1ZRhIuUBAmx0F4E2M+HYukqjiaIZQmavEef2EsfkKuMWV8NR6gVGUdVGUswBPxk998M0Lqn5M7O6V+QMsgPVpNOKFjgzwnaKojjf5AC4TeiVHrLQH0OCsdfELsNL3aL8GqnxXmjkPlUZQjhGewqxPyQaFXERu4Q3Eli6TflNP8aQ4sMr9HQSW5JJbmVY2iPSKNb2QkJeXuFH70bvHElDS8tkgqwRSvl453D6npH2Guh9VkGZIxjz6XCkVnTKKwjbUpb56+JC17TkTiMYjmAnOpc0pssm0QXkBgEOX8vArnjIVqlUJ+IqHoQI9oRW3hUUugYEcuqGC3ACT6OF1TLsEeWSzrg7ChQKhtUP08VoQrOMWwJoIxDRh4Ryk6JpB1R3buz9AgRDqqJV2WLaQdFASikkmdrA38qMEnvuK+UBXwGQKmRLpgN8FbrFWnYdOnVnLvDN7NTxKgOYAprvhruL86aMKyvsFOvXUjfGXkLXU+aVN8YBvsR9WspVItJiBfVsObWYNjZHQiCyocIX7BJoKuQALdprkqlG12uOZcqqC+LKCeONJiXRgcU8MhaRTdRvAxOlTuFx2AVvReWIOiedgbhP60oWLhbdIZkMScqMVaYND+rYJ5CNkrE7WtoPNuJeDcJbXcHtQrBNEbYzptWB3IWaDmFQkxkN0nOTVERtIspSPFhpE5PPLuBTbLFaoCh8dDftrWZJuvlEHPPgOxPL95GGbKCvf4Y3KVBuOoKPC4IYbeJ0S1Em0AGH4IyVUludTjIq==";
			// The embedded license string is passed unchanged to LicenseManager, which produces
			// the License object.
			return LicenseManager.GetEmbeddedLicense(encodedLicense);			
		}
		#endregion


		#region Clip generation
		protected override void GenerateClip(IGenerator _igen, string name, object[] args)
		{
			// No clip names are handled here, so every request throws a GeneratorException naming
			// the clip. The args are never read.
			throw new GeneratorException("Unknown clip '"+name+"'");
		}
		#endregion
	}
}
