using System;
using System.Windows.Controls;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Provides data for the <see cref="PdfViewer.TextBlockAdded"/> event.
    /// </summary>
    public class TextBlockAddedEventArgs : EventArgs
    {
        /// <summary>
        /// TextBlock is filled in after construction by the library before the event is raised.
        /// </summary>
        internal TextBlockAddedEventArgs()
        {
        }

        /// <summary>
        /// Gets a <see cref="TextBlock"/> that represents the text in the text layer associated
        /// with the event.
        /// </summary>
        public TextBlock TextBlock { get; internal set; }
    }
}
