using System;
using DALSATO.APPGEN;
using DALSATO.APPGEN.STD;
using DALSATO.GEN;

namespace DALSATO.DBX
{
	/// <summary>
	/// Library for symbolic interpretation of a specific database (MsAccess)
	/// </summary>
	public class MsAccess_Database : Database
	{
		//
		//  "definitions" of database
		//
	
		public override string Name
		{
			get
			{
				return "Microsoft Access 2000";
			}
		}
		
		public override string ShortName
		{
			get
			{
				return "MsAccess";
			}
		}
		
		public override string DatabaseCreateUID
		{
			get
			{
				return "c10bc2be-0000-0703-0001-4147454e5953";
			}
		}

		public override string DatabaseTemplateUID
		{
			get
			{
				return "c10bc2be-0000-0704-0001-4147454e5953";
			}
		}

		public override bool StoredProcedures
		{
			get
			{
				return false;  // MS Access only, no stored procedures
			}
		}
		
		public override string DbParam(string s)
		{
			// MS Access is case insensitive
			return s.ToUpper();
		}

		public override DriverMapping[] Drivers
		{
			get
			{
				if(_Drivers== null)
				{
					_Drivers = new DriverMapping[] 
						{
							new MsAccess_OleDb(),
							new MsAccess_Odbc()
						};
				}
				return _Drivers;
			}
		}
		
		public override string Type(SimpleAppField t)
		{		
			string typecreate = "";
			switch(t.Type)
			{
				case AppGen.FieldType.String:
				{
					TextAppField tf =(TextAppField) t;
					// Lengths below 256 fit a Text column, so 255 gives Text(255); longer limits
					// use Memo. A maximum of 0 gives Text(0).
					if(tf.MaximumLength < 256)
					{
						typecreate =  "Text(" + tf.MaximumLength + ")";
					}
					else
					{
						typecreate =  "Memo";
					}
				}
					break;
				
				case AppGen.FieldType.Integer:
					typecreate =  "Integer";
					break;

				case AppGen.FieldType.Decimal:
				{
					NumericAppField  nf = (NumericAppField) t;				
					// As with ANSI, either setting being non-zero writes both, so precision 8 with
					// scale 0 gives "Numeric( 8,0)".
					if(nf.Scale != 0 || nf.Precision != 0)
						typecreate =  "Numeric( "  +nf.Precision+ "," + nf.Scale + ")";
					else typecreate =  "Numeric";
				}
					break;

				case AppGen.FieldType.Float:
					typecreate =  "Double";
					break;
		
				case AppGen.FieldType.Currency:
					typecreate =  "Currency";
					break;

				case AppGen.FieldType.Percentage:
					typecreate =  "Numeric(12,4)";
					break;

				case AppGen.FieldType.Boolean :
					typecreate =  "YesNo";
					break;

				case AppGen.FieldType.Date :
					typecreate =  "Date";
					break;

				case AppGen.FieldType.Time :
					// Access has one date type, so Time fields share the Date column type.
					typecreate =  "Date";
					break;

				case AppGen.FieldType.Binary :
					typecreate =  "LongBinary";
					break;

				case AppGen.FieldType.Duration:
					typecreate =  "Text(30)";
					break;

				case AppGen.FieldType.Lookup:
					typecreate =  "Integer";
					break;
				
				case AppGen.FieldType.Enum :
					typecreate =  "Text(32)";
					break;
				
				default:
					throw new GeneratorException("Unhandled type '" + t + "' (ms1)");
			}
			return typecreate;
		}

		public override string NullValue(AppField t)
		{
			if(t == null)
				return "System.DBNull.Value";

			// Date and Time fields use DateTime.MinValue as their empty value rather than
			// DBNull; every other field, and a null field, uses DBNull.
			if(t is SimpleAppField &&
				(((SimpleAppField)t).Type == AppGen.FieldType.Date ||
				 ((SimpleAppField)t).Type == AppGen.FieldType.Time))
				return "System.DateTime.MinValue";

			return "System.DBNull.Value";
		}

		private static NameGenerator _ng = null;

		protected override NameGenerator ng
		{
			get
			{
				if(_ng == null)
					_ng = new MsAccessNameGenerator();

				return _ng;
			}
		}

		private static NameMapper _nm = null;

		protected override NameMapper nm
		{
			get
			{
				return _nm;
			}
			set
			{
				_nm = value;
			}
		}

		private DriverMapping[] _Drivers = null;
	}

	internal class MsAccess_OleDb : OleDbMapping
	{
		public override string ConnectString
		{
			get
			{
				// The application's variable name is used as the file name with ".mdb" added, so
				// "Shop" opens Shop.mdb.
				return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + _Database._Application.VarNameCS + ".mdb;";						
			}
		}
		
		/// <summary>
		/// Some versions of MS Access would lock up if instructed to use a new connection
		/// frequetly (although this is the recommended way by MS).
		/// </summary>
		public override bool CacheConnection
		{
			get
			{
				return true;
			}
		}
		
		public override string EnumType(AppGen.FieldType typ)
		{
			string txt= "";
			switch(typ)
			{				
				// Only Time differs from the base OLE DB mapping and is sent as Date; every
				// other type uses the base mapping.
				case AppGen.FieldType.Time : 
					txt = "Date";
					break;

				default:
					txt = base.EnumType(typ);
					break;
			}
			return txt;
		}
	}

	internal class MsAccess_Odbc : OdbcMapping
	{
		public override string ConnectString
		{
			get
			{
				return "Driver={Microsoft Access Driver (*.mdb)};Dbq=" + _Database._Application.VarNameCS + ";";

			}
		}
	}
}
