using System;
using System.IO;
using System.Windows.Forms;
using DALSATO.GEN;

namespace DALSATO.APP {
	/// <summary>
	/// Template sources in the main window: new, open, save, undo/redo, and compiling through
	/// Build.cs with this window as its BuildCallback. The source editor fills panelSource with
	/// the XmlExplorer docked on its right.
	/// </summary>
	public partial class DalsatoForm : BuildCallback {
		internal SyntaxEditor sourceEditor;
		internal XmlExplorer xmlExplorer;
		internal Panel panelSource;
		internal string sourceFilename;
		/// <summary>
		/// The context of the build Stop ends; null while none runs (Build.Abort throws before the
		/// first build).
		/// </summary>
		internal BuildContext runningBuild;

		private const string SourceFilter = "Template sources (*.ats)|*.ats|XML files (*.xml)|*.xml|All files (*.*)|*.*";

		public bool OnFileNewSource() {
			if (!ShowSource())
				return false;
			sourceEditor.NewFile();
			sourceFilename = null;
			xmlExplorer.SetEditor(sourceEditor);
			ShowSourceTitle(null, null);
			sourceEditor.Focus();
			return true;
		}

		public bool OnFileOpenSource() {
			OpenFileDialog d = new OpenFileDialog();
			d.Filter = SourceFilter;
			if (d.ShowDialog(this) != DialogResult.OK)
				return false;
			return LoadSource(d.FileName);
		}

		public bool LoadSource(string filename) {
			if (!File.Exists(filename)) {
				ReportError("The file '" + filename + "' does not exist.");
				return false;
			}
			if (!ShowSource())
				return false;
			((IEditor) sourceEditor).OpenFile(filename);
			sourceFilename = filename;
			AddRecentSource(filename);
			xmlExplorer.SetEditor(sourceEditor);
			ShowSourceTitle(null, null);
			sourceEditor.Focus();
			return true;
		}

		internal void OnFileSave() {
			if (sourceEditor != null)
				SaveSource(sourceFilename);
		}

		internal void OnFileSaveAs() {
			if (sourceEditor != null)
				SaveSource(null);
		}

		/// <summary>filename null asks for a name first; false when cancelled or not written.</summary>
		private bool SaveSource(string filename) {
			if (filename == null) {
				SaveFileDialog d = new SaveFileDialog();
				d.Filter = SourceFilter;
				d.DefaultExt = DalsatoConfig.SourceTemplateExtension;
				if (d.ShowDialog(this) != DialogResult.OK)
					return false;
				filename = d.FileName;
			}
			try {
				sourceEditor.SaveFile(filename);
			} catch (Exception e) {
				ReportError("Cannot save '" + filename + "': " + e.Message);
				return false;
			}
			sourceFilename = filename;
			AddRecentSource(filename);
			ShowSourceTitle(null, null);
			return true;
		}

		/// <summary>The editor in front in panelDocument: the application's or the source's.</summary>
		private IEditor FrontEditor {
			get {
				if (applicationEditor != null && panelDocument.Controls.IndexOf(applicationEditor.Control) == 0)
					return applicationEditor;
				return sourceEditor;
			}
		}

		internal void OnEditUndo() {
			IEditor editor = FrontEditor;
			if (editor != null && editor.CanUndo())
				editor.Undo();
		}

		internal void OnEditRedo() {
			IEditor editor = FrontEditor;
			if (editor != null && editor.CanRedo())
				editor.Redo();
		}

		/// <summary>Compiles the open source, saved first when it has changes.</summary>
		internal void OnBuildCompileFile() {
			if (sourceEditor == null) {
				ReportError("No source is open.");
				return;
			}
			if ((sourceFilename == null || sourceEditor.Modified) && !SaveSource(sourceFilename))
				return;
			StartBuild(new BuildContext(BuildContext.BuildType.COMPILE_FILE, true), c => Build.CompileFile(this, c, sourceFilename, ProjectConfig.Current, cmdargs));
		}

		internal void OnBuildCompileAll() {
			StartBuild(new BuildContext(BuildContext.BuildType.COMPILE_ALL, true), c => Build.CompileAll(this, c, ProjectConfig.Current, cmdargs));
		}

		internal void OnBuildCompileChanged() {
			StartBuild(new BuildContext(BuildContext.BuildType.COMPILE_ALL, true), c => Build.CompileChanged(this, c, ProjectConfig.Current, cmdargs));
		}

		/// <summary>
		/// Starts one build at a time (a second start would replace the task Build.Abort ends);
		/// its end comes back through BuildComplete or BuildAbort.
		/// </summary>
		internal void StartBuild(BuildContext context, Func<BuildContext, bool> start) {
			if (runningBuild != null || !start(context)) {
				Console.WriteLine("A build is already running.");
				return;
			}
			runningBuild = context;
		}

		internal void OnBuildStop() {
			if (runningBuild == null)
				return;
			Build.Abort();
			runningBuild = null;
		}

		public void BuildComplete(object context, bool success, string error) {
			runningBuild = null;
			if (error != null)
				Console.WriteLine("ERROR: " + error);
			Console.WriteLine(success ? "Build succeeded." : "Build failed.");
		}

		public void BuildAbort(object context) {
			Console.WriteLine("Build stopped.");
		}

		/// <summary>False keeps the window open.</summary>
		internal bool CloseSource() {
			if (sourceEditor == null)
				return true;
			if (!AskSaveSource())
				return false;
			xmlExplorer.ResetEditor();
			panelDocument.Controls.Remove(panelSource);
			panelSource.Dispose();
			sourceEditor = null;
			xmlExplorer = null;
			panelSource = null;
			sourceFilename = null;
			return true;
		}

		/// <summary>Asks to save a changed source; false when cancelled.</summary>
		private bool AskSaveSource() {
			if (!sourceEditor.Modified)
				return true;
			DialogResult r = MessageBox.Show(this, "Save the changes to the source?", "RenveLix", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			return r == DialogResult.No || r == DialogResult.Yes && SaveSource(sourceFilename);
		}

		/// <summary>Brings the source panel to the front, made on first use; false when the open source's changes are kept.</summary>
		private bool ShowSource() {
			if (sourceEditor == null) {
				sourceEditor = new SyntaxEditor();
				sourceEditor.InitialiseComponent();
				sourceEditor.ModifiedChanged += new EventHandler(ShowSourceTitle);
				xmlExplorer = new XmlExplorer();
				xmlExplorer.Dock = DockStyle.Right;
				xmlExplorer.Width = 260;
				Splitter splitter = new Splitter();
				splitter.Dock = DockStyle.Right;
				panelSource = new Panel();
				panelSource.Dock = DockStyle.Fill;
				panelSource.Controls.Add(sourceEditor);
				panelSource.Controls.Add(splitter);
				panelSource.Controls.Add(xmlExplorer);
				panelDocument.Controls.Add(panelSource);
			} else if (!AskSaveSource()) {
				return false;
			}
			panelSource.BringToFront();
			return true;
		}

		private void ShowSourceTitle(object sender, EventArgs e) {
			Text = "RenveLix - " + (sourceFilename == null ? "(new source)" : sourceFilename) + (sourceEditor.Modified ? " *" : "");
		}

		private void AddRecentSource(string filename) {
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			config.AddRecentSource(filename);
			config.WriteConfig();
			RefreshRecentMenus();
		}
	}
}
