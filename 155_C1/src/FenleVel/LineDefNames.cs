// In no part: the names 015's shapes, field fragments, exporters and 155's field give 019's LineDef drawing (DrawLine,
// DrawRectangle, DrawEllipse, DrawPath, DrawPie, DrawArc, CreatePen, IsEmpty), as extension methods over 019's
// (DrawGraphicsLine..., CreateLinePen, HasNoColor): the line's own colours unless others are given, a background
// line under the styled one.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.FenleVel
{
    internal static class LineDefNames
    {
        public static void DrawLine(this LineDef line, Graphics g, float width, int x1, int y1, int x2, int y2)
        {
            line.DrawGraphicsLineDefault(g, width, x1, y1, x2, y2);
        }

        public static void DrawLine(this LineDef line, Graphics g, float width, Color color, Color backColor, int x1, int y1, int x2, int y2)
        {
            line.DrawGraphicsLine(g, width, color, backColor, x1, y1, x2, y2);
        }

        public static void DrawRectangle(this LineDef line, Graphics g, float width, int x, int y, int cx, int cy)
        {
            line.DrawGraphicsRectangleDefault(g, width, x, y, cx, cy);
        }

        public static void DrawEllipse(this LineDef line, Graphics g, float width, int x, int y, int cx, int cy)
        {
            line.DrawGraphicsEllipseDefault(g, width, x, y, cx, cy);
        }

        public static void DrawPath(this LineDef line, Graphics g, float width, GraphicsPath path)
        {
            line.DrawGraphicsPathDefault(g, width, path);
        }

        public static void DrawPath(this LineDef line, Graphics g, float width, Color color, Color backColor, GraphicsPath path, bool flat1, bool flat2)
        {
            line.DrawGraphicsPath(g, width, color, backColor, path, flat1, flat2);
        }

        public static void DrawPie(this LineDef line, Graphics g, float width, Rectangle rect, float startAngle, float sweepAngle)
        {
            line.DrawGraphicsPieDefault(g, width, rect, startAngle, sweepAngle);
        }

        public static void DrawArc(this LineDef line, Graphics g, float width, Rectangle rect, float startAngle, float sweepAngle)
        {
            line.DrawGraphicsArcDefault(g, width, rect, startAngle, sweepAngle);
        }

        /// <summary>A pen of the line's colour and dash style (flat or square ends).</summary>
        public static Pen CreatePen(this LineDef line, float width, bool flat1, bool flat2)
        {
            return line.CreateLinePen(width, flat1, flat2);
        }

        /// <summary>Whether the line draws nothing: it has neither a colour nor a background colour.</summary>
        public static bool IsEmpty(this LineDef line)
        {
            return line.HasNoColor();
        }
    }
}
