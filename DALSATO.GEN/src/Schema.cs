/*
 * Models a database schema as tables and columns that round-trip through XmlSerializer, and drives
 * generation from it. Columns are staged with AddColumn, and Fix sorts them by ordinal position
 * and then name into a fixed array. Fix runs explicitly or on the first read of COLUMNS, and
 * AddColumn throws after it. SchemaGenerator picks a helper from its configuration, reads and
 * fixes the schema, and saves it as XML to a named or temporary file. It passes that file to the
 * base XML generator and deletes a temporary file again in Done.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Xml;

namespace DALSATO.GEN
{
  [XmlRoot("DalsatoSchema", Namespace="", IsNullable=false)]
  public class Schema
  {
    public string SOURCE;
    
    [ XmlElement("Table", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public SchemaTable[] TABLES;

    /// <summary>
    /// Freezes each table's column list so the schema is written with sorted, final columns.
    /// </summary>
    internal void Fix()
    {
      foreach (SchemaTable t in TABLES)
      {
	t.Fix();
      }
    }
  }

  public class SchemaTable
  {
    public string TABLE_CATALOG;
    public string TABLE_SCHEMA;
    public string TABLE_NAME;
    public string TABLE_TYPE;
    public string TABLE_GUID;
    public string DESCRIPTION;
    public long TABLE_PROPID;
    [XmlIgnore]
    public bool TABLE_PROPIDSpecified;
    public DateTime DATE_CREATED;
    [XmlIgnore]
    public bool DATE_CREATEDSpecified;
    public DateTime DATE_MODIFIED;
    [XmlIgnore]
    public bool DATE_MODIFIEDSpecified;

    /// <summary>
    /// Finds the single column marked as either kind of optimistic lock, or null when there is
    /// none; a second marked column throws GeneratorException naming both.
    /// </summary>
    public SchemaColumn OPTIMISTIC_LOCK_COLUMN
    {
      get
      {
        SchemaColumn locktrigger = null;
	foreach (SchemaColumn c in COLUMNS)
	{
	  if (c.SPECIAL_HANDLING == SchemaColumn.ColumnType.OptimisticLockTrigger ||
	    c.SPECIAL_HANDLING == SchemaColumn.ColumnType.OptimisticLockExplicit)
	  {
	    if (locktrigger != null)
	    {
	      throw new GeneratorException ("Columns '" + locktrigger.COLUMN_NAME + "' and '" +
		c.COLUMN_NAME + "' are both marked as the lock sequence. Only one lock sequence column is allowed");
	    }
	    else
	    {
	      locktrigger = c;
	    }
	  }
	}
	return locktrigger;
      } 
    }

    public bool HAS_PRIMARY_KEY
    {
      get
      {
        int count = 0;
        foreach (SchemaColumn c in COLUMNS) {
          if (c.PRIMARY_KEY) {
            count++;
          }
        }
        if (count == 0) {
          return (false);
        } else {
          return (true);
        }
      }
    }
   
    /// <summary>
    /// Counts key columns first to size the array exactly, then fills it in COLUMNS order; with
    /// keys on the first and third of three columns, the result has length two and holds those two
    /// in that order.
    /// </summary>
    public SchemaColumn[] PRIMARY_KEY_COLUMNS
    {
      get
      {
        int count = 0;
        foreach (SchemaColumn c in COLUMNS) {
          if (c.PRIMARY_KEY) {
            count++;
          }
        }

        SchemaColumn[] ret = new SchemaColumn[count];
        count = 0;

        foreach (SchemaColumn c in COLUMNS) {
          if (c.PRIMARY_KEY) {
            ret[count++] = c;
          }
        }

        return (ret);
      }
    }

    /// <summary>
    /// Returns null when no column is an identity column, and throws when a table has two.
    /// </summary>
    public SchemaColumn IDENTITY_COLUMN
    {
      get
      {
	SchemaColumn ret = null;
        foreach (SchemaColumn c in COLUMNS) {
          if (c.IDENTITY) {
	    if (ret != null)
	    {
	      throw new GeneratorException (TABLE_NAME + " has more than one IDENTITY column");
	    }
	    else
	    {
	      ret = c;
	    }
          }
        }

        return (ret);
      }
    }

    /// <summary>
    /// Filled either by deserialisation or by Fix; a non-null value means the column list is final.
    /// </summary>
    [XmlElement("Columns", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public SchemaColumn[] _Columns = null;
    private ArrayList tmpFields = null;

    /// <summary>
    /// Only valid before Fix: once _Columns exists and the staging list is gone, adding throws
    /// BugcheckException. The back-reference set here is what IsFirstRow and IsLastRow rely on.
    /// </summary>
    internal void AddColumn(SchemaColumn f)
    {
      if (tmpFields == null)
      {
        if (_Columns != null)
        {
          throw new BugcheckException("Cannot add column to existing schema");
        }
        tmpFields = new ArrayList();
      }
      f.TABLE = this;
      tmpFields.Add(f);
    }

    /// <summary>
    /// Does nothing when _Columns is already set, so columns loaded from XML keep their file order.
    /// With nothing staged, it produces an empty array.
    /// </summary>
    internal void Fix()
    {
      if (_Columns == null)
      {
        if (tmpFields == null)
        {
          tmpFields = new ArrayList();
        }
        _Columns = new SchemaColumn[tmpFields.Count];
        tmpFields.Sort (new ColumnOrder());
        for (int i=0; i<tmpFields.Count; i++) { _Columns[i] = (SchemaColumn) tmpFields[i]; }
        tmpFields = null;
      }
    }

    /// <summary>
    /// Reading this fixes the table on first use, so AddColumn calls must be finished beforehand.
    /// </summary>
    public SchemaColumn[] COLUMNS
    {
      get
      {
        if (_Columns == null)
        {
          Fix();
        }
        return _Columns;
      }
    }
  }

  /// <summary>
  /// Sorts by ORDINAL_POSITION ascending and breaks ties with a culture-aware name comparison, so
  /// columns (2, "b") and (2, "a") sort with "a" first.
  /// </summary>
  public class ColumnOrder : IComparer  {
    int IComparer.Compare ( Object x, Object y ) 
    {
      SchemaColumn xfield = (SchemaColumn) x;
      SchemaColumn yfield = (SchemaColumn) y;

      if (xfield.ORDINAL_POSITION < yfield.ORDINAL_POSITION)
      {
        return (-1);
      }
      else if (xfield.ORDINAL_POSITION > yfield.ORDINAL_POSITION)
      {
        return (1);
      }
      else
      {
        return String.Compare(xfield.COLUMN_NAME, yfield.COLUMN_NAME);
      }
    }
  }


  public enum SchemaTableColumnType
  {
    Table
  }

  public class SchemaColumn
  {
    public enum ColumnType
    {
      Normal,
      CreateTime,
      ModifyTime,
      CreateUser,
      ModifyUser,
      OptimisticLockTrigger,
      OptimisticLockExplicit,
      ObjectType
    }

    [XmlIgnore]
    public SchemaTable TABLE = null;
    public SchemaTableColumnType TABLE_COLUMN_TYPE;
    public bool READ_ONLY = false;
    public bool DISPLAY = true;
    public bool HIDDEN = false;
    public bool IS_CURRENCY = false;
    public bool IDENTITY = false;
    public bool PRIMARY_KEY = false;
    public string FOREIGN_KEY = null;
    public ColumnType SPECIAL_HANDLING = ColumnType.Normal;
    public string COLUMN_NAME;
    public Guid COLUMN_GUID;
    /// <summary>
    /// By XmlSerializer convention, each XxxSpecified flag decides whether the matching field is
    /// written, and it is set when that field is read from XML; the flags themselves are ignored as
    /// elements.
    /// </summary>
    [XmlIgnore]
    public bool COLUMN_GUIDSpecified;
    public long COLUMN_PROPID;
    [XmlIgnore]
    public bool COLUMN_PROPIDSpecified;
    public long ORDINAL_POSITION;
    [XmlIgnore]
    public bool ORDINAL_POSITIONSpecified;
    public bool COLUMN_HASDEFAULT;
    [XmlIgnore]
    public bool COLUMN_HASDEFAULTSpecified;
    public string COLUMN_DEFAULT;
    public Int32 COLUMN_FLAGS;
    [XmlIgnore]
    public bool COLUMN_FLAGSSpecified;
    public bool IS_NULLABLE;
    [XmlIgnore]
    public bool IS_NULLABLESpecified;
    public bool IS_LONG;
    [XmlIgnore]
    public bool IS_LONGSpecified;
    public string DATA_TYPE;
    public Guid TYPE_GUID;
    [XmlIgnore]
    public bool TYPE_GUIDSpecified;
    public long CHARACTER_MAXIMUM_LENGTH;
    [XmlIgnore]
    public bool CHARACTER_MAXIMUM_LENGTHSpecified;
    public long CHARACTER_OCTET_LENGTH;
    [XmlIgnore]
    public bool CHARACTER_OCTET_LENGTHSpecified;
    public Int32 NUMERIC_PRECISION;
    [XmlIgnore]
    public bool NUMERIC_PRECISIONSpecified;
    public Int16 NUMERIC_SCALE;
    [XmlIgnore]
    public bool NUMERIC_SCALESpecified;
    public long DATETIME_PRECISION;
    [XmlIgnore]
    public bool DATETIME_PRECISIONSpecified;
    public string CHARACTER_SET_CATALOG;
    public string CHARACTER_SET_SCHEMA;
    public string CHARACTER_SET_NAME;
    public string COLLATION_CATALOG;
    public string COLLATION_SCHEMA;
    public string COLLATION_NAME;
    public string DOMAIN_CATALOG;
    public string DOMAIN_SCHEMA;
    public string DOMAIN_NAME;
    public string DESCRIPTION;
    public string CAPTION;
    public string OUTPUT_FORMAT_MASK;
    public string INPUT_FORMAT_MASK;
    public string FRAMEWORK_TYPE;
    public string OLEDB_TYPE;
    public string SQL_TYPE;

    /// <summary>
    /// Compares by reference with the table's first column, so TABLE must be set; for three
    /// columns, IsFirstRow("", ",") yields "" for the first and "," for the others.
    /// </summary>
    public string IsFirstRow (string a, string b)
    {
      if (this == TABLE.COLUMNS[0])
      {
        return a;
      }
      return b;
    }
    public string IsLastRow (string a, string b)
    {
      if (this == TABLE.COLUMNS[TABLE.COLUMNS.Length-1])
      {
        return a;
      }
      return b;
    }
  
  }

  public abstract class SchemaGenerator : XmlGenerator
  {
    private Schema schema;
    private DatabaseHelper helper = null;
    private bool tempfile = false;
    private string xmlfile = "";

    public SchemaGenerator() : base()
    {
    }

    private SchemaGeneratorConfig myconfig
    {
      get { return config.SchemaGeneratorConfig; }
      set { config.SchemaGeneratorConfig = value; }
    }

    /// <summary>
    /// Maps the database kind to its helper, and each helper is given this generator; UNKNOWN and
    /// any other value throw GeneratorException.
    /// </summary>
    internal void LoadHelper (DatabaseType h)
    {
      switch (h)
      {
      case DatabaseType.SqlServer:
        helper = new SqlServerHelper(this);
        break;
      case DatabaseType.OleDb:
        helper = new OleDbHelper(this);
        break;
      case DatabaseType.Xml:
        helper = new XmlHelper(this);
        break;
      default:
        throw new GeneratorException (String.Format ("Unrecognised database type '{0}'", myconfig.DatabaseType));
      }
    }

    /// <summary>
    /// Fix runs before the XML is written so the saved file holds sorted, final column arrays. With
    /// no output file, a temporary name is used and flagged for deletion in Done; the template
    /// variable gets the enum name, for example "SqlServer".
    /// </summary>
    protected internal override void Initialise()
    {
      LoadHelper (myconfig.DatabaseType);
      schema = helper.ReadSchema();
      schema.Fix();

      if (myconfig.SchemaOutputFile == null || myconfig.SchemaOutputFile.Length == 0)
      {
        xmlfile = System.IO.Path.GetTempFileName();
        tempfile = true;
      }
      else
      {
        xmlfile = myconfig.SchemaOutputFile;
        tempfile = false;
      Console.WriteLine ("Generate .. saving schema to '" + xmlfile + "'");
      }

      XmlHelper.WriteXmlFile (schema, xmlfile);
      SetTemplateVariable ("SCHEMA_DATABASETYPE", String.Format ("{0}", myconfig.DatabaseType));
      Initialise (xmlfile);
    }
    
    /// <summary>
    /// Deletes only a temporary schema file and clears the flag, so a repeated Done does not delete
    /// it again.
    /// </summary>
    protected internal override void Done()
    {
      if (tempfile)
      {
        System.IO.File.Delete (xmlfile);
	tempfile = false;
      }
      base.Done();
    }
  }

}
