/*
 * Emits a Visual Basic console program from an XML application definition, writing one namespace
 * and class for each Application element under the document root. For each application,
 * GenerateSource writes a header, then Main, then fields for each Param, then ParseCommandLine,
 * Help, and a Do routine that prints the parsed values. The Param list is walked afresh for each
 * of those sections, so the order of Params in the XML sets the order of fields, parse branches,
 * required checks, usage text and display lines. All output goes through the IGenerator passed in,
 * and a partial line started with GenWrite is finished by the next GenWriteLine. The other
 * overrides supply template variables, the template definition, the assembly and the license, and
 * reject clip requests.
 */
namespace DALSATO.USER
{
	using System;
	using System.IO;
	using System.Xml.XPath;


	using System.Reflection;

	using System.Runtime.InteropServices;

	using DALSATO.GEN; 


	/// <summary>
	/// Template class driven by the XmlGenerator base, which supplies doc, OutputFileName and
	/// SetTemplateVariable and calls the overrides below.
	/// </summary>
	internal class A634f8380_751e_40c1_a45c_b64a908736ed : DALSATO.GEN.XmlGenerator
	{
		
		#region class methods 
		
		/// <summary>
		/// Selects Application elements that are direct children of the root element; if there are
		/// none, nothing is written at all.
		/// </summary>
		protected override void GenerateSource( DALSATO.GEN.IGenerator _igen )
		{
			_igen.LineNumber = 8;
			XPathNodeIterator _iter_156360233 = doc.Select("*/Application");
			_igen.LineNumber = 8;
			while (_iter_156360233.MoveNext())
			{
				_igen.LineNumber = 8;
				DalsatoXPathNavigator e = new DalsatoXPathNavigator(_iter_156360233);
				_igen.LineNumber = 9;

				// The application name becomes the class name, the target of New in Main and the
				// suffix of the Do routine, so it must form a valid VB identifier.
				string applicationName = e.Value("Name");

				// file header
				_igen.GenWriteLine("'=====================================================================");
				// The header records the output file, the template file and compile time read back
				// from SetTemplateInfo, and the current time, so two runs never produce identical
				// text.
				_igen.GenWriteLine("'  File:      " + OutputFileName);
				_igen.GenWriteLine("'  Template:  " + _igen.GetTemplateVariable("TemplateFile") + " compiled on " + _igen.GetTemplateVariable("TemplateTime"));
				_igen.GenWriteLine("'  Generated: " + DateTime.Now.ToString());
				_igen.GenWriteLine("'");
				_igen.GenWriteLine("'  Summary:  Demonstrates a command line program in C# created from");
				_igen.GenWriteLine("'            a simple application definition");
				_igen.GenWriteLine("'");
				_igen.GenWriteLine("'---------------------------------------------------------------------");
				_igen.GenWriteLine("'  This file is part of the Dalsato Generator template samples.");
				_igen.GenWriteLine("'");
				_igen.GenWriteLine("'  Copyright (c) 2003-2004 Dalsato Pty Ltd.  All rights reserved.");
				_igen.GenWriteLine("'");
				_igen.GenWriteLine("'This source code is intended only as a supplement to Dalsato Generator");
				_igen.GenWriteLine("'and/or the on-line documentation. ");
				_igen.GenWriteLine("'");
				_igen.GenWriteLine("'THIS CODE AND INFORMATION ARE PROVIDED \"AS IS\" WITHOUT WARRANTY OF ANY");
				_igen.GenWriteLine("'KIND, EITHER EXPRESSED OR IMPLIED, INCLUDING BUT NOT LIMITED TO THE");
				_igen.GenWriteLine("'IMPLIED WARRANTIES OF MERCHANTABILITY AND/OR FITNESS FOR A");
				_igen.GenWriteLine("'PARTICULAR PURPOSE.");
				_igen.GenWriteLine("'=====================================================================");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("Option Explicit On");
				_igen.GenWriteLine("Option Strict On");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("Imports System");
				_igen.GenWriteLine("");
				// The Namespace value is inserted as it stands, with no validation.
				_igen.GenWriteLine("  Namespace " + e.Value("Namespace"));
				_igen.GenWriteLine("    ");
				_igen.GenWriteLine("    Class " + applicationName);
				_igen.GenWriteLine("    ");
				_igen.LineNumber = 44;
				_igen.LineNumber = 45;

				// Main
				_igen.GenWriteLine("        Public Shared Function Main(args() As String) As Integer");
				_igen.GenWriteLine("");
				// Main's exit code starts at 1 and becomes 0 only if ParseCommandLine and the Do
				// routine both return without throwing, so any failure reported in the Catch block
				// exits with 1.
				_igen.GenWriteLine("            Dim result As Integer = 1");
				_igen.GenWriteLine("                    ");
				_igen.GenWriteLine("            Console.WriteLine()     ");
				_igen.GenWriteLine("            Console.WriteLine(\"*** " + e.Value("Title") + " (VisualBasic version)\")");
				// The "g" format gives the general short date and time pattern of the current
				// culture.
				_igen.GenWriteLine("            Console.WriteLine(\"*** Created by Dalsato Generator " + _igen.GetTemplateVariable("CompilerVersion") + " on " + DateTime.Now.ToString("g") + "\")");
				_igen.GenWriteLine("            Console.WriteLine(\"***\")        ");
				_igen.GenWriteLine("            Console.WriteLine()     ");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("            Try");
				// Main is Shared, so it creates an instance and calls parsing before the Do
				// routine; the Do routine relies on the fields set by parsing.
				_igen.GenWriteLine("                Dim x As new " + applicationName + "()");
				_igen.GenWriteLine("                ");
				_igen.GenWriteLine("                x.ParseCommandLine( args )");
				_igen.GenWriteLine("    ");
				_igen.GenWriteLine("                x.Do" + applicationName + "()");
				_igen.GenWriteLine("                ");
				_igen.GenWriteLine("                result = 0");
				_igen.GenWriteLine("                ");
				_igen.GenWriteLine("            Catch ex As Exception");
				_igen.GenWriteLine("    ");
				_igen.GenWriteLine("                Console.WriteLine()");
				_igen.GenWriteLine("                Console.WriteLine(\"ERROR: \" + ex.Message )");
				_igen.GenWriteLine("                Console.WriteLine()");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("            End Try");
				_igen.GenWriteLine("            ");
				_igen.GenWriteLine("            Return result");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("        End Function 'Main");
				_igen.GenWriteLine("        ");
				_igen.GenWriteLine("        ' declare the instance variables to hold the command line");
				_igen.GenWriteLine("        ' arguments. Use the basic types (we only have a few in this");
				_igen.GenWriteLine("        ' sample application definition). Declare an enum for the");
				_igen.GenWriteLine("        ' 'option' type");
				_igen.GenWriteLine("");

				// instance variables
				_igen.LineNumber = 81;
				// First pass over Param, emitting one field declaration per parameter; each pass
				// below selects Param again because an XPathNodeIterator only moves forward and
				// cannot be rewound.
				XPathNodeIterator declareIter = e.Select("Param");
				while (declareIter.MoveNext())
				{
					_igen.LineNumber = 81;
					DalsatoXPathNavigator param = new DalsatoXPathNavigator(declareIter);
					_igen.LineNumber = 82;
					string type = param.Value("Type");
					// String-like types all become String fields; for example Name "Out" with
					// Default "a.txt" yields Dim Out As String= "a.txt" followed by the prompt as
					// a trailing comment, and without a Default the field starts as Nothing.
					if (type == "InputFile" || type == "OutputFile" || type == "String")
					{
						_igen.LineNumber = 83;
						_igen.GenWrite("        Dim " + param.Value("Name") + " As String");
						if (param.Value("Default").Length > 0)
						{
							_igen.GenWrite("= \"" + param.Value("Default") + "\" ");
						}
						_igen.GenWriteLine("      ' " + param.Value("Prompt"));
						_igen.LineNumber = 84;
					}
					else if (type == "Integer")
					{
						_igen.LineNumber = 85;
						_igen.GenWrite("        Dim " + param.Value("Name") + " As Integer");
						// Integers get a companion Specified flag that starts true when a Default
						// exists, so a defaulted integer counts as supplied in the required
						// checks; Name "Count", Default "5" gives Dim Count As Integer= 5 and Dim
						// CountSpecified As Boolean = true.
						if (param.Value("Default").Length > 0)
						{
							_igen.GenWrite("= " + param.Value("Default") + " ");
						}
						_igen.GenWriteLine("       ' " + param.Value("Prompt"));
						_igen.GenWrite("        Dim " + param.Value("Name") + "Specified As Boolean = ");
						_igen.LineNumber = 86;
						_igen.GenWriteLine(param.Value("Default").Length > 0 ? "true" : "false");
						_igen.LineNumber = 87;
					}
					else if (type == "Flag")
					{
						_igen.LineNumber = 88;
						_igen.GenWrite("        Dim " + param.Value("Name") + " As Boolean = false");
						// Flags always start false and are only switched on by their switch, so a
						// Default on a flag aborts generation with an ApplicationException.
						if (param.Value("Default").Length > 0)
						{
							throw new ApplicationException("Cannot have a default value for <Param Name=\"" + param.Value("Name") + "\" Type=\"" + type + "\">");
						}
						_igen.GenWriteLine("        ' " + param.Value("Prompt"));
						_igen.LineNumber = 89;
					}
					else if (type == "Option")
					{
						// An Option produces an enum, a structure pairing the option text with its
						// enum member, an array of those structures filled in ParseCommandLine,
						// the field itself and a Specified flag.
						string name = param.Value("Name");
						_igen.LineNumber = 90;
						_igen.GenWriteLine("");
						_igen.GenWriteLine("        Enum " + name + "Enum");
						_igen.LineNumber = 92;
						XPathNodeIterator enumIter = param.Select("OptionValue");
						while (enumIter.MoveNext())
						{
							_igen.LineNumber = 92;
							DalsatoXPathNavigator optionValue = new DalsatoXPathNavigator(enumIter);
							_igen.LineNumber = 93;
							// Each member is named Name_Text and valued by the OptionValue's
							// Index; for Name "Mode" with values Fast and Slow this gives
							// Mode_Fast = 0 and Mode_Slow = 1.
							_igen.GenWriteLine("            " + name + "_" + optionValue.ToString() + " = " + optionValue.Index.ToString());
							_igen.LineNumber = 94;
						}
						_igen.LineNumber = 95;
						_igen.GenWriteLine("        End Enum");
						_igen.GenWriteLine("        ");
						_igen.GenWriteLine("        Structure " + name + "Table");
						_igen.GenWriteLine("            Dim v As String");
						_igen.GenWriteLine("            Dim e As " + name + "Enum");
						_igen.GenWriteLine("            Public Sub New(v As String, e As " + name + "Enum)");
						_igen.GenWriteLine("                Me.v = v");
						_igen.GenWriteLine("                Me.e = e");
						_igen.GenWriteLine("            End Sub");
						_igen.GenWriteLine("        End Structure");
						_igen.GenWriteLine("        ");
						_igen.GenWriteLine("        Dim " + name + "Values() As " + name + "Table");
						_igen.GenWriteLine("        ");
						_igen.GenWrite("        Dim " + name + "  As " + name + "Enum ");
						_igen.LineNumber = 108;
						if (param.Value("Default").Length > 0)
						{
							// The Default must equal one of the OptionValue texts, because it is
							// written as a reference to the member Name_Default.
							_igen.GenWrite("= " + name + "Enum." + name + "_" + param.Value("Default") + " ");
						}
						_igen.GenWriteLine("       ' " + param.Value("Prompt"));
						_igen.GenWrite("        Dim " + name + "Specified As Boolean = ");
						_igen.LineNumber = 109;
						_igen.GenWriteLine(param.Value("Default").Length > 0 ? "true" : "false");
						_igen.LineNumber = 110;
					}
					else
					{
						// Any Type outside the five handled values stops generation with an
						// ApplicationException naming the parameter, leaving the output written so
						// far incomplete.
						throw new ApplicationException("Unknown value for <Param Name=\"" + param.Value("Name") + "\" Type=\"" + type + "\">");
					}
					_igen.LineNumber = 111;
				}
				_igen.LineNumber = 112;

				// ParseCommandLine
				_igen.GenWriteLine("        ");
				_igen.GenWriteLine("        ' parse the command line parameters and set the instance");
				_igen.GenWriteLine("        ' variables");
				_igen.GenWriteLine("        Private Sub ParseCommandLine( args() As String )");
				_igen.GenWriteLine("        ");
				_igen.GenWriteLine("            ' initialise the enum information");
				_igen.LineNumber = 118;
				// Second pass: emits code at the top of ParseCommandLine that sizes and fills each
				// Option's lookup array, with each entry placed at the same Index used as its enum
				// value.
				XPathNodeIterator tableIter = e.Select("Param");
				while (tableIter.MoveNext())
				{
					_igen.LineNumber = 118;
					DalsatoXPathNavigator param = new DalsatoXPathNavigator(tableIter);
					_igen.LineNumber = 119;
					if (param.Value("Type") == "Option")
					{
						string name = param.Value("Name");
						_igen.LineNumber = 120;
						XPathNodeIterator valueIter = param.Select("OptionValue");
						while (valueIter.MoveNext())
						{
							_igen.LineNumber = 120;
							DalsatoXPathNavigator optionValue1 = new DalsatoXPathNavigator(valueIter);
							_igen.LineNumber = 121;
							if (optionValue1.Index == 0)
							{
								_igen.LineNumber = 122;
								// The first value (Index 0) triggers the ReDim; VB takes an upper
								// bound, so Count - 1 gives exactly Count slots, e.g. three values
								// give ReDim ModeValues( 2 ).
								_igen.GenWriteLine("            ReDim " + name + "Values( " + (optionValue1.Count - 1).ToString() + " )");
								_igen.GenWriteLine("            ");
								_igen.LineNumber = 124;
							}
							_igen.LineNumber = 125;
							_igen.GenWriteLine("            " + name + "Values(" + optionValue1.Index.ToString() + ") = new " + name + "Table( \"" + optionValue1.ToString() + "\", " + name + "Enum." + name + "_" + optionValue1.ToString() + " )");
							_igen.LineNumber = 126;
						}
						_igen.LineNumber = 127;
					}
					_igen.LineNumber = 128;
				}
				_igen.LineNumber = 129;
				_igen.GenWriteLine("");
				_igen.GenWriteLine("            Dim i As Integer");
				_igen.GenWriteLine("        ");
				_igen.GenWriteLine("            ' simple parsing to demonstrate how to create the code with");
				_igen.GenWriteLine("            ' Dalsato Generator. This parsing is far from ideal but it ");
				_igen.GenWriteLine("            ' demonstrates the concept of conditional code generation");
				_igen.GenWriteLine("            ' within an @SELECT loop");
				_igen.GenWriteLine("            ");
				// The emitted loop opens an If chain on the upper-cased argument; every Param
				// below adds an ElseIf branch and the final Else throws for anything unmatched, so
				// switch matching ignores case.
				_igen.GenWriteLine("            For i = 0 To args.Length-1");
				_igen.GenWriteLine("                If args(i).ToUpper() = \"/?\" Or args(i).ToUpper() = \"/HELP\" Then");
				_igen.GenWriteLine("                    ' help");
				// Help ends the program itself, so a help switch stops parsing at that argument.
				_igen.GenWriteLine("                    Help");
				_igen.LineNumber = 141;
				XPathNodeIterator parseIter = e.Select("Param");
				while (parseIter.MoveNext())
				{
					_igen.LineNumber = 141;
					DalsatoXPathNavigator param = new DalsatoXPathNavigator(parseIter);
					_igen.LineNumber = 142;
					string type = param.Value("Type");
					string name = param.Value("Name");
					// Flags must match /NAME exactly, while every other type matches the prefix
					// /NAME: and carries its value after the colon.
					if (type == "Flag")
					{
						_igen.LineNumber = 143;
						_igen.GenWriteLine("                ElseIf args(i).ToUpper() = \"/" + name.ToUpper() + "\" Then");
						_igen.GenWriteLine("                    ' " + param.Value("Prompt") + " flag specified");
						_igen.GenWriteLine("                    " + name + " = true");
						_igen.LineNumber = 146;
					}
					else
					{
						_igen.LineNumber = 147;
						_igen.GenWriteLine("                ElseIf args(i).ToUpper().StartsWith(\"/" + name.ToUpper() + ":\") Then");
						_igen.GenWriteLine("                    ' " + param.Value("Prompt") + " argment provided. We can now extract the ");
						_igen.GenWriteLine("                    ' value and save it");
						// The offset skips the slash, the name and the colon; Name "In" with
						// argument "/in:data.xml" gives Substring(4), which is "data.xml", and the
						// value keeps its original case because only the comparison is
						// upper-cased.
						_igen.GenWriteLine("                    Dim val As String = args(i).Substring(" + (name.Length + 2).ToString() + ")");
						_igen.LineNumber = 151;
						if (type == "InputFile" || type == "OutputFile" || type == "String")
						{
							_igen.LineNumber = 152;
							_igen.GenWriteLine("                    " + name + " = val");
							_igen.LineNumber = 153;
						}
						else if (type == "Integer")
						{
							_igen.LineNumber = 154;
							// Convert.ToInt32 throws on non-numeric text; the exception reaches
							// Main's Catch, which prints its message and returns 1.
							_igen.GenWriteLine("                    " + name + " = Convert.ToInt32(val)");
							_igen.GenWriteLine("                    " + name + "Specified = true");
							_igen.LineNumber = 156;
						}
						else if (type == "Option")
						{
							_igen.LineNumber = 157;
							_igen.GenWriteLine("                    Dim tmp As Integer");
							_igen.GenWriteLine("                    Dim found as Boolean = false");
							// The emitted lookup scans the whole table and compares with =, which
							// is case-sensitive because the file sets only Option Explicit and
							// Option Strict, leaving binary comparison; an unmatched value throws.
							_igen.GenWriteLine("                    For tmp = 0 To " + name + "Values.Length-1");
							_igen.GenWriteLine("                        If " + name + "Values(tmp).v = val Then");
							_igen.GenWriteLine("                            " + name + " = " + name + "Values(tmp).e");
							_igen.GenWriteLine("                            found = true");
							_igen.GenWriteLine("                        End If");
							_igen.GenWriteLine("                    Next tmp");
							_igen.GenWriteLine("                    If found = false Then");
							_igen.GenWriteLine("                        Throw New ApplicationException(\"Option value '\" + val + \"' was not recognised\")");
							_igen.GenWriteLine("                    End If");
							_igen.GenWriteLine("                    " + name + "Specified = true");
							_igen.LineNumber = 169;
						}
						_igen.LineNumber = 170;
					}
					_igen.LineNumber = 171;
				}
				_igen.LineNumber = 172;
				_igen.GenWriteLine("                Else");
				_igen.GenWriteLine("                    ' unknown parameter");
				_igen.GenWriteLine("                    Throw New ApplicationException(\"Unrecognised command line option: \" + args(i) )");
				_igen.GenWriteLine("                    ");
				_igen.GenWriteLine("                End If");
				_igen.GenWriteLine("            Next i");
				_igen.GenWriteLine("            ");
				_igen.GenWriteLine("            ' now validate that mandatory arguments were specified. The code");
				_igen.GenWriteLine("            ' generated here depends upon the Required attribute in the ");
				_igen.GenWriteLine("            ' application definition file");
				_igen.GenWriteLine("            ");
				_igen.LineNumber = 183;
				// Fourth pass: emits a check for each Param whose Required value is true, each
				// using a condition that is true when the argument was not given.
				XPathNodeIterator requiredIter = e.Select("Param");
				while (requiredIter.MoveNext())
				{
					_igen.LineNumber = 183;
					DalsatoXPathNavigator param = new DalsatoXPathNavigator(requiredIter);
					_igen.LineNumber = 184;
					if (param.BooleanValue("Required"))
					{
						_igen.LineNumber = 185;
						string type = param.Value("Type");
						string name = param.Value("Name");
						if (type == "Flag")
						{
							_igen.LineNumber = 186;
							// A required flag is treated as missing while it is still false, so
							// the user must pass it.
							WriteMandatoryCheck(_igen, name + " = false", name);
							_igen.LineNumber = 189;
						}
						else if (type == "InputFile" || type == "OutputFile" || type == "String")
						{
							_igen.LineNumber = 190;
							// VB treats Nothing and the empty string as equal under =, so a string
							// given as "/In:" with nothing after the colon also fails this check,
							// while a Default keeps it from ever failing.
							WriteMandatoryCheck(_igen, name + " = Nothing", name);
							_igen.LineNumber = 193;
						}
						else if (type == "Integer")
						{
							_igen.LineNumber = 194;
							// Integers and options use their Specified flag, since any integer or
							// enum value could be valid; a Default sets that flag to true up
							// front.
							WriteMandatoryCheck(_igen, name + "Specified = false", name);
							_igen.LineNumber = 197;
						}
						else if (type == "Option")
						{
							_igen.LineNumber = 198;
							WriteMandatoryCheck(_igen, name + "Specified = false", name);
							_igen.LineNumber = 201;
						}
						_igen.LineNumber = 202;
					}
					_igen.LineNumber = 203;
				}
				_igen.LineNumber = 204;
				_igen.GenWriteLine("        End Sub");
				_igen.GenWriteLine("        ");

				// Help
				_igen.GenWriteLine("        Private Sub Help");
				_igen.GenWriteLine("            ' build the string .. keeping the < # and # > on a single line");
				_igen.GenWriteLine("            ' means that a single line of text is created in the output file");
				// The usage text is built on one emitted line; for a required String In and an
				// optional flag Verbose it reads " /In:xxx [/Verbose]", with optional switches in
				// brackets and valued ones followed by :xxx.
				_igen.GenWrite("            Dim usage As String = \"");
				_igen.LineNumber = 209;
				XPathNodeIterator usageIter = e.Select("Param");
				while (usageIter.MoveNext())
				{
					DalsatoXPathNavigator param = new DalsatoXPathNavigator(usageIter);
					bool required = param.BooleanValue("Required");
					_igen.GenWrite(" ");
					if (!required)
					{
						_igen.GenWrite("[");
					}
					_igen.GenWrite("/" + param.Value("Name"));
					if (param.Value("Type") != "Flag")
					{
						_igen.GenWrite(":xxx");
					}
					if (!required)
					{
						_igen.GenWrite("]");
					}
				}
				_igen.GenWriteLine("\"");
				_igen.GenWriteLine("                    ");
				// The program name shown is the output file name without extension, upper-cased,
				// so "app.vb" appears as "APP".
				_igen.GenWriteLine("            Console.WriteLine(\"USAGE: " + Path.GetFileNameWithoutExtension(OutputFileName).ToUpper() + " {0}\", usage )");
				_igen.GenWriteLine("            Console.WriteLine()");
				_igen.LineNumber = 213;
				XPathNodeIterator helpIter = e.Select("Param");
				while (helpIter.MoveNext())
				{
					_igen.LineNumber = 213;
					DalsatoXPathNavigator param = new DalsatoXPathNavigator(helpIter);
					_igen.LineNumber = 214;
					if (param.Value("Type") == "Option")
					{
						_igen.LineNumber = 215;
						// The -12 alignment pads the switch into a left-aligned column; the option
						// list is passed as an argument rather than in the format string, so its
						// braces print literally, and the result of HasNextText("|") is written
						// after each value.
						_igen.GenWrite("            Console.WriteLine(\"{0,-12}  {1} {2}\", \"/" + param.Value("Name") + "\", \"" + param.Value("Prompt") + "\", \"{");
						XPathNodeIterator optionIter = param.Select("OptionValue");
						while (optionIter.MoveNext())
						{
							DalsatoXPathNavigator optionValue = new DalsatoXPathNavigator(optionIter);
							_igen.GenWrite(optionValue.ToString());
							_igen.GenWrite(optionValue.HasNextText("|").ToString());
						}
						_igen.GenWriteLine("}\" )");
						_igen.LineNumber = 216;
					}
					else
					{
						_igen.LineNumber = 217;
						_igen.GenWriteLine("            Console.WriteLine(\"{0,-12}  {1}\", \"/" + param.Value("Name") + "\", \"" + param.Value("Prompt") + "\" )");
						_igen.LineNumber = 218;
					}
					_igen.LineNumber = 219;
				}
				_igen.LineNumber = 220;
				_igen.GenWriteLine("            Console.WriteLine()");
				_igen.GenWriteLine("            Console.WriteLine(\"This sample application has been generated entirely by\")");
				_igen.GenWriteLine("            Console.WriteLine(\"Dalsato Generator version " + _igen.GetTemplateVariable("CompilerVersion") + ". This sample demonstrates\")");
				_igen.GenWriteLine("            Console.WriteLine(\"how to create several versions of the same application by using\" )");
				_igen.GenWriteLine("            Console.WriteLine(\"an XML input document to provide parameters to control conditional\")");
				_igen.GenWriteLine("            Console.WriteLine(\"code generation. The generated source code for this application can be\")");
				_igen.GenWriteLine("            Console.WriteLine(\"found in the file '" + OutputFileName + "'. The template used to create\")");
				_igen.GenWriteLine("            Console.WriteLine(\"the generated source code is '" + _igen.GetTemplateVariable("TemplateFile") + "'.\" )");
				_igen.GenWriteLine("            ");
				// VB's End statement terminates the process at once, so Help never returns to
				// ParseCommandLine and later arguments are not examined.
				_igen.GenWriteLine("            End");
				_igen.GenWriteLine("            ");
				_igen.GenWriteLine("        End Sub");
				_igen.GenWriteLine("        ");

				// main application routine
				_igen.GenWriteLine("        ' this is the main application .. since this is just a demo we wil");
				_igen.GenWriteLine("        ' just print out the value of each of the parameters .. if the");
				_igen.GenWriteLine("        ' type is an input file we will print out if it exists ..");
				_igen.GenWriteLine("        ' this is a fairly simple example but it presents the framework");
				_igen.GenWriteLine("        ' that can be extended to include validation code etc");
				_igen.GenWriteLine("        Private Sub Do" + applicationName);
				_igen.GenWriteLine("        ");
				_igen.LineNumber = 240;
				// Fifth pass: emits one display statement per Param in the Do routine; types not
				// named here, in practice Flag, fall to the last branch and print the Boolean.
				XPathNodeIterator displayIter = e.Select("Param");
				while (displayIter.MoveNext())
				{
					_igen.LineNumber = 240;
					DalsatoXPathNavigator param = new DalsatoXPathNavigator(displayIter);
					_igen.LineNumber = 241;
					string type = param.Value("Type");
					string name = param.Value("Name");
					if (type == "OutputFile" || type == "String")
					{
						_igen.LineNumber = 242;
						_igen.GenWriteLine("            Console.WriteLine(\"" + name + " = '{0}'\", " + name + " )");
						_igen.LineNumber = 243;
					}
					else if (type == "InputFile")
					{
						_igen.LineNumber = 244;
						// Input files are checked with File.Exists and reported as existing or
						// not, without being opened.
						_igen.GenWriteLine("            If System.IO.File.Exists(" + name + ") Then");
						_igen.GenWriteLine("                Console.WriteLine(\"" + name + " = '{0}' EXISTS\", " + name + " )");
						_igen.GenWriteLine("            Else");
						_igen.GenWriteLine("                Console.WriteLine(\"" + name + " = '{0}' DOES NOT EXIST\", " + name + " )");
						_igen.GenWriteLine("            End If");
						_igen.LineNumber = 249;
					}
					else if (type == "Integer")
					{
						_igen.LineNumber = 250;
						_igen.GenWriteLine("            Console.WriteLine(\"" + name + " = {0}\", " + name + " )");
						_igen.LineNumber = 251;
					}
					else if (type == "Option")
					{
						_igen.LineNumber = 252;
						_igen.GenWriteLine("            If " + name + "Specified = true Then");
						// An option prints its text by indexing the lookup array with the enum
						// value, which works because each member's value equals its slot in the
						// array; when not specified it prints n/a instead.
						_igen.GenWriteLine("                Console.WriteLine(\"" + name + " = {0}\", " + name + "Values(" + name + " ).v )");
						_igen.GenWriteLine("            Else");
						_igen.GenWriteLine("                Console.WriteLine(\"" + name + " = n/a\" )");
						_igen.GenWriteLine("            End If");
						_igen.LineNumber = 257;
					}
					else
					{
						_igen.LineNumber = 258;
						_igen.GenWriteLine("            Console.WriteLine(\"" + name + " = {0}\", " + name + " )");
						_igen.LineNumber = 259;
					}
					_igen.LineNumber = 260;
				}
				_igen.LineNumber = 261;
				_igen.GenWriteLine("        End Sub");
				_igen.GenWriteLine("    End Class");
				_igen.GenWriteLine("End Namespace");
				_igen.LineNumber = 264;
			}
			_igen.LineNumber = 264;
		}

