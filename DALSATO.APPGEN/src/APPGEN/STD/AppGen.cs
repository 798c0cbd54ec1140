using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DALSATO.APPGEN.STD
{
  ///<summary>Application definition: the root of an .adx file</summary>
  [Serializable]
  [XmlRoot("DalsatoApplication")]
  public class AppGen
  {
    ///<summary>Kinds of simple fields, as written in the .adx file and listed by the choosers</summary>
    public enum FieldType { String, Integer, Decimal, Float, Currency, Percentage, Boolean, Date, Time, Duration, Lookup, Enum, Binary }

    ///<summary>SQL syntax the application's database is written in</summary>
    public enum DDLFormatterType { AnsiSql92, MicrosoftSqlServer2000, MicrosoftAccess2000 }

    private string              _Name;
    private string              _DatabaseName;
    private DDLFormatterType    _DatabaseSyntax;
    private AppClass[]          _Class;
    private AppEnum[]           _Enum;

    [XmlElement]
    [CategoryAttribute("Application")]
    [DescriptionAttribute("The name of this application.")]
    public string Name 
    {
      get {return _Name;}
      set {_Name = value;}
    }

    [XmlElement]
    [CategoryAttribute("Application")]
    [DescriptionAttribute("The name of the database on its server.")]
    public string DatabaseName 
    {
      get {return _DatabaseName;}
      set {_DatabaseName = value;}
    }

    [XmlElement]
    [CategoryAttribute("Application")]
    [DescriptionAttribute("The SQL syntax of the database.")]
    public DDLFormatterType DatabaseSyntax 
    {
      get {return _DatabaseSyntax;}
      set {_DatabaseSyntax = value;}
    }

    ///<summary>The application name as a C# identifier (also the file name of a local database)</summary>
    [XmlIgnore]
    [BrowsableAttribute(false)]
    public string VarNameCS 
    {
      get {return CSharpFormatter.GenerateName(Name, null);}
    }

    [XmlElement("Class")]
    [BrowsableAttribute(false)]
    public AppClass[] Class 
    {
      get {return _Class;}
      set {_Class = value;}
    }

    [XmlElement("Enum")]
    [BrowsableAttribute(false)]
    public AppEnum[] Enum 
    {
      get {return _Enum;}
      set {_Enum = value;}
    }

    ///<summary>The enums, never null</summary>
    [XmlIgnore]
    [BrowsableAttribute(false)]
    public AppEnum[] EnumList 
    {
      get {return (_Enum == null ? new AppEnum[0] : _Enum);}
    }

    ///<summary>The enum of that name, or null</summary>
    public AppEnum EnumForName(string name)
    {
      foreach (AppEnum e in EnumList)
      {
        if (e.Name == name)
          return e;
      }
      return null;
    }

    ///<summary>
    /// Pass 1 links every element to its parent, pass 2 checks the references between them;
    /// the first error throws.
    ///</summary>
    public void Validate()
    {
      for (int pass = 1; pass <= 2; pass++)
      {
        foreach (AppEnum e in EnumList)
          e.validate(pass, this);
        if (_Class != null)
          foreach (AppClass c in _Class)
            c.validate(pass, this);
      }
    }
  }
}
