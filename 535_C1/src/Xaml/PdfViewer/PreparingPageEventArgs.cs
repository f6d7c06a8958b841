using System;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the information about preparing item.
    /// </summary>
    public class PreparingPageEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; only the viewer creates it, as a signal that a page is being prepared.
        /// </summary>
        internal PreparingPageEventArgs()
        {

        }
    }
}
