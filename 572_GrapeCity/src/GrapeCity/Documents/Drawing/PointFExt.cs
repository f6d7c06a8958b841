/*
 * Converts System.Drawing PointF values into Windows.Foundation points for the C1 path API, with a
 * nullable overload that turns null into null.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using Point = Windows.Foundation.Point;

namespace GrapeCity.Documents.Drawing
{
    internal static class PointFExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point ToC1Point(this PointF point)
        {
            // Float coordinates widen to double without loss.
            return new Point(point.X, point.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point? ToC1Point(this PointF? point)
        {
            return point == null
                ? (Point?) null
                : point.Value.ToC1Point();
        }
    }
}
