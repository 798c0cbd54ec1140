using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections;

namespace DALSATO.GEN
{
  /// <summary>
  /// Project settings, serialised as XML to ConfigFilename in the project directory. Tools and
  /// project files are stored project-relative; accessors return absolute paths.
  /// </summary>
  public class ProjectConfig
  {
    public const string ConfigFilename = "dalsato.project";
    [XmlElement("Tools")]
	public ToolDefinition[] _Tools;
    [XmlElement("ProjectFiles")]
      public string[] ProjectFiles;

    /// <summary>
    /// Not serialised; ReadConfigFile sets it from the config file's directory, so moving the
    /// project folder needs no edit to the file.
    /// </summary>
    [XmlIgnore]
	public string ProjectBasePath;

    public string TemplateSourceRelativePath = "templates";
    public string TemplateCompiledRelativePath = "templates\\bin";
    public string GeneratorRelativePath = "generate";

    /// <summary>
    /// Dummy constructor to ensure XML serialisation can still work
    /// </summary>
	public ProjectConfig()
    {
    }

    /// <summary>
    /// Create a new project and make it current
    /// </summary>
    /// <param name="path">project directory</param>
    public ProjectConfig(string path)
    {
      // Directories are created only if missing, so pointing this at an existing project keeps its
      // files, but WriteConfig below replaces its settings file with defaults.
      ProjectBasePath = path;

      // Make sure the new project directories actually exist
      
      string tsourcedir = Path.Combine(ProjectBasePath, TemplateSourceRelativePath);
      string tcompiledir = Path.Combine(ProjectBasePath, TemplateCompiledRelativePath);
      string generatedir = Path.Combine(ProjectBasePath, GeneratorRelativePath);

      if (!Directory.Exists(tsourcedir))
      {
        Directory.CreateDirectory(tsourcedir);
      }
      if (!Directory.Exists(tcompiledir))
      {
        Directory.CreateDirectory(tcompiledir);
      }
      if (!Directory.Exists(generatedir))
      {
        Directory.CreateDirectory(generatedir);
      }

      // Save the settings - and make this the current project
      WriteConfig();
      // Set after WriteConfig, so a failed write leaves the previous current project in place.
      current = this;
    }

    /// <summary>
    /// Make this the "current" project - both for the program and as the process's working directory
    /// </summary>
    public void SetCurrent()
    {
      current = this;
      // Relative paths used elsewhere in the process now resolve against the project, not the
      // launch directory.
      Directory.SetCurrentDirectory(ProjectBasePath);
		if (DalsatoConfig.DebugEnabled)
		{
		  Console.WriteLine("DEBUG: Setting project directory to: " + ProjectBasePath);
		}	
    }

    /// <summary>
    /// Return list of defined tools
    /// </summary>
    [XmlIgnore]
	public ToolDefinition[] Tools
    {
      get
      {
        if (_Tools == null)
        {
          return new ToolDefinition[0];
        }
        else
        {
          // Returns copies so callers get absolute paths without the stored relative paths being
          // rewritten or saved by a later WriteConfig.
          ToolDefinition [] newTools = new ToolDefinition[_Tools.Length];
          for (int i=0; i<newTools.Length; i++) 
	  {
	    newTools[i] = new ToolDefinition();
	    newTools[i].Name = _Tools[i].Name;
	    newTools[i].Type = _Tools[i].Type;
	    // Resolves against ProjectConfig.Current, not this instance, so the result is only right
	    // when this is the current project.
	    newTools[i].Filename = ConvertProjectRelativePathToAbsolutePath (_Tools[i].Filename);
	    newTools[i].InitialDirectory = ConvertProjectRelativePathToAbsolutePath (_Tools[i].InitialDirectory);
	    newTools[i].Confirm = _Tools[i].Confirm;
	  }
	  return newTools;
        }
      }
    }

    /// <summary>
    /// Get the current project
    /// </summary>
    [XmlIgnore]
	public static ProjectConfig Current
    {
      get
      {
        // With no project chosen, a TemporaryProject under the temp directory is created and
        // written, so Current is never null.
        if (current == null)
        {
          string path = System.IO.Path.Combine(Path.GetTempPath(), "TemporaryProject");
          if (!Directory.Exists(path))
          {
            Directory.CreateDirectory(path);
          }
          current = new ProjectConfig(path);
        }
        return current;
      }
    }

