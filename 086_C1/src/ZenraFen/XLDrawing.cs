/*
 * Declares short shape flag bits and vertical alignment codes 1 to 4, where 0 names no member.
 */
using System;
using System.Windows.Forms;

namespace C1.ZenraFen
{
	[Flags]
	internal enum ShapeFlags : short
    {
	    Locked = 1,
	    Printable = 16,
	    AutoFill = 8192,
	    AutoLine = 16384
    }

	internal enum VerticalAlignment : short
    {
	    Top = 1,
	    Middle = 2,
	    Bottom = 3,
	    Justify = 4
    }
}
