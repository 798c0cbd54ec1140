/*
 * Builds, reads and tears down five labelled input rows for SQL Server connection settings on a
 * shared layout panel. InitialiseHelperForm creates fresh controls and stacks them down the panel,
 * advancing the panel's y position and tab counter so later content continues below them.
 * SetHelperConfigFields and GetHelperConfigFields copy values between those controls and a
 * SqlServerHelperConfig. RemoveHelperForm takes the controls off the panel and disposes them, so
 * the copy methods belong between an InitialiseHelperForm call and the next removal.
 */
using System.Windows.Forms;
using System.Drawing;
using DALSATO.GEN;

namespace DALSATO.APP
{
	internal class SqlServerHelperUI
	{
		
		/// <summary>
		/// The t_ fields hold the inputs and the l_ fields their captions; all stay null until
		/// InitialiseHelperForm runs.
		/// </summary>
		private System.Windows.Forms.TextBox t_sqlserver;
		private System.Windows.Forms.Label l_sqlserver;
		private System.Windows.Forms.CheckBox t_sqlwindowsauthenticationenabled;
		private System.Windows.Forms.Label l_sqlwindowsauthenticationenabled;
		private System.Windows.Forms.TextBox t_sqlusername;
		private System.Windows.Forms.Label l_sqlusername;
		private System.Windows.Forms.TextBox t_sqlpassword;
		private System.Windows.Forms.Label l_sqlpassword;
		private System.Windows.Forms.TextBox t_sqldatabase;
		private System.Windows.Forms.Label l_sqldatabase;
	
		internal void SetHelperConfigFields(SqlServerHelperConfig config)
		{

			config.ServerName=t_sqlserver.Text;
			config.WindowsAuthentication=t_sqlwindowsauthenticationenabled.Checked;
			// A blank username or password is stored as null, while blank server and database
			// names stay as empty strings.
			config.Username=(t_sqlusername.Text.Length==0)?null:t_sqlusername.Text;
			config.Password=(t_sqlpassword.Text.Length==0)?null:t_sqlpassword.Text;		
			config.DatabaseName=t_sqldatabase.Text;
		}

		internal void GetHelperConfigFields(SqlServerHelperConfig config)
		{	

			t_sqlserver.Text=config.ServerName;
			t_sqlwindowsauthenticationenabled.Checked=config.WindowsAuthentication;
			t_sqlusername.Text=config.Username;
			t_sqlpassword.Text=config.Password;
			t_sqldatabase.Text=config.DatabaseName;
		}

		internal void RemoveHelperForm(LayoutPanel panel)
		{
			// Removal does not roll back panel.ycoord or panel.tab, which InitialiseHelperForm
			// advanced.
			panel.p.Controls.Remove(this.t_sqlserver);
			panel.p.Controls.Remove(this.l_sqlserver);
			panel.p.Controls.Remove(this.t_sqlwindowsauthenticationenabled);
			panel.p.Controls.Remove(this.l_sqlwindowsauthenticationenabled);
			panel.p.Controls.Remove(this.t_sqlusername);
			panel.p.Controls.Remove(this.l_sqlusername);
			panel.p.Controls.Remove(this.t_sqlpassword);
			panel.p.Controls.Remove(this.l_sqlpassword);
			panel.p.Controls.Remove(this.t_sqldatabase);
			panel.p.Controls.Remove(this.l_sqldatabase);

			// After disposal the fields still point at the disposed controls until the next
			// InitialiseHelperForm replaces them.
			this.t_sqlserver.Dispose();
			this.l_sqlserver.Dispose();
			this.t_sqlwindowsauthenticationenabled.Dispose();
			this.l_sqlwindowsauthenticationenabled.Dispose();
			this.t_sqlusername.Dispose();
			this.l_sqlusername.Dispose();
			this.t_sqlpassword.Dispose();
			this.l_sqlpassword.Dispose();
			this.t_sqldatabase.Dispose();
			this.l_sqldatabase.Dispose();

		}	
		

