using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Lifetime;

namespace DALSATO.GEN {
    public class GeneratorDefinition: MarshalByRefObject {
        public string     path;
        public string     assembly;
        public string     type;
    }

    public abstract class AppDomainClass: MarshalByRefObject {
        private ILease _lease;

        /// <summary>
        /// A zero initial lease time makes the lease never expire. Remote objects then stay alive
        /// across the app domain boundary until the domain unloads.
        /// </summary>
        public override object InitializeLifetimeService() {
            if (this._lease == null) {
                this._lease = (ILease)base.InitializeLifetimeService();

            }
            if (this._lease.CurrentState == LeaseState.Initial) {
                this._lease.InitialLeaseTime = TimeSpan.Zero;

            }
            return this._lease;
        }
    }
}

namespace DALSATO.GEN {
    using System.IO;
    using System.Xml;
    using System.Reflection;
    using System.Collections;
    using System.Diagnostics;

    /// <summary>
    /// Base of every compiled template. A host calls GenerateTemplate, which reads the template's
    /// definition and variables, runs GenerateSource and writes what it produces to the output
    /// file or files named by the configuration. Each run starts from a clean state, since one
    /// instance serves many runs.
    /// </summary>
    public abstract class Generator : IGenerator {

        protected internal GeneratorConfig config;
        private TemplateDefinition definition;
        private Hashtable templateVariables = new Hashtable();
        private Hashtable userVariableInfo = new Hashtable();
        private ArrayList helpers;
        private ArrayList files;
        private Hashtable clips;
        private Language outputLanguage;
        private TextWriter output;
        private string outputFile;
        private string outputPath;
        private string previousOutput;
        private bool atLineStart;
        private int lineNumber;
        private int lineWritten;
        private string sourceFilename;

        protected virtual void GenerateSource() {
        }

        /// <summary>
        /// The compiled template writes its output here; a template that overrides the form without
        /// arguments is run through it.
        /// </summary>
        protected virtual void GenerateSource(IGenerator _igen) {
            GenerateSource();
        }

        protected virtual void GenerateClip(IGenerator _igen, string name, object[] args) {
            throw new GeneratorException("Unknown clip '" + name + "'");
        }

        protected abstract TemplateDefinition LoadTemplateDefinition();

        protected abstract void SetTemplateInfo();

        protected abstract Assembly GetTemplateAssembly();

        protected abstract License GetTemplateLicense();

        protected internal virtual void Initialise() {
        }

        protected internal virtual void Done() {
        }

        public License TemplateLicense {
            get { return GetTemplateLicense(); }
        }

        /// <summary>
        /// Runs the template with the configuration. Console output goes to the pipe when one is
        /// named. On failure the message names the template source line being run.
        /// </summary>
        public bool GenerateTemplate(bool debug, string pipename, GeneratorConfig config, bool closepipe, out string message) {
            TextWriter console = Console.Out;
            PipeWriter pipe = null;
            bool status = false;
            message = "";
            try {
                if (pipename != null) {
                    pipe = PipeWriter.CreatePipe(pipename);
                    Console.SetOut(pipe);
                }
                Start(config);
                Console.WriteLine("Generate .. template '" + GetTemplateVariable("Name") + "'");
                Initialise();
                GenerateSource(this);
                CloseOutput();
                Done();
                foreach (TemplateHelper helper in helpers) {
                    helper.EndTemplate();
                }
                config.UpdateLastGenerated(files);
                ExecuteCommand();
                Console.WriteLine("Generate .. completed");
                status = true;
            }
            catch (Exception e) {
                CloseOutput();
                if (e is TargetInvocationException && e.InnerException != null) {
                    e = e.InnerException;
                }
                message = SourceFilename + "(" + LineNumber + "): " + e.Message;
                if (debug) {
                    Console.WriteLine(e.ToString());
                }
            }
            finally {
                Console.SetOut(console);
                if (pipe != null) {
                    pipe.Close(closepipe);
                }
            }
            return status;
        }

        public Hashtable GetTemplateVariables(GeneratorConfig config) {
            this.config = config;
            LoadInfo();
            return templateVariables;
        }

