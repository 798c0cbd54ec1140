/*
 * Declares two exception classes derived from ApplicationException, each with a message-only
 * constructor and a constructor that also wraps an inner exception.
 */
using System;

namespace DALSATO.GEN
{
    public class GeneratorException : ApplicationException
    {
        public GeneratorException(string s) : base(s) { }
        /// <summary>
        /// The ex argument becomes InnerException, so the underlying failure and its stack trace
        /// stay available to callers.
        /// </summary>
        public GeneratorException(string s, System.Exception ex) : base(s, ex) { }
    }

    public class LicenseException : ApplicationException
    {
        public LicenseException(string s) : base(s) { }
        public LicenseException(string s, System.Exception ex) : base(s, ex) { }
    }
}
