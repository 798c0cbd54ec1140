/*
 * Tests the DBT script tool by calling DatabaseScript.Main in the test process, with Console
 * output and input swapped for in-memory writers and readers. This lets each test feed prompt
 * input and check the printed text. Script writes one SQL script of GO-separated batches, one of
 * which inserts into a missing table. Count then opens the database file through the SQLite client
 * to see which rows arrived. Each test works in its own temporary folder, deleted by Dispose.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using TEST;
using Xunit;

// Each test starts DBT at its Main, as the command line does, and reads what it prints.
public class DbtTests : IDisposable
{
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dbt" + Guid.NewGuid().ToString("N"))).FullName;

	public void Dispose() { Directory.Delete(dir, true); }

	static string Run(string input, params string[] args)
	{
		// The real console streams are saved and put back in finally, so a Main that throws does
		// not leave later code writing into this test's writer.
		TextWriter o = Console.Out;
		TextReader i = Console.In;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		Console.SetIn(new StringReader(input));
		try { DatabaseScript.Main(args); }
		finally { Console.SetOut(o); Console.SetIn(i); }
		return w.ToString();
	}

	static long Count(string file, string table)
	{
		using (SqliteConnection c = new SqliteConnection("Data Source=" + file))
		{
			c.Open();
			// SQLite returns COUNT(*) as a 64-bit integer, hence the cast to long.
			return (long) new SqliteCommand("SELECT COUNT(*) FROM [" + table + "]", c).ExecuteScalar();
		}
	}

	string Script(string header)
	{
		// header adds the leading -- directive lines. The body keeps a block comment across lines,
		// a lowercase go and a trailing -- comment, and its third batch inserts into NOSUCH, so
		// only row 1 should land.
		string script = Path.Combine(dir, "x.sql");
		File.WriteAllText(script, header +
			"-- Section: Tables\n" +
			"CREATE TABLE [SUPPLIER] ([ID] Integer NOT NULL, /* a comment\n over lines */ [NAME1] Text(32),\n" +
			"\tCONSTRAINT [PK] PRIMARY KEY ([ID]))\nGO\n" +
			"-- Section: Data\n" +
			"INSERT INTO [SUPPLIER] VALUES (1, 'A') -- first\ngo\n" +
			"INSERT INTO [NOSUCH] VALUES (2)\nGO\n" +
			"INSERT INTO [SUPPLIER] VALUES (3, 'C')\nGO\n");
		return script;
	}

	[Fact]
	public void HelpShowsUsage()
	{
		Assert.Contains("Usage: DBT /driver:{ driver } /script:filename /connect:string", Run("", "/?"));
	}

	[Fact]
	public void OleDbScriptCreatesDatabaseAndStopsAtFailingBatch()
	{
		string db = Path.Combine(dir, "f.mdb");
		// The file is pre-filled so the create directive meets an existing database; the test
		// expects one f.mdb.*.tmp file beside it afterwards.
		File.WriteAllText(db, "old");
		string o = Run("", "/driver:System.Data.OleDb", "/script:" + Script(
			"-- OleDb.Jet.CreateDatabase " + db + "\n-- Connect: Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db + "\n"));

		Assert.Contains("Database ... created '" + db + "'", o);
		Assert.Single(Directory.GetFiles(dir, "f.mdb.*.tmp"));
		Assert.Contains("\nTables\n", o);
		Assert.Contains("\nData\n", o);
		// The script line number is 11: two header lines, then Section Tables at 3, the CREATE
		// batch through GO at 7, Section Data at 8, the first INSERT at 9, go at 10 and the NOSUCH
		// insert at 11.
		Assert.Contains("ERROR (11) : ", o);
		// Only row 1 exists, so execution stopped at the failing batch and the insert of row 3
		// never ran.
		Assert.Equal(1, Count(db, "SUPPLIER"));
	}

	[Fact]
	public void OdbcScriptRunsThroughSqliteDriver()
	{
		string db = Path.Combine(dir, "o.db");
		// No command-line driver or connection: both come only from the script's header lines.
		string o = Run("", "/script:" + Script("-- Driver: System.Data.Odbc\n-- Connect: Driver=SQLite3;Database=" + db + "\n"));

		Assert.Contains("ERROR (11) : ", o);
		Assert.Contains("no such table", o);
		Assert.Equal(1, Count(db, "SUPPLIER"));
	}

	[Fact]
	public void PromptReportsFailingBatchAndGoesOnUntilQuit()
	{
		string db = Path.Combine(dir, "p.db");
		SqliteConnection.CreateFile(db);
		// Prompt input is read batch by batch up to each GO. The failing SELECT is reported and
		// the two-line INSERT still runs. quit ends the session, so the insert of 2 is never read
		// and T keeps one row.
		string o = Run("CREATE TABLE [T] ([A] Integer)\nGO\nSELECT * FROM [NOSUCH]\nGO\nINSERT INTO [T]\n VALUES (1)\nGO\nquit\nGO\nINSERT INTO [T] VALUES (2)\nGO\n",
			"/driver:System.Data.OleDb", "/connect:Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db);

		Assert.Contains("\n>", o);
		Assert.Contains("no such table", o);
		// At the prompt a failing batch prints the provider's message without the ERROR prefix
		// used for script failures.
		Assert.DoesNotContain("ERROR", o);
		Assert.Equal(1, Count(db, "T"));
	}

	[Fact]
	public void SqlClientWithoutServerIsReported()
	{
		// No /driver is given; Connect Timeout=1 limits the wait for the absent server to one
		// second.
		string o = Run("", "/connect:Server=localhost;Database=X;User ID=sa;Password=x;Connect Timeout=1");
		Assert.Contains("ERROR : ", o);
		Assert.DoesNotContain("Database ... open", o);
	}

	/// <summary>
	/// Each row pairs an expected error with its arguments; the trailing inline values fill the
	/// params array.
	/// </summary>
	[Theory]
	[InlineData("ERROR : Only a single '/driver:' parameter is allowed", "/driver:System.Data.OleDb", "/driver:System.Data.Odbc")]
	[InlineData("ERROR : /driver must be 'SqlClient' or 'OleDb' or 'Odbc'", "/driver:Oracle", "/connect:x")]
	[InlineData("ERROR : Script file 'none.sql' does not exist", "/script:none.sql")]
	[InlineData("ERROR : Must specify /connect", "/driver:System.Data.OleDb")]
	public void BadCommandLineIsReported(string error, params string[] args)
	{
		Assert.Contains(error, Run("", args));
	}
}
