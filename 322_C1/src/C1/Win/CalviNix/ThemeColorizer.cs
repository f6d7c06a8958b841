/*
 * Sets a control's background colour from a visual style, giving four Office styles fixed colours
 * and every other style white.
 */
using System.Drawing;
using System.Windows.Forms;

#nullable disable
namespace C1.Win.CalviNix
{
  internal static class ThemeColorizer
  {
    internal static void ApplyVisualStyleBackColor(Control control, VisualStyle style)
    {
      // White stays for any style not matched below.
      System.Drawing.Color color = System.Drawing.Color.White;
      switch (style)
      {
        case VisualStyle.Office2007Black:
          color = System.Drawing.Color.Gray;
          break;
        case VisualStyle.Office2010Black:
          // Alpha 255 makes each custom colour fully opaque.
          color = System.Drawing.Color.FromArgb((int) byte.MaxValue, 90, 90, 90);
          break;
        case VisualStyle.Office2010Blue:
          color = System.Drawing.Color.FromArgb((int) byte.MaxValue, 207, 221, 238);
          break;
        case VisualStyle.Office2010Silver:
          color = System.Drawing.Color.FromArgb((int) byte.MaxValue, 226, 230, 234);
          break;
      }
      control.BackColor = color;
    }
  }
}
