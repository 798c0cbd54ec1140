using System;
using System.IO;
using System.Text;
using System.Resources;
using System.Xml.Serialization;

namespace DALSATO.GEN {
	/// <summary>
	/// Reads and writes the &lt;DalsatoTemplate&gt; header at the top of a template source file.
	/// </summary>
	public class TemplateFile {

		private const string EndTag = "</" + TemplateDefinition.TemplateDefinitionName + ">";

		/// <summary>
		/// Throws when the file has no header, so a caller scanning a folder skips it.
		/// </summary>
		public static TemplateDefinition ReadTemplateDefinition (string filename) {
			int lines;
			TemplateDefinition t = ReadTemplateDefinition (filename, out lines);
			if (t == null) {
				throw new GeneratorException ("'" + filename + "' has no template definition");
			}
			return t;
		}

		/// <summary>
		/// Returns null, with lines set to 0, when the file does not start with the header;
		/// otherwise lines is the number of lines the header takes.
		/// </summary>
		public static TemplateDefinition ReadTemplateDefinition (string filename, out int lines) {
			string header = ReadHeader (filename, out lines);
			if (header == null) {
				return null;
			}

			XmlSerializer x = new XmlSerializer (typeof (TemplateDefinition));
			TemplateDefinition t = (TemplateDefinition) x.Deserialize (new StringReader (header));
			t.TemplateSourceFilename = filename;
			return t;
		}

		private static string ReadHeader (string filename, out int lines) {
			lines = 0;
			StringBuilder header = new StringBuilder ();
			StreamReader r = new StreamReader (filename);
			try {
				for (string line; (line = r.ReadLine ()) != null; ) {
					lines++;
					if (header.Length == 0 && line.Trim ().Length == 0) {
						continue;
					}
					if (header.Length == 0 && !line.TrimStart ().StartsWith ("<" + TemplateDefinition.TemplateDefinitionName)) {
						break;
					}
					header.Append (line).Append ('\n');
					if (line.IndexOf (EndTag) >= 0 || 
						(line.TrimEnd ().EndsWith ("/>") && header.ToString ().IndexOf ('>') == header.Length - 2)) {
						return header.ToString ();
					}
				}
			} finally {
				r.Close ();
			}
			lines = 0;
			return null;
		}

		/// <summary>
		/// Writes the definition in place of the file's header, or in front of the text when the
		/// file has none.
		/// </summary>
		public static void ReplaceTemplateDefinition (string filename, TemplateDefinition td) {
			int lines;
			ReadHeader (filename, out lines);
			string[] text = File.ReadAllLines (filename);

			StringWriter w = new StringWriter ();
			w.WriteLine (DefinitionXml (td));
			for (int i = lines; i < text.Length; i++) {
				w.WriteLine (text[i]);
			}
			File.WriteAllText (filename, w.ToString ());
		}

		/// <summary>
		/// Writes DalsatoTemplate.resources, holding the definition's XML under TemplateDefinition,
		/// into a new temporary folder, and returns its path.
		/// </summary>
		public static string CreateTemplateResourceFile (TemplateDefinition td) {
			string dir = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ());
			Directory.CreateDirectory (dir);
			string filename = Path.Combine (dir, TemplateDefinition.TemplateDefinitionName + ".resources");

			ResourceWriter rw = new ResourceWriter (filename);
			rw.AddResource ("TemplateDefinition", DefinitionXml (td));
			rw.Close ();
			return filename;
		}

		private static string DefinitionXml (TemplateDefinition td) {
			XmlSerializer x = new XmlSerializer (typeof (TemplateDefinition));
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces ();
			ns.Add ("", "");
			StringWriter w = new StringWriter ();
			System.Xml.XmlWriterSettings s = new System.Xml.XmlWriterSettings ();
			s.OmitXmlDeclaration = true;
			s.Indent = true;
			System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create (w, s);
			x.Serialize (xw, td, ns);
			xw.Close ();
			return w.ToString ();
		}

	}

}
