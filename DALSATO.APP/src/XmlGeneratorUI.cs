/*
 * Builds and tears down one row of controls on a LayoutPanel: a label, an input-file text box and
 * a Browse button. It also copies the text box value to and from an XmlGeneratorConfig.
 * InitialiseForm creates the controls that every other method reads, removes or disposes, so it
 * must run first. After RemoveForm has disposed them, InitialiseForm must run again before the
 * form is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Resources;

using DALSATO.GEN;

namespace DALSATO.APP
{
//-----------------------------------------------------------
// XmlGeneratorUI: Class for Specifying Xml Import
//-----------------------------------------------------------
internal class XmlGeneratorUI 
{	
	private System.Windows.Forms.TextBox t_listfilename;
	private System.Windows.Forms.Label l_listfilename;
	private System.Windows.Forms.Button t_listfilenamebrowse;

	internal void SetConfigFields(XmlGeneratorConfig config)
	{
		// Copies the text box into the config; GetConfigFields does the reverse.
		config.InputFile = this.t_listfilename.Text;
	}
	
	internal void GetConfigFields(XmlGeneratorConfig config)
	{
		this.t_listfilename.Text = config.InputFile;
	}

	#region UI methods
	internal void RemoveForm(LayoutPanel panel)
	{
		panel.p.Controls.Remove(this.t_listfilename);
		panel.p.Controls.Remove(this.l_listfilename);
		panel.p.Controls.Remove(this.t_listfilenamebrowse);
		
		// The controls are removed from the panel before being disposed, and this instance cannot
		// use them again until InitialiseForm recreates them.
		this.t_listfilename.Dispose();
		this.l_listfilename.Dispose();
		this.t_listfilenamebrowse.Dispose();
	}
	
	internal void InitialiseForm(LayoutPanel panel)
	{
	    this.t_listfilename = new System.Windows.Forms.TextBox();
		this.l_listfilename = new System.Windows.Forms.Label();
		this.t_listfilenamebrowse = new System.Windows.Forms.Button();
	
		// Lays one row at the panel's current position: label, then textbox after labelsize, then
		// button 20 px past the textbox. With xcoord 10, labelsize 100 and textsize 200, the
		// textbox sits at 110 and the button at 330.
		this.l_listfilename.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
		this.l_listfilename.Text = "XML input:";
		
		this.l_listfilename.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
		this.l_listfilename.Font = new Font("Verdana", 10F, FontStyle.Regular);
		this.t_listfilename.Location =	new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
		
		// Takes the panel's current tab index and advances the shared counter, so that the next
		// row continues the tab order.
		this.t_listfilename.TabIndex = panel.tab++;
		this.t_listfilename.Name = "t_listfilename";
		this.t_listfilename.Size = new System.Drawing.Size(panel.textsize, panel.ysize);
		this.t_listfilenamebrowse.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize + panel.textsize + 20, panel.ycoord);
		this.t_listfilenamebrowse.TabIndex = 2;		    
		this.t_listfilenamebrowse.Text = "Browse...";
		this.t_listfilenamebrowse.Click += new System.EventHandler(this.t_listfilenamebrowse_Click);
			
		// Moves the panel's cursor down by yincr, so that the next control row is placed below
		// this one.
		panel.ycoord = panel.ycoord + panel.yincr;

	    panel.p.Controls.Add(this.t_listfilename);
		panel.p.Controls.Add(this.l_listfilename);
	    panel.p.Controls.Add(this.t_listfilenamebrowse);
	}
	#endregion
	#region events
    protected void t_listfilenamebrowse_Click(object sender, System.EventArgs e)
    {
        OpenFileDialog myDlg = new OpenFileDialog();
		myDlg.Filter = "XML input (*.xml)|*.xml|All Files (*.*)|*.*";
		myDlg.FilterIndex = 0;
		myDlg.RestoreDirectory = true;
		// Only OK replaces the path; cancelling keeps the text already entered.
		if (myDlg.ShowDialog() == DialogResult.OK)
		{
			t_listfilename.Text = myDlg.FileName;
		}
    }
	#endregion
}
}
