/*
 * Builds the main window's menus, project tree, document panel and console pane, and handles
 * projects, the recent-file menus, the startup page and closing. A project becomes current through
 * OpenProject, which records it in the settings and redraws the tree, the recent menus and the
 * Tools menu. The recent menus and the tree's double-click reopen files through the same Load
 * methods. Settings are read from DalsatoConfig whenever needed and written back right after a
 * change. Closing the window asks the source, generator and application in turn, and is cancelled
 * if any one refuses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using DALSATO.GEN;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Ide.Tests")]

namespace DALSATO.APP {
	/// <summary>
	/// The IDE's main window: menus named after their On... handlers, the project tree on the
	/// left, documents in panelDocument and the console pane below, fed from the PipeReader.
	/// Sources, generators and applications have their handlers in the other DalsatoForm files.
	/// </summary>
	public partial class DalsatoForm : Form {
		/// <summary>
		/// Shared with the editors and dialogs this window creates; the window icon also comes from
		/// it.
		/// </summary>
		internal ResourceManager resources = new ResourceManager(typeof(DalsatoForm));
		internal PipeReader pipeReader;
		internal string[] cmdargs;
		private Form splash;
		private StartupForm startupForm;

		internal MainMenu mainMenu = new MainMenu();
		internal MenuItem menuFile, menuEdit, menuView, menuBuild, menuTools, menuHelp;
		internal MenuItem menuFileRecentProjects, menuFileRecentSources, menuFileRecentApplications, menuFileRecentGenerators;
		internal TreeView treeProject = new TreeView();
		internal Panel panelDocument = new Panel();
		internal TextBox textConsole = new TextBox();

		public DalsatoForm(PipeReader pr, string[] args) {
			pipeReader = pr;
			cmdargs = args;
			InitializeComponent();
			// Attaches the console TextBox as the pipe reader's output.
			pipeReader.Enable(new ConsoleOutput(textConsole));
			RefreshRecentMenus();
		}

		/// <summary>
		/// Docking runs in reverse order of adding, so the console takes the bottom first, then its
		/// splitter, then the tree on the left with its splitter, and panelDocument fills the rest.
		/// </summary>
		private void InitializeComponent() {
			Text = "RenveLix";
			Icon = (Icon) resources.GetObject("icon16");
			ClientSize = new Size(900, 640);
			StartPosition = FormStartPosition.CenterScreen;

			menuFile = mainMenu.MenuItems.Add("&File");
			menuFile.MenuItems.AddRange(new MenuItem[] {
				Item("New &Project...", (s, e) => OnFileNewProject()),
				Item("&Open Project...", (s, e) => OnFileOpenProject()),
				Item("-", null),
				Item("&New Source", (s, e) => OnFileNewSource()),
				Item("Open &Source...", (s, e) => OnFileOpenSource()),
				Item("&Save", (s, e) => OnFileSave()),
				Item("Save &As...", (s, e) => OnFileSaveAs()),
				Item("-", null),
				Item("New Appli&cation", (s, e) => OnFileNewApplication()),
				Item("New Application &Wizard...", (s, e) => OnFileNewApplicationWizard()),
				Item("Open Application...", (s, e) => OnFileOpenApplication()),
				Item("Save Application", (s, e) => OnFileSaveApplication()),
				Item("Save Application As...", (s, e) => OnFileSaveApplicationAs()),
				Item("-", null),
				Item("New &Generator...", (s, e) => OnFileNewGenerator()),
				Item("Open Generator...", (s, e) => OnFileOpenGenerator()),
				Item("Save Generator", (s, e) => OnFileSaveGenerator()),
				Item("-", null),
				menuFileRecentProjects = Item("Recent &Projects", null),
				menuFileRecentSources = Item("Recent &Sources", null),
				menuFileRecentApplications = Item("Recent &Applications", null),
				menuFileRecentGenerators = Item("Recent &Generators", null),
				Item("-", null),
				Item("E&xit", (s, e) => OnFileExit()) });
			menuEdit = mainMenu.MenuItems.Add("&Edit");
			menuEdit.MenuItems.AddRange(new MenuItem[] {
				Item("&Undo", (s, e) => OnEditUndo()),
				Item("&Redo", (s, e) => OnEditRedo()) });
			menuView = mainMenu.MenuItems.Add("&View");
			menuView.MenuItems.Add(Item("&Generated File...", (s, e) => OnViewFile()));
			menuBuild = mainMenu.MenuItems.Add("&Build");
			menuBuild.MenuItems.AddRange(new MenuItem[] {
				Item("&Compile File", (s, e) => OnBuildCompileFile()),
				Item("Compile &All", (s, e) => OnBuildCompileAll()),
				Item("Compile C&hanged", (s, e) => OnBuildCompileChanged()),
				Item("-", null),
				Item("&Generate File", (s, e) => OnBuildGenerateFile()),
				Item("Generate A&ll", (s, e) => OnBuildGenerateAll()),
				Item("Generate Cha&nged", (s, e) => OnBuildGenerateChanged()),
				Item("&Rebuild All", (s, e) => OnBuildRebuildAll()),
				Item("Rebuild Changed", (s, e) => OnBuildRebuildChanged()),
				Item("-", null),
				Item("&Stop", (s, e) => OnBuildStop()) });
			menuTools = mainMenu.MenuItems.Add("&Tools");
			menuHelp = mainMenu.MenuItems.Add("&Help");
			menuHelp.MenuItems.AddRange(new MenuItem[] {
				Item("&Startup Page", (s, e) => OnHelpStartupPage()),
				Item("&Licence...", (s, e) => OnHelpLicense()) });
			Menu = mainMenu;

			treeProject.Dock = DockStyle.Left;
			treeProject.Width = 220;
			treeProject.DoubleClick += new EventHandler(treeProject_DoubleClick);
			panelDocument.Dock = DockStyle.Fill;
			textConsole.Dock = DockStyle.Bottom;
			textConsole.Height = 160;
			textConsole.Multiline = true;
			textConsole.ReadOnly = true;
			textConsole.BackColor = SystemColors.Window;
			textConsole.ForeColor = SystemColors.WindowText;
			textConsole.ScrollBars = ScrollBars.Both;
			textConsole.WordWrap = false;
			textConsole.Font = new Font(FontFamily.GenericMonospace, 9);
			Splitter left = new Splitter();
			Splitter bottom = new Splitter();
			bottom.Dock = DockStyle.Bottom;
			Controls.Add(panelDocument);
			Controls.Add(left);
			Controls.Add(treeProject);
			Controls.Add(bottom);
			Controls.Add(textConsole);

			Shown += new EventHandler(DalsatoForm_Shown);
		}

		private static MenuItem Item(string text, EventHandler click) {
			// A null handler makes a plain item, as the '-' separators and the recent submenus
			// use.
			return click == null ? new MenuItem(text) : new MenuItem(text, click);
		}

		public Form Splash {
			// Set before the window shows; DalsatoForm_Shown closes the splash and clears it.
			set { splash = value; }
		}

		/// <summary>
		/// Once the window shows: the splash closes on its own thread, the previous project opens
		/// when the settings ask for it, then the startup page unless it was switched off.
		/// </summary>
		private void DalsatoForm_Shown(object sender, EventArgs e) {
			if (splash != null) {
				// The splash runs on another thread, so Close is marshalled to that thread with
				// Invoke.
				splash.Invoke(new MethodInvoker(splash.Close));
				splash = null;
			}
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			// An empty CurrentProjectBasePath means there is no previous project, so nothing
			// opens.
			if (config.OpenPreviousProject && config.CurrentProjectBasePath.Length > 0)
				LoadProject(config.CurrentProjectBasePath);
			if (config.DisplayStartupForm)
				OnHelpStartupPage();
		}

		/// <summary>
		/// Errors the program reports (GeneratorException, LicenseException) are shown; anything
		/// else is also logged to RenveLix.crash. The IDE goes on either way.
		/// </summary>
		public void ThreadExceptionHandler(object sender, ThreadExceptionEventArgs e) {
			// These two exception types are shown by their message alone, without logging.
			if (e.Exception is GeneratorException || e.Exception is DALSATO.GEN.LicenseException) {
				ReportError(e.Exception.Message);
			} else {
				RenveLix.LogError(e.Exception);
				// The path shown is RenveLix.crash resolved against the current directory.
				ReportError("Unexpected error: " + e.Exception.Message + Environment.NewLine + "Details are in " + Path.GetFullPath("RenveLix.crash"));
			}
		}

		internal void ReportError(string message) {
			// Each error is written to Console and also shown in a modal box.
			Console.WriteLine("ERROR: " + message);
			MessageBox.Show(this, message, "RenveLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#region Projects

		public bool OnFileNewProject() {
			FolderBrowserDialog d = new FolderBrowserDialog();
			d.Description = "Folder for the new project";
			if (d.ShowDialog(this) != DialogResult.OK)
				return false;
			return NewProject(d.SelectedPath);
		}

		/// <summary>
		/// Makes dalsato.project and the project's folders in path. A folder that already holds a
		/// project has its settings replaced only when the user agrees.
		/// </summary>
		internal bool NewProject(string path) {
			// The question comes up only when the config file already exists in path, and No
			// leaves the current project as it is.
			if (File.Exists(Path.Combine(path, ProjectConfig.ConfigFilename)) &&
				MessageBox.Show(this, "'" + path + "' already holds a project. Replace its settings?", "RenveLix", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return false;
			OpenProject(new ProjectConfig(path));
			return true;
		}

		public bool OnFileOpenProject() {
			FolderBrowserDialog d = new FolderBrowserDialog();
			d.Description = "Project folder";
			d.ShowNewFolderButton = false;
			if (d.ShowDialog(this) != DialogResult.OK)
				return false;
			return LoadProject(d.SelectedPath);
		}

		/// <summary>path is the project's folder or its dalsato.project file.</summary>
		public bool LoadProject(string path) {
			// A path to an existing file is read as the config file itself; anything else is taken
			// as a folder. A null result is reported as no project.
			ProjectConfig project = File.Exists(path) ? ProjectConfig.ReadConfigFile(path) : ProjectConfig.ReadConfig(path);
			if (project == null) {
				ReportError("There is no project in '" + path + "'.");
				return false;
			}
			OpenProject(project);
			return true;
		}

		private void OpenProject(ProjectConfig project) {
			// SetCurrent comes first because the tree and the Tools menu read
			// ProjectConfig.Current.
			project.SetCurrent();
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			config.AddRecentProject(project.ProjectBasePath);
			config.WriteConfig();
			Console.WriteLine("Project " + project.ProjectBasePath);
			Text = "RenveLix - " + project.ProjectBasePath;
			RefreshProjectTree();
			RefreshRecentMenus();
			RefreshToolsMenu();
		}

		/// <summary>The current project's sources, generators and files; their Tag is the file.</summary>
		internal void RefreshProjectTree() {
			ProjectConfig project = ProjectConfig.Current;
			// BeginUpdate and EndUpdate hold off redrawing while all nodes are rebuilt.
			treeProject.BeginUpdate();
			treeProject.Nodes.Clear();
			// The root shows the folder's name, and under it the groups Sources, Generators and
			// Files hold one node per file.
			TreeNode root = treeProject.Nodes.Add(Path.GetFileName(project.ProjectBasePath));
			root.Tag = project.ProjectBasePath;
			TreeNode sources = root.Nodes.Add("Sources");
			foreach (TemplateDefinition t in project.GetSourceFiles())
				AddFileNode(sources, t.TemplateSourceFilename);
			TreeNode generators = root.Nodes.Add("Generators");
			foreach (GeneratorConfig g in project.GetGeneratorFiles())
				AddFileNode(generators, g.ConfigFilename);
			TreeNode files = root.Nodes.Add("Files");
			foreach (string f in project.GetProjectFiles())
				AddFileNode(files, f);
			treeProject.ExpandAll();
			treeProject.EndUpdate();
		}

		private static void AddFileNode(TreeNode parent, string filename) {
			// Only the file name is shown; Tag keeps the full path for the double-click handler.
			parent.Nodes.Add(Path.GetFileName(filename)).Tag = filename;
		}

		private void treeProject_DoubleClick(object sender, EventArgs e) {
			TreeNode node = treeProject.SelectedNode;
			// Only file nodes, two levels below the root, open anything; the root and the group
			// nodes have no grandparent.
			if (node == null || node.Parent == null || node.Parent.Parent == null)
				return;
			string filename = (string) node.Tag;
			// Files under Generators open as generators, a .adx extension (compared in upper case)
			// opens as an application, and anything else opens as a source.
			if (node.Parent.Text == "Generators")
				LoadGenerator(filename);
			else if (Path.GetExtension(filename).ToUpper() == ".ADX")
				LoadApplication(filename);
			else
				LoadSource(filename);
		}

		#endregion

		/// <summary>
		/// Fills the four recent submenus from the settings; handlers that add to a recent list
		/// call this afterwards.
		/// </summary>
		internal void RefreshRecentMenus() {
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			FillRecent(menuFileRecentProjects, config.RecentProjects, f => LoadProject(f));
			FillRecent(menuFileRecentSources, config.RecentSources, f => LoadSource(f));
			FillRecent(menuFileRecentApplications, config.RecentApplications, f => LoadApplication(f));
			FillRecent(menuFileRecentGenerators, config.RecentGenerators, f => LoadGenerator(f));
		}

		private static void FillRecent(MenuItem menu, string[] recent, Action<string> load) {
			menu.MenuItems.Clear();
			// Items are numbered from i+1 with an accelerator, and empty entries keep their
			// number. For example, a list whose second entry is empty shows &1 and &3.
			for (int i = 0; i < recent.Length; i++) {
				string f = recent[i];
				if (f != null && f.Length > 0)
					menu.MenuItems.Add("&" + (i + 1) + " " + f, (s, e) => load(f));
			}
			// An empty list leaves its submenu disabled.
			menu.Enabled = menu.MenuItems.Count > 0;
		}

		internal void OnHelpStartupPage() {
			// A startup page that is still open is activated rather than duplicated.
			if (startupForm != null && !startupForm.IsDisposed) {
				startupForm.Activate();
				return;
			}
			startupForm = new StartupForm(this, resources);
			startupForm.Closed += new EventHandler(startup_Closed);
			startupForm.Show(this);
		}

		internal void startup_Closed(object sender, EventArgs e) {
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			// The closed page's choice is stored, and DalsatoForm_Shown reads it at the next
			// start.
			config.DisplayStartupForm = ((StartupForm) sender).DisplayStartupForm;
			config.WriteConfig();
		}

		public void OnHelpLicense() {
			new LicenseForm(Icon).ShowDialog(this);
		}

		private void OnFileExit() {
			Close();
		}

		protected override void OnClosing(CancelEventArgs e) {
			// The three close calls run left to right and stop at the first refusal, so cancelling
			// the source prompt leaves the generator and application untouched.
			e.Cancel = !(CloseSource() && CloseGenerator() && CloseApplication());
			base.OnClosing(e);
		}
	}
}
