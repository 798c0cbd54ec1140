/*
 * Runs a command-line template compiler: it parses switches and file arguments in one pass, then
 * compiles each named template with DalsatoCompiler. Switches set static fields or defined
 * symbols, "@" arguments pull non-blank lines from a list file, and any other argument is queued
 * as a file name. Only after parsing does it read the global config, apply the license, custom and
 * debug settings, and load and set the current project before compiling. The process exits with 0
 * on success, or prints the exception message and exits with 1.
 */
using System;
using System.IO;
using System.Collections;
using DALSATO.GEN;
using DALSATO.APP;

namespace DALSATO.UTIL
{
	public class Acom
    {
        /// <summary>
        /// Static settings filled from switches during parsing and copied into DalsatoConfig only
        /// after DalsatoConfig.ReadConfig, so command-line values win over the config file.
        /// </summary>
        internal static bool    DebugEnabled         = false;
        /// <summary>
        /// Stays null unless /project is given; it is then replaced by the current directory before
        /// the project config is read.
        /// </summary>
        internal static string  ProjectPath          = null;
        internal static string  DistributionLicense  = null;
        internal static bool CustomEnabled = false;

        /// <summary>
        /// Printed only for a /? argument, after which Main returns without reading any config or
        /// compiling.
        /// </summary>
        static void Help()
        {
            Console.WriteLine("This is a command line compiler.");
            Console.WriteLine();
            Console.WriteLine("Usage: ACOM filename | @list");
            Console.WriteLine();
            Console.WriteLine("                              - GENERAL OPTIONS -");
            Console.WriteLine("/define:<symbol[=value]>      a symbol to be defined to the compiler");
            Console.WriteLine("/distribution:<license>       insert license (default TEMPLATE_USER)");
            Console.WriteLine("/project:<path>               the directory used to read the project file");
            Console.WriteLine("/custom                       allow custom templates");
            Console.WriteLine("");          
        }

