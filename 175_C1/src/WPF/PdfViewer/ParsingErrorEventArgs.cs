using System;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Provides data for the <see cref="PdfViewer.ParsingError"/> event.
    /// </summary>
    public class ParsingErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Only created inside the library; the exception is stored as passed and may be null.
        /// </summary>
        internal ParsingErrorEventArgs(System.Exception ex)
        {
            ParsingException = ex;
        }
        /// <summary>
        /// Gets the exception associated with this event.
        /// </summary>
        public Exception ParsingException { get; internal set; }
    }
}
