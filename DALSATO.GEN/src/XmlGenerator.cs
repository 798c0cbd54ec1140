using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Globalization;

namespace DALSATO.GEN {
	/// <summary>
	/// A template with no input.
	/// </summary>
	public abstract class NoneGenerator : Generator {
	}

	/// <summary>
	/// A template over an XML document; doc is a navigator on its root.
	/// </summary>
	public abstract class XmlGenerator : Generator {

		protected DalsatoXPathNavigator doc;

		protected internal override void Initialise () {
			if (config.XmlGeneratorConfig == null || config.XmlGeneratorConfig.InputFile == null || 
				config.XmlGeneratorConfig.InputFile.Length == 0) {
				throw new GeneratorException ("XML input file not specified");
			}
			Initialise (config.XmlGeneratorConfig.InputFile);
		}

		protected void Initialise (string xmlfile) {
			doc = new DalsatoXPathNavigator (new XPathDocument (xmlfile).CreateNavigator ());
		}

	}

	/// <summary>
	/// A template over a CSV file, read into a DalsatoList document: the InputFile and HeaderRow
	/// settings, a FieldName per heading (the legal element name, with the heading in its Name
	/// attribute), and a Line per row (its file line number in the LineNumber attribute) holding
	/// one element per field, named by its heading or Field1, Field2 and so on.
	/// </summary>
	public abstract class ListGenerator : XmlGenerator {

		protected internal override void Initialise () {
			ListGeneratorConfig c = config.ListGeneratorConfig;
			if (c == null || c.InputFile == null || c.InputFile.Length == 0) {
				throw new GeneratorException ("CSV input file not specified");
			}

			XmlDocument x = new XmlDocument ();
			XmlElement root = x.CreateElement ("DalsatoList");
			x.AppendChild (root);
			AddElement (root, "InputFile", c.InputFile);
			AddElement (root, "HeaderRow", c.ColumnHeadings ? "true" : "false");

			string[] names = null;
			int number = 0;
			StreamReader r = new StreamReader (c.InputFile);
			try {
				for (string line; (line = r.ReadLine ()) != null; ) {
					number++;
					if (line.Trim ().Length == 0) {
						continue;
					}
					string[] fields = SplitCsv (line);
					if (names == null && c.ColumnHeadings) {
						names = new string [fields.Length];
						for (int i = 0; i < fields.Length; i++) {
							names[i] = XEN (fields[i]);
							AddElement (root, "FieldName", names[i]).SetAttribute ("Name", fields[i]);
						}
						continue;
					}
					XmlElement e = AddElement (root, "Line", null);
					e.SetAttribute ("LineNumber", number.ToString ());
					for (int i = 0; i < fields.Length; i++) {
						AddElement (e, (names != null && i < names.Length) ? names[i] : "Field" + (i + 1), fields[i]);
					}
				}
			} finally {
				r.Close ();
			}
			doc = new DalsatoXPathNavigator (x.CreateNavigator ());
		}

		private static XmlElement AddElement (XmlElement parent, string name, string text) {
			XmlElement e = parent.OwnerDocument.CreateElement (name);
			if (text != null) {
				e.InnerText = text;
			}
			parent.AppendChild (e);
			return e;
		}

		/// <summary>
		/// Splits a CSV line on commas outside quotes; a doubled quote inside quotes is one quote.
		/// </summary>
		private static string[] SplitCsv (string line) {
			ArrayList fields = new ArrayList ();
			System.Text.StringBuilder f = new System.Text.StringBuilder ();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++) {
				char ch = line[i];
				if (ch == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') {
					f.Append ('"');
					i++;
				} else if (ch == '"') {
					quoted = !quoted;
				} else if (ch == ',' && !quoted) {
					fields.Add (f.ToString ().Trim ());
					f.Length = 0;
				} else {
					f.Append (ch);
				}
			}
			fields.Add (f.ToString ().Trim ());
			return (string[]) fields.ToArray (typeof (string));
		}

		/// <summary>
		/// The heading of the field the navigator is on, as written in the CSV file.
		/// </summary>
		public string FieldName (DalsatoXPathNavigator nav) {
			return doc.Value ("DalsatoList/FieldName[.=\"" + nav.Name + "\"]/@Name");
		}

	}

	/// <summary>
	/// One node of a selection, with its position in that selection.
	/// </summary>
	public class DalsatoXPathNavigator {

		private XPathNavigator nav;
		private int index;
		private int count;

		public DalsatoXPathNavigator (XPathNodeIterator i) {
			nav = i.Current.Clone ();
			index = i.CurrentPosition - 1;
			count = i.Count;
		}

		public DalsatoXPathNavigator (XPathNavigator n) {
			nav = n;
			index = 0;
			count = 1;
		}

		public int Index { get { return index; } }

		public int Count { get { return count; } }

		public string Name { get { return nav.Name; } }

		public XPathNodeIterator Select (string xpath) {
			return nav.Select (xpath);
		}

		/// <summary>
		/// The attribute of that name, else the first node the name selects as an XPath
		/// expression (a child element, for a plain name); "" when there is none.
		/// </summary>
		public string Value (string name) {
			XPathNavigator n = null;
			if (XmlReader.IsName (name)) {
				n = nav.SelectSingleNode ("@" + name);
			}
			if (n == null) {
				n = nav.SelectSingleNode (name);
			}
			return n == null ? "" : n.Value;
		}

		public bool BooleanValue (string name) {
			string v = Value (name).Trim ().ToLower ();
			return v == "true" || v == "1" || v == "yes";
		}

		public double NumberValue (string name) {
			string v = Value (name).Trim ();
			return v.Length == 0 ? 0 : Double.Parse (v, CultureInfo.InvariantCulture);
		}

		public string HasNextText (string s) {
			return index < count - 1 ? s : "";
		}

		public string HasPrevText (string s) {
			return index > 0 ? s : "";
		}

		public string IsFirstText (string s) {
			return index == 0 ? s : "";
		}

		public string IsLastText (string s) {
			return index == count - 1 ? s : "";
		}

		/// <summary>
		/// Looks up the node of the query in doc whose key equals this node's field, and returns
		/// its result value; "" when none matches.
		/// </summary>
		public string ValueReference (DalsatoXPathNavigator doc, string query, string key, string field, string result) {
			string v = Value (field);
			XPathNodeIterator i = doc.Select (query);
			while (i.MoveNext ()) {
				DalsatoXPathNavigator n = new DalsatoXPathNavigator (i);
				if (n.Value (key) == v) {
					return n.Value (result);
				}
			}
			return "";
		}

		public override string ToString () {
			return nav.Value;
		}

	}

}
