using System;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Provides data for the <see cref="PdfViewer.PreparedPage"/> event.
    /// </summary>
    public class PreparedPageEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; the event itself signals that preparation has finished.
        /// </summary>
        internal PreparedPageEventArgs()
        {
        }
    }
}
