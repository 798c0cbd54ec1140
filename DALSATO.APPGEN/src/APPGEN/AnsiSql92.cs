/*
 * Maps an application's fields onto an ANSI SQL 92 schema and onto C# source text, for code
 * generation. AnsiSql92NameGenerator turns arbitrary names into upper-case SQL identifiers and
 * lists the reserved words to avoid. The abstract DDLFormatter fixes the per-engine contract: a
 * column type, C# conversion expressions in both directions, and name generation. Its field-based
 * overloads unpack a field and call the abstract type-based overloads. AnsiSql92DDLFormatter fills
 * in that contract. Its names come from one static NameMapper, which every instance shares.
 */
using System;
using DALSATO.GEN;
using DALSATO.APPGEN.STD;

namespace DALSATO.APPGEN
{
	/// <summary>
	/// This class generate unique names for the ANSI SQL 92 database.
	/// </summary>
	public class AnsiSql92NameGenerator : NameGenerator
	{
		/// <summary>
		/// Builds the identifier by keeping letters and digits in upper case, keeping '#', '_' and
		/// '$', and dropping everything else. For example, "order-id" with attempt 0 gives
		/// "ORDERID".
		/// </summary>
		public string GenerateUniqueName(string name, int attempt)
		{
			string result = "";
			for(int i = 0; i < name.Length; i++)
			{
				if( Char.IsLetterOrDigit(name[i]) )
				{
					result = result + Char.ToUpper(name[i]);
				}
				else if (name[i]=='#' || name[i]=='_' || name[i]=='$')
				{
					result = result + name[i];
				}
			}

			// Drops one leading character when it is not a letter or digit, so "_abc" becomes
			// "ABC". With "_#x", only the underscore goes and the result is "#X".
			if(result.Length > 0 && !Char.IsLetterOrDigit(result[0]))
			{
				result = result.Substring(1);
			}

			// A name made only of dropped characters, such as "--", would otherwise be empty, so
			// it falls back to "AA".
			if(result.Length == 0)
			{
				result = "AA";
			}

			// A retry adds a two-digit suffix taken from 100+attempt without its first digit.
			// Attempt 3 gives "103", then "03", so the result is "ORDERID03".
			if(attempt == 0) return result;
			else return result + (100+attempt).ToString().Substring(1) ;
		}

		/// <summary>
		/// Holds SQL words the generated names must not clash with. The list is lower case, and
		/// IgnoreCase returns true to match it against the upper-case names.
		/// </summary>
		public string[] ReservedWords
		{
			get{
				// A new array is built on every get, so a caller that changes the returned array
				// does not affect later calls.
				string [] rw = 
					{"absolute", "action", "allocate", "are", "assertion", "bit", 
					 "bit_length", "both", "cascaded", "case", "cast", 
					 "catalog", "char", "char_length", "character", "character_length",
					 "coalesce", "collate", "collation", "column", "connection",
					 "constraints", "corresponding", "cross", "current_date", "current_time",
					 "current_timestamp", "current_user", "date", "day", "dec",
					 "decimal",	"deferrable", "deferred", "describe", "descriptor",
					 "diagnostics", "disconnect", "domain", "end-exec", "exception",
					 "extract", "false", "first", "float", "found",
					 "full", "get", "global", "go", "hour",
					 "immediate", "indicator", "initially", "inner",	"input", 
					 "insensitive", "int", "integer", "interval", "join",
					 "language", "last", "leading",	"left", "local",
					 "lower", "match", "minute", "module",	"month",
					 "names", "natural", "nchar", "next", "no",
					 "nullif", "numeric", "octet_length", "outer", "output",
					 "overlaps", "pad", "partial", "position", "preserve", 
					 "prior", "real", "relative", "restrict", "right",
					 "scroll", "second", "section", "session_user", "size",
					 "smallint", "space", "sql", "sqlcode", "sqlerror",
					 "sqlstate", "substring", "system_user", "then" , "time",
					 "timestamp", "timezone_hour", "timezone_minute", "trailing", "translate",
					 "translation", "trim", "true", "unknown", "upper",
					 "usage", "value", "varchar", "when", "whenever",
					 "write", "year", "zone" ,  "after",  "alias" ,
					 "async", "before",  "boolean" ,  "breadth", "call",
					 "completion", "cycle", "data" ,  "depth",	"dictionary" ,
					 "each", "elseif", "equals",  "general", "ignore",
					 "leave", "less", "limit",  "loop", "modify",
					 "new", "none", "object",  "oid", "old",
					 "operation", "operators", "others",   "parameters",   "pendant", 
					 "preorder", "private", "protected",   "recursive",   "ref",  
 					 "referencing", "resignal", "return", "returns", "routine",
					 "row",  "savepoint",  "search",    "sensitive",    "sequence",
					 "signal",  "similar",   "sqlexception",    "structure",   "test",
					 "there",   "type",    "under",   "variable",   "virtual" , 
					 "visible",   "wait",    "without" 
					};
				return rw;
			}
		}