    /// <summary>
    /// Returns absolute path for project compile templates.
    /// If the project config file contains nulls, returns the project directory.
    /// </summary>
    /// <returns>returns absolute path for project compile templates</returns>
    [XmlIgnore]
	public string TemplateCompiledBasePath
    {
      get
      {
	// Null or empty means the project directory itself; a rooted value is used as is, e.g.
	// "templates\bin" gives "<base>\templates\bin".
	if (TemplateCompiledRelativePath == null ||
	  TemplateCompiledRelativePath.Length == 0) {
	  return ProjectBasePath; 
	} else {
	  if (Path.IsPathRooted(TemplateCompiledRelativePath)) {
	    return TemplateCompiledRelativePath; 
	  } else {
	    return Path.Combine (ProjectBasePath, TemplateCompiledRelativePath);
	  }
	}
      }
    }

    /// <summary>
    /// Returns absolute path for project source templates.
    /// If the project config file contains nulls, returns the project directory.
    /// </summary>
    /// <returns>returns absolute path for project source templates</returns>
    [XmlIgnore]
	public string TemplateSourceBasePath
    {
      get
      {
	if (TemplateSourceRelativePath == null ||
	  TemplateSourceRelativePath.Length == 0) {
	  return ProjectBasePath; 
	} else {
	  if (Path.IsPathRooted(TemplateSourceRelativePath)) {
	    return TemplateSourceRelativePath; 
	  } else {
	    return Path.Combine (ProjectBasePath, TemplateSourceRelativePath);
	  }
	}
      }
    }

    /// <summary>
    /// Returns absolute path for project generators.
    /// If the project config file contains nulls, returns the project directory.
    /// </summary>
    /// <returns>returns absolute path for project generators</returns>
    [XmlIgnore]
	public string GeneratorBasePath
    {
      get
      {
	if (GeneratorRelativePath == null ||
	  GeneratorRelativePath.Length == 0) {
	  return ProjectBasePath; 
	} else {
	  if (Path.IsPathRooted(GeneratorRelativePath)) {
	    return GeneratorRelativePath; 
	  } else {
	    return Path.Combine (ProjectBasePath, GeneratorRelativePath);
	  }
	}
      }
    }

    /// <summary>
    /// Write out the config to disk inside the project directory
    /// </summary>
    public void WriteConfig()
    {
       XmlSerializer x = new XmlSerializer (this.GetType());
       // Overwrites any existing settings file. The writer is not closed if Serialize throws.
       TextWriter writer = new StreamWriter (ProjectBasePath + Path.DirectorySeparatorChar + ConfigFilename);
       x.Serialize (writer, this);
       writer.Close();
    }

    /// <summary>
    /// Read the config file from the project directory
    /// </summary>
    public static ProjectConfig ReadConfig(string path)
    {
      string filename = Path.GetFullPath (path + Path.DirectorySeparatorChar + ConfigFilename);
      return ReadConfigFile(filename);
    }

    /// <summary>
    /// Read the config file from the project directory
    /// </summary>
    public static ProjectConfig ReadConfigFile(string filename)
    {
      ProjectConfig config = null;
      StreamReader reader = null;
      try 
      {
        XmlSerializer x = new XmlSerializer (typeof (ProjectConfig));
        reader = new StreamReader(filename);
        config = (ProjectConfig) x.Deserialize(reader);
        // Combining the root with the directory name gives the directory itself, as
        // GetDirectoryName of a full path already starts with its root.
        config.ProjectBasePath = Path.Combine (Path.GetPathRoot(filename), Path.GetDirectoryName (filename));
      }
      catch
      {
        // Any failure, such as a missing file or malformed XML, gives null, so callers must check
        // for null rather than catch.
        config = null;
      }
      finally
      {
        if (reader != null)
        {
          reader.Close();
        }
      }

      return config;
    }

