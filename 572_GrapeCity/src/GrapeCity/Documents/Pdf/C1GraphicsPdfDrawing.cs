// The drawing calls the annotation kinds make when they have no appearance stream (lines, rectangles,
// ellipses and paths in System.Drawing colours and rectangles, dash patterns in line widths), handed to the built
// document surface C1Graphics (446) in its own types. Written from their callers (Annotations/Border.cs,
// CircleAnnotation.cs, SquareAnnotation.cs, InkAnnotation.cs, LinkAnnotation.cs, PolygonAnnotation.cs,
// TextMarkupAnnotation.cs, LineAnnotation.cs, RedactAnnotation.cs).
using System.Drawing;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Common;
using DocDashStyle = C1.Xaml.Document.DashStyle;
using FigureEnd = GrapeCity.Documents.Drawing.FigureEnd;

namespace GrapeCity.Documents.Pdf
{
    internal static class C1GraphicsPdfDrawing
    {
        internal static Windows.UI.Color ToUI(Color c) => new Windows.UI.Color { A = c.A, R = c.R, G = c.G, B = c.B };

        internal static Windows.Foundation.Rect ToUI(RectangleF r) => new Windows.Foundation.Rect(r.X, r.Y, r.Width, r.Height);

        /// <summary>
        /// The surface's dash style nearest a dash pattern in line widths: none is solid, a dash and a gap are dots
        /// when the dash is no longer than 1.5 widths and dashes otherwise, two pairs dash-dot, three dash-dot-dot.
        /// </summary>
        internal static DocDashStyle ToDashStyle(float[] dash)
        {
            if (dash == null || dash.Length == 0)
                return DocDashStyle.Solid;
            if (dash.Length >= 6)
                return DocDashStyle.DashDotDot;
            if (dash.Length >= 4)
                return DocDashStyle.DashDot;
            return dash[0] <= 1.5f ? DocDashStyle.Dot : DocDashStyle.Dash;
        }

        public static void DrawLine(this C1Graphics g, float x1, float y1, float x2, float y2, Color c, float lineWidth, DocDashStyle style)
            => g.DrawLine(x1, y1, x2, y2, ToUI(c), lineWidth, style);

        public static void DrawLine(this C1Graphics g, float x1, float y1, float x2, float y2, Color c, float lineWidth, float[] dash = null)
            => g.DrawLine(x1, y1, x2, y2, ToUI(c), lineWidth, ToDashStyle(dash));

        public static void DrawLine(this C1Graphics g, PointF p1, PointF p2, Color c, float lineWidth, float[] dash = null)
            => g.DrawLine(p1.X, p1.Y, p2.X, p2.Y, ToUI(c), lineWidth, ToDashStyle(dash));

        public static void DrawRectangle(this C1Graphics g, RectangleF r, Color c, float lineWidth, float[] dash = null)
            => g.DrawRectangle(ToUI(r), ToUI(c), lineWidth, ToDashStyle(dash));

        public static void DrawEllipse(this C1Graphics g, RectangleF r, Color c, float lineWidth, float[] dash = null)
            => g.DrawEllipse(ToUI(r), ToUI(c), lineWidth, ToDashStyle(dash));

        public static void FillRectangle(this C1Graphics g, RectangleF r, Color c) => g.FillRectangle(ToUI(c), ToUI(r));

        public static void FillEllipse(this C1Graphics g, RectangleF r, Color c) => g.FillEllipse(ToUI(c), ToUI(r));

        public static void DrawPath(this C1Graphics g, PathEx path, Color c, float lineWidth, float[] dash)
            => g.DrawPath(path.Path, ToUI(c), lineWidth, ToDashStyle(dash));

        public static void DrawPath(this C1Graphics g, PathEx path, Color c, float lineWidth, DocDashStyle style)
            => g.DrawPath(path.Path, ToUI(c), lineWidth, style);

        /// <summary>
        /// A line through the points (a line or polyline annotation) with its line endings (ISO 32000-1, table 176)
        /// at the first and the last point: the square, circle and diamond centred on the end, the arrows pointing
        /// out of the line (R arrows into it), the butt across it and the slash at 30 degrees to the perpendicular;
        /// closed shapes are filled with <paramref name="fill"/> and stroked with the line's colour. An ending's size
        /// is six line widths (at least three units).
        /// </summary>
        public static void DrawPdfLine(this C1Graphics g, PointF[] pts, float lineWidth, Color color, float[] dash,
            LineEndingStyle startStyle, LineEndingStyle endStyle, Color fill)
        {
            if (pts == null || pts.Length < 2)
                return;
            using (var path = new PathEx(g.CreatePath()))
            {
                path.BeginFigure(pts[0]);
                for (int i = 1; i < pts.Length; i++)
                    path.AddLine(pts[i]);
                path.EndFigure(FigureEnd.Open);
                path.Close();
                g.DrawPath(path, color, lineWidth, dash);
            }
            DrawLineEnding(g, pts[0], pts[1], startStyle, lineWidth, color, fill);
            DrawLineEnding(g, pts[pts.Length - 1], pts[pts.Length - 2], endStyle, lineWidth, color, fill);
        }

