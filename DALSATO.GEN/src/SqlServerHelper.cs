/*
 * Reads the tables and columns of one SQL Server database into a Schema for the generator.
 * ReadSchema checks the settings reached through myconfig, builds a connection string, then runs
 * four catalog queries in turn: columns joined to their tables, primary key columns, foreign key
 * columns and identity columns. The first result is grouped into SchemaTable objects holding one
 * SchemaColumn per row, and each data type name is passed through the three mapping methods. The
 * other three results are stored in hashtables keyed "schema@table@column" and then applied to the
 * matching columns. A data type the mappers do not list ends the whole read with an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

// Generator MSSQL connection definition

namespace DALSATO.GEN
{
	/// <summary>
	/// Reads table and column schema from a SQL Server database.
	/// </summary>
	internal class SqlServerHelper : DatabaseHelper
	{
		/// <summary>
		/// Only hands gen to the base class; config, which myconfig reads, is inherited and not
		/// declared here.
		/// </summary>
		internal SqlServerHelper(SchemaGenerator gen) : base(gen)
		{
		}

		/// <summary>
		/// Each access reads through the shared generator settings rather than a copy, so a
		/// settings object replaced elsewhere is seen on the next use.
		/// </summary>
		private SqlServerHelperConfig myconfig
		{
			get
			{
				return config.SchemaGeneratorConfig.SqlServerHelperConfig;
			}
			set
			{
				config.SchemaGeneratorConfig.SqlServerHelperConfig = value;
			}
		}

		internal override Schema ReadSchema()
		{
			// Windows authentication needs Username and Password both null; even an empty string
			// in either is rejected here.
			if( myconfig.WindowsAuthentication )
			{
				if( myconfig.Username != null || myconfig.Password != null )
					throw new GeneratorException("Cannot have a username or password with windows authentication");
			}

			// A Username without a Password fails in either mode. A Password without a Username,
			// under SQL authentication, fails at the next check instead. Only null is tested, so
			// an empty password passes.
			if (myconfig.Username != null && myconfig.Password == null)
				throw new GeneratorException("Password missing (-password xxxxx)");

			if (myconfig.WindowsAuthentication == false)
			{
				// Example: WindowsAuthentication false with Username "" gives this error, while
				// Username "sa" with Password "x" passes on to the database and server checks.
				if (myconfig.Username == null || myconfig.Username.Length == 0)
					throw new GeneratorException("Username missing or select windows authentication (-username xxxxx or -windows)");
			}

			// DatabaseName defaults to an empty string, so it must always be set; ServerName
			// defaults to localhost and only fails here if cleared.
			if (myconfig.DatabaseName == null || myconfig.DatabaseName.Length == 0)
				throw new GeneratorException("Must specify a database name (-database xxxxx)");

			if (myconfig.ServerName == null || myconfig.ServerName.Length == 0)
				throw new GeneratorException("Must specify a server name (-server xxxxx)");

			Console.WriteLine("SQL Server connecting to database");
			// Either integrated security or the user id and password is set, never both, which
			// matches the checks above.
			SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
			csb.DataSource = myconfig.ServerName;
			csb.InitialCatalog = myconfig.DatabaseName;
			if( myconfig.WindowsAuthentication )
				csb.IntegratedSecurity = true;
			else
			{
				csb.UserID = myconfig.Username;
				csb.Password = myconfig.Password;
			}
			// The connection is not opened here; each Fill below opens it when it is closed and
			// closes it again afterwards.
			SqlConnection conn = new SqlConnection( csb.ConnectionString );

			Console.WriteLine("SQL Server reading schema");
			// The join is on TABLE_SCHEMA and TABLE_NAME, so two schemas holding a table of the same
			// name give two entries. The ORDER BY groups each table's rows together
			// in column order, and the loop below depends on that.
			SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM INFORMATION_SCHEMA.TABLES a, INFORMATION_SCHEMA.COLUMNS b WHERE TABLE_TYPE = 'BASE TABLE' AND a.TABLE_SCHEMA = b.TABLE_SCHEMA AND a.TABLE_NAME = b.TABLE_NAME ORDER BY a.TABLE_TYPE, a.TABLE_NAME, a.TABLE_SCHEMA, b.ORDINAL_POSITION", conn );
			DataTable dt = new DataTable();
			// Fill loads the whole joined result into memory before any table is built.
			da.Fill(dt);

			// foreach table, add a table to the schema which has columns filled with the name of each column in the schema
			String CurrentTable = null;
			// An empty SchemaTable gives the first row a TABLE_SCHEMA to compare against; with
			// CurrentTable null, the first row always counts as a boundary.
			SchemaTable NewTable = new SchemaTable();

			// True while the current group is being collected. It is false at the start, so the
			// first boundary adds nothing, and false through a dtproperties group, so that group's
			// rows are skipped.
			bool isothertable = false;
			ArrayList tables = new ArrayList();

			foreach( DataRow r in dt.Rows )
			{
				// A change of TABLE_NAME or TABLE_SCHEMA marks a table boundary. The table just finished is added
				// first, and only then is the next one started.
				if( r["TABLE_NAME"].ToString() != CurrentTable || r["TABLE_SCHEMA"].ToString() != NewTable.TABLE_SCHEMA )
				{
					if( isothertable )
					{
						// Add the previous table to the list of tables that are being passed out
						tables.Add(NewTable);
					}
					// take a look at the next table - see what we need to do with it
					CurrentTable = r["TABLE_NAME"].ToString();

					// Always exclude dtproperties;  this is a system table used by SqlServer for its enterprise manager
					if( CurrentTable.ToLower() != "dtproperties" )
						isothertable = true;
					else
						isothertable = false;

					// For dtproperties no new object is made, so NewTable still points at the
					// previous table, which was already added; because isothertable is now false,
					// that table is not added a second time.
					if( isothertable )
					{
						NewTable = new SchemaTable();
						NewTable.TABLE_CATALOG    = r.IsNull("TABLE_CATALOG")?    null : Convert.ToString(r["TABLE_CATALOG"]);
						NewTable.TABLE_SCHEMA     = r.IsNull("TABLE_SCHEMA")?     null : Convert.ToString(r["TABLE_SCHEMA"]);
						NewTable.TABLE_NAME       = r.IsNull("TABLE_NAME")?       null : Convert.ToString(r["TABLE_NAME"]);
					}
				}

				if( isothertable )
				{
					// One SchemaColumn per result row, added in ORDINAL_POSITION order because of
					// the ORDER BY.
					SchemaColumn newcol = new SchemaColumn();
					newcol.TABLE_COLUMN_TYPE		= SchemaTableColumnType.Table;
					newcol.COLUMN_NAME              = r.IsNull("COLUMN_NAME")?              null : Convert.ToString (r["COLUMN_NAME"]);
					// The property id, default flag and column flags are not read from the
					// catalog, so their Specified flags stay false.
					newcol.COLUMN_PROPIDSpecified = false;
					// Each optional number follows one pattern: NULL or empty text gives Specified
					// false and value 0, otherwise Specified true and the converted value. For
					// example, an ORDINAL_POSITION of 3 gives true and 3.
					if( r.IsNull("ORDINAL_POSITION") || r["ORDINAL_POSITION"].ToString().Length == 0 )
					{
						newcol.ORDINAL_POSITIONSpecified = false;
						newcol.ORDINAL_POSITION         = 0;
					}
					else
					{
						newcol.ORDINAL_POSITIONSpecified = true;
						newcol.ORDINAL_POSITION         = Convert.ToInt64 (r["ORDINAL_POSITION"]);
					}
					newcol.COLUMN_HASDEFAULTSpecified = false;
					newcol.COLUMN_DEFAULT           = r.IsNull("COLUMN_DEFAULT")?           null : Convert.ToString (r["COLUMN_DEFAULT"]);
					newcol.COLUMN_FLAGSSpecified = false;
					// Compared without regard to case against "yes": "YES" gives true, "NO" gives
					// false, and NULL leaves IS_NULLABLESpecified false.
					if( r.IsNull("IS_NULLABLE") || r["IS_NULLABLE"].ToString().Length == 0 )
					{
						newcol.IS_NULLABLESpecified = false;
						newcol.IS_NULLABLE              = false;
					}
					else
					{
						newcol.IS_NULLABLESpecified = true;
						if( (r["IS_NULLABLE"].ToString().ToLower()) == "yes" )
							newcol.IS_NULLABLE          = true; 
						else
							newcol.IS_NULLABLE          = false;
					}
					newcol.DATA_TYPE                = r.IsNull("DATA_TYPE")?                null : Convert.ToString (r["DATA_TYPE"]);
					// The mappers run in this order, so a type none of them lists, such as xml,
					// stops the read with MapFrameworkType's BugcheckException; a NULL DATA_TYPE
					// fails at the first ToLower call.
					newcol.FRAMEWORK_TYPE           = MapFrameworkType(newcol.DATA_TYPE);
					newcol.OLEDB_TYPE               = MapOleDbType(newcol.DATA_TYPE);
					// Stores the enum member's name: "numeric" becomes "Decimal" and "nvarchar"
					// becomes "NVarChar".
					newcol.SQL_TYPE                 = MapSqlType(newcol.DATA_TYPE).ToString();
					// Only money and smallmoney, in any case, count as currency.
					if( newcol.DATA_TYPE.ToLower() == "money" || newcol.DATA_TYPE.ToLower() == "smallmoney" )
						newcol.IS_CURRENCY              = true;
					else
						newcol.IS_CURRENCY              = false;

					// Set for character and binary types; a (max) type reports -1, which is stored
					// unchanged as a specified value.
					if( r.IsNull("CHARACTER_MAXIMUM_LENGTH") || r["CHARACTER_MAXIMUM_LENGTH"].ToString().Length == 0 )
					{
						newcol.CHARACTER_MAXIMUM_LENGTHSpecified = false;
						newcol.CHARACTER_MAXIMUM_LENGTH = 0;
					}
					else
					{
						newcol.CHARACTER_MAXIMUM_LENGTHSpecified = true;
						newcol.CHARACTER_MAXIMUM_LENGTH = Convert.ToInt64(r["CHARACTER_MAXIMUM_LENGTH"]);
					}

					// For nvarchar(50) the catalog gives 50 characters and 100 octets, since each
					// character takes two bytes.
					if( r.IsNull("CHARACTER_OCTET_LENGTH") || r["CHARACTER_OCTET_LENGTH"].ToString().Length == 0 )
					{
						newcol.CHARACTER_OCTET_LENGTHSpecified = false;
						newcol.CHARACTER_OCTET_LENGTH = 0;
					}
					else
					{
						newcol.CHARACTER_OCTET_LENGTHSpecified = true;
						newcol.CHARACTER_OCTET_LENGTH = Convert.ToInt64(r["CHARACTER_OCTET_LENGTH"]);
					}

					// Example: decimal(10,2) gives precision 10 and scale 2, and int reports
					// precision 10 and scale 0. Precision is held as Int32 and scale as Int16.
					if( r.IsNull("NUMERIC_PRECISION") || r["NUMERIC_PRECISION"].ToString().Length == 0 )
					{
						newcol.NUMERIC_PRECISIONSpecified = false;
						newcol.NUMERIC_PRECISION = 0;
					}
					else
					{
						newcol.NUMERIC_PRECISIONSpecified = true;
						newcol.NUMERIC_PRECISION = Convert.ToInt32(r["NUMERIC_PRECISION"]);
					}

					if( r.IsNull("NUMERIC_SCALE") || r["NUMERIC_SCALE"].ToString().Length == 0 )
					{
						newcol.NUMERIC_SCALESpecified = false;
						newcol.NUMERIC_SCALE = 0;
					}
					else
					{
						newcol.NUMERIC_SCALESpecified = true;
						newcol.NUMERIC_SCALE = Convert.ToInt16(r["NUMERIC_SCALE"]);
					}

					// Filled only for date and time types; other types leave it NULL, and so
					// unspecified.
					if( r.IsNull("DATETIME_PRECISION") || r["DATETIME_PRECISION"].ToString().Length == 0 )
					{
						newcol.DATETIME_PRECISIONSpecified = false;
						newcol.DATETIME_PRECISION = 0;
					}
					else
					{
						newcol.DATETIME_PRECISIONSpecified = true;
						newcol.DATETIME_PRECISION = Convert.ToInt64(r["DATETIME_PRECISION"]);
					}

					// Character set, collation and domain names are copied as text, with NULL kept
					// as null.
					newcol.CHARACTER_SET_CATALOG    = r.IsNull("CHARACTER_SET_CATALOG")?    null : Convert.ToString (r["CHARACTER_SET_CATALOG"]);
					newcol.CHARACTER_SET_SCHEMA     = r.IsNull("CHARACTER_SET_SCHEMA")?     null : Convert.ToString (r["CHARACTER_SET_SCHEMA"]);
					newcol.CHARACTER_SET_NAME       = r.IsNull("CHARACTER_SET_NAME")?       null : Convert.ToString (r["CHARACTER_SET_NAME"]);
					newcol.COLLATION_CATALOG        = r.IsNull("COLLATION_CATALOG")?        null : Convert.ToString (r["COLLATION_CATALOG"]);
					newcol.COLLATION_SCHEMA         = r.IsNull("COLLATION_SCHEMA")?         null : Convert.ToString (r["COLLATION_SCHEMA"]);
					newcol.COLLATION_NAME           = r.IsNull("COLLATION_NAME")?           null : Convert.ToString (r["COLLATION_NAME"]);
					newcol.DOMAIN_CATALOG           = r.IsNull("DOMAIN_CATALOG")?           null : Convert.ToString (r["DOMAIN_CATALOG"]);
					newcol.DOMAIN_SCHEMA            = r.IsNull("DOMAIN_SCHEMA")?            null : Convert.ToString (r["DOMAIN_SCHEMA"]);
					newcol.DOMAIN_NAME              = r.IsNull("DOMAIN_NAME")?              null : Convert.ToString (r["DOMAIN_NAME"]);

					NewTable.AddColumn (newcol);
				}
			}

			// The last table has no boundary after it, so it is added here; an empty result, or a
			// final dtproperties group, adds nothing here.
			if( isothertable )
			{
				tables.Add(NewTable);
			}

			// The array keeps the query order: by table name, then by schema.
			SchemaTable[] schema = new SchemaTable[tables.Count];
			for( int i = 0; i < tables.Count; i++ )
				schema[i] = (SchemaTable)tables[i];


			// Now find keys
			Console.WriteLine("SQL Server reading primary keys");
			// A key over several columns returns one row per column, so every column of a
			// composite key is marked.
			SqlDataAdapter da2 = new SqlDataAdapter("SELECT ccu.TABLE_SCHEMA, ccu.TABLE_NAME, ccu.COLUMN_NAME "+
				"FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE AS ccu "+
				"JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS tc "+
				"ON (ccu.TABLE_SCHEMA=tc.TABLE_SCHEMA AND ccu.TABLE_NAME=tc.TABLE_NAME AND ccu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME) "+
				"WHERE tc.CONSTRAINT_TYPE='PRIMARY KEY' " , conn );
			DataTable dt2 = new DataTable();
			da2.Fill(dt2);
			// Lookups on these string keys are case-sensitive, and both sides of each lookup are
			// built from the same catalog names.
			Hashtable hashprimarykeys = new Hashtable();
			foreach( DataRow r in dt2.Rows )
			{
				// Keys have the form "Schema@Table@Column"; for example dbo.Orders with column Id becomes
				// "dbo@Orders@Id". Only the presence of a key is tested, never its value.
				hashprimarykeys[ r["TABLE_SCHEMA"] + "@" + r["TABLE_NAME"] + "@" + r["COLUMN_NAME"] ] = "true";
			}

			// Now find foreign keys
			Console.WriteLine("SQL Server reading foreign keys");
			SqlDataAdapter da3 = new SqlDataAdapter("SELECT CCU.CONSTRAINT_NAME, CCU.TABLE_SCHEMA, CCU.TABLE_NAME, CCU.COLUMN_NAME, " +
				"CCX.UNIQUE_CONSTRAINT_NAME AS PRIMARY_KEY_TARGET, "+
				"CCZ.TABLE_NAME AS PRIMARY_KEY_TABLE_NAME, CCZ.COLUMN_NAME AS PRIMARY_KEY_COLUMN_NAME "+
				"FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC " +
				" INNER JOIN INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE CCU ON " +
				" TC.TABLE_SCHEMA = CCU.TABLE_SCHEMA AND TC.TABLE_NAME = CCU.TABLE_NAME AND TC.CONSTRAINT_NAME = CCU.CONSTRAINT_NAME " +
				" INNER JOIN INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS CCX ON " +
				" CCX.CONSTRAINT_NAME = TC.CONSTRAINT_NAME "+
				" INNER JOIN INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE CCZ ON " +
				" CCX.UNIQUE_CONSTRAINT_NAME = CCZ.CONSTRAINT_NAME " +
				" WHERE (TC.CONSTRAINT_TYPE = 'FOREIGN KEY')" , conn );
			DataTable dt3 = new DataTable();
			da3.Fill(dt3);
			Hashtable hashforeignkeys = new Hashtable();
			foreach( DataRow r in dt3.Rows )
			{
				// The value is the referenced table's name without its schema. If a column appears
				// in more than one foreign key, the last row read wins. Example:
				// "dbo@Orders@CustomerId" maps to "Customers".
				hashforeignkeys[ r["TABLE_SCHEMA"] + "@" + r["TABLE_NAME"] + "@" + r["COLUMN_NAME"] ] = r["PRIMARY_KEY_TABLE_NAME"];
			}


			Console.WriteLine("SQL Server reading identity columns");
			// COLUMNPROPERTY with ISIDENTITY returns 1 only for identity columns; QUOTENAME
			// brackets each name part, so names with spaces or dots still resolve through
			// OBJECT_ID.
			SqlDataAdapter da4 = new SqlDataAdapter("SELECT TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS " +
				"WHERE COLUMNPROPERTY(OBJECT_ID(QUOTENAME(TABLE_SCHEMA) + '.' + QUOTENAME(TABLE_NAME)), COLUMN_NAME, 'ISIDENTITY') = 1" , conn );
			DataTable dt4 = new DataTable();
			da4.Fill(dt4);
			Hashtable hashidentity = new Hashtable();
			foreach( DataRow r in dt4.Rows )
			{
				hashidentity[r["TABLE_SCHEMA"]+"@"+r["TABLE_NAME"]+"@"+r["COLUMN_NAME"]] = "true";
			}

			// Now go through schema and add keys
			foreach( SchemaTable t in schema )
			{
				foreach( SchemaColumn c in t.COLUMNS )
				{
					// Every column gets PRIMARY_KEY set explicitly, true or false, using the same
					// key format as the hashtables.
					if( hashprimarykeys.ContainsKey( t.TABLE_SCHEMA + "@" + t.TABLE_NAME + "@" + c.COLUMN_NAME ))
						c.PRIMARY_KEY = true;
					else
						c.PRIMARY_KEY = false;

					if( hashidentity.ContainsKey( t.TABLE_SCHEMA + "@" + t.TABLE_NAME + "@" + c.COLUMN_NAME ))
					{
						// An identity column is also marked read-only; other columns keep whatever
						// READ_ONLY value they already had.
						c.IDENTITY = true;
						c.READ_ONLY = true;
					}
					else
						c.IDENTITY = false;

					// FOREIGN_KEY is assigned only on a match; otherwise it keeps the value
					// SchemaColumn gave it.
					if( hashforeignkeys.ContainsKey( t.TABLE_SCHEMA + "@" + t.TABLE_NAME + "@" + c.COLUMN_NAME ))
						c.FOREIGN_KEY = (string)hashforeignkeys[t.TABLE_SCHEMA + "@" + t.TABLE_NAME + "@" + c.COLUMN_NAME];
				}
			}

			// Close on a connection that is already closed has no effect.
			conn.Close();

			Schema structure = new Schema();
			// Only the server and database names go into SOURCE, never credentials; server
			// localhost and database Shop give "Schema=SQLServer;Data Source=localhost;Initial
			// Catalog=Shop;".
			structure.SOURCE = "Schema=SQLServer;Data Source=" + myconfig.ServerName + ";Initial Catalog=" + myconfig.DatabaseName + ";";
			structure.TABLES = schema;
			return structure;
		}

		/// <summary>
		/// Throws when s does not name a SqlDbType member; numeric and sql_variant map to Decimal and Variant.
		/// </summary>
		public static SqlDbType MapSqlType(string s)
		{
			if( s.ToLower() == "numeric" ) s = "decimal";
			else if( s.ToLower() == "sql_variant" ) s = "variant";
			// Parse ignores case, so "nvarchar" gives SqlDbType.NVarChar and "smallmoney" gives
			// SmallMoney; in ReadSchema, MapFrameworkType runs first and has already rejected
			// names it does not list.
			return (SqlDbType) Enum.Parse( typeof(SqlDbType), s, true );
		}


		/// <summary>
		/// Returns the .NET type's short name as text, matching without regard to case: "tinyint"
		/// gives "Byte" and "timestamp" gives "Byte[]".
		/// </summary>
		private string MapFrameworkType( string s )
		{
			switch( s.ToLower() )
			{
				case "bigint":
					return "Int64";
				case "binary":
					return "Byte[]";
				case "bit":
					return "Boolean";
				case "char":
					return "String";
				case "datetime":
					return "DateTime";
				case "decimal":
				case "numeric":
					return "Decimal";
				case "float":
					return "Double";
				case "image":
					return "Byte[]";
				case "int":
					return "Int32";
				case "money":
					return "Decimal";
				case "nchar":
					return "String";
				case "ntext":
					return "String";
				case "nvarchar":
					return "String";
				case "real":
					return "Single";
				case "smalldatetime":
					return "DateTime";
				case "smallint":
					return "Int16";
				case "smallmoney":
					return "Decimal";
				case "text":
					return "String";
				case "timestamp":
					return "Byte[]";
				case "tinyint":
					return "Byte";
				case "uniqueidentifier":
					return "Guid";
				case "varbinary":
					return "Byte[]";
				case "varchar":
					return "String";
				case "variant":
				case "sql_variant":
					return "Object";
			}
			// Reached only when no case matches; ReadSchema lets the exception end the read.
			throw new BugcheckException("Unrecognised type: " + s);
		}

		/// <summary>
		/// Returns an OleDbType member name as text, for example "nvarchar" gives "VarWChar" and
		/// "money" gives "Currency". It lists the same type names as MapFrameworkType, so a type
		/// added to one must be added to both.
		/// </summary>
		private string MapOleDbType( string s )
		{
			switch( s.ToLower() )
			{
				case "bigint":
					return "BigInt";
				case "binary":
					return "Binary";
				case "bit":
					return "Boolean";
				case "char":
					return "Char";
				case "datetime":
					return "Date";
				case "decimal":
				case "numeric":
					return "Numeric";
				case "float":
					return "Double";
				case "image":
					return "LongVarBinary";
				case "int":
					return "Integer";
				case "money":
					return "Currency";
				case "nchar":
					return "WChar";
				case "ntext":
					return "LongVarWChar";
				case "nvarchar":
					return "VarWChar";
				case "real":
					return "Single";
				case "smalldatetime":
					return "Date";
				case "smallint":
					return "SmallInt";
				case "smallmoney":
					return "Currency";
				case "text":
					return "LongVarChar";
				case "timestamp":
					return "Binary";
				case "tinyint":
					return "UnsignedTinyInt";
				case "uniqueidentifier":
					return "Guid";
				case "varbinary":
					return "VarBinary";
				case "varchar":
					return "VarChar";
				case "variant":
				case "sql_variant":
					return "Variant";
			}
			throw new BugcheckException("Unrecognised type: " + s);
		}
	}
}
