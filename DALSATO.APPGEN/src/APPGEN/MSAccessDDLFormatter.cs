/*
 * Maps application field types to MS Access DDL column types and emits C# source text that
 * converts values between C# and the database for those columns. The Date and Time fields get
 * special handling because Access has no separate time type: Type gives both a Date column,
 * OverrideEnumType swaps the OleDb DBTimeStamp parameter type to Date for Time fields, and
 * NullValue uses DateTime.MinValue for both. GenerateName sends object names through one static
 * NameMapper. That mapper is opened on the first call that has a named application and is then
 * reused by every instance.
 */
using System;
using DALSATO.GEN;
using DALSATO.APPGEN.STD;
using DALSATO.DBX;

namespace DALSATO.APPGEN {
    /// <summary>
    /// class of ddl formatters for MS Access
    /// </summary>
    public class MSAccessDDLFormatter: DDLFormatter {
        /// <summary>
        /// creates a ddl formatter for MS Access
        /// </summary>
        /// <param name="app">application for which the formatter will format</param>
        public MSAccessDDLFormatter(DALSATO.APPGEN.STD.AppGen app)
            : base(app) {
        }
        /// <summary>
        /// Adjusts a parameter type name chosen by a driver mapping. OleDbMapping.EnumType gives
        /// "DBTimeStamp" for Time fields, but Type stores Time in a Date column, so for OleDbType
        /// on a simple Time field this returns "Date". Every other combination passes ValueEnum
        /// through unchanged.
        /// </summary>
        internal override string OverrideEnumType(AppField t, string TypeEnum, string ValueEnum) {
            if(TypeEnum=="System.Data.OleDb.OleDbType" && ValueEnum=="DBTimeStamp"
                && t is SimpleAppField && ((SimpleAppField)t).Type==AppGen.FieldType.Time) ValueEnum="Date";
            return ValueEnum;
        }
        /// <summary>
        /// gets the type for Microsoft Access
        /// </summary>
        public override string Type   (SimpleAppField t) {
            string type = "";
            switch(t.Type) {
                case (AppGen.FieldType.String)  : {
                    // The cast assumes every String field is a TextAppField; any other subclass
                    // throws InvalidCastException here.
                    TextAppField tt = (TextAppField) t;
                    // Lengths below 256 become a sized Text column and longer ones become Memo:
                    // MaximumLength 100 gives "Text(100)", 255 gives "Text(255)", and 256 gives
                    // "Memo".
                    if(tt.MaximumLength<256) 
                        type = "Text(" + tt.MaximumLength + ")";
                    else 
                        type = "Memo";
                    break;
                }
                case (AppGen.FieldType.Integer)     : type = "Integer"; break;
                case (AppGen.FieldType.Decimal)     : {
                    NumericAppField tt = (NumericAppField) t;
                    // A bare Numeric is used only when both precision and scale are zero;
                    // Precision 10 and Scale 2 give "Numeric( 10,2)", with the space kept in the
                    // output.
                    if(tt.Scale!=0 || tt.Precision!=0)
                        type = "Numeric( " + tt.Precision + "," + tt.Scale + ")";
                    else type = "Numeric";
                    break;
                }
                case (AppGen.FieldType.Float)       : type = "Double"; break;
                case (AppGen.FieldType.Currency)    : type = "Currency"; break;
                case (AppGen.FieldType.Percentage)  : type = "Numeric(12,4)"; break;
                case (AppGen.FieldType.Boolean)     : type = "YesNo"; break;
                case (AppGen.FieldType.Date)        : type = "Date"; break;
                case (AppGen.FieldType.Time)        : type = "Date"; break; // MS-ACCESS does not support Time types (therefore the app uses Date)
                case (AppGen.FieldType.Binary)      : type = "LongBinary"; break;
                case (AppGen.FieldType.Duration)    : type = "Text(30)"; break;
                case (AppGen.FieldType.Lookup)      : type = "Integer"; break;
                case (AppGen.FieldType.Enum)        : type = "Text(32)"; break;
                // Any field type without a case stops generation here instead of emitting an empty
                // column type.
                default                             : throw new GeneratorException("Unhandled type '" + t + "' (ms1)");
            }
            return type;
        }
        /// <summary>
        /// gets the null value for Microsoft Access
        /// </summary>
        public override string NullValue (AppField t) {
            // With no field there is no type to inspect, so the database null is used.
            if(t==null) return "System.DBNull.Value";
            if(t is SimpleAppField) {
                // Date and Time fields use DateTime.MinValue as their null marker rather than
                // DBNull.
                if(((SimpleAppField)t).Type==AppGen.FieldType.Date || ((SimpleAppField)t).Type==AppGen.FieldType.Time)
                    return "System.DateTime.MinValue";
            }
            return "System.DBNull.Value";
        }
        /// <summary>
        /// gets the field value conversion from c#
        /// </summary>
        /// <param name="t">type of the argument's value</param>
        /// <param name="value">expression to convert</param>
        /// <returns></returns>
        public override string ConvertCSharpToDatabase(AppGen.FieldType t, string value) {
            // Builds C# source text rather than a value; value is pasted in verbatim, so Integer
            // with "row[3]" yields "System.Convert.ToInt32(row[3])".
            string code = "";
            switch(t) {
                case (AppGen.FieldType.String)      : code="System.Convert.ToString("+value+")"; break;
                case (AppGen.FieldType.Integer)     : code="System.Convert.ToInt32("+value+")"; break;
                case (AppGen.FieldType.Decimal)     : code="System.Convert.ToDecimal("+value+")"; break;
                case (AppGen.FieldType.Float)       : code="System.Convert.ToDouble("+value+")"; break;
                case (AppGen.FieldType.Currency)    : code="System.Convert.ToDecimal("+value+")"; break;
                case (AppGen.FieldType.Percentage)  : code="System.Convert.ToDecimal("+value+")"; break;
                case (AppGen.FieldType.Boolean)     : code="System.Convert.ToBoolean("+value+")"; break;
                case (AppGen.FieldType.Date)        : code="System.Convert.ToDateTime("+value+")"; break;
                case (AppGen.FieldType.Time)        : code="System.Convert.ToDateTime("+value+")"; break;
                // A Duration is parsed and turned back into a string, so the stored text is the
                // TimeSpan's canonical form. Text that does not parse throws when the generated
                // code runs.
                case (AppGen.FieldType.Duration)    : code="System.TimeSpan.Parse(Convert.ToString("+value+")).ToString()"; break;
                case (AppGen.FieldType.Lookup)      : code="System.Convert.ToInt32("+value+")"; break;
                case (AppGen.FieldType.Enum)        : code="System.Convert.ToString("+value+")"; break;
                case (AppGen.FieldType.Binary)      : code="(byte[])"+value; break;
                default                             : throw new GeneratorException("Unhandled type '" + t + "' (ms2)");
            }  
            return code;        
        }       
        /// <summary>
        /// gets a value from the database and returns a convertible c# code
        /// </summary>
        /// <param name="t">the type of the argument</param>
        /// <param name="enumtype">the enumeration type of the argument (if enum)</param>
        /// <param name="value">the value to convert</param>
        /// <returns></returns>
        public override string ConvertDatabaseToCSharp(AppGen.FieldType t, string enumtype, string value) {
            string code = "";
            switch(t) {
                case (AppGen.FieldType.String)      : code="System.Convert.ToString("+value+")"; break;
                case (AppGen.FieldType.Integer)     : code="System.Convert.ToInt32("+value+")"; break;
                case (AppGen.FieldType.Decimal)     : code="System.Convert.ToDecimal("+value+")"; break;
                case (AppGen.FieldType.Float)       : code="System.Convert.ToDouble("+value+")"; break;
                case (AppGen.FieldType.Currency)    : code="System.Convert.ToDecimal("+value+")"; break;
                case (AppGen.FieldType.Percentage)  : code="System.Convert.ToDecimal("+value+")"; break;
                case (AppGen.FieldType.Boolean)     : code="System.Convert.ToBoolean("+value+")"; break;
                case (AppGen.FieldType.Date)        : code="System.Convert.ToDateTime("+value+")"; break;
                case (AppGen.FieldType.Time)        : code="System.Convert.ToDateTime("+value+")"; break;
                // This reverses the Duration storage: the text from the Text(30) column is parsed
                // back into a TimeSpan.
                case (AppGen.FieldType.Duration)    : code="System.TimeSpan.Parse(Convert.ToString("+value+"))"; break;
                case (AppGen.FieldType.Lookup)      : code="System.Convert.ToInt32("+value+")"; break;
                // Enums are stored by name and parsed back into enumtype. For enumtype "Color" and
                // value "r" this gives "(Color)System.Enum.Parse(typeof(Color),
                // Convert.ToString(r)) ;", including the trailing semicolon.
                case (AppGen.FieldType.Enum)        : code="("+enumtype+")System.Enum.Parse(typeof("+enumtype+"), Convert.ToString("+value+")) ;"; break;
                case (AppGen.FieldType.Binary)      : code="(byte[])"+value; break;
                default                             : throw new GeneratorException("Unhandled type '" + t + "' (ms3)");
            }  
            return code;        
        }
        /// <summary>
        /// Static, so it is shared by all formatter instances and opened at most once per process.
        /// </summary>
        private static NameMapper nm = null;

        /// <summary>
        /// generates the name of an object for ddl operations (valid object names)
        /// </summary>
        public override string GenerateName(string name) {
            // Maps the name with no namespace, so the prefix holds only the application part.
            return GenerateName(name, null);
        }

        /// <summary>
        /// generates the name of an object for ddl operations (valid object names)
        /// </summary>
        public override string GenerateName(string name, string ns) {
            // Without an application name there is no mapper key, so the name is returned
            // unmapped.
            if(application==null || application.Name==null) return name;
            if(nm==null) nm=NameMapper.Open(new MsAccessNameGenerator(), application.Name.ToUpper()+"_Access");
            // The mapping prefix combines the upper-cased application name and an optional
            // namespace: application "Shop" with ns "Orders" gives "MSACCESS:SHOP//Orders".
            string pre="MSACCESS:" + application.Name.ToUpper();
            if(ns!=null) pre += "//" + ns;
            return nm.GenerateName(name, pre, false, (ns!=null));
        }

    }
}
