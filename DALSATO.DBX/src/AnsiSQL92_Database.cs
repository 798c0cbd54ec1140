/*
 * Describes ANSI SQL 92 to a code generator, turning application field types into SQL column types
 * and into C# source text for reading and writing values. The class exposes two driver mappings,
 * OLE DB and ODBC. Each mapping gives the parameter syntax, the ADO.NET namespace, the type-enum
 * member for each field type, and conversion expressions that wrap a caller-supplied expression
 * string. AnsiSql92NameGenerator cleans raw names into upper-case identifiers and lists reserved
 * words. The name generator and name mapper are static, so every instance of the database class
 * shares them, while the driver array belongs to each instance.
 */
using System;
using DALSATO.APPGEN;
using DALSATO.APPGEN.STD;
using DALSATO.GEN;

namespace DALSATO.DBX
{
	/// <summary>
	/// Library for symbolic interpretation of a specific database (AnsiSql92)
	/// </summary>
	public class AnsiSQL92_Database : Database
	{
		//
		//  "definitions" of database
		//
	
		public override string Name
		{
			get
			{
				return "ANSI SQL 92";
			}
		}
		
		public override string ShortName
		{
			get
			{
				return "AnsiSql92";
			}
		}
		
		public override string DatabaseCreateUID
		{
			get
			{
				return "c10bc2be-0000-0703-0001-4147454e5953";
			}
		}

		public override string DatabaseTemplateUID
		{
			get
			{
				return "c10bc2be-0000-0703-0002-4147454e5953";
			}
		}

		public override bool StoredProcedures
		{
			get
			{
				return false;  // ANSI SQL 92
			}
		}
		
		/// <summary>
		/// Upper-cases the name with the current culture's rules, e.g. "orderId" becomes "ORDERID";
		/// a null s throws NullReferenceException.
		/// </summary>
		public override string DbParam(string s)
		{
			// SQL 92 is case insensitive
			return s.ToUpper();
		}

		public override DriverMapping[] Drivers
		{
			get
			{
				// The array is built on the first read and the same instance is returned
				// afterwards, so both mappings live as long as this database object.
				if(_Drivers== null)
				{
					_Drivers = new DriverMapping[] 
						{
							new AnsiSQL92_OleDb(),
							new AnsiSQL92_Odbc()
						};
				}
				return _Drivers;
			}
		}
		
		/// <summary>
		/// Returns the column type text for a CREATE statement. String and Decimal fields are cast
		/// to their concrete field classes, so a field of another class with those types throws
		/// InvalidCastException.
		/// </summary>
		public override string Type(SimpleAppField t)
		{		
			string typecreate = "";
			switch(t.Type)
			{
				case AppGen.FieldType.String:
				{
					TextAppField tf =(TextAppField) t;
					// Equal non-zero minimum and maximum lengths give a fixed-width column, e.g.
					// min=max=10 gives "CHAR(10)"; min=max=0 falls through to the VARCHAR branch.
					if(tf.MaximumLength == tf.MinimumLength && tf.MaximumLength != 0)
					{
						typecreate =  "CHAR(" +tf.MaximumLength + ")";
					}
					else
					{
						// A maximum length of 0 is treated as unbounded and becomes VARCHAR(1024);
						// max 50 with min 0 gives "VARCHAR(50)".
						typecreate =  "VARCHAR(" + ((tf.MaximumLength == 0) ? 1024 : tf.MaximumLength) + ")";
					}
				}
					break;
				
				case AppGen.FieldType.Integer:
					typecreate =  "INT";
					break;

				case AppGen.FieldType.Decimal:
				{
					NumericAppField  nf = (NumericAppField) t;				
					// Either value being non-zero emits both numbers, e.g. precision 5 and scale 0
					// gives "DECIMAL( 5,0)", with a space after the parenthesis; both zero gives a
					// bare DECIMAL.
					if(nf.Scale != 0 || nf.Precision != 0)
						typecreate =  "DECIMAL( "  +nf.Precision+ "," + nf.Scale + ")";
					else typecreate =  "DECIMAL";
				}
					break;

				case AppGen.FieldType.Float:
					typecreate =  "FLOAT";
					break;
		
				case AppGen.FieldType.Currency:
					typecreate =  "DECIMAL(10,4)";
					break;

				case AppGen.FieldType.Percentage:
					typecreate =  "DECIMAL(10,2)";
					break;

				case AppGen.FieldType.Boolean :
					typecreate =  "BOOLEAN";
					break;

				// Date and Time share DATETIME, so the column type does not tell the two field
				// kinds apart.
				case AppGen.FieldType.Date :
					typecreate =  "DATETIME";
					break;

				case AppGen.FieldType.Time :
					typecreate =  "DATETIME";
					break;

				// Duration is stored as text; the driver mappings write and read it through
				// TimeSpan string conversion, which this width must hold.
				case AppGen.FieldType.Duration:
					typecreate =  "VARCHAR(30)";
					break;

				case AppGen.FieldType.Lookup:
					typecreate =  "INT";
					break;
				
				case AppGen.FieldType.Enum :
					// Unlike the String and Decimal branches, Enum checks the field class first
					// and reports a mismatch as a GeneratorException rather than a cast failure.
					if(!(t is EnumAppField)) throw new GeneratorException("Enum field must be of the correct type");
					typecreate =  "VARCHAR(64)";                                       
					break;

				case AppGen.FieldType.Binary :
					typecreate =  "BINARY";                                       
					break;

				// Any field type not listed stops generation, with the tag "as1" in the message.
				default:
					throw new GeneratorException("Unhandled type '" + t + "' (as1)");
			}
			return typecreate;
		}

