using System;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Provides data for the <see cref="PdfViewer.PreparingPage"/> event.
    /// </summary>
    public class PreparingPageEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; the event only signals that preparation has started.
        /// </summary>
        internal PreparingPageEventArgs()
        {
        }
    }
}
