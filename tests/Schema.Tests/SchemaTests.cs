/*
 * Runs a compiled template against copies of sample data and checks what it writes or the errors
 * it reports. The constructor copies the data tree and the template's .atc into a per-test folder,
 * and Dispose restores the current directory and deletes that folder. Run reads an agent file
 * under generate/, lets a test change its SchemaGeneratorConfig, loads and runs the template, and
 * returns the failure message. Output and Saved read the text output and the saved .ads schema.
 * MakeDatabase must run before the OLE DB runs that read a database.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DALSATO.GEN;
using TEST;
using Xunit;

// Each test runs the compiled sample template "08 - Schema Input" in a copy of the sample project
// (samples/), as AGEN does once the template is loaded: GeneratorConfig.ReadConfig, then
// Generator.GenerateTemplate (here in this domain rather than through DomainManager's sandbox).
public class SchemaTests : IDisposable
{
	const string Uid = "c0602198-6b47-477e-9a12-235670548a98";
	/// <summary>
	/// xUnit creates a new instance for each test, so each test gets its own folder and copy.
	/// </summary>
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "schema" + Guid.NewGuid().ToString("N"))).FullName;
	readonly string gen;
	// The OLE DB and SQL Server generators, kept out of generate/ so Generate All runs without a database.
	const string Db = "../databases/";
	/// <summary>
	/// Captured before any test changes the directory. Dispose restores it first, moving the
	/// process out of the folder MakeDatabase may have made current before that folder is deleted.
	/// </summary>
	readonly string cwd = Directory.GetCurrentDirectory();

	public SchemaTests()
	{
		string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
		foreach (string f in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
			File.Copy(f, Path.Combine(Directory.CreateDirectory(Path.GetDirectoryName(dir + f.Substring(data.Length))).FullName, Path.GetFileName(f)));
		gen = Path.Combine(dir, "generate");
		// The .atc is found relative to the test's bin folder, five levels up in the build output.
		string atc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../bin/samples/templates/bin", Uid + ".atc");
		File.Copy(atc, Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "templates", "bin")).FullName, Uid + ".atc"));
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(cwd);
		Directory.Delete(dir, true);
	}

	// Returns the generator's failure message, "" when it succeeded.
	string Run(string agent, Action<SchemaGeneratorConfig> change = null)
	{
		// Agent paths are relative to generate/; the Db prefix reaches the sibling databases/
		// folder.
		GeneratorConfig cfg = GeneratorConfig.ReadConfig(Path.Combine(gen, agent));
		if (change != null) change(cfg.SchemaGeneratorConfig);
		string message;
		// The Boolean result is ignored; callers check the message, which is "" on success.
		TemplateAssembly.LoadTemplate(cfg.AssemblyPath, cfg.AssemblyName).GenerateTemplate(false, null, cfg, false, out message);
		return message;
	}

	string Output(string file) { return File.ReadAllText(Path.Combine(dir, "output", file)); }

	Schema Saved(string file)
	{
		using (StreamReader r = new StreamReader(Path.Combine(gen, file)))
			return (Schema) new XmlSerializer(typeof(Schema)).Deserialize(r);
	}

	void MakeDatabase()
	{
		Directory.SetCurrentDirectory(Path.Combine(dir, "databases"));
		// Builds the invoices database with the OLE DB driver from invoices.sql in databases/.
		DatabaseScript.Main(new string[] { "/driver:System.Data.OleDb", "/script:invoices.sql" });
	}

	[Fact]
	public void XmlHelperReadsSchemaFileAndSavesItAgain()
	{
		Assert.Equal("", Run("SchemaXml.agent"));

		string o = Output("SchemaXml.txt");
		// Each table is listed with its columns, followed by an empty line.
		Assert.Contains("--\nAUTHOR\n  ID\n  NAME\n  \nBOOK\n  ID\n  AUTHOR_ID\n  PRICE\n  \n--", o);
		Assert.Contains("Schema=SQLServer;Data Source=localhost;Initial Catalog=Library;", o);
		Assert.Contains("generated using 'Xml' schema", o);
		Assert.Contains("--\nAUTHOR\n  ID\n  \nBOOK\n  ID\n  \n--", o);

		SchemaColumn[] book = Saved("SchemaXml.ads").TABLES[1].COLUMNS;
		Assert.Equal("AUTHOR", book[1].FOREIGN_KEY);
		Assert.Equal("Money", book[2].SQL_TYPE);
		Assert.True(book[2].IS_CURRENCY);
	}

	[Fact]
	public void OleDbHelperReadsDatabaseMadeByDbtWithMappedTypes()
	{
		MakeDatabase();
		Assert.Equal("", Run(Db + "SchemaOleDb.agent"));

		string o = Output("SchemaOleDb.txt");
		Assert.Contains("--\nCUSTOMER\n  ID\n  NAME1\n  NOTES\n  ACTIVE\n  \nINVOICE\n  CUSTOMER_ID\n  NUMBER1\n  QUANTITY\n", o);
		Assert.DoesNotContain("CUSTOMER_NAMES", o);
		Assert.Contains("generated using 'OleDb' schema", o);
		// The second block lists only the key columns, matching the PK flags checked below.
		Assert.Contains("--\nCUSTOMER\n  ID\n  \nINVOICE\n  CUSTOMER_ID\n  NUMBER1\n  \n--", o);

		Schema s = Saved(Db + "SchemaOleDb.ads");
		Assert.Equal(2, s.TABLES.Length);
		// One entry per column: name, OLE DB type, framework type and SQL type, then any flags,
		// all joined with "|".
		Assert.Equal(
			"ID Integer Int32 Int PK IDENTITY|NAME1 WChar String NChar|NOTES WChar String NChar LONG|ACTIVE Boolean Boolean Bit =true|" +
			"CUSTOMER_ID Integer Int32 Int PK FK:CUSTOMER|NUMBER1 Integer Int32 Int PK|QUANTITY SmallInt Int16 SmallInt|" +
			"ISSUED Date DateTime Datetime|TOTAL Currency Decimal Money CURRENCY|RATE Numeric Decimal Decimal",
			String.Join("|", s.TABLES.SelectMany(t => t.COLUMNS).Select(c => c.COLUMN_NAME + " " + c.OLEDB_TYPE + " " + c.FRAMEWORK_TYPE + " " +
				c.SQL_TYPE + (c.PRIMARY_KEY ? " PK" : "") + (c.IDENTITY ? " IDENTITY" : "") + (c.IS_LONG ? " LONG" : "") +
				(c.IS_CURRENCY ? " CURRENCY" : "") + (c.FOREIGN_KEY != null ? " FK:" + c.FOREIGN_KEY : "") +
				(c.COLUMN_DEFAULT != null ? " =" + c.COLUMN_DEFAULT : ""))));
		Assert.Equal(40, s.TABLES[0].COLUMNS[1].CHARACTER_MAXIMUM_LENGTH);
		Assert.Equal(2, s.TABLES[1].COLUMNS[5].NUMERIC_SCALE);
	}

	[Fact]
	public void SqlServerHelperReportsMissingNamesThenTheFailedConnection()
	{
		// The settings are checked before any connection is made, and the message ends with the
		// first problem found.
		Assert.EndsWith("Must specify a database name (-database xxxxx)", Run(Db + "SchemaSqlServer.agent", c => c.SqlServerHelperConfig.DatabaseName = ""));
		Assert.EndsWith("Must specify a server name (-server xxxxx)", Run(Db + "SchemaSqlServer.agent", c => c.SqlServerHelperConfig.ServerName = null));

		// With both names present the connection attempt fails, and no output file is written.
		Assert.Contains("Snix_Connect", Run(Db + "SchemaSqlServer.agent"));
		Assert.False(File.Exists(Path.Combine(dir, "output", "SchemaSqlServer.txt")));
	}

	[Theory]
	[InlineData(true, "sa", null, "Cannot have a username or password with windows authentication")]
	[InlineData(false, "sa", null, "Password missing (-password xxxxx)")]
	[InlineData(false, null, null, "Username missing or select windows authentication (-username xxxxx or -windows)")]
	public void SqlServerHelperChecksAuthenticationSettings(bool windows, string user, string password, string error)
	{
		Assert.EndsWith(error, Run(Db + "SchemaSqlServer.agent", c =>
		{
			c.SqlServerHelperConfig.WindowsAuthentication = windows;
			c.SqlServerHelperConfig.Username = user;
			c.SqlServerHelperConfig.Password = password;
		}));
	}

	[Fact]
	public void OleDbHelperNeedsProviderAndSource()
	{
		Assert.EndsWith("Must specify a provider type (-provider xxxxx)", Run(Db + "SchemaOleDb.agent", c => c.OleDbHelperConfig.Provider = null));
		Assert.EndsWith("Must specify a data source (-source xxxxx)", Run(Db + "SchemaOleDb.agent", c => c.OleDbHelperConfig.DataSource = null));
	}

	[Fact]
	public void IdentityHeuristicMarksOnlyASingleIntegerKey()
	{
		MakeDatabase();
		// With IdentityHeuristic on, CUSTOMER's single integer key becomes a read-only identity
		// column, while INVOICE's three-column key gets none.
		Assert.Equal("", Run(Db + "SchemaOleDb.agent", c => c.OleDbHelperConfig.IdentityHeuristic = true));

		Schema s = Saved(Db + "SchemaOleDb.ads");
		Assert.True(s.TABLES[0].IDENTITY_COLUMN.READ_ONLY);
		Assert.Null(s.TABLES[1].IDENTITY_COLUMN);
		Assert.DoesNotContain(s.TABLES[1].COLUMNS, c => c.READ_ONLY);
	}

	[Fact]
	public void SchemaSourceMustBeNamed()
	{
		// UNKNOWN is rejected by name before any schema source is read.
		Assert.Contains("Unrecognised database type '", Run("SchemaXml.agent", c => c.DatabaseType = DatabaseType.UNKNOWN));
		Assert.EndsWith("XML schema input file not specified", Run("SchemaXml.agent", c => c.XmlHelperConfig.Filename = ""));
	}
}
