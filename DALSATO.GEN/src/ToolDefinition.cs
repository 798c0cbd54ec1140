using System;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace DALSATO.GEN {
	//
	//
	// ToolDefinition
	//
	//		Represents a tool object. This class provides XML serialization using C# attributes.
	//
	//
	public class ToolDefinition {
		/// <summary>
		/// Template is the default when the Type attribute is absent from the XML.
		/// </summary>
		public enum ToolType {
			Template,
			Execute
		}
		[XmlAttribute("Name")]
		public string Name;
		[XmlAttribute("Filename")]
		public string Filename;
		[XmlAttribute("InitialDirectory")]
		public string InitialDirectory;
		[XmlAttribute("Confirm")]
		public string Confirm;
		[XmlAttribute("Type")]
		public ToolType Type = ToolType.Template;
	}
}
