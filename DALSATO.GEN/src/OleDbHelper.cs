/*
 * Reads a database schema through OLE DB and turns it into a Schema whose tables each hold their
 * columns. ReadSchema builds a connection string from the OLE DB section of the shared generator
 * config and fetches provider schema tables for tables, columns, primary keys and foreign keys. It
 * indexes the keys by "table@column" strings, then walks the column rows and starts a new
 * SchemaTable whenever the table name changes. Only tables named in the rows fetched with the
 * "TABLE" restriction are kept, and each column's type name goes through MapFrameworkType and
 * MapSqlType. An optional heuristic then marks a lone integer primary key as identity and
 * read-only.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DALSATO.GEN {
	//
	// NAME
	//		OleDbHelper
	//
	// DESCRIPTION
	//		Exposes the database schema using OLE DB.
	//
	class OleDbHelper : DatabaseHelper {
		/// <summary>
		/// All settings are read later through myconfig, so the constructor only hands the
		/// generator to the base class.
		/// </summary>
		internal OleDbHelper(SchemaGenerator gen):base(gen) {
		}
		/// <summary>
		/// Reads and writes go straight to the OLE DB section of the shared config object, so
		/// anything else holding that config sees the same values.
		/// </summary>
		private OleDbHelperConfig myconfig {
			get {
				return config.SchemaGeneratorConfig.OleDbHelperConfig;
			}
			set {
				config.SchemaGeneratorConfig.OleDbHelperConfig = value;
			}
		}
		//
		// NAME
		//		ReadSchema
		//
		// SYNOPSYS
		//		Returns the database schema.
		//
		//
		internal override Schema ReadSchema() {
			// Only null is rejected here, and both checks run before any connection is attempted.
			if (myconfig.Provider == null) {
				throw new GeneratorException("Must specify a provider type (-provider xxxxx)");
			}
			if (myconfig.DataSource == null) {
				throw new GeneratorException("Must specify a data source (-source xxxxx)");
			}
			// Example: Provider "P", DataSource "d.mdb", WindowsSecurity true and DatabaseName
			// "db" give "Provider=P;Data Source=d.mdb;Integrated Security=SSPI;Initial
			// Catalog=db;". The catalog part is added only for a non-empty name.
			string connection_string = "Provider=" + myconfig.Provider + ";Data Source=" + myconfig.DataSource + ";";
			if (myconfig.WindowsSecurity) {
				connection_string += "Integrated Security=SSPI;";
			}
			if (myconfig.DatabaseName != null && myconfig.DatabaseName.Length > 0) {
				connection_string += "Initial Catalog=" + myconfig.DatabaseName + ";";
			}
			System.Console.WriteLine("OLE DB xconnecting (" + connection_string + ")");
			OleDbConnection conn = new OleDbConnection(connection_string);
			System.Console.WriteLine("OLE DB opening database");
			conn.Open();
			System.Console.WriteLine("OLE DB reading schema");
			// The fourth restriction filters the table list on TABLE_TYPE "TABLE", while the
			// column query is unrestricted. Columns of objects outside that list are therefore
			// fetched and later dropped by the found check.
			DataTable tables = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
			DataTable columns = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, null, null });
			// Null restrictions return the key rows for every table.
			DataTable pk = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, null);
			DataTable fk = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, null);
			//
			// Table containing all the foreign key references in the database
			//
			System.Collections.Hashtable fkref = new System.Collections.Hashtable();
			// Maps "table@column" to the referenced table name, e.g. Orders and CustomerId
			// referring to Customers gives "Orders@CustomerId" → "Customers". If a column appears
			// in several key rows, the last row read wins.
			foreach (DataRow row in fk.Rows) {
				fkref[row["FK_TABLE_NAME"] + "@" + row["FK_COLUMN_NAME"]] = row["PK_TABLE_NAME"];
			}
			//
			// Table containing all the primary keys in the database
			//
			System.Collections.Hashtable pkref = new System.Collections.Hashtable();
			// Only the presence of a key is tested later with ContainsKey; the stored "true" is
			// never read.
			foreach (DataRow row in pk.Rows) {
				pkref[row["TABLE_NAME"] + "@" + row["COLUMN_NAME"]] = "true";
			}
			// These three variables carry state across the loop below. Grouping assumes one
			// table's column rows are adjacent, so a name seen again after another table starts a
			// fresh SchemaTable.
			string current_table_name = null;
			SchemaTable t = new SchemaTable();
			bool found = false;
			System.Collections.ArrayList schemaTables = new System.Collections.ArrayList();
			foreach(DataRow colrow in columns.Rows) {
				// On a name change, the previous table is added only if it was found in the table
				// list, and the new name is then looked up. The lookup does not stop at the first
				// match, so with duplicate names the last matching row fills t.
				if (colrow["TABLE_NAME"].ToString() != current_table_name) {
					if (found) {
						schemaTables.Add(t);
					}
					current_table_name = colrow["TABLE_NAME"].ToString();
					found = false;
					foreach (DataRow tabrow in tables.Rows) {
						if (tabrow["TABLE_NAME"].ToString() == current_table_name) {
							found = true;
							t = new SchemaTable();
							//
							// Fill columns in SchemaTable info class T
							//
							t.TABLE_CATALOG = (tabrow.IsNull("TABLE_CATALOG"))?(null):(Convert.ToString(tabrow["TABLE_CATALOG"]));
							t.TABLE_SCHEMA = (tabrow.IsNull("TABLE_SCHEMA"))?(null):(Convert.ToString(tabrow["TABLE_SCHEMA"]));
							t.TABLE_NAME = (tabrow.IsNull("TABLE_NAME"))?(null):(Convert.ToString(tabrow["TABLE_NAME"]));
							t.TABLE_TYPE = (tabrow.IsNull("TABLE_TYPE"))?(null):(Convert.ToString(tabrow["TABLE_TYPE"]));
							t.TABLE_GUID = (tabrow.IsNull("TABLE_GUID"))?(null):(Convert.ToString(tabrow["TABLE_GUID"]));
							t.DESCRIPTION = (tabrow.IsNull("DESCRIPTION"))?(null):(Convert.ToString(tabrow["DESCRIPTION"]));
							// A null or empty value leaves TABLE_PROPIDSpecified false with a zero
							// value, so 0 alone does not mean the provider sent 0.
							if (tabrow.IsNull("TABLE_PROPID") || tabrow["TABLE_PROPID"].ToString().Length == 0) {
								t.TABLE_PROPIDSpecified = false;
								t.TABLE_PROPID = 0;
							}
							else {
								t.TABLE_PROPIDSpecified = true;
								t.TABLE_PROPID = Convert.ToInt64(tabrow["TABLE_PROPID"]);
							}
							// A provider that returns DBNull for the dates leaves them at
							// DateTime.MinValue.
							t.DATE_CREATED = Convert.ToDateTime(tabrow.IsNull("DATE_CREATED") ? null : tabrow["DATE_CREATED"]);
							t.DATE_MODIFIED = Convert.ToDateTime(tabrow.IsNull("DATE_MODIFIED") ? null : tabrow["DATE_MODIFIED"]);
						}
					}
				}
				// When the current table name was not in the table list, found is false and its
				// columns are skipped.
				if (found) {
					SchemaColumn c = new SchemaColumn();
					//
					// Fill columns in SchemaColumn info class C
					//
					c.COLUMN_NAME = (colrow.IsNull("COLUMN_NAME"))?(null):(Convert.ToString(colrow["COLUMN_NAME"]));
					// Each optional numeric field below uses the same pattern: null or empty text
					// gives Specified false and 0 or false, and any other value is converted.
					if (colrow.IsNull("COLUMN_PROPID") || colrow["COLUMN_PROPID"].ToString().Length == 0) {
						c.COLUMN_PROPIDSpecified = false;
						c.COLUMN_PROPID = 0;
					}
					else {
						c.COLUMN_PROPIDSpecified = true;
						c.COLUMN_PROPID = Convert.ToInt64(colrow["COLUMN_PROPID"]);
					}
					if (colrow.IsNull("ORDINAL_POSITION") || colrow["ORDINAL_POSITION"].ToString().Length == 0) {
						c.ORDINAL_POSITIONSpecified = false;
						c.ORDINAL_POSITION = 0;
					}
					else {
						c.ORDINAL_POSITIONSpecified = true;
						c.ORDINAL_POSITION = Convert.ToInt64(colrow["ORDINAL_POSITION"]);
					}
					if (colrow.IsNull("COLUMN_HASDEFAULT") || colrow["COLUMN_HASDEFAULT"].ToString().Length == 0) {
						c.COLUMN_HASDEFAULTSpecified = false;
						c.COLUMN_HASDEFAULT = false;
					}
					else {
						c.COLUMN_HASDEFAULTSpecified = true;
						c.COLUMN_HASDEFAULT = Convert.ToBoolean(colrow["COLUMN_HASDEFAULT"]);
					}		
					if (colrow.IsNull("COLUMN_FLAGS") || colrow["COLUMN_FLAGS"].ToString().Length == 0) {
						c.COLUMN_FLAGSSpecified = false;
						c.COLUMN_FLAGS = 0;
					}
					else {
						c.COLUMN_FLAGSSpecified = true;
						c.COLUMN_FLAGS = Convert.ToInt32(colrow["COLUMN_FLAGS"]);
					}		
					if (colrow.IsNull("IS_NULLABLE") || colrow["IS_NULLABLE"].ToString().Length == 0) {
						c.IS_NULLABLESpecified = false;
						c.IS_NULLABLE = false;
					}
					else {
						c.IS_NULLABLESpecified = true;
						c.IS_NULLABLE = (colrow["IS_NULLABLE"].ToString().ToLower().IndexOf("yes") != -1);
					}		
					// DATA_TYPE arrives as a numeric OLE DB type code and is turned into the
					// OleDbType member name. A code with no named member becomes its digits, and
					// MapFrameworkType then throws, ending the whole read.
					c.DATA_TYPE = ((OleDbType) Convert.ToInt32(colrow["DATA_TYPE"])).ToString();
					c.FRAMEWORK_TYPE = MapFrameworkType(c.DATA_TYPE);
					c.SQL_TYPE = MapSqlType(c.DATA_TYPE);
					c.OLEDB_TYPE = c.DATA_TYPE;
					// The comparison ignores case, but DATA_TYPE is always an enum name here, so
					// only "Currency" sets IS_CURRENCY.
					if (c.DATA_TYPE.ToLower() == "currency") {
						c.IS_CURRENCY = true;
					}
					else {
						c.IS_CURRENCY = false;
					}
					if (colrow.IsNull("COLUMN_DEFAULT")) {
						c.COLUMN_DEFAULT = null;
					}
					else {
						string s = Convert.ToString(colrow["COLUMN_DEFAULT"]);
						// For Boolean columns, default text containing "yes" becomes "true" and
						// text containing "no" becomes "false". The checks run in that order, so
						// text containing both ends as "false"; other types keep the provider's
						// text.
						if (c.OLEDB_TYPE == "Boolean") {
							if (s.ToLower().IndexOf("yes") != -1) {
								s = "true";
							}
							if (s.ToLower().IndexOf("no") != -1) {
								s = "false";
							}
						}
						c.COLUMN_DEFAULT = s;
					}
					if (colrow.IsNull("CHARACTER_MAXIMUM_LENGTH") || colrow["CHARACTER_MAXIMUM_LENGTH"].ToString().Length == 0 ) {
						c.CHARACTER_MAXIMUM_LENGTHSpecified = false;
						c.CHARACTER_MAXIMUM_LENGTH = 0;
					}
					else {
						c.CHARACTER_MAXIMUM_LENGTHSpecified = true;
						c.CHARACTER_MAXIMUM_LENGTH = Convert.ToInt64(colrow["CHARACTER_MAXIMUM_LENGTH"]);
					}		
					if (colrow.IsNull("CHARACTER_OCTET_LENGTH") || colrow["CHARACTER_OCTET_LENGTH"].ToString().Length == 0 ) {
						c.CHARACTER_OCTET_LENGTHSpecified = false;
						c.CHARACTER_OCTET_LENGTH = 0;
					}
					else {
						c.CHARACTER_OCTET_LENGTHSpecified = true;
						c.CHARACTER_OCTET_LENGTH = Convert.ToInt64(colrow["CHARACTER_OCTET_LENGTH"]);
					}		
					if (colrow.IsNull("NUMERIC_PRECISION") || colrow["NUMERIC_PRECISION"].ToString().Length == 0 ) {
						c.NUMERIC_PRECISIONSpecified = false;
						c.NUMERIC_PRECISION = 0;
					}
					else {
						c.NUMERIC_PRECISIONSpecified = true;
						c.NUMERIC_PRECISION = Convert.ToInt32(colrow["NUMERIC_PRECISION"]);
					}		
					if (colrow.IsNull("NUMERIC_SCALE") || colrow["NUMERIC_SCALE"].ToString().Length == 0 ) {
						c.NUMERIC_SCALESpecified = false;
						c.NUMERIC_SCALE = 0;
					}
					else {
						c.NUMERIC_SCALESpecified = true;
						c.NUMERIC_SCALE = Convert.ToInt16(colrow["NUMERIC_SCALE"]);
					}		
					if (colrow.IsNull("DATETIME_PRECISION") || colrow["DATETIME_PRECISION"].ToString().Length == 0 ) {
						c.DATETIME_PRECISIONSpecified = false;
						c.DATETIME_PRECISION = 0;
					}
					else {
						c.DATETIME_PRECISIONSpecified = true;
						c.DATETIME_PRECISION = Convert.ToInt64(colrow["DATETIME_PRECISION"]);
					}		
					c.CHARACTER_SET_CATALOG = (colrow.IsNull("CHARACTER_SET_CATALOG"))?(null):(Convert.ToString(colrow["CHARACTER_SET_CATALOG"]));
					c.CHARACTER_SET_SCHEMA = (colrow.IsNull("CHARACTER_SET_SCHEMA"))?(null):(Convert.ToString(colrow["CHARACTER_SET_SCHEMA"]));
					c.CHARACTER_SET_NAME = (colrow.IsNull("CHARACTER_SET_NAME"))?(null):(Convert.ToString(colrow["CHARACTER_SET_NAME"]));
					c.COLLATION_CATALOG = (colrow.IsNull("COLLATION_CATALOG"))?(null):(Convert.ToString(colrow["COLLATION_CATALOG"]));
					c.COLLATION_SCHEMA = (colrow.IsNull("COLLATION_SCHEMA"))?(null):(Convert.ToString(colrow["COLLATION_SCHEMA"]));
					c.COLLATION_NAME = (colrow.IsNull("COLLATION_NAME"))?(null):(Convert.ToString(colrow["COLLATION_NAME"]));
					c.DOMAIN_CATALOG = (colrow.IsNull("DOMAIN_CATALOG"))?(null):(Convert.ToString(colrow["DOMAIN_CATALOG"]));
					c.DOMAIN_SCHEMA = (colrow.IsNull("DOMAIN_SCHEMA"))?(null):(Convert.ToString(colrow["DOMAIN_SCHEMA"]));
					c.DOMAIN_NAME = (colrow.IsNull("DOMAIN_NAME"))?(null):(Convert.ToString(colrow["DOMAIN_NAME"]));
					c.DESCRIPTION = (colrow.IsNull("DESCRIPTION"))?(null):(Convert.ToString(colrow["DESCRIPTION"]));
					//
					// Logic to fill in extra columns
					//
					if ((c.COLUMN_FLAGS&0x20) != 0) {
						c.IS_NULLABLE = true;
						c.IS_NULLABLESpecified = true;
					}
					else {
						c.IS_NULLABLE = false;
					}
					// IS_LONGSpecified is set only when bit 0x80 is present; otherwise only the
					// value is set to false.
					if ((c.COLUMN_FLAGS&0x80) != 0) {
						c.IS_LONG = true;
						c.IS_LONGSpecified = true;
					}
					else {
						c.IS_LONG = false;
					}
					// This step must follow the flag checks, because a primary key column is
					// forced non-nullable whatever the flags said.
					if (pkref.ContainsKey(current_table_name + "@" + c.COLUMN_NAME)) {
						c.PRIMARY_KEY = true;
						c.IS_NULLABLE = false;
					}
					else {
						c.PRIMARY_KEY = false;
					}
					// FOREIGN_KEY holds the referenced table's name; for columns not in fkref it
					// is left as it was.
					if (fkref.ContainsKey(current_table_name + "@" + c.COLUMN_NAME)) {
						c.FOREIGN_KEY = (string) fkref[current_table_name + "@" + c.COLUMN_NAME];
					}
					// IDENTITY is only ever set true here, never false, and the heuristic below
					// may also set it.
					if ((c.COLUMN_FLAGS&0x100) != 0) {
						c.IDENTITY = true;
					}
					// Columns are added to t, which is the object created for the current table
					// name.
					t.AddColumn(c);
				}
			}
			// The last table never meets a name change, so it is added here after the loop.
			if (found) {
				schemaTables.Add(t);
			}
			//
			// Transfer arraylist to normal array
			//
			SchemaTable[] schema = new SchemaTable[schemaTables.Count];
			for (int i = 0 ; i < schemaTables.Count ; ++i) {
				schema[i] = (SchemaTable) schemaTables[i];
			}
			//
			// If the identity heuristic is active, we check in the table for any PK integer columns. If there is more than one we do not perform any action.
			// If there is only one then it becomes a READ_ONLY field and an IDENTITY field. This is required for compatibility with MS-SQL.
			//
			if (myconfig.IdentityHeuristic) {
				// Only a table with exactly one Integer primary key column is changed. With two or
				// more such columns, multiple_pk_int becomes true and nothing is set.
				foreach (SchemaTable current in schema) {
					bool found_pk_int = false;
					bool multiple_pk_int = false;
					SchemaColumn foundcol = null;
					// Only columns the table reports as primary key columns are inspected. The
					// type must be exactly the OleDbType name "Integer", so BigInt or SmallInt
					// keys do not count.
					foreach (SchemaColumn c in current.PRIMARY_KEY_COLUMNS) {
						if (c.DATA_TYPE == "Integer") {
							if (found_pk_int) {
								multiple_pk_int = true;
							}
							else {
								found_pk_int = true;
								foundcol = c;
							}
						}
					}
					// Example: a table keyed on one Integer column gets that column marked
					// IDENTITY and READ_ONLY, while a table keyed on two Integer columns is left
					// unchanged.
					if (found_pk_int && !multiple_pk_int) {
						foundcol.IDENTITY = true;
						foundcol.READ_ONLY = true;
					}
				}
			}
			conn.Close();
			//
			// Fill Schema info class
			//
			Schema result = new Schema();
			// SOURCE carries only the provider and data source, without the security or catalog
			// parts, e.g. "Schema=OLEDB;Provider=P;Data Source=d.mdb;".
			result.SOURCE = "Schema=OLEDB;Provider=" + myconfig.Provider + ";Data Source=" + myconfig.DataSource + ";";
			result.TABLES = schema;
			return result;
		}
		//
		// NAME
		//		MapOleDbType
		//
		// SYNOPSYS
		//		Convert from literal string to OleDbType
		//
		public static OleDbType MapOleDbType(string s) {
			// Parsing ignores case, so "integer" yields OleDbType.Integer; a name that is not an
			// OleDbType member makes Enum.Parse throw ArgumentException.
			return (OleDbType) Enum.Parse(typeof(OleDbType), s, true);
		}
		//
		// NAME
		//		Support for FrameworkType, SqlType
		//
		// SYNOPSYS
		//		Translate database specific types to standard types usable generically for the framework and for SQL.
		//
		private string MapFrameworkType(string s) {
			// Takes the OleDbType names produced in ReadSchema and returns a framework type name
			// as text. Types with no counterpart return the text "null", not a null reference, and
			// any unlisted name throws BugcheckException, which aborts the schema read.
			switch (s) {
						case "BigInt": return "Int64";
						case "Binary": return "Byte[]";
						case "Boolean": return "Boolean";
						case "BSTR": return "String";
						case "Char": return "String";
						case "Currency": return "Decimal";
						case "Date": return "DateTime";
						case "DBDate": return "DateTime";
						case "DBTime": return "TimeSpan";
						case "DBTimeStamp": return "DateTime";
						case "Decimal": return "Decimal";
						case "Double": return "Double";
						case "Empty": return "null";
						case "Error": return "Exception";
						case "Filetime": return "DateTime";
						case "Guid": return "Guid";
						case "IDispatch": return "Object";
						case "Note  ": return "null";
						case "Integer": return "Int32";
						case "IUnknown": return "Object";
						case "LongVarBinary": return "Byte[]";
						case "LongVarChar": return "String";
						case "LongVarWChar": return "String";
						case "Numeric": return "Decimal";
						case "PropVariant": return "Object";
						case "Single": return "Single";
						case "SmallInt": return "Int16";
						case "TinyInt": return "SByte";
						case "UnsignedBigInt": return "UInt64";
						case "UnsignedInt": return "UInt32";
						case "UnsignedSmallInt": return "UInt16";
						case "UnsignedTinyInt": return "Byte";
						case "VarBinary": return "Byte[]";
						case "VarChar": return "String";
						case "Variant": return "Object";
						case "VarNumeric": return "Decimal";
						case "VarWChar": return "String";
						case "WChar": return "String";
			}
			throw new BugcheckException("Unrecognised type: " + s);
		}
		/// <summary>
		/// Uses the same keys as MapFrameworkType. Unsigned types map to the signed SQL name of the
		/// same width, e.g. UnsignedInt to "Int", and types without a SQL counterpart return the
		/// text "null".
		/// </summary>
		private string MapSqlType(string s) {
			switch (s) {
						case "BigInt": return "BigInt";
						case "Binary": return "Binary";
						case "Boolean": return "Bit";
						case "BSTR": return "VarChar";
						case "Char": return "Char";
						case "Currency": return "Money";
						case "Date": return "Datetime";
						case "DBDate": return "Datetime";
						case "DBTime": return "Datetime";
						case "DBTimeStamp": return "Datetime";
						case "Decimal": return "Decimal";
						case "Double": return "Float";
						case "Empty": return "null";
						case "Error": return "null";
						case "Filetime": return "DateTime";
						case "Guid": return "UniqueIdentifier";
						case "IDispatch": return "null";
						case "Note  ": return "null";
						case "Integer": return "Int";
						case "IUnknown": return "null";
						case "LongVarBinary": return "Image";
						case "LongVarChar": return "Text";
						case "LongVarWChar": return "NText";
						case "Numeric": return "Decimal";
						case "PropVariant": return "null";
						case "Single": return "Real";
						case "SmallInt": return "SmallInt";
						case "TinyInt": return "TinyInt";
						case "UnsignedBigInt": return "BigInt";
						case "UnsignedInt": return "Int";
						case "UnsignedSmallInt": return "SmallInt";
						case "UnsignedTinyInt": return "TinyInt";
						case "VarBinary": return "VarBinary";
						case "VarChar": return "VarChar";
						case "Variant": return "null";
						case "VarNumeric": return "null";
						case "VarWChar": return "NVarChar";
						case "WChar": return "NChar";
			}
			throw new BugcheckException("Unrecognised type: " + s);
		}
	}
}
