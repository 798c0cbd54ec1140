/*
 * Writes a plain-text tutorial about reading XML input by mixing fixed explanatory lines with
 * values pulled from the inherited doc. Each numbered block follows the same steps: run an XPath
 * Select, advance the iterator with MoveNext, wrap the current node in a DalsatoXPathNavigator,
 * and write that node's fields through the IGenerator. LineNumber is reassigned before and inside
 * every step, so the generator always holds the number for the step that is running. Later blocks
 * depend on earlier ones: the SampleHelper created for 2-14 is reused in 2-15, so the blocks must
 * stay in this order. The remaining overrides supply the template definition, template variables,
 * assembly and license, and turn away every clip request.
 */
namespace DALSATO.USER {
    using System;
    using System.Xml;
    using System.Xml.XPath;
    using System.Reflection;
    using DALSATO.GEN;
    using DALSATO.UTIL;
    
    /// <summary>
    /// Demonstrates simple substitution of XML input into the template
    /// </summary>
    internal class A1ac74e00_3900_40c3_b927_a0f28991dfaa : DALSATO.GEN.XmlGenerator {
        
        /// <summary>
        /// Emits the whole output in one pass, from top to bottom. Output order is the order of the
        /// GenWrite and GenWriteLine calls, and each query loop emits matched nodes in the order
        /// the iterator returns them. No block reads output written earlier. The only state carried
        /// between blocks is the helper objects created from 2-14 onward, plus the shared doc that
        /// every query starts from.
        /// </summary>
        protected override void GenerateSource(DALSATO.GEN.IGenerator _igen) {
            _igen.GenWriteLine("XML Input");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("This set of examples demonstrate how to access XML input document");
            _igen.GenWriteLine("and utilise the elements and attributes from the XML input");
            _igen.GenWriteLine("document in the template output.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("The sample XML input document has a <bookstore> element that");
            _igen.GenWriteLine("encloses <book> elements and <publisher> elements (see books.xml).");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-1:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Output the title of each book. The @SELECT directive is the way");
            _igen.GenWriteLine("to access a set of elements in the XML input document. The @SELECT");
            _igen.GenWriteLine("directive uses an XPath query to return a set of elements from");
            _igen.GenWriteLine("within an existing result or from the complete XML input document");
            _igen.GenWriteLine("(the 'doc' variable).");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 28;
            // The path is relative to doc, so it matches book elements that are children of a
            // bookstore child of doc's current node. If nothing matches, MoveNext is false at once
            // and only the surrounding "--" lines appear.
            XPathNodeIterator _igen1 = doc.Select("bookstore/book");
            _igen.LineNumber = 28;
            // MoveNext must be called before each use of the iterator's current node. A new
            // navigator is built inside the loop on every pass, so each pass reads the node the
            // iterator has just reached.
            while (_igen1.MoveNext()) {
                _igen.LineNumber = 28;
                // The wrapper is built from the iterator itself rather than from a single node.
                // This gives the later blocks access to Index, Count and the
                // first/last/next/previous helpers.
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen1);
                _igen.LineNumber = 29;
                _igen.GenWrite("");
                // Value receives the child name "title" and its result is converted with ToString.
                // Each book gives exactly one output line, because GenWriteLine("") closes the
                // line.
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 30;
            }
            // Set after the loop so that the closing lines belong to a step of their own, apart
            // from the loop body.
            _igen.LineNumber = 31;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-2:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Output the title of each book and the publication date.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 39;
            // Uses a fresh iterator with the same query as 2-1, because the first iterator has
            // already been advanced past its last node and cannot be reused.
            XPathNodeIterator _igen2 = doc.Select("bookstore/book");
            _igen.LineNumber = 39;
            while (_igen2.MoveNext()) {
                _igen.LineNumber = 39;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen2);
                _igen.LineNumber = 40;
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("   ");
                _igen.GenWrite("");
                // The title and publication date are separated by three literal spaces, not padded
                // to a width, so the columns only line up when the titles are the same length.
                _igen.GenWrite(book.Value("publicationdate").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 41;
            }
            _igen.LineNumber = 42;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-3:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Output the same as Example 2-2 but include the price and item number and the");
            _igen.GenWriteLine("total number.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 51;
            // Same book set as 2-2. The extra fields here come from the navigator's Index and
            // Count, not from the XML.
            XPathNodeIterator _igen3 = doc.Select("bookstore/book");
            _igen.LineNumber = 51;
            while (_igen3.MoveNext()) {
                _igen.LineNumber = 51;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen3);
                _igen.LineNumber = 52;
                _igen.GenWrite("");
                // One is added to Index before writing. With two books, for example, the written
                // prefixes are (Index + 1) followed by " of " and Count.
                _igen.GenWrite((book.Index + 1).ToString());
                _igen.GenWrite(" of ");
                _igen.GenWrite("");
                // Count is passed to GenWrite directly rather than through ToString, so the
                // GenWrite overload that matches Count's type does the formatting.
                _igen.GenWrite(book.Count);
                _igen.GenWrite("    ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("   ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("publicationdate").ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                // Value gives the price as it is stored in the element, so its text is written
                // unchanged and no rounding or currency format is applied.
                _igen.GenWrite(book.Value("price").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 53;
            }
            _igen.LineNumber = 54;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-4:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Output the same as Example 2-3 but include the price, the price");
            _igen.GenWriteLine("plus 10%, and the price plus 10% formatted as a currency amount.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 63;
            // Matches the 2-3 set again. The difference is that this block reads price through
            // NumberValue so that it can do arithmetic.
            XPathNodeIterator _igen4 = doc.Select("bookstore/book");
            _igen.LineNumber = 63;
            while (_igen4.MoveNext()) {
                _igen.LineNumber = 63;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen4);
                _igen.LineNumber = 64;
                _igen.GenWrite("");
                _igen.GenWrite((book.Index + 1).ToString());
                _igen.GenWrite(" of ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Count);
                _igen.GenWrite("    ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("   ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("publicationdate").ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                // NumberValue is called three times on the same node in this loop, once for the
                // plain number and once for each of the two marked-up amounts.
                _igen.GenWrite(book.NumberValue("price").ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                // 1.10 and 1.1 are the same double literal. This column writes the raw product
                // with the default double ToString, so it is not rounded to cents.
                _igen.GenWrite(((book.NumberValue("price") * 1.10)).ToString());
                _igen.GenWrite(" ");
                _igen.GenWrite("");
                // The "C" format uses the current culture's currency symbol and decimal digits.
                // Under en-US, a NumberValue of 20 gives a product near 22, written as $22.00. The
                // outer ToString on the resulting string has no effect.
                _igen.GenWrite((book.NumberValue("price") * 1.1).ToString("C").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 65;
            }
            _igen.LineNumber = 66;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-5:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output the same as Example 2-2, include the price but only books with a price > 9.00");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 74;
            // The filter uses XPath 1.0 numeric comparison. Each book's price child is converted
            // to a number and kept only if it is strictly greater than 9: 8.99 and 9.00 are
            // dropped and 9.01 is kept. Text that is not a number becomes NaN, which fails the
            // test, so that book is dropped as well.
            XPathNodeIterator _igen5 = doc.Select("bookstore/book[price > 9.00]");
            _igen.LineNumber = 74;
            while (_igen5.MoveNext()) {
                _igen.LineNumber = 74;
                // The navigator wraps the filtered iterator, not the full book list, so whatever
                // Index and Count it reports is tied to this filtered selection.
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen5);
                _igen.LineNumber = 75;
                _igen.GenWrite("");
                _igen.GenWrite((book.Index + 1).ToString());
                _igen.GenWrite(" of ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Count);
                _igen.GenWrite("    ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("   ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("publicationdate").ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("price").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 76;
            }
            _igen.LineNumber = 77;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-6:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output the same as Example 2-2 but tag the first and last lines");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 86;
            // Selects every book, so the first and last markers refer to positions in the whole
            // book list.
            XPathNodeIterator _igen6 = doc.Select("bookstore/book");
            _igen.LineNumber = 86;
            while (_igen6.MoveNext()) {
                _igen.LineNumber = 86;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen6);
                _igen.LineNumber = 87;
                _igen.GenWrite("");
                _igen.GenWrite((book.Index + 1).ToString());
                _igen.GenWrite(" of ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Count);
                _igen.GenWrite("    ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("   ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("publicationdate").ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("price").ToString());
                _igen.GenWrite("   ");
                _igen.GenWrite("");
                // The two marker calls are written back to back with no separator, so on a
                // single-book list both texts would appear joined together on one line.
                _igen.GenWrite(book.IsFirstText("** FIRST **").ToString());
                _igen.GenWrite("");
                _igen.GenWrite("");
                _igen.GenWrite(book.IsLastText("** LAST **").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 88;
            }
            _igen.LineNumber = 89;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-7:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output the book names seperated by commas, enclosed in quotes");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 97;
            // In this first variant each title gets its own line. The separator from HasNextText
            // is written after the closing quote and before the line ends.
            XPathNodeIterator _igen7 = doc.Select("bookstore/book");
            _igen.LineNumber = 97;
            while (_igen7.MoveNext()) {
                _igen.LineNumber = 97;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen7);
                _igen.LineNumber = 98;
                _igen.GenWrite("\"");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("\"");
                _igen.GenWrite("");
                // The separator here is a bare comma. The single-line variant below passes a comma
                // followed by a space, because its items share one line.
                _igen.GenWrite(book.HasNextText(",").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 99;
            }
            _igen.LineNumber = 100;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("and the same output but on a single line");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 105;
            // A new iterator is needed because _igen7 has already been exhausted. This loop only
            // calls GenWrite, so every title stays on the same output line.
            System.Xml.XPath.XPathNodeIterator _igen8 = doc.Select("bookstore/book");
            _igen.LineNumber = 105;
            while (_igen8.MoveNext()) {
                _igen.LineNumber = 105;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen8);
                _igen.LineNumber = 105;
                // The quote is written as an escaped double-quote character, so each title is
                // enclosed in literal double quotes in the output.
                _igen.GenWrite("\"");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("\"");
                _igen.GenWrite("");
                // If HasNextText gives the separator for every book except the last, three titles
                // A, B and C come out as "A", "B", "C" with no trailing comma.
                _igen.GenWrite(book.HasNextText(", ").ToString());
                _igen.GenWrite("");
                _igen.LineNumber = 105;
            }
            _igen.LineNumber = 105;
            // Ends the single line that the loop built, because nothing inside the loop writes a
            // line break.
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("and an alternative way that achieves the same result");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 111;
            // Same selection as before. This variant puts the separator in front of each item
            // instead of after it.
            System.Xml.XPath.XPathNodeIterator _igen9 = doc.Select("bookstore/book");
            _igen.LineNumber = 111;
            while (_igen9.MoveNext()) {
                _igen.LineNumber = 111;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen9);
                _igen.LineNumber = 111;
                _igen.GenWrite("");
                // HasPrevText is written before the opening quote. Any separator it gives for an
                // item therefore sits between that item and the previous one, and never comes
                // after the last title.
                _igen.GenWrite(book.HasPrevText(", ").ToString());
                _igen.GenWrite("\"");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite("\"");
                _igen.LineNumber = 111;
            }
            _igen.LineNumber = 111;
            // Closes the line that the leading-separator loop wrote.
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-8:");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Output the chapters for each book (nested @SELECT, the inner select is");
            _igen.GenWriteLine("within the current 'book' element)");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 121;
            // The outer loop covers every book. An inner loop is started for each one, so the
            // chapter numbering begins again for every book.
            System.Xml.XPath.XPathNodeIterator _igen10 = doc.Select("bookstore/book");
            _igen.LineNumber = 121;
            while (_igen10.MoveNext()) {
                _igen.LineNumber = 121;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen10);
                _igen.LineNumber = 122;
                _igen.GenWrite("");
                _igen.GenWrite((book.Index + 1).ToString());
                _igen.GenWrite(" of ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Count);
                _igen.GenWrite("    ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 123;
                // Select is called on the book navigator rather than on doc, with the relative
                // path "chapter". The query is evaluated from the current book's node, so chapters
                // of other books are not picked up.
                System.Xml.XPath.XPathNodeIterator _igen11 = book.Select("chapter");
                _igen.LineNumber = 123;
                while (_igen11.MoveNext()) {
                    _igen.LineNumber = 123;
                    // Uses its own iterator, _igen11, which is separate from the outer _igen10.
                    // Advancing the chapters does not move the outer book loop.
                    DalsatoXPathNavigator chapter = new DalsatoXPathNavigator(_igen11);
                    _igen.LineNumber = 124;
                    _igen.GenWrite("  Chapter ");
                    _igen.GenWrite("");
                    // Chapter numbers come from the inner navigator's Index plus one. They are
                    // never taken from the book's Index.
                    _igen.GenWrite((chapter.Index + 1).ToString());
                    _igen.GenWrite(" - ");
                    _igen.GenWrite("");
                    // The chapter navigator is written through its own ToString, not through
                    // Value. What text it gives depends on DalsatoXPathNavigator.
                    _igen.GenWrite(chapter.ToString());
                    _igen.GenWriteLine("");
                    _igen.LineNumber = 125;
                }
                _igen.LineNumber = 126;
            }
            _igen.LineNumber = 127;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-9:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output all books published by all publishers using independent @SELECT");
            _igen.GenWriteLine("statements");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 136;
            // Each publisher is output once, in document order, with its matching books listed
            // beneath it.
            System.Xml.XPath.XPathNodeIterator _igen12 = doc.Select("bookstore/publisher");
            _igen.LineNumber = 136;
            while (_igen12.MoveNext()) {
                _igen.LineNumber = 136;
                DalsatoXPathNavigator publisher = new DalsatoXPathNavigator(_igen12);
                _igen.LineNumber = 137;
                _igen.GenWrite("");
                _igen.GenWrite(publisher.Value("name").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 138;
                // The publisher's code value is placed between double quotes as an XPath string
                // literal, so only books whose publisher attribute equals it exactly are selected.
                // A publisher that no book matches writes only its name line. A book whose
                // attribute matches no code is never written in this block.
                System.Xml.XPath.XPathNodeIterator _igen13 = doc.Select(("bookstore/book[@publisher=\"" + (publisher.Value("code").ToString() + "\"]")));
                _igen.LineNumber = 138;
                // The whole document is queried again for each publisher, so the work grows with
                // the number of publishers times the number of books.
                while (_igen13.MoveNext()) {
                    _igen.LineNumber = 138;
                    DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen13);
                    _igen.LineNumber = 139;
                    _igen.GenWrite("  ");
                    _igen.GenWrite(book.Value("title").ToString());
                    _igen.GenWriteLine("");
                    _igen.LineNumber = 140;
                }
                _igen.LineNumber = 141;
            }
            _igen.LineNumber = 142;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-10:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output the publisher name for each book using independent");
            _igen.GenWriteLine("@SELECT statements");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 151;
            // Reverses the 2-9 direction: it loops over books and, for each one, looks up the
            // publisher by code.
            System.Xml.XPath.XPathNodeIterator _igen14 = doc.Select("bookstore/book");
            _igen.LineNumber = 151;
            while (_igen14.MoveNext()) {
                _igen.LineNumber = 151;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen14);
                _igen.LineNumber = 152;
                // The book's Value("publisher") is compared with each publisher's code attribute,
                // and the comparison is exact string equality.
                System.Xml.XPath.XPathNodeIterator _igen15 = doc.Select(("bookstore/publisher[@code=\"" + (book.Value("publisher").ToString() + "\"]")));
                _igen.LineNumber = 152;
                // The output line is written inside this inner loop. A book with no matching
                // publisher produces no line at all, and a code shared by two publishers writes
                // that book twice.
                while (_igen15.MoveNext()) {
                    _igen.LineNumber = 152;
                    DalsatoXPathNavigator publisher = new DalsatoXPathNavigator(_igen15);
                    _igen.LineNumber = 153;
                    _igen.GenWrite("");
                    _igen.GenWrite(book.Value("title").ToString());
                    _igen.GenWrite(" - ");
                    _igen.GenWrite("");
                    _igen.GenWrite(publisher.Value("name").ToString());
                    _igen.GenWriteLine("");
                    _igen.LineNumber = 154;
                }
                _igen.LineNumber = 155;
            }
            _igen.LineNumber = 156;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-11:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Same result as Example 2-10 using the built-in ValueReference function.");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("Return the value of the 'name' attribute or element from the Xpath Query");
            _igen.GenWriteLine("'bookstore/publisher' where the '@code' attribute is equal to the ");
            _igen.GenWriteLine("value of the 'publisher' element or attribute of the current 'book' entity.");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 168;
            // Same output goal as 2-10, but without an inner query loop. The lookup is handed to
            // ValueReference instead.
            System.Xml.XPath.XPathNodeIterator _igen16 = doc.Select("bookstore/book");
            _igen.LineNumber = 168;
            while (_igen16.MoveNext()) {
                _igen.LineNumber = 168;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen16);
                _igen.LineNumber = 169;
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite(" - ");
                _igen.GenWrite("");
                // ValueReference is given doc, the publisher path, the key attribute "@code", the
                // book field "publisher" and the result field "name". Because this write is
                // outside any inner loop, each book produces exactly one line, whatever the lookup
                // returns.
                _igen.GenWrite(book.ValueReference(doc, "bookstore/publisher", "@code", "publisher", "name").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 170;
            }
            _igen.LineNumber = 171;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-12:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output all books published in Australia");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 179;
            // The predicate compares each publisher's country child with "Australia" by exact,
            // case-sensitive string equality. Publishers without a country child are left out.
            System.Xml.XPath.XPathNodeIterator _igen17 = doc.Select("bookstore/publisher[country=\"Australia\"]");
            _igen.LineNumber = 179;
            while (_igen17.MoveNext()) {
                _igen.LineNumber = 179;
                DalsatoXPathNavigator publisher = new DalsatoXPathNavigator(_igen17);
                _igen.LineNumber = 180;
                _igen.GenWrite("");
                _igen.GenWrite(publisher.Value("name").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 181;
                // Uses the same code-to-attribute match as 2-9, but only for the publishers that
                // passed the country filter. Books from other publishers are never queried.
                System.Xml.XPath.XPathNodeIterator _igen18 = doc.Select(("bookstore/book[@publisher=\"" + (publisher.Value("code").ToString() + "\"]")));
                _igen.LineNumber = 181;
                while (_igen18.MoveNext()) {
                    _igen.LineNumber = 181;
                    DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen18);
                    _igen.LineNumber = 182;
                    _igen.GenWrite("  ");
                    _igen.GenWrite(book.Value("title").ToString());
                    _igen.GenWriteLine("");
                    _igen.LineNumber = 183;
                }
                _igen.LineNumber = 184;
            }
            _igen.LineNumber = 185;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-13:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output the books but include the special characters in the output");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 193;
            // Writes the same books, with the title and price each wrapped in bracket-like marker
            // strings.
            System.Xml.XPath.XPathNodeIterator _igen19 = doc.Select("bookstore/book");
            _igen.LineNumber = 193;
            while (_igen19.MoveNext()) {
                _igen.LineNumber = 193;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen19);
                _igen.LineNumber = 194;
                _igen.GenWrite("");
                _igen.LineNumber = 194;
                // "<%" and the other markers are passed to GenWrite as ordinary string literals,
                // so they appear as text in the output. LineNumber is set again before each of
                // them.
                _igen.GenWrite("<%");
                _igen.LineNumber = 194;
                _igen.GenWrite(" ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWrite(" ");
                _igen.LineNumber = 194;
                _igen.GenWrite("");
                _igen.LineNumber = 194;
                _igen.GenWrite("%>");
                _igen.LineNumber = 194;
                _igen.GenWrite("   ");
                _igen.LineNumber = 194;
                _igen.GenWrite("");
                _igen.LineNumber = 194;
                // The price is taken through Value, not NumberValue, so its stored text appears
                // between "<#" and "#>" unchanged.
                _igen.GenWrite("<#");
                _igen.LineNumber = 194;
                _igen.GenWrite(" ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("price").ToString());
                _igen.GenWrite(" ");
                _igen.LineNumber = 194;
                _igen.GenWrite("");
                _igen.LineNumber = 194;
                _igen.GenWrite("#>");
                _igen.LineNumber = 194;
                _igen.GenWriteLine("");
                _igen.LineNumber = 195;
            }
            _igen.LineNumber = 196;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-14:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Output all books but change the case of the titles using a helper,");
            _igen.GenWriteLine("use the helper to count the total characters. A helper is a user");
            _igen.GenWriteLine("provided class that can be loaded and called from the template. The");
            _igen.GenWriteLine("helper module must be located in the same directory as the compiled");
            _igen.GenWriteLine("template (usually the /bin directory of the project, or in the");
            _igen.GenWriteLine("Global Assembly Cache).");
            _igen.GenWriteLine(" ");
            _igen.LineNumber = 208;
            // This helper instance is kept in _igen20 beyond 2-14 and used again in 2-15. Any
            // state it builds up through ChangeCase or ShortName carries into those later calls.
            SampleHelper _igen20 = new SampleHelper();
            _igen.LineNumber = 208;
            // Registered with the generator before the loop that uses it. Registration is the only
            // link between the generator and the instance.
            _igen.RegisterHelper(_igen20);
            _igen.LineNumber = 209;
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 211;
            System.Xml.XPath.XPathNodeIterator _igen21 = doc.Select("bookstore/book");
            _igen.LineNumber = 211;
            while (_igen21.MoveNext()) {
                _igen.LineNumber = 211;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen21);
                _igen.LineNumber = 212;
                _igen.GenWrite("");
                // ChangeCase receives Value's result directly, with no ToString applied first.
                // Only its return value is converted to text.
                _igen.GenWrite(_igen20.ChangeCase(book.Value("title")).ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 213;
            }
            _igen.LineNumber = 214;
            _igen.GenWriteLine("");
            _igen.GenWrite("Total characters: ");
            _igen.GenWrite("");
            // Read only after the loop has run, so it reflects every ChangeCase call made on
            // _igen20 in this block and in none of the blocks before it. Reading it earlier would
            // miss titles that had not yet been processed.
            _igen.GenWrite(_igen20.TotalCharacters.ToString());
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-15:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Using the same helper create a short name from the title of each book");
            _igen.GenWriteLine("making sure no two names generated by the helper are the same");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 225;
            // Calls ShortName on the same _igen20 instance that was used in 2-14, for every book
            // in document order.
            System.Xml.XPath.XPathNodeIterator _igen22 = doc.Select("bookstore/book");
            _igen.LineNumber = 225;
            while (_igen22.MoveNext()) {
                _igen.LineNumber = 225;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen22);
                _igen.LineNumber = 226;
                _igen.GenWrite("");
                // The short name is written first, followed by two spaces and then the full title,
                // so each line pairs the derived value with its source.
                _igen.GenWrite(_igen20.ShortName(book.Value("title")).ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 227;
            }
            _igen.LineNumber = 228;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("and reselect one book to prove that the short name is maintained");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 233;
            // The predicate selects only books whose publisher attribute is exactly "XYZ".
            // ShortName is called again on titles that _igen20 has already processed in the loop
            // above.
            System.Xml.XPath.XPathNodeIterator _igen23 = doc.Select("bookstore/book[@publisher=\"XYZ\"]");
            _igen.LineNumber = 233;
            while (_igen23.MoveNext()) {
                _igen.LineNumber = 233;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen23);
                _igen.LineNumber = 234;
                _igen.GenWrite("");
                _igen.GenWrite(_igen20.ShortName(book.Value("title")).ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 235;
            }
            _igen.LineNumber = 236;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("use a different helper which should return the same result because");
            _igen.GenWriteLine("the ShortName in the helper is maintained across all instances of the");
            _igen.GenWriteLine("helper");
            _igen.GenWriteLine("");
            _igen.LineNumber = 242;
            // A second, separate SampleHelper is created. Its ShortName output for the "XYZ" books
            // can then be compared with what _igen20 produced for the same titles.
            SampleHelper _igen24 = new SampleHelper();
            _igen.LineNumber = 242;
            // Registered in the same way as the first instance. Both helpers stay registered with
            // the generator from here on.
            _igen.RegisterHelper(_igen24);
            _igen.LineNumber = 243;
            _igen.GenWriteLine("--");
            _igen.LineNumber = 244;
            System.Xml.XPath.XPathNodeIterator _igen25 = doc.Select("bookstore/book[@publisher=\"XYZ\"]");
            _igen.LineNumber = 244;
            while (_igen25.MoveNext()) {
                _igen.LineNumber = 244;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen25);
                _igen.LineNumber = 245;
                _igen.GenWrite("");
                // Calls _igen24 rather than _igen20. Any match with the previous block's names has
                // to come from SampleHelper itself, not from this particular object.
                _igen.GenWrite(_igen24.ShortName(book.Value("title")).ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 246;
            }
            _igen.LineNumber = 247;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
            _igen.GenWriteLine("======================================================================");
            _igen.GenWriteLine("Example 2-16:");
            _igen.GenWriteLine(" ");
            _igen.GenWriteLine("Using another helper that generates random names and saves them to");
            _igen.GenWriteLine("a data file (NameMapper.dat), reloading the file each time the template");
            _igen.GenWriteLine("is run. The random names here should be the same each time you run");
            _igen.GenWriteLine("this template. If you delete the file NameMapper.dat then new names");
            _igen.GenWriteLine("will be generated.");
            _igen.GenWriteLine("");
            _igen.LineNumber = 258;
            // A different helper type, created and registered the same way as SampleHelper. Only
            // GenerateName is used from it in this template.
            NameMapper _igen26 = new NameMapper();
            _igen.LineNumber = 258;
            _igen.RegisterHelper(_igen26);
            _igen.LineNumber = 259;
            _igen.GenWriteLine("");
            _igen.GenWriteLine("--");
            _igen.LineNumber = 261;
            System.Xml.XPath.XPathNodeIterator _igen27 = doc.Select("bookstore/book");
            _igen.LineNumber = 261;
            while (_igen27.MoveNext()) {
                _igen.LineNumber = 261;
                DalsatoXPathNavigator book = new DalsatoXPathNavigator(_igen27);
                _igen.LineNumber = 262;
                _igen.GenWrite("");
                // GenerateName is given each title's Value in document order. Its result is
                // written before the title on the same line.
                _igen.GenWrite(_igen26.GenerateName(book.Value("title")).ToString());
                _igen.GenWrite("  ");
                _igen.GenWrite("");
                _igen.GenWrite(book.Value("title").ToString());
                _igen.GenWriteLine("");
                _igen.LineNumber = 263;
            }
            _igen.LineNumber = 264;
            _igen.GenWriteLine("--");
            _igen.GenWriteLine("");
        }
        
        /// <summary>
        /// The definition is looked up from the executing assembly, which is the assembly that
        /// holds this class.
        /// </summary>
        protected override TemplateDefinition LoadTemplateDefinition() {
            return TemplateAssembly.GetTemplateDefinition(Assembly.GetExecutingAssembly());
        }
        
        /// <summary>
        /// Every variable here is a fixed string except TemplateVersion, which is read at run time.
        /// </summary>
        protected override void SetTemplateInfo() {
            base.SetTemplateVariable("Type", "XML");
            base.SetTemplateVariable("CompilerVersion", "0.9.6.0");
            base.SetTemplateVariable("LicenseDescription", "RenveLix - Standard Edition (BETA)");
            base.SetTemplateVariable("Description", "Demonstrates simple substitution of XML input into the template");
            base.SetTemplateVariable("TemplateFile", "XmlInput.cs.ats");
            base.SetTemplateVariable("TemplateTime", "30/06/2004 1:27:15 PM");
            base.SetTemplateVariable("Name", "02 - XML Input");
            base.SetTemplateVariable("LicenseExpiry", "20/08/2004");
            base.SetTemplateVariable("UID", "1ac74e00-3900-40c3-b927-a0f28991dfaa");
            // GetType gives the runtime type of this instance. The version written is therefore
            // that of the assembly containing the actual object, taken from its assembly name.
            base.SetTemplateVariable("TemplateVersion", Assembly.GetAssembly(GetType()).GetName().Version.ToString());
        }
        
        /// <summary>
        /// Returns the assembly that contains this code. It is the same assembly used by
        /// LoadTemplateDefinition.
        /// </summary>
        protected override System.Reflection.Assembly GetTemplateAssembly() {
            return Assembly.GetExecutingAssembly();
        }
        
        /// <summary>
        /// Passes the embedded string literal unchanged to LicenseManager.GetEmbeddedLicense and
        /// returns whatever License that call builds. This method does not read or check the string
        /// itself.
        /// </summary>
        protected override License GetTemplateLicense() {
            string licenseXML = "PD94bWwgdmVyc2lvbj0iMS4wIiBlbmNvZGluZz0idXRmLTE2Ij8+IWl0JQwpNI8iPME3iOmzykw6p5G5Ktr1qHV9Sr06l1zojvFhr9DdFuSkXWEkAA5PQ7DqTW1oCkG1pXmgyir4k2c1Ggv3tRO6No81k7jsnvZxb6JaOdUoZKHgRF7LI6AxGX8tRKgyc9CabeRdJk0VVjBhLAZ1eMI+LUhMQawIO8SIKYXOSEWNR2KRL6KFXEMPDVrXWtoyDLxlCI1ZRhIuUBAmx0F4E2M+HYukqjiaIZQmavEef2EsfkKuMWV8NR6gVGUdVGUswBPxk998M0Lqn5M7O6V+QMsgPVpNOKFjgzwnaKojjf5AC4TeiVHrLQH0OCsdfELsNL3aL8GqnxXmjkPlUZQjhGewqxPyQaFXERu4Q3Eli6TflNP8aQ4sMr9HQSW5JJbmVY2iPSKNb2QkJeXuFH70bvHElDS8tkgqwRSvl453D6npH2Guh9VkGZIxjz6XCkVnTKKwjbUpb56+JC17TkTiMYjmAnOpc0pssm0QXkBgEOX8vArnjIVqlUJ+IqHoQI9oRW3hUUugYEcuqGC3ACT6OF1TLsEeWSzrg7ChQKhtUP08VoQrOMWwJoIxDRh4Ryk6JpB1R3buz9AgRDqqJV2WLaQdFASikkmdrA38qMEnvuK+UBXwGQKmRLpgN8FbrFWnYdOnVnLvDN7NTxKgOYAprvhruL86aMKyvsFOvXUjfGXkLXU+aVN8YBvsR9WspVItJiBfVsObWYNjZHQiCyocIX7BJoKuQALdprkqlG12uOZcqqC+LKCeONJiXRgcU8MhaRTdRvAxOlTuFx2AVvReWIOiedgbhP60oWLhbdIZkMScqMVaYND+rYJ5CNkrE7WtoPNuJeDcJbXcHtQrBNEbYzptWB3IWaDmFQkxkN0nOTVERtIspSPFhpE5PPLuBTbLFaoCh8dDftrWZJuvlEHPPgOxPL95GGbKCvf4Y3KVBuOoKPC4IYbeJ0S1Em0AGH4IyVUludTjIq==";
            return LicenseManager.GetEmbeddedLicense(licenseXML);
        }
        
        /// <summary>
        /// No clip names are handled, so every call ends in a GeneratorException naming the clip. A
        /// null name gives the message with empty quotes, because C# concatenates a null string as
        /// empty. The args parameter is never read.
        /// </summary>
        protected override void GenerateClip(IGenerator _igen, string name, object[] args) {
            throw new GeneratorException("Unknown clip '" + name + "'");
        }
    }
}