		public bool IgnoreCase
		{
			get{
				return true;
			}
		}
	}
	
	/// <summary>
	/// This class allows to derive ConvertCSharpToDatabase, ConvertDatabaseToCSharp, Type, 
	/// and GenerateName functions for several database engines. Only a few need to be specialized,
	/// so this class will be specialized for each database engine.
	/// </summary>
	public abstract class DDLFormatter 
	{
		/// <summary>
		/// Set by the constructor. May be null, in which case the ANSI formatter's GenerateName
		/// returns names unchanged.
		/// </summary>
		protected AppGen application;
		public abstract string Type(SimpleAppField t);
		public abstract string ConvertCSharpToDatabase(AppGen.FieldType t, string value);
		public abstract string ConvertDatabaseToCSharp(AppGen.FieldType t, string enumvalue, string value);
		public abstract string GenerateName(string name, string ns);
		public abstract string GenerateName(string name);
		public DDLFormatter(AppGen app)
		{
			application = app;
		}

		public string ConvertCSharpToDatabase(SimpleAppField t, string value)
		{
			return ConvertCSharpToDatabase(t.Type, value);
		}

		/// <summary>
		/// Only enum fields pass their EnumType. Every other field passes null, since the enum type
		/// name is needed only to emit the Enum.Parse cast.
		/// </summary>
		public string ConvertDatabaseToCSharp(SimpleAppField t, string value)
		{
			if(t is EnumAppField)
			{
				return ConvertDatabaseToCSharp( 
					t.Type, 
					((EnumAppField)t).EnumType, 
					value);
			}
			else
			{
				return ConvertDatabaseToCSharp(t.Type, null, value);
			}

		}

		/// <summary>
		/// Returns C# source text for the null value to emit, not a runtime value. Engines can
		/// override it to emit something other than DBNull.Value.
		/// </summary>
		public virtual string NullValue(AppGen.FieldType t)
		{
			return "DBNull.Value";
		}

		public virtual string NullValue(AppField t)
		{
			return "DBNull.Value";
		}

		/// <summary>
		/// By default it keeps the enum value expression as given. The type name is ignored unless
		/// an engine overrides this.
		/// </summary>
		internal virtual string OverrideEnumType(AppField t, string TypeEnum, string ValueEnum)
		{
			return ValueEnum;
		}

		public void Done()
		{
		}
	}


	/// <summary>
	/// This is the ANSI SQL 92 virtual database with 
	/// the following specifications:
	/// 	- Table name are unique in the database and do not collide with table name prefix
	/// 	- Column names are unique in a table
	/// 	- Primary key is a single native field that has autoincrement property
	/// 	- This database supports the native Boolean type
	/// </summary>
	public class AnsiSql92DDLFormatter : DDLFormatter
	{
		public AnsiSql92DDLFormatter(AppGen app): base(app)
		{
		}