		/// <summary>
		/// Emits a three-line If block that throws an ApplicationException naming the switch;
		/// condition is VB text that is true when the argument is missing.
		/// </summary>
		private static void WriteMandatoryCheck( DALSATO.GEN.IGenerator _igen, string condition, string name )
		{
			_igen.GenWriteLine("            If " + condition + " Then");
			_igen.GenWriteLine("                Throw New ApplicationException(\"/" + name + " must be specified\")");
			_igen.GenWriteLine("            End If");
		}

		/// <summary>
		/// Reads the template definition from the assembly that contains this class.
		/// </summary>
		protected override DALSATO.GEN.TemplateDefinition LoadTemplateDefinition()
		{
			return DALSATO.GEN.TemplateAssembly.GetTemplateDefinition(Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Registers the template variables; GenerateSource reads TemplateFile, TemplateTime and
		/// CompilerVersion back and writes them into the output, and TemplateVersion comes from
		/// this assembly's version at run time.
		/// </summary>
		protected override void SetTemplateInfo()
		{
			SetTemplateVariable("Type", "XML");
			SetTemplateVariable("CompilerVersion", "0.9.6.0");
			SetTemplateVariable("LicenseDescription", "Dalsato Developer - Standard Edition (BETA)");
			SetTemplateVariable("Description", "Generates a simple command line application skeleton in C#, Java and Visual Basic using a single input file.");
			SetTemplateVariable("TemplateFile", "SampleApplication-B.ats");
			SetTemplateVariable("TemplateTime", "30/06/2004 1:27:35 PM");
			SetTemplateVariable("Name", "10B - Sample Application (VisualBasic)");
			SetTemplateVariable("LicenseExpiry", "20/08/2004");
			SetTemplateVariable("UID", "634f8380-751e-40c1-a45c-b64a908736ed");
			SetTemplateVariable("TemplateVersion", Assembly.GetAssembly(GetType()).GetName().Version.ToString());
		}

		protected override Assembly GetTemplateAssembly()
		{
			return Assembly.GetExecutingAssembly();
		}

		/// <summary>
		/// Hands the embedded license text to LicenseManager.GetEmbeddedLicense, which returns the
		/// License object.
		/// </summary>
		protected override DALSATO.GEN.License GetTemplateLicense()
		{
			string embeddedLicense = "PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+IWl0JQwpNI8iPME3iOmzykw6p5G5Ktr1qHV9Sr06l1zojvFhr9DdFuSkXWEkAA5PQ7DqTW1oCkG1pXmgyir4k2c1Ggv3tRO6No81k7jsnvZxb6JaOdUoZKHgRF7LI6AxGX8tRKgyc9CabeRdJk0VVjBhLAZ1eMI+LUhMQawIO8SIKYXOSEWNR2KRL6KFXEMPDVrXWtoyDLxlCI1ZRhIuUBAmx0F4E2M+HYukqjiaIZQmavEef2EsfkKuMWV8NR6gVGUdVGUswBPxk998M0Lqn5M7O6V+QMsgPVpNOKFjgzwnaKojjf5AC4TeiVHrLQH0OCsdfELsNL3aL8GqnxXmjkPlUZQjhGewqxPyQaFXERu4Q3Eli6TflNP8aQ4sMr9HQSW5JJbmVY2iPSKNb2QkJeXuFH70bvHElDS8tkgqwRSvl453D6npH2Guh9VkGZIxjz6XCkVnTKKwjbUpb56+JC17TkTiMYjmAnOpc0pssm0QXkBgEOX8vArnjIVqlUJ+IqHoQI9oRW3hUUugYEcuqGC3ACT6OF1TLsEeWSzrg7ChQKhtUP08VoQrOMWwJoIxDRh4Ryk6JpB1R3buz9AgRDqqJV2WLaQdFASikkmdrA38qMEnvuK+UBXwGQKmRLpgN8FbrFWnYdOnVnLvDN7NTxKgOYAprvhruL86aMKyvsFOvXUjfGXkLXU+aVN8YBvsR9WspVItJiBfVsObWYNjZHQiCyocIX7BJoKuQALdprkqlG12uOZcqqC+LKCeONJiXRgcU8MhaRTdRvAxOlTuFx2AVvReWIOiedgbhP60oWLhbdIZkMScqMVaYND+rYJ5CNkrE7WtoPNuJeDcJbXcHtQrBNEbYzptWB3IWaDmFQkxkN0nOTVERtIspSPFhpE5PPLuBTbLFaoCh8dDftrWZJuvlEHPPgOxPL95GGbKCvf4Y3KVBuOoKPC4IYbeJ0S1Em0AGH4IyVUludTjIq==";
			return DALSATO.GEN.LicenseManager.GetEmbeddedLicense(embeddedLicense);
		}

		/// <summary>
		/// This template defines no clips, so any clip request throws a GeneratorException naming
		/// the clip.
		/// </summary>
		protected override void GenerateClip( DALSATO.GEN.IGenerator _igen, string name, object[] args )
		{
			throw new DALSATO.GEN.GeneratorException("Unknown clip '" + name + "'");
		}

		#endregion
	}
}