        private void LoadInfo() {
            templateVariables = new Hashtable();
            userVariableInfo = new Hashtable();
            definition = LoadTemplateDefinition();
            SetTemplateInfo();
        }

        private void Start(GeneratorConfig config) {
            this.config = config;
            helpers = new ArrayList();
            files = new ArrayList();
            clips = new Hashtable();
            output = null;
            atLineStart = true;
            lineNumber = 0;
            lineWritten = -1;
            LoadInfo();

            sourceFilename = definition.TemplateSourceFilename;
            if (sourceFilename == null || sourceFilename.Length == 0) {
                sourceFilename = GetTemplateVariable("TemplateFile");
            }

            outputLanguage = null;
            if (definition.Output != null && definition.Output.Language != null && Language.ValidLanguage(definition.Output.Language)) {
                outputLanguage = Language.LoadLanguage(definition.Output.Language);
            }

            // The configured output is a file, or a folder that takes the definition's file name or
            // the names the template sets.
            outputFile = config.OutputFilename;
            if (config.OutputIsDirectory || Directory.Exists(outputFile)) {
                outputPath = outputFile;
                outputFile = null;
                if (!config.OutputIsDirectory && definition.Output != null && definition.Output.FileName != null && definition.Output.FileName.Length > 0) {
                    outputFile = Path.Combine(outputPath, definition.Output.FileName);
                }
            }
            else {
                outputPath = Path.GetDirectoryName(Path.GetFullPath(outputFile));
            }
        }

