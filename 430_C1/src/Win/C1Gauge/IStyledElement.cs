/*
 * Supplies a font, foreground and background colors, and repaint requests.
 */
using System.Drawing;

namespace C1.Win.C1Gauge
{
  internal interface IStyledElement
  {
    Font Font { get; }

    Color ForeColor { get; }

    Color BackColor { get; }

    void Invalidate();
  }
}
