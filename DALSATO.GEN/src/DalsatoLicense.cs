using System;
using System.IO;
using System.Xml.Serialization;

namespace DALSATO.GEN {
	public class DalsatoLicense {

		/**
		 * The path where the license information and other Dalsato
		 * configuration files are stored.
		 */
		private const string DalsatoPath = "Dalsato";

		/**
		 * The default filename of license files under Dalsato.
		 */
		public const string LicenseExtension = "license";

		/**
		 * The default filename of the license file containing all
		 * the information.
		 */
		private const string LicenseFile = "dalsato.license";

		/**
		 * A list of all licenses.
		 */
		public License[] ProductLicenses;

		/**
		 * Constructor.
		 */
		public DalsatoLicense () {
			ProductLicenses = new License [0];
		}

		/**
		 * Writes the license file back out to the default directory.
		 * If it doesn't already exist, it creates one.
		 */
		public void WriteLicense () {

			// The per-user application data folder is created on first write, so the file can
			// always be written there.
			string s = Path.Combine 
				(Environment.GetFolderPath 
					(Environment.SpecialFolder.ApplicationData), 
				DalsatoPath);
			if (!Directory.Exists (s)) {
				Directory.CreateDirectory (s);
			}

			string f = Path.Combine (s, LicenseFile);
			WriteLicense (f);
		}

		/**
		 * Write this license to the specified file.
		 */
		public void WriteLicense (string filename) {
			XmlSerializer x = new XmlSerializer (GetType ());

			TextWriter w = new StreamWriter (filename);

			x.Serialize (w, this);
			w.Close ();
		}

		/**
		 * Reads the final license from disk. It returns a valid license structure.
		 */
		public static DalsatoLicense ReadLicense () {

			string s = Path.Combine 
				(Environment.GetFolderPath 
					(Environment.SpecialFolder.ApplicationData), 
				DalsatoPath);
			string f = Path.Combine (s, LicenseFile);

			// A missing or unreadable default file gives an empty licence set, never an exception,
			// so the caller cannot tell a corrupt file from no file.
			if (File.Exists (f)) {
				try {
					return ReadLicense (f);
				} catch {
				}
			}

			return new DalsatoLicense ();
		}

		/**
		 * Reads the specified license file.
		 */
		public static DalsatoLicense ReadLicense (string filename) {

			StreamReader r = null;
			DalsatoLicense l = null;

			try {
				XmlSerializer x = new XmlSerializer (typeof (DalsatoLicense));
				string s = Path.Combine 
					(Environment.GetFolderPath 
						(Environment.SpecialFolder.ApplicationData), 
					DalsatoPath);
				r = new StreamReader (filename);
				l = (DalsatoLicense) x.Deserialize (r);
			} catch (FileNotFoundException e) {
				throw new LicenseException 
					("Could not read license file ("+e.Message+")", e);
			} finally {
				if (r != null) { r.Close (); }
			}
			return l;

		}

	}

} 
