/*
 * Font style bits that combine, for example Bold | Italic = 0x3.
 */
using System;

namespace C1.Xaml.Word
{
    [Flags]
    public enum RtfFontStyle
    {
        Bold = 0x1,
        Italic = 0x2,
        /// <summary>
        /// Regular is zero, meaning no style bit is set.
        /// </summary>
        Regular = 0x0,
        Strikeout = 0x8,
        Underline = 0x4
    }
}
