/*
 * Describes MySQL as a generation target. It gives fixed names and identifiers, reports no stored
 * procedures and upper-cases parameter names. It also builds its name generator and its one ODBC
 * driver mapping on first use. Type turns each application field type into MySQL column DDL,
 * storing decimal, currency, percentage, duration and enum values as VARCHAR text. MySql_Odbc
 * matches this by giving those money-like types an NVarChar parameter type and converting their
 * values to strings, and it builds connection strings for a local server. MySqlNameGenerator
 * upper-cases names, keeps only letters, digits, '_' and '$', and adds a two-digit attempt suffix.
 */
using System;
using System.Data.Odbc;
using System.Data.OleDb;
using DALSATO.GEN;
using DALSATO.APPGEN;
using DALSATO.APPGEN.STD;
using static DALSATO.APPGEN.STD.AppGen;
using AppGen = DALSATO.APPGEN.STD.AppGen;

namespace DALSATO.DBX
{
	public class MySql_Database : DALSATO.APPGEN.Database
	{
		public override string Name { get { return "My SQL";}}
		public override string ShortName { get { return "MySql"; } }

		public override string DatabaseCreateUID
		{
			get {return "c10bc2be-0000-0707-0001-4147454e5953" ;}
		}
		public override string DatabaseTemplateUID
		{
			get {return "c10bc2be-0000-0708-0001-4147454e5953" ;}
		}

		public override bool StoredProcedures
		{
			get {return false ;}
		}

		/// <summary>
		/// Upper-cases the name, so "custId" becomes "CUSTID".
		/// </summary>
		public override string DbParam(string s)
		{
			return s.ToUpper() ;
		}

		/// <summary>
		/// Static, so one generator is shared by every MySql_Database instance. It is created on
		/// the first read of ng.
		/// </summary>
		private static DALSATO.APPGEN.NameGenerator _ng = null;
		protected override DALSATO.APPGEN.NameGenerator ng 
		{
			get 
			{
				if (_ng==null) _ng = new MySqlNameGenerator() ;
				return _ng ;
			}
		}

		/// <summary>
		/// Static with no default. It stays null until set, and setting it through any instance
		/// changes it for all instances.
		/// </summary>
		private static DALSATO.APPGEN.NameMapper _nm = null;
		protected override DALSATO.APPGEN.NameMapper nm 
		{
			get 
			{
				return _nm ;
			}
			set 
			{
				_nm = value ;
			}
		}

   /// <summary>
   /// Per instance and built on first read. It holds exactly one mapping, MySql_Odbc.
   /// </summary>
   private DALSATO.APPGEN.DriverMapping [] _Drivers = null ;
   public override DALSATO.APPGEN.DriverMapping [] Drivers
   {
      get 
      {
        if (_Drivers==null) 
        {
          _Drivers = new DriverMapping[] {new MySql_Odbc()} ;
        }
          
        return _Drivers ;
      }
   }

