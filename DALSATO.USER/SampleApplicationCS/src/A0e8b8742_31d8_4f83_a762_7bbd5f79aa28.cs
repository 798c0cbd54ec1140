/*
 * Turns every Application element found one level under the document root into the source text of
 * a C# console program, written through the IGenerator given to GenerateSource. For each
 * application the header, Main, fields, ParseCommandLine, Help and Do method are written in that
 * fixed order. The order matters because each step continues the text where the previous one
 * stopped: the header opens the namespace and class, and GenerateDoMethod closes them. Each step
 * selects the application's Param children again, so the fields, parser branches, required checks,
 * usage text and printouts all follow the same parameter list in the same order.
 */
namespace DALSATO.USER {

	using	System ;
	using	System.IO ;
	using	System.Reflection ;
	using	System.Xml.XPath ;
	using	DALSATO.GEN ;

	// generates a sample command line application in C# from an
	// application definition document
	internal class A0e8b8742_31d8_4f83_a762_7bbd5f79aa28 : XmlGenerator {

		protected override void GenerateSource( IGenerator _igen ) {

			_igen.LineNumber = 8 ;
			XPathNodeIterator applications = doc.Select("*/Application") ;
			while (applications.MoveNext()) {
				_igen.LineNumber = 8 ;
				// Wraps the iterator's current node so that Value and Select on app resolve
				// relative to this one Application element.
				DalsatoXPathNavigator app = new DalsatoXPathNavigator(applications) ;

				// These calls must stay in this order. GenerateFields reads the class opened by
				// GenerateHeader, and the generated code calls ParseCommandLine, Help and the Do
				// method that the later steps define.
				GenerateHeader( _igen, app ) ;
				GenerateMain( _igen, app ) ;
				GenerateFields( _igen, app ) ;
				GenerateParseCommandLine( _igen, app ) ;
				GenerateHelp( _igen, app ) ;
				GenerateDoMethod( _igen, app ) ;

				_igen.LineNumber = 208 ;
			}
			_igen.LineNumber = 208 ;
		}

		// the file banner, the namespace and the start of the class
		private void GenerateHeader( IGenerator _igen, DalsatoXPathNavigator app ) {

			_igen.LineNumber = 9 ;
			_igen.GenWriteLine("/*=====================================================================") ;
			_igen.GenWrite("  File:      ") ;
			// OutputFileName also names the program in the usage text and appears in the help text
			// that GenerateHelp writes.
			_igen.GenWrite(OutputFileName) ;
			_igen.GenWriteLine("") ;
			_igen.GenWrite("  Template:  ") ;
			_igen.GenWrite(_igen.GetTemplateVariable("TemplateFile")) ;
			_igen.GenWrite(" compiled on ") ;
			_igen.GenWrite(_igen.GetTemplateVariable("TemplateTime")) ;
			_igen.GenWriteLine("") ;
			_igen.GenWrite("  Generated: ") ;
			// DateTime.Now uses the current culture's format, so the banner text changes on every
			// run.
			_igen.GenWrite(DateTime.Now.ToString()) ;
			_igen.GenWriteLine("") ;
			WriteLines( _igen,
				"",
				"  Summary:  Demonstrates a command line program in C# created from",
				"            a simple application definition",
				"",
				"---------------------------------------------------------------------",
				"  This file is part of the Dalsato Generator template samples.",
				"",
				"  Copyright (c) 2003-2004 Dalsato Pty Ltd.  All rights reserved.",
				"",
				"This source code is intended only as a supplement to Dalsato Generator",
				"and/or the on-line documentation. ",
				"",
				"THIS CODE AND INFORMATION ARE PROVIDED \"AS IS\" WITHOUT WARRANTY OF ANY",
				"KIND, EITHER EXPRESSED OR IMPLIED, INCLUDING BUT NOT LIMITED TO THE",
				"IMPLIED WARRANTIES OF MERCHANTABILITY AND/OR FITNESS FOR A",
				"PARTICULAR PURPOSE.",
				"=====================================================================*/",
				"" ) ;
			_igen.GenWrite("namespace ") ;
			_igen.GenWrite(app.Value("Namespace")) ;
			_igen.GenWriteLine(" {") ;
			// Only System is imported into the generated file. This is why the Do method refers to
			// System.IO.File by its full name.
			WriteLines( _igen, "", "\tusing\tSystem ;", "\t" ) ;
			_igen.GenWrite("\tclass ") ;
			_igen.GenWrite(app.Value("Name")) ;
			_igen.GenWriteLine(" {") ;
			_igen.GenWriteLine("") ;
		}

