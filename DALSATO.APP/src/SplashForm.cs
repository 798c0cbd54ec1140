using System.Drawing;
using System.Windows.Forms;
using DALSATO.GEN;

namespace DALSATO.APP {
	/// <summary>
	/// Borderless window naming the product while the main window is built; the main window
	/// closes it once it shows.
	/// </summary>
	public class SplashForm : Form {
		public SplashForm() {
			Label title = new Label();
			Label note = new Label();
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			TopMost = true;
			BackColor = SystemColors.Window;
			ClientSize = new Size(420, 160);
			title.Text = "RenveLix\n" + DalsatoProduct.Name[(int)DalsatoConfig.ProductType];
			title.Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
			title.TextAlign = ContentAlignment.MiddleCenter;
			title.Dock = DockStyle.Fill;
			note.Text = "Loading...";
			note.TextAlign = ContentAlignment.MiddleCenter;
			note.Dock = DockStyle.Bottom;
			Controls.Add(title);
			Controls.Add(note);
		}
	}
}
