/*
 * A width and height pair in doubles with a bracketed text form.
 */
using System.ComponentModel;

namespace C1.Android.Chart
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct _Size
  {
    public double Width, Height;

    public _Size(double w, double h)
    {
      Width = w; Height = h;
    }

    public override string ToString()
    {
      return "[" + Width.ToString() + "," + Height.ToString() + "]";
    }
  }
}
