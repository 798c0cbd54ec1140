using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Xml.Serialization;

namespace DALSATO.GEN {
	/// <summary>
	/// One named value; when File is set, the value is stored relative to the configuration file
	/// and turned back into an absolute path on reading.
	/// </summary>
	public class VariableInfo : MarshalByRefObject {

		/// <summary>
		/// The name of this variable.
		/// </summary>
		public string Name;

		/// <summary>
		/// The value of this variable.
		/// </summary>
		public string Value;

		/// <summary>
		/// This variable, which is only valid if this is a user variable, stores if the value
		/// of a variable is a filename.
		/// </summary>
		public bool File;

	}

	public class GeneratorConfig : MarshalByRefObject {

		/// <summary>
		/// The name of the custom assembly. This is only used
		/// for custom templates.
		/// </summary>
		public string AssemblyName = null;

		/// <summary>
		/// The path to the custom assembly. This is only used
		/// for custom templates.
		/// </summary>
		public string AssemblyPath = null;

		/// <summary>
		/// This variable stores if the destination of the generated
		/// output is a directory. This is used for 'list' and 'schema'
		/// to specify that one file per item being looped over will 
		/// be created.
		/// </summary>
		public bool OutputIsDirectory = false;

		public string OutputFilename = null;

		/// <summary>
		/// This variable indicates when the value in LastGeneratedTime
		/// is valid.
		/// </summary>
		/// <remarks>
		/// As Xml and the XmlSerializer do not support the DateTime.MinValue
		/// value, an extra variable has to store if the value in the
		/// LastGeneratedTime variable is valid.
		/// </remarks>
		public bool LastGeneratedTimeSpecified = false;

		public DateTime LastGeneratedTime;

		public bool LineNumbers = false;

		/// <summary>
		/// A command to execute after the output file is generated. This string is
		/// parsed for special tokens, such as &lt;% FILENAME %&gt;, which are replaced
		/// with actual values once generation has been completed. The command is
		/// not executed if the output to the command is disabled.
		/// </summary>
		public string ExecuteCommand = null;

		/// <summary>
		/// An array containing all user variables which have been defined in the
		/// command line.
		/// </summary>
		public VariableInfo[] UserVariable = new VariableInfo[0];

		public SchemaGeneratorConfig SchemaGeneratorConfig = null;

		public ListGeneratorConfig ListGeneratorConfig = null;

		public NoneGeneratorConfig NoneGeneratorConfig = null;

		public CustomGeneratorConfig CustomGeneratorConfig = null;

		public XmlGeneratorConfig XmlGeneratorConfig = null;

		[XmlElement ("Output")]
		public string[] GeneratedFiles;

		internal void UpdateLastGenerated (ArrayList files) {
			LastGeneratedTime = DateTime.Now;
			LastGeneratedTimeSpecified = true;

			// Nothing is renamed or written back when the file is read only or no configuration
			// file has been named yet; in that case only the timestamp in memory changes.
			if (!ReadOnly && 
				ConfigFilename != null && ConfigFilename.Length > 0) {

				DalsatoConfig c = DalsatoConfig.ReadConfig ();

				if (GeneratedFiles != null) {
					// The suffix comes from the generation time's ticks, so each run parks stale
					// outputs under a new name, for example "out.cs.638000000000000000.tmp", and
					// never overwrites an earlier one.
					string temp_ext = LastGeneratedTime.Ticks.ToString () + ".tmp";

					for (int x = 0; x < GeneratedFiles.Length; x++) {
						string file = ConvertRelativePathToAbsolutePath 
							(GeneratedFiles[x]);

						// An output from the last run that this run did not produce is renamed
						// aside when RemoveOutputFiles is set; otherwise it is kept in the list so
						// that it is still tracked.
						if (!files.Contains (file)) {
							if (c.RemoveOutputFiles) {
								try {
									if (File.Exists (file)) {
										File.Move (file, file + "." + 
											temp_ext);
									}
								} catch (Exception e) {
									// A failed rename is reported and the loop goes on, so one
									// locked file does not stop the configuration from being
									// saved.
									Console.WriteLine 
										("Could not rename file '"+file+"' ("+e.Message+")");
								}
							} else {
								files.Add (file);
							}
						}

					}
				}

				// Stored relative to the configuration file, so the project can be moved along
				// with it.
				GeneratedFiles = new string[files.Count];
				for (int x = 0; x < GeneratedFiles.Length; x++) { 
					GeneratedFiles[x] = ConvertAbsolutePathToRelativePath 
						((string)files[x]); 
				}

				WriteConfig (ConfigFilename);
			}
		}

		/// <summary>
		/// Returns the name of the configuration file used to
		/// write out and read back in the settings for this
		/// 'run'.
		/// </summary>
		[XmlIgnore]
		public string ConfigFilename {
			get { 
				return _ConfigFilename; 
			}
		}

		[XmlIgnore]
		private string _ConfigFilename;

