/*
 * Writes a plain-text report about a schema XML document through the IGenerator it is given, as
 * four numbered examples. GenerateSource walks the DalsatoSchema/Table elements twice: once
 * listing every column of each table, and once listing only the primary-key columns. Between those
 * two walks it writes the root's SOURCE value and a template variable. The remaining overrides
 * give the SchemaGenerator base its template definition, variables, assembly and license, and
 * reject every clip request. Text comes out strictly in call order, so moving a write call moves
 * that text in the report.
 */
using System;
using System.Xml.XPath;
using System.Reflection;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using DALSATO.GEN;
namespace DALSATO.USER {
    /// <summary>
    /// Subclass of SchemaGenerator that overrides its hooks; only GenerateSource produces report
    /// text, and the other overrides just return or set template data.
    /// </summary>
    internal class Ac0602198_6b47_477e_9a12_235670548a98 : SchemaGenerator  {
        #region Generated methods

        /**
         * GENERATED CODE, DO NOT MODIFY
         * Main entry point
         */
        protected override void GenerateSource(IGenerator _igen){
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"This template demonstrates reading from a schema and");
            _igen.GenWriteLine(@"accessing the table and column definitions.");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"To see the format of the Schema definition XML document - run the");
            _igen.GenWriteLine(@"generator and using either SQLServer or OLEDB choose the");
            _igen.GenWriteLine(@"'Save Schema as XML' option to save the schema definition. View the");
            _igen.GenWriteLine(@"saved schema definition output file (*.asd).");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"======================================================================");
            _igen.GenWriteLine(@"Example 8-1:");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"Output the tables and the columns within each table");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"--");
            // LineNumber is assigned before each template-driven step and is never read in this
            // class; the same value is set again around a loop's set-up and body.
            _igen.LineNumber = 24;
            // Only Table elements directly under the DalsatoSchema root are visited, in document
            // order. If there are none, the section is just the two "--" lines.
            XPathNodeIterator _iter_TableNode = doc.Select("DalsatoSchema/Table");
            _igen.LineNumber = 24;
            while(_iter_TableNode.MoveNext()){
                _igen.LineNumber = 24;
                // Each table is wrapped in a DalsatoXPathNavigator so that its child values can be
                // read with paths relative to that table.
                var TableNode = new DalsatoXPathNavigator(_iter_TableNode);
                _igen.LineNumber = 25;
                _igen.GenWrite(@"");
                // The two GenWrite calls build one line, and the GenWriteLine("") that follows
                // ends it; the empty writes add no text.
                _igen.GenWrite(TableNode.Value("TABLE_NAME").ToString());
                _igen.GenWriteLine(@"");
                _igen.LineNumber = 26;
                // "Columns" is relative to the current table, so only that table's Columns
                // children are visited. For a table Orders with columns Id and Date, this section
                // prints "Orders", "  Id", "  Date", then the two-space line.
                XPathNodeIterator _iter_ColumnNode = TableNode.Select("Columns");
                _igen.LineNumber = 26;
                while(_iter_ColumnNode.MoveNext()){
                    _igen.LineNumber = 26;
                    var ColumnNode = new DalsatoXPathNavigator(_iter_ColumnNode);
                    _igen.LineNumber = 27;
                    _igen.GenWrite(@"  ");
                    _igen.GenWrite(ColumnNode.Value("COLUMN_NAME").ToString());
                    _igen.GenWriteLine(@"");
                    _igen.LineNumber = 28;
                }
                _igen.LineNumber = 29;
                // The two-space line closes each table's block, including tables that have no
                // Columns children.
                _igen.GenWriteLine(@"  ");
                _igen.LineNumber = 30;
            }
            _igen.LineNumber = 31;
            _igen.GenWriteLine(@"--");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"======================================================================");
            _igen.GenWriteLine(@"Example 8-2:");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"Output the details of the parameters used to retrieve this this schema");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"--");
            _igen.GenWrite(@"");
            // Unlike the table-relative paths in the loops, this is an absolute path from the
            // document root, and it is read only once.
            _igen.GenWrite(doc.Value("DalsatoSchema/SOURCE").ToString());
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"--");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"======================================================================");
            _igen.GenWriteLine(@"Example 8-3:");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"Output the database type (a template variable)");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"--");
            _igen.GenWrite(@"This is file was generated using '");
            _igen.GenWrite(@"");
            // This value comes from the generator at run time; none of the names set in
            // SetTemplateInfo is SCHEMA_DATABASETYPE.
            _igen.GenWrite(_igen.GetTemplateVariable("SCHEMA_DATABASETYPE"));
            _igen.GenWriteLine(@"' schema");
            _igen.GenWriteLine(@"--");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"======================================================================");
            _igen.GenWriteLine(@"Example 8-4:");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"Output the primary keys for each table");
            _igen.GenWriteLine(@"");
            _igen.GenWriteLine(@"--");
            _igen.LineNumber = 57;
            // A new iterator is needed because the first one is used up once its loop ends;
            // MoveNext does not restart an XPathNodeIterator.
            XPathNodeIterator _iter_KeyTableNode = doc.Select("DalsatoSchema/Table");
            _igen.LineNumber = 57;
            while(_iter_KeyTableNode.MoveNext()){
                _igen.LineNumber = 57;
                var TableNode = new DalsatoXPathNavigator(_iter_KeyTableNode);
                _igen.LineNumber = 58;
                _igen.GenWrite(@"");
                _igen.GenWrite(TableNode.Value("TABLE_NAME").ToString());
                _igen.GenWriteLine(@"");
                _igen.LineNumber = 59;
                // The predicate matches only when the PRIMARY_KEY child's string value is exactly
                // "true", so "True" or "1" would be skipped. A table with no matching columns
                // still prints its name followed by the two-space line.
                XPathNodeIterator _iter_ColumnNode = TableNode.Select("Columns[PRIMARY_KEY=\"true\"]");
                _igen.LineNumber = 59;
                while(_iter_ColumnNode.MoveNext()){
                    _igen.LineNumber = 59;
                    var ColumnNode = new DalsatoXPathNavigator(_iter_ColumnNode);
                    _igen.LineNumber = 60;
                    _igen.GenWrite(@"  ");
                    _igen.GenWrite(ColumnNode.Value("COLUMN_NAME").ToString());
                    _igen.GenWriteLine(@"");
                    _igen.LineNumber = 61;
                }
                _igen.LineNumber = 62;
                _igen.GenWriteLine(@"  ");
                _igen.LineNumber = 63;
            }
            _igen.LineNumber = 64;
            _igen.GenWriteLine(@"--");
            _igen.GenWriteLine(@"");
        }

        /* GENERATED CODE, DO NOT MODIFY
         * Returns the data defining the template
         */
        protected override TemplateDefinition LoadTemplateDefinition(){
                        // The definition is looked up in the assembly that holds this code, which
                        // GetTemplateAssembly also returns.
                        return TemplateAssembly.GetTemplateDefinition(Assembly.GetExecutingAssembly());
        }

        /* GENERATED CODE, DO NOT MODIFY
         * Initialise template vars
         */
        protected override void SetTemplateInfo(){
                        // These name/value pairs are stored on the base class as plain strings;
                        // every value except TemplateVersion is a literal.
                        SetTemplateVariable("Type", "SCHEMA");
                        SetTemplateVariable("CompilerVersion", "0.9.6.0");
                        SetTemplateVariable("LicenseDescription", "RenveLix - Standard Edition (BETA)");
                        SetTemplateVariable("Description", "Examples of usinga database schema to generate output text");
                        SetTemplateVariable("TemplateFile", "SchemaInput.ats");
                        SetTemplateVariable("TemplateTime", "30/06/2004 1:27:04 PM");
                        SetTemplateVariable("Name", "08 - Schema Input");
                        SetTemplateVariable("LicenseExpiry", "20/08/2004");
                        SetTemplateVariable("UID", "c0602198-6b47-477e-9a12-235670548a98");
                        SetTemplateVariable("TemplateVersion", Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
        }

        /* GENERATED CODE, DO NOT MODIFY
         * Returns the assembly for this template
         */
        protected override Assembly GetTemplateAssembly(){
                        // GetExecutingAssembly returns the assembly that contains this method, so
                        // it matches the assembly used by LoadTemplateDefinition.
                        return Assembly.GetExecutingAssembly();
        }

        /* GENERATED CODE, DO NOT MODIFY
         * Returns the license for this template
         */
        protected override License GetTemplateLicense(){
                        string xmlLicense = "PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+IWl0JQwpNI8iPME3iOmzykw6p5G5Ktr1qHV9Sr06l1zojvFhr9DdFuSkXWEkAA5PQ7DqTW1oCkG1pXmgyir4k2c1Ggv3tRO6No81k7jsnvZxb6JaOdUoZKHgRF7LI6AxGX8tRKgyc9CabeRdJk0VVjBhLAZ1eMI+LUhMQawIO8SIKYXOSEWNR2KRL6KFXEMPDVrXWtoyDLxlCI1ZRhIuUBAmx0F4E2M+HYukqjiaIZQmavEef2EsfkKuMWV8NR6gVGUdVGUswBPxk998M0Lqn5M7O6V+QMsgPVpNOKFjgzwnaKojjf5AC4TeiVHrLQH0OCsdfELsNL3aL8GqnxXmjkPlUZQjhGewqxPyQaFXERu4Q3Eli6TflNP8aQ4sMr9HQSW5JJbmVY2iPSKNb2QkJeXuFH70bvHElDS8tkgqwRSvl453D6npH2Guh9VkGZIxjz6XCkVnTKKwjbUpb56+JC17TkTiMYjmAnOpc0pssm0QXkBgEOX8vArnjIVqlUJ+IqHoQI9oRW3hUUugYEcuqGC3ACT6OF1TLsEeWSzrg7ChQKhtUP08VoQrOMWwJoIxDRh4Ryk6JpB1R3buz9AgRDqqJV2WLaQdFASikkmdrA38qMEnvuK+UBXwGQKmRLpgN8FbrFWnYdOnVnLvDN7NTxKgOYAprvhruL86aMKyvsFOvXUjfGXkLXU+aVN8YBvsR9WspVItJiBfVsObWYNjZHQiCyocIX7BJoKuQALdprkqlG12uOZcqqC+LKCeONJiXRgcU8MhaRTdRvAxOlTuFx2AVvReWIOiedgbhP60oWLhbdIZkMScqMVaYND+rYJ5CNkrE7WtoPNuJeDcJbXcHtQrBNEbYzptWB3IWaDmFQkxkN0nOTVERtIspSPFhpE5PPLuBTbLFaoCh8dDftrWZJuvlEHPPgOxPL95GGbKCvf4Y3KVBuOoKPC4IYbeJ0S1Em0AGH4IyVUludTjIq==";
                        // The embedded string is handed to LicenseManager.GetEmbeddedLicense
                        // unchanged; this method does not parse or check it.
                        return LicenseManager.GetEmbeddedLicense(xmlLicense);
        }

        /* GENERATED CODE, DO NOT MODIFY
         * Fallback method - invoked if an undefined clip is requested
         */
        protected override void GenerateClip(IGenerator _igen, string name, object[] args){
                // This override handles no clip names, so every clip request throws a
                // GeneratorException that includes the requested name, and args is ignored.
                throw new GeneratorException("Unknown clip '" + name + "'");
        }


        #endregion
    }
}
