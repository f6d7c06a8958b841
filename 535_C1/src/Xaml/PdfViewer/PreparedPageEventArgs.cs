using System;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the information about prepared item.
    /// </summary>
    public class PreparedPageEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; only the viewer creates it, as a signal that a page is prepared.
        /// </summary>
        internal PreparedPageEventArgs()
        {

        }
    }
}
