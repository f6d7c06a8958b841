using System;
using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Specifies underline, strikethrough text decoration of the font.
    /// </summary>
    [Flags]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum FontStyle
    {
        /// <summary>
        /// Regular text.
        /// </summary>
        Regular = 0,

        /// <summary>
        /// Bold text.
        /// </summary>
        Bold = 0x01,

        /// <summary>
        /// Italic text.
        /// </summary>
        Italic = 0x02,

        /// <summary>
        /// Underlined text.
        /// </summary>
        Underline = 0x04,

        /// <summary>
        /// Strikethrough text.
        /// </summary>
        Strikeout = 0x08
    }
}
