/*
 * Small geometry helpers for Windows.Foundation.Rect.
 */
using System;
using System.Linq;
using Windows.Foundation;

namespace C1.Xaml.Pdf
{
    internal class SLRect
    {
        /// <summary>
        /// Returns the smallest rectangle covering both inputs; for example, (0,0,10,10) and
        /// (5,5,10,10) give (0,0,15,15).
        /// </summary>
        public static Rect Union(Rect rc1, Rect rc2)
        {
            double x = Math.Min(rc1.X, rc2.X);
            double y = Math.Min(rc1.Y, rc2.Y);
            return new Rect(
                x,
                y,
                Math.Max(rc1.Right, rc2.Right) - x,
                Math.Max(rc1.Bottom, rc2.Bottom) - y);
        }

        /// <summary>
        /// cx and cy are the total growth, split evenly between opposite sides. For example,
        /// (10,10,20,20) inflated by 4 and 2 gives (8,9,24,22).
        /// </summary>
        public static Rect Inflate(Rect rc, double cx, double cy)
        {
            return new Rect(
                rc.X - cx / 2,
                rc.Y - cy / 2,
                rc.Width + cx,
                rc.Height + cy);
        }
    }
}
