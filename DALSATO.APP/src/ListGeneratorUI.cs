/*
 * Builds, reads, writes and tears down the list generator's own controls on a LayoutPanel.
 * InitialiseForm creates the controls, so it must run before the other methods use them.
 * SetConfigFields copies control values into a ListGeneratorConfig and GetConfigFields copies them
 * back. RemoveForm detaches and disposes the controls. Each row's position and tab order come from
 * the shared LayoutPanel and are advanced on it, so later callers continue below and after these
 * fields.
 */
using System;
using System.Drawing ;
using System.Windows.Forms;
using DALSATO.GEN;

namespace DALSATO.APP
{
	internal class ListGeneratorUI
	{

		// Controls specific to this generator. The name of the GUI control has a prefix "t_" for text boxes, "b_"
		// for buttons, and "l_" for labels.
		private TextBox t_listfilename;
		private Label l_listfilename;
		private Button t_listfilenamebrowse;
		private CheckBox t_listheadingsenabled;
		private Label l_listheadingsenabled;

		internal void SetConfigFields (ListGeneratorConfig config)
		{

			config.InputFile = t_listfilename.Text;
			config.ColumnHeadings = t_listheadingsenabled.Checked;

		}

		internal void GetConfigFields (ListGeneratorConfig config)
		{
			t_listfilename.Text = config.InputFile;
			t_listheadingsenabled.Checked = config.ColumnHeadings;
		}

		internal void RemoveForm (LayoutPanel panel)
		{
			// Controls are taken off the panel before disposal; afterwards the fields still point
			// at disposed controls, so InitialiseForm must run again before Get or
			// SetConfigFields.
			panel.p.Controls.Remove (t_listfilename);
			panel.p.Controls.Remove (l_listfilename);
			panel.p.Controls.Remove (t_listfilenamebrowse);
			panel.p.Controls.Remove (t_listheadingsenabled);
			panel.p.Controls.Remove (l_listheadingsenabled);

			t_listfilename.Dispose ();
			l_listfilename.Dispose ();
			t_listfilenamebrowse.Dispose ();
			t_listheadingsenabled.Dispose ();
			l_listheadingsenabled.Dispose ();

		}

		/// <summary>
		/// InitialiseForm creates the CSV input file field, CSV browse button, and the CSV heading checkbox.
		/// </summary>
		/// <param name="panel">LayoutPanel class</param>
		internal void InitialiseForm (LayoutPanel panel)
		{

			t_listfilename = new TextBox();

			l_listfilename = new Label ();
			l_listfilename.Location=new Point (panel.xcoord,panel.ycoord);
			l_listfilename.Text="CSV Input File:";
			l_listfilename.Size=new Size (panel.labelsize,panel.ysize);
			l_listfilename.Font=new Font ("Verdana",10,FontStyle.Regular); 

			// The text box starts where the label's width ends; with default values it sits at x
			// 10+180=190, and the browse button further on at 10+180+300+20=510.
			t_listfilename.Location=new Point (panel.xcoord+panel.labelsize,panel.ycoord);
			// Post-increment gives this box the current tab index and leaves the next number for
			// the following control.
			t_listfilename.TabIndex=panel.tab++;
			t_listfilename.Name="t_listfilename";
			t_listfilename.Size=new Size (panel.textsize,panel.ysize);

			t_listfilenamebrowse = new Button ();
			t_listfilenamebrowse.Location=new Point (panel.xcoord+panel.labelsize+panel.textsize+20,panel.ycoord);
			t_listfilenamebrowse.TabIndex=2;
			t_listfilenamebrowse.Text="Browse..."; 
			t_listfilenamebrowse.Click +=new System.EventHandler (this.t_listfilenamebrowse_Click);

			// Moves to the next row; with defaults the checkbox row lands at y 10+25=35.
			panel.ycoord += panel.yincr;

			t_listheadingsenabled = new CheckBox ();
			l_listheadingsenabled = new Label ();

			l_listheadingsenabled.Location=new Point (panel.xcoord,panel.ycoord);
			l_listheadingsenabled.Text="CSV Header Row?:";
			l_listheadingsenabled.Size=new Size (panel.labelsize,panel.ysize);
			l_listheadingsenabled.Font=new Font ("Verdana",10,FontStyle.Regular); 

			t_listheadingsenabled.Location=new Point (panel.xcoord+panel.labelsize,panel.ycoord);
			t_listheadingsenabled.TabIndex=panel.tab++;
			t_listheadingsenabled.Name="t_listheadingsenabled";
			t_listheadingsenabled.Size=new Size (10,panel.ysize);

			// Leaves ycoord below both rows (60 with defaults) for whatever the caller lays out
			// next.
			panel.ycoord += panel.yincr;

			panel.p.Controls.Add (t_listfilename);
			panel.p.Controls.Add (l_listfilename);
			panel.p.Controls.Add (t_listfilenamebrowse);
			panel.p.Controls.Add (t_listheadingsenabled);
			panel.p.Controls.Add (l_listheadingsenabled);
		}

		protected void t_listfilenamebrowse_Click(object sender, System.EventArgs e)
		{
			// Start the Filedialog.
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = "Comma Separated Files (*.csv)|*.csv|Data Files (*.dat)|*.dat|Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
			fd.FilterIndex = 0;
			fd.RestoreDirectory = true;

			// Get the new file name.
			if (fd.ShowDialog() == DialogResult.OK)
			{
				// Only an OK result replaces the path; cancelling keeps the text box unchanged.
				t_listfilename.Text = fd.FileName;
			}
		} // end of file dialog events


	} // class
} // namespace
