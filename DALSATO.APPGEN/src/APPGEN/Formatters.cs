using System;
using System.Collections;

namespace DALSATO.APPGEN
{
	public class CSharpFormatter
	{
		/// <summary>
		/// Keeps letters, digits and '_' as they are, drops whitespace and upper-cases the next
		/// letter, turns anything else into '_': "Windows XP" gives "WindowsXP". A leading digit
		/// gets a '_' in front, and a name equal to ns (its enclosing type) one behind.
		/// </summary>
		public static string GenerateName(string name, string ns)
		{
			string result = "";
			bool upper = false;
			for (int i = 0; i < name.Length; i++)
			{
				if (Char.IsLetterOrDigit(name[i]) || name[i] == '_')
				{
					result += upper ? Char.ToUpper(name[i]) : name[i];
					upper = false;
				}
				else if (Char.IsWhiteSpace(name[i]))
				{
					upper = true;
				}
				else
				{
					result += "_";
				}
			}
			if (result.Length == 0 || Char.IsDigit(result[0]))
				result = "_" + result;
			if (result == ns)
				result += "_";
			return result;
		}
	}

	/// <summary>
	/// Names for SQL Server: the ANSI SQL 92 rules, avoiding the Transact-SQL keywords as well.
	/// </summary>
	public class SqlServerNameGenerator : NameGenerator
	{
		private AnsiSql92NameGenerator ansi = new AnsiSql92NameGenerator();

		public string GenerateUniqueName(string name, int attempt)
		{
			return ansi.GenerateUniqueName(name, attempt);
		}

		public string[] ReservedWords
		{
			get
			{
				string[] tsql = ("ADD ALL ALTER AND ANY AS ASC AUTHORIZATION BACKUP BEGIN BETWEEN BREAK BROWSE BULK BY "
					+ "CASCADE CASE CHECK CHECKPOINT CLOSE CLUSTERED COALESCE COLLATE COLUMN COMMIT COMPUTE CONSTRAINT "
					+ "CONTAINS CONTAINSTABLE CONTINUE CONVERT CREATE CROSS CURRENT CURRENT_DATE CURRENT_TIME "
					+ "CURRENT_TIMESTAMP CURRENT_USER CURSOR DATABASE DBCC DEALLOCATE DECLARE DEFAULT DELETE DENY DESC "
					+ "DISK DISTINCT DISTRIBUTED DOUBLE DROP DUMMY DUMP ELSE END ERRLVL ESCAPE EXCEPT EXEC EXECUTE EXISTS "
					+ "EXIT FETCH FILE FILLFACTOR FOR FOREIGN FREETEXT FREETEXTTABLE FROM FULL FUNCTION GOTO GRANT GROUP "
					+ "HAVING HOLDLOCK IDENTITY IDENTITY_INSERT IDENTITYCOL IF IN INDEX INNER INSERT INTERSECT INTO IS "
					+ "JOIN KEY KILL LEFT LIKE LINENO LOAD NATIONAL NOCHECK NONCLUSTERED NOT NULL NULLIF OF OFF OFFSETS "
					+ "ON OPEN OPENDATASOURCE OPENQUERY OPENROWSET OPENXML OPTION OR ORDER OUTER OVER PERCENT PLAN "
					+ "PRECISION PRIMARY PRINT PROC PROCEDURE PUBLIC RAISERROR READ READTEXT RECONFIGURE REFERENCES "
					+ "REPLICATION RESTORE RESTRICT RETURN REVOKE RIGHT ROLLBACK ROWCOUNT ROWGUIDCOL RULE SAVE SCHEMA "
					+ "SELECT SESSION_USER SET SETUSER SHUTDOWN SOME STATISTICS SYSTEM_USER TABLE TEXTSIZE THEN TO TOP "
					+ "TRAN TRANSACTION TRIGGER TRUNCATE TSEQUAL UNION UNIQUE UPDATE UPDATETEXT USE USER VALUES VARYING "
					+ "VIEW WAITFOR WHEN WHERE WHILE WITH WRITETEXT").Split(' ');
				ArrayList rw = new ArrayList(tsql);
				rw.AddRange(ansi.ReservedWords);
				return (string[])rw.ToArray(typeof(string));
			}
		}

		public bool IgnoreCase
		{
			get { return true; }
		}
	}
}