		internal void InitialiseHelperForm(LayoutPanel panel) 
		{
			
			// New controls are created on every call, so the rows can be built again after
			// RemoveHelperForm disposed the old ones.
			t_sqlserver=new System.Windows.Forms.TextBox();
			l_sqlserver=new System.Windows.Forms.Label();
			t_sqlwindowsauthenticationenabled=new System.Windows.Forms.CheckBox();
			l_sqlwindowsauthenticationenabled=new System.Windows.Forms.Label();
			t_sqlusername=new System.Windows.Forms.TextBox();
			l_sqlusername=new System.Windows.Forms.Label();
			t_sqlpassword=new System.Windows.Forms.TextBox();
			l_sqlpassword=new System.Windows.Forms.Label();
			t_sqldatabase=new System.Windows.Forms.TextBox();
			l_sqldatabase=new System.Windows.Forms.Label();

		
			#region Sql server host
			// In each row the label starts at xcoord, and the input starts right after it at
			// xcoord + labelsize, on the same ycoord.
			l_sqlserver.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			l_sqlserver.Text = "Server:";
			l_sqlserver.Size=new Size(panel.labelsize, panel.ysize);	
			l_sqlserver.Font=new Font("Verdana", 10);	
			
			t_sqlserver.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			// The post-increment gives this input the current counter and advances it; starting at
			// tab 3, the five inputs get 3 to 7 and panel.tab ends at 8, while the labels get no
			// tab index.
			t_sqlserver.TabIndex = panel.tab++;
			t_sqlserver.Name = "t_sqlserver";
			t_sqlserver.Size = new System.Drawing.Size(150,panel.ysize);
			// Each row moves the panel down one step; with ycoord 10 and yincr 25 the rows sit at
			// 10, 35, 60, 85 and 110, and ycoord ends at 135.
			panel.ycoord+=panel.yincr;
			#endregion

			#region windows authentication enabled
			l_sqlwindowsauthenticationenabled.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			l_sqlwindowsauthenticationenabled.Text = "Windows Authentication?:";
			l_sqlwindowsauthenticationenabled.Size=new Size(panel.labelsize, panel.ysize);	
			l_sqlwindowsauthenticationenabled.Font=new Font("Verdana", 10);	
			
			t_sqlwindowsauthenticationenabled.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			t_sqlwindowsauthenticationenabled.TabIndex = panel.tab++;
			t_sqlwindowsauthenticationenabled.Name = "t_sqlwindowsauthenticationenabled";
			// Ten pixels of width holds only the box itself, since the caption comes from the
			// label to its left.
			t_sqlwindowsauthenticationenabled.Size = new System.Drawing.Size(10,panel.ysize);
			panel.ycoord+=panel.yincr;
			#endregion

			#region username
			l_sqlusername.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			l_sqlusername.Text = "Username:";
			l_sqlusername.Size=new Size(panel.labelsize, panel.ysize);	
			l_sqlusername.Font=new Font("Verdana", 10);	
			
			t_sqlusername.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			t_sqlusername.TabIndex = panel.tab++;
			t_sqlusername.Name = "t_sqlusername";
			t_sqlusername.Size = new System.Drawing.Size(60,panel.ysize);
			panel.ycoord+=panel.yincr;
			#endregion

			#region password
			l_sqlpassword.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			l_sqlpassword.Text = "Password:";
			l_sqlpassword.Size=new Size(panel.labelsize, panel.ysize);	
			l_sqlpassword.Font=new Font("Verdana", 10);	
			
			t_sqlpassword.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			t_sqlpassword.TabIndex = panel.tab++;
			t_sqlpassword.Name = "t_sqlpassword";
			t_sqlpassword.Size = new System.Drawing.Size(60,panel.ysize);
			panel.ycoord+=panel.yincr;
			#endregion

			#region database
			l_sqldatabase.Location = new System.Drawing.Point(panel.xcoord, panel.ycoord);
			l_sqldatabase.Text = "Database Name:";
			l_sqldatabase.Size=new Size(panel.labelsize, panel.ysize);	
			l_sqldatabase.Font=new Font("Verdana", 10);	
			
			t_sqldatabase.Location = new System.Drawing.Point(panel.xcoord + panel.labelsize, panel.ycoord);
			t_sqldatabase.TabIndex = panel.tab++;
			t_sqldatabase.Name = "t_sqldatabase";
			t_sqldatabase.Size = new System.Drawing.Size(120,panel.ysize);
			panel.ycoord+=panel.yincr;
			#endregion

			// None of the controls appear until they are added to the panel's control collection
			// here.
			panel.p.Controls.Add(this.t_sqlserver);
			panel.p.Controls.Add(this.l_sqlserver);
			panel.p.Controls.Add(this.t_sqlwindowsauthenticationenabled);
			panel.p.Controls.Add(this.l_sqlwindowsauthenticationenabled);
			panel.p.Controls.Add(this.t_sqlusername);
			panel.p.Controls.Add(this.l_sqlusername);
			panel.p.Controls.Add(this.t_sqlpassword);
			panel.p.Controls.Add(this.l_sqlpassword);
			panel.p.Controls.Add(this.t_sqldatabase);
			panel.p.Controls.Add(this.l_sqldatabase);



		}
		
	}
}
