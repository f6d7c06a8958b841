using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Arguments for <see cref="C1RichTextBox.RequestNavigate"/>
    /// </summary>
    public class RequestNavigateEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestNavigateEventArgs"/> class.
        /// </summary>
        /// <param name="hyperlink">Details about url user click.</param>
        public RequestNavigateEventArgs(C1Hyperlink hyperlink)
        {
            // Stored as given with no null check, so handlers should be prepared for a null
            // Hyperlink.
            Hyperlink = hyperlink;
        }

        /// <summary>
        /// Gets details about url user click.
        /// </summary>
        public C1Hyperlink Hyperlink { get; private set; }
    }
}
