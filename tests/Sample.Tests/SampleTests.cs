/*
 * End-to-end checks of the sample data layer. Each test gets a fresh database that DBT.exe builds
 * under mono in a new temporary folder. The test opens transactions on it through
 * DataAccessController for one fixed principal and checks what a later transaction reads back.
 * Helpers seed suppliers and products in their own committed transaction before the test's own
 * steps. Two tests run Sample.exe as a child process and match its console output. Test
 * parallelization is off for the assembly, so the global Trace listeners and DalsatoTrace level
 * that one test sets cannot reach another.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using Dalsato.Sample;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of SampleApplication (UserInterface), each through the classes of Dalsato.Sample.dll on a database
// made by DBT from Dalsato.Sample's script; and Sample.exe (Sample) run in the folder of its database.
public class SampleTests
{
    static readonly string Root = FindRoot();
    static readonly IPrincipal User = new GenericPrincipal(new GenericIdentity("tester"), null);
    readonly string connection;

    /// <summary>
    /// Walks up from the test binaries' folder until a parent holds a Dalsato.Sample folder; that
    /// parent is the root for scripts and bin. If no ancestor holds one, GetDirectoryName returns
    /// null at the filesystem root and the next Path.Combine throws.
    /// </summary>
    static string FindRoot()
    {
        string d = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(d, "Dalsato.Sample")))
            d = Path.GetDirectoryName(d.TrimEnd(Path.DirectorySeparatorChar));
        return d;
    }

    /// <summary>
    /// Runs a program from the root's bin folder under mono, inside dir. Returns only its standard
    /// output and does not check the exit code, so callers judge success by the text alone.
    /// </summary>
    static string Run(string dir, string exe, string args)
    {
        ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "bin", exe) + "\" " + args);
        psi.WorkingDirectory = dir;
        psi.UseShellExecute = false;
        psi.RedirectStandardOutput = true;
        // MONO_IOMAP=all makes Mono resolve paths without regard to case or slash style.
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process p = Process.Start(psi))
        {
            // Standard output is read to the end before waiting; waiting first could hang once the
            // child fills the pipe.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    static string NewFolder()
    {
        // The "N" format gives 32 hex digits without dashes, so each folder name is unique.
        string dir = Path.Combine(Path.GetTempPath(), "sample-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static string NewDatabase(string script)
    {
        string dir = NewFolder();
        // DBT writes DataAccessSample.mdb into its working directory, the new folder. The assert
        // passes DBT's output as the failure message.
        string output = Run(dir, "DBT.exe", "/driver:System.Data.OleDb /script:" + Path.Combine(Root, script));
        Assert.True(File.Exists(Path.Combine(dir, "DataAccessSample.mdb")), output);
        return dir;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts on its own empty database.
    /// </summary>
    public SampleTests()
    {
        connection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
            Path.Combine(NewDatabase("Dalsato.Sample/DataAccessSample.sql"), "DataAccessSample.mdb") + ";";
    }

    DataAccessTransaction Start() { return DataAccessController.StartTransaction(User, connection); }

    void AddSuppliers(params string[] names)
    {
        DataAccessTransaction t = Start();
        foreach (string n in names)
        {
            Supplier s = new Supplier();
            s.CompanyName = n;
            s.PhoneNumber = "02 5550 1234";
            s.Save(t);
        }
        t.CommitTransaction();
    }

    /// <summary>
    /// Product i gets code 1234+i, sell price 100+i and buy price at 80%; for i = 1 that is code
    /// "1235", "Model 1", 101 and 80.8.
    /// </summary>
    void AddProducts(int count)
    {
        DataAccessTransaction t = Start();
        for (int i = 0; i < count; i++)
        {
            Product p = new Product();
            p.Name = "Model " + i;
            p.SellPrice = 100 + i;
            p.BuyPrice = (100 + i) * .8m;
            p.Code = Convert.ToString(1234 + i);
            p.Save(t);
        }
        t.CommitTransaction();
    }

    [Fact]
    public void SuppliersAreAddedListedAndFoundByName()
    {
        AddSuppliers("ABC Supply Company", "DEF Supply Corporation", "XYZ Inc");
        DataAccessTransaction t = Start();
        Assert.Equal(3, Supplier.ReadAll(t).Length);
        Supplier s = Supplier.ReadName(t, "DEF Supply Corporation");
        Assert.Equal("02 5550 1234", s.PhoneNumber);
        // Within one transaction, a second read by name must return the very same object, not an
        // equal copy.
        Assert.Same(s, Supplier.ReadName(t, "DEF Supply Corporation"));
        // A second transaction on the same database while the first is still open.
        DataAccessTransaction other = Start();
        Assert.Equal(3, Supplier.ReadAll(other).Length);
        other.CommitTransaction();
        t.CommitTransaction();
    }

    [Fact]
    public void CommitWritesASupplierChangedWithoutUpdate()
    {
        AddSuppliers("DEF Supply Corporation");
        DataAccessTransaction t = Start();
        // Only the property changes and nothing is saved; the commit must still write it, because
        // it writes read objects changed since they were read.
        Supplier.ReadName(t, "DEF Supply Corporation").CompanyName = "DEF Supply and Manufacturing";
        t.CommitTransaction();

        t = Start();
        Assert.Null(Supplier.ReadName(t, "DEF Supply Corporation"));
        Assert.NotNull(Supplier.ReadName(t, "DEF Supply and Manufacturing"));
        t.CommitTransaction();
    }

    [Fact]
    public void ProductsAreAddedAndListed()
    {
        AddProducts(3);
        DataAccessTransaction t = Start();
        Product[] all = Product.ReadAll(t);
        Assert.Equal(3, all.Length);
        Product p = Product.ReadProductCode(t, "1235");
        // A plain Product row must come back as Product itself, not as a subtype.
        Assert.Equal(typeof(Product), p.GetType());
        Assert.Equal("1235 Model 1", p.ToString());
        Assert.Equal(80.8m, p.BuyPrice);
        t.CommitTransaction();
    }

    [Fact]
    public void AssignedProductsAreLinkedOnceFromEitherSideAndListedPerSupplier()
    {
        AddSuppliers("ABC", "XYZ");
        AddProducts(3);
        DataAccessTransaction t = Start();
        Supplier abc = Supplier.ReadName(t, "ABC");
        Product p1 = Product.ReadProductCode(t, "1234");
        Product p2 = Product.ReadProductCode(t, "1235");
        // ABC and product 1234 are linked from both sides. The later p1.Suppliers.Add(abc) must
        // not add a second link, since ABC lists 1234 only once afterwards.
        abc.Products.Add(p1);
        Assert.True(p1.Suppliers.Contains(abc));
        p2.Suppliers.Add(Supplier.ReadName(t, "XYZ"));
        p2.Suppliers.Add(abc);
        p1.Suppliers.Add(abc);
        t.CommitTransaction();

        t = Start();
        Assert.Equal(new[] { "1234", "1235" }, Codes(Supplier.ReadName(t, "ABC").Products));
        Assert.Equal(new[] { "1235" }, Codes(Supplier.ReadName(t, "XYZ").Products));
        Assert.Equal(2, Product.ReadProductCode(t, "1235").Suppliers.Count);
        t.CommitTransaction();
    }

    static string[] Codes(ProductCollection products)
    {
        // Sorting the codes makes the comparison independent of the order the link rows are read
        // back in.
        ArrayList codes = new ArrayList();
        foreach (Product p in products)
            codes.Add(p.Code);
        codes.Sort();
        return (string[])codes.ToArray(typeof(string));
    }

    [Fact]
    public void SubtypesWithAPublisherAreListedAsTheirSubtype()
    {
        DataAccessTransaction t = Start();
        Publisher pub = new Publisher();
        pub.Name = "Dalsato Pty Ltd";
        SoftwareProduct sw = new SoftwareProduct();
        sw.Name = "Professional License";
        sw.Code = "2235";
        sw.Publisher = pub;
        sw.OperatingSystem = OperatingSystemType.Windows;
        // The software product is saved before its publisher. The commit writes the publisher
        // first, and the subtype casts below rely on reads returning the stored subtype.
        sw.Save(t);
        pub.Save(t);
        HardwareProduct hw = new HardwareProduct();
        hw.Name = "60GB HDD ATA";
        hw.Code = "2334";
        hw.Weight = .35m;
        hw.Save(t);
        t.CommitTransaction();

        t = Start();
        Product[] all = Product.ReadAll(t);
        Assert.Equal(2, all.Length);
        SoftwareProduct s = (SoftwareProduct)Product.ReadProductCode(t, "2235");
        Assert.Equal("Dalsato Pty Ltd", s.Publisher.ToString());
        Assert.Equal(OperatingSystemType.Windows, s.OperatingSystem);
        Assert.Equal(.35m, ((HardwareProduct)Product.ReadProductCode(t, "2334")).Weight);
        t.CommitTransaction();
    }

    [Fact]
    public void OrdersAreCreatedAndListedWithTheirLines()
    {
        AddProducts(2);
        DataAccessTransaction t = Start();
        Order order = new Order();
        order.Code = 12345;
        order.Shipping = 12.25m;
        OrderLine line = new OrderLine(order);
        line.Product = Product.ReadProductCode(t, "1235");
        line.Quantity = 10;
        // saved before its order: the commit writes the order first
        line.Save(t);
        order.Save(t);
        t.CommitTransaction();

        t = Start();
        Order[] orders = Order.ReadAll(t);
        Assert.Single(orders);
        Assert.Equal("Order 12345, shipping 12.25", orders[0].ToString());
        Assert.Equal("10 x 1235 Model 1", orders[0].OrderLines[0].ToString());
        t.CommitTransaction();
    }

    [Fact]
    public void AStepOutOfOrderFailsAtCommitAndRollsBack()
    {
        DataAccessTransaction t = Start();
        Order order = new Order();
        order.Save(t);
        OrderLine line = new OrderLine(order);
        // This database has no products, so the lookup finds nothing and the line has no product.
        // Saving succeeds, and the failure comes only when the commit writes the line.
        line.Product = Product.ReadProductCode(t, "2235");
        line.Save(t);
        ApplicationException e = Assert.Throws<ApplicationException>(() => t.CommitTransaction());
        Assert.Contains("needs an order and a product", e.Message);
        t.RollbackTransaction();

        t = Start();
        // After the rollback the order that was written before the failing line must be gone too.
        Assert.Empty(Order.ReadAll(t));
        t.CommitTransaction();
    }

    [Fact]
    public void CommitWritesEachObjectAfterThoseItDependsOn()
    {
        AddProducts(1);
        StringWriter sql = new StringWriter();
        TextWriterTraceListener listener = new TextWriterTraceListener(sql);
        Trace.Listeners.Add(listener);
        DalsatoTrace.Level = DalsatoTrace.TraceLevel.SQL;
        try
        {
            DataAccessTransaction t = Start();
            Order order = new Order();
            OrderLine line = new OrderLine(order);
            line.Product = Product.ReadProductCode(t, "1234");
            line.Save(t);
            Publisher pub = new Publisher();
            SoftwareProduct sw = new SoftwareProduct();
            sw.Publisher = pub;
            sw.Save(t);
            pub.Save(t);
            order.Save(t);
            t.CommitTransaction();
        }
        finally
        {
            DalsatoTrace.Level = DalsatoTrace.TraceLevel.NONE;
            Trace.Listeners.Remove(listener);
        }
        string log = sql.ToString();
        Assert.True(log.IndexOf("INSERT INTO [ORDER1]") < log.IndexOf("INSERT INTO [ORDER_LINE]"), log);
        // "'SoftwareProduct',0)" identifies the software product's own insert, which must follow
        // its publisher's insert.
        Assert.True(log.IndexOf("INSERT INTO [PUBLISHER]") < log.IndexOf("'SoftwareProduct',0)"), log);
        Assert.True(log.IndexOf("INSERT INTO [ORDER_LINE]") < log.IndexOf("INSERT INTO [PUBLISHER]"), log);
    }

    [Fact]
    public void CollectionHoldsEachObjectOnceAndTracksChangesUntilSynchPoint()
    {
        ProductCollection c = new ProductCollection();
        ArrayList events = new ArrayList();
        c.CollectionChanged += delegate (object s, CollectionEventArgs e) { events.Add(e.optyp + " " + ((Product)e.data).Code); };
        Product a = new Product();
        a.Code = "A";
        Product b = new Product();
        b.Code = "B";

        c.Add(a);
        // A different instance with a's ID counts as already held: it adds no item and raises no
        // event.
        c.Add(new Product(a._ID));
        c.Add(b);
        c.Remove(b);
        Assert.Single(c);
        Assert.Equal(new object[] { "INSERT A", "INSERT B", "DELETE B" }, events.ToArray());
        // B was added and then removed, so it is not reported as added; A is.
        Assert.Equal(new[] { a }, c.AddedItems);
        Assert.Empty(c.RemovedItems);

        // SynchPoint makes the current contents the baseline. Clearing then reports A as removed,
        // and adding A back leaves nothing changed.
        c.SynchPoint();
        c.Clear();
        Assert.Equal(new[] { a }, c.RemovedItems);
        c.Add(a);
        Assert.False(c.Changed);

        events.Clear();
        // Replace swaps the contents without raising events and without marking the collection
        // changed.
        c.Replace(new[] { b });
        Assert.Empty(events);
        Assert.False(c.Changed);
        Assert.Same(b, c[0]);
    }

    [Fact]
    public void IdCollectionsHoldIdStringsAndReadThemBackAsIds()
    {
        HardwareProductIDCollection hw = new HardwareProductIDCollection();
        hw.Add("HardwareProduct:42");
        Assert.Equal("HardwareProduct:42", hw[0].Value);
        // The indexer takes a parsed ID, and Contains accepts the ID's string form.
        hw[0] = HardwareProductID.Parse("HardwareProduct:7");
        Assert.True(hw.Contains("HardwareProduct:7"));
        SupplierIDCollection suppliers = new SupplierIDCollection();
        suppliers.Add("Supplier:12");
        Assert.Equal("Supplier:12", suppliers[0].Value);
    }

    [Fact]
    public void ConsoleSampleRunsEveryStepInTheFolderOfItsDatabase()
    {
        // Sample.exe is run in the folder holding its database, since it opens the file by name
        // there.
        string output = Run(NewDatabase("Sample/DataAccessSample.sql"), "Sample.exe", "");
        Assert.DoesNotContain("ERROR", output);
        Assert.Contains("Found product : Product Two", output);
        Assert.Contains("Order: 12345 147", output);
        Assert.Contains("    HW 7 x Product Two", output);
        Assert.Contains("    SW 5 x Product One", output);
        Assert.EndsWith("Delete Products" + Environment.NewLine + "Done" + Environment.NewLine, output);
    }

    [Fact]
    public void ConsoleSampleReportsAMissingDatabaseAndSkipsTheRest()
    {
        string output = Run(NewFolder(), "Sample.exe", "");
        // With no database, the first step prints the error and no later step runs, so the output
        // is exactly these two lines.
        Assert.Equal("Create Products" + Environment.NewLine + "ERROR: Unable to open the database file" + Environment.NewLine, output);
    }
}
