/*
 * A modal dialog for editing multi-line text, with a documentation variant that only changes the
 * title; the caller sets EditText, shows the form and reads EditText back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// A dialog editing a multi-line text, EditText; OK keeps the changes.
	/// </summary>
	public class TextEditorForm : Form
	{
		private TextBox text = new TextBox();

		public TextEditorForm()
		{
			Text = "Text";
			ClientSize = new Size(480, 320);
			text.Multiline = true;
			text.AcceptsReturn = true;
			text.AcceptsTab = true;
			text.ScrollBars = ScrollBars.Both;
			text.Dock = DockStyle.Fill;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			// With right-to-left flow the first control added sits rightmost, so Cancel is at the
			// edge and OK to its left.
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(text);
			Controls.Add(buttons);
			// Escape cancels; no AcceptButton is set, since Enter must insert a line in the text
			// box.
			CancelButton = cancel;
		}

		public string EditText
		{
			get { return text.Text; }
			set { text.Text = value; }
		}
	}

	/// <summary>
	/// The dialog editing an element's documentation.
	/// </summary>
	public class DocoEditorForm : TextEditorForm
	{
		public DocoEditorForm()
		{
			Text = "Documentation";
		}
	}
}
