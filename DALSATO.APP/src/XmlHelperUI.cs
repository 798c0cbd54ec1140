/*
 * Builds a single layout row, holding a label, a text box and a Browse button, on a shared
 * LayoutPanel, and copies the schema file name between that text box and an XmlHelperConfig.
 * InitialiseHelperForm has to run first, because it creates the controls that the other methods
 * use. It also moves the panel's vertical position and tab counter forward, so rows added later
 * stack below this one. RemoveHelperForm detaches and disposes the controls, so the other methods
 * should not be called on the same instance after it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DALSATO.GEN;
using DALSATO.APP;

namespace DALSATO.APP {
		class XmlHelperUI
		{
	    	TextBox t_schemafile;
	    	Label l_schemafile;
	    	Button t_schemafilebrowse;

			/// <summary>
			/// Despite the name, this writes the text box value into config.Filename.
			/// GetHelperConfigFields copies in the other direction.
			/// </summary>
			internal void SetHelperConfigFields(XmlHelperConfig config)
		    {
				config.Filename = t_schemafile.Text;
		    }

			internal void GetHelperConfigFields(XmlHelperConfig config)
		    {
				t_schemafile.Text = config.Filename;
		    }

			internal void RemoveHelperForm(LayoutPanel panel)
		    {
				panel.p.Controls.Remove(t_schemafile);
				panel.p.Controls.Remove(l_schemafile);
				panel.p.Controls.Remove(t_schemafilebrowse);
				t_schemafile.Dispose();
				l_schemafile.Dispose();
				t_schemafilebrowse.Dispose();
		    }

			internal void InitialiseHelperForm(LayoutPanel panel)
		    {
				this.t_schemafile = new System.Windows.Forms.TextBox();
				this.l_schemafile = new System.Windows.Forms.Label();
				this.t_schemafilebrowse = new System.Windows.Forms.Button();
				// 
				this.l_schemafile.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
				this.l_schemafile.Text = "Schema Input File:";
				this.l_schemafile.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
				this.l_schemafile.Font = new System.Drawing.Font("Verdana", 10);
				// 
				this.t_schemafile.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
				// The post-increment gives the text box the current counter value and moves the
				// shared counter on. For example, a tab of 3 gives the box 3 and leaves the panel
				// at 4.
				this.t_schemafile.TabIndex = panel.tab++;
				this.t_schemafile.Name = "t_schemafile";
				this.t_schemafile.Size = new System.Drawing.Size(panel.textsize, panel.ysize);
				// 
				this.t_schemafilebrowse.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize + panel.textsize + 20, panel.ycoord);
				this.t_schemafilebrowse.TabIndex = 2;
				this.t_schemafilebrowse.Text = "Browse...";
				this.t_schemafilebrowse.Click += new System.EventHandler(this.t_schemafilebrowse_Click);

				// This moves the panel down one row so the next helper's controls do not overlap
				// these.
				panel.ycoord += panel.yincr;

				panel.p.Controls.Add(this.t_schemafile);
				panel.p.Controls.Add(this.l_schemafile);
				panel.p.Controls.Add(this.t_schemafilebrowse);
			}

			protected void t_schemafilebrowse_Click(object sender, System.EventArgs e)
			{
				OpenFileDialog openFileDialog1 = new OpenFileDialog();

				openFileDialog1.Filter = "Schema definition (*.ads)|*.ads|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 0 ;
		        openFileDialog1.RestoreDirectory = true ;

				// The text box changes only when the user confirms a file, so cancelling keeps the
				// current path.
				if(openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					t_schemafile.Text = openFileDialog1.FileName;
    			}
			}
		}
}
