// TryCore: the drawing calls the annotation kinds make when they have no appearance stream (lines, rectangles,
// ellipses and paths in System.Drawing colours and rectangles, dash patterns in line widths), handed to the built
// document surface C1Graphics (446) in its own types. Written from their callers (Annotations/Border.cs,
// CircleAnnotation.cs, SquareAnnotation.cs, InkAnnotation.cs, LinkAnnotation.cs, PolygonAnnotation.cs,
// TextMarkupAnnotation.cs, LineAnnotation.cs).
using System.Drawing;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using DocDashStyle = C1.Xaml.Document.DashStyle;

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

        public static IClipRegion CreateClipRegion(this C1Graphics g, PathEx path) => g.CreateClipRegion(path.Path);
    }
}
