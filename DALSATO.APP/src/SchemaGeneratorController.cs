/*
 * Drives schema generation settings by pairing a SchemaGeneratorUI form with a helper controller
 * for the chosen database type. Command-line parsing reads the engine option into
 * config.SchemaGeneratorConfig, lets the base class parse, then loads the matching helper and
 * hands it the same arguments. The config, form-setup and form-teardown calls each go to the base
 * class, the form and any loaded helper in a fixed order. Two static methods convert between
 * DatabaseType values and text.
 */
using System;
using System.Windows.Forms;

using DALSATO.GEN;
using DALSATO.APP;


namespace DALSATO.APP
{
   public class SchemaGeneratorController : GeneratorController
   {
      private SchemaGeneratorUI myForm;

      /// <summary>
      /// Stays null until LoadHelper matches a database type, so every helper call checks for null
      /// first.
      /// </summary>
      private DatabaseHelperController helper = null;

      public SchemaGeneratorController(GeneratorConfig cfg) : base(cfg)
      {
         // The config section is created before the form so that later reads of
         // config.SchemaGeneratorConfig find an object.
         if(cfg.SchemaGeneratorConfig == null)
         {
            cfg.SchemaGeneratorConfig = new SchemaGeneratorConfig();
         }
         myForm = new SchemaGeneratorUI(this);
      }

      public override void ParseCommandLine(string[] args)
      {
         for(int i=0; i<args.Length; i++)
         {
            if(args[i][0] == '-')
            {
               // searching Database Type value
               if(args[i].Substring(1).ToLower() == "engine" && i < args.Length-1)
               {
                  config.SchemaGeneratorConfig.DatabaseType = ConvertToDatabaseType(args[i+1].Trim());
                  i++;
               }
            }
         }

         // manage base class configuration
         base.ParseCommandLine(args);

         // force to load database helper 
         LoadHelper(config.SchemaGeneratorConfig.DatabaseType);

         // Send command line to helper
         if(helper != null)
            helper.ParseCommandLine(args);
      }

      internal void LoadHelper(DatabaseType h)
      {
         // For None, or any unlisted value, no case matches and helper keeps whatever it held
         // before.
         switch(h)
         {
         case DatabaseType.SqlServer :
            helper = new SqlServerHelperController(this);
            break;

         case DatabaseType.Xml :
            helper = new XmlHelperController(this);
            break;

         case DatabaseType.OleDb :
            helper = new OleDbHelperController(this);
            break;

         }
      }

      internal static DatabaseType ConvertToDatabaseType(string s)
      {
         // Matching is case-insensitive and accepts spaced and unspaced forms, so "SQL Server"
         // becomes "sql server" and maps to SqlServer.
         switch(s.ToLower())
         {
            case "sqlserver" :
            case "sql server" :
               return DatabaseType.SqlServer;
            case "oledb" :
            case "ole db" :
               return DatabaseType.OleDb;
            case "xml" :
               return DatabaseType.Xml;
         }

         // default value
         return DatabaseType.None;
      }

      internal static string ConvertToString(DatabaseType type)
      {
         // Each string returned here maps back to the same value in ConvertToDatabaseType, for
         // example "Ole DB" lowercases to "ole db" and gives OleDb.
         switch(type)
         {
         case DatabaseType.SqlServer :
            return "Sql Server";

         case DatabaseType.OleDb :
            return "Ole DB";

         case DatabaseType.Xml :
            return "XML";

         case DatabaseType.None :
            return "none";

         default :
            throw new GeneratorException("Unknown database type: '" + type + "'");
         }
      }

      public override void SetConfigFields()
      {
         base.SetConfigFields();
         myForm.SetConfigFields(config.SchemaGeneratorConfig);

         if(helper != null)
            helper.SetConfigFields();
      }

      public override void GetConfigFields()
      {
         base.GetConfigFields();
         myForm.GetConfigFields(config.SchemaGeneratorConfig);

         // manage helper
         if(helper != null)
            helper.GetConfigFields();
      }

      public override void RemoveForm(LayoutPanel leftpanel)
      {
         // Teardown runs in the reverse order of InitialiseForm: helper, then form, then base.
         if(helper != null)
            helper.RemoveForm(leftpanel);

         myForm.RemoveForm(leftpanel);

         base.RemoveForm(leftpanel);
      }

      public override void InitialiseForm(LayoutPanel leftpanel)
      {
         base.InitialiseForm(leftpanel);

         myForm.InitialiseForm(leftpanel);

         // manage helper
         if(helper != null)
            helper.InitialiseForm(leftpanel);
      }

   }
}
