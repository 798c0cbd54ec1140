/*
 * Defines the field kinds of a class in the XML model, and the base of its scripts. The XmlInclude
 * list lets XmlSerializer read and write each listed derived kind through an AppField[] array,
 * marked by xsi:type. Validation runs in passes: pass 1 gives every field its Parent. In pass 2 a
 * reference field checks that its ClassName names a class of the application, which needs pass 1
 * done on all classes first.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using DALSATO.DEVAPP;

namespace DALSATO.APPGEN.STD
{
  ///<summary>A field of a class; its kind is written as xsi:type on the Field element</summary>
  [Serializable]
  [XmlInclude(typeof(SimpleAppField)), XmlInclude(typeof(TextAppField)), XmlInclude(typeof(NumericAppField))]
  [XmlInclude(typeof(EnumAppField)), XmlInclude(typeof(ReferenceAppField))]
  public abstract class AppField
  {
    private string    _Name;
    private AppClass  _Parent;

    public AppField() { _Name = Editor.NextName(this); }

    [XmlAttribute]
    [CategoryAttribute("Field")]
    [DescriptionAttribute("The name of this field.")]
    public string Name 
    {
      get {return _Name;}
      set {_Name = value;}
    }

    ///<summary>The class holding this field, set by validation pass 1</summary>
    [XmlIgnore]
    [BrowsableAttribute(false)]
    public AppClass Parent 
    {
      // This property is read-only and XmlIgnore'd: only validate sets it, so it is null until
      // pass 1 has run.
      get {return _Parent;}
    }

    internal virtual void validate(int pass, AppClass p)
    {
      if (pass == 1)
        _Parent = p;
    }
  }

  ///<summary>A field holding one value of a FieldType</summary>
  [Serializable]
  public class SimpleAppField : AppField
  {
    protected AppGen.FieldType _Type;

    [Editor(typeof(DataTypeChooser), typeof(System.Drawing.Design.UITypeEditor))]
    [Browsable(true), Category("Field"), Description("Indicates the type of the field"), XmlAttribute]
    public virtual AppGen.FieldType Type 
    {
      get {return _Type;}
      set {_Type = value;}
    }
  }

  ///<summary>A String field with its length limits (0: none)</summary>
  [Serializable]
  public class TextAppField : SimpleAppField
  {
    private int _MinimumLength;
    private int _MaximumLength;

    /// <summary>
    /// A new text field starts as String; Type keeps its inherited setter.
    /// </summary>
    public TextAppField() { _Type = AppGen.FieldType.String; }

    [XmlAttribute, Category("Field"), Description("The minimum length of the text")]
    public int MinimumLength 
    {
      get {return _MinimumLength;}
      set {_MinimumLength = value;}
    }

    [XmlAttribute, Category("Field"), Description("The maximum length of the text (0: no limit)")]
    public int MaximumLength 
    {
      get {return _MaximumLength;}
      set {_MaximumLength = value;}
    }
  }

  ///<summary>A numeric field with its precision and scale</summary>
  [Serializable]
  public class NumericAppField : SimpleAppField
  {
    private int _Precision;
    private int _Scale;

    /// <summary>
    /// A new numeric field starts as Decimal, with Precision and Scale at 0.
    /// </summary>
    public NumericAppField() { _Type = AppGen.FieldType.Decimal; }

    /// <summary>
    /// Overridden only to attach a different type chooser; the value is kept in the same _Type
    /// field.
    /// </summary>
    [Editor(typeof(NumericTypeChooser), typeof(System.Drawing.Design.UITypeEditor))]
    [Browsable(true), Category("Field"), Description("Indicates the type of the field"), XmlAttribute]
    public override AppGen.FieldType Type 
    {
      get {return _Type;}
      set {_Type = value;}
    }

    [XmlAttribute, Category("Field"), Description("The number of digits")]
    public int Precision 
    {
      get {return _Precision;}
      set {_Precision = value;}
    }

    [XmlAttribute, Category("Field"), Description("The number of digits after the decimal point")]
    public int Scale 
    {
      get {return _Scale;}
      set {_Scale = value;}
    }
  }

  ///<summary>A field referring to objects of another class</summary>
  [Serializable]
  public class ReferenceAppField : AppField
  {
    private string _ClassName;

    [Editor(typeof(ClassChooser), typeof(System.Drawing.Design.UITypeEditor))]
    [XmlAttribute, Category("Field"), Description("The class this field refers to")]
    public string ClassName 
    {
      get {return _ClassName;}
      set {_ClassName = value;}
    }

    internal override void validate(int pass, AppClass p)
    {
      // The base call sets Parent in pass 1, which pass 2 then reads.
      base.validate(pass, p);
      if (pass == 2)
      {
        // The name match is exact and case-sensitive. For example, take field Owner in class Order
        // with ClassName Customer and no class named Customer. This throws "Could not find class
        // 'Customer' for field 'Owner' in 'Order'".
        foreach (AppClass c in Parent._application.Class)
        {
          if (c.Name == ClassName)
            return;
        }
        throw new ApplicationException("Could not find class '" + ClassName + "' for field '" + Name + "' in '" + Parent.Name + "'");
      }
    }
  }

  ///<summary>A script of the application, kept as the element's text</summary>
  [Serializable]
  public abstract class ScriptElement
  {
    private string _Value;

    /// <summary>
    /// The script is the element's text content, not an attribute or a child element.
    /// </summary>
    [XmlText]
    [Editor(typeof(TextEdtor), typeof(System.Drawing.Design.UITypeEditor))]
    public string Value 
    {
      get {return _Value;}
      set {_Value = value;}
    }

    ///<summary>The script translated into the language lang</summary>
    public abstract string Script(string lang, string ns);

    /// <summary>
    /// Accepts any script; kinds that need a check override it.
    /// </summary>
    internal virtual void validate(int pass)
    {
    }
  }
}
