using System;
using DALSATO.GEN;
using DALSATO.APPGEN.STD;

namespace DALSATO.APPGEN {
    /// <summary>
    /// Driver extension for SqlClientDriver (System.Data.SqlClient)
    /// </summary>
    public class SqlClientMapping: DriverMapping {
        /// <summary>
        /// creates a SqlClientMapping object (driver extension)
        /// </summary>
        /// <param name="app">application for which this driver will extend</param>
        public SqlClientMapping(DALSATO.APPGEN.STD.AppGen app)
            : base(app) {
        }

        /// <summary>
        /// gets the representation of "?" in the syntax (used for sql parameters)
        /// </summary>
        public override string SqlParam(string s) {
            // SqlClient binds parameters by name, so the marker in the SQL must match the name
            // from AddParam exactly. Both upper-case s, so "id" gives "@ID" in each.
            return "@"+s.ToUpper();
        }

        /// <summary>
        /// gets the representation of "@?" in the syntax (used for variables or parameters)
        /// </summary>
        public override string AddParam(string s) {
            return "@"+s.ToUpper();
        }

        /// <summary>
        /// gets the prefix for the type of the data interface (for example "Sql" for "Sql{x}")
        /// </summary>
        public override string TypePrefix { 
            get {return "Sql";} 
        }

        /// <summary>
        /// gets the fully qualified name of the namespace for the type of the data interface (System.Data.dI)
        /// </summary>
        public override string Namespace { 
            get { return "System.Data.SqlClient";}
        }

        /// <summary>
        /// gets the fully qualified type for the datatype enumeration
        /// </summary>
        public override string TypeEnum { 
            get { return "System.Data.SqlDbType"; }
        }

        /// <summary>
        /// gets the connect string for a connection
        /// </summary>
        public override string ConnectString {
            get { 
                // Connects to the local default instance and the application's database using
                // Windows authentication.
                return "Server=(local);Database=" + application.DatabaseName + ";Integrated Security=True;";                                
            }
        }


        /// <summary>
        /// gets the create database connect string for sql server
        /// </summary>
        public override string CreateConnectString {
            get { 
                // Leaves out Database so a connection can be opened before the application's
                // database exists, for example to create it.
                return "Server=(local);Integrated Security=True;";                                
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
            // Gives the SqlDbType member name for each field type. It must match a member of
            // System.Data.SqlDbType.
            string name="";
            switch(typ) {
                case(AppGen.FieldType.Boolean)      : name="Bit";break;
                case(AppGen.FieldType.Binary)       : name="Image";break;
                case(AppGen.FieldType.Currency)     : name="Money";break;
                case(AppGen.FieldType.Date)         : name="DateTime";break;
                case(AppGen.FieldType.Decimal)      : name="Decimal";break;
                // Duration, Enum and String all use VarChar here, which is non-Unicode, while the
                // ODBC and OleDb mappings use Unicode types.
                case(AppGen.FieldType.Duration)     : name="VarChar"; break;
                case(AppGen.FieldType.Enum)         : name="VarChar";break;
                case(AppGen.FieldType.Float)        : name="Float";break;
                case(AppGen.FieldType.Integer)      : name="Int";break;
                case(AppGen.FieldType.Lookup)       : name="Int";break;
                case(AppGen.FieldType.Percentage)   : name="Decimal";break;
                case(AppGen.FieldType.String)       : name="VarChar";break;
                case(AppGen.FieldType.Time)         : name="DateTime";break;
                default                             : throw new GeneratorException("Unhandled type '" + typ + "' (qs1)");
            }   
            return name;
        }
    }
}
