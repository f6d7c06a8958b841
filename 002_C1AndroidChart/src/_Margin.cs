/*
 * A margin that shrinks a rectangle inward. Apply works on a copy, so rect 0,0,100,50 with all
 * margins 10 returns 10,10,80,30.
 */
using System.ComponentModel;

namespace C1.Android.Chart
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  
  public struct _Margin
  {
    public double Left, Right, Top, Bottom;

    public _Rect Apply(_Rect rect)
    {
      rect.Left += Left;
      rect.Top += Top;
      rect.Width -= Left + Right;
      rect.Height -= Top + Bottom;
      return rect;
    }
  }
}
