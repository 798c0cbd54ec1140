using System;
using DALSATO.GEN;
using DALSATO.APPGEN.STD;

namespace DALSATO.APPGEN {
    /// <summary>
    /// Driver extension for OleDbDriver (System.Data.OleDb)
    /// </summary>
    public class OleDbMapping: DriverMapping {
        /// <summary>
        /// creates an OleDbMapping object (driver extension)
        /// </summary>
        /// <param name="app">application for which this driver will extend</param>
        public OleDbMapping(DALSATO.APPGEN.STD.AppGen app)
            : base(app) {
        }

        /// <summary>
        /// gets the representation of "?" in the syntax (used for sql parameters)
        /// </summary>
        public override string SqlParam(string s) {
            // OleDb also binds by position, so parameters must be added in the order their "?"
            // markers appear in the SQL.
            return "?";
        }

        /// <summary>
        /// gets the representation of "@?" in the syntax (used for variables or parameters)
        /// </summary>
        public override string AddParam(string s) {
            // The name only labels the parameter object; for example "id" gives "@ID".
            return "@"+s.ToUpper();
        }

        /// <summary>
        /// gets the prefix for the type of the data interface (for example "Sql" for "Sql{x}")
        /// </summary>
        public override string TypePrefix { 
            get {return "OleDb";} 
        }

        /// <summary>
        /// gets the fully qualified name of the namespace for the type of the data interface (System.Data.dI)
        /// </summary>
        public override string Namespace { 
            get { return "System.Data.OleDb";}
        }

        /// <summary>
        /// gets the fully qualified type for the datatype enumeration
        /// </summary>
        public override string TypeEnum { 
            get { return "System.Data.OleDb.OleDbType"; }
        }

        /// <summary>
        /// gets the connect string for a connection
        /// </summary>
        public override string ConnectString {
            get {
                string mask;
                switch(application.DatabaseSyntax) {
                    case (AppGen.DDLFormatterType.MicrosoftSqlServer2000): {
                        // Connects to a local SQL Server instance through SQLOLEDB with Windows
                        // authentication.
                        mask="Provider=SQLOLEDB; Data Source=(local); Initial Catalog=" + application.DatabaseName + ";Integrated Security=SSPI;";
                        break;
                    }
                    case(AppGen.DDLFormatterType.MicrosoftAccess2000): {
                        // The Jet 4.0 provider opens a file named after VarNameCS with ".mdb"
                        // appended. The path is relative, so it resolves against the working
                        // directory of the generated program.
                        mask="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + application.VarNameCS + ".mdb;";                                
                        break;
                    }
                    // Placeholder provider text for syntaxes that are not covered; the connection
                    // string has to be edited before use.
                    default: mask="Provider=ProviderName;Data Source=" + application.VarNameCS + ";"; break;
                }   
                return mask;
            }
        }

        /// <summary>
        /// gets the default type for an enumeration type.
        /// </summary>
        public override string EnumTypeID() {
            return "Integer";
        }

        /// <summary>
        /// gets the default type for an enumeration type.
        /// </summary>
        public override string EnumTypeSequence() {
            return "Integer";
        }

        /// <summary>
        /// gets the default type for an enumeration type.
        /// </summary>
        public override string EnumType(AppGen.FieldType typ) {
            // Gives the OleDbType member name for each field type. It must exist in the enum named
            // by TypeEnum.
            string name="";
            switch(typ) {
                case(AppGen.FieldType.Boolean)      : name="Boolean";break;
                case(AppGen.FieldType.Binary)       : name="Binary";break;
                case(AppGen.FieldType.Currency)     : name="Currency";break;
                case(AppGen.FieldType.Date)         : name="DBDate";break;
                case(AppGen.FieldType.Decimal)      : name="Decimal";break;
                case(AppGen.FieldType.Duration)     : name="VarWChar"; break;
                case(AppGen.FieldType.Enum)         : name="VarWChar";break;
                case(AppGen.FieldType.Float)        : name="Double";break;
                case(AppGen.FieldType.Integer)      : name="Integer";break;
                case(AppGen.FieldType.Lookup)       : name="Integer";break;
                case(AppGen.FieldType.Percentage)   : name="Decimal";break;
                case(AppGen.FieldType.String)       : name="VarWChar";break;
                // Binds Time as DBTimeStamp. For Access, MSAccessDDLFormatter.OverrideEnumType
                // changes this to Date so it matches the column type.
                case(AppGen.FieldType.Time)         : name="DBTimeStamp";break;
                // The same tag, os1, is used by OdbcMapping.
                default                             : throw new GeneratorException("Unhandled type '" + typ + "' (os1)");
            }   
            return name;
        }
    }
}
