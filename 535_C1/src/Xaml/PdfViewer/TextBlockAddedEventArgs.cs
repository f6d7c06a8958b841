using System;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the information about rendered text in document.
    /// </summary>
    public class TextBlockAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Only the viewer creates it; TextBlock stays null until set internally.
        /// </summary>
        internal TextBlockAddedEventArgs()
        {

        }
        /// <summary>
        /// Gets a TextBlock object.
        /// </summary>
        public TextBlock TextBlock { get; internal set; }
    }
}