   /// <summary>
   /// Returns column DDL text. Unknown types throw GeneratorException, and String and Decimal cast
   /// t to TextAppField or NumericAppField, so a field of another class fails at the cast.
   /// </summary>
   public override string Type(SimpleAppField t)
    {
      string s="" ;
      switch (t.Type)
      {
          case AppGen.FieldType.String : TextAppField f=(TextAppField)t ;
            // Equal non-zero minimum and maximum gives a fixed width, for example 10/10 gives
            // CHAR(10). A maximum from 1 to 254 gives VARCHAR(n), and a maximum of 0 or 255 and up
            // gives TEXT.
            if (f.MaximumLength==f.MinimumLength && f.MaximumLength!=0)
                s=	"CHAR("+f.MaximumLength+")";
            else
								if ((f.MaximumLength>0) && (f.MaximumLength<255))
                   s= "VARCHAR("+f.MaximumLength+")";
            else 
               s="TEXT";
            break ;
          case AppGen.FieldType.Integer :
            s="INT" ;
            break ;
					case AppGen.FieldType.Decimal : NumericAppField nf=(NumericAppField)t ;
						// The number is stored as text, two characters wider than the precision to
						// leave room for sign and decimal point. Precision 10 gives "VARCHAR(
						// 12)", and precision and scale both zero fall back to width 24.
						if (nf.Scale!=0 || nf.Precision !=0)
              s="VARCHAR( "+(nf.Precision+2)+")";
						else 
              s="VARCHAR( "+24+")";
						break ;
					case AppGen.FieldType.Float : 
            s="DOUBLE" ;
						break ;
					// Currency and percentage are also text, matching the NVarChar parameter type
					// and string conversion in MySql_Odbc.
					case AppGen.FieldType.Currency : 
            s="VARCHAR(18)" ;
						break ;
					case AppGen.FieldType.Percentage : 
            s="VARCHAR(15)" ;
						break ;
					case AppGen.FieldType.Boolean : 
            s="BIT" ;
						break ;
					case AppGen.FieldType.Date : 
            s="DATETIME" ;
						break ;
					// Time shares the DATETIME column type with Date.
					case AppGen.FieldType.Time : 
            s="DATETIME" ;
						break ;
					case AppGen.FieldType.Duration : 
            // Duration values are kept as text rather than in a date column.
            s="VARCHAR(30)" ;
						break ;
					// Lookup values are stored as INT keys.
					case AppGen.FieldType.Lookup : 
            s="INT" ;
						break ;
      case AppGen.FieldType.Enum : 
                // The enum value is stored as text of up to 64 characters. The field object must
                // be an EnumAppField, otherwise a GeneratorException is thrown.
                if (!(t is EnumAppField)) throw new GeneratorException("Enum field must be of the correct type") ;
                s="VARCHAR(64)" ;
                break ;
					case AppGen.FieldType.Binary : 
            s="BLOB" ;
						break ;
          default : throw new GeneratorException("Unhandled type '"+t+"' (as1)");
      }

      return s ;
    }


	}

	/// <summary>
	/// ODBC mapping for MySQL. Only the decimal, currency and percentage handling differs from
	/// OdbcMapping, and every other type goes to the base class.
	/// </summary>
	internal class MySql_Odbc:OdbcMapping
	{
		/// <summary>
		/// Names the MySQL ODBC 3.51 driver and localhost, but no database, unlike ConnectString.
		/// </summary>
		public override string CreateConnectString
		{
			get {return "DRIVER={MySQL ODBC 3.51 Driver};SERVER=localhost;";}
		}
     
		public override string ConnectString
		{
			// Built on every read from _Database._Application.DatabaseName, so both must be set
			// before this is read.
			get {return "DRIVER={MySQL ODBC 3.51 Driver};SERVER=localhost;DATABASE="+this._Database._Application.DatabaseName+";" ;}
		}

    /// <summary>
    /// The three money-like types are bound as NVarChar because Type stores them in VARCHAR
    /// columns.
    /// </summary>
    public override string EnumType(FieldType typ)
    {
      string s="" ;
      switch (typ)
      {
					case AppGen.FieldType.Decimal : 
            s="NVarChar" ;
						break ;
					case AppGen.FieldType.Currency : 
            s="NVarChar" ;
						break ;
					case AppGen.FieldType.Percentage : 
						s="NVarChar" ;
            break ;
          default:
            s=base.EnumType(typ) ;
            break; 
      }

      return s ;
    }

    /// <summary>
    /// Returns C# source text, not a value. For example, a Decimal with value "x.Amount" gives
    /// "System.Convert.ToString(x.Amount)".
    /// </summary>
    public override string ConvertCSharpToDatabase(FieldType t, string value)
    {
       string s ="" ;
        switch (t)
        {
					case AppGen.FieldType.Decimal : 
                  s="System.Convert.ToString("+value+")";
						      break ;
					case AppGen.FieldType.Currency : 
                  s="System.Convert.ToString("+value+")";
						      break ;
					case AppGen.FieldType.Percentage : 
                  s="System.Convert.ToString("+value+")";
						  break ;
            default:
                  s=base.ConvertCSharpToDatabase(t, value) ;
                  break; 
        }
        return s ;
    }
  }


