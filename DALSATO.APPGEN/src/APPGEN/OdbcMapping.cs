using System;
using DALSATO.GEN;
using DALSATO.APPGEN.STD;

namespace DALSATO.APPGEN {
    /// <summary>
    /// Driver extension for OdbcDriver (System.Data.Odbc)
    /// </summary>
    public class OdbcMapping: DriverMapping {
        /// <summary>
        /// creates an OdbcMapping object (driver extension)
        /// </summary>
        /// <param name="app">application for which this driver will extend</param>
        public OdbcMapping(DALSATO.APPGEN.STD.AppGen app)
            : base(app) {
        }

        /// <summary>
        /// gets the representation of "?" in the syntax (used for sql parameters)
        /// </summary>
        public override string SqlParam(string s) {
            // ODBC uses positional markers, so the name is ignored. Parameters must therefore be
            // added in the same order their markers appear in the SQL.
            return "?";
        }

        /// <summary>
        /// gets the representation of "@?" in the syntax (used for variables or parameters)
        /// </summary>
        public override string AddParam(string s) {
            // Parameter objects are still given a name, upper-cased after "@". For example "id"
            // becomes "@ID". A null s throws.
            return "@"+s.ToUpper();
        }

        /// <summary>
        /// gets the prefix for the type of the data interface (for example "Sql" for "Sql{x}")
        /// </summary>
        public override string TypePrefix { 
            get {return "Odbc";} 
        }

        /// <summary>
        /// gets the fully qualified name of the namespace for the type of the data interface (System.Data.dI)
        /// </summary>
        public override string Namespace { 
            get { return "System.Data.Odbc";}
        }

        /// <summary>
        /// gets the fully qualified type for the datatype enumeration
        /// </summary>
        public override string TypeEnum { 
            get { return "System.Data.Odbc.OdbcType"; }
        }

        /// <summary>
        /// gets the connect string for a connection
        /// </summary>
        public override string ConnectString {
            get {
                string mask;
                switch(application.DatabaseSyntax) {
                    case (AppGen.DDLFormatterType.MicrosoftSqlServer2000): {
                        // Points the MSDASQL provider at a local SQL Server database using Windows
                        // authentication.
                        mask="Provider=MSDASQL; Driver={SQL Server}; Server=(local); Database=" + application.DatabaseName + ";Integrated Security=True;";
                        break;
                    }
                    case(AppGen.DDLFormatterType.MicrosoftAccess2000): {
                        // DBQ receives VarNameCS with no file extension added. The OleDb mapping
                        // appends ".mdb" to the same value.
                        mask="Provider=MSDASQL; Driver={Microsoft Access Driver (*.mdb)}; DBQ=" + application.VarNameCS + ";";                                
                        break;
                    }
                    // Any other syntax expects an ODBC data source already registered under the
                    // application's VarNameCS.
                    default: mask="Provider=MSDASQL; DSN=" + application.VarNameCS + ";"; break;
                }   
                return mask;
            }
        }

        /// <summary>
        /// gets the default type for an enumeration type.
        /// </summary>
        public override string EnumTypeID() {
            return "Int";
        }

        /// <summary>
        /// gets the default type for an enumeration type.
        /// </summary>
        public override string EnumTypeSequence() {
            return "Int";
        }

        /// <summary>
        /// gets the default type for an enumeration type.
        /// </summary>
        public override string EnumType(AppGen.FieldType typ) {
            // Gives the OdbcType member name for each field type. It must be a valid member of the
            // type named by TypeEnum, or the generated code will not compile.
            string name="";
            switch(typ) {
                case(AppGen.FieldType.Boolean)      : name="Bit";break;
                case(AppGen.FieldType.Binary)       : name="Image";break;
                case(AppGen.FieldType.Currency)     : name="Numeric";break;
                case(AppGen.FieldType.Date)         : name="Date";break;
                case(AppGen.FieldType.Decimal)      : name="Numeric";break;
                case(AppGen.FieldType.Duration)     : name="NVarChar"; break;
                case(AppGen.FieldType.Enum)         : name="NVarChar";break;
                case(AppGen.FieldType.Float)        : name="Double";break;
                case(AppGen.FieldType.Integer)      : name="Int";break;
                case(AppGen.FieldType.Lookup)       : name="Int";break;
                case(AppGen.FieldType.Percentage)   : name="Numeric";break;
                case(AppGen.FieldType.String)       : name="NVarChar";break;
                // ODBC distinguishes Time from Date and binds Time as DateTime.
                case(AppGen.FieldType.Time)         : name="DateTime";break;
                // The tag os1 is shared with OleDbMapping, so it does not show which driver
                // failed.
                default                             : throw new GeneratorException("Unhandled type '" + typ + "' (os1)");
            }   
            return name;
        }
    }
}