    /// <summary>
    /// Given a file path, convert it to an absolute path if necessary
    /// by substituting any special names and making it relative to the project root
    /// if necessary
    /// </summary>
    public static string ConvertProjectRelativePathToAbsolutePath (string relpath)
    {
      // Null is treated as empty, which resolves to the project directory itself.
      string new_abspath = "";
      if (relpath == null)
      {
	relpath = "";
      }
      string projbase = ProjectConfig.Current.ProjectBasePath;
      // The global config is re-read on every call, so this costs a file read per path.
      DalsatoConfig dalsatoConfig = DalsatoConfig.ReadConfig();

      new_abspath = relpath;
      // Placeholders are expanded before the rooted check, so "<% PROJECT %>\x" becomes absolute
      // and is not combined again.
      new_abspath = Utilities.SubstitutePath (new_abspath, "<% PROJECT %>", ProjectConfig.Current.ProjectBasePath);
      new_abspath = Utilities.SubstitutePath (new_abspath, "<% DOWNLOAD_TEMPLATE %>", dalsatoConfig.DalsatoTemplatePath);
      new_abspath = Utilities.SubstitutePath (new_abspath, "<% DALSATO_EXECUTABLE %>", 
	Path.Combine (Path.GetPathRoot (System.Windows.Forms.Application.ExecutablePath), 
	Path.GetDirectoryName (System.Windows.Forms.Application.ExecutablePath) ));
      
      // Anything still relative is taken as relative to the project, e.g. "gen\a.agent" gives
      // "<base>\gen\a.agent".
      if (!Path.IsPathRooted (new_abspath))
      {
	new_abspath = Path.Combine (projbase, new_abspath);
      }
      
      return new_abspath;
    }

    /// <summary>
    /// Given an absolute path, convert it to a project relative path by
    /// substituting any special names and making it relative to the project root
    /// </summary>
    public static string ConvertAbsolutePathToProjectRelativePath (string abspath)
    {
      string new_relpath = "";
      if (abspath == null)
      {
	return "";
      }
      string projbase = ProjectConfig.Current.ProjectBasePath;
      DalsatoConfig dalsatoConfig = DalsatoConfig.ReadConfig();

      new_relpath = abspath;
      // The project base is swapped for its placeholder first, so paths inside the project usually
      // come back as "<% PROJECT %>\..." and the stripping below only applies to whatever that
      // leaves.
      new_relpath = Utilities.SubstitutePath (new_relpath, ProjectConfig.Current.ProjectBasePath, "<% PROJECT %>");
      new_relpath = Utilities.SubstitutePath (new_relpath, dalsatoConfig.DalsatoTemplatePath, "<% DOWNLOAD_TEMPLATE %>");
      new_relpath = Utilities.SubstitutePath (new_relpath, Path.Combine (Path.GetPathRoot (System.Windows.Forms.Application.ExecutablePath), 
	Path.GetDirectoryName (System.Windows.Forms.Application.ExecutablePath) ), "<% DALSATO_EXECUTABLE %>");
      
      // Exactly the base gives an empty string, which the reverse conversion maps back to the
      // base.
      if (new_relpath == projbase)
      {
	new_relpath = "";
      }
      else if (new_relpath.StartsWith (projbase + Path.DirectorySeparatorChar) ||
	new_relpath.StartsWith (projbase + Path.AltDirectorySeparatorChar))
      {
	// The +1 drops the separator, e.g. "<base>\templates" gives "templates".
	new_relpath = new_relpath.Substring (projbase.Length + 1);
      }

      return new_relpath;
    }

    /// <summary>
    /// Removes all defined tools from a project's settings
    /// </summary>
    public void ResetTools()
    {
      _Tools = null;
      WriteConfig();
    }

    /// <summary>
    /// Adds a defined tool to a project's settings
    /// </summary>
    public void AddTool(string name, ToolDefinition.ToolType type, string filename)
    {
      // Tools are matched on the relative form, so the same file given in different absolute
      // spellings matches only if they convert alike.
      string relativeFile = ConvertAbsolutePathToProjectRelativePath (filename);

      if (_Tools != null)
      {
        foreach (ToolDefinition tool in _Tools)
        {
          // An existing tool for the same file is renamed and retyped in place rather than
          // duplicated.
          if (tool.Filename == relativeFile)
          {
            tool.Name = name;
            tool.Type = type;
            WriteConfig();
            return;
          }
        }
      }
      ToolDefinition newTool = new ToolDefinition();
      newTool.Name = name;
      newTool.Type = type;
      newTool.Filename = relativeFile;

      int oldsize = 0;
      if (_Tools != null)
      {
        oldsize = _Tools.Length;
      }
      ToolDefinition [] newTools = new ToolDefinition[oldsize+1];
      // New tools go first, so the list is newest first.
      newTools[0] = newTool;
      for (int i=0; i<oldsize; i++)
      {
        newTools[i+1] = _Tools[i];
      }
      _Tools = newTools;
      WriteConfig();
    }

    /// <summary>
    /// Gets a project's list of project files in an absolute format
    /// </summary>
    /// <returns>List of project files</returns>
    public string[] GetProjectFiles ()
    {
      // A missing list is replaced by an empty one in memory; it is not saved here.
      if (ProjectFiles == null)
      {
	ProjectFiles = new string [0];
      }
      string[] res = new string [ProjectFiles.Length];
      for (int i=0; i<res.Length; i++)
      {
        res[i] = ConvertProjectRelativePathToAbsolutePath (ProjectFiles[i]);
      }
      return res;
    }

