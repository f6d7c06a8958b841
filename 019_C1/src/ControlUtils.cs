/*
 * Static helpers for the scalable controls: a screen-space test of the cursor against a control,
 * point and size scaling rounded to whole pixels, and a one-pixel rectangular outline.
 */
#pragma warning disable 109
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;

internal static class ControlUtils
{
    public static bool IsCursorOver(Control control)
    {
        bool result;
        // A control without a parent is never reported under the cursor. Otherwise its bounds,
        // which are in parent coordinates, are converted to screen coordinates through the parent.
        if (control.Parent == null)
        {
            result = false;
        }
        else
        {
            Point position = Cursor.Position;
            result = control.Parent.RectangleToScreen(control.Bounds).Contains(position);
        }
        return result;
    }

    public static Point ScalePoint(Point point, float scale)
    {
        // Math.Round rounds halves to even, so (3, 5) at scale 1.5 gives (4.5, 7.5), which becomes
        // (4, 8).
        return new Point((int)Math.Round((double)((float)point.X * scale)), (int)Math.Round((double)((float)point.Y * scale)));
    }

    public static Size ScaleSize(Size size, float scale)
    {
        return new Size((int)Math.Round((double)((float)size.Width * scale)), (int)Math.Round((double)((float)size.Height * scale)));
    }

    public static void DrawBorder(Graphics graphics, int x, int y, int width, int height, Color color)
    {
        using (Brush brush = new SolidBrush(color))
        {
            // Four 1-pixel strips cover the edges inclusively; with width 10 the right strip is at
            // x + 9.
            graphics.FillRectangle(brush, x, y, 1, height);
            graphics.FillRectangle(brush, x, y, width, 1);
            graphics.FillRectangle(brush, x + width - 1, y, 1, height);
            graphics.FillRectangle(brush, x, y + height - 1, width, 1);
        }
    }
}