		// the static entry point of the generated application
		private void GenerateMain( IGenerator _igen, DalsatoXPathNavigator app ) {

			// appName is used three ways: as the class name GenerateHeader wrote, as the type of
			// the local instance, and as the suffix of the Do method. All three must agree for the
			// output to compile.
			string appName = app.Value("Name") ;

			_igen.LineNumber = 41 ;
			_igen.LineNumber = 42 ;
			// The generated Main starts with result 1 and sets it to 0 only after ParseCommandLine
			// and the Do method both finish without an exception.
			WriteLines( _igen,
				"\t\tpublic static int Main( string[] args ) {",
				"",
				"\t\t\tint result = 1 ;",
				"\t\t\t\t\t",
				"\t\t\tConsole.WriteLine() ;\t\t\t" ) ;
			_igen.GenWrite("\t\t\tConsole.WriteLine(\"*** ") ;
			_igen.GenWrite(app.Value("Title")) ;
			_igen.GenWriteLine(" (C# version)\") ;") ;
			_igen.GenWrite("\t\t\tConsole.WriteLine(\"*** Created by Dalsato Generator ") ;
			_igen.GenWrite(_igen.GetTemplateVariable("CompilerVersion")) ;
			_igen.GenWrite(" on ") ;
			// The "g" pattern gives the short date and time. The value is fixed into the generated
			// source when it is generated, so the program prints when it was generated, not when
			// it runs.
			_igen.GenWrite(DateTime.Now.ToString("g")) ;
			_igen.GenWriteLine("\") ;") ;
			WriteLines( _igen,
				"\t\t\tConsole.WriteLine(\"***\") ;\t\t\t",
				"\t\t\tConsole.WriteLine() ;\t\t\t",
				"",
				"\t\t\ttry {" ) ;
			_igen.GenWrite("\t\t\t\t") ;
			_igen.GenWrite(appName) ;
			_igen.GenWrite(" x = new ") ;
			_igen.GenWrite(appName) ;
			_igen.GenWriteLine("() ;") ;
			WriteLines( _igen,
				"\t\t\t\t",
				"\t\t\t\tx.ParseCommandLine( args ) ;",
				"\t" ) ;
			_igen.GenWrite("\t\t\t\tx.Do") ;
			_igen.GenWrite(appName) ;
			_igen.GenWriteLine("() ;") ;
			// The generated catch prints only the exception message. It covers the
			// unrecognised-switch, conversion and missing-required-parameter exceptions thrown by
			// the generated ParseCommandLine.
			WriteLines( _igen,
				"\t\t\t\t",
				"\t\t\t\tresult = 0 ;",
				"\t\t\t\t",
				"\t\t\t} catch (Exception ex ) {",
				"\t",
				"\t\t\t\tConsole.WriteLine() ;",
				"\t\t\t\tConsole.WriteLine(\"ERROR: \" + ex.Message ) ;",
				"\t\t\t\tConsole.WriteLine() ;",
				"\t\t\t}",
				"\t\t\t",
				"\t\t\treturn result ;",
				"\t\t}",
				"\t\t",
				"\t\t// declare the instance variables to hold the command line",
				"\t\t// arguments. Use the basic types (we only have a few in this",
				"\t\t// sample application definition). Declare an enum for the",
				"\t\t// 'option' type",
				"" ) ;
		}

