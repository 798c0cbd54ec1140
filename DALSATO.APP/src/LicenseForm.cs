/*
 * Shows a text summary of licence state and lets the user install a licence file. LicenseState
 * builds the text when the form opens and again after a successful install. InstallLicense turns a
 * refused licence into its exception message. install_Click then reports either that message or a
 * success note.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DALSATO.GEN;

namespace DALSATO.APP {
	/// <summary>
	/// Help > Licence: the state of each kind of licence, and installing a licence file, which
	/// LicenseManager accepts only when the licence verifies.
	/// </summary>
	public class LicenseForm : Form {
		private TextBox state = new TextBox();

		public LicenseForm(Icon icon) {
			Button install = new Button();
			Button close = new Button();
			Panel buttons = new Panel();
			Text = "RenveLix - Licence";
			Icon = icon;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(480, 240);
			MinimizeBox = false;
			ShowInTaskbar = false;
			state.Multiline = true;
			state.ReadOnly = true;
			state.TabStop = false;
			state.Dock = DockStyle.Fill;
			install.Text = "Install licence file...";
			install.Width = 140;
			install.Dock = DockStyle.Left;
			install.Click += new EventHandler(install_Click);
			close.Text = "Close";
			close.Dock = DockStyle.Right;
			close.DialogResult = DialogResult.Cancel;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.Padding = new Padding(4);
			buttons.Controls.Add(install);
			buttons.Controls.Add(close);
			Controls.Add(state);
			Controls.Add(buttons);
			// The Close button also carries DialogResult.Cancel, so both Escape and the button end
			// a modal showing.
			CancelButton = close;
			state.Text = LicenseState();
		}

		internal static string LicenseState() {
			string s = DalsatoProduct.Name[(int)DalsatoConfig.ProductType] + (RenveLix.Licensed ? "" : " - unlicensed") + Environment.NewLine + Environment.NewLine;
			// These names line up by position with the License.LicenseType values 0 to 4, which
			// the loop casts from the index.
			string[] names = { "Compiler", "Generator", "Template user", "Template runtime", "Template distribution" };
			for (int i = 0; i < names.Length; i++) {
				License l = LicenseManager.GetLicenseDetails((License.LicenseType) i);
				// A null from GetLicenseDetails prints as having no valid licence; otherwise the
				// licensed user and licence number follow the name.
				s += names[i] + ": " + (l == null ? "no valid licence" : l.LicensedUser + " " + l.LicenseNumber) + Environment.NewLine;
			}
			return s;
		}

		/// <summary>The licence file is installed, or the reason it is refused is returned.</summary>
		internal static string InstallLicense(string filename) {
			try {
				LicenseManager.InstallLicense(filename);
				// Null means success. Any exception becomes its message, which install_Click shows
				// as an error.
				return null;
			} catch (Exception ex) {
				return ex.Message;
			}
		}

		private void install_Click(object sender, EventArgs e) {
			OpenFileDialog d = new OpenFileDialog();
			d.Filter = "Licence files (*." + DalsatoLicense.LicenseExtension + ")|*." + DalsatoLicense.LicenseExtension + "|All files (*.*)|*.*";
			if (d.ShowDialog(this) != DialogResult.OK)
				return;
			string error = InstallLicense(d.FileName);
			if (error == null) {
				MessageBox.Show(this, "The licence is installed. Restart RenveLix to use it.", Text);
				// The summary is read again so the new licence appears here, although the message
				// asks for a restart before it is used.
				state.Text = LicenseState();
			} else {
				MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
