/*
 * Base controller for one generator. The static Load reads a template definition from the
 * generator DLL, creates the subclass that matches its type, and attaches a DomainManager that
 * runs generation in a separate domain. Definition and engine are set once, by Load, and throw if
 * read before that or set a second time. Command-line arguments and form fields both write into
 * the shared GeneratorConfig, which DoGenerate then passes to the engine. Static helpers convert
 * between generator type names, enum values and generator class names.
 */
namespace DALSATO.APP {

    #region Using directives

    using System;
    using System.IO;

    using DALSATO.GEN;


    #endregion

    /// <summary>
    /// Subclasses override the parse and form methods and call these base versions, which hand the
    /// work to a GeneratorUI helper.
    /// </summary>
    public abstract class GeneratorController : DynamicForm {


        #region Attributes

        private TemplateDefinition  _definition     = null;
        private DomainManager       _engine         = null;

        protected GeneratorConfig   _config         = null;
        /// <summary>
        /// Filled on the first read of TemplateVariables and then reused.
        /// </summary>
        private System.Collections.Hashtable _TemplateVariables = null;


        private GeneratorUI myForm = new GeneratorUI();


        /// <summary>
        /// These two flags are passed to every form call to say whether the generator fields and
        /// the user-variable fields are shown and read back.
        /// </summary>
        internal bool   IncludeGeneratorForm = true;
        internal bool   IncludeUserVariables = true;

        /// <summary>
        /// Keys are the names of user variables. The list is passed only to InitialiseForm and is
        /// replaced as a whole through ExcludeUserVariable.
        /// </summary>
        internal System.Collections.Hashtable ExcludeList = new System.Collections.Hashtable();

        #endregion

        #region Properties 

        /// <summary>
        /// Read access before Load throws BugcheckException, and so does setting a value twice or
        /// to null. A controller therefore keeps exactly one definition.
        /// </summary>
        private TemplateDefinition definition {

            get {
                if (_definition == null) {
                    string message = "TemplateDefinition not initialised";
                    throw new BugcheckException(message);
                }
                return _definition;
            }

            set {
                if (_definition != null) {
                    string message = "TemplateDefinition already initialised";
                    throw new BugcheckException(message);
                }
                if (value == null) {
                    string message = "TemplateDefinition set to null";
                    throw new BugcheckException(message);
                }
                _definition = value;
            }
        }

        /// <summary>
        /// Follows the same set-once rule as definition, applied to the DomainManager.
        /// </summary>
        private DomainManager engine {

            get {
                if (_engine == null) {
                    string message = "DomainManager not initialised";
                    throw new BugcheckException(message);
                }
                return _engine;
            }

            set {
                if (_engine != null) {
                    string message = "DomainManager already initialised";
                    throw new BugcheckException(message);
                }
                if (value == null) {
                    string message = "DomainManager set to null";
                    throw new BugcheckException(message);
                }
                _engine = value;
            }
        }

        #endregion

        #region Constructors

        protected GeneratorController() {
            _config = new GeneratorConfig();
        }

        /// <summary>
        /// cfg is stored as given and may be null. WriteConfig and the instance ParseCommandLine
        /// check for null before using it.
        /// </summary>
        public GeneratorController(GeneratorConfig cfg) {
            _config = cfg;
        }

        #endregion

        public static GeneratorConfig ReadConfigFile(string filename) {

            return GeneratorConfig.ReadConfig(filename);
        }

        public void WriteConfig (string filename) {

            if (config == null) {
                string msg = "No config to save to file '" + filename + "'";
                throw new GeneratorException(msg);
            }
            config.WriteConfig(filename);
        }

        // the command line is always in the form 
        // -v<name> <value>     used to set shema user variable <name> to <value>
        // -o <filename>        used to specify name of output file
        // -l                   use numbered lines in output file.
        //      

