/*
 * Combinable page-break flags for a style, and whether text runs normally, up or down.
 */
using System;

namespace C1.Framework
{
    [Flags]
    internal enum StyleFlags : byte
    {
        None = 0,
        PageBreakBefore = 1,
        PageBreakAfter = 2,
    }

    internal enum TextDirection : byte
    {
        Normal = 0,
        Up = 1,
        Down = 2,
    }
}