		[XmlIgnore]
		private string _ConfigBasePath = null;

		/// <summary>
		/// All relative paths are essentially relative to where the 
		/// configuration file is. The ConfigBasePath variable returns 
		/// the name of the directory containing the config location, 
		/// which is used to work out the absolute values for all 
		/// relative paths.
		/// </summary>
		[XmlIgnore]
		public string ConfigBasePath {
			get {
				if (_ConfigBasePath == null) {
					// Computed and cached until the configuration is written under another
					// filename; a basepath given to ReadConfig takes its place.
					_ConfigBasePath = Path.Combine 
						(
							Path.GetPathRoot (_ConfigFilename), 
							Path.GetDirectoryName (_ConfigFilename)
						);
				}
				return _ConfigBasePath;
			}
		}

		[XmlIgnore]
		public string ConfigOutput = null; 

		/// <summary>
		/// This variable is used to tell the configuration object 
		/// whether it has to obey the read only specification in 
		/// the configuration file. If this is true, none of the 
		/// timestamps, etc are updated in the config file. It is 
		/// set to false when the file is written back out.
		/// 
		/// If the file is read only on disk, this flag will be set.
		/// </summary>
		[XmlIgnore]
		public bool ReadOnly = false;

		public void Reset () {
			// Clears the filename and flags, but a cached base path from earlier is kept.
			_ConfigFilename = "";
			ReadOnly = false;
			LastGeneratedTimeSpecified = false;
		}

		/// <summary>
		/// Returns the first match on an exact, case-sensitive name, or null when there is none.
		/// </summary>
		public string GetUserVariable (string name) {
			for (int x = 0; x < UserVariable.Length; x++) {
				if (UserVariable[x].Name == name) {
					return UserVariable[x].Value;
				}
			}
			return null; 
		}

		/// <summary>
		/// An existing name only gets its value replaced and keeps its old File flag; a new name
		/// grows the array by one.
		/// </summary>
		public void AddUserVariable (string name, string value, bool file) {
			for (int x = 0; x < UserVariable.Length; x++) {
				if (UserVariable[x].Name == name) {
					UserVariable[x].Value = value;
					return;
				}
			}

			VariableInfo[] v = UserVariable;

			UserVariable = new VariableInfo [v.Length + 1];
			for (int x = 0; x < v.Length; x++) {
				UserVariable[x] = v[x];
			}
			UserVariable[v.Length] = new VariableInfo ();
			UserVariable[v.Length].Name = name;
			UserVariable[v.Length].Value = value;
			UserVariable[v.Length].File = file;

		}

		public string GetXmlString () {
			string s = null;
			XmlSerializer x = new XmlSerializer (GetType ());
			StringWriter w = new StringWriter ();
			x.Serialize (w, this);
			s = w.ToString ();
			w.Close ();
			return s;
		}

		public void WriteConfig (string filename) {
			WriteConfigRegardless (filename);
		}

		/// <summary>
		/// Paths become relative just for the serialise step and are turned back afterwards, so the
		/// object in memory keeps absolute paths. Both passes must cover the same set of fields or
		/// some values would be left converted.
		/// </summary>
		private void WriteConfigRegardless (string filename) {
			string full_filename = Path.GetFullPath (filename);
			if (full_filename != _ConfigFilename) {
				_ConfigBasePath = null;
			}
			_ConfigFilename = full_filename;
			AssemblyPath = ConvertAbsolutePathToRelativePath (AssemblyPath);
			OutputFilename = ConvertAbsolutePathToRelativePath (OutputFilename);

			if (CustomGeneratorConfig != null) {
				CustomGeneratorConfig.ConvertAbsolutePathsToRelativePaths 
					(this);
			}
			if (ListGeneratorConfig != null) {
				ListGeneratorConfig.ConvertAbsolutePathsToRelativePaths 
					(this);
			}
			if (SchemaGeneratorConfig != null) {
				SchemaGeneratorConfig.ConvertAbsolutePathsToRelativePaths 
					(this);
			}
			if (XmlGeneratorConfig != null) {
				XmlGeneratorConfig.ConvertAbsolutePathsToRelativePaths 
					(this);
			}

			foreach (VariableInfo vi in UserVariable) {
				if (vi.File) {
					vi.Value = ConvertAbsolutePathToRelativePath (vi.Value);
				}
			}

			XmlSerializer x = new XmlSerializer (GetType ());
			// The original filename is used here, not the full path that was stored, so a relative
			// name opens against the current directory.
			TextWriter w = new StreamWriter (filename);
			x.Serialize (w, this);
			w.Close ();

			// Simply change things back
			ReadOnly = false;
			AssemblyPath = ConvertRelativePathToAbsolutePath (AssemblyPath);
			OutputFilename = ConvertRelativePathToAbsolutePath (OutputFilename);

			if (CustomGeneratorConfig != null) {
				CustomGeneratorConfig.ConvertRelativePathsToAbsolutePaths 
					(this);
			}
			if (ListGeneratorConfig != null) {
				ListGeneratorConfig.ConvertRelativePathsToAbsolutePaths 
					(this);
			}
			if (SchemaGeneratorConfig != null) {
				SchemaGeneratorConfig.ConvertRelativePathsToAbsolutePaths 
					(this);
			}
			if (XmlGeneratorConfig != null) {
				XmlGeneratorConfig.ConvertRelativePathsToAbsolutePaths 
					(this);
			}

			foreach (VariableInfo vi in UserVariable) {
				if (vi.File) {
					vi.Value = ConvertRelativePathToAbsolutePath (vi.Value);
				}
			}
		}

