/*
 * Draws a 50% black-and-white hatch straight onto a control's surface. It erases the previously
 * drawn rectangle by invalidating its area and repainting before drawing the next one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class HatchRectanglePainter
{
  private Rectangle invalidRect;
  private Control grid;

  private static Brush hatchBrush;
  internal HatchRectanglePainter(Control grid)
  {
    this.grid = grid;
    invalidRect = Rectangle.Empty;
    // The brush is static, so every instance shares one brush, created by the first constructor
    // call.
    if (hatchBrush == null)
      hatchBrush = new System.Drawing.Drawing2D.HatchBrush(HatchStyle.Percent50, Color.Black, Color.White);
  }

  internal void Clear()
  {
    Update(Rectangle.Empty);
  }
  internal void Update(Rectangle rc)
  {
    if (!invalidRect.Equals(rc))
    {
      // now invalidate previous rect and paint next
      if (invalidRect.Width > 0 && invalidRect.Height > 0)
      {
        grid.Invalidate(invalidRect);
        // The synchronous repaint has to finish before the new fill. Otherwise a pending paint of
        // an overlapping old area could later wipe the new hatch.
        grid.Update();
      }
      // if rc.Width, rc.Height is ok, draw
      if (rc.Width > 0 && rc.Height > 0)
      {
        using (Graphics g = grid.CreateGraphics())
        {
          g.FillRectangle(hatchBrush, rc);
        }
      }
      invalidRect = rc;
    }
  }

}
