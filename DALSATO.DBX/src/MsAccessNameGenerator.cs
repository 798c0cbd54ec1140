/*
 * Converts a free-form name into an upper-case identifier for an Access database and supplies the
 * words such names are checked against. GenerateUniqueName reads the name one character at a time.
 * Letters and digits are upper-cased, whitespace is dropped and starts a new word, and any other
 * character becomes an underscore. A lower-to-upper case change inside a word also inserts an
 * underscore. A non-zero attempt number is appended to the result, and ReservedWords and
 * IgnoreCase describe how clashes with Access keywords are judged.
 */
using System;

namespace DALSATO.DBX
{



	class MsAccessNameGenerator: DALSATO.APPGEN.NameGenerator
	{
		/// <summary>
		/// Worked cases: "orderId" gives "ORDER_ID", "a-b" gives "A_B" and "Customer Name" gives
		/// "CUSTOMERNAME". An empty name yields an empty string, or just the attempt digits when
		/// attempt is non-zero.
		/// </summary>
		public string GenerateUniqueName(string name, int attempt)
		{
			string ret="" ;
			// Set at the start, after whitespace, and at a lower-to-upper case change. The next
			// letter or digit then clears it, so it affects only the first character of a word.
			bool Upper=true ;
			for (int i=0;i<name.Length;i++)
			{
				if (Char.IsLetterOrDigit(name[i]))
				{
					if (Char.IsUpper(name[i])) 
					{
						// Only an upper-case letter that directly follows a lower-case one starts
						// a new word, so "ID" stays as one run and "orderId" splits before the
						// "I".
						if (i>0) 
							if (Char.IsLower(name[i-1])) Upper=true ;
					}

					if (Upper) 
					{
						Upper=false ;
						// An underscore goes in only when the previous character was a letter or
						// digit, which is the camel-case split. After whitespace or at the start
						// nothing is inserted, because whitespace was dropped.
						if  ((i==0) || (!(Char.IsLetterOrDigit(name[i-1]))))
							ret+=Char.ToUpper(name[i]) ;
						else
							ret+="_"+Char.ToUpper(name[i]) ;
					}
					else ret+=Char.ToUpper(name[i]) ;
				}
				else if (Char.IsWhiteSpace(name[i]))
					Upper=true ;
				else ret+="_" ;
			}

			// Attempt 0 returns the bare name. Any other value is appended as plain digits, so
			// "ORDER_ID" with attempt 2 becomes "ORDER_ID2".
			if (attempt==0) return ret ;
			return ret+attempt.ToString() ;
		}