		/// <summary>
		/// Static, so one generator is created lazily on the first read of ng and shared by every
		/// AnsiSQL92_Database instance.
		/// </summary>
		private static NameGenerator _ng = null;

		protected override NameGenerator ng
		{
			get
			{
				if(_ng == null)
					_ng = new AnsiSql92NameGenerator();

				return _ng;
			}
		}

		/// <summary>
		/// Static and initially null: the getter returns null until some instance sets it, and a
		/// set through any instance replaces it for all of them.
		/// </summary>
		private static NameMapper _nm = null;

		protected override NameMapper nm
		{
			get
			{
				return _nm;
			}
			set
			{
				_nm = value;
			}
		}

		private DriverMapping[] _Drivers = null;
	}

	/// <summary>
	/// Shared OLE DB syntax; concrete subclasses per database add ConnectString and may override
	/// single type mappings.
	/// </summary>
	public abstract class OleDbMapping : DriverMapping
	{
		public override string Name
		{
			get
			{
				return "OLE DB";
			}
		}

		/// <summary>
		/// The name is ignored because OLE DB placeholders are positional, so generated code must
		/// add parameters in the same order as the "?" marks appear in the SQL.
		/// </summary>
		public override string SqlParam(string s)
		{
			return "?";
		}

		public override string AddParam(string s)
		{
			return "@" + s.ToUpper();
		}


		/// <summary>
		/// These three strings name the provider's type prefix, namespace and type enum in
		/// generated source.
		/// </summary>
		public override string TypePrefix
		{
			get
			{
				return "OleDb";
			}
		}

		public override string Namespace
		{
			get
			{
				return "System.Data.OleDb";
			}
		}

		public override string TypeEnum
		{
			get
			{
				return "System.Data.OleDb.OleDbType";
			}
		}
		
		/// <summary>
		/// "Integer" is the OleDbType member used for ID and sequence columns, matching the INT
		/// type given to Integer and Lookup fields.
		/// </summary>
		public override string EnumTypeID()
		{
			return "Integer";
		}
		
		public override string EnumTypeSequence()
		{
			return "Integer";
		}