		public static GeneratorConfig ReadConfig (string filename) {
			return ReadConfig (filename, null);
		}

		public static GeneratorConfig ReadConfig (string filename, 
			string basepath)
		{

			GeneratorConfig c = null;
			StreamReader r = null;

			XmlSerializer x = new XmlSerializer (typeof (GeneratorConfig));
			r = new StreamReader (filename);
			c = (GeneratorConfig) x.Deserialize (r);
			r.Close ();

			// Must be set before any path is converted, since ConfigBasePath is derived from it on
			// first use.
			c._ConfigFilename = Path.GetFullPath (filename);
			if (basepath != null) {
				c._ConfigBasePath = basepath;
			}

			c.AssemblyPath = c.ConvertRelativePathToAbsolutePath (c.AssemblyPath);
			c.OutputFilename = c.ConvertRelativePathToAbsolutePath (c.OutputFilename);

			if (c.CustomGeneratorConfig != null) {
				c.CustomGeneratorConfig.ConvertRelativePathsToAbsolutePaths (c);
			}
			if (c.ListGeneratorConfig != null) {
				c.ListGeneratorConfig.ConvertRelativePathsToAbsolutePaths (c);
			}
			if (c.SchemaGeneratorConfig != null) {
				c.SchemaGeneratorConfig.ConvertRelativePathsToAbsolutePaths (c);
			}
			if (c.XmlGeneratorConfig != null) {
				c.XmlGeneratorConfig.ConvertRelativePathsToAbsolutePaths (c);
			}

			foreach (VariableInfo vi in c.UserVariable) {
				if (vi.File) { vi.Value = c.ConvertRelativePathToAbsolutePath (vi.Value); }
			}

			// Read-only status comes from the file's attribute on disk, not from anything stored
			// in the XML.
			if ((File.GetAttributes (filename) & 
				FileAttributes.ReadOnly) != 0) {
				c.ReadOnly = true;
			} else {
				c.ReadOnly = false;
			}
			return c;
		}

		/// <summary>
		/// Null becomes an empty string, so an unset path ends up as the base directory itself.
		/// Markers are replaced before the rooted check, so a path that expands to an absolute path
		/// is not joined to the base.
		/// </summary>
		internal string ConvertRelativePathToAbsolutePath 
			(string relpath) 
		{
			string abspath = "";

			if (relpath == null) { relpath = ""; }
			abspath = relpath;

			// Work out the base path
			string base_path = ConfigBasePath;

			DalsatoConfig ac = DalsatoConfig.ReadConfig ();
			abspath = Utilities.SubstitutePath (abspath, 
				"<% DOWNLOAD_TEMPLATE %>", ac.DalsatoTemplatePath);
			abspath = Utilities.SubstitutePath (abspath, 
				"<% PROJECT %>", ProjectConfig.Current.ProjectBasePath);

			if (!Path.IsPathRooted (abspath)) {
				abspath = Path.Combine (base_path, abspath);
			}
			return abspath;
		}

		internal string ConvertAbsolutePathToRelativePath 
			(string abspath)
		{
			string relpath = "";

			if (abspath == null) { abspath = ""; }

			// The comparison ignores case but the original casing is kept in the result. A path
			// under the base loses the base and one separator, for example "C:\proj\gen\a.cs" with
			// base "C:\proj" gives "gen\a.cs".
			string base_path = ConfigBasePath.ToLower ();

			relpath = abspath;
			string lower_path = relpath.ToLower ();

			if (lower_path == base_path) { relpath = ""; }

			else if (lower_path.StartsWith (base_path + Path.DirectorySeparatorChar) ||
				lower_path.StartsWith (base_path + Path.AltDirectorySeparatorChar)) {
				relpath = relpath.Substring (base_path.Length + 1);
			}

			DalsatoConfig ac = DalsatoConfig.ReadConfig ();
			// Known template and project directories are put back as markers so that the file does
			// not depend on where they live on this machine.
			relpath = Utilities.SubstitutePath (relpath, 
				ac.DalsatoTemplatePath, "<% DOWNLOAD_TEMPLATE %>");
			relpath = Utilities.SubstitutePath (relpath, 
				ProjectConfig.Current.ProjectBasePath, "<% PROJECT %>");

			return relpath;
		}

	}

} 
