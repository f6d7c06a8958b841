/*
 * Byte bit flags for bold, italic and underline that can be combined.
 */
using System;

namespace C1.ZenraFen
{
	[Flags]
	internal enum FontStyleFlags : byte
    {
	    Bold = 1,
	    Italic = 2,
	    Underline = 4
    }
}
