// In no part: the colour tests 155's RTF filter (C1.TalleRen.RtfFilter) calls on a colour (IsColorTransparent,
// IsColorWhite), over Utils' static tests of the same names. Compiled only with -p:TryCore=1.
using System.Drawing;

namespace C1.FenleVel
{
    internal static class ColorTests
    {
        /// <summary>Whether the colour paints nothing (Utils.IsColorTransparent).</summary>
        public static bool IsColorTransparent(this Color color)
        {
            return Utils.IsColorTransparent(color);
        }

        /// <summary>Whether the colour is white (Utils.IsColorWhite).</summary>
        public static bool IsColorWhite(this Color color)
        {
            return Utils.IsColorWhite(color);
        }
    }
}
