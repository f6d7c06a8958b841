// Written from the callers (443's EllipsePartShape and the shapes (Shapes.cs), C1Page.Draw, MetafileFilter and
// RasterImageFilter, 371's page images): the drawing surface that the document library draws on, in pixels, with
// lengths of the document converted at the surface's resolution, and its GDI+ form (C1GdiGraphics over a
// System.Drawing.Graphics: a bitmap, a metafile or the screen). The Direct2D form (C1DXGraphics) draws over
// stubs/C1UtilDX's net48 side; the members of this base that only it overrides are in C1Graphics.Surface.cs.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using DashStyle = C1.Win.BeldaTor.DashStyle;
using Matrix = C1.Win.Interop.Matrix;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>How a surface smooths the edges it draws (Invalid: not known).</summary>
    public enum SmoothingMode { Invalid = -1, Default = 0, HighSpeed = 1, HighQuality = 2, None = 3, AntiAlias = 4 }

    /// <summary>The points a transform (014's C1.Win.Interop.Matrix: row vectors, OffsetX/OffsetY the translation) moves.</summary>
    internal static class MatrixExt
    {
        public static Point Transform(this Matrix m, double x, double y)
        {
            return new Point(x * m.M11 + y * m.M21 + m.OffsetX, x * m.M12 + y * m.M22 + m.OffsetY);
        }
    }

    /// <summary>A clip region made by a graphics surface for its own SetClip.</summary>
    public interface IClipRegion : IDisposable
    {
    }

    /// <summary>A surface the document library draws on; coordinates are pixels.</summary>
    public abstract partial class C1Graphics : IDisposable
    {
        /// <summary>The horizontal resolution, in pixels per inch.</summary>
        public abstract double DpiX { get; }
        /// <summary>The vertical resolution, in pixels per inch.</summary>
        public abstract double DpiY { get; }

        public double ToPixelsX(double value, UnitTypeEnum units) { return Unit.Convert(value, units, DpiX); }
        public double ToPixelsY(double value, UnitTypeEnum units) { return Unit.Convert(value, units, DpiY); }

        public Rect ToPixels(Rect rect, UnitTypeEnum units)
        {
            return new Rect(ToPixelsX(rect.X, units), ToPixelsY(rect.Y, units), ToPixelsX(rect.Width, units), ToPixelsY(rect.Height, units));
        }

        /// <summary>A turn by <paramref name="angle"/> degrees (clockwise on a page, whose y runs down) around (cx, cy).</summary>
        internal static Matrix GetRotatedMatrix(float angle, double cx, double cy)
        {
            double a = angle * Math.PI / 180;
            double cos = Math.Cos(a), sin = Math.Sin(a);
            // quarter turns exactly, so turned boxes keep whole coordinates
            if (angle % 90 == 0)
            {
                cos = Math.Round(cos);
                sin = Math.Round(sin);
            }
            return new Matrix(cos, sin, -sin, cos, cx - cx * cos + cy * sin, cy - cx * sin - cy * cos);
        }

        /// <summary>The surface's smoothing; a surface that does not smooth gives Invalid and ignores the setting.</summary>
        public virtual SmoothingMode GetSmoothingMode() { return SmoothingMode.Invalid; }
        public virtual void SetSmoothingMode(SmoothingMode mode) { }

        /// <summary>The text layout the surface measures and draws its text with, made once and reused.</summary>
        public C1TextLayout TextLayout
        {
            get
            {
                var context = this as IC1TextMeasurementContext;
                if (context == null)
                    throw new NotSupportedException("This surface measures no text.");
                return context.TextLayout;
            }
        }

        public abstract IPath CreatePath();
        public abstract IClipRegion CreateClipRegion(Rect bounds);
        public abstract IClipRegion CreateClipRegion(IPath path);
        /// <summary>Narrows the clip to the region until the result is disposed, which restores the clip before it.</summary>
        public abstract IDisposable SetClip(IClipRegion clipRegion);

        public abstract void FillRectangle(Color color, Rect bounds);
        /// <summary>Fills the rectangle with the brush's solid colour; other brushes and transparent ones fill nothing.</summary>
        public virtual void FillRectangle(C1Brush brush, Rect bounds)
        {
            var color = FillColor(brush);
            if (color.HasValue)
                FillRectangle(color.Value, bounds);
        }
        /// <summary>Fills the path's area with the brush: through a clip to the path on surfaces that do not fill paths.</summary>
        public virtual void FillPath(C1Brush brush, IPath path)
        {
            using (var region = CreateClipRegion(path))
            using (SetClip(region))
                FillRectangle(brush, new Rect(-1e6, -1e6, 2e6, 2e6));
        }

        /// <summary>Strokes the rectangle's four sides.</summary>
        public virtual void DrawRectangle(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Top, color, lineWidth, style);
            DrawLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom, color, lineWidth, style);
            DrawLine(bounds.Right, bounds.Bottom, bounds.Left, bounds.Bottom, color, lineWidth, style);
            DrawLine(bounds.Left, bounds.Bottom, bounds.Left, bounds.Top, color, lineWidth, style);
        }

        public abstract void FillEllipse(C1Brush brush, Rect bounds);
        public abstract void DrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style);
        public abstract void DrawLine(double x1, double y1, double x2, double y2, Color color, double lineWidth, DashStyle style);
        public abstract void DrawPath(IPath path, Color color, double lineWidth, DashStyle style);
        /// <summary>Draws one line of text with its top left at (x, y), typographic (no padding before the text).</summary>
        public abstract void DrawString(string text, System.Drawing.Font font, Color color, double x, double y);

        /// <summary>Draws a picture stretched into bounds (pixels); a surface that keeps no pictures leaves it out.</summary>
        public virtual void DrawImage(Image image, Rect bounds)
        {
        }

        public virtual void Dispose()
        {
        }

        /// <summary>The solid color of a brush, or null where nothing is to be filled.</summary>
        protected static Color? FillColor(C1Brush brush)
        {
            var solid = brush as C1SolidBrush;
            if (solid == null || C1Colors.IsTransparent(solid.Color))
                return null;
            return solid.Color;
        }
    }

    /// <summary>The GDI+ surface: draws through a System.Drawing.Graphics that the caller owns.</summary>
    public class C1GdiGraphics : C1Graphics, IC1TextMeasurementContext
    {
        readonly System.Drawing.Graphics _g;

        public C1GdiGraphics(System.Drawing.Graphics graphics)
        {
            if (graphics == null)
                throw new ArgumentNullException(nameof(graphics));
            _g = graphics;
            _g.PageUnit = GraphicsUnit.Pixel;
            _g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        }

        public System.Drawing.Graphics Graphics { get { return _g; } }

        public override double DpiX { get { return _g.DpiX; } }
        public override double DpiY { get { return _g.DpiY; } }

        object IC1TextMeasurementContext.Handle { get { return _g; } }
        double IC1TextMeasurementContext.ToPixels(double value) { return value * _g.DpiX / 1440; }
        double IC1TextMeasurementContext.FromPixels(double value) { return value * 1440 / _g.DpiX; }

        static RectangleF R(Rect r) { return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height); }

        static Pen CreatePen(Color color, double lineWidth, DashStyle style)
        {
            var pen = new Pen(color, (float)Math.Max(lineWidth, 0));
            switch (style)
            {
                case DashStyle.Dash: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; break;
                case DashStyle.Dot: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot; break;
                case DashStyle.DashDot: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot; break;
                case DashStyle.DashDotDot: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot; break;
                default: pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid; break;
            }
            return pen;
        }

        public override SmoothingMode GetSmoothingMode() { return (SmoothingMode)(int)_g.SmoothingMode; }

        public override void SetSmoothingMode(SmoothingMode mode)
        {
            if (mode != SmoothingMode.Invalid)
                _g.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)(int)mode;
        }

        public override void FillPath(C1Brush brush, IPath path)
        {
            var color = FillColor(brush);
            var p = path as GdiPath;
            if (p == null)
                throw new ArgumentException("The path was not made by this graphics.", nameof(path));
            if (!color.HasValue)
                return;
            using (var b = new SolidBrush(color.Value))
                _g.FillPath(b, p.Path);
        }

        public override void DrawRectangle(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            using (var pen = CreatePen(color, lineWidth, style))
                _g.DrawRectangle(pen, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
        }

        public override IPath CreatePath() { return new GdiPath(); }

        public override IClipRegion CreateClipRegion(Rect bounds) { return new GdiClip(new Region(R(bounds))); }

        public override IClipRegion CreateClipRegion(IPath path)
        {
            var p = path as GdiPath;
            if (p == null)
                throw new ArgumentException("The path was not made by this graphics.", nameof(path));
            // an area is filled as if each open figure were closed (GDI+ on Windows does so; Mono's libgdiplus
            // leaves the region of an open figure empty), so the region is made from a closed copy
            using (var closed = (GraphicsPath)p.Path.Clone())
            {
                closed.CloseAllFigures();
                return new GdiClip(new Region(closed));
            }
        }

        public override IDisposable SetClip(IClipRegion clipRegion)
        {
            var c = clipRegion as GdiClip;
            if (c == null)
                throw new ArgumentException("The clip region was not made by this graphics.", nameof(clipRegion));
            var saved = _g.Save();
            _g.IntersectClip(c.Region);
            return new Restore(_g, saved, c);
        }

        public override void FillRectangle(Color color, Rect bounds)
        {
            using (var b = new SolidBrush(color))
                _g.FillRectangle(b, R(bounds));
        }

        public override void FillEllipse(C1Brush brush, Rect bounds)
        {
            var color = FillColor(brush);
            if (!color.HasValue)
                return;
            using (var b = new SolidBrush(color.Value))
                _g.FillEllipse(b, R(bounds));
        }

        public override void DrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            using (var pen = CreatePen(color, lineWidth, style))
                _g.DrawEllipse(pen, R(bounds));
        }

        public override void DrawLine(double x1, double y1, double x2, double y2, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            using (var pen = CreatePen(color, lineWidth, style))
                _g.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
        }

        public override void DrawPath(IPath path, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            var p = path as GdiPath;
            if (p == null)
                throw new ArgumentException("The path was not made by this graphics.", nameof(path));
            using (var pen = CreatePen(color, lineWidth, style))
                _g.DrawPath(pen, p.Path);
        }

        public override void DrawString(string text, System.Drawing.Font font, Color color, double x, double y)
        {
            using (var brush = new SolidBrush(color))
                _g.DrawString(text, font, brush, new PointF((float)x, (float)y), StringFormat.GenericTypographic);
        }

        public override void DrawImage(Image image, Rect bounds)
        {
            _g.DrawImage(image, R(bounds));
        }

        sealed class Restore : IDisposable
        {
            System.Drawing.Graphics _g;
            readonly GraphicsState _state;
            readonly GdiClip _clip;

            public Restore(System.Drawing.Graphics g, GraphicsState state, GdiClip clip) { _g = g; _state = state; _clip = clip; }

            public void Dispose()
            {
                if (_g == null)
                    return;
                _g.Restore(_state);
                _g = null;
                _clip.Dispose();
            }
        }

        sealed class GdiClip : IClipRegion
        {
            public readonly Region Region;
            public GdiClip(Region region) { Region = region; }
            public void Dispose() { Region.Dispose(); }
        }

        // also the path of the PDF surface (TorveRexGraphics), which writes its points as PDF path operators
        internal sealed class GdiPath : IPath
        {
            public readonly GraphicsPath Path = new GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);

            /// <summary>
            /// The path's figures as the vector surfaces write them: 'M' (move to a point), 'L' (a line to it),
            /// 'C' (a Bezier curve through two control points to the third), 'Z' (close the figure).
            /// </summary>
            internal static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<char, PointF[]>> Segments(GraphicsPath path)
            {
                if (path.PointCount == 0)
                    yield break;
                var pts = path.PathPoints;
                var types = path.PathTypes;
                for (int i = 0; i < pts.Length; i++)
                {
                    int t = types[i] & 0x07;
                    if (t == 0)
                        yield return new System.Collections.Generic.KeyValuePair<char, PointF[]>('M', new[] { pts[i] });
                    else if (t == 3 && i + 2 < pts.Length)
                    {
                        yield return new System.Collections.Generic.KeyValuePair<char, PointF[]>('C', new[] { pts[i], pts[i + 1], pts[i + 2] });
                        i += 2;
                    }
                    else
                        yield return new System.Collections.Generic.KeyValuePair<char, PointF[]>('L', new[] { pts[i] });
                    if ((types[i] & 0x80) != 0)
                        yield return new System.Collections.Generic.KeyValuePair<char, PointF[]>('Z', new PointF[0]);
                }
            }
            public IPathSink Open() { return new GdiPathSink(this); }
            public void Dispose() { Path.Dispose(); }
        }

        /// <summary>Builds the GDI+ path: lines as they are, arcs as Bezier curves of at most a quarter turn each.</summary>
        sealed class GdiPathSink : IPathSink
        {
            readonly GdiPath _owner;
            Point _current;
            bool _open;

            public GdiPathSink(GdiPath owner) { _owner = owner; }

            GraphicsPath Path { get { return _owner.Path; } }

            public void SetFillMode(FillMode fillMode)
            {
                Path.FillMode = fillMode == FillMode.Winding ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate;
            }

            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                Path.StartFigure();
                _current = point;
                _open = true;
            }

            public void AddLine(Point pointTo)
            {
                CheckOpen();
                Path.AddLine((float)_current.X, (float)_current.Y, (float)pointTo.X, (float)pointTo.Y);
                _current = pointTo;
            }

            public void AddArc(ArcSegment arc)
            {
                CheckOpen();
                AddArc(Path, _current, arc);
                _current = arc.Point;
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                CheckOpen();
                if (figureEnd == FigureEnd.Closed)
                    Path.CloseFigure();
                _open = false;
            }

            public void Close()
            {
            }

            public void Dispose()
            {
            }

            void CheckOpen()
            {
                if (!_open)
                    throw new InvalidOperationException("BeginFigure must come first.");
            }

            /// <summary>
            /// The arc from p1 to the segment's point on the ellipse of the segment's radii (turned by its rotation),
            /// taking the large or small way round in the segment's direction (the center found as SVG's endpoint
            /// arcs do; radii too small to reach are scaled up).
            /// </summary>
            internal static void AddArc(GraphicsPath path, Point p1, ArcSegment arc)
            {
                var p2 = arc.Point;
                double rx = Math.Abs(arc.Size.Width), ry = Math.Abs(arc.Size.Height);
                if (p1.X == p2.X && p1.Y == p2.Y)
                    return;
                if (rx == 0 || ry == 0)
                {
                    path.AddLine((float)p1.X, (float)p1.Y, (float)p2.X, (float)p2.Y);
                    return;
                }
                double phi = arc.RotationAngle * Math.PI / 180, cos = Math.Cos(phi), sin = Math.Sin(phi);
                double dx = (p1.X - p2.X) / 2, dy = (p1.Y - p2.Y) / 2;
                double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
                double lambda = x1 * x1 / (rx * rx) + y1 * y1 / (ry * ry);
                if (lambda > 1)
                {
                    rx *= Math.Sqrt(lambda);
                    ry *= Math.Sqrt(lambda);
                }
                bool large = arc.ArcSize == ArcSize.Large, clockwise = arc.SweepDirection == SweepDirection.Clockwise;
                double num = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
                double den = rx * rx * y1 * y1 + ry * ry * x1 * x1;
                double k = Math.Sqrt(Math.Max(0, num / den)) * (large == clockwise ? -1 : 1);
                double cxp = k * rx * y1 / ry, cyp = -k * ry * x1 / rx;
                double cx = cos * cxp - sin * cyp + (p1.X + p2.X) / 2, cy = sin * cxp + cos * cyp + (p1.Y + p2.Y) / 2;
                double t1 = Math.Atan2((y1 - cyp) / ry, (x1 - cxp) / rx);
                double t2 = Math.Atan2((-y1 - cyp) / ry, (-x1 - cxp) / rx);
                double dt = t2 - t1;
                if (clockwise && dt < 0)
                    dt += 2 * Math.PI;
                else if (!clockwise && dt > 0)
                    dt -= 2 * Math.PI;
                int n = Math.Max(1, (int)Math.Ceiling(Math.Abs(dt) / (Math.PI / 2) - 1e-9));
                double step = dt / n, alpha = 4.0 / 3.0 * Math.Tan(step / 4);
                for (int i = 0; i < n; i++)
                {
                    double a = t1 + i * step, b = a + step;
                    PointF e1 = E(cx, cy, rx, ry, cos, sin, a), e2 = E(cx, cy, rx, ry, cos, sin, b);
                    PointF d1 = D(rx, ry, cos, sin, a), d2 = D(rx, ry, cos, sin, b);
                    path.AddBezier(e1,
                        new PointF((float)(e1.X + alpha * d1.X), (float)(e1.Y + alpha * d1.Y)),
                        new PointF((float)(e2.X - alpha * d2.X), (float)(e2.Y - alpha * d2.Y)),
                        i == n - 1 ? new PointF((float)p2.X, (float)p2.Y) : e2);
                }
            }

            static PointF E(double cx, double cy, double rx, double ry, double cos, double sin, double t)
            {
                double x = rx * Math.Cos(t), y = ry * Math.Sin(t);
                return new PointF((float)(cx + cos * x - sin * y), (float)(cy + sin * x + cos * y));
            }

            static PointF D(double rx, double ry, double cos, double sin, double t)
            {
                double x = -rx * Math.Sin(t), y = ry * Math.Cos(t);
                return new PointF((float)(cos * x - sin * y), (float)(sin * x + cos * y));
            }
        }
    }
}
