using System;
using System.Drawing;
using System.Windows.Forms;

using DALSATO.GEN;

namespace DALSATO.APP
{
	/// <summary>
	/// The schema generator's rows: the database type and the file the schema read is also saved
	/// to. Choosing another type loads that helper and lays the panel out again with its fields.
	/// </summary>
	internal class SchemaGeneratorUI
	{
		private SchemaGeneratorController owner;
		private LayoutPanel layout;
		private ComboBox t_databasetype;
		private Label l_databasetype;
		private TextBox t_schemaoutputfile;
		private Label l_schemaoutputfile;

		internal SchemaGeneratorUI(SchemaGeneratorController o)
		{
			owner = o;
		}

		internal void SetConfigFields(SchemaGeneratorConfig config)
		{
			config.DatabaseType = SchemaGeneratorController.ConvertToDatabaseType(t_databasetype.Text);
			config.SchemaOutputFile = t_schemaoutputfile.Text;
		}

		internal void GetConfigFields(SchemaGeneratorConfig config)
		{
			t_databasetype.SelectedItem = SchemaGeneratorController.ConvertToString(config.DatabaseType);
			t_schemaoutputfile.Text = config.SchemaOutputFile;
		}

		internal void RemoveForm(LayoutPanel panel)
		{
			t_databasetype.SelectedIndexChanged -= new EventHandler(t_databasetype_SelectedIndexChanged);
			panel.p.Controls.Remove(t_databasetype);
			panel.p.Controls.Remove(l_databasetype);
			panel.p.Controls.Remove(t_schemaoutputfile);
			panel.p.Controls.Remove(l_schemaoutputfile);

			t_databasetype.Dispose();
			l_databasetype.Dispose();
			t_schemaoutputfile.Dispose();
			l_schemaoutputfile.Dispose();
		}

		/// <summary>
		/// Loads the helper of the configured type first, so the owner lays its fields out after
		/// these rows.
		/// </summary>
		internal void InitialiseForm(LayoutPanel panel)
		{
			layout = panel;
			owner.LoadHelper(owner.Config.SchemaGeneratorConfig.DatabaseType);

			t_databasetype = new ComboBox();
			l_databasetype = new Label();
			t_schemaoutputfile = new TextBox();
			l_schemaoutputfile = new Label();

			l_databasetype.Location = new Point(panel.xcoord, panel.ycoord);
			l_databasetype.Text = "Database Type:";
			l_databasetype.Size = new Size(panel.labelsize, panel.ysize);
			l_databasetype.Font = new Font("Verdana", 10, FontStyle.Regular);

			t_databasetype.Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
			t_databasetype.TabIndex = panel.tab++;
			t_databasetype.Name = "t_databasetype";
			t_databasetype.Size = new Size(150, panel.ysize);
			t_databasetype.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (DatabaseType type in new DatabaseType[] { DatabaseType.None, DatabaseType.SqlServer, DatabaseType.OleDb, DatabaseType.Xml })
			{
				t_databasetype.Items.Add(SchemaGeneratorController.ConvertToString(type));
			}
			t_databasetype.SelectedIndexChanged += new EventHandler(t_databasetype_SelectedIndexChanged);
			panel.ycoord += panel.yincr;

			l_schemaoutputfile.Location = new Point(panel.xcoord, panel.ycoord);
			l_schemaoutputfile.Text = "Schema Output File:";
			l_schemaoutputfile.Size = new Size(panel.labelsize, panel.ysize);
			l_schemaoutputfile.Font = new Font("Verdana", 10, FontStyle.Regular);

			t_schemaoutputfile.Location = new Point(panel.xcoord + panel.labelsize, panel.ycoord);
			t_schemaoutputfile.TabIndex = panel.tab++;
			t_schemaoutputfile.Name = "t_schemaoutputfile";
			t_schemaoutputfile.Size = new Size(panel.textsize, panel.ysize);
			panel.ycoord += panel.yincr;

			panel.p.Controls.Add(t_databasetype);
			panel.p.Controls.Add(l_databasetype);
			panel.p.Controls.Add(t_schemaoutputfile);
			panel.p.Controls.Add(l_schemaoutputfile);
		}

		private void t_databasetype_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SchemaGeneratorController.ConvertToDatabaseType(t_databasetype.Text) != owner.Config.SchemaGeneratorConfig.DatabaseType)
			{
				// Laid out after this event, since that disposes the combo box raising it.
				layout.p.BeginInvoke(new MethodInvoker(Relayout));
			}
		}

		/// <summary>
		/// Keeps what was typed, then rebuilds the whole generator form for the chosen type.
		/// </summary>
		private void Relayout()
		{
			owner.SetConfigFields();
			owner.RemoveForm(layout);
			layout.Reset();
			owner.InitialiseForm(layout);
			owner.GetConfigFields();
		}
	}
}
