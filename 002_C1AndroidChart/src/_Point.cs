/*
 * A mutable point value type in doubles, with a copy helper and a bracketed text form.
 */
using System.ComponentModel;

namespace C1.Android.Chart
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct _Point
  {
    public double X, Y;

    public _Point(double x, double y)
    {
      X = x;
      Y = y;
    }

    public _Point Clone()
    {
      return new _Point(X, Y);
    }

    public override string ToString()
    {
      return "[" + X.ToString() + ", " + Y.ToString() + "]";
    }
  }
}
