/*
 * Runs generator features of the IDE against copies of a built sample project. Per-user settings
 * and the Mono registry are redirected to a per-process temp folder, and the machine's template
 * path is set to the built templates. Project copies the sample, keeps only the named generator
 * files and makes the copy current, and Window opens it in a form. Facts that generate call
 * InChild, which reruns them through Main in a child process of this assembly. There, Run starts a
 * build task on a fresh pipe, pumps messages until a BuildCallback member sets done, and returns
 * the pipe's text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DALSATO.APP;
using DALSATO.GEN;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Generators in the IDE on a copy of the sample project: the generator panel, Build.cs's
/// generate tasks and the project's tools. Settings go to a temporary per-user folder.
/// </summary>
public class GeneratorsTests : BuildCallback
{
    /// <summary>
    /// Template UIDs: New picks a compiled template by the file name templates/bin/&lt;uid&gt;.atc.
    /// </summary>
    const string UserVariables = "b7530647-3281-4244-bffe-a941377faf52";
    const string Csv = "ae121992-e281-452f-a007-ab09429e9104";
    const string Xml = "1ac74e00-3900-40c3-b927-a0f28991dfaa";
    const string Schema = "c0602198-6b47-477e-9a12-235670548a98";

    /// <summary>
    /// Keyed by the process id, so a child process started by InChild gets its own settings,
    /// registry and project copies.
    /// </summary>
    static readonly string Home = Path.Combine(Path.GetTempPath(), "generators-tests-" + Process.GetCurrentProcess().Id);
    /// <summary>
    /// Static field initialisers run before the static constructor body, so Bin is found before the
    /// registry value below uses it, and a missing build fails the type's initialisation.
    /// </summary>
    static readonly string Bin = FindBin();

    static GeneratorsTests()
    {
        // Set before any settings are read in this process, so DalsatoConfig and the registry
        // calls below land under Home.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "registry"));
        // Written into the redirected Mono registry under Home.
        Registry.LocalMachine.CreateSubKey(@"Software\Dalsato").SetValue("TemplatePath", Path.Combine(Bin, "templates"));
        DalsatoConfig config = DalsatoConfig.ReadConfig();
        config.DisplayStartupForm = false;
        config.OpenPreviousProject = false;
    }

    /// <summary>Runs the named fact in this process: see InChild.</summary>
    public static int Main(string[] args)
    {
        // args[0] must name a public instance fact. A failed assertion arrives wrapped in
        // TargetInvocationException, and its inner exception is printed for the parent and turned
        // into exit code 1.
        try { typeof(GeneratorsTests).GetMethod(args[0]).Invoke(new GeneratorsTests(), null); return 0; }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); return 1; }
    }

    /// <summary>
    /// The sandbox's manager is loaded from the running program's folder, which under the test host
    /// is not this one: a fact that generates runs again in a child process of this assembly.
    /// </summary>
    static bool InChild(string fact)
    {
        string self = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
        // In the child the running program is this assembly, so the fact goes on. In the test host
        // the fact is run again in a child, and false tells the caller to return.
        if (Application.ExecutablePath == self) return true;
        ProcessStartInfo i = new ProcessStartInfo("mono", self + " " + fact);
        i.UseShellExecute = false;
        i.RedirectStandardOutput = true;
        i.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process p = Process.Start(i);
        string o = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        // The child's printed text carries the failed assertion, so a failure there shows its
        // cause here.
        Assert.True(p.ExitCode == 0, o);
        return false;
    }

    static string FindBin()
    {
        // Walks up from the test's base folder, trimming a trailing slash so GetDirectoryName goes
        // up one level each time. It stops at the first folder holding the built IDE under bin;
        // after the root GetDirectoryName gives null and the loop ends.
        for (string d = AppDomain.CurrentDomain.BaseDirectory; d != null; d = Path.GetDirectoryName(d.TrimEnd('/')))
            if (File.Exists(Path.Combine(d, "bin/RenveLix.exe"))) return Path.Combine(d, "bin");
        throw new InvalidOperationException("bin/RenveLix.exe is not built");
    }

    /// <summary>The sample project's source with its built templates, keeping only the named generators.</summary>
    static string Project(params string[] agents)
    {
        string dir = Path.Combine(Home, Guid.NewGuid().ToString("N"));
        // The sample sources come from the folder beside bin, then the built templates from
        // bin/samples are copied into templates/bin.
        Copy(Path.Combine(Bin, "../samples"), dir);
        Copy(Path.Combine(Bin, "samples/templates/bin"), Path.Combine(dir, "templates/bin"));
        foreach (string f in Directory.GetFiles(Path.Combine(dir, "generate")))
            if (Array.IndexOf(agents, Path.GetFileName(f)) < 0) File.Delete(f);
        ProjectConfig.ReadConfig(dir).SetCurrent();
        return dir;
    }

    static void Copy(string from, string to)
    {
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // from.Length + 1 strips the source folder and its separator, so from must not end in
            // a slash.
            string t = Path.Combine(to, f.Substring(from.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(t));
            // File.Copy without overwrite throws on an existing file, so the two copies in Project
            // must not share a target.
            File.Copy(f, t);
        }
    }

    static DalsatoForm Window(string dir)
    {
        DalsatoForm af = new DalsatoForm(new PipeReader(), new string[0]);
        af.LoadProject(dir);
        return af;
    }

    static void New(DalsatoForm af, string dir, string uid)
    {
        NewGeneratorParams choice = new NewGeneratorParams();
        choice.TemplateDefinition = Path.Combine(dir, "templates/bin", uid + ".atc");
        choice.CommandLineArgs = new string[0];
        af.NewGenerator(choice);
    }

    static Control Field(DalsatoForm af, string name)
    {
        // Only direct children of the generator panel are searched; the indexer gives null for a
        // name not found.
        return af.panelGenerator.Controls[name];
    }

    bool done, success;
    string error;

    /// <summary>
    /// Only completion sets success and error, so after an abort they keep their earlier values.
    /// </summary>
    void BuildCallback.BuildComplete(object context, bool s, string e) { done = true; success = s; error = e; }
    void BuildCallback.BuildAbort(object context) { done = true; }

    /// <summary>Starts a build task on a new pipe, pumps messages until it reports, returns the pipe's text.</summary>
    string Run(Func<string, bool> start)
    {
        // Each run uses a new pipe file, so the returned text holds only this task's output.
        string pipe = new PipeReader().CreatePipe();
        done = false;
        Assert.True(start(pipe));
        // At most 1200 rounds of 50 ms, about a minute; start must return true and the task must
        // report back within that time.
        for (int i = 0; i < 1200 && !done; i++) { Application.DoEvents(); Thread.Sleep(50); }
        Assert.True(done);
        return File.ReadAllText(pipe);
    }

    /// <summary>
    /// Escape makes the search literal, so the dots in "Generate .. completed" match only dots.
    /// </summary>
    static int Count(string text, string s) { return Regex.Matches(text, Regex.Escape(s)).Count; }

    [Fact]
    public void NewGeneratorShowsEachKindsFieldsAndOpenShowsWhatSaveWrote()
    {
        string dir = Project();
        DalsatoForm af = Window(dir);
        string[][] kinds = {
            new[] { UserVariables, "Field4", Path.Combine(dir, "input1.txt") },
            new[] { Csv, "t_listfilename", Path.Combine(dir, "contacts.csv") },
            new[] { Xml, "t_listfilename", Path.Combine(dir, "books.xml") },
            new[] { Schema, "t_schemaoutputfile", Path.Combine(dir, "schema.xml") } };
        foreach (string[] k in kinds)
        {
            New(af, dir, k[0]);
            Assert.IsType<TextBox>(Field(af, "t_outputfile"));
            Field(af, k[1]).Text = k[2];
            // Sets the file Save writes to: generate/<uid>.agent in the project.
            af.generatorFilename = Path.Combine(dir, "generate", k[0] + ".agent");
            af.OnFileSaveGenerator();
            // The saved generator must not contain the project's absolute path; loading it back
            // must restore the same field value.
            Assert.DoesNotContain(dir, File.ReadAllText(af.generatorFilename));
            af.LoadGenerator(af.generatorFilename);
            Assert.Equal(k[2], Field(af, k[1]).Text);
        }
        New(af, dir, Csv);
        Assert.IsType<CheckBox>(Field(af, "t_listheadingsenabled"));
        New(af, dir, UserVariables);
        Assert.Equal("Hello", Field(af, "Field1").Text);
        Assert.True(((CheckBox) Field(af, "Field2")).Checked);
        Assert.Equal("Green", ((ComboBox) Field(af, "Field3")).Text);
        Assert.IsType<FileEntry>(Field(af, "Field4"));
        Assert.IsType<FileEntry>(Field(af, "Field5"));
    }

    [Fact]
    public void ChoosingADatabaseTypeShowsThatHelpersFields()
    {
        string dir = Project();
        DalsatoForm af = Window(dir);
        // Reading Handle forces the form's window handle to be created without showing the form.
        IntPtr handle = af.Handle;
        New(af, dir, Schema);
        ((ComboBox) Field(af, "t_databasetype")).SelectedItem = "XML";
        Application.DoEvents();
        Assert.NotNull(Field(af, "t_schemafile"));
        ((ComboBox) Field(af, "t_databasetype")).SelectedItem = "Ole DB";
        Application.DoEvents();
        Assert.Null(Field(af, "t_schemafile"));
        Assert.NotNull(Field(af, "t_oledbprovider"));
        Assert.Equal(DatabaseType.OleDb, af.generator.Config.SchemaGeneratorConfig.DatabaseType);
    }

    [Fact]
    public void GenerateFileAllAndChangedRunTheProjectsGenerators()
    {
        // In the test host this returns once the child has run the fact, so the body below runs
        // only in the child.
        if (!InChild(nameof(GenerateFileAllAndChangedRunTheProjectsGenerators))) return;
        string dir = Project("HelloWorld.agent", "CSVInput.agent");
        ProjectConfig project = ProjectConfig.Current;
        GeneratorController hello = GeneratorController.Load(GeneratorController.ReadConfigFile(Path.Combine(dir, "generate/HelloWorld.agent")));
        string o = Run(pipe => Build.GenerateFile(this, null, hello, project, new string[0], pipe));
        Assert.True(success, error);
        Assert.Contains("Generate .. template '01 - Hello World'", o);
        Assert.Contains("Generate .. completed", o);
        Assert.Equal("Hello World", File.ReadAllText(hello.Config.OutputFilename).Trim());
        // The view form's first control is expected to show the generated text.
        Assert.Contains("Hello World", new ViewForm(hello.Config.OutputFilename).Controls[0].Text);

        o = Run(pipe => Build.GenerateAll(this, null, project, new string[0], pipe));
        Assert.True(success, error);
        Assert.Equal(2, Count(o, "Generate .. completed"));

        o = Run(pipe => Build.GenerateChanged(this, null, project, new string[0], pipe));
        // With nothing changed since GenerateAll, no template is expected to run.
        Assert.Equal(0, Count(o, "Generate .. template"));
        // Dating CSVInput.agent 5 seconds ahead makes it newer, so the next run treats it as
        // changed.
        File.SetLastWriteTime(Path.Combine(dir, "generate/CSVInput.agent"), DateTime.Now.AddSeconds(5));
        // The sample's uncompiled hello.ats stops the rebuild at the compiler licence, before generating.
        o = Run(pipe => Build.RebuildChanged(this, null, project, new string[0], pipe));
        Assert.False(success);
        // The message can come through the pipe or the callback's error, so both are searched.
        Assert.Contains("No valid compiler licence", o + error);
        Assert.Equal(0, Count(o, "Generate .. template"));
        // With that source deleted, the rebuild is expected to run just the changed generator: one
        // template, CSV Input.
        File.Delete(Path.Combine(dir, "templates/hello.ats"));
        o = Run(pipe => Build.RebuildChanged(this, null, project, new string[0], pipe));
        Assert.True(success, error);
        Assert.Equal(1, Count(o, "Generate .. template"));
        Assert.Contains("CSV Input", o);
    }

    [Fact]
    public void AGeneratorWhoseInputIsMissingFailsTheBuild()
    {
        if (!InChild(nameof(AGeneratorWhoseInputIsMissingFailsTheBuild))) return;
        string dir = Project("CSVInput.agent");
        File.Delete(Path.Combine(dir, "contacts.csv"));
        Run(pipe => Build.GenerateAll(this, null, ProjectConfig.Current, new string[0], pipe));
        Assert.False(success);
        // The build's error is expected to name the missing input file.
        Assert.Contains("contacts.csv", error);
    }

    [Fact]
    public void TheProjectsTemplateToolIsInTheMenuAndGeneratesToItsChannel()
    {
        if (!InChild(nameof(TheProjectsTemplateToolIsInTheMenuAndGeneratesToItsChannel))) return;
        string dir = Project();
        DalsatoForm af = Window(dir);
        Assert.Equal("Hello World", af.menuTools.MenuItems[0].Text);
        ToolDefinition tool = ProjectConfig.Current.Tools[0];
        ToolInvokeForm f = new ToolInvokeForm(af.resources, tool.Name, tool.Filename);
        // The pipe is read right after the click, so Execute is expected to finish generating
        // before it returns; &EOF& marks the end of the tool's output.
        f.OutputChannel = new PipeReader().CreatePipe();
        f.Show();
        Application.DoEvents();
        ((Button) f.Controls["bExecute"]).PerformClick();
        string o = File.ReadAllText(f.OutputChannel);
        Assert.Contains("Generate .. completed", o);
        Assert.Contains("&EOF&", o);
        Assert.Equal("Hello World", File.ReadAllText(Path.Combine(dir, "HelloWorld.txt")).Trim());
    }
}
