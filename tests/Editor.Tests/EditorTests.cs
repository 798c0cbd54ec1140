/*
 * Drives the editor's main window in the test process. Each test creates a project whose compiled
 * folder is templates/bin, makes it current, turns off the startup form, then captures console
 * output and creates and shows the form. Click fires menu commands by their text, Find searches
 * the control tree by name, and Raise calls protected event methods by reflection to imitate mouse
 * input. Build commands report through the console, so WaitFor pumps the message loop until a
 * given text has appeared a wanted number of times.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALSATO.APP;
using DALSATO.GEN;
using Xunit;

// The main window is driven through its own menus; the settings go to a private folder.
public class EditorTests : IDisposable
{
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ide" + Guid.NewGuid().ToString("N"))).FullName;
	readonly DalsatoForm form;
	readonly StringWriter console = new StringWriter();
	readonly TextWriter stdout = Console.Out;

	public EditorTests()
	{
		// Points per-user settings at a folder under the temp path, shared by every test in the
		// class.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "ide-config"));
		Directory.CreateDirectory(Path.Combine(dir, "templates", "bin"));
		File.WriteAllText(Path.Combine(dir, ProjectConfig.ConfigFilename), "<ProjectConfig><TemplateCompiledRelativePath>templates/bin</TemplateCompiledRelativePath></ProjectConfig>");
		ProjectConfig.ReadConfig(dir).SetCurrent();
		DalsatoConfig.ReadConfig().DisplayStartupForm = false;
		// Capture starts before the form is created, so anything it prints at start-up lands in
		// this writer too.
		Console.SetOut(console);
		form = new DalsatoForm(new PipeReader(), new string[0]);
		form.Show();
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		form.Dispose();
		Directory.Delete(dir, true);
	}

	string Source(string name, string text)
	{
		string file = Path.Combine(dir, "templates", name);
		File.WriteAllText(file, text);
		return file;
	}

	void Click(string menu, string item)
	{
		// Only top-level menus and their direct items are searched; texts must match including
		// their & markers, and an unknown item throws instead of letting the test pass silently.
		foreach (MenuItem m in form.Menu.MenuItems)
			if (m.Text == menu)
				foreach (MenuItem i in m.MenuItems)
					if (i.Text == item) { i.PerformClick(); return; }
		throw new ArgumentException(item);
	}

	static Control Find(Control parent, string name)
	{
		foreach (Control c in parent.Controls)
		{
			// Depth-first: a child's whole subtree is searched before its next sibling, and the
			// first match wins.
			Control found = c.Name == name ? c : Find(c, name);
			if (found != null) return found;
		}
		return null;
	}

	SyntaxEditor Editor { get { return (SyntaxEditor) Find(form, "SourceEditor"); } }
	/// <summary>
	/// The editor's first child control is the rich text box holding the text.
	/// </summary>
	RichTextBox Box { get { return (RichTextBox) Editor.Controls[0]; } }
	TreeView Tree { get { return (TreeView) Find(form, "treeView1"); } }

	static void Raise(Control c, string method, EventArgs e)
	{
		// OnMouseDown and OnDoubleClick are protected on Control, so they are reached by
		// reflection and invoked with e as their single argument.
		typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
	}

	string WaitFor(string text, int count, int tries = 200)
	{
		// Splitting on text gives count+1 pieces once text has appeared count times: "a Build
		// failed. b" splits into 2, so a count of 1 stops there. Polling stops after tries rounds
		// of 50 ms, 10 seconds by default, and the console text is returned either way.
		for (int i = 0; i < tries && console.ToString().Split(new[] { text }, StringSplitOptions.None).Length <= count; i++)
		{
			Application.DoEvents();
			Thread.Sleep(50);
		}
		return console.ToString();
	}

	[Fact]
	public void EditUndoRedoSaveAndReopenSource()
	{
		string file = Source("a.ats", "first\n");
		Assert.True(form.LoadSource(file));
		Assert.Equal("first\n", Editor.Text);
		Assert.Equal("RenveLix - " + file, form.Text);
		// Putting the caret at the end and replacing the empty selection appends text as typing
		// would, which adds " *" to the title.
		Box.Select(Box.TextLength, 0);
		Box.SelectedText = "second";
		Assert.Equal("RenveLix - " + file + " *", form.Text);
		Click("&Edit", "&Undo");
		Assert.Equal("first\n", Editor.Text);
		Click("&Edit", "&Redo");
		Assert.Equal("first\nsecond", Editor.Text);
		Click("&File", "&Save");
		Assert.Equal("RenveLix - " + file, form.Text);
		Assert.Equal("first\nsecond", File.ReadAllText(file));
		// Saving is expected to put the file at the head of the recent sources list.
		Assert.Equal(file, DalsatoConfig.ReadConfig().RecentSources[0]);
		// Loading another source and then this one again shows that the saved text is what comes
		// back.
		Assert.True(form.LoadSource(Source("other.ats", "other")));
		Assert.True(form.LoadSource(file));
		Assert.Equal("first\nsecond", Editor.Text);
	}

	[Fact]
	public void XmlExplorerFollowsEditsAndMovesEditorToNode()
	{
		// An element right after a Name element, with nothing between them, still gets its node.
		form.LoadSource(Source("c.ats", "<DalsatoApplication><Name>Shop</Name><Class Name=\"Order\"/></DalsatoApplication>\n"));
		Assert.Equal(new[] { "Shop", "Order" }, Array.ConvertAll(new TreeNode[] { Tree.Nodes[0], Tree.Nodes[1] }, n => n.Text));
		form.LoadSource(Source("b.ats", "<DalsatoTemplate>\n  <Name>B</Name>\n\n  <Output Language=\"CS\" />\n</DalsatoTemplate>\ntext <%= 1 %>\n"));
		// For a template header the nodes show element tags, with attributes kept and the
		// self-closing slash dropped.
		Assert.Equal(new[] { "<Name>", "<Output Language=\"CS\">" }, Array.ConvertAll(new TreeNode[] { Tree.Nodes[0], Tree.Nodes[1] }, n => n.Text));
		Box.Select(Box.GetFirstCharIndexFromLine(2), 0);
		Box.SelectedText = "  <Extra/>";
		((Button) Find(form, "bRefresh")).PerformClick();
		Assert.Equal(3, Tree.Nodes.Count);
		Assert.Equal("<Extra>", Tree.Nodes[1].Text);
		Box.Select(0, 0);
		TreeNode node = Tree.Nodes[2];
		// The press 2 pixels inside the Output node's bounds picks it; the double click then moves
		// the caret to its line, 3, and highlights that line.
		Raise(Tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
		Raise(Tree, "OnDoubleClick", EventArgs.Empty);
		Assert.Equal(3, Box.GetLineFromCharIndex(Box.SelectionStart));
		Assert.Equal(3, Editor.HighlightedLine);
	}

	[Fact]
	public void CompileStopsAtLicenceAndBuildFails()
	{
		string file = Source("c.ats", "<DalsatoTemplate>\n  <Name>C</Name>\n</DalsatoTemplate>\nhello\n");
		// Stop with no build running is clicked first, and the test goes on, so it must not fail
		// or print a build result.
		Click("&Build", "&Stop");
		form.LoadSource(file);
		Click("&Build", "&Compile File");
		string o = WaitFor("Build failed.", 1);
		Assert.Contains("Compiling ...  Initialising (" + file + ")", o);
		Assert.Contains("ERROR: No valid compiler licence is installed.", o);
		Click("&Build", "Compile &All");
		// A count of 2 waits for the second build's failure, which must be the last line printed.
		Assert.EndsWith("Build failed." + Environment.NewLine, WaitFor("Build failed.", 2));
		Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(dir, "templates", "bin")));
		Assert.Equal("<DalsatoTemplate>\n  <Name>C</Name>\n</DalsatoTemplate>\nhello\n", File.ReadAllText(file));
	}

	[Fact]
	public void StopEndsTheRunningBuildAndOnlyOneBuildRuns()
	{
		Source("d.ats", "<DalsatoTemplate>\n  <Name>D</Name>\n</DalsatoTemplate>\n");
		// Compile Changed starts a build; the Compile All right after it must be refused while the
		// first one runs.
		Click("&Build", "Compile C&hanged");
		Click("&Build", "Compile &All");
		Assert.Contains("A build is already running.", console.ToString());
		Click("&Build", "&Stop");
		Assert.Contains("Build stopped.", console.ToString());
		// Only 40 tries, about 2 seconds, are allowed: a stopped build must never report failure,
		// so this wait is expected to run out.
		WaitFor("Build failed.", 1, 40);
		Assert.DoesNotContain("Build failed.", console.ToString());
	}
}
