/*
 * Builds the settings and user-variable controls for one template definition on a LayoutPanel,
 * moves values between those controls and a GeneratorConfig, and later removes them again.
 * InitialiseForm must run first: it creates the controls and fills the parallel arrays.
 * GetConfigFields and SetConfigFields then copy values in either direction, and RemoveForm removes
 * and disposes the controls. Every call must pass the same td and includeForm/includeVars flags,
 * because each control exists only when its template flag was set at creation. FileEntry is a
 * TextBox that owns a separate browse button opening a file dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DALSATO.GEN;

// Project control ..................................................
//
// Inserts a custom control into the Project Form
//
namespace DALSATO.APP
{
/// <summary>
/// Holds one template's generated controls between InitialiseForm and RemoveForm; a fresh instance
/// has empty variable arrays, so RemoveForm on it removes no variables.
/// </summary>
internal class GeneratorUI
{

/// <summary>
/// Label and input arrays are indexed like td.UserVariables, one entry per definition; they start
/// empty so loops over them do nothing before InitialiseForm creates variables.
/// </summary>
private System.Windows.Forms.Label[] l_variables = new System.Windows.Forms.Label[0];
private System.Windows.Forms.Control[] t_variables = new System.Windows.Forms.Control[0];
private System.Windows.Forms.CheckBox t_linenumbersenabled;
private System.Windows.Forms.Label l_linenumbersenabled;
private System.Windows.Forms.TextBox t_outputfile;
private System.Windows.Forms.Label l_outputfile;
private System.Windows.Forms.Button t_outputfilebrowse;
/// <summary>
/// Filter for the output-file save dialog; InitialiseForm may replace it with the output language's
/// mask or with td.Output.FileMask.
/// </summary>
private string OutputFileMask = "All files (*.*)|*.*";
/// <summary>
/// True makes the browse button open a save-file dialog, false a folder browser; InitialiseForm
/// sets it from td.VarOutputDirectory.
/// </summary>
private bool b_outputfile = true;
private System.Windows.Forms.TextBox t_execute;
private System.Windows.Forms.Label l_execute;

// SetConfigFields ..................................................
//
// Copies user screen values to a configuration object
//
internal void SetConfigFields(GeneratorConfig config, TemplateDefinition td, bool includeForm, bool includeVars)
    {
    // Line number support
    if (includeForm)
        {
        // The checkbox exists only when the template supports line numbers, so it is read only
        // then; otherwise line numbers are forced off.
        if (td.VarLineNumber)
            {
            config.LineNumbers = t_linenumbersenabled.Checked;
            }
        else
            {
            config.LineNumbers = false;
            }

        // Output filename support
        config.OutputFilename = t_outputfile.Text;
        // Directory mode comes from the template, not from the user, so the config records how
        // OutputFilename is to be read.
        config.OutputIsDirectory = td.VarOutputDirectory;

        // Execute support
        if (td.VarUserCommand)
            {
            config.ExecuteCommand = t_execute.Text;
            }
        else
            {
            // Stored as null rather than empty so a later GetConfigFields can tell "never set" and
            // fall back to the template's default command.
            config.ExecuteCommand = null;
            }
        }

    // Needs InitialiseForm to have run with includeVars for this same td, because
    // SaveVariablesToConfig indexes t_variables by definition position.
    if (includeVars)
        {
        // Move user variables to configuration object
        SaveVariablesToConfig(config, td.UserVariables);
        }
    }

// GetConfigFields ..................................................
//
// Copies configuration values to user screen
//
internal void GetConfigFields(GeneratorConfig config, TemplateDefinition td, bool includeForm, bool includeVars)
    {
    // Line number support
    if (includeForm)
        {
        // When the template has no line-number option the checkbox was never created, so it is
        // left alone.
        if (td.VarLineNumber)
            {
            t_linenumbersenabled.Checked = config.LineNumbers;
            }

        // Execute support
        if (td.VarUserCommand)
            {
            t_execute.Text = config.ExecuteCommand;
            // A null command means none has been saved yet; the box then shows td.Execute if
            // present, else empty text. A saved empty string is shown as empty and does not fall
            // back.
            if (config.ExecuteCommand == null)
                {
                // No defined yet, try default
                if (td.Execute != null)
                    {
                    t_execute.Text = td.Execute;
                    }
                else
                    {
                    t_execute.Text = "";
                    }
                }
            else
                {
                t_execute.Text = config.ExecuteCommand;
                }
            }

        // Output filename support
        // Only override default if config has content
        if (config.OutputFilename != null && config.OutputFilename.Length != 0)
            {
            // An empty or null saved name keeps the text InitialiseForm took from
            // td.Output.FileName, so a template default is not wiped by a blank config.
            t_outputfile.Text = config.OutputFilename;
            }
        }

    // Requires variable controls created by InitialiseForm with includeVars for the same
    // definitions, since LoadVariablesFromConfig casts t_variables by index.
    if (includeVars)
        {
        // Move user variables from configuration object
        LoadVariablesFromConfig(config, td.UserVariables);
        }
    }

// RemoveForm ..................................................
//
// Removes controls from form
//
internal void RemoveForm(LayoutPanel panel, TemplateDefinition td, bool includeForm)
    {
    int count;

    if (includeForm)
        {
        // The handler is detached before the button is disposed further down; it was attached in
        // InitialiseForm.
        t_outputfilebrowse.Click -= new EventHandler(t_outputfilebrowse_Click);
        if (td.VarLineNumber)
            {
            // These removals follow the same flags used at creation; a td with different flags
            // from the one passed to InitialiseForm would touch controls that were never created.
            panel.p.Controls.Remove(t_linenumbersenabled);
            panel.p.Controls.Remove(l_linenumbersenabled);
            }
        panel.p.Controls.Remove(t_outputfile);
        panel.p.Controls.Remove(t_outputfilebrowse);
        panel.p.Controls.Remove(l_outputfile);
        if (td.VarUserCommand)
            {
            panel.p.Controls.Remove(t_execute);
            panel.p.Controls.Remove(l_execute);
            }
        }
    for (count = 0; count < t_variables.Length; count++)
        {
        // File entries own a separate browse button added straight to the panel, so it must be
        // removed, unhooked and disposed here as well as the entry itself.
        if (t_variables[count] is FileEntry)
            {
            // Remove click handlers and remove browse button
            FileEntry fe = (FileEntry)t_variables[count];
            panel.p.Controls.Remove(fe.BrowseButton);
            fe.RemoveHandler();
            fe.BrowseButton.Dispose();
            }
        panel.p.Controls.Remove(t_variables[count]);
        // Controls are disposed once removed, so after this call the arrays hold disposed controls
        // until InitialiseForm replaces them.
        t_variables[count].Dispose();
        }
    for (count = 0; count < l_variables.Length; count++)
        {
        panel.p.Controls.Remove(l_variables[count]);
        l_variables[count].Dispose();
        }
    // Form controls are disposed only after all removals, under the same template flags that
    // governed their creation.
    if (includeForm)
        {
        if (td.VarLineNumber)
            {
            t_linenumbersenabled.Dispose();
            l_linenumbersenabled.Dispose();
            }
        t_outputfile.Dispose();
        l_outputfile.Dispose();
        t_outputfilebrowse.Dispose();
        if (td.VarUserCommand)
            {
            t_execute.Dispose();
            l_execute.Dispose();
            }
        }
    }

// InitialiseForm ..................................................
//
// Initialises form controls
//
internal void InitialiseForm(LayoutPanel panel, TemplateDefinition td, bool includeForm, bool includeVars, System.Collections.Hashtable excludeList)
    {
    int count;
    int maxLength;
    FileEntry fe;

    // Setup template generator
    if (includeForm)
        {
        // Line number support
        if (td.VarLineNumber)
            {
            // Controls for optional features are created only when the template enables them; the
            // later add and remove steps check the same flags.
            t_linenumbersenabled = new CheckBox();
            l_linenumbersenabled = new Label();
            }
        t_outputfile = new TextBox();
        l_outputfile = new Label();
        t_outputfilebrowse = new Button();
        if (td.VarUserCommand)
            {
            t_execute = new TextBox();
            l_execute = new Label();
            }

        // Line number support
        if (td.VarLineNumber)
            {
            // Each row puts its label at xcoord and its input labelsize to the right, then moves
            // ycoord down by yincr. panel.tab++ gives inputs a tab order in creation order that
            // continues from the caller's panel.
            l_linenumbersenabled.Location = new Point(panel.xcoord, panel.ycoord);
            l_linenumbersenabled.Text = "Enable Line Numbers:";
            l_linenumbersenabled.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
            l_linenumbersenabled.Font = new Font("Verdana", 10, FontStyle.Regular);

            t_linenumbersenabled.Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
            // panel.tab is advanced for each input in creation order, so tab order continues from
            // controls the caller already placed.
            t_linenumbersenabled.TabIndex = panel.tab++;
            t_linenumbersenabled.Name = "t_linenumbersenabled";
            t_linenumbersenabled.Size = new System.Drawing.Size(10, panel.ysize);

            // Starts disabled and unchecked; it is enabled below only when the output language
            // defines line-number markers.
            t_linenumbersenabled.Enabled = false;
            t_linenumbersenabled.Checked = false;

            // Set line number condition & file mask
            if (td.TemplateSourceFilename != null && td.Output != null && td.Output.Language != null && Language.ValidLanguage(td.Output.Language))
                {
                // The language is loaded only when the template has a source file, an output
                // section with a language, and Language.ValidLanguage accepts that language.
                Language l = Language.LoadLanguage(td.Output.Language);

                if (l.FileMask != null && l.FileMask != "")
                    {
                    // A mask without "All files" gets one appended, e.g. "C# files (*.cs)|*.cs"
                    // becomes "C# files (*.cs)|*.cs|All files (*.*)|*.*"; a mask that already
                    // mentions it is used unchanged.
                    if (l.FileMask.IndexOf("All files") == -1)
                        {
                        OutputFileMask = l.FileMask + "|All files (*.*)|*.*";
                        }
                    else
                        {
                        // Already has an all files mask
                        OutputFileMask = l.FileMask;
                        }
                    }
                // Either a begin marker or an end marker is enough to allow line numbers.
                if ((l.LineNumberBegin != null && l.LineNumberBegin != "")
                || (l.LineNumberEnd != null && l.LineNumberEnd != ""))
                    {
                    t_linenumbersenabled.Enabled = true;
                    }
                }
            // The row advance follows the language check, so the output row sits under the
            // checkbox row whether or not the box was enabled.
            panel.ycoord += panel.yincr;
            }

        l_outputfile.Location = new Point(panel.xcoord, panel.ycoord);
        l_outputfile.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
        l_outputfile.Font = new Font("Verdana", 10, FontStyle.Regular);

        t_outputfile.Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
        t_outputfile.TabIndex = panel.tab++;
        t_outputfile.Name = "t_outputfile";
        t_outputfile.Size = new System.Drawing.Size(panel.textsize, panel.ysize);


        // In directory mode the label changes and the browse button uses a folder dialog; only
        // file mode applies td.Output.FileMask, and it replaces any language-derived mask set
        // above.
        if(td.VarOutputDirectory)
            {
            l_outputfile.Text = "Output Directory:";
            b_outputfile = false;
            }
        else
            {
            l_outputfile.Text = "Output File Name:";
            b_outputfile = true;
            if (td.Output != null && td.Output.FileMask != null)
                {
                OutputFileMask = td.Output.FileMask;
                }
            }

        if (td.Output != null && td.Output.FileName != null)
            {
            // The template's default output name pre-fills the box; GetConfigFields overwrites it
            // only with a non-empty saved name.
            t_outputfile.Text = td.Output.FileName;
            }

        // The browse button sits 20 pixels to the right of the text box's right edge on the same
        // row.
        t_outputfilebrowse.Location = new Point(panel.xcoord + panel.labelsize + panel.textsize + 20, panel.ycoord);
        t_outputfilebrowse.TabIndex = panel.tab++;
        t_outputfilebrowse.Text = "Browse...";
        t_outputfilebrowse.Click += new EventHandler(t_outputfilebrowse_Click);
        panel.ycoord += panel.yincr;

        if (td.VarUserCommand)
            {
            // Execute Program
            l_execute.Location = new Point(panel.xcoord, panel.ycoord);
            l_execute.Text = "User command:";
            l_execute.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
            l_execute.Font = new Font("Verdana", 10, FontStyle.Regular);

            t_execute.Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
            t_execute.TabIndex = panel.tab++;
            t_execute.Name = "t_execute";
            t_execute.Size = new System.Drawing.Size(panel.textsize, panel.ysize);

            panel.ycoord += panel.yincr;
            }
        }

    if (includeVars)
        {
        // Create user variables
        TemplateDefinitionUserVariable[] defns = td.UserVariables;
        // One label and one input are made for every definition, excluded ones included, so array
        // positions stay aligned with td.UserVariables for the load and save methods.
        l_variables = new Label[defns.Length];
        t_variables = new Control[defns.Length];

        for (count = 0; count < defns.Length; count++)
            {
            TemplateDefinitionUserVariable defn = defns[count];
            bool showVar = true;

            // Excluded names are matched against the hashtable keys; excluded variables are still
            // created and take a tab index, but are hidden and take no row.
            if (excludeList.Contains(defn.Name))
                {
                showVar = false;
                }

            // Create user variable label
            l_variables[count] = new Label();
            l_variables[count].Location = new Point(panel.xcoord, panel.ycoord);
            l_variables[count].Text = defn.Prompt + ":";
            l_variables[count].Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
            l_variables[count].Font = new Font("Verdana", 10, FontStyle.Regular);
            l_variables[count].Visible = showVar;

            switch (defn.Type)
                {
                case TemplateDefinitionUserVariable.VariableType.TEXT:
                    {
                    // Create user variable text entry
                    t_variables[count] = new TextBox();
                    t_variables[count].Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
                    t_variables[count].TabIndex = panel.tab++;
                    t_variables[count].Name = defn.Name;
                    t_variables[count].Visible = showVar;
                    if (defn.Length > 0)
                        {
                        ((TextBox)t_variables[count]).MaxLength = defn.Length;
                        // Width grows at 12 pixels per allowed character, capped at textsize; e.g.
                        // Length 5 gives 60 pixels, and MaxLength also limits typing to 5
                        // characters.
                        t_variables[count].Size = new System.Drawing.Size(Math.Min(panel.textsize, defn.Length * 12), panel.ysize);
                        }
                    else
                        {
                        t_variables[count].Size = new System.Drawing.Size(panel.textsize, panel.ysize);
                        }
                    break;
                    }
                case TemplateDefinitionUserVariable.VariableType.CHECKBOX:
                    {
                    // Create user variable checkbox entry
                    t_variables[count] = new CheckBox();
                    t_variables[count].Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
                    t_variables[count].TabIndex = panel.tab++;
                    t_variables[count].Name = defn.Name;
                    t_variables[count].Size = new System.Drawing.Size(panel.textsize, panel.ysize);
                    t_variables[count].Visible = showVar;
                    break;
                    }
                case TemplateDefinitionUserVariable.VariableType.COMBOBOX:
                    {
                    // Create user variable combobox entry
                    t_variables[count] = new ComboBox();
                    t_variables[count].Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
                    t_variables[count].TabIndex = panel.tab++;
                    t_variables[count].Name = defn.Name;
                    t_variables[count].Visible = showVar;
                    maxLength = 0;
                    foreach (TemplateDefinitionUserVariableListItem li in defn.ListItem)
                        {
                        ((ComboBox)t_variables[count]).Items.Add(li.Value);
                        if (li.Value.Length > maxLength)
                            maxLength = li.Value.Length;
                        }
                    // Width follows the longest item at 12 pixels per character, capped at
                    // textsize; e.g. a longest item of 8 characters gives 96 pixels.
                    t_variables[count].Size = new System.Drawing.Size(Math.Min(panel.textsize, maxLength * 12), panel.ysize);
                    break;
                    }
                case TemplateDefinitionUserVariable.VariableType.INPUTFILE:
                    {
                    // Create user variable file entry
                    t_variables[count] = new FileEntry();
                    t_variables[count].Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
                    t_variables[count].TabIndex = panel.tab++;
                    t_variables[count].Name = defn.Name;
                    t_variables[count].Size = new System.Drawing.Size(panel.textsize, panel.ysize);
                    ((FileEntry)t_variables[count]).ShowVisible = showVar;

                    // Specify file type
                    ((FileEntry)t_variables[count]).FileOpen = true;
                    ((FileEntry)t_variables[count]).FileMask = defn.FileMask;
                    break;
                    }
                case TemplateDefinitionUserVariable.VariableType.OUTPUTFILE:
                    {
                    // Create user variable file entry
                    t_variables[count] = new FileEntry();
                    t_variables[count].Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
                    t_variables[count].TabIndex = panel.tab++;
                    t_variables[count].Name = defn.Name;
                    t_variables[count].Size = new System.Drawing.Size(panel.textsize, panel.ysize);
                    ((FileEntry)t_variables[count]).ShowVisible = showVar;

                    // Specify file type
                    ((FileEntry)t_variables[count]).FileOpen = false;
                    ((FileEntry)t_variables[count]).FileMask = defn.FileMask;
                    break;
                    }
                default:
                    // An unknown type aborts the loop; controls built so far have not yet been
                    // added to the panel, since adding happens in the passes below.
                    throw new GeneratorException("Variable type '" + defn.Type_string + "' is not supported");
                }


            // Set user help text if present
            if (defn.HelpText != null && defn.HelpText.Length != 0)
                {
                // A separate ToolTip is created for each variable that has help text, bound to its
                // input control.
                ToolTip tt = new ToolTip();
                tt.AutoPopDelay = 3000;
                tt.InitialDelay = 1000;
                tt.ReshowDelay = 500;
                tt.ShowAlways = false;
                tt.SetToolTip(t_variables[count], defn.HelpText);
                }

            // Only visible variables take a row, so hidden ones leave no gap in the layout.
            if (showVar)
                {
                panel.ycoord += panel.yincr;
                }
            }

        // Addition is done in two passes to ensure that the full file entry gets added
        // before the label (and the label sits underneath the filename correctly)
        for (count = 0; count < t_variables.Length; count++)
            {
            panel.p.Controls.Add(t_variables[count]);
            if (t_variables[count] is FileEntry)
                {
                // Add browse button
                fe = (FileEntry)t_variables[count];
                // The browse button is created here, after the entry's location and width are
                // final, because AddBrowseButton positions it from them.
                fe.AddBrowseButton();
                panel.p.Controls.Add(fe.BrowseButton);
                }
            }
        for (count = 0; count < l_variables.Length; count++)
            {
            panel.p.Controls.Add(l_variables[count]);
            }
        }
    // Add input screen controls
    if (includeForm)
        {
        // Form controls are added after the variables, and in each pair the input is added before
        // its label.
        if (td.VarLineNumber)
            {
            panel.p.Controls.Add(t_linenumbersenabled);
            panel.p.Controls.Add(l_linenumbersenabled);
            }
        panel.p.Controls.Add(t_outputfile);
        panel.p.Controls.Add(l_outputfile);
        panel.p.Controls.Add(t_outputfilebrowse);
        if (td.VarUserCommand)
            {
            panel.p.Controls.Add(t_execute);
            panel.p.Controls.Add(l_execute);
            }
        }
    }

// t_outputfilebrowse_Click ..................................................
//
// Handles browse button to select an output file name or directory
//
protected void t_outputfilebrowse_Click(Object sender, System.EventArgs e)
    {
    // The mode chosen in InitialiseForm decides between a save-file dialog for one output file and
    // a folder browser for an output directory.
    if (b_outputfile)
        {
        // Single output file.  Use the save as dialog.
        SaveFileDialog dlg = new SaveFileDialog();

        dlg.Filter = OutputFileMask;
        dlg.FilterIndex = 0;
        dlg.RestoreDirectory = true;

        // ProjectConfig.Current may be null; then an empty box gets no starting directory.
        ProjectConfig pc = ProjectConfig.Current;

        // An existing entry is split into directory and file name to start the dialog there; e.g.
        // "C:\out\a.txt" opens in "C:\out" with "a.txt" filled in.
        if (t_outputfile.Text != null && t_outputfile.Text.Length > 0)
            {
	        dlg.InitialDirectory = System.IO.Path.GetDirectoryName(t_outputfile.Text);
	        dlg.FileName = System.IO.Path.GetFileName(t_outputfile.Text);
            }
        else if (pc != null)
            {
            // Set to project base directory
	        dlg.InitialDirectory = pc.ProjectBasePath;
            dlg.FileName = "";
            }

        // Cancelling leaves the text box unchanged.
        if (dlg.ShowDialog() == DialogResult.OK)
            {
            t_outputfile.Text = dlg.FileName;
            }
        }
    else
        {
        // Directory may be input.  Use browse for folder dialog.
        FolderBrowserDialog dlg = new FolderBrowserDialog();

        // Only existing folders can be picked, since the new-folder button is hidden.
        dlg.ShowNewFolderButton = false;

        ProjectConfig pc = ProjectConfig.Current;

        // The folder browser starts at the current entry, else at the project base path when a
        // project is current.
        if (t_outputfile.Text != null && t_outputfile.Text.Length > 0)
            {
	        dlg.SelectedPath = t_outputfile.Text;
            }
        else if (pc != null)
            {
	        // Set to project base directory
	        dlg.SelectedPath = pc.ProjectBasePath;
	        }

        if(dlg.ShowDialog() == DialogResult.OK)
            {
            // The chosen folder path replaces the text box content; cancel keeps the old value.
            t_outputfile.Text = dlg.SelectedPath;
            }
        }
    }

// LoadVariablesFromConfig ..................................................
//
// Loads screen variables from config
//
void LoadVariablesFromConfig(GeneratorConfig cfg, TemplateDefinitionUserVariable[] defns)
    {
    // Set control variables from settings
    for (int count = 0; count < defns.Length; count++)
        {
        // Definitions and t_variables share positions, so each definition's control is found by
        // the same index.
        TemplateDefinitionUserVariable defn = defns[count];

        // User variable (input_file, etc.)
        string val = cfg.GetUserVariable(defn.Name);
        // A variable missing from the config falls back to the template default, then to an empty
        // string.
        if (val == null)
            {
            if (defn.Default != null && defn.Default.Length != 0)
                {
                // No variable, set to default if present
                val = defn.Default;
                }
            else
                {
                // Or initialize to empty string
                val = "";
                }
            }

        switch (defn.Type)
            {
            case TemplateDefinitionUserVariable.VariableType.TEXT:
                ((TextBox)t_variables[count]).Text = Convert.ToString(val);
                break;
            case TemplateDefinitionUserVariable.VariableType.CHECKBOX:
                // Convert.ToBoolean throws on an empty string, so empty becomes "false"; the
                // "True"/"False" text saved by SaveVariablesToConfig parses back
                // case-insensitively.
                if (val == "")
                    {
                    val = "false";
                    }
                ((CheckBox)t_variables[count]).Checked = Convert.ToBoolean(val);
                break;
            case TemplateDefinitionUserVariable.VariableType.COMBOBOX:
                ((ComboBox)t_variables[count]).Text = Convert.ToString(val);
                break;
            // The TextBox cast works for file variables because FileEntry derives from TextBox.
            case TemplateDefinitionUserVariable.VariableType.INPUTFILE:
                ((TextBox)t_variables[count]).Text = Convert.ToString(val);
                break;
            case TemplateDefinitionUserVariable.VariableType.OUTPUTFILE:
                ((TextBox)t_variables[count]).Text = Convert.ToString(val);
                break;
            default:
                throw new GeneratorException("Variable type '" + defn.Type_string + "' is not supported");
            }
        }
    }

// SaveVariablesToConfig ..................................................
//
// Saves screen variables to config
//
void SaveVariablesToConfig(GeneratorConfig cfg, TemplateDefinitionUserVariable[] defns)
    {
    // Write input file to config
    for (int count = 0; count < defns.Length; count++)
        {
        // Each definition is saved by name from the control at the same index, so InitialiseForm
        // must have built the controls from this same array.
        TemplateDefinitionUserVariable defn = defns[count];

        // User variable (input_file, etc.)
        string val = "";
        // Set only for input and output file types and passed on to AddUserVariable with the
        // value.
        bool fileName = false;

        switch (defn.Type)
            {
            case TemplateDefinitionUserVariable.VariableType.TEXT:
                val = ((TextBox)t_variables[count]).Text;
                break;
            case TemplateDefinitionUserVariable.VariableType.CHECKBOX:
                // Boolean.ToString gives "True" or "False", which LoadVariablesFromConfig converts
                // back.
                val = ((CheckBox)t_variables[count]).Checked.ToString();
                break;
            case TemplateDefinitionUserVariable.VariableType.COMBOBOX:
                val = ((ComboBox)t_variables[count]).Text;
                break;
            case TemplateDefinitionUserVariable.VariableType.INPUTFILE:
                val = ((TextBox)t_variables[count]).Text;
                fileName = true;
                break;
            case TemplateDefinitionUserVariable.VariableType.OUTPUTFILE:
                val = ((TextBox)t_variables[count]).Text;
                fileName = true;
                break;
            default:
                // An unsupported type throws partway through, leaving variables before it already
                // added to the config.
                throw new GeneratorException("Variable type '" + defn.Type_string + "' is not supported");
            }

        // Save to configuration
        cfg.AddUserVariable(defn.Name, val, fileName);
        }
    }
}

// FileEntry ..................................................
//
// Internal class to handle an entry box and file browse button
//
internal class FileEntry : TextBox
    {
    /// <summary>
    /// The browse button is null until AddBrowseButton runs; BrowseButton and RemoveHandler depend
    /// on that call having happened.
    /// </summary>
    private Button bBrowse;
    private string fileMask;
    private bool fileOpen = true;
    /// <summary>
    /// Remembered visibility, so the browse button can take the same state when it is created after
    /// the entry.
    /// </summary>
    private bool _visible = true;

    public Button BrowseButton
        {
        get
            {
            return bBrowse;
            }
        }
    internal void AddBrowseButton()
        {
        bBrowse = new Button();
        bBrowse.Text = "Browse...";
        // Placed 20 pixels past the entry's right edge on the same row, matching the output-file
        // browse button layout.
        bBrowse.Location = new Point(this.Location.X + this.Width + 20, this.Location.Y);
        // Visibility is copied once at creation; later ShowVisible changes affect the text box but
        // not this button.
        bBrowse.Visible = ShowVisible;
        bBrowse.Click += new EventHandler(ClickEvent);
        }
    internal void RemoveHandler()
        {
        // Detaches the handler attached in AddBrowseButton; RemoveForm calls it before disposing
        // the button.
        bBrowse.Click -= new EventHandler(ClickEvent);
        }
    public string FileMask
        {
        set
            {
            this.fileMask = value;
            }
        }
    public bool FileOpen
        {
        set
            {
            this.fileOpen = value;
            }
        }
    public bool ShowVisible
        {
        get
            {
            return this._visible;
            }

        set
            {
            this._visible = value;
            // Setting the flag also shows or hides the text box at once.
            this.Visible = this._visible;
            }
        }
    /// <summary>
    /// fileOpen chooses an open dialog for input files or a save dialog for output files, both
    /// filtered by fileMask; a chosen name replaces the entry text and cancel leaves it unchanged.
    /// </summary>
    private void ClickEvent(Object sender, System.EventArgs e)
        {
        if (this.fileOpen)
            {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = this.fileMask;
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == DialogResult.OK)
                {
                this.Text = dlg.FileName;
                }
            }
        else
            {
            // Use save as dialog
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Filter = this.fileMask;
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == DialogResult.OK)
                {
                // Set text to selected filename
                this.Text = dlg.FileName;
                }
            }
        }
    }
}
