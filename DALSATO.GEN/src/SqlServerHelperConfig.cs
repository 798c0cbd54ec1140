/*
 * Holds the SQL Server settings SqlServerHelper checks: Windows authentication and localhost by
 * default; database, username and password must be supplied as needed.
 */
using System;
using System.Xml.Serialization;

namespace DALSATO.GEN
{
	public class SqlServerHelperConfig : MarshalByRefObject
	{
		public bool WindowsAuthentication = true;
		public string ServerName = "localhost";
		public string DatabaseName = "";
		public string Username = null;
		public string Password = null;

		internal void ConvertRelativePathsToAbsolutePaths( GeneratorConfig c )
		{
		}

		internal void ConvertAbsolutePathsToRelativePaths( GeneratorConfig c )
		{
		}

		public SqlServerHelperConfig()
		{
		}
	}
}