        private void OpenOutput() {
            if (output != null) {
                return;
            }
            if (outputFile == null || outputFile.Length == 0) {
                throw new GeneratorException("No output file name has been set");
            }
            previousOutput = File.Exists(outputFile) ? File.ReadAllText(outputFile) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputFile)));
            output = new StreamWriter(outputFile);
            if (!files.Contains(outputFile)) {
                files.Add(outputFile);
            }
            atLineStart = true;
            Console.WriteLine("Generate .. writing '" + outputFile + "'");
        }

        private void CloseOutput() {
            if (output != null) {
                output.Close();
                output = null;
            }
        }

        private void ExecuteCommand() {
            if (config.ExecuteCommand == null || config.ExecuteCommand.Trim().Length == 0 || files.Count == 0) {
                return;
            }
            string file = (string) files[files.Count - 1];
            string[] command = Utilities.SplitLine(String.Format(config.ExecuteCommand, Path.GetFileName(file), 
                Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file), file), ' ', true);

            ProcessStartInfo info = new ProcessStartInfo(command[0].Trim('"'), String.Join(" ", command, 1, command.Length - 1));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = Path.GetDirectoryName(file);
            Console.WriteLine("Generate .. executing '" + info.FileName + " " + info.Arguments + "'");
            Process p = Process.Start(info);
            for (string line; (line = p.StandardOutput.ReadLine()) != null; ) {
                Console.WriteLine(line);
            }
            p.WaitForExit();
            if (p.ExitCode != 0) {
                throw new GeneratorException("The command '" + info.FileName + "' returned " + p.ExitCode);
            }
        }

        #region IGenerator

        public void GenWrite(object o) {
            string s = (o == null ? "" : o.ToString());
            if (s.Length > 0) {
                OpenOutput();
                output.Write(s);
                atLineStart = s.EndsWith("\n");
            }
        }

        public void GenWriteLine(string s) {
            OpenOutput();
            output.WriteLine(s);
            atLineStart = true;
        }

        public string GetTemplateVariable(string name) {
            return (string) templateVariables[name];
        }

        /// <summary>
        /// The value given in the configuration, else the default in the definition.
        /// </summary>
        public string GetUserVariable(string name) {
            string value = config.GetUserVariable(name);
            if (value == null && definition != null && definition.GetUserVariable(name) != null) {
                value = definition.GetUserVariable(name).Default;
            }
            return value;
        }

        /// <summary>
        /// Copies the text of the file, relative to the current (project) folder, into the output.
        /// </summary>
        public void IncludeFile(string filename) {
            GenWrite(File.ReadAllText(Path.GetFullPath(filename)));
        }

        /// <summary>
        /// Closes the current output; what follows goes to this file, relative to the output folder.
        /// </summary>
        public void SetOutputFileName(string filename) {
            CloseOutput();
            outputFile = Path.IsPathRooted(filename) ? filename : Path.Combine(outputPath, filename);
        }

        /// <summary>
        /// Writes the begin marker of a user-code region. When the previous output held the region,
        /// its text is written again and true is returned, so the template skips its default text.
        /// </summary>
        public bool InsertUserCodeBegin(string language, string id) {
            Language l = Language.LoadLanguage(language);
            if (!atLineStart) {
                GenWriteLine("");
            }
            string begin = String.Format(l.UserCodeBegin, id);
            GenWriteLine(begin);

            if (previousOutput == null) {
                return false;
            }
            int start = previousOutput.IndexOf(begin);
            int end = (start < 0 ? -1 : previousOutput.IndexOf(String.Format(l.UserCodeEnd, id), start));
            if (end < 0) {
                return false;
            }
            start = previousOutput.IndexOf('\n', start) + 1;
            end = previousOutput.LastIndexOf('\n', end - 1) + 1;
            GenWrite(previousOutput.Substring(start, Math.Max(0, end - start)));
            return true;
        }

        public void InsertUserCodeEnd(string language, string id) {
            if (!atLineStart) {
                GenWriteLine("");
            }
            GenWriteLine(String.Format(Language.LoadLanguage(language).UserCodeEnd, id));
        }

        public void RegisterHelper(TemplateHelper helper) {
            if (!helpers.Contains(helper)) {
                helpers.Add(helper);
            }
        }

        /// <summary>
        /// Writes a clip of this template, or of the compiled template with that UID beside it.
        /// </summary>
        public void InsertClip(string uid, string name, params object[] args) {
            Generator g = this;
            if (String.Compare(uid, definition.UID_string, true) != 0) {
                g = (Generator) clips[uid.ToLower()];
                if (g == null) {
                    g = TemplateAssembly.LoadTemplate(config.AssemblyPath, uid);
                    clips[uid.ToLower()] = g;
                }
            }
            g.GenerateClip(this, name, args);
        }

        public string SourceFilename {
            get { return sourceFilename; }
            set { sourceFilename = value; }
        }

        /// <summary>
        /// The template line being run. When the configuration and the template ask for line
        /// numbers, a change of line at the start of an output line writes the output language's
        /// line directive.
        /// </summary>
        public int LineNumber {
            get { return lineNumber; }
            set {
                lineNumber = value;
                if (config != null && config.LineNumbers && definition.VarLineNumber && outputLanguage != null 
                    && outputLanguage.LineNumberBegin != null && outputLanguage.LineNumberBegin.Length > 0
                    && value != lineWritten && atLineStart && outputFile != null) {
                    lineWritten = value;
                    GenWriteLine(String.Format(outputLanguage.LineNumberBegin, value, sourceFilename) + outputLanguage.LineNumberEnd);
                }
            }
        }

        #endregion

        protected void SetTemplateVariable(string name, string value) {
            templateVariables[name] = value;
        }

        protected void SetUserVariableInfo(string name, string prompt) {
            userVariableInfo[name] = prompt;
        }

        /// <summary>
        /// The file being written, or that will be written next.
        /// </summary>
        public string OutputFileName {
            get { return outputFile == null ? "" : outputFile; }
        }

        public string OutputFilePath {
            get { return outputPath == null ? "" : outputPath; }
        }

        public string FMT(string format, params object[] args) {
            return String.Format(format, args);
        }

        /// <summary>
        /// XEN and XAN make a legal element or attribute name; XEV and XAV escape element text and
        /// an attribute value.
        /// </summary>
        public string XEN(object o) {
            return XmlConvert.EncodeLocalName(o == null ? "" : o.ToString());
        }

        public string XAN(object o) {
            return XEN(o);
        }

        public string XEV(object o) {
            return (o == null ? "" : o.ToString()).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        public string XAV(object o) {
            return XEV(o).Replace("\"", "&quot;").Replace("'", "&apos;");
        }
    }
}
