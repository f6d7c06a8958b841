// Written for TorveRexDocumentSource (the PDF document source of this library, which no Windows Forms part held; 572's
// UWP source draws through GcPdf's renderer, C1.Xaml.Document.Pdf.PdfPageRenderer, which is of another PDF reader):
// the page renderer of 014's obfuscated reader. It derives from 014's ContentStreamProcessor, which reads the page's
// content stream and keeps the graphics state, and draws each operator onto a System.Drawing.Graphics (the one that
// 443's C1GdiGraphics wraps): paths filled, stroked and clipped, the state saved and restored, images decoded by the
// reader's image decoder, text as its glyphs' outlines where the font program is embedded (TrueType glyf, CFF) and
// else as the text's Unicode characters in a GDI+ font of the PDF font's family. Shadings and patterns are not painted.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.TorveRex.Reader;
using C1.TorveRex.Reader.Font.Shape;
using Matrix = C1.Win.Interop.Matrix;
using FillRule = C1.TorveRex.Reader.Font.Shape.C1FillRule;

namespace C1.Win.BeldaTor.Pdf
{
    using FillMode = System.Drawing.Drawing2D.FillMode;
    using FontStyle = System.Drawing.FontStyle;
    using GdiState = System.Drawing.Drawing2D.GraphicsState;
    /// <summary>
    /// Draws one page of a PDF document onto a GDI+ surface: the page's shown area (its crop box, turned by its
    /// rotation) is drawn at the given resolution with its top left at the surface's origin.
    /// </summary>
    internal class PdfPageRenderer : ContentStreamProcessor
    {
        // glyph outlines are read at this size: 1000 units to the em, y down (GlyphGeometry.ScalePoint)
        const double GlyphUnits = 1000;

        readonly Graphics _g;
        readonly Stack<Region> _clips = new Stack<Region>();

        /// <summary>
        /// A renderer of the page at dpiX by dpiY pixels an inch onto g (the page's top left at g's origin).
        /// </summary>
        public PdfPageRenderer(global::PdfPage page, Graphics g, double dpiX, double dpiY)
            : base(page, dpiX, dpiY)
        {
            _g = g;
        }

        /// <summary>
        /// Draws the page onto g at the size sizePx (pixels), with its top left at (x, y); the page's shown area is
        /// the clip. Errors of the content stream stop the drawing where they occur (what was drawn stays).
        /// </summary>
        public static void Render(global::PdfPage page, Graphics g, float x, float y, SizeF sizePx)
        {
            SizeF sizePt = page.Size;
            if (sizePt.Width <= 0 || sizePt.Height <= 0)
                return;
            double dpiX = sizePx.Width * 72.0 / sizePt.Width;
            double dpiY = sizePx.Height * 72.0 / sizePt.Height;
            // the base matrix of a turned page scales the page's x by the second resolution
            if (page.Rotate % 180 != 0)
            {
                double t = dpiX;
                dpiX = dpiY;
                dpiY = t;
            }
            GdiState saved = g.Save();
            try
            {
                g.TranslateTransform(x, y);
                g.IntersectClip(new RectangleF(0, 0, sizePx.Width, sizePx.Height));
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                var renderer = new PdfPageRenderer(page, g, dpiX, dpiY);
                try
                {
                    renderer.Process();
                }
                catch (Exception ex)
                {
                    if (ex is OutOfMemoryException || ex is System.Threading.ThreadAbortException)
                        throw;
                    global::PdfDocument.XShowWarning("page " + (page.Index + 1) + ": " + ex.Message);
                }
                finally
                {
                    renderer.ReleaseAllClips();
                }
            }
            finally
            {
                g.Restore(saved);
            }
        }

        #region geometry
        static PointF Transform(Matrix m, double x, double y)
        {
            return new PointF((float)(x * m.M11 + y * m.M21 + m.OffsetX), (float)(x * m.M12 + y * m.M22 + m.OffsetY));
        }

        // the path in device pixels: each figure's lines and curves (587's segments) through the current matrix
        static GraphicsPath ToDevicePath(PathBuilder path, Matrix m, FillRule? rule)
        {
            var result = new GraphicsPath(rule == FillRule.EvenOdd ? FillMode.Alternate : FillMode.Winding);
            foreach (C1PathFigure figure in path.Figures)
            {
                result.StartFigure();
                PointF current = Transform(m, figure.StartPoint.X, figure.StartPoint.Y);
                bool any = false;
                foreach (C1PathSegment segment in figure.Segments)
                {
                    var line = segment as C1LineSegment;
                    if (line != null)
                    {
                        PointF to = Transform(m, line.Point.X, line.Point.Y);
                        result.AddLine(current, to);
                        current = to;
                        any = true;
                        continue;
                    }
                    var curve = segment as C1BezierSegment;
                    if (curve != null)
                    {
                        PointF to = Transform(m, curve.Point3.X, curve.Point3.Y);
                        result.AddBezier(current, Transform(m, curve.Point1.X, curve.Point1.Y), Transform(m, curve.Point2.X, curve.Point2.Y), to);
                        current = to;
                        any = true;
                    }
                }
                // a lone moveto paints a dot only with round caps; it is left out
                if (!any)
                    continue;
                if (figure.IsClosed)
                    result.CloseFigure();
            }
            return result;
        }

        // how much the matrix scales a length (the square root of its determinant)
        static double Scale(Matrix m)
        {
            return Math.Sqrt(Math.Abs(m.M11 * m.M22 - m.M12 * m.M21));
        }
        #endregion

        #region paths
        Pen CreatePen()
        {
            var state = CurrentState;
            // a width of 0 is the thinnest line the device shows
            float width = (float)Math.Max(state.StrokeThickness * Scale(state.Matrix), 1);
            var pen = new Pen(state.StrokeColor.Color, width);
            // the processor casts the operands to 424's enums: their values are the PDF numbers (J: 0 butt, 1 round,
            // 2 projecting square; j: 0 miter, 1 round, 2 bevel)
            switch ((int)state.StrokeLineCap)
            {
                case 1:
                    pen.StartCap = pen.EndCap = LineCap.Round;
                    pen.DashCap = DashCap.Round;
                    break;
                case 2:
                    pen.StartCap = pen.EndCap = LineCap.Square;
                    break;
                default:
                    pen.StartCap = pen.EndCap = LineCap.Flat;
                    break;
            }
            switch ((int)state.StrokeLineJoin)
            {
                case 1:
                    pen.LineJoin = LineJoin.Round;
                    break;
                case 2:
                    pen.LineJoin = LineJoin.Bevel;
                    break;
                default:
                    pen.LineJoin = LineJoin.MiterClipped;
                    pen.MiterLimit = (float)Math.Max(1, state.StrokeMiterLimit);
                    break;
            }
            // a dash array is in user space; GDI+ measures dashes in pen widths
            List<double> dashes = state.StrokeDashArray;
            if (dashes != null && dashes.Count > 0 && dashes.Exists(d => d > 0))
            {
                double unit = state.StrokeThickness > 0 ? state.StrokeThickness : 1 / Math.Max(Scale(state.Matrix), 1e-6);
                var pattern = new float[dashes.Count % 2 == 0 ? dashes.Count : dashes.Count * 2];
                for (int i = 0; i < pattern.Length; i++)
                    pattern[i] = (float)Math.Max(dashes[i % dashes.Count] / unit, 0.01);
                pen.DashPattern = pattern;
                pen.DashOffset = (float)(state.StrokeDashOffset / unit);
            }
            return pen;
        }

        /// <summary>
        /// Fills the path by the rule (none: not filled) and strokes it when asked, in the state's colours.
        /// </summary>
        protected override void FillPath(PathBuilder path, bool stroke, FillRule? fillRule)
        {
            if (path == null || path.Figures.Count == 0)
                return;
            using (GraphicsPath device = ToDevicePath(path, CurrentState.Matrix, fillRule))
            {
                if (device.PointCount == 0)
                    return;
                if (fillRule.HasValue && CurrentState.FillColor.Color.A > 0)
                {
                    using (var brush = new SolidBrush(CurrentState.FillColor.Color))
                        _g.FillPath(brush, device);
                }
                if (stroke && CurrentState.StrokeColor.Color.A > 0)
                {
                    using (Pen pen = CreatePen())
                        _g.DrawPath(pen, device);
                }
            }
        }

        /// <summary>
        /// Narrows the clip to the path (W, W*); the clip before it is kept to be given back by ReleaseClip.
        /// </summary>
        protected override void ClipPath(PathBuilder path, FillRule fillRule)
        {
            _clips.Push(_g.Clip);
            using (GraphicsPath device = ToDevicePath(path, CurrentState.Matrix, fillRule))
                _g.SetClip(device, CombineMode.Intersect);
        }

        /// <summary>
        /// Gives back the clip that the last clipping path narrowed (Q, the end of a form).
        /// </summary>
        protected override void ReleaseClip()
        {
            if (_clips.Count == 0)
                return;
            using (Region previous = _clips.Pop())
                _g.Clip = previous;
        }

        void ReleaseAllClips()
        {
            while (_clips.Count > 0)
                ReleaseClip();
        }
        #endregion

        #region images
        protected override DecodedImage CreateImage(int width, int height, Color? maskColor)
        {
            if (width <= 0 || height <= 0 || (long)width * height > 64L * 1024 * 1024)
                return null;
            return new DecodedImage(width, height);
        }

        static System.Drawing.Bitmap ToBitmap(DecodedImage image)
        {
            var bitmap = new System.Drawing.Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                var row = new int[image.Width];
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0; x < image.Width; x++)
                        row[x] = image.GetPixel(x, y).ToArgb();
                    System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        /// <summary>
        /// Draws an image XObject or inline image: the unit square of user space, the image's first row at its top.
        /// </summary>
        protected override void DrawImage(PdfObject image)
        {
            using (DecodedImage decoded = CreateImageFromDictionary(image))
            {
                if (decoded == null)
                    return;
                using (System.Drawing.Bitmap bitmap = ToBitmap(decoded))
                {
                    Matrix m = CurrentState.Matrix;
                    var corners = new[] { Transform(m, 0, 1), Transform(m, 1, 1), Transform(m, 0, 0) };
                    InterpolationMode mode = _g.InterpolationMode;
                    PixelOffsetMode offset = _g.PixelOffsetMode;
                    // a small image scaled up keeps its pixels' edges
                    _g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    _g.PixelOffsetMode = PixelOffsetMode.Half;
                    try
                    {
                        _g.DrawImage(bitmap, corners, new RectangleF(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
                    }
                    finally
                    {
                        _g.InterpolationMode = mode;
                        _g.PixelOffsetMode = offset;
                    }
                }
            }
        }
        #endregion

        #region text
        // a shown string's character codes: a Type 0 font's by its CMap's code ranges, else one byte each
        static IEnumerable<KeyValuePair<uint, byte[]>> ReadCodes(PdfFontBase font, byte[] text)
        {
            var composite = font as CompositeFont;
            int at = 0;
            while (at < text.Length)
            {
                int start = at;
                uint code;
                if (composite == null || composite.Encoding == null || !composite.Encoding.TryReadCode(text, ref at, out code) || at <= start)
                {
                    at = start + 1;
                    code = text[start];
                }
                var bytes = new byte[at - start];
                Array.Copy(text, start, bytes, 0, bytes.Length);
                yield return new KeyValuePair<uint, byte[]>(code, bytes);
            }
        }

        // the glyph's outline from the font's embedded program (1000 units to the em, y down), or null
        static GlyphOutline GetGlyphOutline(PdfFontBase font, uint code, byte[] bytes)
        {
            FontProgram program = null;
            ushort glyph = 0;
            var composite = font as CompositeFont;
            if (composite != null && composite.DescendantFont != null && composite.DescendantFont.Descriptor != null && composite.Encoding != null)
            {
                uint cid;
                double width;
                GlyphMetrics vertical;
                composite.GetGlyphMetrics(code, out cid, out width, out vertical, out glyph);
                program = composite.DescendantFont.Descriptor.FontProgram;
            }
            var trueType = font as TrueTypeFont;
            if (trueType != null && trueType.Descriptor != null && bytes.Length == 1)
            {
                program = trueType.Descriptor.FontProgram as OpenTypeFont;
                glyph = (ushort)trueType.GetGlyphIndex(bytes[0]);
            }
            // a simple font's CFF program (Type1C) finds its glyph by the name its encoding gives the code
            var simple = font as SimpleFont;
            var cff = simple != null && simple.Descriptor != null && bytes.Length == 1 ? simple.Descriptor.FontProgram as CffFont : null;
            if (cff != null && simple.Encoding != null && simple.Encoding.Labels != null && bytes[0] < simple.Encoding.Labels.Length)
            {
                string name = simple.Encoding.Labels[bytes[0]];
                if (!string.IsNullOrEmpty(name))
                {
                    program = cff;
                    glyph = cff.GetGlyphIndex(name.TrimStart('/'));
                }
            }
            if (program == null || glyph == 0)
                return null;
            GlyphOutline outline = program.GetGlyphOutline(glyph, GlyphUnits);
            return outline != null && outline.Contours != null && outline.Contours.Count > 0 ? outline : null;
        }

        // the outline's contours (quadratic segments raised to cubic ones) in glyph units
        static GraphicsPath ToPath(GlyphOutline outline)
        {
            var path = new GraphicsPath(outline.FillRule == FillRule.EvenOdd ? FillMode.Alternate : FillMode.Winding);
            foreach (GlyphContour contour in outline.Contours)
            {
                path.StartFigure();
                var current = new PointF((float)contour.StartPoint.X, (float)contour.StartPoint.Y);
                foreach (ge segment in contour.Segments)
                {
                    var point = segment as PointSegment;
                    if (point != null)
                    {
                        var to = new PointF((float)point.Point.X, (float)point.Point.Y);
                        path.AddLine(current, to);
                        current = to;
                        continue;
                    }
                    var quadratic = segment as QuadraticSegment;
                    if (quadratic != null)
                    {
                        var c = new PointF((float)quadratic.ControlPoint.X, (float)quadratic.ControlPoint.Y);
                        var to = new PointF((float)quadratic.EndPoint.X, (float)quadratic.EndPoint.Y);
                        path.AddBezier(current, new PointF(current.X + 2f / 3 * (c.X - current.X), current.Y + 2f / 3 * (c.Y - current.Y)),
                            new PointF(to.X + 2f / 3 * (c.X - to.X), to.Y + 2f / 3 * (c.Y - to.Y)), to);
                        current = to;
                        continue;
                    }
                    var cubic = segment as CurveSegment;
                    if (cubic != null)
                    {
                        var to = new PointF((float)cubic.ThirdPoint.X, (float)cubic.ThirdPoint.Y);
                        path.AddBezier(current, new PointF((float)cubic.FirstPoint.X, (float)cubic.FirstPoint.Y),
                            new PointF((float)cubic.SecondPoint.X, (float)cubic.SecondPoint.Y), to);
                        current = to;
                    }
                }
                if (contour.IsClosed)
                    path.CloseFigure();
            }
            return path;
        }

        // the GDI+ face of the PDF font's family (its weight and italic), a sans serif one when none is installed
        static FontFamily GetFamily(PdfFontBase font, out FontStyle style)
        {
            style = FontStyle.Regular;
            FontInfo info;
            try
            {
                info = font.GetFontInfo();
            }
            catch (Exception)
            {
                info = default(FontInfo);
            }
            if (info.Weight.HasValue && info.Weight.Value >= PdfFontWeight.SemiBold)
                style |= FontStyle.Bold;
            if (info.IsItalic == true)
                style |= FontStyle.Italic;
            if (!string.IsNullOrEmpty(info.FontFamily))
            {
                try
                {
                    var family = new FontFamily(info.FontFamily);
                    if (family.IsStyleAvailable(style))
                        return family;
                    family.Dispose();
                }
                catch (ArgumentException)
                {
                }
            }
            return new FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif);
        }

        // the characters in the GDI+ face (glyph units, y down, the baseline at 0)
        static GraphicsPath TextToPath(PdfFontBase font, string text)
        {
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return null;
            FontStyle style;
            using (FontFamily family = GetFamily(font, out style))
            {
                float ascent = (float)(GlyphUnits * family.GetCellAscent(style) / family.GetEmHeight(style));
                var path = new GraphicsPath(FillMode.Winding);
                path.AddString(text, family, (int)style, (float)GlyphUnits, new PointF(0, -ascent), StringFormat.GenericTypographic);
                return path;
            }
        }

        /// <summary>
        /// Shows each character of the string at the text position in the state's render mode (0 fill, 1 stroke,
        /// 2 both, 3 none; 4-7 as 0-3, the clip they add is not made) and moves the position on by its advance with
        /// the character and word spacing, as the text page builder measures it.
        /// </summary>
        protected override void RenderText(byte[] text)
        {
            PdfFontBase font = CurrentState.TextState.Tf;
            if (font == null)
                global::PdfDocument.Throw("Font is not specified.");
            int mode = CurrentState.TextState.Tr % 4;
            foreach (KeyValuePair<uint, byte[]> code in ReadCodes(font, text))
            {
                TextState state = CurrentState.TextState;
                double width;
                int count;
                int blanks;
                font.MeasureText(code.Value, out width, out count, out blanks);
                if (mode != 3)
                    DrawGlyph(font, code.Key, code.Value, mode);
                state.UpdateTm(new CharObject
                {
                    Width = width / 1000,
                    FontSize = state.Tfs,
                    Tc = state.Tc,
                    // word spacing applies to the single-byte code 32 only
                    Tw = blanks > 0 ? state.Tw : 0,
                    Th = state.Th,
                });
            }
        }

        void DrawGlyph(PdfFontBase font, uint code, byte[] bytes, int mode)
        {
            GraphicsPath path = null;
            try
            {
                GlyphOutline outline = null;
                try
                {
                    outline = GetGlyphOutline(font, code, bytes);
                }
                catch (Exception ex)
                {
                    if (ex is OutOfMemoryException)
                        throw;
                }
                path = outline != null ? ToPath(outline) : TextToPath(font, font.DecodeBytes(bytes));
                if (path == null || path.PointCount == 0)
                    return;
                // glyph units (y down) to text space (y up), then the glyph matrix to the device
                Matrix glyph = GetGlyphMatrix();
                double k = 1 / GlyphUnits;
                using (var toDevice = new System.Drawing.Drawing2D.Matrix(
                    (float)(k * glyph.M11), (float)(k * glyph.M12), (float)(-k * glyph.M21), (float)(-k * glyph.M22),
                    (float)glyph.OffsetX, (float)glyph.OffsetY))
                    path.Transform(toDevice);
                if (mode == 0 || mode == 2)
                {
                    using (var brush = new SolidBrush(CurrentState.FillColor.Color))
                        _g.FillPath(brush, path);
                }
                if (mode == 1 || mode == 2)
                {
                    using (Pen pen = CreatePen())
                        _g.DrawPath(pen, path);
                }
            }
            finally
            {
                if (path != null)
                    path.Dispose();
            }
        }
        #endregion
    }
}
