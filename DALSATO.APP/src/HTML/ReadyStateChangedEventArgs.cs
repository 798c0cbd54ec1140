using System;

namespace DALSATO.APP.HTML
{
    /// <summary>
    /// An event argument carrying the new ready state of the window.
    /// </summary>
    public class ReadyStateChangedEventArgs : EventArgs
    {
        #region Private variables
        private string mReadyState;
        #endregion //Private variables

        /// <summary>
        /// Creates new window ready state changed event arguments.
        /// </summary>
        /// <param name="readystateVal"></param>
        public ReadyStateChangedEventArgs(string readystateVal)
            : base()
        {
            // The string is stored as given, with no check of its value, and may be null.
            mReadyState = readystateVal;
        }

        /// <summary>
        /// Gets window ready state.
        /// </summary>
        public string ReadyState
        {
            // This is read-only, so the state is fixed when the arguments are created.
            get { return this.mReadyState; }
        }
    }
}