		/// <summary>
		/// Returns the SQL column type text for a field. It casts to TextAppField for strings and
		/// to NumericAppField for decimals, so those field types must be those subclasses.
		/// </summary>
		public override string Type(SimpleAppField t)
		{
			string result = "";

			switch(t.Type)
			{
				case AppGen.FieldType.String: 
					TextAppField tal = (TextAppField)t;
					// Equal, nonzero minimum and maximum lengths mean a fixed width: 10 and 10
					// give CHAR(10). Maximum 40 gives VARCHAR(40). Maximum 0 means no limit was
					// set and gives VARCHAR(1024).
					if(tal.MaximumLength == tal.MinimumLength && tal.MaximumLength != 0)
					{
						result = "CHAR("+ tal.MaximumLength  +")";
					}
					else
					{
						result = "VARCHAR("+ (tal.MaximumLength == 0 ? 1024 : tal.MaximumLength) +")";
					}
					break;

				case AppGen.FieldType.Integer: result = "INT"; break;

				case AppGen.FieldType.Decimal: 
					NumericAppField nap = (NumericAppField) t;
					// If either precision or scale is set, both are written. Precision 12 and
					// scale 2 give "DECIMAL( 12,2)". Both zero give a bare DECIMAL.
					if(nap.Scale != 0 || nap.Precision != 0)
					{
						result = "DECIMAL( "+nap.Precision+","+nap.Scale+")";
					}
					else
					{
						result = "DECIMAL";
					}
					break;

				case AppGen.FieldType.Float: result = "FLOAT"; break;

				case AppGen.FieldType.Currency: result = "DECIMAL(10,4)"; break;

				case AppGen.FieldType.Percentage: result = "DECIMAL(10,2)"; break;

				case AppGen.FieldType.Boolean: result = "BOOLEAN"; break;

				case AppGen.FieldType.Date: result = "DATETIME"; break;

				case AppGen.FieldType.Time: result = "DATETIME"; break;

				// Durations are stored as text. The conversion methods below parse and format them
				// through TimeSpan.
				case AppGen.FieldType.Duration: result = "VARCHAR(30)"; break;

				case AppGen.FieldType.Lookup: result = "INT"; break;

				case AppGen.FieldType.Enum: 
					// An Enum field type must be an EnumAppField, because ConvertDatabaseToCSharp
					// needs its EnumType. Enum values are stored as their names in VARCHAR(64).
					if(!(t is EnumAppField)) throw new GeneratorException("Enum field must be of the correct type");
					result = "VARCHAR(64)";
					break;

					
				case AppGen.FieldType.Binary: result = "BINARY"; break;

				default:
					throw new GeneratorException("Unhandled type '"+t+"' (as1)");
			}
			return result;
		}

		/// <summary>
		/// Produces C# expression text that wraps the given value expression, not a converted
		/// value. Integer with "row[0]" gives "System.Convert.ToInt32(row[0])". Any FieldType not
		/// listed throws GeneratorException.
		/// </summary>
		public override string ConvertCSharpToDatabase(AppGen.FieldType t, string value)
		{
			string result = "";
			switch(t)
			{
				case AppGen.FieldType.String: result = "System.Convert.ToString(" + value + ")"; break;

				case AppGen.FieldType.Integer: result = "System.Convert.ToInt32(" + value + ")"; break;

				case AppGen.FieldType.Decimal: result = "System.Convert.ToDecimal(" + value + ")"; break;

				case AppGen.FieldType.Float: result = "System.Convert.ToDouble(" + value + ")"; break;

				case AppGen.FieldType.Currency: result = "System.Convert.ToDecimal(" + value + ")"; break;

				case AppGen.FieldType.Percentage: result = "System.Convert.ToDecimal(" + value + ")"; break;

				case AppGen.FieldType.Boolean: result = "System.Convert.ToBoolean(" + value + ")"; break;

				case AppGen.FieldType.Date: result = "System.Convert.ToDateTime(" + value + ")"; break;

				case AppGen.FieldType.Time: result = "System.Convert.ToDateTime(" + value + ")"; break;

				// Parses the value as a TimeSpan and writes it back with ToString. This keeps the
				// text in the VARCHAR(30) Duration column in TimeSpan format.
				case AppGen.FieldType.Duration: result = "System.TimeSpan.Parse(Convert.ToString(" + value + ")).ToString()"; break;

				case AppGen.FieldType.Lookup: result = "System.Convert.ToInt32(" + value + ")"; break;

				case AppGen.FieldType.Enum: result = "System.Convert.ToString(" + value + ")"; break;
			
				case AppGen.FieldType.Binary: result = "(byte[])" + value; break;
				
				default:
					throw new GeneratorException("Unhandled type '"+t+"' (as2)");
			}
			return result;
		}

