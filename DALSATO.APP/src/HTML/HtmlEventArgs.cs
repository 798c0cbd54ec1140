using mshtml;

namespace DALSATO.APP.HTML
{
    /// <summary>
    /// A class to handle most events (click, doubleclick, to name a few)
    /// </summary>
    public class HtmlEventArgs
    {
        /// <summary>
        /// eventargs Structure
        /// </summary>
        public IHTMLEventObj Event;

        /// <summary>
        /// Handles Eventing for the HTML Editor
        /// </summary>
        /// <param name="Event">mshtml.IHTMLEventObj</param>
        public HtmlEventArgs(IHTMLEventObj Event) : base()
		{
			// This is a public field, so handlers can replace the event object after construction.
			this.Event = Event;
		}
    }
}
