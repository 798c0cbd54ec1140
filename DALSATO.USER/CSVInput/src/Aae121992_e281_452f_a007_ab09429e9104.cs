/*
 * Writes a text report that walks through a set of examples over a CSV file held in doc, an
 * XPath-queryable tree whose root DalsatoList holds Line elements, FieldName elements and the
 * InputFile and HeaderRow settings. GenerateSource sends every piece of output through _igen in
 * the order the code runs, so the report's section order is the code's statement order. Each
 * section opens its own XPath selection, so no state passes between sections except doc, which is
 * only read, and _igen.LineNumber, which each step overwrites. The other overrides supply this
 * class's own assembly, fixed template variables and an embedded license, and reject any clip
 * request.
 */
namespace DALSATO.USER {
    using System;
    using System.Xml.XPath;
    using DALSATO.GEN;
    using Microsoft.CSharp;
    using System.Reflection;

    /// <summary>
    /// Template class: GenerateSource writes the sample report from the CSV input, where the CSV
    /// has already been turned into an DalsatoList document held in doc. Each Example block is
    /// independent, so blocks can be reordered or removed without affecting the others.
    /// </summary>
    internal class Aae121992_e281_452f_a007_ab09429e9104 : DALSATO.GEN.ListGenerator {
        /// <summary>
        /// Builds the whole report in one pass. Between the fixed heading text, each section either
        /// reads single values from doc or loops over a node selection. Before each step it sets
        /// _igen.LineNumber to a fixed number, and inside loops that number is set again on every
        /// pass. The number in force during a write is therefore the one set just before it,
        /// whatever the earlier iterations set. The numbers are fixed values and do not track the
        /// lines of this class.
        /// </summary>
        protected override void GenerateSource(IGenerator _igen) {
            _igen.GenWriteLine("");
            _igen.GenWriteLine("The sample is a CSV file. The file can have an optional first row which");
            _igen.GenWriteLine("defines the field names. ");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Rows can have a variable number of fields, however, if field names are");
            _igen.GenWriteLine("defined in the first row then each row cannot have more fields than there are");
            _igen.GenWriteLine("field names defined.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("The 'LineNumber' value of each line is the original source line ");
            _igen.GenWriteLine("in the text file (including blank lines).");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-1:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Read each line from the input file and output the value of the first field.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            // The assignment here and the one just inside the block set the same value. The block
            // braces only scope the iterator and navigator names, so each section can reuse the
            // same pattern without clashing names.
            _igen.LineNumber = 26;
            {
                _igen.LineNumber = 26;
                // The selection is evaluated once, before the loop, against doc's current
                // position, so the path is relative to the document root. An input with no Line
                // elements gives an empty iterator, and the section then writes only its heading
                // and closing "--".
                XPathNodeIterator _iterc2 = doc.Select("DalsatoList/Line");
                _igen.LineNumber = 26;
                // XPathNodeIterator starts before its first node, so MoveNext must run before the
                // current node is read. It returns false once the selection is used up, which ends
                // the loop.
                while (_iterc2.MoveNext()) {
                    // -- construct an anonymous node iterator for the next element in selection c2
                    _igen.LineNumber = 26;
                    // A fresh navigator is built from the iterator on each pass so that c2 refers
                    // to the current Line. Value and Select calls on c2 are then evaluated
                    // relative to that Line, not to the document root.
                    DalsatoXPathNavigator c2 = new DalsatoXPathNavigator(_iterc2);
                    _igen.LineNumber = 27;
                    _igen.GenWrite("\tLINE: ");
                    _igen.GenWrite("");
                    // Each line is written as a tab, the LineNumber value, and then the first
                    // field in quotes. For example, a Line whose LineNumber is 3 and whose first
                    // child holds abc produces a tab followed by LINE: 3  FIELD 1: "abc".
                    _igen.GenWrite(c2.Value("LineNumber").ToString());
                    _igen.GenWrite("  FIELD 1: \"");
                    _igen.GenWrite("");
                    // The XPath "*[1]" selects the first child element of the current Line in
                    // document order. It picks the first field by position, not by name, so it
                    // works whether or not a header row supplied names.
                    _igen.GenWrite(c2.Value("*[1]").ToString());
                    _igen.GenWriteLine("\"");
                    _igen.LineNumber = 28;
                }
            }
            _igen.LineNumber = 29;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-2:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Read each line from the input file and output each field and the field");
            _igen.GenWriteLine("name associated with the field. If there is no field name defined in");
            _igen.GenWriteLine("the header row of the CSV file then an automatically generated field");
            _igen.GenWriteLine("name will be used.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("The 'Name' property of the XML navigator gives the element's local name");
            _igen.GenWriteLine("from the XML document.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 43;
            {
                _igen.LineNumber = 43;
                // This section uses the same selection as the first example but a separate
                // iterator. The earlier iterator is already exhausted and cannot be rewound, so
                // reusing it would produce nothing.
                XPathNodeIterator _iterc3 = doc.Select("DalsatoList/Line");
                _igen.LineNumber = 43;
                while (_iterc3.MoveNext()) {
                    // -- construct an anonymous node iterator for the next element in selection c3
                    _igen.LineNumber = 43;
                    DalsatoXPathNavigator c3 = new DalsatoXPathNavigator(_iterc3);
                    _igen.LineNumber = 44;
                    _igen.GenWrite("LINE: ");
                    _igen.GenWrite("");
                    _igen.GenWrite(c3.Value("LineNumber").ToString());
                    _igen.GenWriteLine("");
                    {
                        _igen.LineNumber = 45;
                        // The nested selection "*" is relative to the current Line c3 and returns
                        // every child element of that line in document order. Rows with fewer
                        // fields simply give fewer passes, so rows of variable length need no
                        // special handling.
                        XPathNodeIterator _iterc4 = c3.Select("*");
                        _igen.LineNumber = 45;
                        while (_iterc4.MoveNext()) {
                            // -- construct an anonymous node iterator for the next element in selection c4
                            _igen.LineNumber = 45;
                            DalsatoXPathNavigator c4 = new DalsatoXPathNavigator(_iterc4);
                            _igen.LineNumber = 46;
                            _igen.GenWrite("  FIELD ");
                            _igen.GenWrite("");
                            // Name is the element's local name in the tree, which is the name the
                            // field carries there. It is not necessarily the text that appeared in
                            // the CSV header, which is what the FieldName examples read
                            // separately.
                            _igen.GenWrite(c4.Name);
                            _igen.GenWrite(" = \"");
                            _igen.GenWrite("");
                            _igen.GenWrite(c4.ToString());
                            _igen.GenWriteLine("\"");
                            _igen.LineNumber = 47;
                        }
                    }
                    _igen.LineNumber = 48;
                }
            }
            _igen.LineNumber = 49;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-3:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Displays input parameters used to produce this output file.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWrite("Input file   : ");
            _igen.GenWrite("");
            // Unlike the loops, these two reads take a single value by path from the root, so each
            // writes one line whatever the number of rows. The writes are not guarded, so whatever
            // Value returns for an absent element is written as is.
            _igen.GenWrite(doc.Value("DalsatoList/InputFile").ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("Header rows? : ");
            _igen.GenWrite("");
            _igen.GenWrite(doc.Value("DalsatoList/HeaderRow").ToString());
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-4:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Display all the field names defined in the input file. Only display");
            _igen.GenWriteLine("if the 'HeaderRows' option was selected. Display the original field");
            _igen.GenWriteLine("name (before conversion to a legal XML entity name).");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 69;
            // HeaderRow is read as a boolean on each use rather than once and stored. The three
            // header-dependent sections each decide for themselves, which keeps them independent
            // of one another and of their order.
            if (doc.BooleanValue("DalsatoList/HeaderRow")) {
                _igen.LineNumber = 70;
                {
                    _igen.LineNumber = 70;
                    // FieldName elements are children of DalsatoList, next to the Line elements
                    // and not inside them. The loop therefore runs once per header name, not once
                    // per row.
                    XPathNodeIterator _iterc5 = doc.Select("DalsatoList/FieldName");
                    _igen.LineNumber = 70;
                    while (_iterc5.MoveNext()) {
                        // -- construct an anonymous node iterator for the next element in selection c5
                        _igen.LineNumber = 70;
                        DalsatoXPathNavigator c5 = new DalsatoXPathNavigator(_iterc5);
                        _igen.LineNumber = 71;
                        _igen.GenWrite("  Field ");
                        _igen.GenWrite("");
                        // The Index of the field name is written as its position. Whether that
                        // position starts at zero or one is decided by DalsatoXPathNavigator.
                        _igen.GenWrite(c5.Index.ToString());
                        _igen.GenWrite(": ");
                        _igen.GenWrite("");
                        // The element's own text is written first, followed in parentheses by the
                        // result of Value("Name") on the same node. These are two separate reads
                        // of the FieldName element, shown side by side.
                        _igen.GenWrite(c5.ToString());
                        _igen.GenWrite("  (");
                        _igen.GenWrite("");
                        _igen.GenWrite(c5.Value("Name").ToString());
                        _igen.GenWriteLine(")");
                        _igen.LineNumber = 72;
                    }
                }
                _igen.LineNumber = 73;
            }
            else {
                _igen.LineNumber = 74;
                // When HeaderRow is false, the loop is skipped entirely and this marker line
                // stands in for the list. The closing "--" after the if/else is written on both
                // paths.
                _igen.GenWriteLine("** Header rows not enabled **");
                _igen.LineNumber = 75;
            }
            _igen.LineNumber = 76;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-5:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Read each line from the input file and output the value of the fields with ");
            _igen.GenWriteLine("the field name of LastName and FirstName. Insert a message in the output file");
            _igen.GenWriteLine("if header rows are not enabled.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 86;
            // This section looks up fields by fixed element names, so the names are looked up only
            // when the header row is on. Without a header there is nothing to match those names
            // against, and the section prints the marker line instead of the row values.
            if (doc.BooleanValue("DalsatoList/HeaderRow")) {
                _igen.LineNumber = 87;
                {
                    _igen.LineNumber = 87;
                    XPathNodeIterator _iterc6 = doc.Select("DalsatoList/Line");
                    _igen.LineNumber = 87;
                    while (_iterc6.MoveNext()) {
                        // -- construct an anonymous node iterator for the next element in selection c6
                        _igen.LineNumber = 87;
                        DalsatoXPathNavigator c6 = new DalsatoXPathNavigator(_iterc6);
                        _igen.LineNumber = 88;
                        _igen.GenWrite("LINE: ");
                        _igen.GenWrite("");
                        _igen.GenWrite(c6.Value("LineNumber").ToString());
                        _igen.GenWriteLine("");
                        _igen.GenWrite("  LastName = \"");
                        _igen.GenWrite("");
                        // Each field is read by path relative to the current Line. A row is still
                        // written even if it has no LastName or FirstName child, and what appears
                        // in the quotes then depends on what Value returns for an empty selection.
                        _igen.GenWrite(c6.Value("LastName").ToString());
                        _igen.GenWriteLine("\"");
                        _igen.GenWrite("  FirstName = \"");
                        _igen.GenWrite("");
                        _igen.GenWrite(c6.Value("FirstName").ToString());
                        _igen.GenWriteLine("\"");
                        _igen.LineNumber = 91;
                    }
                }
                _igen.LineNumber = 92;
            }
            else {
                _igen.LineNumber = 93;
                _igen.GenWriteLine("** Header rows not enabled **");
                _igen.LineNumber = 94;
            }
            _igen.LineNumber = 95;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-6:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Re-create the original file.  The 'if' statement is optional and used for");
            _igen.GenWriteLine("formatting only because there are no FieldNames if the HeaderRow");
            _igen.GenWriteLine("option is not selected.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 105;
            // The header line is written only when HeaderRow is true. The Line loop after this if
            // runs in both cases, so with no header the output is just the data rows.
            if (doc.BooleanValue("DalsatoList/HeaderRow")) {
                _igen.LineNumber = 106;
                {
                    _igen.LineNumber = 106;
                    XPathNodeIterator _iterc7 = doc.Select("DalsatoList/FieldName");
                    _igen.LineNumber = 106;
                    while (_iterc7.MoveNext()) {
                        // -- construct an anonymous node iterator for the next element in selection c7
                        _igen.LineNumber = 106;
                        DalsatoXPathNavigator c7 = new DalsatoXPathNavigator(_iterc7);
                        _igen.LineNumber = 106;
                        _igen.GenWrite("\"");
                        _igen.GenWrite("");
                        // Each header name is written between double quotes, followed by the text
                        // that HasNextText returns for the separator ",". The same pattern is used
                        // for each field in the data rows below, so the header and the rows share
                        // one layout.
                        _igen.GenWrite(c7.Value("Name").ToString());
                        _igen.GenWrite("\"");
                        _igen.GenWrite("");
                        _igen.GenWrite(c7.HasNextText(",").ToString());
                        _igen.GenWrite("");
                        _igen.LineNumber = 106;
                    }
                    _igen.LineNumber = 106;
                    // This ends the header line after the last name. It sits after the loop, so
                    // exactly one line break is written however many names there are.
                    _igen.GenWriteLine("");
                    _igen.LineNumber = 107;
                }
            }
            _igen.LineNumber = 108;
            {
                _igen.LineNumber = 108;
                XPathNodeIterator _iterc8 = doc.Select("DalsatoList/Line");
                _igen.LineNumber = 108;
                while (_iterc8.MoveNext()) {
                    // -- construct an anonymous node iterator for the next element in selection c8
                    _igen.LineNumber = 108;
                    DalsatoXPathNavigator c8 = new DalsatoXPathNavigator(_iterc8);
                    _igen.LineNumber = 109;
                    {
                        _igen.LineNumber = 109;
                        // The inner loop writes the fields of one Line in document order and then
                        // ends the line with a single line break. Each input row with at least one
                        // field therefore becomes one output line, while a Line with no child
                        // elements still produces an empty line.
                        XPathNodeIterator _iterc9 = c8.Select("*");
                        _igen.LineNumber = 109;
                        while (_iterc9.MoveNext()) {
                            // -- construct an anonymous node iterator for the next element in selection c9
                            _igen.LineNumber = 109;
                            DalsatoXPathNavigator c9 = new DalsatoXPathNavigator(_iterc9);
                            _igen.LineNumber = 109;
                            _igen.GenWrite("\"");
                            _igen.GenWrite("");
                            // The field text is placed between double quotes exactly as read. The
                            // output row keeps the field order of the tree but not any blank lines
                            // the source file had.
                            _igen.GenWrite(c9.ToString());
                            _igen.GenWrite("\"");
                            _igen.GenWrite("");
                            _igen.GenWrite(c9.HasNextText(",").ToString());
                            _igen.GenWrite("");
                            _igen.LineNumber = 109;
                        }
                        _igen.LineNumber = 109;
                        _igen.GenWriteLine("");
                        _igen.LineNumber = 110;
                    }
                }
            }
            _igen.LineNumber = 111;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-7:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("This example demonstrates the use of the support functions");
            _igen.GenWriteLine("for formatting and converting text strings.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("The first example demonstrates the FMT() function (which is ");
            _igen.GenWriteLine("identical to System.String.Format()");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            // Three "*" values are written side by side, each right-aligned in an 8-character
            // field. In composite format syntax, {0,8} pads on the left, so each value becomes
            // seven spaces and a star, and the row is 24 characters wide.
            _igen.GenWriteLine("8 character wide columns");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,8}","*").ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,8}","*").ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,8}","*").ToString());
            _igen.GenWriteLine("");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Format numbers");
            _igen.GenWrite("");
            // The number after the comma is a minimum width, not a limit, so a value longer than 8
            // characters is written whole. With 1234, G gives "1234" padded by four spaces and F
            // gives "1234.00" padded by one. E gives a mantissa with an exponent, which is longer
            // than 8. The C and P forms depend on the current culture, and P also multiplies the
            // value by 100.
            _igen.GenWrite(FMT("{0,8:C}",1234).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,8:P}",1234).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,8:G}",1234).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,8:F}",1234).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,8:E}",1234).ToString());
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("There are also support functions for converting strings into proper");
            _igen.GenWriteLine("XML names and values (including escaping special characters and");
            _igen.GenWriteLine("removing illegal characters).");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("XEN		convert to an entity name");
            _igen.GenWriteLine("XEV		convert to an entity value");
            _igen.GenWriteLine("XAN		convert to an attribute name");
            _igen.GenWriteLine("XAV		convert to an attribute value");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWrite("Original text ");
            _igen.GenWrite("");
            // The column headings use the same 16-character right alignment as the value rows
            // below, so each converted string lines up under its heading. The left column is a
            // fixed literal padded by hand with spaces to 14 characters.
            _igen.GenWrite(FMT("{0,16}","Entity name").ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}","Entity value").ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}","Attribute name").ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}","Attribute value").ToString());
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--------------------------------------------------------------------------------------");
            _igen.GenWrite("abc           ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("abc")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("abc")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("abc")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("abc")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("O'Neil        ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("O'Neil")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("O'Neil")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("O'Neil")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("O'Neil")).ToString());
            _igen.GenWriteLine("");
            // The heading literal and the test string differ. The C# literal here writes a
            // backslash before the quote, while the XEN, XEV, XAN and XAV calls receive the string
            // with a plain double quote and no backslash.
            _igen.GenWrite("thi\\\"s        ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("thi\"s")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("thi\"s")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("thi\"s")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("thi\"s")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("a>b           ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("a>b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("a>b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("a>b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("a>b")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("a<b           ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("a<b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("a<b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("a<b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("a<b")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("a/b           ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("a/b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("a/b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("a/b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("a/b")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("a&b           ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("a&b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("a&b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("a&b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("a&b")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("a.b           ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("a.b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("a.b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("a.b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("a.b")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWrite("a_b           ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN("a_b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV("a_b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN("a_b")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV("a_b")).ToString());
            _igen.GenWriteLine("");
            // This row tests a string that starts with a dot, next to rows where the dot and the
            // underscore sit in the middle. That lets the output show how each conversion treats
            // the position of a character as well as the character itself.
            _igen.GenWrite(".abc          ");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEN(".abc")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XEV(".abc")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAN(".abc")).ToString());
            _igen.GenWrite("");
            _igen.GenWrite("");
            _igen.GenWrite(FMT("{0,16}",XAV(".abc")).ToString());
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-8:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Create an XML document from the CSV file.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            // The root tags Sample7A are written as plain text before and after the loop. The
            // output therefore has exactly one root element even when there are no Line elements.
            _igen.GenWriteLine("<Sample7A>");
            _igen.LineNumber = 165;
            {
                _igen.LineNumber = 165;
                XPathNodeIterator _iterc10 = doc.Select("DalsatoList/Line");
                _igen.LineNumber = 165;
                while (_iterc10.MoveNext()) {
                    // -- construct an anonymous node iterator for the next element in selection c10
                    _igen.LineNumber = 165;
                    DalsatoXPathNavigator c10 = new DalsatoXPathNavigator(_iterc10);
                    _igen.LineNumber = 166;
                    _igen.GenWriteLine("  <Line>");
                    _igen.LineNumber = 167;
                    {
                        _igen.LineNumber = 167;
                        XPathNodeIterator _iterc11 = c10.Select("*");
                        _igen.LineNumber = 167;
                        while (_iterc11.MoveNext()) {
                            // -- construct an anonymous node iterator for the next element in selection c11
                            _igen.LineNumber = 167;
                            DalsatoXPathNavigator c11 = new DalsatoXPathNavigator(_iterc11);
                            _igen.LineNumber = 168;
                            _igen.GenWrite("    <");
                            _igen.GenWrite("");
                            // The element name is passed through XEN for both the opening and the
                            // closing tag. Both tags are built from the same c11.Name by the same
                            // call, so they match.
                            _igen.GenWrite(XEN(c11.Name).ToString());
                            _igen.GenWrite(">");
                            _igen.GenWrite("");
                            // XEV is given the navigator itself, not a string, and its result is
                            // written without ToString. It therefore takes a different overload
                            // from the string calls in the table above.
                            _igen.GenWrite(XEV(c11));
                            _igen.GenWrite("</");
                            _igen.GenWrite("");
                            _igen.GenWrite(XEN(c11.Name).ToString());
                            _igen.GenWriteLine(">");
                            _igen.LineNumber = 169;
                        }
                    }
                    _igen.LineNumber = 170;
                    _igen.GenWriteLine("  </Line>");
                    _igen.LineNumber = 171;
                }
            }
            _igen.LineNumber = 172;
            _igen.GenWriteLine("</Sample7A>");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-9:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Display each field and the original name. Use the two methods to display");
            _igen.GenWriteLine("the name, the first using an XPath Query the second using a built-in");
            _igen.GenWriteLine("helper method.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Just do the first line..");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 185;
            {
                _igen.LineNumber = 185;
                XPathNodeIterator _iterc12 = doc.Select("*//Line[1]/*");
                _igen.LineNumber = 185;
                while (_iterc12.MoveNext()) {
                    // -- construct an anonymous node iterator for the next element in selection c12
                    _igen.LineNumber = 185;
                    DalsatoXPathNavigator c12 = new DalsatoXPathNavigator(_iterc12);
                    _igen.LineNumber = 186;
                    _igen.GenWrite("   	Entity Name = \"");
                    _igen.GenWrite("");
                    _igen.GenWrite(c12.Name);
                    _igen.GenWriteLine("\"");
                    _igen.GenWrite("		Field Name = \"");
                    _igen.GenWrite("");
                    // The FieldName element whose text equals this field's element name is found,
                    // and its Name attribute is read. An XML element name cannot contain a double
                    // quote, so the name always ends inside the quoted literal built here. If no
                    // FieldName matches, for example when HeaderRow is off, the query selects
                    // nothing.
                    _igen.GenWrite(doc.Value("*//FieldName[.=\"" + c12.Name + "\"]/@Name").ToString());
                    _igen.GenWriteLine("\"");
                    _igen.GenWrite("		Field Name = \"");
                    _igen.GenWrite("");
                    // This passes the field navigator to the inherited FieldName helper, so its
                    // result can be compared line by line with the XPath lookup just above.
                    _igen.GenWrite(this.FieldName(c12).ToString());
                    _igen.GenWriteLine("\"");
                    _igen.GenWrite("		Value=\"");
                    _igen.GenWrite("");
                    _igen.GenWrite(c12.ToString());
                    _igen.GenWriteLine("\"");
                    _igen.LineNumber = 190;
                }
            }
            _igen.LineNumber = 191;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 7-10:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Create an alternate XML document from the CSV file.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("This version uses a built-in helper method to replace the XPath query and");
            _igen.GenWriteLine("XmlAttributeValue method call");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("<Sample7C>");
            _igen.LineNumber = 203;
            {
                _igen.LineNumber = 203;
                XPathNodeIterator _iterc13 = doc.Select("DalsatoList/Line");
                _igen.LineNumber = 203;
                while (_iterc13.MoveNext()) {
                    // -- construct an anonymous node iterator for the next element in selection c13
                    _igen.LineNumber = 203;
                    DalsatoXPathNavigator c13 = new DalsatoXPathNavigator(_iterc13);
                    _igen.LineNumber = 204;
                    _igen.GenWriteLine("  <Line>");
                    _igen.LineNumber = 205;
                    {
                        _igen.LineNumber = 205;
                        XPathNodeIterator _iterc14 = c13.Select("*");
                        _igen.LineNumber = 205;
                        while (_iterc14.MoveNext()) {
                            // -- construct an anonymous node iterator for the next element in selection c14
                            _igen.LineNumber = 205;
                            DalsatoXPathNavigator c14 = new DalsatoXPathNavigator(_iterc14);
                            _igen.LineNumber = 206;
                            _igen.GenWrite("    <Field Name=\"");
                            _igen.GenWrite("");
                            // Both attribute values go through XAV before being placed between
                            // double quotes. The field name comes from the FieldName helper rather
                            // than from the element name, so each Field element carries the name
                            // returned for that field.
                            _igen.GenWrite(XAV(this.FieldName(c14)).ToString());
                            _igen.GenWrite("\" Value=\"");
                            _igen.GenWrite("");
                            _igen.GenWrite(XAV(c14));
                            _igen.GenWriteLine("\"/>");
                            _igen.LineNumber = 207;
                        }
                    }
                    _igen.LineNumber = 208;
                    _igen.GenWriteLine("  </Line>");
                    _igen.LineNumber = 209;
                }
            }
            _igen.LineNumber = 210;
            _igen.GenWriteLine("</Sample7C>");
            _igen.GenWriteLine("--");
        }
        protected override TemplateDefinition LoadTemplateDefinition() {
            // The template definition is read from the assembly that contains this class. That is
            // the same assembly GetTemplateAssembly returns.
            return TemplateAssembly.GetTemplateDefinition(Assembly.GetExecutingAssembly());
        }
        protected override void SetTemplateInfo() {
            // These variables are fixed strings set under fixed keys, so they do not depend on the
            // input.
            this.SetTemplateVariable("Type", "CSV");
            this.SetTemplateVariable("CompilerVersion", "0.9.6.0");
            this.SetTemplateVariable("LicenseDescription", "RenveLix - Standard Edition (BETA)");
            this.SetTemplateVariable("Description", "The CSV generator reads uses a text file as input to the template. The text file is converted to an intermediate XML representation that can be accessed using XPath.");
            this.SetTemplateVariable("TemplateFile", "CSVInput.ats");
            this.SetTemplateVariable("TemplateTime", "30/06/2004 1:26:56 PM");
            this.SetTemplateVariable("Name", "07 - CSV Input");
            this.SetTemplateVariable("LicenseExpiry", "20/08/2004");
            this.SetTemplateVariable("UID", "ae121992-e281-452f-a007-ab09429e9104");
            // TemplateVersion is the only variable computed at run time. It is read from the
            // version of the assembly that defines this class, so it follows the built assembly
            // and not a literal.
            this.SetTemplateVariable("TemplateVersion", Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
        }
        protected override Assembly GetTemplateAssembly() {
            return Assembly.GetExecutingAssembly();
        }
        protected override License GetTemplateLicense() {
            String licenseXML = @"EMBEDDED_LICENSE_XML_BASE64_PLACEHOLDER";
            // The embedded license text is handed as is to LicenseManager.GetEmbeddedLicense, and
            // its result becomes the template's license.
            return LicenseManager.GetEmbeddedLicense(licenseXML);
        }
        protected override void GenerateClip(IGenerator _igen, String name, Object[] args) {
            // Every clip request fails with a GeneratorException whose message names the requested
            // clip, so GenerateSource must write its output without calling clips.
            throw new GeneratorException("Unknown clip '" + name + "'");
        }
    }
}