    /// <summary>
    /// Adds a project file to a project
    /// </summary>
    /// <param name="filename">absolute path to the project file</param>
    public void AddProjectFile (string filename)
    {
      if (ProjectFiles == null)
      {
	ProjectFiles = new string [0];
      }
      string[] newpf = new string [ProjectFiles.Length + 1];
      // Added at the front, newest first; duplicates are not checked for, so the same file can
      // appear twice.
      newpf[0] = ConvertAbsolutePathToProjectRelativePath (filename);
      for (int i=0; i<ProjectFiles.Length; i++) { newpf [i+1] = ProjectFiles [i]; }
      ProjectFiles = newpf;
      WriteConfig ();
    }

    /// <summary>
    /// Removes a project file from a project
    /// </summary>
    /// <param name="filename">absolute path to the project file</param>
    /// <returns>true if the file existed, elsewise false</returns>
    public bool RemoveProjectFile (string filename)
    {
      string filenameRelative = ConvertAbsolutePathToProjectRelativePath (filename);
      if (ProjectFiles != null && ProjectFiles.Length > 0)
      {
	bool found = false;
	for (int i=0; i<ProjectFiles.Length && !found; i++)
	{
	  if (ProjectFiles[i] == filenameRelative)
	  {
	    found = true;
	  }
	}
	if (!found)
	{
	  return false;
	}
	string[] newpf = new string [ProjectFiles.Length - 1];
	// Every entry equal to the relative name is dropped; the i bound stops the loop overrunning if
	// duplicates were present.
	int kept = 0;
	for (int i=0, j=0; j<ProjectFiles.Length && i<newpf.Length; j++)
	{
	  if (ProjectFiles[j] != filenameRelative)
	  {
	    newpf [i++] = ProjectFiles[j];
	    kept = i;
	  }
	}
	if (kept < newpf.Length)
	{
	  string[] trimmed = new string [kept];
	  Array.Copy (newpf, trimmed, kept);
	  newpf = trimmed;
	}
	ProjectFiles = newpf;
	// Saved only when something was removed; false is returned without writing otherwise.
	WriteConfig();
	return true;
      }
      return false;
    }
 
    /// <summary>
    /// Create and return the list of project source files
    /// </summary>
    /// <returns>an array of project source files</returns>
    public TemplateDefinition[] GetSourceFiles ()
    {
      ArrayList myFiles = new ArrayList();

      if (Directory.Exists(TemplateSourceBasePath)) {
	// Every file is tried as a template; those that fail to parse are skipped silently, but a file
	// or directory vanishing mid-scan is raised as GeneratorException.
	string[] files = Directory.GetFiles (TemplateSourceBasePath, "*.*");
	foreach (string file in files)
	{
	  try
	  {
	    TemplateDefinition tdef = TemplateFile.ReadTemplateDefinition (file);
	    myFiles.Add (tdef);
	  }
	  catch (FileNotFoundException e)
	  {
	    throw new GeneratorException (e.Message);    
	  }
	  catch (DirectoryNotFoundException e)
	  {
	    throw new GeneratorException (e.Message);    
	  }
	  catch
	  {
	  }
	}
      }
      TemplateDefinition[] res = new TemplateDefinition[myFiles.Count];
      for (int i=0; i<res.Length; i++) { res[i] = (TemplateDefinition) myFiles[i]; }
      return res;
    }

    /// <summary>
    /// Create and return the list of project generators
    /// </summary>
    /// <returns>an array of project generators</returns>
    public GeneratorConfig[] GetGeneratorFiles ()
    {
      ArrayList myFiles = new ArrayList();

      if (Directory.Exists(GeneratorBasePath)) {
	// Only *.agent files are read, and any that fail to load are skipped without notice.
	string[] files = Directory.GetFiles (GeneratorBasePath, "*.agent");
	foreach (string file in files)
	{
	  try
	  {
	    GeneratorConfig fconfig = GeneratorConfig.ReadConfig (file);
	    myFiles.Add (fconfig);
	  }
	  catch
	  {
	  }
	}
      }
      GeneratorConfig[] res = new GeneratorConfig[myFiles.Count];
      for (int i=0; i<res.Length; i++) { res[i] = (GeneratorConfig) myFiles[i]; }
      return res;
    }
 
    private static ProjectConfig current = null;
  }
}
