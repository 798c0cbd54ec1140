/*
 * Loads, caches and saves per-user settings as XML in dalsato.config under the user's
 * application-data folder, and maps template UIDs to compiled-template file and type names.
 * ReadConfig loads the settings once and keeps the instance in a private static field.
 * DebugEnabled and WriteConfig both depend on that cached instance, so ReadConfig must run before
 * either is used. After loading, ReadConfig sets the template and sample folders from the registry
 * or from the executable's folder. It also repairs the recent-file lists, and the Add methods keep
 * each list ordered with the most recent file first.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace DALSATO.GEN {
    using Microsoft.Win32;
    using System.Windows.Forms;

    public class DalsatoConfig {
        /// <summary>
        /// ReadConfig replaces any loaded recent list that is null or whose length differs from
        /// these counts.
        /// </summary>
        public const int	RecentApplicationCount = 4;
        public const int	RecentProjectCount = 4;
        public const int	RecentGeneratorCount = 4;
        public const int	RecentSourceCount = 4;

        public const string	DalsatoPath = "Dalsato";
        public const string	CompiledTemplateExtension = "atc";
        public const string	SourceTemplateExtension = "ats";
        [XmlIgnore]
        static public DalsatoProductType ProductType = DalsatoProductType.Generator_UNKNOWN;
        [XmlIgnore]
        static public bool CustomEnabled = false;
        [XmlIgnore]
        static public bool AppDomainDisabled = false;
        [XmlIgnore]
        static public string DistributionMode = null;
        public string[] FileLineRegex;

        [XmlIgnore]
        public static bool DebugEnabled {
            get {
                if (current == null)
                    return false;
                return current.DebugMode;
            }
            set {
                if (current != null)
                    current.DebugMode = value;
            }
        }
        /// <summary>
        /// The single instance returned by every ReadConfig call after the first; WriteConfig
        /// refuses to save any other instance.
        /// </summary>
        private static DalsatoConfig current = null;
        public bool DebugMode = false;

        /// <summary>
        /// Appends the compiled-template extension to the UID, so "ab-12" gives "ab-12.atc".
        /// </summary>
        static public string AssemblyFilenameFromUid(string uid) {
            return uid + "." + CompiledTemplateExtension;
        }

        /// <summary>
        /// Prefixes "A" and turns hyphens into underscores, so "ab-12" gives "Aab_12".
        /// </summary>
        static public string AssemblyTypenameFromUid(string s) {
            return "A"+s.Replace('-','_');
        }

        /// <summary>
        /// Drops the extension, turns underscores into hyphens, then drops the first two
        /// characters, so "XYab_12.atc" gives "ab-12"; a name shorter than two characters makes
        /// Substring throw.
        /// </summary>
        static public string AssemblyUidFromFilename(string filename) {
            string s = Path.GetFileNameWithoutExtension(filename);
            s = s.Replace("_", "-");
            return s.Substring(2);
        }

        static public string AssemblyFilename(string path, string uid) {
            return Path.Combine(path, AssemblyFilenameFromUid(uid));
        }

        /// <summary>
        /// Not serialized; only ReadConfig sets it, from the registry or the executable's folder.
        /// </summary>
        private string _DalsatoTemplatePath = null;
        [XmlIgnore]
        public string DalsatoTemplatePath { 
            get {
                return _DalsatoTemplatePath;
            }
        }
        private string _DalsatoSamplePath = null;
        [XmlIgnore]
        public string DalsatoSamplePath { 
            get {
                return _DalsatoSamplePath;
            }
        }

        public string TemplateSearchPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalsato");
        public string CurrentProjectBasePath = "";
        public string CurrentApplicationFilename = "";
        public bool OpenPreviousProject = true;
        public bool RemoveOutputFiles = true;
        public bool DisplayStartupForm = true;
        public string StartupPage = "StartupWelcome.htm";
        public string[] KnownExtensions = {".TXT",".LOG",".XML",".ATS",".ADX",".ADS",".TRACE",".CS",".VB",".JAVA",".SQL",".CSV"};

        public string[] RecentGenerators = {"","","",""};
        public string[] RecentSources = {"","","",""};
        public string[] RecentProjects = {"","","",""};
        public string[] RecentApplications = {"","","",""};

        /// <summary>
        /// Puts the file first and copies the old entries after it, skipping the old copy of the
        /// file. With {a,b,c,d}, adding c gives {c,a,b,d}; adding a new e gives {e,a,b,c}, so the
        /// last entry drops out.
        /// </summary>
        public void AddRecentGenerator(string filename) {
            string[] reordered = new string[RecentGenerators.Length];

            reordered[0] = filename;
                
            int pos = 0;

            for (int i = 1; i < RecentGenerators.Length; i++) {
                if (RecentGenerators[pos] == filename) 
                    pos++;

                reordered[i] = RecentGenerators[pos++];
            }

            // Copies the new order back element by element, so the existing array object is
            // updated in place rather than replaced.
            for (int i = 0; i < RecentGenerators.Length; i++) {
                RecentGenerators[i] = reordered[i];
            }
        }

        public void AddRecentSource(string filename) {
            string[] reordered = new string[RecentSources.Length];

            reordered[0] = filename;
                
            int pos = 0;

            for (int i = 1; i < RecentSources.Length; i++) {
                if (RecentSources[pos] == filename) 
                    pos++;

                reordered[i] = RecentSources[pos++];
            }

            for (int i = 0; i < RecentSources.Length; i++) {
                RecentSources[i] = reordered[i];
            }
        }

        public void AddRecentProject(string filename) {
            // Opening a project clears the current application, so only one of the two is current
            // at a time.
            CurrentProjectBasePath = filename;
            CurrentApplicationFilename = "";

            string[] reordered = new string[RecentProjects.Length];

            reordered[0] = filename;
                
            int pos = 0;

            for (int i = 1; i < RecentProjects.Length; i++) {
                if (RecentProjects[pos] == filename) 
                    pos++;

                reordered[i] = RecentProjects[pos++];
            }

            for (int i = 0; i < RecentProjects.Length; i++) {
                RecentProjects[i] = reordered[i];
            }
        }

        public void AddRecentApplication(string filename) {
            // Opening an application clears the current project base path, the reverse of
            // AddRecentProject.
            CurrentProjectBasePath = "";
            CurrentApplicationFilename = filename;

            string[] reordered = new string[RecentApplications.Length];

            reordered[0] = filename;
                
            int pos = 0;

            for (int i = 1; i < RecentApplications.Length; i++) {
                if (RecentApplications[pos] == filename) 
                    pos++;

                reordered[i] = RecentApplications[pos++];
            }

            for (int i = 0; i < RecentApplications.Length; i++) {
                RecentApplications[i] = reordered[i];
            }
        }

        public string GetXmlString() {
            string s = null;
            // Serializing with the runtime type gives the same XML that WriteConfig writes to
            // disk.
            XmlSerializer ser = new XmlSerializer(this.GetType());
            StringWriter writer = new StringWriter();

            ser.Serialize(writer, this);
            s = writer.ToString();
			writer.Close();

            return s;
        }

        public void WriteConfig() {
            if ((object)this != current) 
                throw new BugcheckException("Expected the current configuration");

            // This local variable hides the constant of the same name, which is why the constant
            // is qualified with the class name.
            string DalsatoPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),DalsatoConfig.DalsatoPath);
            XmlSerializer ser = new XmlSerializer(this.GetType());

            // The first save creates the per-user Dalsato folder.
            if (! Directory.Exists(DalsatoPath)) {
                    Directory.CreateDirectory(DalsatoPath);
                }
            // StreamWriter replaces any existing file with the new contents.
            TextWriter writer = new StreamWriter(DalsatoPath+Path.DirectorySeparatorChar+"dalsato.config");

            ser.Serialize(writer, this);
			writer.Close();
        }

        static public DalsatoConfig ReadConfig() {
            // Every step below runs only on the first call; later calls return the cached instance
            // unchanged.
            if (current != null) 
                return current;

            StreamReader sr = null;

            try {
                XmlSerializer ser = new XmlSerializer(typeof(DalsatoConfig));

                string DalsatoPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),DalsatoConfig.DalsatoPath);
                sr = new StreamReader(DalsatoPath+Path.DirectorySeparatorChar+"dalsato.config");

                current = (DalsatoConfig) ser.Deserialize(sr);
            }
            catch (IOException) {
                current = new DalsatoConfig();
            }
            finally {
				if (sr != null) 
					sr.Close();
            }
            // A missing HKLM\Software key is treated as fatal.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software");
            if (rk == null) 
                throw new BugcheckException("Error reading registry");

            // The folder name is already rooted, so Combine returns it as is: for C:\Apps\app.exe
            // this gives C:\Apps\templates.
            string EntireTemplatePath = Path.Combine(Path.GetPathRoot(System.Windows.Forms.Application.ExecutablePath), Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)+Path.DirectorySeparatorChar+"templates");
            string EntireSamplePath = Path.Combine(Path.GetPathRoot(System.Windows.Forms.Application.ExecutablePath), Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)+Path.DirectorySeparatorChar+"samples");
            // An optional Software\Dalsato key can override both folders through its TemplatePath
            // and SamplePath values; if the key or a value is absent, the executable-folder
            // default is used.
            RegistryKey rk1 = rk.OpenSubKey(DalsatoConfig.DalsatoPath);

            if (rk1 == null) {
                current._DalsatoTemplatePath = EntireTemplatePath;
            } else {
                current._DalsatoTemplatePath = (string) rk1.GetValue("TemplatePath", EntireTemplatePath);
            }
            if (rk1 == null) {
                current._DalsatoSamplePath = EntireSamplePath;
            } else {
                current._DalsatoSamplePath = (string) rk1.GetValue("SamplePath", EntireSamplePath);
            }

            // A list missing from the XML, or of another length, is reset to four empty entries so
            // each list keeps its fixed size.
            if (current.RecentApplications == null || current.RecentApplications.Length != DalsatoConfig.RecentApplicationCount) {
                current.RecentApplications = new string[]{"","","",""};
            }
            if (current.RecentSources == null || current.RecentSources.Length != DalsatoConfig.RecentSourceCount) {
                current.RecentSources = new string[]{"","","",""};
            }
            if (current.RecentGenerators == null || current.RecentGenerators.Length != DalsatoConfig.RecentGeneratorCount) {
                current.RecentGenerators = new string[]{"","","",""};
            }
            if (current.RecentProjects == null || current.RecentProjects.Length != DalsatoConfig.RecentProjectCount) {
                current.RecentProjects = new string[]{"","","",""};
            }

            return current;
        }
    }
}
