// Stands in for ADOX (the COM catalog of Jet): CatalogClass.Create makes the database named by the
// connection string's "Data Source" as an empty SQLite file, which the OleDb stand-in opens.
using System.IO;
using Mono.Data.Sqlite;

namespace ADOX
{
	internal class CatalogClass
	{
		public void Create(string connect)
		{
			string file = System.Data.OleDb.OleDbConnection.DataSource(connect);
			if (File.Exists(file)) throw new IOException("Database '" + file + "' already exists");
			SqliteConnection.CreateFile(file);
		}
	}
}
