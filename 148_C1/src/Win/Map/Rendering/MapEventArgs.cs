/*
 * Event arguments passed down tracker chains: Handled stops further dispatch, ShouldRepaint asks
 * for a redraw, and the mouse variant wraps the WinForms mouse data.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Map.Rendering
{
  internal class MapMouseEventArgs : MapEventArgs
  {
    private readonly MouseEventArgs _eArgs;

    public MapMouseEventArgs(MouseEventArgs eArgs)
    {
      _eArgs = eArgs;
    }

    public MouseEventArgs EventArgs
    {
      get { return _eArgs; }
    }
  }

  internal class MapEventArgs
  {
    public bool Handled { get; set; }

    public bool ShouldRepaint { get; set; }
  }
}
