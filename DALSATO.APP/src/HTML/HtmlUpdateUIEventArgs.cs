using System;
using mshtml;

namespace DALSATO.APP.HTML
{
    /// <summary>
    /// An event argument carrying the element that is current in the HTML editor.
    /// </summary>
    public class HtmlUpdateUIEventArgs : EventArgs
    {
        /// <summary>
        /// This stays null until a handler or caller sets the property, because the constructor
        /// takes no element.
        /// </summary>
        private IHTMLElement mcurrentElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="DALSATO.APP.HTML.HtmlUpdateUIEventArgs"/> class.
        /// </summary>
        public HtmlUpdateUIEventArgs()
        {
        }

        /// <summary>
        /// Gets the current element.
        /// </summary>
        /// <value>The current element.</value>
        public IHTMLElement currentElement
        {
            get { return mcurrentElement; }
            // The setter is public, so the element can be assigned after the arguments are
            // created.
            set { mcurrentElement = value; }
        }
    }
}