		/// <summary>
		/// A new array is built on every read. Entries mix upper and mixed case, and some words
		/// appear in both forms.
		/// </summary>
		public string [] ReservedWords
		{
			get 
			{
				// sources:
				//		from access usage
				//		access 97 jet engine 
				//		SQL data dictionnary
				//		uce
				return new string []
					   {"ADD",
					   "ALL",
					   "Alphanumeric",
					   "ALTER",
					   "AND",
					   "ANY",
					   "Application",
					   "AS",
					   "ASC",
					   "Assistant",
					   "AUTOINCREMENT",
					   "Avg",
					   
					   "BETWEEN",
					   "BINARY",
					   "BIT",
					   "BOOLEAN",
					   "BY",
					   "BYTE",
					   
					   "CHAR",
					   "CHARACTER",
					   "COLUMN",
					   "CompactDatabase",
					   "CONSTRAINT",
					   "Container",
					   "Count",
					   "COUNTER",
					   "CREATE",
					   "CreateDatabase",
					   "CreateField",
					   "CreateGroup",
					   "CreateIndex",
					   "CreateObject",
					   "CreateProperty",
					   "CreateRelation",
					   "CreateTableDef",
					   "CreateUser",
					   "CreateWorkspace",
					   "CURRENCY",
					   "CurrentUser",
		            
					   "DATABASE",
					   "DATE",
					   "DATETIME",
					   "DELETE",
					   "DESC",
					   "Description",
					   "DISALLOW",
					   "DISTINCT",
					   "DISTINCTROW",
					   "Document",
					   "DOUBLE",
					   "DROP",
					   
					   "Echo",
					   "Else",
					   "End",
					   "Eqv",
					   "Error",
					   "EXISTS",
					   "Exit",
					   
					   "FALSE",
					   "Field",
					   "Fields",
					   "FillCache",
					   "FLOAT",
					   "FLOAT4",
					   "FLOAT8",
					   "FOREIGN",
					   "Form",
					   "Forms",
					   "FROM",
					   "Full",
					   "FUNCTION",
					   
					   "GENERAL",
					   "GetObject",
					   "GetOption",
					   "GotoPage",
					   "GROUP",
					   "GROUP BY",
					   "GUID",
					   
					   "HAVING",
					   
					   "Idle",
					   "IEEEDOUBLE",
					   "IEEESINGLE",
					   "If",
					   "IGNORE",
					   "Imp",
					   "IN",
					   "In",
					   "INDEX",
					   "Index",
					   "Indexes",
					   "INNER",
					   "INSERT",
					   "InsertText",
					   "INT",
					   "INTEGER",
					   "INTEGER1",
					   "INTEGER2",
					   "INTEGER4",
					   "INTO",
					   "IS",
					   "Is",
					   
					   "JOIN",
					   
					   "KEY",
					   
					   "LastModified",
					   "LEFT",
					   "Level",
					   "Like",
					   "LOGICAL",
					   "LOGICAL1",
					   "LONG",
					   "LONGBINARY",
					   "LONGTEXT",
					   
					   "Macro",
					   "Match",
					   "Max",
					   "Min",
					   "Mod",
					   "MEMO",
					   "Module",
					   "MONEY",
					   "Move",
					   
					   "NAME",
					   "NewPassword",
					   "NO",
					   "Not",
					   "NULL",
					   "NUMBER",
					   "NUMERIC",
					   
					   "Object",
					   "OLEOBJECT",
					   "OFF",
					   "ON",
					   "OpenRecordset",
					   "OPTION",
					   "OR",
					   "Or",
					   "ORDER",
					   "Outer",
					   "OWNERACCESS",
					   
					   "Parameter",
					   "PARAMETERS",
					   "Partial",
					   "PERCENT",
					   "PIVOT",
					   "PRIMARY",
					   "PROCEDURE",
					   "Property",
					   
					   "Queries",
					   "Query",
					   "Quit",
					   
					   "REAL",
					   "Recalc",
					   "Recordset",
					   "REFERENCES",
					   "Refresh",
					   "RefreshLink",
					   "RegisterDatabase",
					   "Relation",
					   "Repaint",
					   "RepairDatabase",
					   "Report",
					   "Reports",
					   "Requery",
					   "RIGHT",
					   
					   "SCREEN",
					   "SECTION",
					   "SELECT",
					   "SET",
					   "SetFocus",
					   "SetOption",
					   "SHORT",
					   "SINGLE",
					   "SMALLINT",
					   "SOME",
					   "SQL",
					   "StDev",
					   "StDevP",
					   "STRING",
					   "Sum",
					   
					   "TABLE",
					   "TableDef",
					   "TableDefs",
					   "TableID",
					   "TEXT",
					   "TIME",
					   "TIMESTAMP",
					   "TOP",
					   "TRANSFORM",
					   "TRUE",
					   "Type",
					   
					   "UNION",
					   "UNIQUE",
					   "UPDATE",
					   
					   "VALUE",
					   "VALUES",
					   "Var",
					   "VarP",
					   "VARBINARY",
					   "VARCHAR",
					   
					   "WHERE",
					   "WITH",
					   "Workspace",
					   
					   "Xor",
					   
					   "Year",
					   "YES",
					   "YESNO"} ;
			}
		}

		/// <summary>
		/// Always true, so entries are meant to be compared without regard to case.
		/// </summary>
		public bool IgnoreCase {get{return true;}}


	}
}
