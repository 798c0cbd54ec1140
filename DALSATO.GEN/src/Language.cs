/*
 * Language definitions are XML files in DalsatoConfig's template path, each named after the
 * upper-cased language with a .language extension. Loaded objects are kept in two static stores:
 * cache, the array from one full directory scan, and name, keyed by the upper-cased Name field.
 * LoadLanguage checks name before reading a file, and ValidLanguage checks the disk until the full
 * scan has run.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections; 
using System.Xml.Serialization;

namespace DALSATO.GEN {
	/// <summary>
	/// Stores the various keywords which may occur in the
	/// source file being compiled. This structure is built in
	/// a number of routines, depending on the file type being
	/// compiled.
	/// </summary>
	public class Language {

		public string Name;
		public string FileMask;
		[XmlElement ("FileExtension")]
		public string[] FileExtension;
		public string LineNumberBegin;
		public string LineNumberEnd;
		public string UserCodeBegin;
		public string UserCodeEnd;
		public int TabSize;
		public string DisplayName;
		public enum LanguageType { PROCEDURAL, SGML, Programming = PROCEDURAL, Html = SGML }
		public bool CaseSensitive;
		public LanguageType Style;
		public string EscapeChar;
		public string[] SingleLineComments;
		public string[] MultiLineCommentBegin;
		public string[] MultiLineCommentEnd;
		public string Operators;
		public string[] StringDelimiters;
		public string[] ScopeBegin;
		public string[] ScopeEnd;
		public string[] Keywords;
		public string[] TagAttributeNames;
		public string[] TagEntities;
		public string TerminatorChar;

		private static Language[] cache = null;

		/// <summary>
		/// Clears only the array; name keeps its entries, so LoadLanguage still returns objects
		/// loaded earlier until the next full scan replaces the table.
		/// </summary>
		public static void Reset () {
			cache = null;
		}

		private static string LanguagePath {
			get {
				return DalsatoConfig.ReadConfig ().DalsatoTemplatePath;
			}
		}

		private static string GetFilename (string lang) {
			// For example, "cs" becomes CS.language under the template path.
			return Path.Combine (LanguagePath, lang.ToUpper () + ".language");
		}

		public static bool ValidLanguage (string lang) {
			if (cache == null) {
				return File.Exists (GetFilename (lang));
			}

			// Keys come from each file's Name field, not from its filename.
			if (name.ContainsKey (lang.ToUpper ())) {
				return true;
			}

			return false;
		}

		private static Hashtable name = new Hashtable ();

		public static Language[] LoadAllLanguages () {
			if (cache == null) {
				// A new table, so entries held from before a Reset are dropped.
				name = new Hashtable ();

				string[] filename = Directory.GetFiles 
					(LanguagePath, "*.language");

				Language[] lang = new Language [filename.Length];
				for (int x = 0; x < filename.Length; x++) {
					lang[x] = LoadLanguage 
						(Path.GetFileNameWithoutExtension (filename[x]));
					if (!name.ContainsKey (lang[x].Name.ToUpper ())) {
						name[lang[x].Name.ToUpper ()] = lang[x];
					}
				}
				cache = lang;
			}
			return cache;
		}

		/// <summary>
		/// Compares the extension against every listed extension, ignoring case; the first language
		/// in scan order wins, and null means nothing matched.
		/// </summary>
		public static Language LoadLanguageExtension (string extn) {
			Language[] l = LoadAllLanguages ();
			for (int x = 0; x < l.Length; x++) {
				if (l[x].FileExtension != null) {
					foreach (string s in l[x].FileExtension) {
						if (s.ToUpper () == extn.ToUpper ()) {
							return l[x]; 
						}
					}
				}
			}
			return null;
		}

		public static Language LoadLanguage (string lang) {
			if (name.ContainsKey (lang.ToUpper ())) {
				return (Language)name[lang.ToUpper ()];
			}

			Language language = null;
			StreamReader r = null;

			// Read or parse errors reach the caller; the finally block still closes the reader.
			try {
				XmlSerializer x = new XmlSerializer (typeof (Language));
				r = new StreamReader (GetFilename (lang));
				language = (Language) x.Deserialize (r);
				name[language.Name.ToUpper ()] = language;
			} finally {
				if (r != null) { r.Close (); }
			}
			return language;
		}
	}
} 