	class MySqlNameGenerator: DALSATO.APPGEN.NameGenerator
	{
		/// <summary>
		/// Characters other than letters, digits, '_' and '$' are dropped, whitespace included, and
		/// letters are upper-cased, so "order id" gives "ORDERID".
		/// </summary>
		public string GenerateUniqueName(string name, int attempt)
		{
			string ret="" ;
			for (int i=0;i<name.Length;i++)
			{
				if (Char.IsLetterOrDigit(name[i]))
				{
					ret+=Char.ToUpper(name[i]) ;
				}
        if (name[i]=='_' || name[i]=='$')
         ret+=name[i] ;
			}

			// Only one leading character is removed when it is not a letter or digit. "_id" gives
			// "ID", while "__id" gives "_ID".
			if (ret.Length>0)
			 if (!Char.IsLetterOrDigit(ret[0])) ret=ret.Substring(1) ;
			// A name with nothing usable left becomes "AA".
			if (ret.Length==0) ret="AA" ;
			if (attempt==0) return ret ;
			// Adding 100 and dropping the first digit zero-pads the suffix. Attempt 3 gives "103",
			// which becomes "03", so the name ends in "03". This two-digit form holds for attempts
			// 1 to 99.
			return ret+(attempt+100).ToString().Substring(1) ;
		}

