/*
 * Turns an XML application definition into the source text of a Java command-line program and
 * writes it through the IGenerator passed to GenerateSource. For each Application element it
 * writes a banner, a package and class, and a main method, then makes seven separate passes over
 * the same Param children: field declarations, option-table setup, argument parsing,
 * required-argument checks, the usage line, per-parameter help, and value printing. Every pass
 * branches on the Param Type the same way, so identifiers declared in the first pass match those
 * used later. The remaining overrides supply template metadata, the template assembly, an embedded
 * license and a clip handler that rejects every name.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Reflection;

using DALSATO.GEN;

namespace DALSATO.USER
{
	/// <summary>
	/// Uses the inherited doc and OutputFileName members; the other overrides here only describe
	/// the template, and all Java text comes from GenerateSource.
	/// </summary>
	class A7ed8ad81_1cf3_4cf7_8dbe_602e31a8801b : DALSATO.GEN.XmlGenerator
	{		
		/// <summary>
		/// Output text follows call order exactly: GenWrite appends to the current line and
		/// GenWriteLine finishes it, so a reordered or dropped call changes the Java file.
		/// LineNumber is set before each step to record which template line is being processed.
		/// </summary>
		protected override void GenerateSource(DALSATO.GEN.IGenerator _igen)
		{
			// line 8: 
			_igen.LineNumber=8;
			// Each Application child of the document element emits a full banner, package and
			// class. With no match, nothing is written.
			XPathNodeIterator _igen_xnit1 = doc.Select("*/Application"); 
			_igen.LineNumber=8; while(_igen_xnit1.MoveNext())
			{
				// Wraps the iterator's current node so Value() can read named values such as Name,
				// Namespace and Title from this Application.
				_igen.LineNumber=8; DalsatoXPathNavigator node=new DalsatoXPathNavigator(_igen_xnit1);
				_igen.LineNumber=9; _igen.GenWriteLine("/*=====================================================================");
				// OutputFileName also sets the program name in the usage line and the file name
				// shown in the help text.
				_igen.GenWrite("  File:      "+OutputFileName);
				_igen.GenWriteLine("");
				// Both values come from SetTemplateVariable calls in SetTemplateInfo, which must
				// run before generation for them to be filled in.
				_igen.GenWrite("  Template:  "+_igen.GetTemplateVariable("TemplateFile")+" compiled on "+_igen.GetTemplateVariable("TemplateTime"));
				_igen.GenWriteLine("");
				// DateTime.Now makes the output differ on every run, even when the input is
				// unchanged.
				_igen.GenWrite("  Generated: "+DateTime.Now);
				_igen.GenWriteLine("");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("  Summary:  Demonstrates a command line program in Java created from");
				_igen.GenWriteLine("            a simple application definition");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("---------------------------------------------------------------------");
				_igen.GenWriteLine("  This file is part of the Dalsato Generator template samples.");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("  Copyright (c) 2003-2004 Example Vendor Co.  All rights reserved.");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("This source code is intended only as a supplement to Dalsato Generator");
				_igen.GenWriteLine("and/or the on-line documentation. ");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("THIS CODE AND INFORMATION ARE PROVIDED \"AS IS\" WITHOUT WARRANTY OF ANY");
				_igen.GenWriteLine("KIND, EITHER EXPRESSED OR IMPLIED, INCLUDING BUT NOT LIMITED TO THE");
				_igen.GenWriteLine("IMPLIED WARRANTIES OF MERCHANTABILITY AND/OR FITNESS FOR A");
				_igen.GenWriteLine("PARTICULAR PURPOSE.");
				_igen.GenWriteLine("=====================================================================*/");
				_igen.GenWriteLine("");
				_igen.GenWrite("package ");
				// Namespace is written verbatim after "package", so it must be a valid Java
				// package name.
				_igen.GenWrite(node.Value("Namespace"));
				_igen.GenWriteLine(" ;");
				_igen.GenWriteLine("");
				_igen.GenWrite("\tclass ");
				// Name is reused as the class name, the constructor call in main and the suffix of
				// the Do method, so it must be a valid Java identifier.
				_igen.GenWrite(node.Value("Name"));
				_igen.GenWriteLine(" {");
				_igen.GenWriteLine("");
				// line 39: 
				_igen.LineNumber=39;
				// line 40: 
				_igen.LineNumber=40;
				// The generated main prints a banner, then calls ParseCommandLine and the Do
				// method in that order. Any exception thrown by either call is caught and printed
				// as an ERROR line.
				_igen.GenWriteLine("\t\tpublic static void main( String[] args ) {");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("\t\t\tSystem.out.println() ;\t\t\t");
				_igen.GenWrite("\t\t\tSystem.out.println(\"*** ");
				_igen.GenWrite(node.Value("Title"));
				_igen.GenWriteLine(" (Java version)\") ;");
				// The "g" format gives the short date and time pattern of the current culture, so
				// this line varies with machine settings.
				_igen.GenWrite("\t\t\tSystem.out.println(\"*** Created by Dalsato Generator "+_igen.GetTemplateVariable("CompilerVersion")+" on "+DateTime.Now.ToString("g"));
				_igen.GenWriteLine("\") ;");
				_igen.GenWriteLine("\t\t\tSystem.out.println(\"***\") ;\t\t\t");
				_igen.GenWriteLine("\t\t\tSystem.out.println() ;\t\t\t");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("\t\t\ttry {");
				_igen.GenWrite("\t\t\t\t"+node.Value("Name"));
				_igen.GenWrite(" x = new "+node.Value("Name"));
				_igen.GenWriteLine("() ;");
				_igen.GenWriteLine("\t\t\t\t");
				// Parsing must come first because the Do method prints the fields that
				// ParseCommandLine fills in.
				_igen.GenWriteLine("\t\t\t\tx.ParseCommandLine( args ) ;");
				_igen.GenWriteLine("\t");
				_igen.GenWrite("\t\t\t\tx.Do");
				_igen.GenWrite(node.Value("Name"));
				_igen.GenWriteLine("() ;");
				_igen.GenWriteLine("\t\t\t\t");
				_igen.GenWriteLine("\t\t\t} catch (Exception ex ) {");
				_igen.GenWriteLine("\t");
				_igen.GenWriteLine("\t\t\t\tSystem.out.println() ;");
				_igen.GenWriteLine("\t\t\t\tSystem.out.println(\"ERROR: \" + ex.getMessage() ) ;");
				_igen.GenWriteLine("\t\t\t\tSystem.out.println() ;");
				_igen.GenWriteLine("\t\t\t}");
				_igen.GenWriteLine("\t\t}");
				_igen.GenWriteLine("\t\t");
				_igen.GenWriteLine("\t\t// declare the instance variables to hold the command line");
				_igen.GenWriteLine("\t\t// arguments. Use the basic types (we only have a few in this");
				_igen.GenWriteLine("\t\t// sample application definition). Declare an enum for the");
				_igen.GenWriteLine("\t\t// 'option' type");
				_igen.GenWriteLine("");
				// line 68: 
				_igen.LineNumber=68;
				// First pass: declares one or more fields per Param according to its Type. The
				// comparisons are exact and case-sensitive. A Type outside InputFile, OutputFile,
				// String, Integer, Flag and Option throws ApplicationException and stops
				// generation.
				XPathNodeIterator _igen_xnit2 = node.Select("Param"); 
				_igen.LineNumber=68; while(_igen_xnit2.MoveNext())
				{
					_igen.LineNumber=68; DalsatoXPathNavigator param=new DalsatoXPathNavigator(_igen_xnit2);
					// The three text types share one Java String field. For example, Name=Out,
					// Default=a.txt, Prompt=Output file yields: String Out = "a.txt" ;  // Output
					// file. Without a default, no initializer is written and the field starts as
					// null.
					_igen.LineNumber=69; if(param.Value("Type")=="InputFile" || param.Value("Type")=="OutputFile" || param.Value("Type")=="String")
					{
						// line 70: 
						_igen.LineNumber=70;
						_igen.GenWrite("        String "+param.Value("Name")+" ");
						// line 70: 
						_igen.LineNumber=70; if(param.Value("Default").Length>0)
						{
							// line 70: 
							_igen.LineNumber=70; _igen.GenWrite("= \""+param.Value("Default")+"\" ");
							// line 70: 
							_igen.LineNumber=70;
						}
						// line 70: 
						_igen.LineNumber=70; _igen.GenWrite(";\t\t// "+param.Value("Prompt"));
						_igen.GenWriteLine("");
						// line 71: 
						_igen.LineNumber=71; 
					} else { // line 71: 
						{ // line 71: 
							// Integer needs a companion <Name>Specified boolean, because an int
							// has no null to mark "not given".
							if(param.Value("Type")=="Integer")
							{
								// line 72: 
								_igen.LineNumber=72;
								_igen.GenWrite("        int     "+param.Value("Name")+" ");
								// line 72: 
								_igen.LineNumber=72; if(param.Value("Default").Length>0)
								{
									// line 72: 
									_igen.LineNumber=72; _igen.GenWrite("= "+param.Value("Default")+" ");
									// line 72: 
									_igen.LineNumber=72;
								}
								// line 72: 
								_igen.LineNumber=72; _igen.GenWrite(";\t\t// "+param.Value("Prompt"));
								_igen.GenWriteLine("");
								// Specified starts true when a Default exists. Name=Count,
								// Default=5 gives "int Count = 5 ;" and "boolean CountSpecified =
								// true ;", so the required check later treats a defaulted Integer
								// as already supplied.
								_igen.GenWrite("        boolean "+param.Value("Name")+"Specified = ");
								// line 73: 
								_igen.LineNumber=73; if(param.Value("Default").Length>0)
								{
									// line 73: 
									_igen.LineNumber=73; _igen.GenWrite("true");
									// line 73: 
									_igen.LineNumber=73;
								} else {
									// line 73: 
									_igen.LineNumber=73; _igen.GenWrite("false");
									// line 73: 
									_igen.LineNumber=73;
								}
								// line 73: 
								_igen.LineNumber=73; _igen.GenWriteLine(" ;");
								// line 74: 
								_igen.LineNumber=74; 
							} else { // line 74: 
								{ // line 74: 
									// A Flag starts false and becomes true only when its switch
									// appears, so a Default is rejected. The field text is written
									// before the check, but the exception aborts generation
									// anyway.
									if(param.Value("Type")=="Flag")
									{
										// line 75: 
										_igen.LineNumber=75;
										_igen.GenWrite("        boolean   "+param.Value("Name")+" = false ;"); 
										// line 75: 
										_igen.LineNumber=75; if(param.Value("Default").Length>0)
										{
											throw new ApplicationException("Cannot have a default value for <Param Name=\""+param.Value("Name")+"\" Type=\""+param.Value("Type")+"\">");
										}
										// line 75: 
										_igen.LineNumber=75; _igen.GenWrite("\t\t// "+param.Value("Prompt"));
										_igen.GenWriteLine("");
										// line 76: 
										_igen.LineNumber=76; 
									} else { // line 76: 
										{ // line 76: 
											// Option produces an int constant per OptionValue, an
											// inner table class, an array of table rows, and an
											// int field holding the chosen constant. The array is
											// filled later in ParseCommandLine.
											if(param.Value("Type")=="Option")
											{
												// line 77: 
												_igen.LineNumber=77;
												_igen.GenWriteLine("");
												// line 78: 
												_igen.LineNumber=78;
												XPathNodeIterator _igen_xnit3 = param.Select("OptionValue"); 
												_igen.LineNumber=78; while(_igen_xnit3.MoveNext())
												{
													_igen.LineNumber=78; DalsatoXPathNavigator o=new DalsatoXPathNavigator(_igen_xnit3);
													// line 79: 
													_igen.LineNumber=79;
													// Constants are numbered by o.Index. For Name=Mode
													// with values Fast and Slow this yields
													// ModeEnum_Fast = 0 and ModeEnum_Slow = 1. Whatever
													// o.ToString() returns is spliced into an
													// identifier, and the same number is used as the
													// array slot in the setup pass.
													_igen.GenWrite("        public final static int "+param.Value("Name")+"Enum_"+o.ToString()+" = "+o.Index.ToString()+" ;");
													_igen.GenWriteLine("");
													// line 80: 
													_igen.LineNumber=80; 
												}
												// line 81: 
												_igen.LineNumber=81;
												_igen.GenWriteLine("        ");
												// The table is a non-static inner class, so rows can
												// only be created where an enclosing instance
												// exists. That holds for ParseCommandLine but not
												// for the static main.
												_igen.GenWrite("        class "+param.Value("Name")+"Table {");
												_igen.GenWriteLine("");
												_igen.GenWriteLine("            String v ;");
												_igen.GenWriteLine("            int    e ;");
												_igen.GenWriteLine("            ");
												_igen.GenWriteLine("            "+param.Value("Name")+"Table( String v, int e ) {");
												_igen.GenWriteLine("            ");
												_igen.GenWriteLine("                this.v = v ;");
												_igen.GenWriteLine("                this.e = e ;");
												_igen.GenWriteLine("            }");
												_igen.GenWriteLine("        } ");
												_igen.GenWriteLine("        ");
												_igen.GenWrite("        "+param.Value("Name")+"Table[] "+param.Value("Name")+"Values ;");
												_igen.GenWriteLine("");
												_igen.GenWriteLine("                ");
												// The default is written as <Name>Enum_<Default>, so
												// Default must exactly match one OptionValue text or
												// the Java will not compile.
												_igen.GenWrite("        int "+param.Value("Name")+" ");
												// line 95: 
												_igen.LineNumber=95; if(param.Value("Default").Length>0)
												{
													// line 95: 
													_igen.LineNumber=95; _igen.GenWrite("= "+param.Value("Name")+"Enum_"+param.Value("Default")+" ");
													// line 95: 
													_igen.LineNumber=95;
												}
												// line 95: 
												_igen.LineNumber=95; _igen.GenWrite(";\t\t// "+param.Value("Prompt"));
												_igen.GenWriteLine("");
												// As with Integer, a Default marks the option as
												// already specified.
												_igen.GenWrite("        boolean   "+param.Value("Name")+"Specified = ");
												// line 96: 
												_igen.LineNumber=96; if(param.Value("Default").Length>0)
												{
													// line 96: 
													_igen.LineNumber=96; _igen.GenWrite("true");
													// line 96: 
													_igen.LineNumber=96;
												} else {
													// line 96: 
													_igen.LineNumber=96; _igen.GenWrite("false");
													// line 96: 
													_igen.LineNumber=96;
												}
												// line 96: 
												_igen.LineNumber=96; _igen.GenWriteLine(" ;");
												// line 97: 
												_igen.LineNumber=97; 
											} else { // line 97: 
												{ // line 97: 
													// This is the only branch left after the five known
													// Type checks. It stops generation with both the
													// name and the bad type in the message.
													throw new ApplicationException("Unknown value for <Param Name=\""+param.Value("Name")+"\" Type=\""+param.Value("Type")+"\">");
												}
											}
										}
									}
								}
							}
						}
					}
					// line 98: 
					_igen.LineNumber=98; 
				}
				// line 99: 
				_igen.LineNumber=99; _igen.GenWriteLine("\t\t");
				_igen.GenWriteLine("\t\t// parse the command line parameters and set the instance");
				_igen.GenWriteLine("\t\t// variables");
				// ParseCommandLine declares "throws Exception" so that unknown switches, bad
				// option values and missing required arguments can reach main's catch.
				_igen.GenWriteLine("\t\tprivate void ParseCommandLine( String[] args ) throws Exception {");
				_igen.GenWriteLine("\t\t");
				_igen.GenWriteLine("\t\t    // initialise the pseudo enum");
				_igen.GenWriteLine("\t\t    ");
				// line 106: 
				_igen.LineNumber=106;
				// Second pass: fills each Option's lookup array. This code is emitted before the
				// parse loop because the loop reads <Name>Values.length.
				XPathNodeIterator _igen_xnit4 = node.Select("Param"); 
				_igen.LineNumber=106; while(_igen_xnit4.MoveNext())
				{
					_igen.LineNumber=106; DalsatoXPathNavigator param=new DalsatoXPathNavigator(_igen_xnit4);
					// line 107: 
					_igen.LineNumber=107; if(param.Value("Type")=="Option")
					{
						// line 108: 
						_igen.LineNumber=108;
						XPathNodeIterator _igen_xnit5 = param.Select("OptionValue"); 
						_igen.LineNumber=108; while(_igen_xnit5.MoveNext())
						{
							_igen.LineNumber=108; DalsatoXPathNavigator o=new DalsatoXPathNavigator(_igen_xnit5);
							// line 109: 
							_igen.LineNumber=109; if(o.Index==0)
							{
								// line 110: 
								_igen.LineNumber=110;
								_igen.GenWrite("            "+param.Value("Name")+"Values = new "+param.Value("Name")+"Table["+o.Count.ToString()+"] ;");
								_igen.GenWriteLine("");
								_igen.GenWriteLine("            ");
								// line 112: 
								_igen.LineNumber=112;
							}
							// line 113: 
							_igen.LineNumber=113;
							// Each row pairs the option text with its constant at the same index.
							// For example: ModeValues[1] = new ModeTable( "Slow", ModeEnum_Slow ).
							// The Do method's ModeValues[Mode].v relies on the index and the
							// constant being equal.
							_igen.GenWrite("            "+param.Value("Name")+"Values["+o.Index.ToString()+"] = new "+param.Value("Name")+"Table( \""+o.ToString()+"\", "+param.Value("Name")+"Enum_"+o.ToString()+" ) ;");
							_igen.GenWriteLine("");
							// line 114: 
							_igen.LineNumber=114; 
						}
						// line 115: 
						_igen.LineNumber=115; 
					}
					// line 116: 
					_igen.LineNumber=116; 
				}
				// line 117: 
				_igen.LineNumber=117;
				_igen.GenWriteLine("\t\t    ");
				_igen.GenWriteLine("\t\t");
				_igen.GenWriteLine("\t\t\t// simple parsing to demonstrate how to create the code with");
				_igen.GenWriteLine("\t\t\t// Dalsato Generator. This parsing is far from ideal but it ");
				_igen.GenWriteLine("\t\t\t// demonstrates the concept of conditional code generation");
				_igen.GenWriteLine("\t\t\t// within an @SELECT loop");
				// The emitted if opens an else-if chain. Each Param below adds "} else if", and
				// the "} else {" written after the third pass closes it, so the Java braces
				// balance only if this order is kept.
				_igen.GenWriteLine("\t\t\tfor (int i = 0 ; i < args.length ; i++) {");
				// Switch names are compared after toUpperCase, so "/help" and "/HELP" both match.
				_igen.GenWriteLine("\t\t\t    if (args[i].toUpperCase().equals(\"/?\") || args[i].toUpperCase().equals(\"/HELP\")) {");
				_igen.GenWriteLine("\t\t\t    \t// help");
				_igen.GenWriteLine("\t\t\t    \tHelp() ;");
				// line 127: 
				_igen.LineNumber=127;
				// Third pass: adds one else-if branch per Param. Param Name is uppercased here to
				// match the uppercased argument.
				XPathNodeIterator _igen_xnit6 = node.Select("Param"); 
				_igen.LineNumber=127; while(_igen_xnit6.MoveNext())
				{
					_igen.LineNumber=127; DalsatoXPathNavigator param=new DalsatoXPathNavigator(_igen_xnit6);
					// line 128: 
					_igen.LineNumber=128; if(param.Value("Type")=="Flag")
					{
						// line 129: 
						_igen.LineNumber=129;
						// A Flag must match the whole argument. Name=Verbose matches "/verbose"
						// and sets Verbose to true.
						_igen.GenWrite("\t\t\t\t} else if (args[i].toUpperCase().equals(\"/"+param.Value("Name").ToUpper()+"\")) {");
						_igen.GenWriteLine("");
						_igen.GenWrite("\t\t\t\t\t// "+param.Value("Prompt")+" flag specified");
						_igen.GenWriteLine("");
						_igen.GenWrite("\t\t\t\t\t"+param.Value("Name")+" = true ;");
						_igen.GenWriteLine("");
						// line 132: 
						_igen.LineNumber=132; 
					} else { // line 132: 
						{ // line 133: 
							_igen.LineNumber=133;
							// Other types match the prefix "/NAME:", and the value follows the
							// colon.
							_igen.GenWrite("\t\t\t\t} else if (args[i].toUpperCase().startsWith(\"/"+param.Value("Name").ToUpper()+":\")) {");
							_igen.GenWriteLine("");
							_igen.GenWrite("\t\t\t\t\t// "+param.Value("Prompt")+" argment provided. We can now extract the ");
							_igen.GenWriteLine("");
							_igen.GenWriteLine("\t\t\t\t\t// value and save it");
							// Name length plus 2 skips the slash and colon. For Name=Out,
							// "/Out:a.txt" gives substring(5) = "a.txt". The substring comes from
							// the original argument, so the value keeps its case.
							_igen.GenWrite("\t\t\t\t\tString val = args[i].substring("+(param.Value("Name").Length+2).ToString()+") ;");
							_igen.GenWriteLine("");
							// line 137: 
							_igen.LineNumber=137; if(param.Value("Type")=="InputFile" || param.Value("Type")=="OutputFile" || param.Value("Type")=="String")
							{
								// line 138: 
								_igen.LineNumber=138;
								_igen.GenWriteLine("                    "+param.Value("Name")+" = val ;");
								// line 139: 
								_igen.LineNumber=139; 
							} else { // line 139: 
								{ // line 139: 
									if(param.Value("Type")=="Integer")
									{
										// line 140: 
										_igen.LineNumber=140;
										// new Integer(val) throws NumberFormatException on
										// non-numeric text, and main's catch reports it as an
										// ERROR line.
										_igen.GenWriteLine("                    "+param.Value("Name")+" = new Integer(val).intValue() ;");
										_igen.GenWriteLine("                    "+param.Value("Name")+"Specified = true ;");
										// line 142: 
										_igen.LineNumber=142; 
									} else { // line 142: 
										{ // line 142: 
											if(param.Value("Type")=="Option")
											{
												// line 143: 
												_igen.LineNumber=143;
												// The switch name matches regardless of case, but
												// the option value is compared with equals, so it
												// must match the OptionValue text exactly. The loop
												// does not stop on a match, so with duplicate texts
												// the last one wins.
												_igen.GenWriteLine("                    boolean found = false ;");
												_igen.GenWriteLine("                    for (int tmp = 0 ; tmp < "+param.Value("Name")+"Values.length ; tmp++ ) {");
												_igen.GenWriteLine("                        if ("+param.Value("Name")+"Values[tmp].v.equals(val)) {");
												_igen.GenWriteLine("                            "+param.Value("Name")+" = "+param.Value("Name")+"Values[tmp].e ;");
												_igen.GenWriteLine("                            found = true ;");
												_igen.GenWriteLine("                        }");
												_igen.GenWriteLine("                    }");
												_igen.GenWriteLine("                    ");
												_igen.GenWriteLine("                    if (!found)");
												_igen.GenWriteLine("                        throw new Exception(\"Option value '\" + val + \"' was not recognised\") ;");
												_igen.GenWriteLine("                        ");
												// Specified is set only after a successful lookup.
												// An unknown value throws before reaching this line.
												_igen.GenWriteLine("                    "+param.Value("Name")+"Specified = true ;");
												// line 155: 
												_igen.LineNumber=155; 
											}
										}
									}
								}
							}
							// line 156: 
							_igen.LineNumber=156; 
						}
					}
					// line 157: 
					_igen.LineNumber=157; 
				}
				// line 158: 
				_igen.LineNumber=158; _igen.GenWriteLine("\t\t\t\t} else {");
				// Any argument not claimed by the help check or a Param branch throws, ending
				// parsing at the first unknown switch.
				_igen.GenWriteLine("\t\t\t\t\t// unknown parameter");
				_igen.GenWriteLine("\t\t\t\t\tthrow new Exception(\"Unrecognised command line option: \" + args[i] ) ;");
				_igen.GenWriteLine("\t\t\t\t}");
				_igen.GenWriteLine("\t\t\t}");
				_igen.GenWriteLine("\t\t\t");
				_igen.GenWriteLine("\t\t\t// now validate that mandatory arguments were specified. The code");
				_igen.GenWriteLine("\t\t\t// generated here depends upon the Required attribute in the ");
				_igen.GenWriteLine("\t\t\t// application definition file");
				_igen.GenWriteLine("\t\t\t");
				// line 168: 
				_igen.LineNumber=168;
				// Fourth pass: writes checks only for Params whose Required value is true. Flags
				// are tested for false, text types for null, and Integer and Option for their
				// Specified field. A Required text parameter with a Default is never null, and a
				// Required Integer or Option with a Default starts as specified, so their checks
				// cannot fail.
				XPathNodeIterator _igen_xnit7 = node.Select("Param"); 
				_igen.LineNumber=168; while(_igen_xnit7.MoveNext())
				{
					_igen.LineNumber=168; DalsatoXPathNavigator param=new DalsatoXPathNavigator(_igen_xnit7);
					// line 169: 
					_igen.LineNumber=169; if(param.BooleanValue("Required"))
					{
						// line 170: 
						_igen.LineNumber=170; if(param.Value("Type")=="Flag")
						{
							// line 171: 
							_igen.LineNumber=171;
							_igen.GenWrite("  \t\t\tif ("+param.Value("Name")+" == false)");
							_igen.GenWriteLine("");
							_igen.GenWrite("  \t\t\t\tthrow new Exception(\"/"+param.Value("Name")+" must be specified\") ;");
							_igen.GenWriteLine("");
							// line 173: 
							_igen.LineNumber=173; 
						} else { // line 173: 
							{ // line 173: 
								if(param.Value("Type")=="InputFile" || param.Value("Type")=="OutputFile" || param.Value("Type")=="String")
								{
									// line 174: 
									_igen.LineNumber=174;
									_igen.GenWrite("  \t\t\tif ("+param.Value("Name")+" == null)");
									_igen.GenWriteLine("");
									_igen.GenWrite("  \t\t\t\tthrow new Exception(\"/"+param.Value("Name")+" must be specified\") ;");
									_igen.GenWriteLine("");
									// line 176: 
									_igen.LineNumber=176; 
								} else { // line 176: 
									{ // line 176: 
										if(param.Value("Type")=="Integer")
										{
											// line 177: 
											_igen.LineNumber=177;
											_igen.GenWrite("  \t\t\tif ("+param.Value("Name")+"Specified == false)");
											_igen.GenWriteLine("");
											_igen.GenWrite("  \t\t\t\tthrow new Exception(\"/"+param.Value("Name")+" must be specified\") ;");
											_igen.GenWriteLine("");
											// line 179: 
											_igen.LineNumber=179; 
										} else { // line 179: 
											{ // line 179: 
												if(param.Value("Type")=="Option")
												{
													// line 180: 
													_igen.LineNumber=180;
													_igen.GenWrite("  \t\t\tif ("+param.Value("Name")+"Specified == false)");
													_igen.GenWriteLine("");
													_igen.GenWrite("  \t\t\t\tthrow new Exception(\"/"+param.Value("Name")+" must be specified\") ;");
													_igen.GenWriteLine("");
													// line 182: 
													_igen.LineNumber=182; 
												}
											}
										}
									}
								}
							}
						}
						// line 183: 
						_igen.LineNumber=183; 
					}
					// line 184: 
					_igen.LineNumber=184; 
				}
				// line 185: 
				_igen.LineNumber=185; _igen.GenWriteLine("\t\t}");
				_igen.GenWriteLine("\t\t");
				// The generated Help ends with System.exit(1), so once /? or /HELP is seen,
				// parsing, the required checks and the Do method are skipped.
				_igen.GenWriteLine("\t\tprivate void Help() {");
				_igen.GenWriteLine("\t\t\t// build the string .. keeping the < # and # > on a single line");
				_igen.GenWriteLine("\t\t\t// means that a single line of text is created in the output file");
				// The usage text is built as one Java string literal on one output line. Each
				// Param adds a space, optional ones are wrapped in brackets, and non-flags get
				// ":xxx". A required Out plus an optional flag Verbose gives " /Out:xxx
				// [/Verbose]".
				_igen.GenWrite("\t\t\tString usage = \"");
				// line 190: 
				_igen.LineNumber=190;
				XPathNodeIterator _igen_xnit8 = node.Select("Param"); 
				_igen.LineNumber=190; while(_igen_xnit8.MoveNext())
				{
					_igen.LineNumber=190; DalsatoXPathNavigator param=new DalsatoXPathNavigator(_igen_xnit8);
					// line 190: 
					_igen.LineNumber=190; _igen.GenWrite(" ");
					// line 190: 
					_igen.LineNumber=190; if(!param.BooleanValue("Required"))
					{
						// line 190: 
						_igen.LineNumber=190; _igen.GenWrite("[");
						// line 190: 
						_igen.LineNumber=190;
					}
					// line 190: 
					_igen.LineNumber=190; _igen.GenWrite("/"+param.Value("Name")+"");
					// line 190: 
					_igen.LineNumber=190; if(param.Value("Type")!="Flag")
					{
						// line 190: 
						_igen.LineNumber=190; _igen.GenWrite(":xxx");
						// line 190: 
						_igen.LineNumber=190;
					}
					// line 190: 
					_igen.LineNumber=190; _igen.GenWrite("");
					// line 190: 
					_igen.LineNumber=190; if(!param.BooleanValue("Required"))
					{
						// line 190: 
						_igen.LineNumber=190; _igen.GenWrite("]");
						// line 190: 
						_igen.LineNumber=190;
					}
					// line 190: 
					_igen.LineNumber=190; _igen.GenWrite("");
					// line 190: 
					_igen.LineNumber=190;
				}
				// line 190: 
				_igen.LineNumber=190;
				// Closes the string literal opened by the usage assignment, after the last Param
				// has been appended.
				_igen.GenWriteLine("\" ;");
				_igen.GenWriteLine("  \t\t\t    \t");
				// The program name is the output file name without its extension, uppercased. An
				// output of MyApp.java prints "USAGE: MYAPP".
				_igen.GenWrite("\t\t\tSystem.out.println(\"USAGE: "+Path.GetFileNameWithoutExtension(OutputFileName).ToUpper()+" \" + usage ) ;");
				_igen.GenWriteLine("");
				_igen.GenWriteLine("\t\t\tSystem.out.println() ;");
				// line 194: 
				_igen.LineNumber=194;
				// Fifth pass: writes one help line per Param showing its switch and Prompt.
				// Options also list their values inside braces, each followed by whatever
				// o.HasNextText("|") returns.
				XPathNodeIterator _igen_xnit9 = node.Select("Param"); 
				_igen.LineNumber=194; while(_igen_xnit9.MoveNext())
				{
					_igen.LineNumber=194; DalsatoXPathNavigator param=new DalsatoXPathNavigator(_igen_xnit9);
					// line 195: 
					_igen.LineNumber=195; if(param.Value("Type")=="Option")
					{
						// line 196: 
						_igen.LineNumber=196;
						_igen.GenWrite("  \t\t\tSystem.out.println(\"/"+param.Value("Name")+"    "+param.Value("Prompt")+" {");
						// line 196: 
						_igen.LineNumber=196;
						XPathNodeIterator _igen_xnit10 = param.Select("OptionValue"); 
						_igen.LineNumber=196; while(_igen_xnit10.MoveNext())
						{
							_igen.LineNumber=196; DalsatoXPathNavigator o=new DalsatoXPathNavigator(_igen_xnit10);
							// line 196: 
							_igen.LineNumber=196;
							_igen.GenWrite(""+o.ToString()+"");
							_igen.GenWrite("");
							_igen.GenWrite(o.HasNextText("|"));
							_igen.GenWrite("");
							// line 196: 
							_igen.LineNumber=196;
						}
						// line 196: 
						_igen.LineNumber=196; _igen.GenWrite("}\" ) ;");
						_igen.GenWriteLine("");
						// line 197: 
						_igen.LineNumber=197; 
					} else { // line 197: 
						{ // line 198: 
							_igen.LineNumber=198;
							_igen.GenWrite("  \t\t\tSystem.out.println(\"/"+param.Value("Name")+"    "+param.Value("Prompt"));
							_igen.GenWrite("\" ) ;");
							_igen.GenWriteLine("");
							// line 199: 
							_igen.LineNumber=199; 
						}
					}
					// line 200: 
					_igen.LineNumber=200; 
				}
				// line 201: 
				_igen.LineNumber=201; _igen.GenWriteLine("\t\t\tSystem.out.println() ;");
				_igen.GenWriteLine("\t\t\tSystem.out.println(\"This sample application has been generated entirely by\") ;");
				// The version shown comes from the CompilerVersion template variable, the same one
				// used in main's banner.
				_igen.GenWrite("\t\t\tSystem.out.println(\"Dalsato Generator version "+_igen.GetTemplateVariable("CompilerVersion"));
				_igen.GenWriteLine(". This sample demonstrates\") ;");
				_igen.GenWriteLine("\t\t\tSystem.out.println(\"how to create several versions of the same application by using\" ) ;");
				_igen.GenWriteLine("\t\t\tSystem.out.println(\"an XML input document to provide parameters to control conditional\") ;");
				_igen.GenWriteLine("\t\t\tSystem.out.println(\"code generation. The generated source code for this application can be\") ;");
				_igen.GenWrite("\t\t\tSystem.out.println(\"found in the file '"+OutputFileName);
				_igen.GenWriteLine("'. The template used to create\") ;");
				_igen.GenWrite("\t\t\tSystem.out.println(\"the generated source code is '"+_igen.GetTemplateVariable("TemplateFile")+"");
				_igen.GenWriteLine("'.\" ) ;");
				_igen.GenWriteLine("\t\t\t");
				// Exit code 1 is returned even when help was requested on purpose.
				_igen.GenWriteLine("\t\t\tSystem.exit(1) ;");
				_igen.GenWriteLine("\t\t}");
				_igen.GenWriteLine("\t\t");
				_igen.GenWriteLine("\t\t// this is the main application .. since this is just a demo we wil");
				_igen.GenWriteLine("\t\t// just print out the value of each of the parameters .. if the");
				_igen.GenWriteLine("\t\t// type is an input file we will print out if it exists ..");
				_igen.GenWriteLine("\t\t// this is a fairly simple example but it presents the framework");
				_igen.GenWriteLine("\t\t// that can be extended to include validation code etc");
				// This name must match the call written in main, since both are built from the
				// same Name value.
				_igen.GenWrite("\t\tprivate void Do");
				_igen.GenWrite(node.Value("Name"));
				_igen.GenWriteLine("() {");
				_igen.GenWriteLine("\t\t");
				// line 220: 
				_igen.LineNumber=220;
				// Sixth pass: prints each parameter. InputFile also reports whether the path
				// exists, guarded against null. Integer and Option print "-" when not specified.
				// An Option prints its text by using the chosen constant as the array index. Flag
				// falls through to the last branch and prints its boolean.
				XPathNodeIterator _igen_xnit11 = node.Select("Param"); 
				_igen.LineNumber=220; while(_igen_xnit11.MoveNext())
				{
					_igen.LineNumber=220; DalsatoXPathNavigator param=new DalsatoXPathNavigator(_igen_xnit11);
					// line 221: 
					_igen.LineNumber=221; if(param.Value("Type")=="OutputFile" || param.Value("Type")=="String")
					{
						// line 222: 
						_igen.LineNumber=222;
						_igen.GenWrite("  \t\t\tSystem.out.println(\""+param.Value("Name")+" = '\" + "+param.Value("Name")+" + \"'\") ;");
						_igen.GenWriteLine("");
						// line 223: 
						_igen.LineNumber=223; 
					} else { // line 223: 
						{ // line 223: 
							if(param.Value("Type")=="InputFile")
							{
								// line 224: 
								_igen.LineNumber=224;
								_igen.GenWrite("  \t\t\tSystem.out.println(\""+param.Value("Name")+" = '\" + "+param.Value("Name")+" + \"' \" + ("+param.Value("Name")+" != null && new java.io.File("+param.Value("Name")+").exists() ? \"EXISTS\" : \"DOES NOT EXIST\" )) ;");
								_igen.GenWriteLine("");
								// line 225: 
								_igen.LineNumber=225; 
							} else { // line 225: 
								{ // line 225: 
									if(param.Value("Type")=="Integer")
									{
										// line 226: 
										_igen.LineNumber=226;
										_igen.GenWrite("  \t\t\tSystem.out.println(\""+param.Value("Name")+" = \" + (("+param.Value("Name")+"Specified) ? new Integer("+param.Value("Name")+").toString() : \"-\")) ;");
										_igen.GenWriteLine("");
										// line 227: 
										_igen.LineNumber=227; 
									} else { // line 227: 
										{ // line 227: 
											if(param.Value("Type")=="Option")
											{
												// line 228: 
												_igen.LineNumber=228;
												_igen.GenWrite("  \t\t\tSystem.out.println(\""+param.Value("Name")+" = \" +(("+param.Value("Name")+"Specified) ? "+param.Value("Name")+"Values["+param.Value("Name")+"].v : \"-\")) ;");
												_igen.GenWriteLine("");
												// line 229: 
												_igen.LineNumber=229; 
											} else { // line 229: 
												{ // line 230: 
													_igen.LineNumber=230;
													_igen.GenWrite("  \t\t\tSystem.out.println(\""+param.Value("Name")+" = \" + "+param.Value("Name")+" ) ;");
													_igen.GenWriteLine("");
													// line 231: 
													_igen.LineNumber=231; 
												}
											}
										}
									}
								}
							}
						}
					}
					// line 232: 
					_igen.LineNumber=232; 
				}
				// line 233: 
				_igen.LineNumber=233; _igen.GenWriteLine("\t\t}");
				// Closes the Java class. The next Application, if any, starts again with a new
				// banner and package line.
				_igen.GenWriteLine("\t}");
				// line 235: 
				_igen.LineNumber=235;
			}
			 // line 235: 
			_igen.LineNumber=235;
		}



		// This function loads the template definition from the
		// compiled source for the generator
		protected override TemplateDefinition LoadTemplateDefinition()
		{
			// Reads the definition from the executing assembly, the same assembly
			// GetTemplateAssembly returns.
			return	TemplateAssembly.GetTemplateDefinition(System.Reflection.Assembly.GetExecutingAssembly());
		}

		// This function sets the template variables that describe
		// this template
		protected override void SetTemplateInfo()
		{
			// GenerateSource reads TemplateFile, TemplateTime and CompilerVersion back through
			// GetTemplateVariable for the banner and help text, so renaming a key here blanks or
			// breaks those outputs.
			SetTemplateVariable("Type", "XML");
			SetTemplateVariable("CompilerVersion", "0.9.6.0");
			SetTemplateVariable("LicenseDescription", "RenveLix - Standard Edition (BETA)");
			SetTemplateVariable("Description", "Generates a simple command line application skeleton in C#, Java and Visual Basic using a single input file.");
			SetTemplateVariable("TemplateFile", "SampleApplication-C.ats");
			SetTemplateVariable("TemplateTime", "30/06/2004 1:27:37 PM");
			SetTemplateVariable("Name", "10C - Sample Application (Java)");
			SetTemplateVariable("LicenseExpiry", "20/08/2004");
			SetTemplateVariable("UID", "7ed8ad81-1cf3-4cf7-8dbe-602e31a8801b");
			// TemplateVersion comes from the compiled assembly's version rather than a literal, so
			// it follows the build.
			SetTemplateVariable("TemplateVersion", System.Reflection.Assembly.GetAssembly(GetType()).GetName().Version.ToString());
		}
		
		// This function returns an Assembly object representing the
		// compiled source of a template
		protected override Assembly GetTemplateAssembly()
		{
			return System.Reflection.Assembly.GetExecutingAssembly();
		}

		// This function retrieves the license that is embedded
		// in the template
		protected override License GetTemplateLicense()
		{
			// The encoded literal is passed unchanged to LicenseManager.GetEmbeddedLicense, which
			// builds the License returned. This method does not interpret it.
			string licstr = @"PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+DQo8TGljZW5zZSB4bWxuczp4c2Q9Imh0dHA6Ly93d3cudzMub3JnLzIwMDEvWE1MU2NoZW1hIiB4bWxuczp4c2k9Imh0dHA6Ly93d3cudzMub3JnLzIwMDEvWE1MU2NoZW1hLWluc3RhbmNlIj4NCiAgPFR5cGU+QUdFTllTX1RFTVBMQVRFX0RJU1RSSUJVVElPTjwvVHlwZT4NCiAgPFByb2R1Y3Q+QWdlbnlzIERldmVsb3BlciAtIFN0YW5kYXJkIEVkaXRpb248L1Byb2R1Y3Q+DQogIDxEZXNjcmlwdGlvbj5BZ2VueXMgRGV2ZWxvcGVyIC0gU3RhbmRhcmQgRWRpdGlvbiAoQkVUQSk8L0Rlc2NyaXB0aW9uPg0KICA8TGljZW5zZWRVc2VyPkFnZW55cyBEaXN0cmlidXRpb248L0xpY2Vuc2VkVXNlcj4NCiAgPFZlcnNpb24+MC45LjYuMDwvVmVyc2lvbj4NCiAgPEV4cGlyeURhdGU+MjAwNC0wOC0yMDwvRXhwaXJ5RGF0ZT4NCiAgPElzc3VlVGltZT42MzIyMDYzMzYzOTg0Nzc0MjQ8L0lzc3VlVGltZT4NCiAgPFNlcmlhbE51bWJlcjE+MTIwOTYzMDwvU2VyaWFsTnVtYmVyMT4NCiAgPFNlcmlhbE51bWJlcjFTcGVjaWZpZWQ+dHJ1ZTwvU2VyaWFsTnVtYmVyMVNwZWNpZmllZD4NCiAgPFNlcmlhbE51bWJlcjI+MTIwOTYzMDwvU2VyaWFsTnVtYmVyMj4NCiAgPFNlcmlhbE51bWJlcjJTcGVjaWZpZWQ+dHJ1ZTwvU2VyaWFsTnVtYmVyMlNwZWNpZmllZD4NCiAgPEtleT5qOEVEWjRrcEFCblM5VHZvMUhDZllKd3dHbnhZSFcxeGVSMkIvUG85UFpCWmh5R0ZBNzZuZVE9PTwvS2V5Pg0KPC9MaWNlbnNlPg==";
			return LicenseManager.GetEmbeddedLicense(licstr);
		}

		// This function is called to generate a named clip; this
		// template defines none
		protected override void GenerateClip(IGenerator _igen, string name, object[] args)
		{
			// This template defines no named clips, so any clip request throws a
			// GeneratorException that carries the requested name.
			throw new GeneratorException("Unknown clip '"+name+"'");
		}
	}
}