		/// <summary>
		/// Is the reverse of ConvertCSharpToDatabase: it emits C# text that turns a database value
		/// into the field's C# type. Only the Enum case uses enumtype.
		/// </summary>
		public override string ConvertDatabaseToCSharp(AppGen.FieldType t, string enumtype, string value)
		{
			string result = "";
			switch(t)
			{
				case AppGen.FieldType.String: result = "System.Convert.ToString(" + value + ")"; break;

				case AppGen.FieldType.Integer: result = "System.Convert.ToInt32(" + value + ")"; break;

				case AppGen.FieldType.Decimal: result = "System.Convert.ToDecimal(" + value + ")"; break;

				case AppGen.FieldType.Float: result = "System.Convert.ToDouble(" + value + ")"; break;

				case AppGen.FieldType.Currency: result = "System.Convert.ToDecimal(" + value + ")"; break;

				case AppGen.FieldType.Percentage: result = "System.Convert.ToDecimal(" + value + ")"; break;

				case AppGen.FieldType.Boolean: result = "System.Convert.ToBoolean(" + value + ")"; break;

				case AppGen.FieldType.Date: result = "System.Convert.ToDateTime(" + value + ")"; break;

				case AppGen.FieldType.Time: result = "System.Convert.ToDateTime(" + value + ")"; break;

				case AppGen.FieldType.Duration: result = "System.TimeSpan.Parse(Convert.ToString(" + value + "))"; break;

				case AppGen.FieldType.Lookup: result = "System.Convert.ToInt32(" + value + ")"; break;

				// Emits a cast around Enum.Parse on the stored name, using enumtype as both the
				// cast and typeof argument. If enumtype is null, the generated text will not
				// compile.
				case AppGen.FieldType.Enum: result = "(" + enumtype +
						")System.Enum.Parse(typeof(" + enumtype + "), Convert.ToString(" + value + ")) ;"; break;
			
				case AppGen.FieldType.Binary: result = "(byte[])" + value;  break;
				
				default:
					throw new GeneratorException("Unhandled type '"+t+"' (as3)");
			}
			return result;
		}

		public override string GenerateName(string name)
		{
			return GenerateName(name, null);
		}
		/// <summary>
		/// If a namespace is given, it is appended to the mapping key after "//" and the qualified
		/// flag is passed as true. Without an application name, the name is returned unchanged.
		/// </summary>
		public override string GenerateName(string name, string ns)
		{
			if(application == null || application.Name == null) return name;
			// The mapper is opened on the first call and reused afterwards. Its store name and key
			// come from the upper-cased application name, for example "SALES_SQL92" and
			// "SQL92:SALES".
			if(nm == null) nm = NameMapper.Open(new SqlServerNameGenerator(), application.Name.ToUpper()+"_SQL92");
			string attrib = "SQL92:" + application.Name.ToUpper();
			bool qns = false;
			if( ns != null )
			{
				attrib = attrib + "//" + ns;
				qns = true;
			}
			return nm.GenerateName(name, attrib, false, qns);
		}

		/// <summary>
		/// Static, so the mapper opened on the first call serves every AnsiSql92DDLFormatter
		/// instance afterwards.
		/// </summary>
		static private NameMapper nm = null;
	}
}
