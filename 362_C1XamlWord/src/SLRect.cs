using System;
#if WINDOWS_UWP
using Windows.Foundation;
using Real = System.Double;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Real = System.Single;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    internal class SLRect
    {
        /// <summary>
        /// Unlike Rect.Union, this ignores Empty semantics and spans the outer edges of both
        /// coordinate sets.
        /// </summary>
        public static Rect Union(Rect rc1, Rect rc2)
        {
            double left = Math.Min(rc1.X, rc2.X);
            double top = Math.Min(rc1.Y, rc2.Y);
            return new Rect(
                (Real)(left),
                (Real)(top),
                (Real)(Math.Max(rc1.Right, rc2.Right) - left),
                (Real)(Math.Max(rc1.Bottom, rc2.Bottom) - top));
        }

        public static Rect Intersect(Rect rc1, Rect rc2)
        {
            Rect result = new Rect(rc1.X, rc1.Y, rc1.Width, rc1.Height);
            result.Intersect(rc2);
            return result;
        }

        public static bool Contains(Rect rc1, Rect rc2)
        {
            // rc2 lies inside rc1 exactly when clipping it to rc1 leaves it unchanged.
            return SLRect.Intersect(rc1, rc2) == rc2;
        }

        public static Rect Inflate(Rect rc, double cx, double cy)
        {
            // The totals cx and cy are split between both sides, so each edge moves by half. A
            // 10x10 rect with cx 4 becomes 14 wide and starts 2 further left.
            return new Rect((Real)(rc.X - cx / 2), (Real)(rc.Y - cy / 2), (Real)(rc.Width + cx), (Real)(rc.Height + cy));
        }
    }
}
