using System;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Provides a data when navigating to hyperlink.
    /// </summary>
    public class RequestNavigateEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestNavigateEventArgs"/> class.
        /// </summary>
        /// <param name="hyperlink">Hyperlink instance.</param>
        public RequestNavigateEventArgs(C1Hyperlink hyperlink)
        {
            // The hyperlink is stored as given, null included, and cannot be replaced afterwards
            // because the setter is private.
            Hyperlink = hyperlink;
        }

        /// <summary>
        /// Gets a hyperlink instance.
        /// </summary>
        public C1Hyperlink Hyperlink
        {
            get;
            private set;
        }
    }
}
