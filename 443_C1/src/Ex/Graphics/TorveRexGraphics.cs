// Written from its caller (443's PdfFilter: new TorveRexGraphics(pdf), PageScale, Reset, Dispose, and C1Page.Draw drawing
// the page's fragments on it): the drawing surface of the PDF export over 014's document (C1.TorveRex.TorveRexDocument),
// which it writes PDF content operators to. The first commit's Util/TorveRexGraphics.cs derives from the Direct2D
// export surface (C1DXExportGraphics, C1.Util.DX), in no net48 part, and 078's from it.
// Coordinates are device-independent pixels (96 per inch) from the page's top left; PdfFilter's "cm" operator scales them
// to points about the page's top, so a point (x, y) is written as (x, H - y), H being the page's height in points.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using C1.TorveRex;
using C1.Win.Interop;
using DashStyle = C1.Win.BeldaTor.DashStyle;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>A surface that draws into the current page of a PDF document.</summary>
    internal sealed class TorveRexGraphics : C1Graphics, IC1TextMeasurementContext
    {
        readonly TorveRexDocument _pdf;
        // text is measured (wrapped) at 96 dpi, the surface's resolution
        readonly Bitmap _measureBitmap = new Bitmap(1, 1);
        readonly System.Drawing.Graphics _measure;
        double _xScale = 1, _yScale = 1;

        public TorveRexGraphics(TorveRexDocument pdf)
        {
            if (pdf == null)
                throw new ArgumentNullException(nameof(pdf));
            _pdf = pdf;
            _measureBitmap.SetResolution(96, 96);
            _measure = System.Drawing.Graphics.FromImage(_measureBitmap);
            _measure.PageUnit = GraphicsUnit.Pixel;
        }

        public override double DpiX { get { return 96; } }
        public override double DpiY { get { return 96; } }

        /// <summary>The scale from the surface's pixels to points that the page's content applies (for information).</summary>
        public void PageScale(double sx, double sy)
        {
            _xScale = sx;
            _yScale = sy;
        }

        /// <summary>Starts a page: no clip is open.</summary>
        public void Reset()
        {
            _clipDepth = 0;
        }

        int _clipDepth;

        object IC1TextMeasurementContext.Handle { get { return _measure; } }
        double IC1TextMeasurementContext.ToPixels(double value) { return value * 96 / 1440; }
        double IC1TextMeasurementContext.FromPixels(double value) { return value * 1440 / 96; }

        string F(double v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }
        string X(double x) { return F(x); }
        string Y(double y) { return F(_pdf.PageRectangle.Height - y); }

        void Write(string s) { _pdf.Write(s); }

        string Rgb(Color c) { return F(c.R / 255.0) + " " + F(c.G / 255.0) + " " + F(c.B / 255.0); }

        void SetStroke(Color color, double lineWidth, DashStyle style)
        {
            double w = Math.Max(lineWidth, 0);
            string dash;
            switch (style)
            {
                case DashStyle.Dash: dash = "[" + F(3 * w) + " " + F(w) + "] 0 d"; break;
                case DashStyle.Dot: dash = "[" + F(w) + " " + F(w) + "] 0 d"; break;
                case DashStyle.DashDot: dash = "[" + F(3 * w) + " " + F(w) + " " + F(w) + " " + F(w) + "] 0 d"; break;
                case DashStyle.DashDotDot: dash = "[" + F(3 * w) + " " + F(w) + " " + F(w) + " " + F(w) + " " + F(w) + " " + F(w) + "] 0 d"; break;
                default: dash = "[] 0 d"; break;
            }
            Write(Rgb(color) + " RG " + F(w) + " w " + dash + "\r\n");
        }

        void RectPath(Rect r)
        {
            Write(X(r.X) + " " + Y(r.Y + r.Height) + " " + F(r.Width) + " " + F(r.Height) + " re\r\n");
        }

        // the ellipse in the rectangle as four Bezier curves
        void EllipsePath(Rect r)
        {
            const double k = 0.5522847498;
            double cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2, rx = r.Width / 2, ry = r.Height / 2;
            var sb = new StringBuilder();
            sb.Append(X(cx + rx)).Append(' ').Append(Y(cy)).Append(" m\r\n");
            Curve(sb, cx + rx, cy + k * ry, cx + k * rx, cy + ry, cx, cy + ry);
            Curve(sb, cx - k * rx, cy + ry, cx - rx, cy + k * ry, cx - rx, cy);
            Curve(sb, cx - rx, cy - k * ry, cx - k * rx, cy - ry, cx, cy - ry);
            Curve(sb, cx + k * rx, cy - ry, cx + rx, cy - k * ry, cx + rx, cy);
            sb.Append("h\r\n");
            Write(sb.ToString());
        }

        void Curve(StringBuilder sb, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            sb.Append(X(x1)).Append(' ').Append(Y(y1)).Append(' ').Append(X(x2)).Append(' ').Append(Y(y2)).Append(' ')
              .Append(X(x3)).Append(' ').Append(Y(y3)).Append(" c\r\n");
        }

        // the path's figures (lines and Bezier curves, as C1GdiGraphics builds them) as PDF path operators
        void WritePath(GraphicsPath path)
        {
            if (path.PointCount == 0)
                return;
            var pts = path.PathPoints;
            var types = path.PathTypes;
            var sb = new StringBuilder();
            for (int i = 0; i < pts.Length; i++)
            {
                int t = types[i] & 0x07;
                if (t == 0)
                    sb.Append(X(pts[i].X)).Append(' ').Append(Y(pts[i].Y)).Append(" m\r\n");
                else if (t == 3 && i + 2 < pts.Length)
                {
                    Curve(sb, pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y, pts[i + 2].X, pts[i + 2].Y);
                    i += 2;
                }
                else
                    sb.Append(X(pts[i].X)).Append(' ').Append(Y(pts[i].Y)).Append(" l\r\n");
                if ((types[i] & 0x80) != 0)
                    sb.Append("h\r\n");
            }
            Write(sb.ToString());
        }

        static GraphicsPath PathOf(IPath path)
        {
            var p = path as C1GdiGraphics.GdiPath;
            if (p == null)
                throw new ArgumentException("The path was not made by this graphics.", nameof(path));
            return p.Path;
        }

        public override IPath CreatePath() { return new C1GdiGraphics.GdiPath(); }

        public override IClipRegion CreateClipRegion(Rect bounds) { return new PdfClip(bounds, null); }

        public override IClipRegion CreateClipRegion(IPath path)
        {
            return new PdfClip(default(Rect), (GraphicsPath)PathOf(path).Clone());
        }

        public override IDisposable SetClip(IClipRegion clipRegion)
        {
            var c = clipRegion as PdfClip;
            if (c == null)
                throw new ArgumentException("The clip region was not made by this graphics.", nameof(clipRegion));
            Write("q\r\n");
            if (c.Path == null)
            {
                RectPath(c.Bounds);
                Write("W n\r\n");
            }
            else
            {
                using (var closed = (GraphicsPath)c.Path.Clone())
                {
                    closed.CloseAllFigures();
                    WritePath(closed);
                }
                Write(c.Path.FillMode == System.Drawing.Drawing2D.FillMode.Winding ? "W n\r\n" : "W* n\r\n");
            }
            _clipDepth++;
            return new Restore(this, c);
        }

        public override void FillRectangle(Color color, Rect bounds)
        {
            if (C1Colors.IsTransparent(color))
                return;
            Write(Rgb(color) + " rg\r\n");
            RectPath(bounds);
            Write("f\r\n");
        }

        public override void FillEllipse(C1Brush brush, Rect bounds)
        {
            var color = FillColor(brush);
            if (!color.HasValue)
                return;
            Write(Rgb(color.Value) + " rg\r\n");
            EllipsePath(bounds);
            Write("f\r\n");
        }

        public override void DrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            SetStroke(color, lineWidth, style);
            EllipsePath(bounds);
            Write("S\r\n");
        }

        public override void DrawLine(double x1, double y1, double x2, double y2, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            SetStroke(color, lineWidth, style);
            Write(X(x1) + " " + Y(y1) + " m " + X(x2) + " " + Y(y2) + " l S\r\n");
        }

        public override void DrawPath(IPath path, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            var p = PathOf(path);
            SetStroke(color, lineWidth, style);
            WritePath(p);
            Write("S\r\n");
        }

        /// <summary>
        /// Shows the text with its top left at (x, y): the document's font (a standard PDF font by its name, else the
        /// TrueType font) at the font's size in pixels, placed on the baseline the font's ascent below y.
        /// </summary>
        public override void DrawString(string text, Font font, Color color, double x, double y)
        {
            if (string.IsNullOrEmpty(text))
                return;
            _pdf.SetFont(font);
            double size = font.SizeInPoints * 96 / 72;
            var ff = font.FontFamily;
            double ascent = size * ff.GetCellAscent(font.Style) / ff.GetEmHeight(font.Style);
            byte[] bytes = _pdf.TextToBytes(text.Replace('\t', ' '));
            var sb = new StringBuilder("BT\r\n");
            sb.Append(Rgb(color)).Append(" rg\r\n");
            sb.Append("/F").Append(_pdf._currentFont.ToString(CultureInfo.InvariantCulture)).Append(' ').Append(F(size)).Append(" Tf\r\n");
            sb.Append(X(x)).Append(' ').Append(Y(y + ascent)).Append(" Td\r\n<");
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            sb.Append("> Tj\r\nET\r\n");
            Write(sb.ToString());
        }

        public override void Dispose()
        {
            _measure.Dispose();
            _measureBitmap.Dispose();
            base.Dispose();
        }

        sealed class PdfClip : IClipRegion
        {
            public readonly Rect Bounds;
            public readonly GraphicsPath Path;
            public PdfClip(Rect bounds, GraphicsPath path) { Bounds = bounds; Path = path; }
            public void Dispose() { if (Path != null) Path.Dispose(); }
        }

        sealed class Restore : IDisposable
        {
            TorveRexGraphics _owner;
            readonly PdfClip _clip;
            public Restore(TorveRexGraphics owner, PdfClip clip) { _owner = owner; _clip = clip; }

            public void Dispose()
            {
                if (_owner == null)
                    return;
                if (_owner._clipDepth > 0)
                {
                    _owner._clipDepth--;
                    _owner.Write("Q\r\n");
                }
                _owner = null;
                _clip.Dispose();
            }
        }
    }
}
