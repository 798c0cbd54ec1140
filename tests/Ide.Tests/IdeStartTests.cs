/*
 * Tests the IDE's start-up paths, mostly in the test process and, for the failed start, in a child
 * mono process. A static constructor points per-user settings at a per-process temp folder.
 * NewWindow switches off the startup page and reopening the last project before showing a window.
 * Answering captures console output while a 200 ms timer closes any modal dialog the action
 * raises, so a message box cannot hold up a test. Page subclasses the startup form only to reach
 * its protected HTML view and checkbox.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALSATO.APP;
using DALSATO.GEN;
using Xunit;

/// <summary>
/// The IDE's start: console pane, crash log, startup page, projects and the licence dialog.
/// Settings and licences go to a temporary per-user folder.
/// </summary>
public class IdeStartTests
{
    static readonly string Home = Path.Combine(Path.GetTempPath(), "ide-tests-" + Process.GetCurrentProcess().Id);

    static IdeStartTests()
    {
        // Set in the static constructor so it is in place before any test reads settings or
        // licences.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
    }

    static string NewFolder()
    {
        string d = Path.Combine(Home, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    static DalsatoForm NewWindow()
    {
        DalsatoConfig config = DalsatoConfig.ReadConfig();
        config.DisplayStartupForm = false;
        config.OpenPreviousProject = false;
        DalsatoForm af = new DalsatoForm(new PipeReader(), new string[0]);
        af.Show();
        Application.DoEvents();
        return af;
    }

    /// <summary>Runs action while a timer closes the message boxes it raises.</summary>
    static string Answering(Action action)
    {
        StringWriter console = new StringWriter();
        TextWriter saved = Console.Out;
        Console.SetOut(console);
        Timer t = new Timer();
        t.Interval = 200;
        // Modal dialogs run their own message loop, which still delivers this timer's ticks, so
        // each tick closes every open modal form and lets action go on.
        t.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) f.Close(); };
        t.Start();
        // Timer and console are restored in finally even if action throws.
        try { action(); } finally { t.Stop(); Console.SetOut(saved); }
        return console.ToString();
    }

    [Fact]
    public void ConsoleLinesReachTheConsolePane()
    {
        PipeReader pr = new PipeReader();
        // The line is written before the form exists, so the form must pick up text already
        // waiting in the pipe that pr created.
        PipeWriter pw = PipeWriter.CreatePipe(pr.CreatePipe());
        pw.WriteLine("Defined A = 1");
        DalsatoForm af = new DalsatoForm(pr, new string[] { "-define:A=1" });
        DateTime end = DateTime.Now.AddSeconds(5);
        // Polls for up to 5 seconds, pumping messages each round.
        while (!af.textConsole.Text.Contains("Defined A = 1") && DateTime.Now < end)
            Application.DoEvents();
        Assert.Contains("Defined A = 1", af.textConsole.Text);
        pw.Close(true);
        af.Dispose();
    }

    [Fact]
    public void AFailedStartWritesTheCrashLog()
    {
        string config = Path.Combine(Home, "crash", "Dalsato");
        Directory.CreateDirectory(config);
        // The settings file is cut off mid-element, so reading settings at start fails with an XML
        // error.
        File.WriteAllText(Path.Combine(config, "dalsato.config"), "<DalsatoConfig><Broken");
        string cwd = NewFolder();
        ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenveLix.exe") + "\"");
        psi.UseShellExecute = false;
        psi.WorkingDirectory = cwd;
        // Only the child gets the crash settings folder; its crash log is expected in its working
        // folder, cwd.
        psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, "crash");
        Process p = Process.Start(psi);
        // Waits up to 30 seconds for the failed start to exit.
        Assert.True(p.WaitForExit(30000));
        Assert.Contains("ERROR: There is an error in XML document", File.ReadAllText(Path.Combine(cwd, "RenveLix.crash")));
    }

    [Fact]
    public void NewProjectIsMadeShownAndOpenedAgain()
    {
        DalsatoForm af = NewWindow();
        string dir = NewFolder();
        Assert.True(af.NewProject(dir));
        Assert.True(File.Exists(Path.Combine(dir, "dalsato.project")));
        Assert.True(Directory.Exists(Path.Combine(dir, "templates", "bin")));
        Assert.True(Directory.Exists(Path.Combine(dir, "generate")));
        Assert.Equal(Path.GetFileName(dir), af.treeProject.Nodes[0].Text);
        Assert.Equal(new[] { "Sources", "Generators", "Files" }, af.treeProject.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(dir, DalsatoConfig.ReadConfig().RecentProjects[0]);
        // Substring(3) skips a three-character prefix in front of the path in the menu text.
        Assert.Equal(dir, af.menuFileRecentProjects.MenuItems[0].Text.Substring(3));

        string empty = NewFolder();
        bool opened = true;
        // The failed load raises a message box, so it runs under Answering, whose captured console
        // carries the error.
        string console = Answering(() => opened = af.LoadProject(empty));
        Assert.False(opened);
        Assert.Contains("There is no project in '" + empty + "'", console);

        // The first recent project is still dir after the failed load, and clicking it makes dir
        // current again.
        af.menuFileRecentProjects.MenuItems[0].PerformClick();
        Assert.Equal(dir, ProjectConfig.Current.ProjectBasePath);
        af.Dispose();
    }

    class Page : StartupForm
    {
        public Page(DalsatoForm af) : base(af, af.resources) { }
        public DALSATO.APP.HTML.HtmlEditor Html { get { return htmlEditor; } }
        public CheckBox Display { get { return panel1.Controls.OfType<CheckBox>().Single(); } }
    }

    [Fact]
    public void StartupPageListsRecentProjectsRunsItsLinksAndRemembersItsCheckbox()
    {
        DalsatoForm af = NewWindow();
        string dir = NewFolder();
        af.NewProject(dir);
        af.NewProject(NewFolder());

        Page page = new Page(af);
        page.OpenURL(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StartupWelcome.htm"));
        // Gathers the link data of every LinkLabel the HTML view built; actions are dalsato: links
        // with an optional ?argument.
        string[] links = page.Html.Controls.OfType<LinkLabel>().SelectMany(l => l.Links.Cast<LinkLabel.Link>()).Select(l => (string)l.LinkData).ToArray();
        foreach (string action in new[] { "NewProject", "OpenProject", "OpenSource", "NewSource", "OpenApplication", "NewApplication", "Activate", "Register", "StartupPage?StartupWelcome.htm" })
            Assert.Contains("dalsato:" + action, links);
        Assert.Contains("dalsato:OpenProject?" + dir, links);
        Assert.DoesNotContain(links, l => l.Contains("Recent"));

        // Navigating to a dalsato: link runs its action at once: OpenProject makes dir current,
        // and Register throws LicenseException out of Navigate.
        page.Html.Navigate("dalsato:OpenProject?" + dir);
        Assert.Equal(dir, ProjectConfig.Current.ProjectBasePath);
        Assert.Throws<LicenseException>(() => new Page(af).Html.Navigate("dalsato:Register"));

        page = new Page(af);
        page.Display.Checked = false;
        // startup_Closed is called directly with the page; the unchecked box is stored as
        // DisplayStartupForm false.
        af.startup_Closed(page, EventArgs.Empty);
        Assert.False(DalsatoConfig.ReadConfig().DisplayStartupForm);
        af.Show();
        Application.DoEvents();
        // Showing the window again then opens no startup form.
        Assert.Empty(Application.OpenForms.OfType<StartupForm>());
        af.Dispose();
    }

    [Fact]
    public void LicenceDialogShowsNoLicenceAndInstallingOneIsRefused()
    {
        Assert.Contains("unlicensed", LicenseForm.LicenseState());
        Assert.Contains("Compiler: no valid licence", LicenseForm.LicenseState());

        DalsatoLicense file = new DalsatoLicense();
        License l = new License();
        l.Type = License.LicenseType.DALSATO_GENERATOR;
        l.LicenseNumber = "L-1";
        l.Key = "ABC";
        file.ProductLicenses = new[] { l };
        string name = Path.Combine(NewFolder(), "user.license");
        // Written to a chosen path, away from the per-user licence file.
        file.WriteLicense(name);

        // InstallLicense returns the refusal text instead of throwing, and the per-user licence
        // stays empty.
        Assert.Equal("The licence 'L-1' in '" + name + "' is not valid", LicenseForm.InstallLicense(name));
        Assert.Empty(DalsatoLicense.ReadLicense().ProductLicenses);
    }

    [Fact]
    public void OnlyUnexpectedErrorsAreLoggedAsCrashes()
    {
        DalsatoForm af = NewWindow();
        string cwd = Directory.GetCurrentDirectory();
        // The crash log is written to the working folder, so the test moves to a fresh folder and
        // moves back in finally.
        Directory.SetCurrentDirectory(NewFolder());
        try
        {
            // A LicenseException is only reported on the console; the NullReferenceException below
            // is also written to the crash log.
            string console = Answering(() => af.ThreadExceptionHandler(null, new System.Threading.ThreadExceptionEventArgs(new LicenseException("refused"))));
            Assert.Contains("ERROR: refused", console);
            Assert.False(File.Exists("RenveLix.crash"));

            Answering(() => af.ThreadExceptionHandler(null, new System.Threading.ThreadExceptionEventArgs(new NullReferenceException("boom"))));
            Assert.Contains("ERROR: boom", File.ReadAllText("RenveLix.crash"));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            af.Dispose();
        }
    }
}
