using System;
using System.Collections;

namespace DALSATO.APPGEN
{
	/// <summary>
	/// The names a script may use in one output language, each with its identifier there.
	/// </summary>
	public class SemanticMappingTable
	{
		public string Language;
		internal Hashtable Names = new Hashtable();

		public SemanticMappingTable(string lang)
		{
			Language = lang;
		}

		public SemanticNameMapping AddName(string name, string ident)
		{
			SemanticNameMapping m = new SemanticNameMapping();
			m.Name = name;
			m.Ident = ident;
			m.Parent = this;
			Names[name] = m;
			return m;
		}
	}
}
