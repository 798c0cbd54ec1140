/*
 * Keeps at most one application definition open in panelDocument. The new, open and wizard paths
 * each build an editor through AdxEditor.LoadEditor and pass it to ShowApplication.
 * ShowApplication first calls CloseApplication, so a changed definition can be saved or the switch
 * refused; a refused switch disposes the new editor. Saving goes through SaveApplication, which
 * updates the filename, the recent list and the window title. Messages joins an exception's
 * message with those of its inner exceptions for the error reports.
 */
using System;
using System.Windows.Forms;
using DALSATO.GEN;

namespace DALSATO.APP {
	/// <summary>
	/// Application definitions (.adx) in the main window: new, open, save, the new-application
	/// wizard. The definition's editor (AdxEditor.LoadEditor) fills panelDocument.
	/// </summary>
	public partial class DalsatoForm {
		/// <summary>
		/// Set only by ShowApplication and cleared by CloseApplication; the save handlers do
		/// nothing while it is null.
		/// </summary>
		internal IEditor applicationEditor;
		/// <summary>
		/// Null while the definition is untitled, so Save falls through to the Save As dialog.
		/// </summary>
		internal string applicationFilename;

		internal void OnFileNewApplication() {
			try {
				IEditor editor = AdxEditor.LoadEditor(resources);
				editor.NewFile();
				// Passing null as the filename marks the new definition untitled, so its first
				// save asks for a name.
				ShowApplication(editor, null);
			} catch (Exception e) {
				ReportError("Cannot create an application: " + Messages(e));
			}
		}

		public bool OnFileOpenApplication() {
			OpenFileDialog d = new OpenFileDialog();
			d.Filter = "Application definitions (" + AdxEditor.FileNameExtension + ")|" + AdxEditor.FileNameExtension;
			if (d.ShowDialog(this) != DialogResult.OK)
				return false;
			return LoadApplication(d.FileName);
		}

		/// <summary>A file that can't be read is reported and leaves the open application as it is.</summary>
		public bool LoadApplication(string filename) {
			IEditor editor = null;
			try {
				editor = AdxEditor.LoadEditor(resources);
				editor.OpenFile(filename);
			} catch (Exception e) {
				// The editor never reached ShowApplication, which would otherwise own it, so it is
				// disposed here.
				if (editor != null)
					editor.Dispose();
				ReportError("Cannot open '" + filename + "': " + Messages(e));
				return false;
			}
			// False means the user kept the current application; ShowApplication has already
			// disposed this editor, and the file is not added to the recent list.
			if (!ShowApplication(editor, filename))
				return false;
			AddRecentApplication(filename);
			return true;
		}

		internal void OnFileSaveApplication() {
			if (applicationEditor != null)
				SaveApplication(applicationFilename);
		}

		internal void OnFileSaveApplicationAs() {
			if (applicationEditor != null)
				SaveApplication(null);
		}

		/// <summary>filename null asks for a name first; false when cancelled or not written.</summary>
		private bool SaveApplication(string filename) {
			if (filename == null) {
				SaveFileDialog d = new SaveFileDialog();
				d.Filter = "Application definitions (" + AdxEditor.FileNameExtension + ")|" + AdxEditor.FileNameExtension;
				d.DefaultExt = "adx";
				if (d.ShowDialog(this) != DialogResult.OK)
					return false;
				filename = d.FileName;
			}
			try {
				applicationEditor.SaveFile(filename);
			} catch (Exception e) {
				ReportError("Cannot save '" + filename + "': " + Messages(e));
				return false;
			}
			// Set only after a successful write, so a failed or cancelled Save As keeps the
			// previous name.
			applicationFilename = filename;
			AddRecentApplication(filename);
			ShowApplicationTitle(null, null);
			return true;
		}

		/// <summary>
		/// The wizard stops in its constructor when no licence is installed; its message is shown
		/// and nothing else changes.
		/// </summary>
		public bool OnFileNewApplicationWizard() {
			AppGenWizard wizard;
			try {
				wizard = new AppGenWizard(resources);
			} catch (Exception e) {
				ReportError(e.Message);
				return false;
			}
			// The wizard writes its output through a new pipe from the reader that feeds the
			// console; on cancel the pipe is ended with EOF.
			wizard.OutputChannel = pipeReader.CreatePipe();
			wizard.ShowDialog(this);
			if (wizard.Cancelled) {
				PipeWriter.EOF(wizard.OutputChannel);
				return false;
			}
			// The wizard's project is opened before its definition, so that project is current
			// when the definition loads.
			LoadProject(wizard.ApplicationProject.ProjectBasePath);
			return LoadApplication(wizard.ApplicationDefinitionFile);
		}

		/// <summary>Asks to save a changed application; false keeps it open.</summary>
		internal bool CloseApplication() {
			if (applicationEditor == null)
				return true;
			if (applicationEditor.Modified) {
				DialogResult r = MessageBox.Show(this, "Save the changes to the application?", "RenveLix", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				// && binds tighter than ||, so Yes only keeps the application open when
				// SaveApplication returns false. Cancel also keeps it open, and No drops the
				// changes.
				if (r == DialogResult.Cancel || r == DialogResult.Yes && !SaveApplication(applicationFilename))
					return false;
			}
			// The control is taken out of panelDocument before the editor is disposed.
			panelDocument.Controls.Remove(applicationEditor.Control);
			applicationEditor.Dispose();
			applicationEditor = null;
			applicationFilename = null;
			return true;
		}

		private bool ShowApplication(IEditor editor, string filename) {
			if (!CloseApplication()) {
				editor.Dispose();
				return false;
			}
			applicationEditor = editor;
			applicationFilename = filename;
			editor.Control.Dock = DockStyle.Fill;
			panelDocument.Controls.Add(editor.Control);
			editor.Control.BringToFront();
			// Each change of the editor's Modified flag redraws the title.
			editor.ModifiedChanged += new EventHandler(ShowApplicationTitle);
			ShowApplicationTitle(null, null);
			editor.Focus();
			return true;
		}

		private void ShowApplicationTitle(object sender, EventArgs e) {
			// An untitled, changed definition ends the title with '(new application) *'; a saved,
			// unchanged one ends with its full path.
			Text = "RenveLix - " + (applicationFilename == null ? "(new application)" : applicationFilename) + (applicationEditor.Modified ? " *" : "");
		}

		private void AddRecentApplication(string filename) {
			DalsatoConfig config = DalsatoConfig.ReadConfig();
			config.AddRecentApplication(filename);
			config.WriteConfig();
			RefreshRecentMenus();
		}

		/// <summary>
		/// Walks the whole InnerException chain. For example, outer message 'A' with inner 'B'
		/// gives 'A B'.
		/// </summary>
		private static string Messages(Exception e) {
			string s = e.Message;
			for (e = e.InnerException; e != null; e = e.InnerException)
				s += " " + e.Message;
			return s;
		}
	}
}
