/*
 * Runs a Windows Forms wizard that collects a project directory, a project name and, optionally,
 * database schema settings, then builds the new application project in up to three background
 * steps. The constructor loads a schema converter and places its settings controls in the schema
 * panel. Edits to the name and path boxes, changes to the load-database choice and removals from
 * that panel all rerun validation, which enables or disables Finish. On Finish, the nested
 * AppWizardFinish hides the wizard and steps through its work on a worker thread, with each step
 * continuing on the UI thread. The public fields Cancelled, ApplicationProject,
 * ApplicationDefinitionFile and ApplicationName hold the outcome once the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DALSATO.GEN;

/// <summary>
/// Dalsato Application Generator Wizard
/// </summary>
namespace DALSATO.APP
{
	public class AppGenWizard : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts true and is set false only when the finish sequence closes the form, so closing
		/// the form any other way leaves it reading as cancelled.
		/// </summary>
		public bool Cancelled = true;
		/// <summary>
		/// Assigned in step 1 of the finish sequence from the project directory text.
		/// </summary>
		public DALSATO.GEN.ProjectConfig ApplicationProject;
        /// <summary>
        /// Set on Finish to the directory combined with the name plus ".adx"; for example,
        /// directory C:\Apps and name Shop give C:\Apps\Shop.adx.
        /// </summary>
        public string ApplicationDefinitionFile = "";
        public string ApplicationName = "";
						
		/// <summary>
		/// Wraps pSchemaPanel; the converter puts its settings controls here in the constructor and
		/// takes them out in Dispose.
		/// </summary>
		LayoutPanel layout;

        /// <summary>
        /// Schema converter loaded in the constructor; Validate reads its database type, and step 3
        /// runs it to write ApplicationDefinitionFile.
        /// </summary>
        GeneratorController dbconvert_gen;

        /// <summary>
        /// Channel passed to both generators and ended with PipeWriter.EOF when the sequence
        /// finishes; nothing in this class assigns it.
        /// </summary>
        public string OutputChannel;

        private Crownwood.Magic.Controls.WizardControl AppGenWizardControl;
        private Crownwood.Magic.Controls.WizardPage WelcomePage;
        private Crownwood.Magic.Controls.WizardPage ProjectConfig;
        private System.Windows.Forms.PictureBox AboutLogo;
        private System.Windows.Forms.Label lTitleText;
        private System.Windows.Forms.Label lTitleHelp;
        private System.Windows.Forms.Label lTitleNext;
        private Crownwood.Magic.Controls.WizardPage DatabaseConfig;
        private System.Windows.Forms.TextBox tProjectPath;
        private System.Windows.Forms.Button bBrowseProjectPath;
        private System.Windows.Forms.Label lProjectPath;
        private System.Windows.Forms.Label lProjectName;
        private System.Windows.Forms.TextBox tProjectName;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.RadioButton rLoadDatabase;
      private System.Windows.Forms.RadioButton rBlankDefinition;
      private System.Windows.Forms.Label lProgressText;
      private System.Windows.Forms.Panel pSchemaPanel;

        private System.Resources.ResourceManager resources;

        private System.ComponentModel.Container components = null;

        public AppGenWizard(System.Resources.ResourceManager rm)
        {
            resources = rm;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // These assignments come after InitializeComponent because the controls they set are
            // created there.
            this.AboutLogo.Image = ((System.Drawing.Image) (resources.GetObject("about_picture")));
            this.AppGenWizardControl.Picture =  (System.Drawing.Image) resources.GetObject("logo64");
            this.Icon = (Icon) resources.GetObject("icon64") ;
            // The wrapper has to exist before InitialiseForm below, which builds the converter's
            // settings controls inside it.
            layout = new LayoutPanel(this.pSchemaPanel);

            // Create Database Converter
            DalsatoConfig dalsato_config = DalsatoConfig.ReadConfig();
            GeneratorConfig config = new GeneratorConfig();
            config.AssemblyPath = dalsato_config.DalsatoTemplatePath;
            
            // Picks the converter assembly by product type; any other type throws, so the form
            // cannot be built without one of these three.
            switch (DalsatoConfig.ProductType)
            {
                case DalsatoProductType.Developer:
                    config.AssemblyName = "c10bc2be-0000-0120-0001-4147454e5953";
                    break;
                case DalsatoProductType.Professional:
                    config.AssemblyName = "c10bc2be-0000-0120-0002-4147454e5953";
                    break;
                case DalsatoProductType.Enterprise:
                    config.AssemblyName = "c10bc2be-0000-0120-0003-4147454e5953";
                    break;
                default:
                    throw new ApplicationException("RenveLix license not installed");
            }

            dbconvert_gen = GeneratorController.Load(config);
            // The converter's own generator form is left out, and its ApplicationName variable is
            // hidden because step 3 supplies that value from the project name box.
            dbconvert_gen.IncludeGeneratorForm = false;
            dbconvert_gen.ExcludeUserVariable = new string[] {"ApplicationName"};
            
            // GetConfigFields is called once here, and SetConfigFields is called in step 3 just
            // before the converter runs.
            dbconvert_gen.InitialiseForm(layout);
            dbconvert_gen.GetConfigFields();
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // This runs before the base dispose so the converter's controls leave the panel
                // while it still exists; never from the finalizer, which also runs for a form whose
                // constructor stopped before the converter was made.
                dbconvert_gen.RemoveForm(layout);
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
            this.AppGenWizardControl = new Crownwood.Magic.Controls.WizardControl();
            this.WelcomePage = new Crownwood.Magic.Controls.WizardPage();
            this.lTitleNext = new System.Windows.Forms.Label();
            this.lTitleHelp = new System.Windows.Forms.Label();
            this.lTitleText = new System.Windows.Forms.Label();
            this.lProgressText = new System.Windows.Forms.Label();
            this.AboutLogo = new System.Windows.Forms.PictureBox();
            this.ProjectConfig = new Crownwood.Magic.Controls.WizardPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rLoadDatabase = new System.Windows.Forms.RadioButton();
            this.rBlankDefinition = new System.Windows.Forms.RadioButton();
            this.tProjectName = new System.Windows.Forms.TextBox();
            this.lProjectName = new System.Windows.Forms.Label();
            this.lProjectPath = new System.Windows.Forms.Label();
            this.bBrowseProjectPath = new System.Windows.Forms.Button();
            this.tProjectPath = new System.Windows.Forms.TextBox();
            this.DatabaseConfig = new Crownwood.Magic.Controls.WizardPage();
            this.pSchemaPanel = new System.Windows.Forms.Panel();
            this.WelcomePage.SuspendLayout();
            this.ProjectConfig.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.DatabaseConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // AppGenWizardControl
            // 
            this.AppGenWizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppGenWizardControl.Location = new System.Drawing.Point(0, 0);
            this.AppGenWizardControl.Name = "AppGenWizardControl";
            this.AppGenWizardControl.SelectedIndex = 2;
            this.AppGenWizardControl.Size = new System.Drawing.Size(580, 381);
            this.AppGenWizardControl.TabIndex = 0;
            this.AppGenWizardControl.Title = "Dalsato Application Wizard";
            this.AppGenWizardControl.WizardPages.AddRange(new Crownwood.Magic.Controls.WizardPage[] {
                                                                                                   this.WelcomePage,
                                                                                                   this.ProjectConfig,
                                                                                                   this.DatabaseConfig});
            this.AppGenWizardControl.CancelClick += new System.EventHandler(this.AppGenWizardControl_Cancel);
            this.AppGenWizardControl.FinishClick += new System.EventHandler(this.AppGenWizardControl_Finish);
            this.AppGenWizardControl.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.No;
            // 
            // WelcomePage
            // 
            this.WelcomePage.BackColor = System.Drawing.SystemColors.Window;
            this.WelcomePage.CaptionTitle = "(Page Title)";
            this.WelcomePage.Controls.Add(this.lTitleNext);
            this.WelcomePage.Controls.Add(this.lTitleHelp);
            this.WelcomePage.Controls.Add(this.lTitleText);
            this.WelcomePage.Controls.Add(this.AboutLogo);
            this.WelcomePage.FullPage = true;
            this.WelcomePage.Location = new System.Drawing.Point(0, 0);
            this.WelcomePage.Name = "WelcomePage";
            this.WelcomePage.Selected = false;
            this.WelcomePage.Size = new System.Drawing.Size(580, 381);
            this.WelcomePage.SubTitle = "Welcome";
            this.WelcomePage.TabIndex = 3;
            // 
            // lTitleNext
            // 
            this.lTitleNext.Location = new System.Drawing.Point(120, 152);
            this.lTitleNext.Name = "lTitleNext";
            this.lTitleNext.Size = new System.Drawing.Size(128, 23);
            this.lTitleNext.TabIndex = 3;
            this.lTitleNext.Text = "Click Next to continue.";
            // 
            // lTitleHelp
            // 
            this.lTitleHelp.Location = new System.Drawing.Point(120, 96);
            this.lTitleHelp.Name = "lTitleHelp";
            this.lTitleHelp.Size = new System.Drawing.Size(272, 48);
            this.lTitleHelp.TabIndex = 2;
            this.lTitleHelp.Text = "This wizard will create a new Dalsato Application and initialise the application f" +
                "rom an existing database.";
            // 
            // lTitleText
            // 
            this.lTitleText.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lTitleText.Location = new System.Drawing.Point(120, 24);
            this.lTitleText.Name = "lTitleText";
            this.lTitleText.Size = new System.Drawing.Size(296, 72);
            this.lTitleText.TabIndex = 1;
            this.lTitleText.Text = "Welcome to the Dalsato Appliction Wizard";
            this.lTitleText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lProgressText
            // 
            this.lProgressText.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lProgressText.Location = new System.Drawing.Point(120, 120);
            this.lProgressText.Name = "lProgressText";
            this.lProgressText.Size = new System.Drawing.Size(296, 72);
            this.lProgressText.TabIndex = 1;
            this.lProgressText.Text = "";
            this.lProgressText.Visible = false;
            this.lProgressText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AboutLogo
            // 
            this.AboutLogo.Dock = System.Windows.Forms.DockStyle.Left;
            this.AboutLogo.Location = new System.Drawing.Point(0, 0);
            this.AboutLogo.Name = "AboutLogo";
            this.AboutLogo.Size = new System.Drawing.Size(96, 252);
            this.AboutLogo.TabIndex = 0;
            this.AboutLogo.TabStop = false;
            // 
            // ProjectConfig
            // 
            this.ProjectConfig.CaptionTitle = "Project Options";
            this.ProjectConfig.Controls.Add(this.groupBox1);
            this.ProjectConfig.Controls.Add(this.tProjectName);
            this.ProjectConfig.Controls.Add(this.lProjectName);
            this.ProjectConfig.Controls.Add(this.lProjectPath);
            this.ProjectConfig.Controls.Add(this.bBrowseProjectPath);
            this.ProjectConfig.Controls.Add(this.tProjectPath);
            this.ProjectConfig.FullPage = false;
            this.ProjectConfig.Location = new System.Drawing.Point(0, 0);
            this.ProjectConfig.Name = "ProjectConfig";
            this.ProjectConfig.Selected = false;
            this.ProjectConfig.Size = new System.Drawing.Size(580, 252);
            this.ProjectConfig.SubTitle = "Choose the name of your application and a directory where you want the Dalsato Ap" +
                "plication project to be saved.";
            this.ProjectConfig.TabIndex = 4;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rLoadDatabase);
            this.groupBox1.Controls.Add(this.rBlankDefinition);
            this.groupBox1.Location = new System.Drawing.Point(112, 136);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(360, 72);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            // 
            // rLoadDatabase
            // 
            this.rLoadDatabase.Checked = true;
            this.rLoadDatabase.Location = new System.Drawing.Point(16, 16);
            this.rLoadDatabase.Name = "rLoadDatabase";
            this.rLoadDatabase.Size = new System.Drawing.Size(336, 24);
            this.rLoadDatabase.TabIndex = 0;
            this.rLoadDatabase.TabStop = true;
            this.rLoadDatabase.Text = "Load Application Definition from an existing database schema";
            this.rLoadDatabase.CheckedChanged += new System.EventHandler(this.rLoadDatabase_CheckedChanged);
            this.rLoadDatabase.CheckedChanged += new System.EventHandler(this.CheckFinishButton);
            // 
            // rBlankDefinition
            // 
            this.rBlankDefinition.Location = new System.Drawing.Point(16, 40);
            this.rBlankDefinition.Name = "rBlankDefinition";
            this.rBlankDefinition.Size = new System.Drawing.Size(240, 24);
            this.rBlankDefinition.TabIndex = 0;
            this.rBlankDefinition.Text = "Create blank Application Definition";
            // 
            // tProjectName
            // 
            this.tProjectName.Location = new System.Drawing.Point(112, 88);
            this.tProjectName.MaxLength = 32;
            this.tProjectName.Name = "tProjectName";
            this.tProjectName.Size = new System.Drawing.Size(184, 21);
            this.tProjectName.TabIndex = 4;
            this.tProjectName.Text = "";
            this.tProjectName.TextChanged += new System.EventHandler(this.CheckFinishButton);
            // 
            // lProjectName
            // 
            this.lProjectName.Location = new System.Drawing.Point(16, 88);
            this.lProjectName.Name = "lProjectName";
            this.lProjectName.TabIndex = 3;
            this.lProjectName.Text = "Project Name:";
            this.lProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lProjectPath
            // 
            this.lProjectPath.Location = new System.Drawing.Point(16, 40);
            this.lProjectPath.Name = "lProjectPath";
            this.lProjectPath.Size = new System.Drawing.Size(96, 23);
            this.lProjectPath.TabIndex = 2;
            this.lProjectPath.Text = "Project Directory:";
            this.lProjectPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bBrowseProjectPath
            // 
            this.bBrowseProjectPath.Location = new System.Drawing.Point(392, 40);
            this.bBrowseProjectPath.Name = "bBrowseProjectPath";
            this.bBrowseProjectPath.Size = new System.Drawing.Size(60, 20);
            this.bBrowseProjectPath.TabIndex = 1;
            this.bBrowseProjectPath.Text = "Browse...";
            this.bBrowseProjectPath.Click += new System.EventHandler(this.bBrowseProjectPath_Click);
            // 
            // tProjectPath
            // 
            this.tProjectPath.Location = new System.Drawing.Point(112, 40);
            this.tProjectPath.Name = "tProjectPath";
            this.tProjectPath.Size = new System.Drawing.Size(264, 21);
            this.tProjectPath.TabIndex = 0;
            this.tProjectPath.Text = "";
            this.tProjectPath.Leave += new System.EventHandler(this.tProjectPath_Leave);
            this.tProjectPath.TextChanged += new System.EventHandler(this.CheckFinishButton);
            // 
            // DatabaseConfig
            // 
            this.DatabaseConfig.CaptionTitle = "Choose Database Schema";
            this.DatabaseConfig.Controls.Add(this.pSchemaPanel);
            this.DatabaseConfig.FullPage = false;
            this.DatabaseConfig.Location = new System.Drawing.Point(0, 0);
            this.DatabaseConfig.Name = "DatabaseConfig";
            this.DatabaseConfig.Size = new System.Drawing.Size(580, 252);
            this.DatabaseConfig.SubTitle = "Choose the database schema that you wish to use to create the initial Application" +
                " Definition";
            this.DatabaseConfig.TabIndex = 5;
            // 
            // pSchemaPanel
            // 
            this.pSchemaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pSchemaPanel.Location = new System.Drawing.Point(0, 0);
            this.pSchemaPanel.Name = "pSchemaPanel";
            this.pSchemaPanel.Size = new System.Drawing.Size(580, 252);
            this.pSchemaPanel.TabIndex = 0;
            this.pSchemaPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.LayoutControlRemoved);
            // 
            // AppGenWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(580, 381);
            this.Controls.Add(this.AppGenWizardControl);
            this.Controls.Add(this.lProgressText);
            this.Name = "AppGenWizard";
            this.Text = "Dalsato Application Wizard";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.WelcomePage.ResumeLayout(false);
            this.ProjectConfig.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.DatabaseConfig.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Picks the project directory, starting one level above the configured current project
        /// base path when one is set, and fills an empty project name from the chosen folder.
        /// </summary>
        private void bBrowseProjectPath_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();

            dlg.ShowNewFolderButton = true;

            DalsatoConfig config = DalsatoConfig.ReadConfig();

            if (config.CurrentProjectBasePath != null && config.CurrentProjectBasePath.Length > 0)
            {
                dlg.SelectedPath = config.CurrentProjectBasePath+System.IO.Path.DirectorySeparatorChar+".."+System.IO.Path.DirectorySeparatorChar;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.tProjectPath.Text = dlg.SelectedPath;

                if (this.tProjectName.Text == "")
                {
                    // GetFileNameWithoutExtension takes the last path segment, so C:\Apps\Shop
                    // gives Shop; a name already typed is kept.
                    this.tProjectName.Text = System.IO.Path.GetFileNameWithoutExtension(this.tProjectPath.Text);
                }
            }
            
        }

        /// <summary>
        /// Applies the same defaulting to a typed path when focus leaves the box; a path ending in
        /// a separator has an empty last segment, so the name stays empty.
        /// </summary>
        private void tProjectPath_Leave(object sender, System.EventArgs e)
        {

            if (this.tProjectName.Text == "")
            {
                this.tProjectName.Text = System.IO.Path.GetFileNameWithoutExtension(this.tProjectPath.Text);
            }
        }

        /// <summary>
        /// Keeps the database page in the wizard only while loading from a database; picking the
        /// blank-definition button also fires this, because both buttons share a group box and the
        /// other one unchecks.
        /// </summary>
        private void rLoadDatabase_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.rLoadDatabase.Checked == false)
            {
                this.AppGenWizardControl.WizardPages.Remove(this.DatabaseConfig);
                return;
            }

            this.AppGenWizardControl.WizardPages.Add(this.DatabaseConfig);
        }

        /// <summary>
        /// Takes the name and definition path from the text boxes and hides the wizard control so
        /// the progress label shows. It then starts the step sequence, which closes the form after
        /// its last step.
        /// </summary>
        private void AppGenWizardControl_Finish(object sender, System.EventArgs e)
        {
            ApplicationName = this.tProjectName.Text;
            ApplicationDefinitionFile = Path.Combine(this.tProjectPath.Text, this.tProjectName.Text+".adx");

            AppGenWizard.AppWizardFinish task = new AppWizardFinish(this);
            this.AppGenWizardControl.Visible = false;
            task.NextStep();
        }

        private void AppGenWizardControl_Cancel(object sender, System.EventArgs e)
        {
            this.Cancelled = true;
            this.Close();
        }

        /// <summary>
        /// Sets Finish to Default status only when Validate reports no missing input, and to No
        /// otherwise.
        /// </summary>
        private void CheckFinishButton(object sender, System.EventArgs e)
        {
            ApplicationName = this.tProjectName.Text;

            string msg = null;
            if (Validate(out msg))
            {
                this.AppGenWizardControl.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.Default;
            }
            else
            {
                this.AppGenWizardControl.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.No;
            }
        }

        private void LayoutControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            CheckFinishButton(sender,e);
        }

        /// <summary>
        /// Appends one sentence to msg for each missing input and succeeds only when msg stays
        /// empty. For example, an empty path with a name and a chosen database type gives "Project
        /// path must be specified. " and returns false.
        /// </summary>
        private bool Validate(out string msg)
        {
            msg = "";
            if (this.tProjectPath.Text == "")
            {
                msg += "Project path must be specified. ";
            }
            if (this.tProjectName.Text == "")
            {
                msg += "Project name must be specified. ";
            }
            if (this.rLoadDatabase.Checked == true)
            {
                // The database type matters only for the load-from-database choice and is read
                // from the converter's current config.
                if (dbconvert_gen.Config.SchemaGeneratorConfig.DatabaseType == DatabaseType.NONE)
                {
                    msg += "Database type must be specified. ";
                }
            }
            
            if (msg == "")
            {
                return true;
            }

            return false; 
        }


        /// <summary>
        /// Drives the finish sequence with Step: NextStep advances it and starts the matching
        /// background work, and FinishTask calls NextStep again once that work ends. The order is
        /// 0, 1, 2, then 3 only when loading from a database.
        /// </summary>
        internal class AppWizardFinish : BackgroundTask
        {
            private AppGenWizard _parent;
            /// <summary>
            /// Cursor saved at step 0 and restored before the parent closes.
            /// </summary>
            private System.Windows.Forms.Cursor cursor;
            private int Step = 0;

            internal AppWizardFinish(AppGenWizard aw)
            {
                _parent = aw;
            }

            /// <summary>
            /// Called on the UI thread once the base reports the worker done, so the chain advances
            /// after every completed step.
            /// </summary>
            protected override void FinishTask()
            {
                this.NextStep();
            }
 
            public void NextStep()
            {
                if (Step == 0)
                {
                    cursor = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    Step = 1;
                    _parent.lProgressText.Text = "STEP 1 - Create Project ...";
                    _parent.lProgressText.Visible = true;
                    this.StartTask();
                }
                else if (Step == 1)
                {
                    Step = 2;
                    _parent.lProgressText.Text = "STEP 2 - Initialise Project ...";
                    _parent.lProgressText.Visible = true;
                    this.StartTask();
                }
                else if (Step == 2)
                {
                    // Without the load-from-database choice, the sequence ends after step 2.
                    if (_parent.rLoadDatabase.Checked)
                    {
                        Step = 3;
                        
                        _parent.lProgressText.Text = "STEP 3 - Load Database Schema ...";
                        _parent.lProgressText.Visible = true;
                        this.StartTask();
                    }
                    else
                    {
                        // Ends the sequence: restores the cursor, closes the output channel, marks
                        // the wizard not cancelled and closes the form.
                        System.Windows.Forms.Cursor.Current = cursor;
                        PipeWriter.EOF(_parent.OutputChannel);
                        _parent.Cancelled = false;
                        _parent.Close();
                    }
                }
                else if (Step == 3)
                {
                    System.Windows.Forms.Cursor.Current = cursor;
                    PipeWriter.EOF(_parent.OutputChannel);
                    _parent.Cancelled = false;
                    _parent.Close();
                }
                
            }

            /// <summary>
            /// Runs on the worker thread and does the work for whichever Step NextStep set just
            /// before calling StartTask.
            /// </summary>
            protected override void ExecuteTask()
            {
                if (Step == 1)
                {
                    // Step 1 creates the project config from the directory text and makes it
                    // current.
                    _parent.ApplicationProject = new DALSATO.GEN.ProjectConfig(_parent.tProjectPath.Text);

                    _parent.ApplicationProject.SetCurrent();
                }
                else if (Step == 2)
                {
                    // Generate Dalsato Application
                    DalsatoConfig dalsato_config = DalsatoConfig.ReadConfig();
                    GeneratorConfig generatorconfig = new GeneratorConfig();

                    generatorconfig.AssemblyPath = dalsato_config.DalsatoTemplatePath;
                    
                    // Picks the application template assembly by product type; these names differ
                    // from the ones the constructor uses for the converter.
                    switch (DalsatoConfig.ProductType)
                    {
                        case DalsatoProductType.Developer:
                            generatorconfig.AssemblyName = "c10bc2be-0000-0110-0001-4147454e5953";
                            break;
                        case DalsatoProductType.Professional:
                            generatorconfig.AssemblyName = "c10bc2be-0000-0110-0002-4147454e5953";
                            break;
                        case DalsatoProductType.Enterprise:
                            generatorconfig.AssemblyName = "c10bc2be-0000-0110-0003-4147454e5953";
                            break;
                    }

                    GeneratorController gen = GeneratorController.Load(generatorconfig);
                    gen.InitialiseDefaultUserVariables();
                    // Sends the template output to temp.tmp in the project directory and passes
                    // the definition file path as the ApplicationDefinition variable.
                    gen.Config.OutputFilename = Path.Combine(_parent.tProjectPath.Text, "temp.tmp");

                    gen.Config.AddUserVariable("ApplicationDefinition", _parent.ApplicationDefinitionFile, true);
                    
                    gen.Generate(_parent.OutputChannel,false);

                }
                else if (Step == 3)
                {

                    // Step 3 calls SetConfigFields, points the converter's output at the
                    // definition file and supplies the ApplicationName that the constructor hid
                    // from the settings form.
                    _parent.dbconvert_gen.SetConfigFields();
                    _parent.dbconvert_gen.Config.OutputFilename = _parent.ApplicationDefinitionFile;
                    _parent.dbconvert_gen.Config.AddUserVariable("ApplicationName", _parent.ApplicationName, false);

                    _parent.dbconvert_gen.Generate(_parent.OutputChannel,true);

                }

            }
            
        }


	}

}