        public static void Main(string[] args)
        {

  
            Console.WriteLine("");
            Console.Write("Dalsato Template Compiler version ");
            Console.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            Console.WriteLine("Copyright (c) Dalsato Pty Ltd 2003-2004. All rights reserved.");
            Console.WriteLine("");
            
            try
            {
                // PARAMS
                ArrayList filenameList = new ArrayList();

                DalsatoCompiler compiler = new DalsatoCompiler();
                for (int i=0;i<args.Length;i++)
                {                

                    // Switches are matched case-insensitively through ToLower, but their values
                    // are cut from the original argument, so the value keeps its case.
                    if (args[i].ToLower().StartsWith("/?"))
                    {
                        Help();
                        return;
                    }

                    if (args[i].ToLower().StartsWith("/define:"))
                    {
                        // 8 is the length of "/define:". "/define:VER=2" gives symbol "VER" and
                        // value "2", and "/define:TRACE" gives symbol and value both "TRACE".
                        string defineValue = args[i].Substring(8);
                        int    pos = defineValue.IndexOf("=");                        
                        string symbol = null;
                        string value  = null;

                        if (pos==-1)
                        {
                            symbol  = defineValue;
                            value   = defineValue;
                        }
                        else
                        {
                            symbol = defineValue.Substring(0,pos).Trim();
                            value  = defineValue.Substring(pos+1).Trim();
                        }


                        DALSATO.GEN.RuntimeEnvironment.DefinedSymbols[symbol] = value;
                        continue;
                    }


                    if (args[i].ToLower().StartsWith("/distribution:"))
                    {
                        if (DistributionLicense!=null)
                        {
                            throw new ApplicationException("Only a single /distribution parameter can be specified");
                        }

                        // 14 is the length of "/distribution:". A second /distribution aborts the
                        // run through the catch below.
                        DistributionLicense = args[i].Substring(14);
                        continue;
                    }


                    if (args[i].ToLower().StartsWith("/project:"))
                    {
                        if (ProjectPath!=null)
                        {
                            throw new ApplicationException("Only a single /project parameter can be specified");
                        }

                        // 9 is the length of "/project:".
                        ProjectPath = args[i].Substring(9);
                        continue;
                    }


                    // Matched by prefix, so any argument starting with "/debug" sets the flag.
                    // Errors raised before this argument is reached print no stack trace.
                    if (args[i].ToLower().StartsWith("/debug"))
                    {
                        DebugEnabled = true;
                        continue;
                    }

                    if (args[i].ToLower().StartsWith("/custom"))
                    {
                        CustomEnabled = true;
                        continue;
                    }




                    string element = args[i];

                 
                    if (element.StartsWith("@"))
                    {
                        string path = element.Substring(1);
                        if (File.Exists(path))
                        {
                            // The finally block closes the reader even if ReadLine throws. Lines
                            // are tested trimmed but stored untrimmed.
                            StreamReader sr = new StreamReader(path);
                            try
                            {
                                string line="";
                                while ((line=sr.ReadLine())!=null)
                                {
                                    if (line.Trim().Length>0)
                                    {
                                        filenameList.Add(line);
                                    }                                
                                }
                            }
                            finally
                            {
                                sr.Close();
                            }
                            // The "@" argument itself is never added as a file name.
                            continue;
                        }
                        else
                        {
                            // A missing list file stops the whole run before anything is compiled.
                            throw new ApplicationException("File list '"+path+"' not found");
                        }
                    }

                    filenameList.Add(element);

                }

                // Called after parsing so the explicit assignments below override what the config
                // file set. DistributionMode is changed only when a license was given.
                DalsatoConfig.ReadConfig();

                if (DistributionLicense!=null)
                {
                    DalsatoConfig.DistributionMode               = DistributionLicense;
                }

                DalsatoConfig.CustomEnabled  = CustomEnabled;
                DalsatoConfig.DebugEnabled   = DebugEnabled;

                if (ProjectPath==null)
                {
                    ProjectPath = Directory.GetCurrentDirectory();
                }

                // A null result means no project could be read from the path, and the run stops.
                ProjectConfig project = ProjectConfig.ReadConfig(ProjectPath);

                if (project==null)
                {
                    throw new ApplicationException("No project");
                }

                project.SetCurrent();

                foreach (string element in filenameList)
                {
                    string [] fileArray;

                    // An element containing * or ? is treated as a search pattern and expanded to
                    // the matching files. Any other element is passed on as one path.
                    if (element.IndexOf("*")!=-1 || element.IndexOf("?")!=-1)
                    {                                
                        if (!Path.IsPathRooted(element))
                        { 
                            // A relative pattern is searched for in the project's template source
                            // base path.
                            fileArray = Directory.GetFiles(project.TemplateSourceBasePath,element);
                        }
                        else
                        {
                            // A rooted pattern is split into a directory and a file pattern. For
                            // "C:\t\*.tpl", the root "C:\" is combined with the rooted "C:\t",
                            // which yields "C:\t", and the pattern is "*.tpl".
                            fileArray = Directory.GetFiles(Path.Combine(Path.GetPathRoot(element),Path.GetDirectoryName(element)),Path.GetFileName(element));
                        }
                    }

                    else
                    {

                        if (!Path.IsPathRooted(element))
                        { 
                            // Relative plain names are also resolved against the template source
                            // base path, not the current directory.
                            fileArray = new string [] {Path.Combine(project.TemplateSourceBasePath,element)};
                        }
                        else
                        {
                            fileArray = new string [] {element};
                        }
                    }

                    foreach (string filename in fileArray)
                    {

                        // The first file that fails to compile stops the run, and the remaining
                        // files are skipped.
                        if (!compiler.Compile(filename))
                        {
                            throw new ApplicationException("Compile error");
                        }
                    }
                }
                // This is reached only when every file compiled. If the list is empty, nothing is
                // compiled and the exit code is still 0.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                Console.WriteLine("");
                Console.WriteLine("ERROR: "+ex.Message);

                if (DebugEnabled)
                {
                    // The full exception, including its stack trace, is printed only when /debug
                    // was parsed before the failure.
                    Console.WriteLine("\n*************\n"+ex+"\n*************\n");
                }

                Environment.Exit(1);
            }
        }
    }
}
