/*
 * Byte flags combined by OR; for example, bold italic is 0x03.
 */
using System;

namespace C1.ZenraFen
{
    [Flags]
    internal enum XLFontFlags : byte
    {
        Bold = 0x01,
        Italic = 0x02,
        Strikeout = 0x04,
    }
}
