/*
 * Base mapping for the System.Data.SqlClient provider. It upper-cases parameter names and prefixes
 * them with '@'. It names a System.Data.SqlDbType member for each application field type. It also
 * produces C# expression text that converts values to and from database form, with each field type
 * handled case by case and unknown types raising GeneratorException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DALSATO.GEN;
using static DALSATO.APPGEN.STD.AppGen ;
using AppGen = DALSATO.APPGEN.STD.AppGen ;

namespace DALSATO.DBX
{

	public abstract class SqlClientMapping: DALSATO.APPGEN.DriverMapping
	{
    protected SqlClientMapping()
    {
    }

		public override string Name {get {return "SQL CLIENT";}}
    
		public override string SqlParam(string s)
		{
      return "@"+s.ToUpper() ;
		}

    public override string AddParam(string s)
    { return "@"+s.ToUpper() ;}

		public override string TypePrefix {get {return "Sql";}}
    
		public override string Namespace {get {return "System.Data.SqlClient";}}


    /// <summary>
    /// EnumType returns member names of this enum, such as "VarChar" or "Money".
    /// </summary>
    public override string TypeEnum {get {return "System.Data.SqlDbType";}}


    public override string EnumTypeID()
    {
        return "Int"  ;
    }

    public override string EnumTypeSequence()
    {
        return "Int" ;
    }
    
    
    /// <summary>
    /// Duration and Enum use VarChar because they are stored as text. Percentage shares Decimal,
    /// and Binary maps to Image.
    /// </summary>
    public override string EnumType(FieldType typ)
    {
        string s="" ;

        switch (typ)
        {
					case AppGen.FieldType.String : s="VarChar" ; break ;
					case AppGen.FieldType.Integer : s="Int"; break ;
					case AppGen.FieldType.Decimal : s="Decimal"; break ;
					case AppGen.FieldType.Float : s="Float"; break ;
					case AppGen.FieldType.Currency : s="Money"; break ;
					case AppGen.FieldType.Percentage : s="Decimal"; break ;
					case AppGen.FieldType.Boolean : s="Bit"; break ;
					case AppGen.FieldType.Date : s="DateTime"; break ;
					case AppGen.FieldType.Time : s="DateTime"; break ;
					case AppGen.FieldType.Binary : s="Image"; break ;
					case AppGen.FieldType.Duration : s="VarChar"; break ;
					case AppGen.FieldType.Lookup : s="Int"; break ;
					case AppGen.FieldType.Enum : s="VarChar"; break ;
          default : throw new GeneratorException("Unhandled type '"+typ+"' (qs1)");
        }

        return s ;
    }

    /// <summary>
    /// Returns source text to be placed in generated code. Binary is a plain cast rather than a
    /// conversion, so the value must already be a byte array at run time.
    /// </summary>
    public override string ConvertCSharpToDatabase(FieldType t, string value)
    {
       string s ="" ;
        switch (t)
        {
					case AppGen.FieldType.String: s="System.Convert.ToString("+value+")";break ;
					case AppGen.FieldType.Integer: s="System.Convert.ToInt32("+value+")";break ;
					case AppGen.FieldType.Decimal: s="System.Convert.ToDecimal("+value+")";break ;
					case AppGen.FieldType.Float: s="System.Convert.ToDouble("+value+")";break ;
					case AppGen.FieldType.Currency: s="System.Convert.ToDecimal("+value+")";break ;
					case AppGen.FieldType.Percentage: s="System.Convert.ToDecimal("+value+")";break ;
					case AppGen.FieldType.Boolean: s="System.Convert.ToBoolean("+value+")";break ;
					case AppGen.FieldType.Binary: s="(byte[])"+value ; break ;
					case AppGen.FieldType.Date : s="System.Convert.ToDateTime("+value+")"; break ;
					case AppGen.FieldType.Time: s="System.Convert.ToDateTime("+value+")";break ;
					// Duration values travel as strings. Parsing first rejects text that is not a
					// valid TimeSpan, and the result is then turned back into its standard string
					// form.
					case AppGen.FieldType.Duration: s="System.TimeSpan.Parse(Convert.ToString("+value+")).ToString()";break ;
				  case AppGen.FieldType.Lookup: s="System.Convert.ToInt32("+value+")";break ;
				  case AppGen.FieldType.Enum: s="System.Convert.ToString("+value+")";break;
          default : throw new GeneratorException("Unhandled type '"+t+"' (qm2)");
        }

        return s ;
    }

    /// <summary>
    /// enumtype is read only for Enum. For example, enumtype "Color" with value "r[0]" gives
    /// "(Color)System.Enum.Parse(typeof(Color), Convert.ToString(r[0])) ;".
    /// </summary>
    public override string ConvertDatabaseToCSharp(FieldType t, string enumtype, string value)
    {
       string s ="" ;
        switch (t)
        {
					case AppGen.FieldType.String: s="System.Convert.ToString("+value+")"; break ;
					case AppGen.FieldType.Integer: s="System.Convert.ToInt32("+value+")"; break ;
					case AppGen.FieldType.Decimal: s="System.Convert.ToDecimal("+value+")"; break ;
					case AppGen.FieldType.Float: s="System.Convert.ToDouble("+value+")"; break ;
					case AppGen.FieldType.Currency: s="System.Convert.ToDecimal("+value+")"; break ;
					case AppGen.FieldType.Percentage: s="System.Convert.ToDecimal("+value+")"; break ;
					case AppGen.FieldType.Boolean: s="System.Convert.ToBoolean("+value+")"; break ;
					case AppGen.FieldType.Binary: s="(byte[])"+value ; break ;
					case AppGen.FieldType.Date : s="System.Convert.ToDateTime("+value+")"; break ;
					case AppGen.FieldType.Time : s="System.Convert.ToDateTime("+value+")"; break ;
					// Unlike the write side, Duration is parsed back into a TimeSpan rather than
					// left as a string.
					case AppGen.FieldType.Duration: s="System.TimeSpan.Parse(Convert.ToString("+value+"))"; break ;
					case AppGen.FieldType.Lookup: s="System.Convert.ToInt32("+value+")" ; break ;
					case AppGen.FieldType.Enum:
                 s="("+enumtype+")System.Enum.Parse(typeof("+enumtype+"), Convert.ToString("+value+")) ;" ;
                 break ;
          default : throw new GeneratorException("Unhandled type '"+t+"' (qm3)");
        }

        return s ;
    }
	}


}