		/// <summary>
		/// Returns the member name of OleDbType used for a field's parameter. Text-like fields
		/// (String, Duration, Enum) all use VarWChar, because they are stored as character
		/// columns.
		/// </summary>
		public override string EnumType(AppGen.FieldType typ)
		{
			string txt= "";
			switch(typ)
			{				
				case AppGen.FieldType.String          : 
					txt = "VarWChar";
					break;
				
				case AppGen.FieldType.Integer       :
					txt = "Integer";
					break;
				
				case AppGen.FieldType.Decimal       :
					txt = "Decimal";
					break;
				
				case AppGen.FieldType.Float         : 
					txt = "Double";
					break;
				
				case AppGen.FieldType.Currency         : 
					txt = "Currency";
					break;
				
				case AppGen.FieldType.Percentage         : 
					txt = "Decimal";
					break;
				
				case AppGen.FieldType.Boolean          : 
					txt = "Boolean";
					break;
				
				// Date binds as DBDate while Time binds as DBTimeStamp, so only Time parameters
				// carry a time of day.
				case AppGen.FieldType.Date          : 
					txt = "DBDate";
					break;
				
				case AppGen.FieldType.Time      : 
					txt = "DBTimeStamp";
					break;
				
				case AppGen.FieldType.Binary        : 
					txt = "Binary";
					break;
				
				case AppGen.FieldType.Duration   : 
					txt = "VarWChar";
					break;
				
				case AppGen.FieldType.Lookup      : 
					txt = "Integer";
					break;
				
				case AppGen.FieldType.Enum          : 
					txt = "VarWChar";
					break;
				
				// The tag "os1" is also used by the ODBC mapping, so the message alone does not
				// tell which mapping rejected the type.
				default:
					throw new GeneratorException("Unhandled type '" + typ + "' (os1)");
			}
			return txt;
		}

		/// <summary>
		/// Convert a string like:
		/// 	_someObject.Something
		/// to a string like:
		/// 	Convert.ToInt32(_someObject.Something)
		/// </summary>
		/// <param name="t"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override string ConvertCSharpToDatabase(AppGen.FieldType t, string value)
		{
			// Wraps the caller's expression text in a conversion call, e.g. Integer with "_o.Qty"
			// gives "System.Convert.ToInt32(_o.Qty)"; the expression is not checked, only
			// concatenated.
			string cs= "";
			switch(t)
			{				
				case AppGen.FieldType.String          : 
					cs = "System.Convert.ToString(" + value + ")";
					break;
				
				case AppGen.FieldType.Integer       :
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				case AppGen.FieldType.Decimal       :
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Float         : 
					cs = "System.Convert.ToDouble(" + value + ")";
					break;
				
				case AppGen.FieldType.Currency         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Percentage         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Boolean          : 
					cs = "System.Convert.ToBoolean(" + value + ")";
					break;
				
				case AppGen.FieldType.Date          : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				case AppGen.FieldType.Time      : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				case AppGen.FieldType.Duration   : 
					// A Duration value is parsed as a TimeSpan and turned back into its string
					// form, so the written text is in TimeSpan format and a value that does not
					// parse throws in the generated code.
					cs = "System.TimeSpan.Parse(Convert.ToString(" + value + ")).ToString()";
					break;
				
				case AppGen.FieldType.Lookup      : 
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				case AppGen.FieldType.Enum          : 
					cs = "System.Convert.ToString(" + value + ")";
					break;
				
				// Binary is a cast rather than a conversion, so the value must already be a byte
				// array when the generated code runs.
				case AppGen.FieldType.Binary        : 
					cs = "(byte[])" + value;
					break;
				
				default:
					throw new GeneratorException("Unhandled type '" + t + "' (as2)");
			}
			return cs;
		}

		/// <summary>
		/// Converts a string like:
		/// 	_reader[i]
		/// to a string like:
		/// 	Convert.To.Integer(_reader[i])
		/// </summary>
		/// <param name="t"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override string ConvertDatabaseToCSharp(AppGen.FieldType t, string enumtype, string value)
		{
			// Builds the read-side expression, e.g. Integer with "_reader[i]" gives
			// "System.Convert.ToInt32(_reader[i])"; Convert.ToInt32 on a DBNull value throws at
			// run time.
			string cs= "";
			switch(t)
			{				
				case AppGen.FieldType.String          : 
					cs = "System.Convert.ToString(" + value + ")";
					break;
				
				case AppGen.FieldType.Integer       :
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				case AppGen.FieldType.Decimal       :
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Float         : 
					cs = "System.Convert.ToDouble(" + value + ")";
					break;
				
				case AppGen.FieldType.Currency         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Percentage         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Boolean          : 
					cs = "System.Convert.ToBoolean(" + value + ")";
					break;
				
				case AppGen.FieldType.Date          : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				case AppGen.FieldType.Time      : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				// Parses the stored text back into a TimeSpan, the reverse of the ToString written
				// by ConvertCSharpToDatabase.
				case AppGen.FieldType.Duration   : 
					cs = "System.TimeSpan.Parse(Convert.ToString(" + value + "))";
					break;
				
				case AppGen.FieldType.Lookup      : 
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				// enumtype is used only here: the stored text is parsed with Enum.Parse into that
				// enum type and cast back, e.g. "Color" gives
				// "(Color)System.Enum.Parse(typeof(Color), ...".
				case AppGen.FieldType.Enum          : 
					cs = "(" + enumtype + ")System.Enum.Parse(typeof(" + enumtype + "), Convert.ToString(" + value + ")) ;";
					break;
				
				case AppGen.FieldType.Binary        : 
					cs = "(byte[])" + value;
					break;
				
				default:
					throw new GeneratorException("Unhandled type '" + t + "' (as3)");
			}
			return cs;
		}
	}

