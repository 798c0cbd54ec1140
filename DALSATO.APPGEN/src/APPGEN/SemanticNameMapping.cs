/*
 * Holds one mapped name with its expression forms, linked tables, field and type text, and derives
 * a base type and read-only status.
 */
using System;
using scon = System.Console;
using DALSATO.APPGEN.STD;

namespace DALSATO.APPGEN
{
	public class SemanticNameMapping
	{
		public string Ident, Name, RValue, LValue, LValueNull;
		public SemanticMappingTable NextType;
		internal SemanticMappingTable Parent;
		public AppField Field;
		public bool Assigned;
		public int Depth;
		public MapType NameType;
		public string Typename;
		public bool IsArray;

		/// <summary>
		/// Cuts the type text at the first "[" or, when there is none, at the first "(": "Int32[]"
		/// gives "Int32", "Foo(Of T)" gives "Foo".
		/// </summary>
		public string BaseTypename => ( Typename.IndexOf("[") == -1 &&
										Typename.IndexOf("(") == -1 )? Typename: 
										( (Typename.IndexOf("[") != -1)?
										Typename.Substring(0,Typename.IndexOf("[")):
										Typename.Substring(0,Typename.IndexOf("(")) );

		/// <summary>
		/// Read-only when both assignment forms are null.
		/// </summary>
		public bool IsReadOnly => (LValue == null && LValueNull == null);
		
	} // class SemanticNameMapping
	
}
