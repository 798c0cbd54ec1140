/*
 * Shows one generator at a time on a panel in panelDocument. New generators come from a compiled
 * template chosen in NewGeneratorForm, and opened ones from a config file. Both paths go through
 * CloseGenerator and then ShowGenerator, which lays out the generator's fields and fills them.
 * Saving copies the fields back into the config before writing, and Generate File saves first. The
 * build handlers pass a lambda to StartBuild that calls Build with a fresh output pipe. The Tools
 * menu is rebuilt from the current project's tool definitions.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DALSATO.GEN;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Generators.Tests")]

namespace DALSATO.APP {
	/// <summary>
	/// Generators in the main window: new, open, save, generating through Build.cs, the Tools
	/// menu of the current project, and viewing generated files.
	/// </summary>
	public partial class DalsatoForm {
		internal GeneratorController generator;
		internal string generatorFilename;
		internal Panel panelGenerator;
		private Label labelGenerator;
		/// <summary>
		/// Created once together with panelGenerator and reused; Reset clears it before each
		/// generator lays out its fields.
		/// </summary>
		private LayoutPanel layoutGenerator;

		internal void OnFileNewGenerator() {
			ProjectConfig project = ProjectConfig.Current;
			NewGeneratorParams choice = new NewGeneratorParams();
			choice.CommandLineArgs = cmdargs;
			// choice.Cancelled is set to false only by the form's OK, and only when a template is
			// selected.
			new NewGeneratorForm(choice, TemplateAssembly.ListTemplates(project.TemplateCompiledBasePath)).ShowDialog(this);
			if (!choice.Cancelled)
				NewGenerator(choice);
		}

		/// <summary>
		/// An untitled generator on the chosen compiled template, with the template's defaults and
		/// then the command line's values.
		/// </summary>
		internal void NewGenerator(NewGeneratorParams choice) {
			if (!CloseGenerator())
				return;
			GeneratorConfig config = new GeneratorConfig();
			// The template's path is split into its folder and its name without extension. For
			// example, bin\Web.dll gives AssemblyPath bin and AssemblyName Web.
			config.AssemblyPath = Path.GetDirectoryName(choice.TemplateDefinition);
			config.AssemblyName = Path.GetFileNameWithoutExtension(choice.TemplateDefinition);
			GeneratorController gen = GeneratorController.Load(config);
			// Defaults go in before the command line is parsed, so command-line values override
			// them.
			gen.InitialiseDefaultUserVariables();
			gen.ParseCommandLine(choice.CommandLineArgs);
			ShowGenerator(gen, null);
		}

		internal void OnFileOpenGenerator() {
			OpenFileDialog d = new OpenFileDialog();
			d.Filter = "Generators (*.agent)|*.agent|All files (*.*)|*.*";
			d.InitialDirectory = ProjectConfig.Current.GeneratorBasePath;
			if (d.ShowDialog(this) == DialogResult.OK)
				LoadGenerator(d.FileName);
		}

		internal void LoadGenerator(string filename) {
			if (!CloseGenerator())
				return;
			GeneratorController gen = GeneratorController.Load(GeneratorController.ReadConfigFile(filename));
			ShowGenerator(gen, filename);
			AddRecentGenerator(filename);
		}

		/// <summary>
		/// Lays the generator's fields out on the generator panel and fills them from its config.
		/// </summary>
		private void ShowGenerator(GeneratorController gen, string filename) {
			// The panel, title label and layout are made for the first generator and kept. The
			// label is added after the filling panel, so it docks first and takes the top strip
			// while panelGenerator fills the rest.
			if (panelGenerator == null) {
				panelGenerator = new Panel();
				panelGenerator.Dock = DockStyle.Fill;
				panelGenerator.AutoScroll = true;
				labelGenerator = new Label();
				labelGenerator.Dock = DockStyle.Top;
				labelGenerator.Font = new Font("Verdana", 10, FontStyle.Bold);
				Panel holder = new Panel();
				holder.Dock = DockStyle.Fill;
				holder.Controls.Add(panelGenerator);
				holder.Controls.Add(labelGenerator);
				panelDocument.Controls.Add(holder);
				layoutGenerator = new LayoutPanel(panelGenerator);
			}
			generator = gen;
			generatorFilename = filename;
			// The previous generator's fields are cleared before the new one adds its own, and
			// GetConfigFields then fills them from its config.
			layoutGenerator.Reset();
			gen.InitialiseForm(layoutGenerator);
			gen.GetConfigFields();
			ShowGeneratorTitle();
			// The holder panel that CloseGenerator hides is shown again and brought in front of
			// the other documents.
			panelGenerator.Parent.Visible = true;
			panelGenerator.Parent.BringToFront();
		}

		private void ShowGeneratorTitle() {
			// Shows only the file name, or '(new generator)', followed by the definition's name
			// and its type as text.
			labelGenerator.Text = (generatorFilename == null ? "(new generator)" : Path.GetFileName(generatorFilename)) +
				" - " + generator.Definition.Name + " (" + GeneratorController.ConvertToString(generator.Definition.Type) + ")";
		}

		internal void OnFileSaveGenerator() {
			if (generator != null)
				SaveGenerator();
		}

		/// <summary>
		/// Asks for a file in the project's generator folder the first time. False when the user
		/// cancels.
		/// </summary>
		private bool SaveGenerator() {
			string filename = generatorFilename;
			if (filename == null) {
				SaveFileDialog d = new SaveFileDialog();
				d.Filter = "Generators (*.agent)|*.agent";
				d.InitialDirectory = ProjectConfig.Current.GeneratorBasePath;
				TemplateDefinitionOutput output = generator.Definition.Output;
				// The suggested name comes from the template's output file. For example,
				// Default.aspx suggests Default.agent.
				if (output != null && output.FileName != null)
					d.FileName = Path.GetFileNameWithoutExtension(output.FileName) + ".agent";
				if (d.ShowDialog(this) != DialogResult.OK)
					return false;
				filename = d.FileName;
			}
			// The form's values are copied into the config before WriteConfig, and GetConfigFields
			// loads them back afterwards.
			generator.SetConfigFields();
			generator.WriteConfig(filename);
			generatorFilename = filename;
			generator.GetConfigFields();
			ShowGeneratorTitle();
			Console.WriteLine("Saved generator " + filename);
			AddRecentGenerator(filename);
			// The tree is redrawn so it lists the generator files as they now are on disk.
			RefreshProjectTree();
			return true;
		}

		private void AddRecentGenerator(string filename) {
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			config.AddRecentGenerator(filename);
			config.WriteConfig();
			RefreshRecentMenus();
		}

		/// <summary>Generates the open generator, saved first so its paths and times have a file.</summary>
		internal void OnBuildGenerateFile() {
			if (generator == null) {
				ReportError("No generator is open.");
				return;
			}
			// Generating needs a saved file, so a cancelled save dialog stops the build before it
			// starts.
			if (SaveGenerator())
				StartBuild(new BuildContext(BuildContext.BuildType.GENERATE_FILE, false), c => Build.GenerateFile(this, c, generator, ProjectConfig.Current, cmdargs, pipeReader.CreatePipe()));
		}

		internal void OnBuildGenerateAll() {
			// The lambda, and so the new pipe, runs only when StartBuild finds no running build.
			StartBuild(new BuildContext(BuildContext.BuildType.GENERATE_ALL, false), c => Build.GenerateAll(this, c, ProjectConfig.Current, cmdargs, pipeReader.CreatePipe()));
		}

		internal void OnBuildGenerateChanged() {
			// Uses the same GENERATE_ALL context as Generate All; only the Build method differs.
			StartBuild(new BuildContext(BuildContext.BuildType.GENERATE_ALL, false), c => Build.GenerateChanged(this, c, ProjectConfig.Current, cmdargs, pipeReader.CreatePipe()));
		}

		internal void OnBuildRebuildAll() {
			// The second BuildContext argument is true for the rebuild and compile kinds and false
			// for the generate kinds.
			StartBuild(new BuildContext(BuildContext.BuildType.BUILD_ALL, true), c => Build.RebuildAll(this, c, ProjectConfig.Current, cmdargs, pipeReader.CreatePipe()));
		}

		internal void OnBuildRebuildChanged() {
			StartBuild(new BuildContext(BuildContext.BuildType.BUILD_CHANGED, true), c => Build.RebuildChanged(this, c, ProjectConfig.Current, cmdargs, pipeReader.CreatePipe()));
		}

		/// <summary>Called whenever a project opens.</summary>
		internal void RefreshToolsMenu() {
			menuTools.MenuItems.Clear();
			// Each tool becomes one item, and copying it into t gives each click handler its own
			// tool.
			foreach (ToolDefinition tool in ProjectConfig.Current.Tools) {
				ToolDefinition t = tool;
				menuTools.MenuItems.Add(t.Name, (s, e) => RunTool(t));
			}
			// A project with no tools leaves the menu disabled.
			menuTools.Enabled = menuTools.MenuItems.Count > 0;
		}

		/// <summary>
		/// A template tool asks for its settings and generates to the console; an execute tool runs
		/// its file in its initial directory with the output sent to the console.
		/// </summary>
		internal void RunTool(ToolDefinition tool) {
			// A null or empty Confirm runs the tool without asking; any answer other than Yes
			// stops it.
			if (tool.Confirm != null && tool.Confirm.Length > 0 &&
				MessageBox.Show(this, tool.Confirm, tool.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			// Template tools end here, and every other type is started as a process.
			if (tool.Type == ToolDefinition.ToolType.Template) {
				ToolInvokeForm f = new ToolInvokeForm(resources, tool.Name, tool.Filename);
				f.OutputChannel = pipeReader.CreatePipe();
				f.ShowDialog(this);
				return;
			}
			ProcessStartInfo info = new ProcessStartInfo(tool.Filename);
			info.WorkingDirectory = tool.InitialDirectory;
			// Redirecting output requires UseShellExecute to be false, so Filename must name an
			// executable rather than a document opened by association.
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process p = new Process();
			p.StartInfo = info;
			// Lines arrive on another thread; the null that marks the end of the stream is
			// skipped.
			p.OutputDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine(e.Data); };
			Console.WriteLine("Running " + tool.Filename);
			p.Start();
			// Returns right after reading starts, without waiting for the process to exit.
			p.BeginOutputReadLine();
		}

		/// <summary>
		/// Picks a file to view, starting at the open generator's first generated file.
		/// </summary>
		internal void OnViewFile() {
			OpenFileDialog d = new OpenFileDialog();
			d.Filter = "All files (*.*)|*.*";
			d.InitialDirectory = ProjectConfig.Current.ProjectBasePath;
			// The dialog starts in the project folder unless the open generator lists generated
			// files.
			if (generator != null && generator.Config.GeneratedFiles != null && generator.Config.GeneratedFiles.Length > 0) {
				// The project marker is replaced by the project folder, and any path still
				// relative is resolved against the config's folder. For example, ConfigBasePath
				// C:\p\gen and ..\out\a.cs give C:\p\out\a.cs.
				string first = Utilities.SubstitutePath(generator.Config.GeneratedFiles[0], "<% PROJECT %>", ProjectConfig.Current.ProjectBasePath);
				first = Path.GetFullPath(Path.Combine(generator.Config.ConfigBasePath, first));
				d.InitialDirectory = Path.GetDirectoryName(first);
				d.FileName = Path.GetFileName(first);
			}
			if (d.ShowDialog(this) == DialogResult.OK)
				new ViewForm(resources, d.FileName).Show(this);
		}

		/// <summary>
		/// Never asks to save and returns true in every case, so switching generators or closing
		/// the window goes on.
		/// </summary>
		internal bool CloseGenerator() {
			if (generator != null) {
				// The fields leave the layout before their holder is hidden; the panel itself is
				// kept for the next generator.
				generator.RemoveForm(layoutGenerator);
				panelGenerator.Parent.Visible = false;
				generator = null;
				generatorFilename = null;
			}
			return true;
		}
	}

	/// <summary>
	/// Lists the project's compiled templates; OK puts the chosen one's file into the params.
	/// </summary>
	internal class NewGeneratorForm : Form {
		private ListBox list = new ListBox();
		private TemplateDefinition[] templates;
		private NewGeneratorParams choice;

		internal NewGeneratorForm(NewGeneratorParams p, TemplateDefinition[] t) {
			choice = p;
			templates = t;
			// Sorting in place keeps the array in the same order as the list items, so
			// SelectedIndex indexes templates directly.
			Array.Sort(templates, (a, b) => string.Compare(a.Name, b.Name));
			Text = "New Generator";
			ClientSize = new Size(420, 300);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			list.SetBounds(10, 10, 400, 245);
			foreach (TemplateDefinition td in templates)
				list.Items.Add(td.Name + " (" + GeneratorController.ConvertToString(td.Type) + ")");
			// A double-click acts as OK.
			list.DoubleClick += new EventHandler(bOK_Click);
			Button bOK = new Button();
			bOK.Text = "OK";
			bOK.SetBounds(230, 265, 85, 25);
			bOK.Click += new EventHandler(bOK_Click);
			Button bCancel = new Button();
			bCancel.Text = "Cancel";
			bCancel.SetBounds(325, 265, 85, 25);
			// Cancel closes the modal dialog through its DialogResult without touching choice.
			bCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { list, bOK, bCancel });
			AcceptButton = bOK;
			CancelButton = bCancel;
		}

		private void bOK_Click(object sender, EventArgs e) {
			// With nothing selected, OK does nothing and the dialog stays open.
			if (list.SelectedIndex < 0)
				return;
			choice.TemplateDefinition = templates[list.SelectedIndex].Filename;
			choice.Cancelled = false;
			Close();
		}
	}
}
