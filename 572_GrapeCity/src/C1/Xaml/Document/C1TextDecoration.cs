using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies underline, strikethrough text decoration of the <see cref="C1Win.BeldaTor.RenderText"/>.
    /// </summary>
    [Flags]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum C1TextDecoration
    {
        /// <summary>
        /// No text decoration.
        /// </summary>
        None = 0,

        /// <summary>
        /// Underline text decoration. A line that is drawn underneath text.
        /// </summary>
        Underline = 1,

        /// <summary>
        /// Strikeout text decoration.  A line that is drawn through the middle of text.
        /// </summary>
        Strikeout = 2,
    }
}
