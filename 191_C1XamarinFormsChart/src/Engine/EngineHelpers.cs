// Written from their callers: the Xamarin.Forms forms of the chart engine's helpers that the other platforms' charts
// hold (038_C1UWPChart, 002_C1AndroidChart): the horizontal alignment codes of a drawing style, the angle and segment
// math of the hit tests, and Clone on a point (the engine's _Point is Xamarin.Forms.Point here).
using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// The codes of <see cref="_Style.HAlign"/>: 0 is left, 2 is right, anything else is centred.
    /// </summary>
    internal static class Alignment
    {
        public const int Near = 0;
        public const int Center = 1;
        public const int Far = 2;
    }

    internal static class MathUtils
    {
        /// <summary>
        /// The angle brought into [-180, 180).
        /// </summary>
        public static double ClampAngle(double angle)
        {
            var angle2 = (angle + 180) % 360 - 180;
            if (angle2 < -180)
                angle2 += 360;
            return angle2;
        }

        /// <summary>
        /// The distance from (x, y) to the segment from (x1, y1) to (x2, y2).
        /// </summary>
        public static double DistanceToSegement(double x, double y, double x1, double y1, double x2, double y2)
        {
            var dx = x2 - x1;
            var dy = y2 - y1;
            var l2 = dx * dx + dy * dy;
            var t = l2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - x1) * dx + (y - y1) * dy) / l2));
            var px = x1 + t * dx - x;
            var py = y1 + t * dy - y;
            return Math.Sqrt(px * px + py * py);
        }
    }

    internal static class PointEx
    {
        public static Point Clone(this Point point) => point;
    }
}
