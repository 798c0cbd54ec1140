/*
 * Holds one documentation string, serialized as the text content of its XML element.
 */
using System;
using System.Xml.Serialization;

namespace DALSATO.APPGEN.STD
{
	[Serializable()]
  [System.ComponentModel.TypeConverter(typeof(DALSATO.DEVAPP.ObjectConverter))]
  public class DocumentationElement
  {
    private string _Value;

    [XmlTextAttribute()]
    public string Value
    {
      get { return _Value; }
      set { _Value = value; }
    }
   
 }
}
