/*
 * Static string helpers for picking a value by a condition and changing case; the two-argument If
 * returns an empty string when the condition is false.
 */
using System;

namespace DALSATO.GEN {
	public class Format {

		public static string If (bool condition, string v1, string v2) {
			return condition ? v1 : v2;
		}

		public static string If (bool condition, string v1) {
			return condition ? v1 : "";
		}

		public static string ToUpper (string v1) {
			return v1.ToUpper ();
		}

		public static string ToLower (string v1) {
			return v1.ToLower ();
		}

	}

} 
