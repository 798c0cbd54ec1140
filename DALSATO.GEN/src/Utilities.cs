using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;

namespace DALSATO.GEN {
	public class Utilities {

		/// <summary>
		/// Replaces every occurrence of find, ignoring case, with replace. A null or empty find
		/// leaves the path as it is.
		/// </summary>
		public static string SubstitutePath (string path, string find, string replace) {
			if (path == null || find == null || find.Length == 0) {
				return path;
			}
			return Regex.Replace (path, Regex.Escape (find), 
				(replace == null ? "" : replace).Replace ("$", "$$"), RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// The bytes of an assembly, so it can be loaded without locking the file.
		/// </summary>
		public static byte[] LoadAssemblyFile (string filename) {
			return File.ReadAllBytes (filename);
		}

		/// <summary>
		/// Escapes text for a C# string literal.
		/// </summary>
		public static string Esc (string s) {
			if (s == null) { return ""; }
			return s.Replace ("\\", "\\\\").Replace ("\"", "\\\"").Replace ("\t", "\\t")
				.Replace ("\r", "\\r").Replace ("\n", "\\n");
		}

		/// <summary>
		/// Undoes the escaped backslashes and quotes of Esc.
		/// </summary>
		public static string DeEsc (string s) {
			if (s == null) { return ""; }
			StringBuilder r = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length && (s[i + 1] == '\\' || s[i + 1] == '"')) {
					i++;
				}
				r.Append (s[i]);
			}
			return r.ToString ();
		}

		public static bool IsWhitespace (char c) {
			return Char.IsWhiteSpace (c);
		}

		public static string[] SplitLine (string line, char separator) {
			return SplitLine (line, separator, false);
		}

		/// <summary>
		/// Splits on the separator outside double quotes; empty tokens are dropped. The quotes are
		/// removed unless keepquotes is set. For example 'a "b c" d' gives a, b c and d.
		/// </summary>
		public static string[] SplitLine (string line, char separator, bool keepquotes) {
			ArrayList tokens = new ArrayList ();
			StringBuilder token = new StringBuilder ();
			bool quoted = false;

			foreach (char c in line) {
				if (c == '"') {
					quoted = !quoted;
					if (keepquotes) { token.Append (c); }
				} else if (c == separator && !quoted) {
					if (token.Length > 0) { tokens.Add (token.ToString ()); }
					token.Length = 0;
				} else {
					token.Append (c);
				}
			}
			if (token.Length > 0) { tokens.Add (token.ToString ()); }
			return (string[]) tokens.ToArray (typeof (string));
		}

	}

}