		// one instance variable per parameter, plus an enum for each option
		private void GenerateFields( IGenerator _igen, DalsatoXPathNavigator app ) {

			_igen.LineNumber = 76 ;
			XPathNodeIterator parameters = app.Select("Param") ;
			while (parameters.MoveNext()) {
				_igen.LineNumber = 76 ;
				DalsatoXPathNavigator param = new DalsatoXPathNavigator(parameters) ;
				string name = param.Value("Name") ;
				string type = param.Value("Type") ;
				// A parameter counts as having a default only when its Default value is non-empty.
				bool hasDefault = param.Value("Default").Length > 0 ;

				_igen.LineNumber = 77 ;
				// Text types become string fields, and the default is wrapped in double quotes.
				// For example, Name "Input" with Default "a.txt" gives `string Input = "a.txt" ;`
				// followed by the Prompt as a trailing comment.
				if (IsTextType(type)) {
					_igen.LineNumber = 78 ;
					_igen.GenWrite("        string ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite(" ") ;
					if (hasDefault) {
						_igen.GenWrite("= \"") ;
						_igen.GenWrite(param.Value("Default")) ;
						_igen.GenWrite("\" ") ;
					}
					_igen.GenWrite(";\t\t// ") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWriteLine("") ;
				} else if (type == "Integer") {
					_igen.LineNumber = 80 ;
					_igen.GenWrite("        int    ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite(" ") ;
					if (hasDefault) {
						_igen.GenWrite("= ") ;
						_igen.GenWrite(param.Value("Default")) ;
						_igen.GenWrite(" ") ;
					}
					_igen.GenWrite(";\t\t// ") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWriteLine("") ;
					_igen.GenWrite("        bool   ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite("Specified = ") ;
					_igen.LineNumber = 81 ;
					_igen.GenWrite(hasDefault ? "true" : "false") ;
					_igen.GenWriteLine(" ;") ;
				} else if (type == "Flag") {
					_igen.LineNumber = 83 ;
					_igen.GenWrite("        bool   ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite(" = false ;") ;
					if (hasDefault)
						throw new ApplicationException("Cannot have a default value for <Param Name=\"" + name + "\" Type=\"" + type + "\">") ;
					_igen.GenWrite("\t\t// ") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWriteLine("") ;
				} else if (type == "Option") {
					_igen.LineNumber = 85 ;
					_igen.GenWriteLine("") ;
					_igen.GenWrite("  \t\tenum ") ;
					_igen.GenWrite(name) ;
					_igen.GenWriteLine("Enum {") ;

					_igen.LineNumber = 87 ;
					XPathNodeIterator optionValues = param.Select("OptionValue") ;
					while (optionValues.MoveNext()) {
						_igen.LineNumber = 87 ;
						DalsatoXPathNavigator optionValue = new DalsatoXPathNavigator(optionValues) ;
						_igen.LineNumber = 88 ;
						_igen.GenWrite("\t\t\t") ;
						_igen.GenWrite(optionValue.ToString()) ;
						_igen.GenWrite(optionValue.HasNextText(",").ToString()) ;
						_igen.GenWriteLine("") ;
					}

					_igen.LineNumber = 90 ;
					_igen.GenWriteLine("        }") ;
					_igen.GenWriteLine("        ") ;
					_igen.GenWrite("        ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite("Enum ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite(" ") ;
					_igen.LineNumber = 92 ;
					if (hasDefault) {
						_igen.GenWrite("= ") ;
						_igen.GenWrite(name) ;
						_igen.GenWrite("Enum.") ;
						_igen.GenWrite(param.Value("Default")) ;
						_igen.GenWrite(" ") ;
					}
					_igen.GenWrite(";\t\t// ") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWriteLine("") ;
					_igen.GenWrite("        bool   ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite("Specified = ") ;
					_igen.LineNumber = 93 ;
					_igen.GenWrite(hasDefault ? "true" : "false") ;
					_igen.GenWriteLine(" ;") ;
				} else {
					throw new ApplicationException("Unknown value for <Param Name=\"" + name + "\" Type=\"" + type + "\">") ;
				}
				_igen.LineNumber = 95 ;
			}
			_igen.LineNumber = 96 ;
		}

		// the command line parser and the checks for required parameters
		private void GenerateParseCommandLine( IGenerator _igen, DalsatoXPathNavigator app ) {

			// The generated loop opens with the /? and /HELP test. Each parameter then adds a "}
			// else if" branch, and the final else follows the parameter loop, so this opening if
			// is what the whole chain hangs from. Arguments are upper-cased before comparison,
			// which makes switch names case-insensitive.
			WriteLines( _igen,
				"\t\t",
				"\t\t// parse the command line parameters and set the instance",
				"\t\t// variables",
				"\t\tprivate void ParseCommandLine( string[] args ) {",
				"\t\t",
				"\t\t\t// simple parsing to demonstrate how to create the code with",
				"\t\t\t// Dalsato Generator. This parsing is far from ideal but it ",
				"\t\t\t// demonstrates the concept of conditional code generation",
				"\t\t\t// within an @SELECT loop",
				"\t\t\tfor (int i = 0 ; i < args.Length ; i++) {",
				"\t\t\t    if (args[i].ToUpper() == \"/?\" || args[i].ToUpper() == \"/HELP\") {",
				"\t\t\t    \t// help",
				"\t\t\t    \tHelp() ;" ) ;

			_igen.LineNumber = 109 ;
			XPathNodeIterator parameters = app.Select("Param") ;
			while (parameters.MoveNext()) {
				_igen.LineNumber = 109 ;
				DalsatoXPathNavigator param = new DalsatoXPathNavigator(parameters) ;
				string name = param.Value("Name") ;
				string type = param.Value("Type") ;

				_igen.LineNumber = 110 ;
				// A Flag must match the whole argument, as in "/VERBOSE", and sets its field to
				// true.
				if (type == "Flag") {
					_igen.LineNumber = 111 ;
					_igen.GenWrite("\t\t\t\t} else if (args[i].ToUpper() == \"/") ;
					_igen.GenWrite(name.ToUpper()) ;
					_igen.GenWriteLine("\") {") ;
					_igen.GenWrite("\t\t\t\t\t// ") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWriteLine(" flag specified") ;
					_igen.GenWrite("\t\t\t\t\t") ;
					_igen.GenWrite(name) ;
					_igen.GenWriteLine(" = true ;") ;
					_igen.LineNumber = 114 ;
				} else {
					_igen.LineNumber = 115 ;
					_igen.GenWrite("\t\t\t\t} else if (args[i].ToUpper().StartsWith(\"/") ;
					_igen.GenWrite(name.ToUpper()) ;
					_igen.GenWriteLine(":\")) {") ;
					_igen.GenWrite("\t\t\t\t\t// ") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWriteLine(" argment provided. We can now extract the ") ;
					_igen.GenWriteLine("\t\t\t\t\t// value and save it") ;
					_igen.GenWrite("\t\t\t\t\tstring val = args[i].Substring(") ;
					// The substring starts at the name length plus two, which skips the slash and
					// the colon. For example, name "Out" tests StartsWith("/OUT:") and uses
					// Substring(5), so "/out:x.txt" yields "x.txt".
					_igen.GenWrite((name.Length + 2).ToString()) ;
					_igen.GenWriteLine(") ;") ;

					_igen.LineNumber = 119 ;
					// Text values are stored directly and have no Specified flag. Their required
					// check tests for null instead.
					if (IsTextType(type)) {
						_igen.LineNumber = 120 ;
						_igen.GenWrite("                    ") ;
						_igen.GenWrite(name) ;
						_igen.GenWriteLine(" = val ;") ;
					} else if (type == "Integer") {
						_igen.LineNumber = 122 ;
						_igen.GenWrite("                    ") ;
						_igen.GenWrite(name) ;
						_igen.GenWriteLine(" = Convert.ToInt32(val) ;") ;
						_igen.GenWrite("                    ") ;
						_igen.GenWrite(name) ;
						_igen.GenWriteLine("Specified = true ;") ;
					} else if (type == "Option") {
						_igen.LineNumber = 125 ;
						_igen.GenWrite("\t\t            ") ;
						_igen.GenWrite(name) ;
						_igen.GenWrite(" = (") ;
						_igen.GenWrite(name) ;
						_igen.GenWrite("Enum)Enum.Parse(typeof(") ;
						_igen.GenWrite(name) ;
						_igen.GenWriteLine("Enum), val ) ;") ;
						_igen.GenWrite("                    ") ;
						_igen.GenWrite(name) ;
						_igen.GenWriteLine("Specified = true ;") ;
					}
					_igen.LineNumber = 128 ;
				}
				_igen.LineNumber = 129 ;
			}

			_igen.LineNumber = 130 ;
			// The closing else rejects any argument that no branch matched, including a Flag
			// switch written with a colon.
			WriteLines( _igen,
				"\t\t\t\t} else {",
				"\t\t\t\t\t// unknown parameter",
				"\t\t\t\t\tthrow new ApplicationException(\"Unrecognised command line option: \" + args[i] ) ;",
				"\t\t\t\t}",
				"\t\t\t}",
				"\t\t\t",
				"\t\t\t// now validate that mandatory arguments were specified. The code",
				"\t\t\t// generated here depends upon the Required attribute in the ",
				"\t\t\t// application definition file",
				"\t\t\t" ) ;

			_igen.LineNumber = 140 ;
			// This is a second pass over the same parameters and writes one check per Required
			// parameter, after the parsing loop.
			XPathNodeIterator required = app.Select("Param") ;
			while (required.MoveNext()) {
				_igen.LineNumber = 140 ;
				DalsatoXPathNavigator param = new DalsatoXPathNavigator(required) ;
				_igen.LineNumber = 141 ;
				if (param.BooleanValue("Required")) {
					_igen.LineNumber = 142 ;
					string type = param.Value("Type") ;
					string condition = null ;
					// The condition is appended directly after the parameter name. A Flag gives
					// `if (Verbose == false)`, a text type gives `if (Input == null)`, and Integer
					// or Option gives `if (CountSpecified == false)`. A required text parameter
					// with a default is never null, so its check always passes.
					if (type == "Flag") {
						_igen.LineNumber = 143 ;
						condition = " == false)" ;
					} else if (IsTextType(type)) {
						_igen.LineNumber = 146 ;
						condition = " == null)" ;
					} else if (type == "Integer") {
						_igen.LineNumber = 149 ;
						condition = "Specified == false)" ;
					} else if (type == "Option") {
						_igen.LineNumber = 152 ;
						condition = "Specified == false)" ;
					}
					// condition stays null only for a type outside the four kinds, and
					// GenerateFields has already thrown for those.
					if (condition != null) {
						_igen.GenWrite("  \t\t\tif (") ;
						_igen.GenWrite(param.Value("Name")) ;
						_igen.GenWriteLine(condition) ;
						_igen.GenWrite("  \t\t\t\tthrow new ApplicationException(\"/") ;
						_igen.GenWrite(param.Value("Name")) ;
						_igen.GenWriteLine(" must be specified\") ;") ;
					}
					_igen.LineNumber = 155 ;
				}
				_igen.LineNumber = 156 ;
			}
			_igen.LineNumber = 157 ;
			// Closes the generated ParseCommandLine.
			_igen.GenWriteLine("\t\t}") ;
		}

		// the usage text of the generated application
		private void GenerateHelp( IGenerator _igen, DalsatoXPathNavigator app ) {

			WriteLines( _igen,
				"\t\t",
				"\t\tprivate void Help() {",
				"\t\t\t// build the string .. keeping the < # and # > on a single line",
				"\t\t\t// means that a single line of text is created in the output file" ) ;
			// The whole usage string is written as one source line. Each parameter adds " /Name",
			// plus ":xxx" if it is not a Flag, and square brackets if it is not Required. For
			// example, a required String Input and an optional Flag Verbose give " /Input:xxx
			// [/Verbose]".
			_igen.GenWrite("\t\t\tstring usage = \"") ;

			_igen.LineNumber = 162 ;
			XPathNodeIterator parameters = app.Select("Param") ;
			while (parameters.MoveNext()) {
				DalsatoXPathNavigator param = new DalsatoXPathNavigator(parameters) ;
				bool optional = !param.BooleanValue("Required") ;
				_igen.GenWrite(" ") ;
				if (optional)
					_igen.GenWrite("[") ;
				_igen.GenWrite("/") ;
				_igen.GenWrite(param.Value("Name")) ;
				if (param.Value("Type") != "Flag")
					_igen.GenWrite(":xxx") ;
				if (optional)
					_igen.GenWrite("]") ;
			}
			_igen.LineNumber = 162 ;
			_igen.GenWriteLine("\" ;") ;
			_igen.GenWriteLine("  \t\t\t    \t") ;
			_igen.GenWrite("\t\t\tConsole.WriteLine(\"USAGE: ") ;
			// The program name shown in the usage line is the output file name without its
			// extension, in upper case. For example, "Sample.cs" becomes "SAMPLE".
			_igen.GenWrite(Path.GetFileNameWithoutExtension(OutputFileName).ToUpper()) ;
			_igen.GenWriteLine(" {0}\", usage ) ;") ;
			_igen.GenWriteLine("\t\t\tConsole.WriteLine() ;") ;

			_igen.LineNumber = 166 ;
			XPathNodeIterator descriptions = app.Select("Param") ;
			while (descriptions.MoveNext()) {
				_igen.LineNumber = 166 ;
				DalsatoXPathNavigator param = new DalsatoXPathNavigator(descriptions) ;
				_igen.LineNumber = 167 ;
				// Each parameter prints one line with the switch left-aligned in 12 columns, then
				// the Prompt. Option lines also list their values inside braces. Those braces sit
				// in an argument string, not in the format string.
				if (param.Value("Type") == "Option") {
					_igen.LineNumber = 168 ;
					_igen.GenWrite("  \t\t\tConsole.WriteLine(\"{0,-12}  {1} {2}\", \"/") ;
					_igen.GenWrite(param.Value("Name")) ;
					_igen.GenWrite("\", \"") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWrite("\", \"{") ;
					XPathNodeIterator optionValues = param.Select("OptionValue") ;
					while (optionValues.MoveNext()) {
						DalsatoXPathNavigator optionValue = new DalsatoXPathNavigator(optionValues) ;
						_igen.GenWrite(optionValue.ToString()) ;
						_igen.GenWrite(optionValue.HasNextText("|").ToString()) ;
					}
					_igen.LineNumber = 168 ;
					_igen.GenWriteLine("}\" ) ;") ;
				} else {
					_igen.LineNumber = 170 ;
					_igen.GenWrite("  \t\t\tConsole.WriteLine(\"{0,-12}  {1}\", \"/") ;
					_igen.GenWrite(param.Value("Name")) ;
					_igen.GenWrite("\", \"") ;
					_igen.GenWrite(param.Value("Prompt")) ;
					_igen.GenWriteLine("\" ) ;") ;
				}
				_igen.LineNumber = 172 ;
			}

			_igen.LineNumber = 173 ;
			_igen.GenWriteLine("\t\t\tConsole.WriteLine() ;") ;
			_igen.GenWriteLine("\t\t\tConsole.WriteLine(\"This sample application has been generated entirely by\") ;") ;
			_igen.GenWrite("\t\t\tConsole.WriteLine(\"Dalsato Generator version ") ;
			_igen.GenWrite(_igen.GetTemplateVariable("CompilerVersion")) ;
			_igen.GenWriteLine(". This sample demonstrates\") ;") ;
			WriteLines( _igen,
				"\t\t\tConsole.WriteLine(\"how to create several versions of the same application by using\" ) ;",
				"\t\t\tConsole.WriteLine(\"an XML input document to provide parameters to control conditional\") ;",
				"\t\t\tConsole.WriteLine(\"code generation. The generated source code for this application can be\") ;" ) ;
			_igen.GenWrite("\t\t\tConsole.WriteLine(\"found in the file '") ;
			// Backslashes are doubled because the path is placed inside a C# string literal. For
			// example, C:\out\App.cs is written as C:\\out\\App.cs.
			_igen.GenWrite(OutputFileName.Replace("\\", "\\\\")) ;
			_igen.GenWriteLine("'. The template used to create\") ;") ;
			_igen.GenWrite("\t\t\tConsole.WriteLine(\"the generated source code is '") ;
			_igen.GenWrite(_igen.GetTemplateVariable("TemplateFile")) ;
			_igen.GenWriteLine("'.\" ) ;") ;
			// Environment.Exit(1) ends the process inside Help. After /? the generated
			// ParseCommandLine never returns, and Main's own result is never reached.
			WriteLines( _igen,
				"\t\t\t",
				"\t\t\tEnvironment.Exit(1) ;",
				"\t\t}" ) ;
		}

		// the demo method that prints each parameter, the end of the class
		// and the end of the namespace
		private void GenerateDoMethod( IGenerator _igen, DalsatoXPathNavigator app ) {

			WriteLines( _igen,
				"\t\t",
				"\t\t// this is the main application .. since this is just a demo we wil",
				"\t\t// just print out the value of each of the parameters .. if the",
				"\t\t// type is an input file we will print out if it exists ..",
				"\t\t// this is a fairly simple example but it presents the framework",
				"\t\t// that can be extended to include validation code etc" ) ;
			// The name must match the x.Do<Name>() call written by GenerateMain.
			_igen.GenWrite("\t\tprivate void Do") ;
			_igen.GenWrite(app.Value("Name")) ;
			_igen.GenWriteLine("() {") ;
			_igen.GenWriteLine("\t\t") ;

			_igen.LineNumber = 192 ;
			XPathNodeIterator parameters = app.Select("Param") ;
			while (parameters.MoveNext()) {
				_igen.LineNumber = 192 ;
				DalsatoXPathNavigator param = new DalsatoXPathNavigator(parameters) ;
				string name = param.Value("Name") ;
				string type = param.Value("Type") ;

				_igen.LineNumber = 193 ;
				_igen.GenWrite("  \t\t\tConsole.WriteLine(\"") ;
				_igen.GenWrite(name) ;
				// String and OutputFile values are printed inside quotes. InputFile values also
				// report whether File.Exists finds them.
				if (type == "OutputFile" || type == "String") {
					_igen.LineNumber = 194 ;
					_igen.GenWrite(" = '{0}'\", ") ;
					_igen.GenWrite(name) ;
					_igen.GenWriteLine(" ) ;") ;
				} else if (type == "InputFile") {
					_igen.LineNumber = 196 ;
					_igen.GenWrite(" = '{0}' {1}\", ") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite(", (System.IO.File.Exists(") ;
					_igen.GenWrite(name) ;
					_igen.GenWriteLine(") ? \"EXISTS\" : \"DOES NOT EXIST\" )) ;") ;
				} else if (type == "Integer" || type == "Option") {
					_igen.LineNumber = (type == "Integer") ? 198 : 200 ;
					_igen.GenWrite(" = {0}\", ((") ;
					_igen.GenWrite(name) ;
					_igen.GenWrite("Specified) ? ") ;
					_igen.GenWrite(name) ;
					_igen.GenWriteLine(".ToString() : \"-\")) ;") ;
				} else {
					_igen.LineNumber = 202 ;
					_igen.GenWrite(" = {0}\", ") ;
					_igen.GenWrite(name) ;
					_igen.GenWriteLine(" ) ;") ;
				}
				_igen.LineNumber = 204 ;
			}

			_igen.LineNumber = 205 ;
			// Closes the Do method, the class and the namespace opened by GenerateHeader, so each
			// Application yields one complete namespace block.
			WriteLines( _igen, "\t\t}", "\t}", "}" ) ;
		}

		/// <summary>
		/// These three types share the string field, direct assignment and null check. Only the Do
		/// method treats InputFile differently.
		/// </summary>
		private static bool IsTextType( string type ) {
			return type == "InputFile" || type == "OutputFile" || type == "String" ;
		}

		/// <summary>
		/// Writes each argument as its own line, in order. An empty string produces a blank line.
		/// </summary>
		private static void WriteLines( IGenerator _igen, params string[] lines ) {
			foreach (string line in lines)
				_igen.GenWriteLine(line) ;
		}

		/// <summary>
		/// Reads the template definition from the assembly that holds this class.
		/// </summary>
		protected override TemplateDefinition LoadTemplateDefinition() {
			return TemplateAssembly.GetTemplateDefinition(Assembly.GetExecutingAssembly()) ;
		}

		/// <summary>
		/// These fixed values describe the template. TemplateVersion is the only value not fixed
		/// here: it is read from the version of the assembly that defines the runtime type.
		/// </summary>
		protected override void SetTemplateInfo() {
			SetTemplateVariable("Type", "XML") ;
			SetTemplateVariable("CompilerVersion", "0.9.6.0") ;
			SetTemplateVariable("LicenseDescription", "RenveLix - Standard Edition (BETA)") ;
			SetTemplateVariable("Description", "Generates a simple command line application skeleton in C#, Java and Visual Basic using a single input file.") ;
			SetTemplateVariable("TemplateFile", "SampleApplication-A.ats") ;
			SetTemplateVariable("TemplateTime", "30/06/2004 1:27:32 PM") ;
			SetTemplateVariable("Name", "10A - Sample Application (C#)") ;
			SetTemplateVariable("LicenseExpiry", "20/08/2004") ;
			SetTemplateVariable("UID", "0e8b8742-31d8-4f83-a762-7bbd5f79aa28") ;
			SetTemplateVariable("TemplateVersion", Assembly.GetAssembly(GetType()).GetName().Version.ToString()) ;
		}

		protected override Assembly GetTemplateAssembly() {
			return Assembly.GetExecutingAssembly() ;
		}

		/// <summary>
		/// Passes the embedded license text to LicenseManager, which builds the License object.
		/// </summary>
		protected override License GetTemplateLicense() {
			string embeddedLicense = "<EMBEDDED_LICENSE>" ;
			return LicenseManager.GetEmbeddedLicense(embeddedLicense) ;
		}

		/// <summary>
		/// This template defines no clips, so any clip request fails with a GeneratorException
		/// naming the clip.
		/// </summary>
		protected override void GenerateClip( IGenerator _igen, string name, object[] args ) {
			throw new GeneratorException("Unknown clip '" + name + "'") ;
		}
	}
}
