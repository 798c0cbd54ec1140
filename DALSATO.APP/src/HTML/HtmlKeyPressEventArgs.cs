using System;
using mshtml;

namespace DALSATO.APP.HTML
{
    /// <summary>
    /// An event argument carrying the HTML event object of a key press.
    /// </summary>
    public class HtmlKeyPressEventArgs : EventArgs
    {
        private IHTMLEventObj m_ev;

        /// <summary>
        /// Creates new key press eveent.
        /// </summary>
        /// <param name="ev">Event object.</param>
        public HtmlKeyPressEventArgs(ref IHTMLEventObj ev)
            : base()
        {
            // The parameter is passed by ref, but only the reference it holds at construction is
            // stored.
            m_ev = ev;
        }

        /// <summary>
        /// Gets event object.
        /// </summary>
        public IHTMLEventObj HtmlEventObject
        {
            // Handlers get the same live event object that was passed in, not a copy.
            get { return m_ev; }
        }
    }
}
