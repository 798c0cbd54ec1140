/*
 * Wraps an HtmlEditor in a form with Back, OK and Cancel buttons, and keeps a stack of visited
 * URLs whose top is the page shown. OpenURL loads a page and then pushes it. A followed link is
 * pushed from BeforeNavigate, before the editor loads it. Back pops the top and reloads the new
 * top straight through LoadUrl, so no entry is pushed for that reload. Back stays enabled only
 * while the stack holds more than one page.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using DALSATO.APP.HTML;

namespace DALSATO.APP {
	/// <summary>
	/// A page in an HtmlEditor above a button bar. The pages visited are kept so Back can return
	/// to the one before; a handler that runs a link itself takes its entry off again.
	/// </summary>
	public class HtmlEditorForm : Form {
		protected Button bOK;
		protected Button bCancel;
		protected Button bBack;
		protected Panel panel1;
		protected HtmlEditor htmlEditor;
		private Stack pages = new Stack();

		public HtmlEditorForm(ResourceManager rm) {
			htmlEditor = new HtmlEditor();
			panel1 = new Panel();
			bOK = new Button();
			bCancel = new Button();
			bBack = new Button();

			htmlEditor.Dock = DockStyle.Fill;
			htmlEditor.BeforeNavigate += new BeforeNavigateEventHandler(htmlEditor_BeforeNavigate);
			panel1.Dock = DockStyle.Bottom;
			panel1.Height = 32;
			panel1.Padding = new Padding(4);
			bOK.Text = "OK";
			bOK.Dock = DockStyle.Right;
			bOK.DialogResult = DialogResult.OK;
			bOK.Click += new EventHandler(bClose_Click);
			bCancel.Text = "Cancel";
			bCancel.Dock = DockStyle.Right;
			bCancel.DialogResult = DialogResult.Cancel;
			bCancel.Click += new EventHandler(bClose_Click);
			bBack.Text = "Back";
			bBack.Dock = DockStyle.Left;
			bBack.Enabled = false;
			bBack.Click += new EventHandler(bBack_Click);
			panel1.Controls.Add(bBack);
			panel1.Controls.Add(bOK);
			panel1.Controls.Add(bCancel);
			// The editor is added before the bottom panel so that, being docked last, it fills
			// whatever space the panel leaves.
			Controls.Add(htmlEditor);
			Controls.Add(panel1);
			Icon = (Icon) rm.GetObject("icon16");
		}

		public bool ReadOnly {
			get { return htmlEditor.ReadOnly; }
			set { htmlEditor.ReadOnly = value; }
		}

		public void OpenURL(string url) {
			htmlEditor.LoadUrl(url);
			pushPageEntry(url);
		}

		protected void pushPageEntry(string url) {
			pages.Push(url);
			bBack.Enabled = pages.Count > 1;
		}

		/// <summary>
		/// Pops only when url is the top entry, so a stale or repeated call leaves the stack as it
		/// is.
		/// </summary>
		protected void popPageEntry(string url) {
			if (pages.Count > 0 && (string) pages.Peek() == url)
				pages.Pop();
			bBack.Enabled = pages.Count > 1;
		}

		private void htmlEditor_BeforeNavigate(object s, BeforeNavigateEventArgs e) {
			pushPageEntry(e.Target);
		}

		private void bBack_Click(object sender, EventArgs e) {
			pages.Pop();
			htmlEditor.LoadUrl((string) pages.Peek());
			bBack.Enabled = pages.Count > 1;
		}

		/// <summary>
		/// A modal form closes through the buttons' DialogResult; a modeless one needs Close.
		/// </summary>
		private void bClose_Click(object sender, EventArgs e) {
			if (!Modal)
				Close();
		}
	}
}
