using System;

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
    /// Provides data when text is moved by drag and drop.
    /// </summary>
    public class TextDropEventArgs : EventArgs
    {
        internal TextDropEventArgs(Documents.C1TextPointer position)
        {
            Position = position;
        }

        /// <summary>
        /// Gets a pointer to where the text is dropped.
        /// </summary>
        public Documents.C1TextPointer Position
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a flag indicating whether this event was handled.
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }
    }
}
