/*
 * Draws a placeholder for a WebBrowser owner in place of its page: a dark frame crossed by two
 * diagonals, with the document title centered. RenderTo then returns false.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
  internal class WebBrowserDrawToBitmapHelper:DrawToBitmapHelper
  {
      public WebBrowser WebBrowser
      {
          get
          {
              return _owner as WebBrowser;
          }
      }


      internal override bool RenderTo(System.Drawing.Graphics g, System.Drawing.Rectangle bounds)
      {
          // Shrinking by one pixel keeps the right and bottom edges inside bounds, since
          // DrawRectangle covers Width + 1 by Height + 1 pixels.
          bounds.Width -= 1;
          bounds.Height -= 1;
          g.DrawRectangle(SystemPens.ControlDark, bounds);
          g.DrawLine(SystemPens.ControlDark, bounds.Location, new Point(bounds.Width, bounds.Height));
          g.DrawLine(SystemPens.ControlDark, new Point(bounds.Width, 0), new Point(0, bounds.Height));
          g.DrawString(WebBrowser.DocumentTitle, Owner.Font, SystemBrushes.ControlDark, bounds,
              new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center });
          return false;
      }
  }
}
