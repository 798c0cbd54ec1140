/*
 * Runs saved generator files from the command line. Main takes arguments either directly or from
 * an @file, where each non-blank line is handled as a separate command line. ProcessCommandLine
 * validates the switches, loads the project configuration, and expands the generator name, which
 * may contain wildcards, into matching files. ExecuteGenerator then loads each file's settings and
 * template and runs it. Failures surface as exceptions that Main reports with exit code 1, while
 * the static DebugEnabled flag decides whether the full exception is printed.
 */
using System;
using System.Reflection;
using System.IO;
using DALSATO.GEN;
using DALSATO.APP;

namespace DALSATO.UTIL
{
	public class Agent
	{
		public Agent()
		{
		}

        private static bool DebugEnabled = false;

        /// <summary>
        /// Prints usage text only; ProcessCommandLine calls it for "/?" and then returns without
        /// generating anything.
        /// </summary>
        private static void Help()
        {
            Console.WriteLine("This is a command line generator. It can execute a generator file (.agent)");
            Console.WriteLine("that has been saved by Dalsato Developer.");
            Console.WriteLine();
            Console.WriteLine("The input and output files specified in the generator file will be used. If the");
            Console.WriteLine("template uses a helper assembly (using the @LOAD directive) the helper");
            Console.WriteLine("assembly must be in the the global assembly cache or in the directory");
            Console.WriteLine("where the compiled template is located (recommended)");
            Console.WriteLine("");
            Console.WriteLine("File references in the generator file are normally relative to the location");
            Console.WriteLine("of the .agent file. If the .agent file is copied or moved, without also ");
            Console.WriteLine("moving the templates and other related files, then the /basedir option");
            Console.WriteLine("can be used to set the directory where the original .agent file was located.");
            Console.WriteLine("If the original .agent file was not located in the project directory, then the ");
            Console.WriteLine("/project option can also be used to set the directory where the original");
            Console.WriteLine("project was located.");
            Console.WriteLine();

            Console.WriteLine("Usage: AGEN /agent:filename /output:filename /project:path /basedir:path");
            Console.WriteLine("       AGEN @filename");
            Console.WriteLine("");
            Console.WriteLine("  /agent     the name of the generator file");
            Console.WriteLine("  /output    the filename for the generator output");
            Console.WriteLine("  /project   the directory used to resolve project relative references");
            Console.WriteLine("  /basedir   the directory used to resolve relative file references");
            Console.WriteLine("  @filename  read command line parameters from file");
            Console.WriteLine("");
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Console.WriteLine("");
            Console.Write("Dalsato Generator version ");
            Console.WriteLine(Assembly.GetExecutingAssembly().GetName().Version.ToString());
            Console.WriteLine("Copyright (c) Dalsato Pty Ltd 2003-2004. All rights reserved.");
            Console.WriteLine("");

            // Stays empty for direct arguments; in @file mode it becomes a prefix such as
            // "@args.txt(3): " so errors point at the failing line.
            string errLoc = "";
            StreamReader reader = null;
            try
            {
                if (args.Length == 1 && args[0].StartsWith("@"))
                {
                    string filename = args[0].Substring(1);
                    reader = new StreamReader(args[0].Substring(1));
			
                    int count = 0;
                    // Every non-blank line is split on spaces and processed in full, so a file
                    // with three lines runs up to three independent generations, stopping at the
                    // first exception.
                    for(string line; (line = reader.ReadLine()) != null; )
                    {
                        count++;
                        errLoc = "@" + filename + "(" + count + "): ";
                        if (line.Trim().Length > 0)
                        {
                            args = Utilities.SplitLine(line.Trim(), ' ');
                            ProcessCommandLine(args);
                        }
                    }
                    reader.Close();		
                }
                else
                {
                    ProcessCommandLine(args);
                }

                // Exit code 0 is reached only when every line or the single argument set finished
                // without throwing.
                Environment.Exit(0);
            }
            catch (Exception exc)
            {
                Console.WriteLine("");
                Console.WriteLine("ERROR: " + errLoc + exc.Message);
                if (DebugEnabled)
                {
                    // The whole exception, including its stack trace, is printed only when /debug
                    // was parsed before the failure.
                    Console.WriteLine("\n*************\n" + exc + "\n*************\n");
                }
                Environment.Exit(1);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

        }

        /// <summary>
        /// Parses switches, resolves directories and runs every generator file matching the /agent
        /// value, printing COMPLETED once all have run.
        /// </summary>
        public static void ProcessCommandLine(string[] args)
        {
            string agent = null;
            string output = null;
            string prjpath = null;
            string basedir = null;

            for(int i = 0; i < args.Length; i++)
            {
                // Switches are matched case-insensitively through ToLower, but values come from
                // the original string, so "/AGENT:Foo.agent" yields "Foo.agent".
                if (args[i].ToLower().StartsWith("/?"))
                {
                    Help();
                    return;
                }
                else if (args[i].ToLower().StartsWith("/agent:"))
                {
                    if (agent != null)
                    {
                        throw new ApplicationException("Only a single '/agent:' parameter is allowed");
                    }

                    // The offset 7 is the length of "/agent:"; the other Substring offsets
                    // likewise equal their prefix lengths (9, 9, 8).
                    agent = args[i].Substring(7);
                }
                else if (args[i].ToLower().StartsWith("/basedir:"))
                {
                    if (basedir != null)
                    {
                        throw new ApplicationException("Only a single '/basedir:' parameter is allowed");
                    }
                    basedir = args[i].Substring(9);
                }
                else if (args[i].ToLower().StartsWith("/project:"))
                {
                    if (prjpath != null)
                    {
                        throw new ApplicationException("Only a single '/project:' parameter is allowed");
                    }
                    prjpath = args[i].Substring(9);
                }
                else if (args[i].ToLower().StartsWith("/output:"))
                {
                    if (output != null)
                    {
                        throw new ApplicationException("Only a single '/output:' parameter is allowed");
                    }

                    output = args[i].Substring(8);
                }
                else if (args[i].ToLower().StartsWith("/debug"))
                {
                    if (DebugEnabled)
                    {
                        throw new ApplicationException("Only need to specify '/debug' parameter once");
                    }
                    DebugEnabled = true;
                }
                else
                {
                    throw new ApplicationException("Unknown parameter '" + args[i] + "'");
                }
            }

            if (agent == null)
            {
                throw new ApplicationException("Must specify a generator template (.agent)");
            }

            if (output != null)
            {
                // Made absolute against the current directory now, before any later step can
                // interpret it differently.
                output = Path.GetFullPath(output);
            }

            if ((prjpath != null) && (!Directory.Exists(prjpath)))
            {
                throw new ApplicationException("The specified project directory does not exist");
            }

            if ((basedir != null) && (!Directory.Exists(basedir)))
            {
                throw new ApplicationException("The specified base directory does not exist");
            }
            
            // The project directory falls back to the base directory and then to the current
            // directory, in that order.
            if (prjpath == null)
            {
                prjpath = basedir;
            }

            if (prjpath == null)
            {
                prjpath = Directory.GetCurrentDirectory();
            }

            // A null result means no project configuration was found at the resolved directory.
            ProjectConfig cfg = ProjectConfig.ReadConfig(prjpath);
            if (cfg == null)
            {
                throw new ApplicationException("No project");
            }

            // Must run before GeneratorBasePath is read below and before generation, so the rest
            // of the run uses this project.
            cfg.SetCurrent();

            string agentpath = null;
            if (Path.IsPathRooted(agent))
            {
                // For a rooted name such as "C:\gen\a.agent", GetDirectoryName already returns the
                // rooted "C:\gen", so Combine yields that directory unchanged.
                agentpath = Path.Combine(Path.GetPathRoot(agent), Path.GetDirectoryName(agent));
            }
            else
            {
                // For a relative name, any directory part is dropped by GetFileName below and only
                // the project's generator base path is searched.
                agentpath = cfg.GeneratorBasePath;
            }

            // check for wildcard name
            string filename = Path.GetFileName(agent);
            // The file name may contain wildcards, so "*.agent" runs every generator file in
            // agentpath.
            string[] filenames = Directory.GetFiles(agentpath, filename);
            if (filenames.Length == 0)
            {
                throw new ApplicationException("The specified generator template does not exist");
            }
            
            foreach(string agentFile in filenames)
            {
                // Every matched file receives the same basedir, project path and output override.
                ExecuteGenerator(DebugEnabled, basedir, prjpath, agentFile, output);
            }
            Console.WriteLine("COMPLETED");
        }


        /// <summary>
        /// The cfgpath argument is the /basedir value, passed on so the generator file's relative
        /// references resolve against it.
        /// </summary>
        public static void ExecuteGenerator(bool debug, string cfgpath, string prjpath, string filename, string output)
        {
            //
            // obtain saved command line
            //

            DalsatoConfig.ReadConfig();
            // The flag is reassigned before each stage below, so every stage sees the command-line
            // setting.
            DalsatoConfig.DebugEnabled = debug;
            GeneratorConfig cfg = GeneratorConfig.ReadConfig(filename, cfgpath);

            // An explicit /output replaces the output saved in the generator file, marks the
            // settings read-only and treats the output as a single file rather than a directory.
            if (output != null)
            {
                cfg.ReadOnly = true;
                cfg.OutputFilename = output;
                cfg.OutputIsDirectory = false;
            }

	        //
	        // Load Template Info
	        //

            string path = DalsatoConfig.AssemblyFilename(cfg.AssemblyPath, cfg.AssemblyName);
            // The compiled template must already exist on disk; checking here gives a clear
            // message before any loading is attempted.
            if (!File.Exists(path))
            {
                throw new GeneratorException("Cannot find template '" + path + "'");
            }

            TemplateDefinition def = TemplateAssembly.GetTemplateDefinition(path);
            if (def == null)
            {
                throw new GeneratorException("Count not load template definition from '" + path + "'");
            }

            Console.WriteLine("Name = '{0}'", def.Name);
            Console.WriteLine("");
            // The type name from the template definition is the entry point handed to
            // DomainManager.
            string entry = def.TypeName;

            //
            // Load the template
            //

            DalsatoConfig.DebugEnabled = debug;
            DomainManager dman = new DomainManager(cfg.AssemblyPath, cfg.AssemblyName, entry);
	            
            // 
            // Run the agent.
            //

            DalsatoConfig.DebugEnabled = debug;
            string msg = "";
            // The result is reported through the boolean and the out message; on failure the
            // message becomes an exception that Main prints with exit code 1.
            bool succeeded = dman.GenerateTemplate(null, cfg, false, out msg);
            if (!succeeded)
            {
                throw new ApplicationException(msg);
            }

            Console.WriteLine();
        }
    }
}
