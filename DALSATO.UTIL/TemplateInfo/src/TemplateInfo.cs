/*
 * Prints the metadata of compiled template assemblies to the console. Main reads switches and file
 * arguments, expanding @response files, and can load a project config so that relative names and
 * wildcards resolve under its compiled template directory. Each resolved file goes to
 * DisplayTemplate, which fetches its TemplateDefinition and writes it as XML. With /license it
 * also loads the template assembly, creates its generator type and writes that generator's license
 * as XML. Errors raised in Main end the process with exit code 1, and a full run ends with exit
 * code 0.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

using DALSATO.GEN;
using System.Xml.Serialization;

namespace DALSATO.UTIL
{
	public class TemplateInfo
	{

		private static void Help () 
		{
			Console.WriteLine ( "Display template information." );
			Console.WriteLine ( );

			Console.WriteLine ( "Usage: TemplateInfo filename"  ) ;
			Console.WriteLine ( );

			Console.WriteLine ( "                              - GENERAL OPTIONS -"  ) ;
			Console.WriteLine ( "/license                      view license details"  ) ;
			Console.WriteLine ( "/project:<path>               display templates for this project"  ) ;

			Console.WriteLine ( "" );

		}
        public static void Main(String[] args)
        {

			Console.WriteLine ( "" );

			Console.Write ( "Dalsato Template Information version " );
			Console.WriteLine ( Assembly.GetExecutingAssembly().GetName().Version.ToString() );
			Console.WriteLine ( "Copyright (c) Dalsato Pty Ltd 2003-2004. All rights reserved.");

			Console.WriteLine ( "" );

			Boolean debug = false;

			try
			{
			
				// Holds file names and patterns in argument order, before any path resolution.
				ArrayList files = new ArrayList();

				String projectPath = null;
				Boolean license = false;

				for ( int i=0; i< args.Length; i++ ) 
				{

					// Switches match by lowercase prefix, so "/LICENSE" and "/licenses" both count
					// as /license. Help returns at once and skips any arguments after it.
					if ( args[i].ToLower( ).StartsWith ( "/?" ) )
					{
						Help ( );
						return;
					}

					else if ( args[i].ToLower( ).StartsWith ( "/license" ) )
					{
						if ( license )
											throw new System.ApplicationException("Only a single '/license' parameter is required");
             				license = true;
					}
					else if ( args[i].ToLower( ).StartsWith ( "/debug" ) )
					{
						debug = true;
					}
					else if ( args[i].ToLower( ).StartsWith ( "/project:" ) )
					{
						if ( ( projectPath != null ) )
												throw new System.ApplicationException("Only a single /project parameter can be specified");
						// Substring(9) drops the nine characters of "/project:", so
						// "/project:c:\proj" gives "c:\proj".
						projectPath = args[i].Substring( 9 );
					}
				

					else 
					{
						String argument = args[i];

						// Each non-blank line of "@list.txt" is added untrimmed as a file name,
						// and lines are not checked for switches or nested @ files.
						if ( argument.StartsWith ( "@" ) )
						{
							String rspFile = argument.Substring ( 1 );

							if ( File.Exists ( rspFile ) )
							{
								using ( StreamReader sr = new StreamReader( rspFile ) )
								{
									String line = "";
									while ((line = sr.ReadLine()) != null)
									{
										if ( line.Trim().Length > 0 )
											files.Add ( line );
									}
								}
							}
							else
							{
								throw new System.ApplicationException("File list '" + rspFile + "' not found" );
							}
						}
						else
						{
							files.Add ( argument );
						}
					}


				}

				ProjectConfig projectConfig = null;
				if ( projectPath != null )
				{
					projectConfig = ProjectConfig.ReadConfig ( projectPath );
					if ( projectConfig == null )
						throw new ApplicationException ( "No project" );

					// The project config is made current before any template is resolved or
					// displayed.
					projectConfig.SetCurrent();

				}

				foreach ( String file in files ) 
				{
					String[] templates;

					// A name containing * or ? is expanded with Directory.GetFiles, and a pattern
					// with no matches prints nothing.
					if ( file.IndexOf("*")!= -1 || file.IndexOf("?")!= -1 )
					{
						if ( ( projectConfig != null ) && ( !Path.IsPathRooted(file) ) )
							templates = Directory.GetFiles(projectConfig.TemplateCompiledBasePath,file);
						else
						{
							// For "*.dll" the directory is empty and becomes ".". For "sub\*.dll"
							// it is "sub". For "C:\t\*.dll" Combine keeps the rooted "C:\t".
							String directory = Path.Combine ( Path.GetPathRoot(file), Path.GetDirectoryName( file ) );
							if ( directory.Length == 0 )
								directory = ".";
            				templates = Directory.GetFiles ( directory, Path.GetFileName(file) );
						}
					}
					else
					{
						// Plain names are not checked for existence here, so a missing file fails
						// later inside DisplayTemplate.
						if ( ( projectConfig != null ) && ( !Path.IsPathRooted(file) ) )
							templates = new String[] { Path.Combine ( projectConfig.TemplateCompiledBasePath, file ) } ;
						else
							templates = new String[] { file };
					}
					
					foreach ( String template in templates )
						DisplayTemplate ( template, license );

				}

				System.Environment.Exit ( 0 );

			}
			catch ( System.Exception ex )
			{
				Console.WriteLine ( "" );
				Console.WriteLine ( "ERROR: " + ex.Message );

				// debug is set while arguments are parsed, so an error raised by an argument
				// before /debug prints only the message.
				if ( debug )
					Console.WriteLine ( "\n*************\n" + ex + "\n*************\n" );

				System.Environment.Exit ( 1 ) ;
			}

		}

		/// <summary>
		/// Lists every template definition found at path and prints each one in the same layout as
		/// DisplayTemplate, without blank lines around the filename.
		/// </summary>
		private static void DisplayAllTemplates ( String path, Boolean license )
		{
			TemplateDefinition[] tds = TemplateAssembly.ListTemplates ( path );
			foreach ( TemplateDefinition td in tds ) 
			{
				Console.WriteLine ( "============== TEMPLATE ==============================");
				Console.WriteLine ( "<Filename>{0}</Filename>", td.Filename );

				DumpTemplateDefinition( td );
				if ( license )
					DumpLicense ( td );
				Console.WriteLine ( "======================================================");
			}
		}
	
		private static void DisplayTemplate ( String filename, Boolean license )
		{
			TemplateDefinition td = TemplateAssembly.GetTemplateDefinition( filename );
			Console.WriteLine ( "============== TEMPLATE ==============================");
			Console.WriteLine ( "\n<Filename>{0}</Filename>\n", td.Filename );

			DumpTemplateDefinition( td );
			if ( license )
				DumpLicense ( td );
			Console.WriteLine ( "======================================================");
		}

		private static void DumpTemplateDefinition ( TemplateDefinition t )
		{
			StringWriter sWriter= new StringWriter();
			XmlSerializer serializer = new XmlSerializer ( typeof ( TemplateDefinition ));
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace stops XmlSerializer from adding the
			// xsi and xsd namespace declarations.
			ns.Add ( "", "");

			serializer.Serialize (sWriter, t, ns);

			Console.WriteLine ( sWriter.ToString() );
		}
		private static void DumpLicense ( TemplateDefinition td )
		{
			Console.WriteLine ( "------------------------------------------------------");
			
			// The template's own assembly is loaded so that the license is read from a live
			// generator instance.
			Assembly tasm = Assembly.Load ( Utilities.LoadAssemblyFile ( td.Filename ) );
			if ( tasm == null )
				throw new ApplicationException ( "Cannot load template '" + td.Filename + "'" );

			// The direct cast throws InvalidCastException if the created type is not a Generator.
			Generator gen = (Generator) tasm.CreateInstance ( td.TypeName );
			if ( gen == null )
				throw new ApplicationException ( "Cannot create template type '" + td.TypeName + "'" );

			License lic = gen.TemplateLicense;			

			DumpLicense( lic );
					
		}
		/// <summary>
		/// Serializes the license the same way DumpTemplateDefinition serializes a definition.
		/// </summary>
		private static void DumpLicense ( License t )
		{
			StringWriter sWriter= new StringWriter();
			XmlSerializer serializer = new XmlSerializer ( typeof ( License ));
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			ns.Add ( "", "");
			serializer.Serialize (sWriter, t, ns);

			Console.WriteLine ( sWriter.ToString() );
		}


	}
}
