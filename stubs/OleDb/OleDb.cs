// Stands in for System.Data.OleDb (Mono's throws "not implemented"): the members the project calls,
// over SQLite through Mono.Data.Sqlite. The database is the file named by "Data Source"; the
// Access-style SQL ([names], "?" parameters bound in order) runs on SQLite unchanged.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal enum OleDbType
	{
		SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, Boolean = 11, Decimal = 14,
		UnsignedTinyInt = 17, BigInt = 20, Guid = 72, Binary = 128, WChar = 130, Numeric = 131, VarWChar = 202
	}

	internal static class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Primary_Keys = new Guid("c8b5224a-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Foreign_Keys = new Guid("c8b522c4-5cf3-11ce-ade5-00aa0044773d");
	}

	internal class OleDbConnection
	{
		internal readonly SqliteConnection con;
		readonly string file;

		public OleDbConnection(string connectionString)
		{
			file = DataSource(connectionString);
			SqliteConnectionStringBuilder b = new SqliteConnectionStringBuilder();
			b.DataSource = file;
			b.FailIfMissing = true;
			con = new SqliteConnection(b.ConnectionString);
		}

		internal static string DataSource(string connectionString)
		{
			DbConnectionStringBuilder b = new DbConnectionStringBuilder();
			b.ConnectionString = connectionString;
			return Convert.ToString(b["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
		}

		public void Open() { con.Open(); }
		public void Close() { con.Close(); }
		OleDbTransaction active;

		// As with OLE DB, a connection runs one transaction at a time; a deferred BEGIN lets
		// another connection to the same file start one meanwhile.
		public OleDbTransaction BeginTransaction()
		{
			if (active != null && active.trn.Connection != null)
				throw new InvalidOperationException("OleDbConnection does not support parallel transactions.");
			return active = new OleDbTransaction(con.BeginTransaction(true));
		}

		// Restrictions are { catalog, schema, table name, table type or column name }.
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable t = new DataTable();
			if (schema == OleDbSchemaGuid.Tables)
			{
				AddColumns(t, typeof(string), "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE", "TABLE_GUID", "DESCRIPTION");
				AddColumns(t, typeof(long), "TABLE_PROPID");
				AddColumns(t, typeof(DateTime), "DATE_CREATED", "DATE_MODIFIED");
				// Unlike the Jet provider, which reports each table's own creation and
				// modification dates, every row here gets the database file's creation and
				// last-write times.
				foreach (object[] r in Query("SELECT name, CASE WHEN type = 'view' THEN 'VIEW' WHEN name LIKE 'sqlite%' THEN 'SYSTEM TABLE' ELSE 'TABLE' END FROM sqlite_master WHERE type IN ('table', 'view') ORDER BY name"))
					if (Match(restrictions, 2, r[0]) && Match(restrictions, 3, r[1]))
						t.Rows.Add(null, null, r[0], r[1], null, null, null, File.GetCreationTime(file), File.GetLastWriteTime(file));
			}
			else if (schema == OleDbSchemaGuid.Columns)
			{
				// The real COLUMNS rowset also has COLUMN_GUID and TYPE_GUID columns, and this
				// table has neither.
				AddColumns(t, typeof(string), "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME");
				AddColumns(t, typeof(long), "COLUMN_PROPID", "ORDINAL_POSITION");
				AddColumns(t, typeof(bool), "COLUMN_HASDEFAULT");
				AddColumns(t, typeof(string), "COLUMN_DEFAULT");
				AddColumns(t, typeof(long), "COLUMN_FLAGS");
				AddColumns(t, typeof(string), "IS_NULLABLE");
				AddColumns(t, typeof(int), "DATA_TYPE");
				AddColumns(t, typeof(long), "CHARACTER_MAXIMUM_LENGTH", "CHARACTER_OCTET_LENGTH");
				AddColumns(t, typeof(int), "NUMERIC_PRECISION");
				AddColumns(t, typeof(short), "NUMERIC_SCALE");
				AddColumns(t, typeof(long), "DATETIME_PRECISION");
				AddColumns(t, typeof(string), "CHARACTER_SET_CATALOG", "CHARACTER_SET_SCHEMA", "CHARACTER_SET_NAME", "COLLATION_CATALOG",
					"COLLATION_SCHEMA", "COLLATION_NAME", "DOMAIN_CATALOG", "DOMAIN_SCHEMA", "DOMAIN_NAME", "DESCRIPTION");
				foreach (object[] r in Query("SELECT m.name, p.cid, p.name, p.type, p.\"notnull\", p.dflt_value FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type IN ('table', 'view') ORDER BY m.name, p.cid"))
					if (Match(restrictions, 2, r[0]) && Match(restrictions, 3, r[2]))
						t.Rows.Add(ColumnRow(t.NewRow(), r));
			}
			else if (schema == OleDbSchemaGuid.Primary_Keys)
			{
				// The real PRIMARY_KEYS rowset also has catalog, schema, ordinal and key-name
				// columns. This one has only table and column name, and the restrictions are
				// ignored.
				AddColumns(t, typeof(string), "TABLE_NAME", "COLUMN_NAME");
				foreach (object[] r in Query("SELECT m.name, p.name FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND p.pk > 0 ORDER BY m.name, p.pk"))
					t.Rows.Add(r);
			}
			else if (schema == OleDbSchemaGuid.Foreign_Keys)
			{
				// As with primary keys, only three of the real FOREIGN_KEYS columns are filled,
				// and the restrictions are ignored.
				AddColumns(t, typeof(string), "PK_TABLE_NAME", "FK_TABLE_NAME", "FK_COLUMN_NAME");
				foreach (object[] r in Query("SELECT f.\"table\", m.name, f.\"from\" FROM sqlite_master m, pragma_foreign_key_list(m.name) f WHERE m.type = 'table'"))
					t.Rows.Add(r);
			}
			else throw new ArgumentException("Schema " + schema + " is not supported");
			return t;
		}

		static void AddColumns(DataTable t, Type type, params string[] names)
		{
			foreach (string n in names) t.Columns.Add(n, type);
		}

		static bool Match(object[] restrictions, int i, object value)
		{
			return restrictions == null || restrictions.Length <= i || restrictions[i] == null || Equals(restrictions[i], value);
		}

		List<object[]> Query(string sql)
		{
			List<object[]> rows = new List<object[]>();
			using (SqliteCommand c = new SqliteCommand(sql, con))
			using (SqliteDataReader rd = c.ExecuteReader())
				while (rd.Read())
				{
					object[] r = new object[rd.FieldCount];
					rd.GetValues(r);
					rows.Add(r);
				}
			return rows;
		}

		// r is { table, cid, name, declared type, notnull, default }. The declared type, e.g. Text(32),
		// Memo, Integer, Numeric(12,4), Currency, YesNo, Date, LongBinary, gives the OLE DB type; a text or
		// binary type without a length is a long column.
		static DataRow ColumnRow(DataRow row, object[] r)
		{
			Match m = Regex.Match(Convert.ToString(r[3]), @"^\s*([A-Za-z ]*?)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$");
			string name = m.Groups[1].Value.ToUpperInvariant();
			long? length = m.Groups[2].Success ? long.Parse(m.Groups[2].Value) : (long?) null;
			OleDbType type;
			int? precision = null;
			short? scale = null;
			long flags = Convert.ToInt64(r[4]) == 0 ? 0x20 : 0;
			switch (name)
			{
				case "SMALLINT": case "SHORT": type = OleDbType.SmallInt; precision = 5; break;
				case "COUNTER": case "AUTOINCREMENT": type = OleDbType.Integer; precision = 10; flags |= 0x100; break;
				case "INTEGER": case "INT": case "LONG": type = OleDbType.Integer; precision = 10; break;
				case "BYTE": case "TINYINT": type = OleDbType.UnsignedTinyInt; precision = 3; break;
				case "BIGINT": type = OleDbType.BigInt; precision = 19; break;
				case "SINGLE": case "REAL": type = OleDbType.Single; precision = 7; break;
				case "DOUBLE": case "FLOAT": type = OleDbType.Double; precision = 15; break;
				case "CURRENCY": case "MONEY": type = OleDbType.Currency; precision = 19; break;
				case "NUMERIC": case "DECIMAL":
					type = OleDbType.Numeric;
					precision = length.HasValue ? (int) length.Value : 18;
					scale = m.Groups[3].Success ? short.Parse(m.Groups[3].Value) : (short) 0;
					length = null;
					break;
				case "YESNO": case "BIT": case "BOOLEAN": case "LOGICAL": type = OleDbType.Boolean; break;
				case "DATE": case "TIME": case "DATETIME": case "TIMESTAMP": type = OleDbType.Date; break;
				case "GUID": case "UNIQUEIDENTIFIER": type = OleDbType.Guid; break;
				case "BINARY": case "VARBINARY": case "LONGBINARY": case "BLOB": case "IMAGE": case "OLEOBJECT":
					type = OleDbType.Binary;
					if (length == null) flags |= 0x80;
					break;
				default:
					type = OleDbType.WChar;
					if (length == null) flags |= 0x80;
					break;
			}
			bool text = type == OleDbType.WChar;
			row.ItemArray = new object[] { null, null, r[0], r[2], null, Convert.ToInt64(r[1]) + 1, !(r[5] is DBNull), r[5], flags,
				(flags & 0x20) != 0 ? "YES" : "NO", (int) type, length, text && length.HasValue ? length * 2 : length, precision, scale };
			return row;
		}
	}

	internal class OleDbTransaction
	{
		internal readonly SqliteTransaction trn;
		internal OleDbTransaction(SqliteTransaction trn) { this.trn = trn; }
		public void Commit() { trn.Commit(); }
		public void Rollback() { trn.Rollback(); }
	}

	internal class OleDbParameter
	{
		readonly OleDbType type;
		readonly int size;
		public object Value { get; set; }

		internal OleDbParameter(OleDbType type, int size) { this.type = type; this.size = size; }

		// The value converted to the parameter's type; a string longer than the size is cut to it.
		internal object Bound()
		{
			TypeCode code;
			switch (type)
			{
				case OleDbType.SmallInt: code = TypeCode.Int16; break;
				case OleDbType.Integer: code = TypeCode.Int32; break;
				case OleDbType.BigInt: code = TypeCode.Int64; break;
				case OleDbType.UnsignedTinyInt: code = TypeCode.Byte; break;
				case OleDbType.Single: code = TypeCode.Single; break;
				case OleDbType.Double: code = TypeCode.Double; break;
				case OleDbType.Currency: case OleDbType.Decimal: case OleDbType.Numeric: code = TypeCode.Decimal; break;
				case OleDbType.Boolean: code = TypeCode.Boolean; break;
				case OleDbType.Date: code = TypeCode.DateTime; break;
				case OleDbType.WChar: case OleDbType.VarWChar: code = TypeCode.String; break;
				default: return Value;
			}
			if (Value is DBNull) return Value;
			object v = Convert.ChangeType(Value, code, CultureInfo.InvariantCulture);
			string s = v as string;
			return s != null && size > 0 && s.Length > size ? s.Substring(0, size) : v;
		}
	}

	internal class OleDbParameterCollection : List<OleDbParameter>
	{
		public OleDbParameter Add(string name, OleDbType type) { return Add(name, type, 0); }
		/// <summary>
		/// The name is dropped here, while the real collection keeps it as ParameterName. OLE DB
		/// binds by position in both cases.
		/// </summary>
		public OleDbParameter Add(string name, OleDbType type, int size)
		{
			OleDbParameter p = new OleDbParameter(type, size);
			Add(p);
			return p;
		}
	}

	internal class OleDbCommand
	{
		public string CommandText { get; set; }
		public OleDbConnection Connection { get; set; }
		public OleDbTransaction Transaction { get; set; }
		public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

		public OleDbCommand() { }
		public OleDbCommand(string text, OleDbConnection con) { CommandText = text; Connection = con; }
		public OleDbCommand(string text, OleDbConnection con, OleDbTransaction trn) : this(text, con) { Transaction = trn; }

		public int ExecuteNonQuery()
		{
			// The real command throws when its connection has a pending transaction that
			// Transaction does not name. This stub runs the statement without that check.
			using (SqliteCommand c = Build()) return c.ExecuteNonQuery();
		}

		// Parameters are added unnamed, so SQLite binds them to the "?" marks in order.
		internal SqliteCommand Build()
		{
			SqliteCommand c = new SqliteCommand(CommandText, Connection.con, Transaction == null ? null : Transaction.trn);
			foreach (OleDbParameter p in Parameters) c.Parameters.Add(new SqliteParameter { Value = p.Bound() });
			return c;
		}
	}

	internal class OleDbDataAdapter
	{
		readonly OleDbCommand cmd;
		public OleDbDataAdapter(OleDbCommand cmd) { this.cmd = cmd; }
		public int Fill(DataSet ds)
		{
			using (SqliteCommand c = cmd.Build()) return new SqliteDataAdapter(c).Fill(ds);
		}
	}
}
