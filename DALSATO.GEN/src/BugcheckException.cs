/*
 * Exception type that only carries a message to the base Exception.
 */
using System;

namespace DALSATO.GEN {
	public class BugcheckException : Exception {

		public BugcheckException (string s) : base (s) { }

	}

} 
