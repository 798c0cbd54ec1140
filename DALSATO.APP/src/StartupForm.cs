/*
 * Shows a fixed-size, read-only welcome page in an embedded HTML editor, fills in recent-file
 * placeholders once the page finishes loading, and turns clicks on "dalsato:" links into actions
 * on the owning DalsatoForm. Load picks the page from config, or a fixed welcome page when
 * unlicensed; ReadyStateChanged rewrites the body HTML; BeforeNavigate cancels the navigation,
 * parses the action and dispatches it to a handler. Most handlers hide this form while a main-form
 * dialog runs, then close it on success or show it again on failure. DalsatoConfig is read afresh
 * on each use rather than kept in a field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Resources;

using mshtml;

using DALSATO;
using DALSATO.APP;
using DALSATO.APP.CTL;
using DALSATO.APP.HTML;
using DALSATO.APP.DB;
using DALSATO.GEN;

namespace DALSATO.APP {
    /// <summary>
    /// Welcome page shown at launch. Links with the "dalsato:" scheme are caught before navigation
    /// and run the matching action on the main form.
    /// </summary>
    public class StartupForm : HtmlEditorForm {

		/// <summary>
		/// URL-encoded form of "%samples%" (%25 is a percent sign); in link arguments it is
		/// replaced by the configured sample folder before a file is opened.
		/// </summary>
		const string SAMPLES = "%25samples%25";
		/// <summary>
		/// Owning main form; every action handler calls into it to do the real work.
		/// </summary>
		private DalsatoForm af;
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox checkBox1;
		
		/// <summary>
		/// Both editor events are wired before Load runs, so the first page load already goes
		/// through the placeholder filling and link interception.
		/// </summary>
		public StartupForm(DalsatoForm fa, ResourceManager rm) : base(rm) {
			af = fa;
			InitializeComponent();
			// Only a Close button remains, and it is also the Enter-key action.
			bOK.Visible = false;
			bCancel.Visible = true;
            bCancel.Text = "Close";
			AcceptButton = bCancel;
			BackColor = SystemColors.Window;
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(768,480);
			htmlEditor.BeforeNavigate += new BeforeNavigateEventHandler(StartupForm_BeforeNavigate);
			htmlEditor.ReadyStateChanged += new ReadyStateChangedHandler(StartupForm_ReadyStateChanged);
            DalsatoConfig config = DalsatoConfig.ReadConfig();
            // The saved setting overrides the designer default of checked.
            this.checkBox1.Checked = config.DisplayStartupForm;
            this.Load+=new EventHandler(StartupForm_Load);
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			// 
			// checkBox1
			// 
			this.checkBox1.Checked = true;
			this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox1.Location = new System.Drawing.Point(10, 10);
			this.checkBox1.Dock = System.Windows.Forms.DockStyle.Right;
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(136, 24);
			this.checkBox1.TabIndex = 1;
			this.checkBox1.Text = "Display Startup Page  ";
			this.panel1.Controls.Add(this.checkBox1);

		}
		#endregion
		
		/// <summary>
		/// Reports the checkbox so a caller can read it after the form closes; nothing in this
		/// class writes it back to the config.
		/// </summary>
		public bool DisplayStartupForm 
		{
		    get { 
		        return checkBox1.Checked;
		    }
		}

		string BasePath {
			get {
                // GetDirectoryName already returns a rooted path, so Combine yields that second
                // argument: "C:\" and "C:\App" give "C:\App", the executable's folder.
                return Path.Combine(Path.GetPathRoot(Application.ExecutablePath), Path.GetDirectoryName(Application.ExecutablePath));
			}
		}

		string SamplePath {
			get {
				DalsatoConfig config = DalsatoConfig.ReadConfig();
				return config.DalsatoSamplePath;
			}
		}

		private void StartupForm_Load(object sender, EventArgs e)
		{
		    ReadOnly = true;
		    DalsatoConfig config = DalsatoConfig.ReadConfig();
		    // Only the in-memory copy is changed and it is not written, so the saved startup page
		    // stays as it was.
		    if ( ! RenveLix.Licensed ) {
		        config.StartupPage = "StartupWelcome.htm";
		    }
		    OpenURL(Path.Combine(this.BasePath, config.StartupPage));
		    this.Text = "RenveLix - Startup";
		}

		private void StartupForm_ReadyStateChanged(object s,ReadyStateChangedEventArgs e)
		{
			// Placeholders are numbered from 1, so "dalsato:RecentApplication1" takes entry 0;
			// null or empty entries become "" so unused slots show nothing.
			if ( e.ReadyState == "complete" )
			{
				if ( htmlEditor.Document != null )
				{
					if ( ((DispHTMLDocument)htmlEditor.Document).body != null )
					{
						string html = ((DispHTMLDocument)htmlEditor.Document).body.innerHTML;
						if ( html != null )
						{
							DalsatoConfig config = DalsatoConfig.ReadConfig();
							for ( int i=0; i<config.RecentApplications.Length; i++ )
							{
								if ( config.RecentApplications[i] != null && config.RecentApplications[i].Length > 0 )
									html = html.Replace(String.Format("dalsato:RecentApplication{0}",i+1),config.RecentApplications[i]);
								else
									html = html.Replace(String.Format("dalsato:RecentApplication{0}",i+1),"");
							}
							for ( int i=0; i<config.RecentProjects.Length; i++ )
							{
								if ( config.RecentProjects[i] != null && config.RecentProjects[i].Length > 0 )
									html = html.Replace(String.Format("dalsato:RecentProject{0}",i+1),config.RecentProjects[i]);
								else
									html = html.Replace(String.Format("dalsato:RecentProject{0}",i+1),"");
							}
							for ( int i=0; i<config.RecentSources.Length; i++ )
							{
								if ( config.RecentSources[i] != null && config.RecentSources[i].Length > 0 )
									html = html.Replace(String.Format("dalsato:RecentSource{0}",i+1),config.RecentSources[i]);
								else
									html = html.Replace(String.Format("dalsato:RecentSource{0}",i+1),"");
							}
							((DispHTMLDocument)htmlEditor.Document).body.innerHTML = html;
						}
					}
				}
			}
		}

		private void StartupForm_BeforeNavigate(object s, BeforeNavigateEventArgs e)
		{
			string url = e.Target;
			// Any other scheme is left alone and navigates normally.
			if ( url.StartsWith("dalsato:") )
			{
				string action = url.Substring("dalsato:".Length);
				// Splitting on '?' and '&' puts the action in parms[0] and its first argument in
				// parms[1]. For example, "dalsato:OpenProject?C:\a.prj" gives "OpenProject" and
				// "C:\a.prj". Any further arguments are ignored.
				string[] parms = action.Split(new char[] { '?', '&' });
				
				// Cancelled before dispatch so the editor never tries to load the custom scheme
				// itself.
				e.Cancel = true;

				popPageEntry(url);

				switch ( parms[0] )
				{
					case "OpenProject":
						if ( parms.Length > 1 )
							OpenProject(parms[1]);
						else
							OpenProject();
						break;
					case "OpenApplication":
						if ( parms.Length > 1 )
							OpenApplication(parms[1]);
						else
							OpenApplication();
						break;
					case "OpenSource":
						if ( parms.Length > 1 )
							OpenSource(parms[1]);
						else
							OpenSource();
						break;
					case "NewApplication":
						NewApplication();
						break;
					case "NewProject":
						NewProject();
						break;
					case "NewSource":
						NewSource();
						break;
					case "Activate":
						InstallLicense();
						break;
					case "Register":
						Register();
						break;
					// Saves the chosen page name so later launches open it, then loads it from the
					// executable folder and records it with pushPageEntry.
					case "StartupPage":
						DalsatoConfig config = DalsatoConfig.ReadConfig();
						config.StartupPage = parms[1];
						config.WriteConfig();
						htmlEditor.LoadUrl(Path.Combine(BasePath, parms[1]));
						pushPageEntry(Path.Combine(BasePath, parms[1]));
						break;
				}
			}
		}

		/// <summary>
		/// Hidden while the main form's dialog runs; a false result means nothing was opened, so
		/// the welcome page comes back.
		/// </summary>
		private void OpenApplication() {
			Visible = false;
			if ( af.OnFileOpenApplication() )
				Close();
			else
				Visible = true;
		}
		
		/// <summary>
		/// Unlike the dialog variants, the load result is not checked and the form always closes.
		/// </summary>
		private void OpenApplication(string filename) {
		    filename = filename.Replace(SAMPLES, SamplePath);
			af.LoadApplication(filename);
			Close();
		}

		private void OpenProject() {
			Visible = false;
			if ( af.OnFileOpenProject() )
				Close();
			else
				Visible = true;
		}

		private void OpenProject(string path) {
			Visible = false;
			path = path.Replace(SAMPLES, SamplePath);
			if ( af.LoadProject(path) )
				Close();
			else
				Visible = true;
		}

		private void OpenSource() {
			Visible = false;
			if ( af.OnFileOpenSource() )
				Close();
			else
				Visible = true;
		}
		
		private void OpenSource(string filename) {
		    filename = filename.Replace(SAMPLES, SamplePath);
			af.LoadSource(filename);
			Close();
		}

		private void NewApplication() {
			Visible = false;
			if ( af.OnFileNewApplicationWizard() )
				Close();
			else
				Visible = true;
		}
		
		private void NewProject() {
			Visible = false;
			if ( af.OnFileNewProject() )
				Close();
			else
				Visible = true;
		}
		
		private void NewSource() {
			Visible = false;
			if ( af.OnFileNewSource() )
				Close();
			else
				Visible = true;
		}
		
		/// <summary>
		/// Shown again whatever the license dialog does, since activation does not end the welcome
		/// flow.
		/// </summary>
		private void InstallLicense() {
			Visible = false;
			af.OnHelpLicense();
			Visible = true;
		}

		/// <summary>
		/// Runs without hiding or closing the form.
		/// </summary>
		private void Register() {
			DALSATO.GEN.LicenseManager.Activate();
		}
	} // StartupForm
} // namespace DALSATO.APP

// vi:set ts=4:
