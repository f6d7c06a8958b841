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
    internal sealed class TorveRexGraphics : VectorGraphics
    {
        readonly TorveRexDocument _pdf;

        public TorveRexGraphics(TorveRexDocument pdf)
        {
            if (pdf == null)
                throw new ArgumentNullException(nameof(pdf));
            _pdf = pdf;
        }

        /// <summary>
        /// The scale from the surface's pixels to points that the page's content stream applies (PdfFilter writes it as
        /// its "cm" operator, so the surface goes on drawing in pixels); a scale that is not positive would fold the page.
        /// </summary>
        public void PageScale(double sx, double sy)
        {
            if (!(sx > 0) || !(sy > 0))
                throw new ArgumentOutOfRangeException(sx > 0 ? nameof(sy) : nameof(sx), "A page is scaled by a positive factor.");
        }

        /// <summary>Starts a page: no clip is open.</summary>
        public void Reset()
        {
            _clipDepth = 0;
        }

        int _clipDepth;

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
            var sb = new StringBuilder();
            foreach (var s in C1GdiGraphics.GdiPath.Segments(path))
            {
                var p = s.Value;
                if (s.Key == 'M' || s.Key == 'L')
                    sb.Append(X(p[0].X)).Append(' ').Append(Y(p[0].Y)).Append(s.Key == 'M' ? " m\r\n" : " l\r\n");
                else if (s.Key == 'C')
                    Curve(sb, p[0].X, p[0].Y, p[1].X, p[1].Y, p[2].X, p[2].Y);
                else
                    sb.Append("h\r\n");
            }
            Write(sb.ToString());
        }

        protected override void BeginClip(VectorClip c)
        {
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
        }

        protected override void EndClip()
        {
            if (_clipDepth > 0)
            {
                _clipDepth--;
                Write("Q\r\n");
            }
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
        public override void DrawString(string text, System.Drawing.Font font, Color color, double x, double y)
        {
            if (string.IsNullOrEmpty(text))
                return;
            _pdf.SetFont(font);
            double size = SizePx(font), ascent = AscentPx(font);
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
    }
}
