using System;
using Windows.Foundation;

#if !MAUI
using Point = Windows.Foundation.Point;
#elif __IOS__
using Point = CoreGraphics.CGPoint;
#else
using Point = System.Drawing.Point;
#endif

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Provides data when the text is moved by drag and drop.
    /// </summary>
    public class TextDragMoveEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a pointer to where the text is moved.
        /// </summary>
        public C1.Xaml.RichTextBox.Documents.C1TextPointer Position
        {
            get;
            set;
        }
    }
}
