using System;
using DALSATO.APPGEN.STD;

namespace DALSATO.APPGEN
{
	/// <summary>
	/// What generated data-access code needs to know of one ADO.NET driver. The mappings of this
	/// assembly get the application in their constructor; those of a Database get it from
	/// Database.Open, through _Database.
	/// </summary>
	public abstract class DriverMapping
	{
		protected AppGen application;
		protected internal Database _Database;

		protected DriverMapping()
		{
		}

		protected DriverMapping(AppGen app)
		{
			application = app;
		}

		public virtual string Name { get { return TypePrefix; } }
		public abstract string SqlParam(string s);
		public abstract string AddParam(string s);
		public abstract string TypePrefix { get; }
		public abstract string Namespace { get; }
		public abstract string TypeEnum { get; }
		public abstract string ConnectString { get; }

		/// <summary>
		/// The connect string used to create the database; the same as ConnectString unless a
		/// driver has to connect without naming the database.
		/// </summary>
		public virtual string CreateConnectString { get { return ConnectString; } }

		/// <summary>
		/// True when generated code should keep one connection open instead of opening one per use.
		/// </summary>
		public virtual bool CacheConnection { get { return false; } }

		public abstract string EnumTypeID();
		public abstract string EnumTypeSequence();
		public abstract string EnumType(AppGen.FieldType typ);

		public virtual string ConvertCSharpToDatabase(AppGen.FieldType t, string value)
		{
			return Formatter.ConvertCSharpToDatabase(t, value);
		}

		public virtual string ConvertDatabaseToCSharp(AppGen.FieldType t, string enumtype, string value)
		{
			return Formatter.ConvertDatabaseToCSharp(t, enumtype, value);
		}

		/// <summary>
		/// The DDL formatter of the application's syntax: it holds the conversions of the mappings
		/// built on an application.
		/// </summary>
		private DDLFormatter Formatter
		{
			get
			{
				if (application.DatabaseSyntax == AppGen.DDLFormatterType.MicrosoftAccess2000)
					return new MSAccessDDLFormatter(application);
				return new AnsiSql92DDLFormatter(application);
			}
		}
	}

	/// <summary>
	/// A database the application can be generated for: its column types, its names and its
	/// drivers. Open ties it and its drivers to the application and opens its name map; Close
	/// saves the map.
	/// </summary>
	public abstract class Database
	{
		public AppGen _Application;

		public abstract string Name { get; }
		public abstract string ShortName { get; }
		public abstract string DatabaseCreateUID { get; }
		public abstract string DatabaseTemplateUID { get; }
		public abstract bool StoredProcedures { get; }
		public abstract string DbParam(string s);
		public abstract DriverMapping[] Drivers { get; }
		public abstract string Type(SimpleAppField t);
		protected abstract NameGenerator ng { get; }
		protected abstract NameMapper nm { get; set; }

		/// <summary>
		/// The generated code writes this text wherever a null has to go to the database.
		/// </summary>
		public virtual string NullValue(AppField t)
		{
			return "System.DBNull.Value";
		}

		/// <summary>
		/// The map is kept in NM_{APPLICATION}_{SHORTNAME}.dat (see NameMapper.BaseDirectory).
		/// </summary>
		public void Open(AppGen application)
		{
			_Application = application;
			foreach (DriverMapping d in Drivers)
				d._Database = this;
			nm = NameMapper.Open(ng, application.Name.ToUpper() + "_" + ShortName);
		}

		public void Close()
		{
			nm.Close();
		}

		/// <summary>
		/// The database name of a table (ns null) or of a column of the table named ns; a name
		/// once given is read back from the name map.
		/// </summary>
		public string GenerateName(string name, string ns)
		{
			string attrib = ShortName.ToUpper() + ":" + _Application.Name.ToUpper();
			if (ns != null)
				attrib += "//" + ns;
			return nm.GenerateName(name, attrib, false, ns != null);
		}
	}
}
