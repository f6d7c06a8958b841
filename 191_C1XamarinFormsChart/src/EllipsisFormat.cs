/*
 * Internal flag set in which Middle's value 3 equals End | Start.
 */
using System;

namespace C1.Xamarin.Forms.Chart
{
    [Flags]
    internal enum EllipsisFormat
    {
        None = 0,
        End = 1,
        Start = 2,
        Middle = 3,
        Path = 4,
        Word = 8
    }
}