	/// <summary>
	/// The data source name comes from the application's VarNameCS, so _Database and its
	/// _Application must be set before this is read.
	/// </summary>
	internal class AnsiSQL92_OleDb : OleDbMapping
	{
		public override string ConnectString
		{
			get
			{
				return "Provider=ProviderName;Data Source=" + _Database._Application.VarNameCS + ";";						
			}
		}
	}

	/// <summary>
	/// ODBC specific syntax.
	/// </summary>
	public abstract class OdbcMapping : DriverMapping
	{
		/// <summary>
		/// Same contract as OleDbMapping, with OdbcType member names; the two classes share no
		/// code, so a change in one is not reflected in the other.
		/// </summary>
		public override string Name
		{
			get
			{
				return "ODBC";
			}
		}

		/// <summary>
		/// ODBC placeholders are also positional, so parameters must be added in the order the "?"
		/// marks appear.
		/// </summary>
		public override string SqlParam(string s)
		{
			return "?";
		}

		public override string AddParam(string s)
		{
			return "@" + s.ToUpper();
		}

		public override string TypePrefix
		{
			get
			{
				return "Odbc";
			}
		}

		public override string Namespace
		{
			get
			{
				return "System.Data.Odbc";
			}
		}

		public override string TypeEnum
		{
			get
			{
				return "System.Data.Odbc.OdbcType";
			}
		}

		/// <summary>
		/// "Int" is the OdbcType member for ID and sequence columns, where the OLE DB mapping uses
		/// "Integer".
		/// </summary>
		public override string EnumTypeID()
		{
			return "Int";
		}

		public override string EnumTypeSequence()
		{
			return "Int";
		}
		
		/// <summary>
		/// Returns the member name of OdbcType for a field's parameter; Currency and Percentage use Numeric
		/// here, while the OLE DB mapping binds Currency as OleDbType.Currency.
		/// </summary>
		public override string EnumType(AppGen.FieldType typ)
		{
			string txt= "";
			switch(typ)
			{				
				case AppGen.FieldType.String          : 
					txt = "NVarChar";
					break;
				
				case AppGen.FieldType.Integer       :
					txt = "Int";
					break;
				
				case AppGen.FieldType.Decimal       :
					txt = "Numeric";
					break;
				
				case AppGen.FieldType.Float         : 
					txt = "Double";
					break;
				
				case AppGen.FieldType.Currency         : 
					txt = "Numeric";
					break;
				
				case AppGen.FieldType.Percentage         : 
					txt = "Numeric";
					break;
				
				case AppGen.FieldType.Boolean          : 
					txt = "Bit";
					break;
				
				// Date binds as OdbcType.Date and Time as DateTime, keeping the time of day only
				// for Time fields.
				case AppGen.FieldType.Date          : 
					txt = "Date";
					break;
				
				case AppGen.FieldType.Time      : 
					txt = "DateTime";
					break;
				
				// Binary binds as Image, while the OLE DB mapping uses Binary.
				case AppGen.FieldType.Binary        : 
					txt = "Image";
					break;
				
				case AppGen.FieldType.Duration   : 
					txt = "NVarChar";
					break;
				
				case AppGen.FieldType.Lookup      : 
					txt = "Int";
					break;
				
				case AppGen.FieldType.Enum          : 
					txt = "NVarChar";
					break;
				
				default:
					throw new GeneratorException("Unhandled type '" + typ + "' (os1)");
			}
			return txt;
		}

