/*
 * Models an enumeration and its named values for XML serialization and property-grid editing.
 * AppEnum.validate, in pass 1, walks its entries. Each entry records the enum as its parent and
 * checks that it has a name; if it has no explicit C# name, it derives one from its raw value and
 * the enum's name. Parameterless constructors take default names from Editor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using DALSATO.DEVAPP;

namespace DALSATO.APPGEN.STD
{
	///<summary>Enumeration Value</summary>
  [Serializable]
  [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public class AppEnumValue : ICloneable        
  {
    private  string    _Value; 
    private  string    _Description;
    private  string    _ValueCS;

    public AppEnumValue() { _Value   = Editor.NextName(this); }
    public Object  Clone(){ return this.MemberwiseClone(); }

    ///<summary>Description for this entry</summary> 
    [XmlAttribute()]
    [CategoryAttribute("Enum")]
    [DescriptionAttribute("The description to be Applied to this value. Displayed on user interface forms and in class display value")]
    [BrowsableAttribute(true)]
    public string     Description 
    {
      // Falls back to Value when no description was set, so an entry whose only name is "Red"
      // displays as "Red".
      get {return (_Description == null ? Value : _Description); }
      set {_Description = value;}
    }  
   
    ///<summary>Value for this entry</summary> 
    [XmlAttribute()]
    [CategoryAttribute("Enum")]
    [DescriptionAttribute("The enumerated value name. Must comply with normal C# variable naming conventions.")]
    [BrowsableAttribute(true)]
    public string     Value 
    {
      // The setter stores into _ValueCS, not _Value, so a deserialized Value attribute becomes the
      // C# name and stops validate from generating one; the getter prefers it over the raw _Value.
      get {return (_ValueCS == null ? _Value : _ValueCS); }
      set {_ValueCS = value;}
    }  

    ///<summary>Construct an enumerated constant object</summary>
    ///<param name="value">The value of the enumerated constant</param>
    ///<param name="description">The description for the value</param>
    public AppEnumValue(string value, string description)
    {
      _Description   = description;
      _Value         = value;
    }

    internal void validate(int pass, AppEnum e)
    {
      if (pass == 1)
      {
        _parent = e;
        // Because Value falls back to _Value, this fails only when both names are null or empty.
        if (Value == null || Value.Length == 0)
          throw new ApplicationException("Each entry must have an Value attribute");
        if (_ValueCS == null)
          _ValueCS = CSharpFormatter.GenerateName(_Value, _parent.Name);
      }
    }

    /// <summary>
    /// Link to parent Enum.
    /// </summary>
    [BrowsableAttribute(false)]
    [XmlIgnoreAttribute()]
    internal          AppEnum          _parent; 
  }


  ///<summary>Enumeration</summary>
	[Serializable()]
  [TypeConverter(typeof(DALSATO.DEVAPP.ObjectConverter))]
  public class AppEnum : ICloneable
  {
    private DocumentationElement    _Documentation;
    private string                 _Name;
    private AppEnumValue[]          _EnumValue;

    public AppEnum() { _Name = Editor.NextName(this); }
    /// <summary>
    /// Shallow copy: the clone shares the same EnumValue array and Documentation object with the
    /// original.
    /// </summary>
    public Object  Clone(){ return this.MemberwiseClone(); }

    /// <summary>
    /// Detailed description.
    /// </summary>
    [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    [CategoryAttribute("Enum")]
    [DescriptionAttribute("Detailed description of this enumerated type")]
    [EditorAttribute(typeof(DocumentationEdtor), typeof(UITypeEditor))]
    [BrowsableAttribute(true)]
    public DocumentationElement Documentation 
    {
      get {return _Documentation;}
      set {_Documentation = value;}
    }  

    /// <summary>
    /// List of Enumerations Type
    /// </summary>
    [XmlElement("EnumValue")]
    [CategoryAttribute("Enum")]
    [DescriptionAttribute("Description")]
    [BrowsableAttribute(false)]
    public          AppEnumValue[]   EnumValue
    {
      get {return _EnumValue;}
      set {_EnumValue = value;}
    }

    ///<summary>Name of enumeration</summary>  
    [XmlAttribute()]
    [CategoryAttribute("Enum")]
    [DescriptionAttribute("The name of this enumeration type." )]
    [BrowsableAttribute(true)]
    public string Name 
    {
      get {return _Name;}
      set {_Name = value;}
    }  

    [BrowsableAttribute(false)]
    [XmlIgnoreAttribute()]
    public          AppEnumValue[]   EnumValues
    {
      // Replaces a null array with an empty one so callers such as validate can loop without a
      // null check; it shares its backing field with EnumValue.
      get
      {
        if (_EnumValue == null)
          _EnumValue = new AppEnumValue[0];
        return _EnumValue;
      }
      set {_EnumValue = value;}
    }

    internal virtual void validate(int pass, AppGen application)
    {
      if ( pass == 1) 
      {
        // Only pass 1 does work: each entry gets its parent link and its C# name.
        for(int i=0;i<EnumValues.Length; i++)
        {
          EnumValues[i].validate(pass, this);
        }
      } 
    }
  }
}
