/*
 * Shows a text file read-only in a window, in a fixed-width font with no line wrapping and with
 * links detected. The two constructors do the same setup and differ only in where the resource
 * manager comes from. That manager has to be assigned before InitializeComponent runs, because
 * InitializeComponent reads the window icon from it. Each constructor then loads the file and
 * replaces the designer's "View Output" title with the file name.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace DALSATO.APP {
	public class ViewForm : System.Windows.Forms.Form {
		private System.Windows.Forms.RichTextBox ViewText;

		private System.Resources.ResourceManager resources;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

	    public ViewForm(string filename) {
	    	// The manager is built from DalsatoForm's resources, so the "icon16" lookup in
	    	// InitializeComponent reads that form's resource set.
	    	resources = new System.Resources.ResourceManager(typeof(DalsatoForm));
    		InitializeComponent();

            this.ViewText.WordWrap = false;
            this.ViewText.DetectUrls = true;
            this.ViewText.AcceptsTab = true;
			ViewText.Font = new System.Drawing.Font("Courier New", 10);
            this.ViewText.Multiline = true;

			// The file is read as plain text. If the file is missing or unreadable, the call
			// throws and the constructor fails.
			ViewText.LoadFile(filename, System.Windows.Forms.RichTextBoxStreamType.PlainText);

			Text = filename;
		}

	    public ViewForm(ResourceManager rm, string filename) {
	    	resources = rm;
    		InitializeComponent();

            this.ViewText.WordWrap = false;
            this.ViewText.DetectUrls = true;
            this.ViewText.AcceptsTab = true;
			ViewText.Font = new System.Drawing.Font("Courier New", 10);
            this.ViewText.Multiline = true;

			ViewText.LoadFile(filename, System.Windows.Forms.RichTextBoxStreamType.PlainText);

			Text = filename;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.ViewText = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// ViewText
			// 
			this.ViewText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ViewText.Location = new System.Drawing.Point(0, 0);
			this.ViewText.Name = "ViewText";
			this.ViewText.ReadOnly = true;
			this.ViewText.Size = new System.Drawing.Size(592, 413);
			this.ViewText.TabIndex = 0;
			this.ViewText.Text = "";
			// 
			// ViewForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 413);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ViewText});
			this.Icon = (System.Drawing.Icon)(resources.GetObject("icon16"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewForm";
			this.Text = "View Output";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