		/// <summary>
		/// Convert a string like:
		/// 	_someObject.Something
		/// to a string like:
		/// 	Convert.ToInt32(_someObject.Something)
		/// </summary>
		/// <param name="t"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override string ConvertCSharpToDatabase(AppGen.FieldType t, string value)
		{
			// Produces the same text as the OLE DB version for every field type.
			string cs= "";
			switch(t)
			{				
				case AppGen.FieldType.String          : 
					cs = "System.Convert.ToString(" + value + ")";
					break;
				
				case AppGen.FieldType.Integer       :
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				case AppGen.FieldType.Decimal       :
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Float         : 
					cs = "System.Convert.ToDouble(" + value + ")";
					break;
				
				case AppGen.FieldType.Currency         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Percentage         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Boolean          : 
					cs = "System.Convert.ToBoolean(" + value + ")";
					break;
				
				case AppGen.FieldType.Date          : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				case AppGen.FieldType.Time      : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				case AppGen.FieldType.Duration   : 
					cs = "System.TimeSpan.Parse(Convert.ToString(" + value + ")).ToString()";
					break;
				
				case AppGen.FieldType.Lookup      : 
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				case AppGen.FieldType.Enum          : 
					cs = "System.Convert.ToString(" + value + ")";
					break;
				
				case AppGen.FieldType.Binary        : 
					cs = "(byte[])" + value;
					break;
				
				default:
					throw new GeneratorException("Unhandled type '" + t + "' (as2)");
			}
			return cs;
		}

		/// <summary>
		/// Converts a string like:
		/// 	_reader[i]
		/// to a string like:
		/// 	Convert.To.Integer(_reader[i])
		/// </summary>
		/// <param name="t"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override string ConvertDatabaseToCSharp(AppGen.FieldType t, string enumtype, string value)
		{
			// Produces the same text as the OLE DB version, including the Enum.Parse form that
			// needs enumtype.
			string cs= "";
			switch(t)
			{				
				case AppGen.FieldType.String          : 
					cs = "System.Convert.ToString(" + value + ")";
					break;
				
				case AppGen.FieldType.Integer       :
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				case AppGen.FieldType.Decimal       :
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Float         : 
					cs = "System.Convert.ToDouble(" + value + ")";
					break;
				
				case AppGen.FieldType.Currency         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Percentage         : 
					cs = "System.Convert.ToDecimal(" + value + ")";
					break;
				
				case AppGen.FieldType.Boolean          : 
					cs = "System.Convert.ToBoolean(" + value + ")";
					break;
				
				case AppGen.FieldType.Date          : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				case AppGen.FieldType.Time      : 
					cs = "System.Convert.ToDateTime(" + value + ")";
					break;
				
				case AppGen.FieldType.Duration   : 
					cs = "System.TimeSpan.Parse(Convert.ToString(" + value + "))";
					break;
				
				case AppGen.FieldType.Lookup      : 
					cs = "System.Convert.ToInt32(" + value + ")";
					break;
				
				case AppGen.FieldType.Enum          : 
					cs = "(" + enumtype + ")System.Enum.Parse(typeof(" + enumtype + "), Convert.ToString(" + value + ")) ;";
					break;
				
				case AppGen.FieldType.Binary        : 
					cs = "(byte[])" + value;
					break;
				
				default:
					throw new GeneratorException("Unhandled type '" + t + "' (as3)");
			}
			return cs;
		}
	}

	internal class AnsiSQL92_Odbc : OdbcMapping
	{
		public override string ConnectString
		{
			get
			{
				// Goes through the MSDASQL provider with a DSN named by the application's
				// VarNameCS, so an ODBC data source of that name must exist on the machine.
				return "Provider=MSDASQL; DSN=" + _Database._Application.VarNameCS + ";";				
			}
		}
	}