		/// <summary>
		/// A new array is built on every read, and all entries are upper case.
		/// </summary>
		public string [] ReservedWords
		{
			get 
			{
				return new string []
               {
	       "ADD",
	       "ALL",
	       "ALTER",
	       "ANALYZE",
	       "AND",
	       "AS",
	       "ASC",
	       "ASENSITIVE",
	       "AUTO_INCREMENT",
	       "BDB",
	       "BEFORE",
	       "BERKELEYDB",
	       "BETWEEN",
	       "BIGINT",
	       "BINARY",
	       "BLOB",
	       "BOTH",
	       "BY",
	       "CALL",
	       "CASCADE",
	       "CASE",
	       "CHANGE",
	       "CHAR",
	       "CHARACTER",
	       "CHECK",
	       "COLLATE",
	       "COLUMN",
	       "COLUMNS",
	       "CONDITION",
	       "CONNECTION",
	       "CONSTRAINT",
	       "CONTINUE",
	       "CREATE",
	       "CROSS",
	       "CURRENT_DATE",
	       "CURRENT_TIME",
	       "CURRENT_TIMESTAMP",
	       "CURSOR",
	       "DATABASE",
	       "DATABASES",
	       "DAY_HOUR",
	       "DAY_MICROSECOND",
	       "DAY_MINUTE",
	       "DAY_SECOND",
	       "DEC",
	       "DECIMAL",
	       "DECLARE",
	       "DEFAULT",
	       "DELAYED",
	       "DELETE",
	       "DESC",
	       "DESCRIBE",
	       "DETERMINISTIC",
	       "DISTINCT",
	       "DISTINCTROW",
	       "DIV",
	       "DOUBLE",
	       "DROP",
	       "ELSE",
	       "ELSEIF",
	       "ENCLOSED",
	       "ESCAPED",
	       "EXISTS",
	       "EXIT",
	       "EXPLAIN",
	       "FALSE",
	       "FETCH",
	       "FIELDS",
	       "FLOAT",
	       "FOR",
	       "FORCE",
	       "FOREIGN",
	       "FOUND",
	       "FRAC_SECOND",
	       "FROM",
	       "FULLTEXT",
	       "GRANT",
	       "GROUP",
	       "HAVING",
	       "HIGH_PRIORITY",
	       "HOUR_MICROSECOND",
	       "HOUR_MINUTE",
	       "HOUR_SECOND",
	       "IF",
	       "IGNORE",
	       "IN",
	       "INDEX",
	       "INFILE",
	       "INNER",
	       "INNODB",
	       "INOUT",
	       "INSENSITIVE",
	       "INSERT",
	       "INT",
	       "INTEGER",
	       "INTERVAL",
	       "INTO",
	       "IO_THREAD",
	       "IS",
	       "ITERATE",
	       "JOIN",
	       "KEY",
	       "KEYS",
	       "KILL",
	       "LEADING",
	       "LEAVE",
	       "LEFT",
	       "LIKE",
	       "LIMIT",
	       "LINES",
	       "LOAD",
	       "LOCALTIME",
	       "LOCALTIMESTAMP",
	       "LOCK",
	       "LONG",
	       "LONGBLOB",
	       "LONGTEXT",
	       "LOOP",
	       "LOW_PRIORITY",
	       "MASTER_SERVER_ID",
	       "MATCH",
	       "MEDIUMBLOB",
	       "MEDIUMINT",
	       "MEDIUMTEXT",
	       "MIDDLEINT",
	       "MINUTE_MICROSECOND",
	       "MINUTE_SECOND",
	       "MOD",
	       "NATURAL",
	       "NOT",
	       "NO_WRITE_TO_BINLOG",
	       "NULL",
	       "NUMERIC",
	       "ON",
	       "OPTIMIZE",
	       "OPTION",
	       "OPTIONALLY",
	       "OR",
	       "ORDER",
	       "OUT",
	       "OUTER",
	       "OUTFILE",
	       "PRECISION",
	       "PRIMARY",
	       "PRIVILEGES",
	       "PROCEDURE",
	       "PURGE",
	       "READ",
	       "REAL",
	       "REFERENCES",
	       "REGEXP",
	       "RENAME",
	       "REPEAT",
	       "REPLACE",
	       "REQUIRE",
	       "RESTRICT",
	       "RETURN",
	       "REVOKE",
	       "RIGHT",
	       "RLIKE",
	       "SECOND_MICROSECOND",
	       "SELECT",
	       "SENSITIVE",
	       "SEPARATOR",
	       "SET",
	       "SHOW",
	       "SMALLINT",
	       "SOME",
	       "SONAME",
	       "SPATIAL",
	       "SPECIFIC",
	       "SQL",
	       "SQLEXCEPTION",
	       "SQLSTATE",
	       "SQLWARNING",
	       "SQL_BIG_RESULT",
	       "SQL_CALC_FOUND_ROWS",
	       "SQL_SMALL_RESULT",
	       "SQL_TSI_DAY",
	       "SQL_TSI_FRAC_SECOND",
	       "SQL_TSI_HOUR",
	       "SQL_TSI_MINUTE",
	       "SQL_TSI_MONTH",
	       "SQL_TSI_QUARTER",
	       "SQL_TSI_SECOND",
	       "SQL_TSI_WEEK",
	       "SQL_TSI_YEAR",
	       "SSL",
	       "STARTING",
	       "STRAIGHT_JOIN",
	       "STRIPED",
	       "TABLE",
	       "TABLES",
	       "TERMINATED",
	       "THEN",
	       "TIMESTAMPADD",
	       "TIMESTAMPDIFF",
	       "TINYBLOB",
	       "TINYINT",
	       "TINYTEXT",
	       "TO",
	       "TRAILING",
	       "TRUE",
	       "UNDO",
	       "UNION",
	       "UNIQUE",
	       "UNLOCK",
	       "UNSIGNED",
	       "UPDATE",
	       "USAGE",
	       "USE",
	       "USER_RESOURCES",
	       "USING",
	       "UTC_DATE",
	       "UTC_TIME",
	       "UTC_TIMESTAMP",
	       "VALUES",
	       "VARBINARY",
	       "VARCHAR",
	       "VARCHARACTER",
	       "VARYING",
	       "WHEN",
	       "WHERE",
	       "WHILE",
	       "WITH",
	       "WRITE",
	       "XOR",
	       "YEAR_MONTH",
	       "ZEROFILL",
	       "FLOAT4",
	       "FLOAT8",
				 "INT1",
				 "INT2",
				 "INT3",
				 "INT4",
				 "INT8",
	       "MIDDLEINT"
	       } ;
			}
		}
		/// <summary>
		/// Always true, so generated names are compared to the list without regard to case.
		/// </summary>
		public bool IgnoreCase {get{return true;}}


	}


}
