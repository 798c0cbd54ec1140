/*
 * Holds the schema-generation settings: the database kind, an optional schema output file and one
 * optional settings object per helper. It converts their paths between relative and absolute form
 * by delegating to the GeneratorConfig and to each helper settings object that is present. The
 * class derives from MarshalByRefObject, so across application-domain boundaries it is reached by
 * reference rather than copied.
 */
using System;
using System.Xml.Serialization;

namespace DALSATO.GEN
{
  /// <summary>
  /// None and NONE share UNKNOWN's value, so all three names mean one value.
  /// </summary>
  public enum DatabaseType
  {
    UNKNOWN,
    SqlServer,
    OleDb,
    Xml,
    None = UNKNOWN,
    NONE = UNKNOWN
  }

  public class SchemaGeneratorConfig : System.MarshalByRefObject
  {
    internal void ConvertRelativePathsToAbsolutePaths (GeneratorConfig c)
    {
      // Empty or null output names are skipped, so they keep meaning that no output file is set.
      if (SchemaOutputFile != null && SchemaOutputFile.Length != 0)
      {
        SchemaOutputFile = c.ConvertRelativePathToAbsolutePath(SchemaOutputFile);
      }
      if (this.SqlServerHelperConfig != null)
      {
        this.SqlServerHelperConfig.ConvertRelativePathsToAbsolutePaths(c);
      }
      if (this.XmlHelperConfig != null)
      {
        this.XmlHelperConfig.ConvertRelativePathsToAbsolutePaths(c);
      }
      if (this.OleDbHelperConfig != null)
      {
        this.OleDbHelperConfig.ConvertRelativePathsToAbsolutePaths(c);
      }
    }

    internal void ConvertAbsolutePathsToRelativePaths (GeneratorConfig c)
    {
      if (SchemaOutputFile != null && SchemaOutputFile.Length != 0)
      {
        SchemaOutputFile = c.ConvertAbsolutePathToRelativePath(SchemaOutputFile);
      }
      if (this.SqlServerHelperConfig != null)
      {
        this.SqlServerHelperConfig.ConvertAbsolutePathsToRelativePaths(c);
      }
      if (this.XmlHelperConfig != null)
      {
        this.XmlHelperConfig.ConvertAbsolutePathsToRelativePaths(c);
      }
      if (this.OleDbHelperConfig != null)
      {
        this.OleDbHelperConfig.ConvertAbsolutePathsToRelativePaths(c);
      }
    }

    public DatabaseType DatabaseType = DatabaseType.UNKNOWN;
    public string SchemaOutputFile = "";
    public SqlServerHelperConfig SqlServerHelperConfig = null;
    public XmlHelperConfig XmlHelperConfig = null;
    public OleDbHelperConfig OleDbHelperConfig = null;
  }
}
