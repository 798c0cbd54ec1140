/*
 * Holds the class part of the XML application model: a class with its fields, keys, display fields
 * and validation script, each a serialisable object. Keys and displays name their fields by string
 * rather than holding references. validate walks a class's fields and then its script with the
 * same pass number. Pass 1 sets the back-links that later passes read.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using DALSATO.DEVAPP;

namespace DALSATO.APPGEN.STD
{
  ///<summary>A class of the application, stored as one table</summary>
  [Serializable]
  public class AppClass
  {
    private string                 _Name;
    private AppField[]             _Field;
    private AppClassKey[]          _Key;
    private AppClassDisplay        _Display;
    private ClassValidationScript  _ValidationScript;

    /// <summary>
    /// Link to the application, set by validation pass 1.
    /// </summary>
    [XmlIgnore]
    internal AppGen _application;

    /// <summary>
    /// XmlSerializer calls this constructor and then sets Name from the attribute. The name from
    /// Editor.NextName therefore stays only when the element carries no Name attribute.
    /// </summary>
    public AppClass() { _Name = Editor.NextName(this); }

    [XmlAttribute]
    [CategoryAttribute("Class")]
    [DescriptionAttribute("The name of this class.")]
    public string Name 
    {
      get {return _Name;}
      set {_Name = value;}
    }

    /// <summary>
    /// Each field is its own Field element directly inside the class element, with no wrapping
    /// element around the list.
    /// </summary>
    [XmlElement("Field")]
    [BrowsableAttribute(false)]
    public AppField[] Field 
    {
      get {return _Field;}
      set {_Field = value;}
    }

    [XmlElement("Key")]
    [BrowsableAttribute(false)]
    public AppClassKey[] Key 
    {
      get {return _Key;}
      set {_Key = value;}
    }

    [XmlElement("Display")]
    [BrowsableAttribute(false)]
    public AppClassDisplay Display 
    {
      get {return _Display;}
      set {_Display = value;}
    }

    [XmlElement("ValidationScript")]
    [BrowsableAttribute(false)]
    public ClassValidationScript ValidationScript 
    {
      get {return _ValidationScript;}
      set {_ValidationScript = value;}
    }

    internal void validate(int pass, AppGen application)
    {
      // The link is set before the fields are visited, since a field that reaches the application
      // through its Parent needs it in later passes.
      if (pass == 1)
        _application = application;
      // A class with no fields or no script is skipped rather than failing. Fields are checked
      // before the script.
      if (_Field != null)
        foreach (AppField f in _Field)
          f.validate(pass, this);
      if (_ValidationScript != null)
        _ValidationScript.validate(pass, this);
    }
  }

  ///<summary>A key of a class: the fields that identify an object</summary>
  [Serializable]
  public class AppClassKey
  {
    private string              _Name;
    private AppClassKeyField[]  _KeyField;

    public AppClassKey() { _Name = Editor.NextName(this); }

    [XmlAttribute]
    [CategoryAttribute("Key")]
    public string Name 
    {
      get {return _Name;}
      set {_Name = value;}
    }

    [XmlElement("KeyField")]
    [BrowsableAttribute(false)]
    public AppClassKeyField[] KeyField 
    {
      get {return _KeyField;}
      set {_KeyField = value;}
    }
  }

  ///<summary>One field of a key, by name</summary>
  [Serializable]
  public class AppClassKeyField
  {
    private string _Name;

    [XmlAttribute]
    [CategoryAttribute("Key")]
    public string Name 
    {
      get {return _Name;}
      set {_Name = value;}
    }
  }

  ///<summary>The fields that show an object of the class to the user</summary>
  [Serializable]
  public class AppClassDisplay
  {
    private AppClassDisplayField[] _DisplayField;

    [XmlElement("DisplayField")]
    [BrowsableAttribute(false)]
    public AppClassDisplayField[] DisplayField 
    {
      get {return _DisplayField;}
      set {_DisplayField = value;}
    }
  }

  ///<summary>One field of a display, by name</summary>
  [Serializable]
  public class AppClassDisplayField
  {
    private string _Name;

    [XmlAttribute]
    [CategoryAttribute("Display")]
    public string Name 
    {
      get {return _Name;}
      set {_Name = value;}
    }
  }
}
