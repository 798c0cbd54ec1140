using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

using DALSATO.GEN;

namespace TEST
{
	public class DatabaseScript
	{
		/// <summary>
		/// These settings come from the command line, but '--' commands in the pre pass can
		/// overwrite them, because ProcessCommand assigns them unconditionally.
		/// </summary>
		string SqlDriver = null;
		string Script = null;
		string Connection = null;
		string Username = null;
		string Password = null;
		bool Debug = false;
		/// <summary>
		/// Holds the line count of the first line of the batch being built; it stays -1 until a
		/// batch starts, which tells the catch in Execute whether to print a line number.
		/// </summary>
		int batchline = -1;

		private static void Help()
		{
			Console.WriteLine("This utility runs a script against a database. A connection string and ");
			Console.WriteLine("driver type are taken as parameters or can be found in the script. Comments ");
			Console.WriteLine("are removed from the script and all white space is converted to spaces");
			Console.WriteLine();

			Console.WriteLine(" Usage: DBT /driver:{ driver } /script:filename /connect:string");
			Console.WriteLine("");
			Console.WriteLine(" 'driver' values:");
			Console.WriteLine("");
			Console.WriteLine("       System.Data.SqlClient");
			Console.WriteLine("       System.Data.OleDb");
			Console.WriteLine("       System.Data.Odbc");
			Console.WriteLine("");
		}

		public static void Main(string[] args)
		{
			Console.WriteLine();
			Console.Write("Dalsato Database Utility version ");
			Console.WriteLine(Assembly.GetExecutingAssembly().GetName().Version.ToString());
			Console.WriteLine("Copyright (c) Dalsato Pty Ltd 2003-2004. All rights reserved.");
			Console.WriteLine();

			DatabaseScript script = new DatabaseScript();
			script.Execute(args);
		}

		/// <summary>
		/// Switches are matched case-insensitively by prefix, and each of /driver:, /script: and
		/// /connect: may appear once. Any other argument throws, so the catch below reports it,
		/// while /? prints help and stops before anything runs.
		/// </summary>
		private void Execute(string[] args)
		{
			Console.WriteLine();
	
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					if (args[i].ToLower().StartsWith("/?"))
					{
						Help();
						return;
					}
					if (args[i].ToLower().StartsWith("/driver:"))
					{
						if (this.SqlDriver != null) throw new ApplicationException("Only a single '/driver:' parameter is allowed");
						this.SqlDriver = args[i].Substring(8);
						continue;
					}
					if (args[i].ToLower().StartsWith("/script:"))
					{
						if (this.Script != null) throw new ApplicationException("Only a single '/script:' parameter is allowed");
						this.Script = args[i].Substring(8);
						continue;
					}
					if (args[i].ToLower().StartsWith("/connect:"))
					{
						if (this.Connection != null) throw new ApplicationException("Only a single '/connect:' parameter is allowed");
						this.Connection = args[i].Substring(9);
						continue;
					}
					if (args[i].ToLower() == "/debug")
					{
						this.Debug = true;
						continue;
					}
					throw new ApplicationException("Unknown parameter '" + args[i] + "'");
				}

				// // execute any pre script file
				if (this.Script != null)
				{
					// The pre pass runs before the driver default and the /connect check, so a
					// script can supply both itself.
					if (!File.Exists(Script)) throw new ApplicationException("Script file '" + this.Script + "' does not exist");
					this.ProcessScript(this.Script, true, null);
				}

				if (this.SqlDriver == null) this.SqlDriver = "System.Data.SqlClient";
				if (this.Connection == null) throw new ApplicationException("Must specify /connect");
 
				Driver driver;
                // The names are compared exactly and case-sensitively, so /driver:system.data.odbc
                // reaches the default case and throws.
                switch (this.SqlDriver)
				{
					case "System.Data.SqlClient":
						driver = new SqlClientDriver();
						break;

					case "System.Data.OleDb":
						driver = new OleDbDriver();
						break;

					case "System.Data.Odbc":
						driver = new OdbcDriver();
						break;

					default:
						throw new ApplicationException("/driver must be 'SqlClient' or 'OleDb' or 'Odbc'");
				}


				// Blank or '?' credentials from the script only print a notice here; nothing is
				// read, and Username and Password are not passed to the driver.
				if ( (this.Username != null && (this.Username.Length == 0 || this.Username == "?")) ||
					(this.Password != null && (this.Password.Length == 0 || this.Password == "?")) ) Console.WriteLine("Password prompt");

