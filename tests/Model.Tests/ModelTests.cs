/*
 * Checks the application model from end to end. An AppGen is read from Shop.adx with
 * XmlSerializer, validated, written out and read back, then handed to the database classes, DDL
 * formatters, driver mappings, name formatters, helpers and a small Generator subclass, and what
 * each produces is compared with expected strings. Sample gives every test the same validated
 * model, and TempDir gives each test a fresh folder for the name-map and helper files. Tests set
 * NameMapper.BaseDirectory or the current directory before any code that writes those files runs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using DALSATO.APPGEN;
using DALSATO.APPGEN.STD;
using DALSATO.DBX;
using DALSATO.GEN;
using DALSATO.UTIL;
using Xunit;

// Name maps, CSHelper.dat and the current folder are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
    /// <summary>
    /// One serializer for AppGen serves every read and write in the class.
    /// </summary>
    static readonly XmlSerializer Adx = new XmlSerializer(typeof(AppGen));

    static AppGen Read(string file)
    {
        // The stream is disposed when the using ends, so the file is closed before the model is
        // returned.
        using (Stream s = File.OpenRead(file)) return (AppGen)Adx.Deserialize(s);
    }

    static string Write(AppGen a, string file)
    {
        using (Stream s = File.Create(file)) Adx.Serialize(s, a);
        // Returns the text just written, so two serialisations can be compared as plain strings.
        return File.ReadAllText(file);
    }

    static AppGen Sample()
    {
        AppGen a = Read(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shop.adx"));
        // The tests below check resolved members, such as Field.Parent and EnumForName, only after
        // Validate has run.
        a.Validate();
        return a;
    }

    static string TempDir()
    {
        // The "N" format gives 32 hex digits with no hyphens, so each call makes a new empty
        // folder; the folders are left in place afterwards.
        string d = Path.Combine(Path.GetTempPath(), "model-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    static AppField Field(AppGen a, string cls, string name)
    {
        // Linear search: the first class whose name matches exactly, then the first field of that
        // name in it. The name is compared as written, spaces included ("Delivery Time"). Returns
        // null when either is absent.
        foreach (AppClass c in a.Class)
            if (c.Name == cls)
                foreach (AppField f in c.Field)
                    if (f.Name == name) return f;
        return null;
    }

    [Fact]
    public void AdxIsReadValidatedWrittenAndReadBackUnchanged()
    {
        AppGen a = Sample();
        string dir = TempDir();
        string first = Write(a, Path.Combine(dir, "a.adx"));
        AppGen b = Read(Path.Combine(dir, "a.adx"));
        b.Validate();
        // The second write must match the first character for character, so reading and validating
        // may neither add nor drop anything from the model.
        Assert.Equal(first, Write(b, Path.Combine(dir, "b.adx")));

        AppClass product = b.Class[0];
        Assert.Same(product, product.Field[0].Parent);
        // Only the 14 simple fields count, in declaration order; the reference field at index 14
        // is filtered out here and checked on its own.
        Assert.Equal(new[] { "String", "String", "Enum", "Currency", "Integer", "Float", "Decimal", "Percentage", "Boolean", "Date", "Time", "Duration", "Lookup", "Binary" },
            Array.ConvertAll(Array.FindAll(product.Field, f => f is SimpleAppField), f => ((SimpleAppField)f).Type.ToString()));
        Assert.Equal("Supplier", ((ReferenceAppField)product.Field[14]).ClassName);
        Assert.Equal(32, ((TextAppField)product.Field[0]).MaximumLength);
        Assert.Equal("Name", product.Key[0].KeyField[0].Name);
        Assert.Equal("Category", product.Display.DisplayField[1].Name);
        Assert.Equal("SVCS", ((EnumAppField)product.Field[2]).Enum.EnumValues[2].Value);
        Assert.Equal("Software", b.EnumForName("ProductCategory").EnumValues[0].Description);
        Assert.StartsWith("if (self.Price", product.ValidationScript.Value);

        ((EnumAppField)Field(b, "Product", "Category")).EnumType = "Colour";
        Assert.Contains("enum type 'Colour'", Assert.Throws<ApplicationException>(() => b.Validate()).Message);
        // Reloaded from a.adx because the previous model was changed on purpose.
        b = Read(Path.Combine(dir, "a.adx"));
        ((ReferenceAppField)Field(b, "Product", "Supplier")).ClassName = "Vendor";
        Assert.Contains("class 'Vendor'", Assert.Throws<ApplicationException>(() => b.Validate()).Message);
    }

    [Fact]
    public void DatabasesGiveColumnTypesNullValuesAndNamesKeptByTheNameMaps()
    {
        AppGen a = Sample();
        string dir = TempDir();
        // Name maps are written under this folder; NM_SHOP_ANSISQL92.dat and NM_SHOP_ACCESS.dat
        // are read from here later.
        NameMapper.BaseDirectory = dir;
        SimpleAppField[] fields = Array.ConvertAll(Array.FindAll(a.Class[0].Field, f => f is SimpleAppField), f => (SimpleAppField)f);
        Database[] dbs = { new AnsiSQL92_Database(), new MsAccess_Database(), new MySql_Database() };
        // One row for each entry of dbs, in the same order, with one column type for each simple
        // field. For example, the Currency field (index 3) becomes DECIMAL(10,4), Currency and
        // VARCHAR(18).
        string[][] types = {
            new[] { "VARCHAR(32)", "VARCHAR(1024)", "VARCHAR(64)", "DECIMAL(10,4)", "INT", "FLOAT", "DECIMAL( 8,2)", "DECIMAL(10,2)", "BOOLEAN", "DATETIME", "DATETIME", "VARCHAR(30)", "INT", "BINARY" },
            new[] { "Text(32)", "Memo", "Text(32)", "Currency", "Integer", "Double", "Numeric( 8,2)", "Numeric(12,4)", "YesNo", "Date", "Date", "Text(30)", "Integer", "LongBinary" },
            new[] { "VARCHAR(32)", "TEXT", "VARCHAR(64)", "VARCHAR(18)", "INT", "DOUBLE", "VARCHAR( 10)", "VARCHAR(15)", "BIT", "DATETIME", "DATETIME", "VARCHAR(30)", "INT", "BLOB" } };
        // The table name, then five column names. Each database renames differently: ANSI adds 01
        // (DATE01), Access adds 1 (NAME1, DATE1) and splits CATALOG_NUMBER, and MySQL keeps DATE
        // but gives GROUP01.
        string[][] names = {
            new[] { "PRODUCT", "NAME", "DATE01", "DELIVERYTIME", "CATALOGNUMBER", "GROUP" },
            new[] { "PRODUCT", "NAME1", "DATE1", "DELIVERYTIME", "CATALOG_NUMBER", "GROUP1" },
            new[] { "PRODUCT", "NAME", "DATE", "DELIVERYTIME", "CATALOGNUMBER", "GROUP01" } };
        for (int d = 0; d < dbs.Length; d++)
        {
            // Type and GenerateName are called only between Open and Close for each database.
            dbs[d].Open(a);
            Assert.Equal(types[d], Array.ConvertAll(fields, f => dbs[d].Type(f)));
            string table = dbs[d].GenerateName("Product", null);
            Assert.Equal(names[d], new[] { table, dbs[d].GenerateName("Name", table), dbs[d].GenerateName("Date", table),
                dbs[d].GenerateName("Delivery Time", table), dbs[d].GenerateName("CatalogNumber", table), dbs[d].GenerateName("Group", table) });
            dbs[d].Close();
        }
        // For a date field, Access uses DateTime.MinValue as its null value, while MySQL uses
        // DBNull.
        Assert.Equal("System.DateTime.MinValue", dbs[1].NullValue(Field(a, "Product", "Delivery Time")));
        Assert.Equal("System.DBNull.Value", dbs[2].NullValue(Field(a, "Product", "Date")));

        // Another run asks in another order and still gets the names of the first from
        // NM_SHOP_ANSISQL92.dat; without the map they would change.
        dbs[0].Open(a);
        // The map kept "Date" as DATE01. Asked first, "Date01" therefore cannot take DATE01 and
        // gets DATE0101, and "Date" still gets its stored DATE01.
        Assert.Equal(new[] { "DATE0101", "DATE01" }, new[] { dbs[0].GenerateName("Date01", "PRODUCT"), dbs[0].GenerateName("Date", "PRODUCT") });
        dbs[0].Close();
        // With the map file gone, the same calls start over: "Date01" gets DATE01 and "Date" then
        // gets DATE02.
        File.Delete(Path.Combine(dir, "NM_SHOP_ANSISQL92.dat"));
        dbs[0].Open(a);
        Assert.Equal(new[] { "DATE01", "DATE02" }, new[] { dbs[0].GenerateName("Date01", "PRODUCT"), dbs[0].GenerateName("Date", "PRODUCT") });

        // Formatters built straight from the model, with no Open, give the same types as the
        // matching databases above.
        DDLFormatter access = new MSAccessDDLFormatter(a);
        Assert.Equal(types[1], Array.ConvertAll(fields, f => access.Type(f)));
        Assert.Equal("NAME1", access.GenerateName("Name", "PRODUCT"));
        Assert.Equal("System.DateTime.MinValue", access.NullValue(Field(a, "Product", "Date")));
        // fields[2] is the Enum field, so the conversion code names its enum type,
        // ProductCategory.
        Assert.Contains("typeof(ProductCategory)", access.ConvertDatabaseToCSharp(fields[2], "r[0]"));
        DDLFormatter ansi = new AnsiSql92DDLFormatter(a);
        Assert.Equal(types[0], Array.ConvertAll(fields, f => ansi.Type(f)));
        Assert.Equal("ORDER01", ansi.GenerateName("Order", "SUPPLIER"));
        Assert.Equal("DBNull.Value", ansi.NullValue(fields[0]));
        // The maps are closed before NameMapper.Main reads NM_SHOP_ACCESS.dat.
        NameMapper.CloseAll();

        TextWriter console = Console.Out;
        StringWriter dump = new StringWriter();
        // Console output is captured to read the dump, and the finally block puts the real writer
        // back even when Main throws.
        Console.SetOut(dump);
        try { NameMapper.Main(new[] { Path.Combine(dir, "NM_SHOP_ACCESS.dat") }); }
        finally { Console.SetOut(console); }
        // A dump entry reads as database:application//table#field:column.
        Assert.Contains("MSACCESS:SHOP//PRODUCT#Name:NAME1", dump.ToString());
        Assert.Contains("XS", dump.ToString());
    }

    [Fact]
    public void DriverMappingsGiveMarkersTypeEnumsConnectStringsAndConversions()
    {
        AppGen a = Sample();
        NameMapper.BaseDirectory = TempDir();
        DriverMapping oledb = new DALSATO.APPGEN.OleDbMapping(a), odbc = new DALSATO.APPGEN.OdbcMapping(a), sql = new DALSATO.APPGEN.SqlClientMapping(a);
        // OLE DB and ODBC use the positional "?" marker, while SqlClient uses a named, upper-cased
        // @ID.
        Assert.Equal(new[] { "?", "?", "@ID" }, new[] { oledb.SqlParam("id"), odbc.SqlParam("id"), sql.SqlParam("id") });
        Assert.Equal("@ID", oledb.AddParam("id"));
        Assert.Equal(new[] { "System.Data.OleDb.OleDbType", "System.Data.Odbc.OdbcType", "System.Data.SqlDbType" }, new[] { oledb.TypeEnum, odbc.TypeEnum, sql.TypeEnum });
        Assert.Equal(new[] { "DBTimeStamp", "DateTime", "Money" }, new[] { oledb.EnumType(AppGen.FieldType.Time), odbc.EnumType(AppGen.FieldType.Time), sql.EnumType(AppGen.FieldType.Currency) });
        Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=Shop.mdb;", oledb.ConnectString);
        Assert.Equal("Server=(local);Integrated Security=True;", sql.CreateConnectString);
        Assert.Equal("System.TimeSpan.Parse(Convert.ToString(o.W)).ToString()", sql.ConvertCSharpToDatabase(AppGen.FieldType.Duration, "o.W"));
        // Changing DatabaseSyntax after construction changes oledb.ConnectString, so the property
        // follows the model's current syntax.
        a.DatabaseSyntax = AppGen.DDLFormatterType.MicrosoftSqlServer2000;
        Assert.Equal("Provider=SQLOLEDB; Data Source=(local); Initial Catalog=Shop;Integrated Security=SSPI;", oledb.ConnectString);

        MsAccess_Database access = new MsAccess_Database();
        access.Open(a);
        // Drivers are read from a database after Open. Access's first driver caches its connection
        // and maps Time to Date instead of the plain OLE DB DBTimeStamp.
        DriverMapping jet = access.Drivers[0];
        Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=Shop.mdb;", jet.ConnectString);
        Assert.True(jet.CacheConnection);
        Assert.Equal("Date", jet.EnumType(AppGen.FieldType.Time));
        Assert.Equal("Driver={Microsoft Access Driver (*.mdb)};Dbq=Shop;", access.Drivers[1].ConnectString);
        MySql_Database mysql = new MySql_Database();
        mysql.Open(a);
        DriverMapping my = mysql.Drivers[0];
        Assert.Equal("DRIVER={MySQL ODBC 3.51 Driver};SERVER=localhost;DATABASE=Shop;", my.ConnectString);
        Assert.Equal("DRIVER={MySQL ODBC 3.51 Driver};SERVER=localhost;", my.CreateConnectString);
        // MySQL keeps currency as text (VARCHAR(18) above), so the parameter type is NVarChar and
        // values go through Convert.ToString.
        Assert.Equal("NVarChar", my.EnumType(AppGen.FieldType.Currency));
        Assert.Equal("System.Convert.ToString(o.P)", my.ConvertCSharpToDatabase(AppGen.FieldType.Currency, "o.P"));
        Assert.Equal("System.Convert.ToInt32(r[1])", my.ConvertDatabaseToCSharp(AppGen.FieldType.Lookup, null, "r[1]"));
        AnsiSQL92_Database ansi = new AnsiSQL92_Database();
        ansi.Open(a);
        Assert.Equal("Provider=MSDASQL; DSN=Shop;", ansi.Drivers[1].ConnectString);
        ansi.Close();
        access.Close();
        mysql.Close();
    }

    /// <summary>
    /// A minimal Generator: GenerateSource registers both helpers with the generator and writes one
    /// line, while the other overrides supply an empty definition, no template info and a null
    /// license.
    /// </summary>
    class HelperTemplate : Generator
    {
        protected override void GenerateSource(IGenerator igen)
        {
            CSHelper cs = new CSHelper();
            SchemaHelper schema = new SchemaHelper();
            igen.RegisterHelper(cs);
            igen.RegisterHelper(schema);
            // NumericRangeMaximum("decimal", "10", "2") gives 99999999: 10 digits of precision
            // less 2 of scale leaves 8 nines.
            igen.GenWriteLine(cs.ClassName("order line") + "." + cs.FieldName("OrderLine", "UNIT PRICE") + " " + schema.NumericRangeMaximum("decimal", "10", "2"));
        }
        protected override TemplateDefinition LoadTemplateDefinition() { return new TemplateDefinition(); }
        protected override void SetTemplateInfo() { }
        protected override Assembly GetTemplateAssembly() { return GetType().Assembly; }
        protected override License GetTemplateLicense() { return null; }
    }

    [Fact]
    public void NamesForEachLanguageHelpersInATemplateAndTheValidationScript()
    {
        // Spaces are dropped, a leading digit gets a "_" prefix, and a hyphen becomes "_".
        Assert.Equal(new[] { "OrderTotal", "_2ndName", "e_mail" }, Array.ConvertAll(new[] { "Order Total", "2nd name", "e-mail" }, n => CSharpFormatter.GenerateName(n, null)));
        Assert.Equal("jordertotal", JavaFormatter.GenerateName("Order Total"));
        Assert.Equal("ve_mail", VisualBasicFormatter.GenerateName("e-mail"));

        string dir = TempDir();
        string cwd = Environment.CurrentDirectory;
        // CSHelper writes CSHelper.dat into the current directory, so the test moves into its temp
        // folder and restores the old directory in finally.
        Environment.CurrentDirectory = dir;
        try
        {
            GeneratorConfig config = new GeneratorConfig();
            config.OutputFilename = Path.Combine(dir, "out.txt");
            string message;
            // The failure message is passed as the assertion's text, so it is shown if generation
            // fails.
            Assert.True(new HelperTemplate().GenerateTemplate(false, null, config, true, out message), message);
            Assert.Equal("OrderLine.UnitPrice 99999999", File.ReadAllText(config.OutputFilename).Trim());
            Assert.True(File.Exists(Path.Combine(dir, "CSHelper.dat")));
        }
        finally { Environment.CurrentDirectory = cwd; }

        AppGen a = Sample();
        // Converting the script to C# turns "self." into "this." and leaves the rest unchanged.
        Assert.Equal("if (this.Price < 0) errors.Add(\"Price\", \"The price may not be negative\");", a.Class[0].ValidationScript.Script("C#", "Shop"));
    }

    [Fact]
    public void EnumValuesNeedAValueAndGetACSharpName()
    {
        AppEnum e = new AppEnum();
        e.Name = "Os";
        // With no value given, Validate derives "WindowsXP" from "Windows XP"; an entry whose
        // first argument is empty makes Validate throw instead.
        e.EnumValue = new[] { new AppEnumValue("Windows XP", null) };
        AppGen a = new AppGen();
        a.Enum = new[] { e };
        a.Validate();
        Assert.Equal("WindowsXP", e.EnumValues[0].Value);
        e.EnumValue = new[] { new AppEnumValue("", "none") };
        Assert.Contains("Value attribute", Assert.Throws<ApplicationException>(() => a.Validate()).Message);
        // A name equal to its context gets a trailing "_".
        Assert.Equal("Os_", CSharpFormatter.GenerateName("Os", "Os"));
    }

    [Fact]
    public void AnEnumKindMustBeAnEnumField()
    {
        SimpleAppField f = new SimpleAppField();
        f.Type = AppGen.FieldType.Enum;
        // A plain SimpleAppField marked Enum is not an EnumAppField, so asking for its type throws
        // GeneratorException.
        Assert.Throws<GeneratorException>(() => new AnsiSQL92_Database().Type(f));
        Assert.Throws<GeneratorException>(() => new MySql_Database().Type(f));
        EnumAppField e = new EnumAppField();
        e.Type = AppGen.FieldType.String;
        // Setting Type on an EnumAppField has no effect; it stays Enum.
        Assert.Equal(AppGen.FieldType.Enum, e.Type);
    }

    [Fact]
    public void AColumnIsNotNamedLikeItsTable()
    {
        AppGen a = Sample();
        NameMapper.BaseDirectory = TempDir();
        Database db = new MsAccess_Database();
        db.Open(a);
        string table = db.GenerateName("Order Line", null);
        Assert.Equal("ORDERLINE", table);
        // A column gets a suffix only when its name would equal its own table's name; in INVOICE
        // the same name is kept.
        Assert.Equal("ORDERLINE1", db.GenerateName("Order Line", table));
        Assert.Equal("ORDERLINE", db.GenerateName("Order Line", "INVOICE"));
        db.Close();
    }

    [Fact]
    public void CSHelperKeepsMembersApartFromTheirClass()
    {
        string dir = TempDir();
        string cwd = Environment.CurrentDirectory;
        Environment.CurrentDirectory = dir;
        try
        {
            CSHelper cs = new CSHelper();
            Assert.Equal("Invoice", cs.ClassName("INVOICE"));
            // A member whose name matches its class, ignoring case, becomes Invoice_1, and asking
            // again returns Invoice_1 rather than a new suffix.
            Assert.Equal("Invoice_1", cs.FieldName("Invoice", "invoice"));
            Assert.Equal("Invoice_1", cs.FieldName("Invoice", "invoice"));
        }
        finally { Environment.CurrentDirectory = cwd; }
    }

    [Fact]
    public void SchemaHelperNumericRanges()
    {
        SchemaHelper h = new SchemaHelper();
        Assert.Equal(new[] { "-99999", "99999" }, new[] { h.NumericRangeMinimum("int", "5", "0"), h.NumericRangeMaximum("int", "5", "0") });
        // Precision 12 would give twelve nines, but INT is capped at 2147483647.
        Assert.Equal("2147483647", h.NumericRangeMaximum("INT", "12", "0"));
        // Precision 10 less scale 4 leaves six nines.
        Assert.Equal("999999", h.NumericRangeMaximum("DECIMAL", "10", "4"));
        Assert.False(h.HasNumericRange("INT", "x", "0"));
        // When the precision is not a number, HasNumericRange is false and the range falls back to
        // 0..99999.
        Assert.Equal(new[] { "0", "99999" }, new[] { h.NumericRangeMinimum("INT", "x", "0"), h.NumericRangeMaximum("INT", "x", "0") });
    }
}
