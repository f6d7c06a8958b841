/*
 * Values for the large-arc and sweep flags of an SVG arc.
 */
using System;

namespace C1.Svg
{
    [Flags]
    internal enum SvgArcSize
    {
        Small = 0,
        Large = 1,
    }

    [Flags]
    internal enum SvgArcSweep
    {
        Negative = 0,
        Positive = 1,
    }
}
