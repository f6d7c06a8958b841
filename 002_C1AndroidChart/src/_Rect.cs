/*
 * A mutable rectangle value type stored as left, top, width and height, with edge-inclusive hit
 * and overlap tests, growth about its center, and clipping to another rectangle.
 */
using System;
using System.ComponentModel;

namespace C1.Android.Chart
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct _Rect
  {
    public double Left, Top, Width, Height;
    /// <summary>
    /// The default all-zero value, also returned when there is no result.
    /// </summary>
    public static _Rect Empty;

    public double Right { get { return Left + Width; }}
    public double Bottom { get { return Top + Height; }}

    public _Rect(double l, double t, double w, double h)
    {
      Left = l; Top = t; Width = w; Height = h;
    }

    /// <summary>
    /// Points on the edges count as inside.
    /// </summary>
    public bool Contains(double x, double y)
    {
      return x >= Left && x <= Right && y >= Top && y <= Bottom;
    }

    public static bool operator ==(_Rect rect1, _Rect rect2)
    {
      return rect1.Left == rect2.Left && rect1.Top == rect2.Top && rect1.Width == rect2.Width && rect1.Height == rect2.Height;
    }

    public static bool operator !=(_Rect rect1, _Rect rect2)
    {
      return !(rect1 == rect2);
    }

    public override bool Equals(object obj)
    {
      if (!(obj is _Rect))
        return false;

      var rect = (_Rect)obj;
      return this == rect;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Rectangles that only touch at an edge count as intersecting.
    /// </summary>
    public bool Intersect(_Rect rect)
    {
      if (rect.Left > this.Right || rect.Right < this.Left || rect.Top > this.Bottom || rect.Bottom < this.Top)
      {
        return false;
      }
      return true;
    }

    public override string ToString()
    {
      // Shows right and bottom, not width and height.
      return "[" + Left.ToString() + ", " + Top.ToString() + ", " + Right.ToString() + ", " + Bottom.ToString() + "]";
    }

    public void Inflate(double dx, double dy)
    {
      Left -= dx;
      Width += dx * 2;
      Top -= dy;
      Height += dy * 2;
    }

    /// <summary>
    /// Returns the overlap, which is zero-sized when edges just touch, or Empty when the rectangles
    /// are apart.
    /// </summary>
    public static _Rect Intersect(_Rect a, _Rect b)
    {
      double l = Math.Max(a.Left, b.Left);
      double r = Math.Min(a.Right, b.Right);
      double t = Math.Max(a.Top, b.Top);
      double btm = Math.Min(a.Bottom, b.Bottom);

      if (r >= l && btm >= t)
        return new _Rect(l, t, r - l, btm - t);
      
      return _Rect.Empty;
    }
  }
}
