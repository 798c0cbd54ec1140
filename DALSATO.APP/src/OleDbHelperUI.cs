/*
 * Builds, removes and syncs the WinForms controls that edit an OleDbHelperConfig on a shared
 * LayoutPanel. InitialiseHelperForm creates the controls and lays them out in rows, advancing the
 * panel's y cursor and tab counter. SetHelperConfigFields copies control values into the config,
 * and GetHelperConfigFields copies the config back into the controls. RemoveHelperForm detaches
 * and disposes the controls. The control fields are assigned only in InitialiseHelperForm, so it
 * has to run before the other methods, and another call is needed after a removal before reuse.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DALSATO.GEN;
using Microsoft.Win32;

namespace DALSATO.APP
{
	internal class OleDbHelperUI
	{
		#region Methods

		/// <summary>
		/// Data flows from the UI to the config here: the four inputs overwrite the provider,
		/// source, database name and identity heuristic, while WindowsSecurity is left unchanged.
		/// </summary>
		internal void SetHelperConfigFields(OleDbHelperConfig config)
		{
			config.Provider = this.t_oledbprovider.Text;
			config.DataSource = this.t_oledbsource.Text;
			config.DatabaseName = this.t_oledbdatabase.Text;
			config.IdentityHeuristic = t_identity.Checked;
		}

		/// <summary>
		/// This is the reverse of SetHelperConfigFields: the config values fill the controls, again
		/// leaving WindowsSecurity out.
		/// </summary>
		internal void GetHelperConfigFields(OleDbHelperConfig config)
		{
			this.t_oledbprovider.Text = config.Provider;
			this.t_oledbsource.Text = config.DataSource;
			this.t_oledbdatabase.Text = config.DatabaseName;
			this.t_identity.Checked = config.IdentityHeuristic;
		}

		/// <summary>
		/// Each of the nine controls is taken off panel.p and then disposed. This method does not
		/// rewind panel.ycoord or panel.tab.
		/// </summary>
		internal void RemoveHelperForm(LayoutPanel panel)
		{
			panel.p.Controls.Remove(t_oledbprovider);
			panel.p.Controls.Remove(l_oledbprovider);
			panel.p.Controls.Remove(t_oledbsource);
			panel.p.Controls.Remove(l_oledbsource);
			panel.p.Controls.Remove(b_oledbsourcebrowse);
			panel.p.Controls.Remove(t_oledbdatabase);
			panel.p.Controls.Remove(l_oledbdatabase);
			panel.p.Controls.Remove(l_identity);
			panel.p.Controls.Remove(t_identity);
			t_oledbprovider.Dispose();
			l_oledbprovider.Dispose();
			t_oledbsource.Dispose();
			l_oledbsource.Dispose();
			b_oledbsourcebrowse.Dispose();
			t_oledbdatabase.Dispose();
			l_oledbdatabase.Dispose();
			t_identity.Dispose();
			l_identity.Dispose();
		}

		/// <summary>
		/// Lays out four rows starting at the panel's current ycoord. Each row has a label
		/// labelsize wide at xcoord and its input at xcoord + labelsize, and ycoord grows by yincr
		/// after each row. Example with ycoord 10 and yincr 25: provider at 10, source at 35,
		/// database at 60, identity at 85, leaving ycoord at 110 for the next layout.
		/// </summary>
		internal void InitialiseHelperForm (LayoutPanel panel) 
		{
			this.t_oledbprovider = new System.Windows.Forms.TextBox();
			this.l_oledbprovider = new System.Windows.Forms.Label();
			this.t_oledbsource = new System.Windows.Forms.TextBox();
			this.l_oledbsource = new System.Windows.Forms.Label();
			this.b_oledbsourcebrowse = new System.Windows.Forms.Button();
			this.t_oledbdatabase = new System.Windows.Forms.TextBox();
			this.l_oledbdatabase = new System.Windows.Forms.Label();
			this.l_identity = new System.Windows.Forms.Label();
			this.t_identity = new System.Windows.Forms.CheckBox();

			this.l_oledbprovider.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			this.l_oledbprovider.Text = "Provider:";
			this.l_oledbprovider.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
			this.l_oledbprovider.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular);
			this.t_oledbprovider.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			// panel.tab++ hands out the current index and then advances it. Tab order therefore
			// follows creation order: provider, source, browse button, database, identity.
			this.t_oledbprovider.TabIndex = panel.tab++;
			this.t_oledbprovider.Name = "t_oledbprovider";
			this.t_oledbprovider.Size = new System.Drawing.Size(150, panel.ysize);
			panel.ycoord += panel.yincr;

			this.l_oledbsource.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			this.l_oledbsource.Text = "Data Source:";
			this.l_oledbsource.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
			this.l_oledbsource.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular);
			this.t_oledbsource.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			this.t_oledbsource.TabIndex = panel.tab++;
			this.t_oledbsource.Name = "t_oledbsource";
			this.t_oledbsource.Size = new System.Drawing.Size(panel.textsize, panel.ysize);

			// The button shares the data source row and sits 16 pixels right of that row's
			// textsize-wide box. For example, xcoord 8, labelsize 120 and textsize 200 put it at x
			// 344.
			this.b_oledbsourcebrowse.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize + panel.textsize + 16, panel.ycoord);
			this.b_oledbsourcebrowse.TabIndex = panel.tab++;
			this.b_oledbsourcebrowse.Size = new System.Drawing.Size(60, 20);
			this.b_oledbsourcebrowse.Text = "Browse...";
			// The button is new on every InitialiseHelperForm call, so handlers do not pile up
			// across rebuilds.
			this.b_oledbsourcebrowse.Click += new System.EventHandler(b_oledbsourcebrowse_Click);
			panel.ycoord += panel.yincr;

			this.l_oledbdatabase.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			this.l_oledbdatabase.Text = "Database Name:";
			this.l_oledbdatabase.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
			this.l_oledbdatabase.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular);
			this.t_oledbdatabase.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			this.t_oledbdatabase.TabIndex = panel.tab++;
			this.t_oledbdatabase.Name = "t_oledbdatabase";
			this.t_oledbdatabase.Size = new System.Drawing.Size(120, panel.ysize);
			panel.ycoord += panel.yincr; 

			this.l_identity.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			this.l_identity.Text = "Autonumber hueristic:";
			this.l_identity.Size = new System.Drawing.Size(panel.labelsize, panel.ysize);
			this.l_identity.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular);
			this.t_identity.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			this.t_identity.TabIndex = panel.tab++;
			this.t_identity.Name = "t_identity";
			this.t_identity.Size = new System.Drawing.Size(120, panel.ysize);
			panel.ycoord += panel.yincr; 

			// RemoveHelperForm takes exactly this set of nine controls back out of panel.p.
			panel.p.Controls.Add(this.t_oledbprovider);
			panel.p.Controls.Add(this.l_oledbprovider);
			panel.p.Controls.Add(this.t_oledbsource);
			panel.p.Controls.Add(this.l_oledbsource);
			panel.p.Controls.Add(this.b_oledbsourcebrowse);
			panel.p.Controls.Add(this.t_oledbdatabase);
			panel.p.Controls.Add(this.l_oledbdatabase);
			panel.p.Controls.Add(this.t_identity);
			panel.p.Controls.Add(this.l_identity);
		}
		/// <summary>
		/// Lets the user pick a file for the data source. On OK the chosen path replaces the source
		/// box's text, and cancelling leaves it unchanged. The path reaches the config only when
		/// SetHelperConfigFields next runs.
		/// </summary>
		protected void b_oledbsourcebrowse_Click(object sender, System.EventArgs e)
		{
			// display open file dialog
			System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			openFileDialog1.Filter = "Database files (*.mdb)|*.mdb|All Files (*.*)|*.*" ;
			openFileDialog1.FilterIndex = 0;
			// Restores the current directory after the dialog closes, so browsing does not change
			// the process's working directory.
			openFileDialog1.RestoreDirectory = true ;
			if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.t_oledbsource.Text = openFileDialog1.FileName;
			}
		}

		#endregion Methods

		#region Fields

		/// <summary>
		/// These fields stay null until the first InitialiseHelperForm call, which replaces them
		/// with fresh controls each time; RemoveHelperForm disposes them.
		/// </summary>
		TextBox t_oledbprovider;
		Label l_oledbprovider;
		TextBox t_oledbsource;
		Label l_oledbsource;
		TextBox t_oledbdatabase;
		Label l_oledbdatabase;
		Label l_identity;
		CheckBox t_identity;
		Button b_oledbsourcebrowse;
		#endregion Fields
	}

}