        // the ending at 'end' of the segment that comes from 'from'
        private static void DrawLineEnding(C1Graphics g, PointF end, PointF from, LineEndingStyle style, float lw, Color color, Color fill)
        {
            if (style == LineEndingStyle.None)
                return;
            float dx = end.X - from.X, dy = end.Y - from.Y;
            float len = (float)System.Math.Sqrt(dx * dx + dy * dy);
            if (len == 0)
                return;
            dx /= len; dy /= len;                 // along the line, outwards
            float nx = -dy, ny = dx;              // across it
            float s = System.Math.Max(6 * lw, 3), h = s / 2;
            PointF P(float along, float across) => new PointF(end.X + dx * along + nx * across, end.Y + dy * along + ny * across);
            switch (style)
            {
                case LineEndingStyle.Square:
                    Shape(g, true, color, fill, lw, P(h, h), P(h, -h), P(-h, -h), P(-h, h));
                    break;
                case LineEndingStyle.Circle:
                    var r = new RectangleF(end.X - h, end.Y - h, s, s);
                    if (fill.IsVisible())
                        g.FillEllipse(r, fill);
                    g.DrawEllipse(r, color, lw);
                    break;
                case LineEndingStyle.Diamond:
                    Shape(g, true, color, fill, lw, P(h, 0), P(0, h), P(-h, 0), P(0, -h));
                    break;
                case LineEndingStyle.OpenArrow:
                    Shape(g, false, color, fill, lw, P(-s, h), P(0, 0), P(-s, -h));
                    break;
                case LineEndingStyle.ClosedArrow:
                    Shape(g, true, color, fill, lw, P(-s, h), P(0, 0), P(-s, -h));
                    break;
                case LineEndingStyle.ROpenArrow:
                    Shape(g, false, color, fill, lw, P(0, h), P(-s, 0), P(0, -h));
                    break;
                case LineEndingStyle.RClosedArrow:
                    Shape(g, true, color, fill, lw, P(0, h), P(-s, 0), P(0, -h));
                    break;
                case LineEndingStyle.Butt:
                    g.DrawLine(P(0, h), P(0, -h), color, lw);
                    break;
                case LineEndingStyle.Slash:
                    // 30 degrees off the perpendicular, towards the line's direction
                    float t = h * 0.5f;
                    g.DrawLine(P(t, h), P(-t, -h), color, lw);
                    break;
            }
        }

        /// <summary>A quadrilateral (a redaction mark's area) filled, its corners in the order A, B, C, D.</summary>
        public static void FillPolygon(this C1Graphics g, Quadrilateral q, Color fill)
        {
            using (var path = QuadPath(g, q))
                g.FillPath(path, fill);
        }

        /// <summary>A quadrilateral outlined with the pen's colour, width and dash style.</summary>
        public static void DrawPolygon(this C1Graphics g, Quadrilateral q, Color color, float lineWidth, DocDashStyle style)
        {
            using (var path = QuadPath(g, q))
                g.DrawPath(path, color, lineWidth, style);
        }

        private static PathEx QuadPath(C1Graphics g, Quadrilateral q)
        {
            return Polyline(g, true, q.A, q.B, q.C, q.D);
        }

        private static void Shape(C1Graphics g, bool closed, Color color, Color fill, float lw, params PointF[] pts)
        {
            using (var path = Polyline(g, closed, pts))
            {
                if (closed && fill.IsVisible())
                    g.FillPath(path, fill);
                g.DrawPath(path, color, lw, (float[])null);
            }
        }

        // a path of one figure through the points, closed or open
        private static PathEx Polyline(C1Graphics g, bool closed, params PointF[] pts)
        {
            var path = new PathEx(g.CreatePath());
            path.BeginFigure(pts[0]);
            for (int i = 1; i < pts.Length; i++)
                path.AddLine(pts[i]);
            path.EndFigure(closed ? FigureEnd.Closed : FigureEnd.Open);
            path.Close();
            return path;
        }
    }
}
