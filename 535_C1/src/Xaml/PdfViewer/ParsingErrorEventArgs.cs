using System;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the exception information while parsing a document.
    /// </summary>
    public class ParsingErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Only the viewer creates these arguments; the exception is passed through unchanged.
        /// </summary>
        internal ParsingErrorEventArgs(Exception ex)
        {
            ParsingException = ex;
        }
        /// <summary>
        /// Gets the Exception generated in parsing PDF.
        /// </summary>
        public Exception ParsingException { get; internal set; }
    }
}
