using System.ComponentModel;

namespace DALSATO.APP.HTML
{
    /// <summary>
    /// This event occured before HTML Editor navigating to an url.
    /// </summary>
    public class BeforeNavigateEventArgs : CancelEventArgs
    {
        private string pTarget = string.Empty;
        private string pNewTarget = string.Empty;

        /// <summary>
        /// Creates new instance of BeforeNavigateEventArgs class with specified value.
        /// </summary>
        /// <param name="Target">Then url to navigate.</param>
        public BeforeNavigateEventArgs(string Target)
            : base()
        {
            // Both fields start from the same URL, so an unchanged revision is the original
            // target.
            pTarget = Target;
            pNewTarget = Target;
        }

        /// <summary>
        /// Gets the url to navigate.
        /// </summary>
        [Description("Gets the URL that will be navigated to.")]
        public string Target
        {
            get { return pTarget; }
        }

        /// <summary>
        /// Gets/Sets the url to navigate.
        /// </summary>
        [Description("Gets/Sets the revised URL that will be used to navigate.")]
        public string NewTarget
        {
            // The getter and setter both use pTarget, so assigning a revised URL also changes what
            // Target returns.
            get { return pTarget; }
            // Cancel, inherited from CancelEventArgs, is separate from this value and defaults to
            // false.
            set { pTarget = value; }
        }
    }
}
