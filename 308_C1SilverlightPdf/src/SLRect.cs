/*
 * Rectangle helpers: Union returns the smallest rectangle that covers both inputs, and Inflate
 * grows a rectangle evenly about its center.
 */
using System;
using System.Windows;

namespace C1.Silverlight.Pdf
{
  internal class SLRect 
  {
    public static Rect Union(Rect rc1, Rect rc2)
    {
      double left = Math.Min(rc1.X, rc2.X);
      double top = Math.Min(rc1.Y, rc2.Y);
      return new Rect(left, top,
        Math.Max(rc1.Right, rc2.Right) - left, Math.Max(rc1.Bottom, rc2.Bottom) - top);
    }

    public static Rect Inflate(Rect rc, double cx, double cy)
    {
      // Half of each added size goes on each side; for example, X=10, Width=4 and cx=2 give X=9,
      // Width=6.
      return new Rect(rc.X - cx / 2, rc.Y - cy / 2, rc.Width + cx, rc.Height + cy);
    }
  }
}
