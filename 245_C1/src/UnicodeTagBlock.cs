/*
 * Declares a static int-to-int lookup map and two integer range bounds.
 */
using System.Collections.Generic;

internal static partial class UnicodeTagBlock
{
    private static readonly Dictionary<int, int> lookup;
    private const int RangeStart = 917760;
    private const int RangeEnd = 917999;
}
