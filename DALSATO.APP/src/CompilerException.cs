using System;

namespace DALSATO.APP
{
    /// <summary>
    /// Exceptions class for compiler
    /// </summary>
    public class CompilerException : System.ApplicationException
    {
        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="s">exception message</param>
        public CompilerException(string s)
            : base(s)
        {

        }
        /// <summary>
        /// Complete constructor
        /// </summary>
        /// <param name="s">exception message</param>
        /// <param name="ex">internal exception</param>
        public CompilerException(String s, Exception ex)
            : base(s, ex)
        {
        }
    }
}
