/*
 * Drives the IDE through its own windows: Ide builds and shows the main form, NewEditor hosts a
 * bare editor in a shown form, and the tests then work its object tree, property grid, menus and
 * context menus as a user would. Edit plays the property grid's part, handing a property's own
 * editor a GridSide that answers every service request with itself and supplies the value to pick.
 * Find and Node search controls and tree nodes depth first, Click presses a menu item by its text,
 * and Reported captures console output while a timer closes the modal box a failure shows. Every
 * test that saves writes to a temp file.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DALSATO.APP;
using DALSATO.APPGEN.STD;
using DALSATO.DEVAPP;
using DALSATO.GEN;
using Xunit;

// The editors share Editor.app and the settings file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdxTests
{
    /// <summary>The property grid's side of a chooser: a drop-down picks Pick, a dialog gets Pick and OK.</summary>
    class GridSide : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        public object Instance { get; set; }
        public string Pick;
        public IContainer Container => null;
        public PropertyDescriptor PropertyDescriptor => null;
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }
        /// <summary>
        /// Returning itself for any service type is how the editor obtains an
        /// IWindowsFormsEditorService from the context; the other members only fill out the two
        /// interfaces.
        /// </summary>
        public object GetService(Type t) => this;
        /// <summary>
        /// The dropped-down control must be a ListBox, or the cast throws; selecting Pick in it is
        /// the whole user action.
        /// </summary>
        public void DropDownControl(Control c) { ((ListBox)c).SelectedItem = Pick; }
        public void CloseDropDown() { }
        /// <summary>
        /// Only a TextEditorForm dialog is handled: it gets Pick as its text and is reported as
        /// confirmed without ever being shown.
        /// </summary>
        public DialogResult ShowDialog(Form f) { ((TextEditorForm)f).EditText = Pick; return DialogResult.OK; }
    }

    /// <summary>Edits a property with its [Editor], converting the pick as the grid does.</summary>
    static void Edit(object o, string property, string pick)
    {
        PropertyDescriptor p = TypeDescriptor.GetProperties(o)[property];
        GridSide g = new GridSide { Instance = o, Pick = pick };
        // EditValue receives the current value and returns the edited one; the property must carry
        // a UITypeEditor, or the cast or the call fails.
        object v = ((UITypeEditor)p.GetEditor(typeof(UITypeEditor))).EditValue(g, g, p.GetValue(o));
        // A string result for a property of another type goes through that property's converter,
        // so Edit(o, "Type", "Date") stores the converted value, while a string property takes the
        // text as is.
        p.SetValue(o, v is string && p.PropertyType != typeof(string) ? p.Converter.ConvertFromString((string)v) : v);
    }

    /// <summary>
    /// Depth first in Controls order, returning the first T found, which may be c itself.
    /// </summary>
    static T Find<T>(Control c) where T : Control
    {
        if (c is T) return (T)c;
        foreach (Control x in c.Controls)
            if (Find<T>(x) != null) return Find<T>(x);
        return null;
    }

    /// <summary>
    /// Preorder search by exact node text: a node is returned before any match beneath it, and null
    /// means no node at any depth has that text.
    /// </summary>
    static TreeNode Node(TreeNodeCollection nodes, string text)
    {
        foreach (TreeNode n in nodes)
            if (n.Text == text || Node(n.Nodes, text) != null) return n.Text == text ? n : Node(n.Nodes, text);
        return null;
    }

    static void Click(Menu menu, string text)
    {
        // Only top-level items and their direct submenu items are searched, each top-level item
        // ahead of its own children; First throws when no item has exactly that text, which fails
        // the test.
        menu.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>().Prepend(m)).First(m => m.Text == text).PerformClick();
    }

    static string Copy(string name)
    {
        // A GUID name gives each call its own file, so saving never changes the sample beside the
        // test assembly and separate calls never share a file.
        string f = Path.Combine(Path.GetTempPath(), "adx-" + Guid.NewGuid().ToString("N") + ".adx");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), f);
        return f;
    }

    /// <summary>The main window, shown (the trees and grids only select once shown).</summary>
    static DalsatoForm Ide()
    {
        DalsatoConfig.ReadConfig().DisplayStartupForm = false;
        // An empty argument list opens no file at start; each test loads what it needs itself.
        DalsatoForm ide = new DalsatoForm(new PipeReader(), new string[0]);
        ide.Show();
        return ide;
    }

    static IEditor NewEditor()
    {
        // The editor is built from the main form's resources but hosted in a plain form, so its
        // tree and commands are exercised without the IDE window.
        IEditor editor = AdxEditor.LoadEditor(new ResourceManager(typeof(DalsatoForm)));
        Form host = new Form();
        host.Controls.Add(editor.Control);
        host.Show();
        editor.NewFile();
        return editor;
    }

    /// <summary>Runs a, closing the message box it shows; returns what the IDE wrote to its console.</summary>
    static string Reported(Action a)
    {
        StringWriter console = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(console);
        // A Windows Forms timer ticks on the UI thread, and the modal box's message loop keeps it
        // ticking, so about 300 ms after the box opens the first modal form is closed and a() can
        // return.
        Timer t = new Timer { Interval = 300 };
        t.Tick += delegate { Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal)?.Close(); };
        t.Start();
        // Stopping the timer and restoring Console.Out in finally means a failing assert inside
        // a() cannot leave output captured for later tests.
        try { a(); } finally { t.Stop(); Console.SetOut(old); }
        return console.ToString();
    }

    [Fact]
    public void OpenedApplicationIsEditedSavedAndReopened()
    {
        string file = Copy("Shop.adx");
        DalsatoForm ide = Ide();
        Assert.True(ide.LoadApplication(file));
        ObjectExplorer tree = Find<ObjectExplorer>(ide);
        Assert.Equal(new[] { "Product", "Supplier", "Enum ProductCategory" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        // Field and relation nodes read name : type and name -> class, so each lookup by text
        // below finds one specific element.
        tree.SelectedNode = Node(tree.Nodes, "Active : Boolean");
        // Selecting the field node puts it in the property grid; its Type is picked as the text
        // Date and converted by Edit.
        Edit(Find<PropertyGrid>(ide).SelectedObject, "Type", "Date");
        object supplier = Node(tree.Nodes, "Supplier -> Supplier").Tag;
        // The relation is changed through its Tag object, first its target class and then its
        // name, which together give the node Vendor -> Product after reloading.
        Edit(supplier, "ClassName", "Product");
        TypeDescriptor.GetProperties(supplier)["Name"].SetValue(supplier, "Vendor");
        Edit(Node(tree.Nodes, "Enum ProductCategory").Tag, "Documentation", "Kinds");
        object sw = Node(tree.Nodes, "SW = Software").Tag;
        TypeDescriptor.GetProperties(sw)["Value"].SetValue(sw, "SOFT");
        // Saving through the main menu writes to the loaded file, so the reload below reads the
        // edits back from disk.
        Click(ide.Menu, "Save Application");

        Assert.True(ide.LoadApplication(file));
        tree = Find<ObjectExplorer>(ide);
        Assert.NotNull(Node(tree.Nodes, "Active : Date"));
        Assert.NotNull(Node(tree.Nodes, "Vendor -> Product"));
        Assert.NotNull(Node(tree.Nodes, "SOFT = Software"));
        Assert.Equal("Kinds", ((AppEnum)Node(tree.Nodes, "Enum ProductCategory").Tag).Documentation.Value);
        // Loading records the file as the most recent application.
        Assert.Equal(file, DalsatoConfig.ReadConfig().RecentApplications[0]);
    }

    [Fact]
    public void InvalidFileIsReportedAndTheOpenApplicationStays()
    {
        DalsatoForm ide = Ide();
        ide.LoadApplication(Copy("Shop.adx"));
        string bad = Path.GetTempFileName();
        File.WriteAllText(bad, "<Project/>");
        // A well-formed document that is not an application must fail to load; the reason goes to
        // the console while Reported closes the message box.
        string said = Reported(() => Assert.False(ide.LoadApplication(bad)));
        Assert.Contains("Cannot open '" + bad + "': There is an error in XML document", said);
        // The application loaded before is still the one in the tree.
        Assert.Equal("Application Shop", Find<ObjectExplorer>(ide).Nodes[0].Text);
    }

    [Fact]
    public void NewApplicationGetsAClassAndAFieldIsSavedAndReopened()
    {
        IEditor editor = NewEditor();
        ObjectExplorer tree = Find<ObjectExplorer>(editor.Control);
        // A new application has an empty name, leaving a trailing space in the root's text.
        Assert.Equal("Application ", tree.Nodes[0].Text);
        // Context menu commands act on the current node; the reopen below shows one class holding
        // one String field, so the field lands in the class just added.
        Click(tree.ContextMenu, "Add Class");
        Click(tree.ContextMenu, "Add Text Field");
        Assert.True(editor.Modified);
        string file = Path.GetTempFileName();
        editor.SaveFile(file);
        Assert.False(editor.Modified);

        // Opening replaces the tree, so it is looked up again.
        editor.OpenFile(file);
        TreeNode c = Find<ObjectExplorer>(editor.Control).Nodes[0].Nodes.Cast<TreeNode>().Single();
        Assert.IsType<AppClass>(c.Tag);
        Assert.EndsWith(" : String", c.Nodes.Cast<TreeNode>().Single().Text);
    }

    [Fact]
    public void DeleteEmptiesTheArrayAndUndoRedoFollowTheChanges()
    {
        IEditor editor = NewEditor();
        ObjectExplorer tree = Find<ObjectExplorer>(editor.Control);
        Click(tree.ContextMenu, "Add Enum");
        Click(tree.ContextMenu, "Delete");
        // Deleting the only enum leaves the Enum array null, not empty.
        Assert.Null(((AppGen)tree.Nodes[0].Tag).Enum);
        // Undo brings back exactly one enum, and Redo replays the delete.
        editor.Undo();
        Assert.Single(((AppGen)tree.Nodes[0].Tag).Enum);
        Assert.True(editor.CanRedo());
        editor.Redo();
        Assert.Null(((AppGen)tree.Nodes[0].Tag).Enum);
    }

    [Fact]
    public void WizardStopsUnlicensedWithItsMessageAndTheIdeGoesOn()
    {
        DalsatoForm ide = Ide();
        // Starting at true makes the assertion prove that the call returned false, not that the
        // lambda never ran.
        bool started = true;
        string said = Reported(() => started = ide.OnFileNewApplicationWizard());
        Assert.False(started);
        // The license error reaches the console, and Reported closes the box that shows it.
        Assert.Contains("ERROR: RenveLix license not installed", said);
        // The stopped wizard's finalizer runs here.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        // After the stopped wizard is finalized, the IDE must still load an application.
        Assert.True(ide.LoadApplication(Copy("Shop.adx")));
    }
}
