/*
 * Elements that paint onto a Graphics and report whether they are ready to draw.
 */
using System.Drawing;

namespace C1.Win.C1Gauge
{
  internal interface IDrawable
  {
    void Draw(Graphics g, bool highQuality);

    bool IsReady();
  }
}