        public static void ParseCommandLine(GeneratorConfig cfg, string[] args) {

            // Arguments that start with neither '-' nor '/' are skipped, as are switches not
            // listed below.
            for (int i = 0; i < args.Length; i++) {

                if ((args[i][0] == '-') || (args[i][0] == '/')) {

                    // For example, "-vTable Orders" adds the user variable Table with the value
                    // Orders, flagged as not a file. The value argument is then consumed.
                    if ((args[i][1] == 'v') || (args[i][1] == 'V')) {
                        //  read a new value off the command line
                        if (i >= (args.Length - 1)) {
                            throw new GeneratorException("Command line is missing variable definition (-vname value)");
                        }
                        if (args[i].Length <= 1) {
                            throw new GeneratorException("Command must have a variable value (-vname value)");
                        }

                        cfg.AddUserVariable(args[i].Substring(2), args[i + 1], false);
                        i++;
                        continue;
                    }

                    // Switches are compared without regard to letter case, so "/L" and "-l" both
                    // turn on line numbers.
                    switch (args[i].Substring(1).ToLower()) {

                        case "g":
                            // Moves i past "-g" and the argument after it, and the loop's own
                            // increment skips one more. For "-g a b -l", processing resumes at
                            // "-l".
                            i++; i++;
                            break;

                        case "l":
                            cfg.LineNumbers = true;
                            break;

                        case "o":
                            // "-o" needs a following argument, which becomes the output file name.
                            // If "-o" is the last argument, this throws.
                            if (i >= (args.Length - 1)) {
                                throw new GeneratorException("Command is missing output file name (-o filename)");
                            }
                            cfg.OutputFilename = args[i + 1]; i++;
                            break;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Throws a plain Exception rather than GeneratorException when there is no config.
        /// </summary>
        public virtual void ParseCommandLine (string[] args) {

            if (config == null) {
                throw new Exception("Must have a config");
            }

            ParseCommandLine(config, args);
        }

        protected GeneratorConfig config {
            get { return _config; }
        }

        /// <summary>
        /// Exposes the same config object that subclasses reach through the protected config
        /// property.
        /// </summary>
        public GeneratorConfig Config {
            get { return config; }
        }

        public static GeneratorController Load(GeneratorConfig config) {

            string directory    = config.AssemblyPath;
            string assembly     = config.AssemblyName;

            // (1) check if the generator DLL exists, if it does not we are already a goner

            string filename = DalsatoConfig.AssemblyFilename(directory, assembly);
            if (!File.Exists(filename)) {
                throw new GeneratorException("Cannot find assembly '" + filename + "'");
            }

            // (2) get the template definition from the generator DLL

            TemplateDefinition defn = TemplateAssembly.GetTemplateDefinition(filename);
            if (defn == null) {
                throw new GeneratorException("Count not load template definition from '" + filename + "'");
            }

            // (3) create the correct generator controller based on the type of the template
            // definition.

            GeneratorController gen = null;

            // A subclass constructor runs before engine and definition are assigned below, so it
            // must not read Definition.
            switch (defn.Type) {
                case GeneratorType.SCHEMA:
                    gen = new SchemaGeneratorController(config);
                    break;

                case GeneratorType.CSV:
                    gen = new ListGeneratorController(config);
                    break;

                case GeneratorType.CUSTOM:
                    gen = new CustomGeneratorController(config);
                    break;

                case GeneratorType.XML:
                    gen = new XmlGeneratorController(config);
                    break;

                case GeneratorType.NONE:
                    gen = new NoneGeneratorController(config);
                    break;

                default:
                    throw new BugcheckException("Bad type: " + defn.Type);
            }

            // (4) create a domain manager to manage the interaction between the .Net
            // execution environment and the sandboxed app-domain containing the generator.

            DomainManager dom = new DomainManager(config.AssemblyPath, config.AssemblyName, defn.TypeName);

            // This is the one place these are set. Assigning either again would throw
            // BugcheckException.
            gen.engine      = dom;
            gen.definition  = defn;

            return gen;
        }

        /// <summary>
        /// Copies the file when the destination copy is missing or the source was written more
        /// recently, and returns whether it copied.
        /// </summary>
        private bool CheckFile(string sourcePath, string destnPath, string filename) {

            if (!File.Exists(Path.Combine(destnPath, filename)) || File.GetLastWriteTime(Path.Combine(sourcePath, filename)) > File.GetLastWriteTime(Path.Combine(destnPath, filename))) {
                File.Copy(Path.Combine(sourcePath, filename), Path.Combine(destnPath, filename), true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always closes the pipe afterwards. The internal overload lets a caller keep the pipe
        /// open.
        /// </summary>
        public void Generate(string pipename) {
            DoGenerate(pipename, true);
        }

        internal void Generate(string pipename, bool closepipe) {
            DoGenerate(pipename, closepipe);
        }

        protected virtual void DoGenerate(string pipename, bool closepipe) {
    		
            String message;
            bool status = engine.GenerateTemplate(pipename, config, closepipe, out message);

            // A false status becomes a GeneratorException carrying the message from the remote
            // manager.
            if (!status) {
                throw new GeneratorException(message);
            }
            return;
        }

        public System.Collections.Hashtable TemplateVariables {

            get {
                // Fetched once from the engine. Later changes to config do not refresh this table.
                if (_TemplateVariables == null) {
                    _TemplateVariables = engine.GetTemplateVariables(config);
                }
                return _TemplateVariables;
            }
        }

        public TemplateDefinition Definition {
            get {
                return definition;
            }
        }

        /// <summary>
        /// InitialiseDefaultUserVariables sets up the default values for the template user
        /// variables.
        /// </summary>

        public void InitialiseDefaultUserVariables() {
            // Goes through Definition, so calling this before Load throws.
            TemplateDefinitionUserVariable[] userVariables = Definition.UserVariables;

            for (int v = 0; v < userVariables.Length; v++) {

                TemplateDefinitionUserVariable variable = userVariables[v];

                // (1) set the default value for the variable

                string value = "";
                // A null or empty default becomes an empty string.
                if (variable.Default != null && variable.Default.Length > 0) {
                    value = variable.Default;
                }

                // (2) file variables are kept relative to the generator file

                bool file = false;

                if (variable.Type == TemplateDefinitionUserVariable.VariableType.INPUTFILE ||
                    variable.Type == TemplateDefinitionUserVariable.VariableType.OUTPUTFILE) {
                    file = true;
                }

                // Each definition variable is added to the config along with its file flag.
                Config.AddUserVariable(variable.Name, value, file);
            }
        }

        internal string[] ExcludeUserVariable {

            set {
                // Replaces any earlier list, so only the names from the last assignment are
                // excluded.
                ExcludeList = new System.Collections.Hashtable();
                foreach (string item in value) {
                    ExcludeList[item] = item;
                }
            }            
        }

        public virtual void SetConfigFields() {
            // The four form methods below pass Definition along, so each throws BugcheckException
            // on a controller that Load did not build.
            myForm.SetConfigFields(config, Definition, IncludeGeneratorForm, IncludeUserVariables);
        }
		
        public virtual void GetConfigFields() {
            myForm.GetConfigFields(config, Definition, IncludeGeneratorForm, IncludeUserVariables);
        }
		
        public virtual void RemoveForm(LayoutPanel panel) {
            myForm.RemoveForm(panel, Definition, IncludeGeneratorForm);
        }
	
        public virtual void InitialiseForm(LayoutPanel panel) {
            myForm.InitialiseForm(panel, Definition, IncludeGeneratorForm, IncludeUserVariables, ExcludeList);
        }

        #region Templates

        internal static GeneratorType ConvertToGeneratorType(string s) {

            // Matching ignores letter case, so "Csv" gives CSV. Any other text throws
            // GeneratorException.
            switch (s.ToLower()) {

                case "schema": return GeneratorType.SCHEMA;
                case "csv": return GeneratorType.CSV;
                case "custom": return GeneratorType.CUSTOM;
                case "xml" : return GeneratorType.XML;
                case "none": return GeneratorType.NONE;

            }
            throw new GeneratorException("Unknown generator type '" + s + "'");
        }

        internal static string ConvertToString(GeneratorType type) {

            // Returns the upper-case form of each name that ConvertToGeneratorType accepts.
            switch (type) {
                case GeneratorType.SCHEMA: return "SCHEMA";
                case GeneratorType.CSV: return "CSV";
                case GeneratorType.CUSTOM: return "CUSTOM";
                case GeneratorType.XML: return "XML";
                case GeneratorType.NONE: return "NONE";
                default:
                {
                    string message = "Unknown generator type: '" + type + "'";
                    throw new BugcheckException(message);
                }

            }
        }

        internal static string GeneratorTypeName(string s) {
            // An unknown name throws GeneratorException in the conversion, before the class lookup
            // runs.
            return GeneratorTypeName(ConvertToGeneratorType(s));
        }

        internal static string GeneratorTypeName(GeneratorType type) {

            // Only SCHEMA, CSV, XML and NONE map to class names. Any other value, CUSTOM included,
            // reaches the default branch and throws.
            switch (type) {
                case GeneratorType.SCHEMA: return "DALSATO.GEN.SchemaGenerator";
                case GeneratorType.CSV : return "DALSATO.GEN.ListGenerator";
                case GeneratorType.XML : return "DALSATO.GEN.XmlGenerator";
                case GeneratorType.NONE: return "DALSATO.GEN.NoneGenerator";

                default:
                {
                    string message = "Unknown Generator type: '" + type + "'";
                    throw new BugcheckException(message);
                }
            }
        }

        #endregion
    }

}
