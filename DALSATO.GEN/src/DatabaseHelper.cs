using System;
using System.IO;
using System.Xml.Serialization;

namespace DALSATO.GEN {
	/// <summary>
	/// Reads a database schema for a SchemaGenerator, from the settings in its configuration.
	/// </summary>
	public abstract class DatabaseHelper {

		protected SchemaGenerator gen;

		internal DatabaseHelper (SchemaGenerator gen) {
			this.gen = gen;
		}

		protected GeneratorConfig config {
			get { return gen.config; }
		}

		internal abstract Schema ReadSchema ();

	}

	/// <summary>
	/// Reads the schema from an XML schema file (.ads), as WriteXmlFile writes it.
	/// </summary>
	internal class XmlHelper : DatabaseHelper {

		internal XmlHelper (SchemaGenerator gen) : base (gen) {
		}

		private XmlHelperConfig myconfig {
			get { return config.SchemaGeneratorConfig.XmlHelperConfig; }
		}

		internal override Schema ReadSchema () {
			if (myconfig == null || myconfig.Filename == null || myconfig.Filename.Length == 0) {
				throw new GeneratorException ("XML schema input file not specified");
			}
			XmlSerializer x = new XmlSerializer (typeof (Schema));
			StreamReader r = new StreamReader (myconfig.Filename);
			try {
				Schema s = (Schema) x.Deserialize (r);
				if (s.TABLES == null) {
					s.TABLES = new SchemaTable[0];
				}
				return s;
			} finally {
				r.Close ();
			}
		}

		internal static void WriteXmlFile (Schema schema, string filename) {
			XmlSerializer x = new XmlSerializer (typeof (Schema));
			StreamWriter w = new StreamWriter (filename);
			try {
				x.Serialize (w, schema);
			} finally {
				w.Close ();
			}
		}

	}

}
