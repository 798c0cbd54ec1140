// ToolInvokeForm.cs: Form for invoking a user tool

using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Resources;

using DALSATO.GEN;

namespace DALSATO.APP {

// --------------------------------------------
// A form used to invoke a user tool
// --------------------------------------------
public class ToolInvokeForm : System.Windows.Forms.Form
{
    private System.Windows.Forms.Button bExecute;
    private System.Windows.Forms.Button bCancel;
	private System.Windows.Forms.Panel pLayout;
    private ResourceManager resources;
    private string toolName;
    private string toolFilename;
    
    /// <summary>
    /// Wraps pLayout so that the generator can place its option controls inside it.
    /// </summary>
    private LayoutPanel layout;
    private GeneratorController tool_gen;
 
	/// <summary>
	/// The channel name passed to both Generate and PipeWriter.EOF; nothing in this class assigns
	/// it.
	/// </summary>
	public  string OutputChannel;
    /// <summary>
    /// Ensures that the channel gets exactly one EOF, whichever of Execute, Cancel or closing runs
    /// first.
    /// </summary>
    private bool eofSent = false;
    private System.ComponentModel.Container components = null;

    // construction
    public ToolInvokeForm(
    	ResourceManager rm, 
    	string name,
		string filename)
	{
		resources = rm;
		toolName = name;
		toolFilename = filename;

		InitializeComponent();
		// pLayout is only created in InitializeComponent, so this must come after it.
		layout = new LayoutPanel(this.pLayout);

        // Initialize config
        DalsatoConfig.ReadConfig();
        GeneratorConfig config = new GeneratorConfig();

        // Invoke tool
        config.AssemblyPath = Path.GetDirectoryName(toolFilename);
        // The generator is loaded from the tool file's directory, using the file name without its
        // extension as the assembly name.
        config.AssemblyName = Path.GetFileNameWithoutExtension(toolFilename);
        tool_gen = GeneratorController.Load(config);
        
        // UI
        tool_gen.IncludeGeneratorForm = true;
        // The controls are created first, and GetConfigFields then fills them from the loaded
        // config.
        tool_gen.InitialiseForm(layout);        
        tool_gen.GetConfigFields();
	}

    // Clean up any resources being used.
    protected override void Dispose( bool disposing )
    {
        // Takes the generator's controls off the layout panel before the form and its container
        // are disposed.
        tool_gen.RemoveForm(layout);
        if( disposing )
        {
            if(components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }

	// UI handling code
    private void InitializeComponent()
    {
        this.bCancel = new System.Windows.Forms.Button();
        this.bExecute = new System.Windows.Forms.Button();
        this.pLayout = new System.Windows.Forms.Panel();
        this.pLayout.SuspendLayout();
        this.SuspendLayout();
        // 
        // bCancel
        // 
        this.bCancel.Location = new System.Drawing.Point(456, 296);
        this.bCancel.Name = "bCancel";
        this.bCancel.Size = new System.Drawing.Size(96, 24);
        this.bCancel.TabIndex = 99;
        this.bCancel.Text = "Cancel";
        this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
        // 
        // bExecute
        // 
        this.bExecute.Location = new System.Drawing.Point(360, 296);
        this.bExecute.Name = "bExecute";
        this.bExecute.Size = new System.Drawing.Size(88, 24);
        this.bExecute.TabIndex = 98;
        this.bExecute.Text = "OK";
        this.bExecute.Click += new System.EventHandler(this.bExecute_Click);
        // 
        // pLayout
        // 
        this.pLayout.Location = new System.Drawing.Point(20, 20);
        this.pLayout.Size = new System.Drawing.Size(600, 256);
        // 
        // ToolInvokeForm
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(640, 335);
        this.ControlBox = true;
        this.Controls.Add(this.bExecute);
        this.Controls.Add(this.bCancel);
        this.Controls.Add(this.pLayout);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.ShowInTaskbar = false;
        this.AcceptButton = this.bExecute;
        this.CancelButton = this.bCancel;
        this.Name = "ToolInvokeForm";
        this.Text = toolName;
        this.pLayout.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    private void bExecute_Click(object sender, System.EventArgs e)
    {
		Cursor save = Cursor.Current;
		Cursor.Current = Cursors.WaitCursor;

        try
        {
            tool_gen.SetConfigFields();
            // SetConfigFields pushes the edited control values into the config before generation
            // reads it.
            tool_gen.Generate(OutputChannel, true);
        }
        finally
        {
		// Runs in finally, so the output channel is closed even when SetConfigFields or Generate
		// throws.
		SendEOF();

		Cursor.Current = save;
        }
		this.Close();
    }

    private void bCancel_Click(object sender, System.EventArgs e)
    {
    	SendEOF();
    	this.Close();
    }

    protected override void OnClosed(System.EventArgs e)
    {
        // This can run after a button handler has already sent EOF; the eofSent flag turns the
        // second call into a no-op.
        SendEOF();
        base.OnClosed(e);
    }

    private void SendEOF()
    {
        if (eofSent)
            return;
        eofSent = true;
        PipeWriter.EOF(OutputChannel);
    }

}
} // End of namespace