	internal class AnsiSql92NameGenerator : NameGenerator
	{
		/// <summary>
		/// Builds a candidate identifier. Attempt 0 returns the cleaned name; later attempts append
		/// the last two digits of 100+attempt, e.g. "ORDER" with attempt 3 gives "ORDER03". The
		/// suffix is distinct only for attempts 1 to 99; attempt 100 gives "00", and 900 or more
		/// gives three digits.
		/// </summary>
		public string GenerateUniqueName(string name, int attempt)
		{
			// Remove all characters that are not letters, digits, or accent characters.
			// Start with "AA" in case we get an empty string (which is not allowed in C#).
			string g = "";
			// Letters and digits are kept upper-cased, '#', '_' and '$' are kept as they are, and
			// all else is dropped, e.g. "order-date 2" becomes "ORDERDATE2".
			for(int i=0; i<name.Length; i++)
			{
				if(Char.IsLetterOrDigit(name[i]))
				{
					g += Char.ToUpper(name[i]);
				}
				else if(name[i] == '#' || name[i] == '_' || name[i] == '$')
				{
					g += name[i]; // Those are legal in AnsiSql92
				}
			}
			// Only one leading symbol is removed, so "__a" becomes "__A" and then "_A", which
			// still starts with an underscore.
			if(g.Length > 0 && !Char.IsLetterOrDigit(g[0])) g = g.Substring(1);
			// A name with nothing left, such as "--" or "_", falls back to "AA".
			if(g.Length == 0) g = "AA";

			// First attempt: return g as is.
			if(attempt == 0)
				return g;

			// Subsequent attempts: add an index at the end.
			return g + (100 + attempt).ToString().Substring(1);
		}

		/// <summary>
		/// A new array is built on every read. Entries are lower case while GenerateUniqueName
		/// yields upper case, and "end-exec" contains a hyphen that GenerateUniqueName never keeps.
		/// </summary>
		public string[] ReservedWords
		{
			get
			{
				return new string[]{
										"absolute",
										"action",
										"allocate",
										"are",
										"assertion",
										"bit",
										"bit_length",
										"both",
										"cascaded",
										"case",
										"cast",
										"catalog",
										"char",
										"char_length",
										"character",
										"character_length",
										"coalesce",
										"collate",
										"collation",
										"column",
										"connection",
										"constraints",
										"corresponding",
										"cross",
										"current_date",
										"current_time",
										"current_timestamp",
										"current_user",
										"date",
										"day",
										"dec",
										"decimal",
										"deferrable",
										"deferred",
										"describe",
										"descriptor",
										"diagnostics",
										"disconnect",
										"domain",
										"end-exec",
										"exception",
										"extract",
										"false",
										"first",
										"float",
										"found",
										"full",
										"get",
										"global",
										"go",
										"hour",
										"immediate",
										"indicator",
										"initially",
										"inner",
										"input",
										"insensitive",
										"int",
										"integer",
										"interval",
										"join",
										"language",
										"last",
										"leading",
										"left",
										"local",
										"lower",
										"match",
										"minute",
										"module",
										"month",
										"names",
										"natural",
										"nchar",
										"next",
										"no",
										"nullif",
										"numeric",
										"octet_length",
										"outer",
										"output",
										"overlaps",
										"pad",
										"partial",
										"position",
										"preserve",
										"prior",
										"real",
										"relative",
										"restrict",
										"right",
										"scroll",
										"second",
										"section",
										"session_user",
										"size",
										"smallint",
										"space",
										"sql",
										"sqlcode",
										"sqlerror",
										"sqlstate",
										"substring",
										"system_user",
										"then",
										"time",
										"timestamp",
										"timezone_hour",
										"timezone_minute",
										"trailing",
										"translate",
										"translation",
										"trim",
										"true",
										"unknown",
										"upper",
										"usage",
										"value",
										"varchar",
										"when",
										"whenever",
										"write",
										"year",
										"zone",
										"after",
										"alias",
										"async",
										"before",
										"boolean",
										"breadth",
										"call",
										"completion",
										"cycle",
										"data",
										"depth",
										"dictionary",
										"each",
										"elseif",
										"equals",
										"general",
										"ignore",
										"leave",
										"less",
										"limit",
										"loop",
										"modify",
										"new",
										"none",
										"object",
										"oid",
										"old",
										"operation",
										"operators",
										"others",
										"parameters",
										"pendant",
										"preorder",
										"private",
										"protected",
										"recursive",
										"ref",
										"referencing",
										"resignal",
										"return",
										"returns",
										"routine",
										"row",
										"savepoint",
										"search",
										"sensitive",
										"sequence",
										"signal",
										"similar",
										"sqlexception",
										"structure",
										"test",
										"there",
										"type",
										"under",
										"variable",
										"virtual",
										"visible",
										"wait",
										"without"
									};
			}
		}

		/// <summary>
		/// Do not respect the case of tables
		/// </summary>
		public bool IgnoreCase 
		{
			get
			{
				return true;
			}
		}

	} // class AnsiSql92NameGenerator
}