				// Without /script:, Script is null, so this pass reads statements from the console
				// instead.
				this.ProcessScript(this.Script, false, driver);
			}
			catch (Exception e)
			{
				// Exceptions from a script file's batches propagate here and end the run;
				// batchline then points at the first line of the failing batch.
				Console.WriteLine("=============================================================");
				if (this.batchline != -1) 
					Console.WriteLine("ERROR (" + this.batchline + ") : " + e.Message);
				else Console.WriteLine("ERROR : " + e.Message);
				Console.WriteLine("=============================================================");

				if (this.Debug)
				{
					Console.WriteLine(e);

					Console.WriteLine();

					Console.WriteLine("SqlDriver: '{0}'", this.SqlDriver == null ? "(null)" : this.SqlDriver);
					Console.WriteLine("Connection: '{0}'", this.Connection == null ? "(null)" : this.Connection);
					Console.WriteLine("Username: '{0}'", this.Username == null ? "(null)" : this.Username);
					Console.WriteLine("Password: '{0}'", this.Password == null ? "(null)" : "********");

					Console.WriteLine();
				}
			}
		}

		/// <summary>
		/// The pre pass (pre true, d null) only looks for '--' commands and never touches the
		/// database. The main pass opens d with Connection first and closes it after the last line.
		/// With filename null it reads Console.In as a prompt loop.
		/// </summary>
		public void ProcessScript(string filename, bool pre, Driver d)
		{
			if (!pre) 
			{
				d.Open(this.Connection);
				Console.WriteLine("Database ... open '" + this.Connection + "'\n");
			}

			TextReader reader;
			if (filename == null) reader = Console.In;
			else reader = new StreamReader(filename);

			string line = "";
			int linecount = 0;
			// Persists across lines, so a block comment can span several lines.
			bool incomment = false;
			string buf = "";

			if (filename == null) Console.Write(">");
			while ((line = reader.ReadLine()) != null)
			{
				linecount ++;

				string newline = "";
				// Drops leading whitespace and turns each whitespace run into one space, e.g. "
				// a\t\tb" becomes "a b"; a trailing space may remain until the Trim in the main
				// pass.
				for (int i = 0; i < line.Length; i++) 
				{
					if (incomment && line[i] == '*' && i < line.Length -1 && line[i+1] == '/')
					{
						incomment = false;
						i++;
						continue;
					}
					if (!incomment && line[i] == '/' && i < line.Length - 1 && line[i+1] == '*')
					{
						incomment = true;
						continue;
					}
					if (incomment) continue;

					if (Char.IsWhiteSpace(line[i]))
					{
						if (newline.Length > 0 && newline[newline.Length -1] != ' ') newline += ' ';
					}
					else newline += line[i];
				}

				if (pre)
				{
					// Any line holding '--' is passed on with its first two characters dropped,
					// e.g. "-- Connect: Data Source=x" becomes "Connect: Data Source=x".
					int index = newline.IndexOf("--");
					if (index != -1) this.ProcessCommand(newline.Substring(2).Trim(), pre);
				}
				else
				{
                    int index = newline.IndexOf("--");
					if (index != -1)
					{
						// A "-- Section:" line prints its title as a progress marker.
						if (newline.StartsWith("-- Section:"))
						{
							Console.WriteLine(newline.Substring(11).Trim());
							this.ProcessCommand(newline.Substring(2).Trim(), pre);
						}

						// Everything from the first '--' onward is cut off, including a '--'
						// inside a string literal.
						newline = newline.Substring(0, index);
					}

					newline = newline.Trim();
					// Lines are joined with single spaces until a line reading GO in any case. For
					// example, "CREATE TABLE t", "(id int)", "go" sends "CREATE TABLE t (id int)"
					// with batchline 1. GO with an empty buffer does nothing, and blank lines
					// before a batch move batchline on without adding text.
					if (newline.ToUpper() == "GO") 
					{
						if (buf.Length > 0)
						{
							if (this.Debug) Console.Write("{0}>\n{1}\n", this.batchline, buf);
							// A batch that is exactly "quit", such as quit then GO typed at the
							// prompt, ends the method at once.
							if (buf == "quit") return;

							// At the console a failing batch only prints its message, so the
							// session continues; from a file the exception propagates to Execute.
							if (filename == null) 
							{
								try
								{
									d.Process(buf);
									Console.WriteLine("\nOK\n");
								}
								catch (Exception e)
								{
									Console.WriteLine("\n" + e.Message);
								}
							}
							else d.Process(buf);

							if (this.Debug) Console.WriteLine("\n\n");
							buf = "";
						}
					}
					else if (buf == "") { buf = newline; batchline = linecount; }
					else buf += " " + newline;

					if (filename == null) Console.Write(">");
				}
			}

			if (!pre) 
			{
				d.Close();
				Console.WriteLine("\nDatabase ... closed\n");
			}
		}

		/// <summary>
		/// The first space-separated token picks the setting. Driver:, Username: and Password: take
		/// the second token, while Connect: keeps everything after its eight-character keyword, so
		/// a connection string containing spaces survives. Unknown keywords are ignored.
		/// </summary>
		void ProcessCommand(string cmd, bool pre)
		{
			string[] args = DALSATO.GEN.Utilities.SplitLine(cmd, ' ');
			if (args.Length > 0)
			{
				switch (args[0])
				{
					case "Driver:":
						this.SqlDriver = args[1];
						break;
						
					case "Connect:":
						this.Connection = cmd.Substring(8).Trim();
						break;

					case "Username:":
						this.Username = args[1];
						break;

					case "Password:":
						this.Password = args[1];
						break;

					case "OleDb.Jet.CreateDatabase":
						// Runs only in the pre pass, so the main pass reading the same line does
						// not create the file again.
						if (pre) this.OleDbJetCreateDatabase(args);
						break;
				}
			}
		}
		
		/// <summary>
		/// Creates the database file named by the second token, relative to the current directory.
		/// An existing file of that name is first renamed by appending the current tick count and
		/// ".tmp", e.g. db.mdb becomes db.mdb.&lt;ticks&gt;.tmp, so it is kept rather than
		/// overwritten.
		/// </summary>
		void OleDbJetCreateDatabase(string[] args)
		{
			ADOX.CatalogClass cat = new ADOX.CatalogClass();
		
			string file = Path.Combine(Directory.GetCurrentDirectory(), args[1]);
			if (File.Exists(file))
			{
				File.Move(file, file + '.' + DateTime.Now.Ticks + ".tmp");
			}

			cat.Create("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file + ";Jet OLEDB:Engine Type=5");
			Console.WriteLine("Database ... created '" + file + "'");
			cat = null;
		}

		
	}

	/// <summary>
	/// Each implementation holds one connection: Open must run before Process or Close, and each
	/// Process call executes its text as a single non-query command.
	/// </summary>
	public abstract class Driver
	{
		public abstract void Open(string c);
		public abstract void Close();
		public abstract void Process(string text);
	}

	/// <summary>
	/// The three drivers differ only in the provider classes they create; the connection field
	/// stays null until Open.
	/// </summary>
	public class SqlClientDriver : Driver
	{
		System.Data.SqlClient.SqlConnection con;

		public override void Open(string Connection)
		{
			con = new System.Data.SqlClient.SqlConnection(Connection);
			con.Open();
		}
		public override void Close() { con.Close(); }
		public override void Process(string sql)
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql, con);
			cmd.ExecuteNonQuery();
		}
	}

	public class OleDbDriver : Driver
	{
		System.Data.OleDb.OleDbConnection con;

		public override void Open(string Connection)
		{
			con = new System.Data.OleDb.OleDbConnection(Connection);
			con.Open();
		}
		public override void Close() { con.Close(); }
		public override void Process(string sql)
		{
			System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql, con);
			cmd.ExecuteNonQuery();
		}
	}

	public class OdbcDriver : Driver
	{
		System.Data.Odbc.OdbcConnection con;

		public override void Open(string Connection)
		{
			con = new System.Data.Odbc.OdbcConnection(Connection);
			con.Open();
		}
		public override void Close() { con.Close(); }
		/// <summary>
		/// As with the other drivers, the affected-row count from ExecuteNonQuery is discarded, and
		/// any rows a batch returns are not read.
		/// </summary>
		public override void Process(string sql)
		{
			System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand(sql, con);
			cmd.ExecuteNonQuery();
		}
	}
}
