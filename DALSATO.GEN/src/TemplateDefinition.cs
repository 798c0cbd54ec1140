using System;
using System.Xml;
using System.Xml.Serialization;

namespace DALSATO.GEN
{
	[XmlRootAttribute("DalsatoTemplate", Namespace="", IsNullable=false)]	
	public class TemplateDefinition
	{
		public const string TemplateDefinitionName = "DalsatoTemplate";

		/// <summary>
		/// Filename is set after loading, because the XML does not carry it.
		/// </summary>
		[XmlIgnore]
		public string Filename;	// Filename of .atc file		

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name;

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Description;

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Execute;

		/// <summary>
		/// The element is bound to the backing field, so an empty element still gets the default
		/// from the HelpFile property.
		/// </summary>
		[XmlElement("HelpFile", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string _HelpFile;

		[XmlIgnore]
		public string HelpFile
		{
			get
			{
				// When no help file is given it defaults to the UID in the "D" format followed by
				// ".html", for example "0f8fad5b-d9cb-469f-a165-70867728950e.html".
				if( _HelpFile == null || _HelpFile == "" )	
					return UID_string + ".html";
				else
					return _HelpFile;
			}
			set
			{
				_HelpFile = value;
			}
		}

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Version;

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TemplateDefinitionOutput Output;

		[XmlElement("UserVariable", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TemplateDefinitionUserVariable [] _UserVariable;

		[XmlIgnore]
		public TemplateDefinitionUserVariable [] UserVariables
		{
			get
			{
				// A missing UserVariable element is turned into an empty array the first time the
				// property is read, so callers never see null.
				if( _UserVariable == null )
					_UserVariable = new TemplateDefinitionUserVariable[0];
				return _UserVariable;
			}
			set
			{
				_UserVariable = value;
			}
		}

		[XmlElement("Attribute", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TemplateAttribute [] _Attribute;

		[XmlIgnore]
		public TemplateAttribute [] Attributes
		{
			get
			{
				// Attributes follows the same rule, becoming an empty array instead of null.
				if( _Attribute == null )
					_Attribute = new TemplateAttribute[0];
				return _Attribute;
			}
			set
			{
				_Attribute = value;
			}
		}

		[XmlAttribute()]
		public bool VarUserCommand = false;

		[XmlAttribute()]
		public bool VarLineNumber = true;

		[XmlAttribute()]
		public bool VarOutputDirectory = false;

		[XmlAttribute()]
		public bool ProhibitGenerate = false;

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TemplateDefinitionCompiler Compiler;

		/// <summary>
		/// When the XML has no Type attribute, the XML value set in the constructor is kept.
		/// </summary>
		[XmlAttribute()]
		public GeneratorType Type;

		[XmlIgnore]
		public string Type_string
		{
			get
			{
				return Type.ToString();
			}
		}

		/// <summary>
		/// For a custom templates compiled externally, custom_assembly is the name of the .DLL with the code for the custom_type class (see below)
		/// </summary>
		[XmlAttribute()]
		public string CustomAssembly;

		/// <summary>
		/// For a custom templates compiled externally, custom_type is the qualified name of the class containing the Generate() method
		/// </summary>
		[XmlAttribute()]
		public string CustomType;

		/// <summary>
		/// When the attribute is absent this stays Guid.Empty, which then also decides the default
		/// HelpFile name.
		/// </summary>
		[XmlAttribute()]
		public Guid UID;

		// Other elements that are to do with Generate()

		/// <summary>
		/// Filename of the source file Template.agt, relative to the .ATC file with the definition
		/// </summary>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string TemplateSourceFilename;

		/// <summary>
		/// Qualified name of the class containing the Generate() method 
		/// </summary>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string TypeName;

		[XmlIgnore]
		public string UID_string
		{
			get
			{
				return UID.ToString();
			}
		}

		public TemplateDefinition()
		{
			Type = GeneratorType.XML;
		}

		/// <summary>
		/// Returns the first variable whose name matches exactly, with case taken into account, or
		/// null if there is none.
		/// </summary>
		public TemplateDefinitionUserVariable GetUserVariable(String name)
		{
			for( int i = 0; i < UserVariables.Length; i++ )
				if( UserVariables[i].Name == name )
					return UserVariables[i];

			return null;
		}
	}

	public class TemplateDefinitionUserVariable : MarshalByRefObject
	{
		public enum VariableType
		{
			Text, 
			YesNo,
			List,
			FileIn,
			FileOut,
			PASSWORD,
			MULTI_LINE,
			TEXT = Text,
			CHECKBOX = YesNo,
			COMBOBOX = List,
			INPUTFILE = FileIn,
			OUTPUTFILE = FileOut
		};

		[XmlElement("ListItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TemplateDefinitionUserVariableListItem [] ListItem;

		[XmlAttribute()]
		public string Name;

		[XmlAttribute()]
		public string Prompt;

		[XmlAttribute()]
		public string HelpText;

		/// <summary>
		/// This is 0 when the attribute is absent.
		/// </summary>
		[XmlAttribute()]
		public int Length;

		[XmlAttribute()]
		public VariableType Type;

		[XmlIgnore]
		public string Type_string
		{
			get
			{
				return Type.ToString();
			}
		}

		[XmlAttribute()]
		public string FileMask;

		[XmlAttribute()]
		public string Default;
	}

	/// <summary>
	/// A name and value pair stored in the definition; the compiler keeps every template variable
	/// here.
	/// </summary>
	public class TemplateAttribute : MarshalByRefObject
	{
		[XmlAttribute()]
		public string Name;

		[XmlAttribute()]
		public string Value;
	}

	/// <summary>
	/// The kinds of template. Template and Custom are the compiler's names for NONE and CUSTOM.
	/// </summary>
	public enum GeneratorType
	{
		SCHEMA,
		CSV,
		CUSTOM,
		XML,
		NONE,
		Template = NONE,
		Custom = CUSTOM
	}

	public class TemplateDefinitionUserVariableListItem : MarshalByRefObject
	{
		[XmlAttribute()]
		public string Value;
	}


	public class TemplateDefinitionCompilerSyntax : MarshalByRefObject
	{
		[XmlAttribute()]
		public string SubBegin;

		[XmlAttribute()]
		public string SubEnd;

		[XmlAttribute()]
		public string CmdBegin;

		[XmlAttribute()]
		public string CmdEnd;
	}

	public class TemplateDefinitionCompiler : MarshalByRefObject
	{
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TemplateDefinitionCompilerSyntax Syntax;

		[XmlAttribute()]
		public string Language;
	}

	public class TemplateDefinitionOutput : MarshalByRefObject
	{
		[XmlAttribute()]
		public string Language;

		[XmlAttribute()]
		public string FileName;

		[XmlAttribute()]
		public string FileMask;

		public TemplateDefinitionOutput()
		{

		}
	}

}
