/*
 * Draws onto a TorveRexDocument on behalf of C1DXExportGraphics. Each fill, stroke, image, glyph,
 * bookmark and link call is turned into System.Drawing brushes, pens, points and matrices and
 * passed on to the document. One 3x2 matrix, set through Transform, applies to shapes: each call
 * is wrapped in BeginTransform/EndTransform, which write a PDF save/restore pair around
 * SetTransform. Clip points are instead transformed here, and glyph calls hand the matrix to the
 * document. PdfPathSink builds each PdfPath as parallel lists of points and GDI+ point types,
 * turning arcs and quadratic curves into cubic Beziers. PageScale only scales bookmark and link
 * rectangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.BeldaTor.Util;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using C1.Win.Interop;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;
using PointF = System.Drawing.PointF;
using Matrix = C1.Win.Interop.Matrix;
using GdiGeom = System.Drawing;
using SystemDrawing = System.Drawing;
using Matrix3x2 = C1.Util.DX.Matrix3x2;
using RectangleF = System.Drawing.RectangleF;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>
    /// This class is not for public use. It should never be used directly.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class TorveRexGraphics : C1DXExportGraphics
    {
        /// <summary>
        /// Rotation of the current matrix, found by mapping the x unit vector through _matrix and
        /// measuring its angle from (1,0). DrawGlyphRun multiplies it by RadiansPerDegree, so it is
        /// treated as degrees there.
        /// </summary>
        internal double Angle
        {
            get
            {

                var vec = new Point2F(1, 0);
                var vec2 = Matrix3x2.TransformPoint(ref _matrix, vec);

                return Vector2.AngleBetween(new Vector2(1, 0),
                    new Vector2(vec2.X, vec2.Y));
            }
        }

        #region TorveRexGraphics

        /// <summary>
        /// Target document. Every drawing, clip, link and raw operator write goes through it.
        /// </summary>
        private C1.TorveRex.TorveRexDocument _pdf;
        /// <summary>
        /// Current user transform. Identity means no q/Q pair is written and glyphs get an identity
        /// System.Drawing matrix.
        /// </summary>
        private Matrix3x2 _matrix;
        /// <summary>
        /// Compared to zero in the Transform setter. While it is nonzero, assigned matrices are
        /// ignored, except identity, which writes a Q and resets it to zero.
        /// </summary>
        private float _rotateAngle;
        /// <summary>
        /// Factors set by PageScale. Only ToScaledRectangle reads them, so they change bookmark and
        /// link areas but not drawn shapes.
        /// </summary>
        private double _xScale, _yScale;

        /// <summary>
        /// Initializes a new instance of <see cref="TorveRexGraphics"/>
        /// </summary>
        /// <param name="pdf">The PDF document to draw on.</param>
        public TorveRexGraphics(C1.TorveRex.TorveRexDocument pdf)
            : base()
        {
            // Starting at identity means BeginTransform and EndTransform write nothing until
            // Transform is set.
            _matrix = Matrix3x2.Identity;
            _pdf = pdf;
            _xScale = _yScale = 1;
        }
        #endregion // TorveRexGraphics

        #region C1DXExportGraphics

        /// <summary>
        /// Removes only the leading zero entries of a dash pattern. For example, {0, 0, 2, 1, 0}
        /// becomes {2, 1, 0}: once one nonzero value is kept, later zeros stay. Null gives null,
        /// and an empty or all-zero array gives an empty array.
        /// </summary>
        static float[] ToDashArray(float[] value)
        {
            if (value == null)
            {
                return null;
            }

            List<float> list = new List<float>();
            for (int i = 0; i < value.Length; i++)
            {
                // list.Count is zero only until the first nonzero entry is added, so this test
                // skips zeros at the front only.
                if (list.Count == 0 && value[i] == 0)
                {
                    continue;
                }

                list.Add(value[i]);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Maps each named dash style one to one. Any other value, for example one that needs a
        /// custom pattern, falls through to the throw.
        /// </summary>
        static GdiGeom.Drawing2D.DashStyle ToDashStyle(DashStyle lineStyle)
        {
            switch (lineStyle)
            {
                case DashStyle.Dash:
                    return GdiGeom.Drawing2D.DashStyle.Dash;
                case DashStyle.DashDot:
                    return GdiGeom.Drawing2D.DashStyle.DashDot;
                case DashStyle.DashDotDot:
                    return GdiGeom.Drawing2D.DashStyle.DashDotDot;
                case DashStyle.Dot:
                    return GdiGeom.Drawing2D.DashStyle.Dot;
                case DashStyle.Solid:
                    return GdiGeom.Drawing2D.DashStyle.Solid;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Applies the page scale to both position and size. For example, (10, 20, 30, 40) with
        /// scales 2 and 0.5 gives (20, 10, 60, 20).
        /// </summary>
        private SystemDrawing.RectangleF ToScaledRectangle(Rect bounds)
        {
            return new SystemDrawing.RectangleF(
                (float)(bounds.X * _xScale),
                (float)(bounds.Y * _yScale),
                (float)(bounds.Width * _xScale),
                (float)(bounds.Height * _yScale));
        }

        /// <summary>
        /// Plain double-to-float copy with no scaling, used for pen-drawn ellipses, rectangles and
        /// solid rectangle fills.
        /// </summary>
        private static SystemDrawing.RectangleF ToRectangle(Rect bounds)
        {
            return new SystemDrawing.RectangleF(
                    (float)bounds.X,
                    (float)bounds.Y,
                    (float)bounds.Width,
                    (float)bounds.Height);
        }

        ///<summary>
        ///  Fills the interior of a path with the specified brush.
        ///</summary>
        ///<param name="brush">Brush that determines the color and pattern for filling the path.</param>
        ///<param name="path">A PdfPath representing a "path" that is used to fill the graphic.</param>
        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            // Must be paired with the EndTransform below. Both test _matrix, so changing Transform
            // between them would leave a q without its Q.
            BeginTransform();

            if (brush is C1SolidBrush)
            {
                // The cast assumes the path came from CreatePath; any other IPath implementation
                // throws here.
                PdfPath p = (PdfPath)path;
                using (var gdiBrush = new SystemDrawing.SolidBrush(((C1SolidBrush)brush).Color))
                {
                    // The fill rule is passed as a flag: true for winding, false otherwise
                    // (alternate).
                    _pdf.FillPath(gdiBrush, p.Points, p.Types, p.FillMode == FillMode.Winding);
                }
            }

            EndTransform();
        }

        ///<summary>
        ///  When overridden in a derived class, fills the interior of an ellipse defined by
        ///  a bounding rectangle specified by a Rect structure.
        ///</summary>
        ///<param name="brush">Brush that determines the attributes of the fill.</param>
        ///<param name="bounds">Rectangle that represents the bounds of the ellipse.</param>
        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            BeginTransform();

            if (brush is C1SolidBrush)
            {
                using (var gdiBrush = new SystemDrawing.SolidBrush(((C1SolidBrush)brush).Color))
                {
                    _pdf.FillEllipse(gdiBrush, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
                }
            }
            else
            {
                // Builds the ellipse outline to use as a clip, because a non-solid brush is
                // painted as an image rather than as a PDF fill.
                using (var path = new PdfPath())
                {
                    using (var sink = path.Open())
                    {
                        // The figure starts at the left middle of the bounds, and four 90-degree
                        // arc segments trace the full outline before the figure is closed.
                        sink.BeginFigure(new Point(bounds.Left, bounds.Top + bounds.Height / 2), FigureBegin.Filled);
                        sink.AddArc(EllipsePartShape.GetArcSegment(bounds, 0, 90));
                        sink.AddArc(EllipsePartShape.GetArcSegment(bounds, 90, 180));
                        sink.AddArc(EllipsePartShape.GetArcSegment(bounds, 180, 270));
                        sink.AddArc(EllipsePartShape.GetArcSegment(bounds, 270, 360));
                        sink.EndFigure(FigureEnd.Closed);
                        // The clip is set from the finished point and type lists, so it has to
                        // follow EndFigure, which appends the closing point.
                        _pdf.ClipPath(path.Points, path.Types);
                        try
                        {
                            // Renders the brush into an image the size of the bounds and draws it
                            // over the bounds, so only the part inside the ellipse clip shows.
                            using (var image = GetBrushImage(brush, new Point(96, 96), new Size(bounds.Width, bounds.Height)))
                            {
                                DrawImage(image, bounds, bounds, ImageAlign.Default);
                            }
                        }
                        finally
                        {
                            // In finally so the clip is removed even if making or drawing the
                            // brush image throws.
                            _pdf.ClipStop();
                        }
                    }
                }
            }
            EndTransform();
        }

        ///<summary>
        ///  When overridden in a derived class, fills the interior of an rectangle defined by
        ///  a Rect structure.
        ///</summary>
        ///<param name="brush">Brush that determines the attributes of the fill.</param>
        ///<param name="bounds">Rectangle that represents the bounds of the rectangle.</param>
        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            BeginTransform();

            if (brush is C1SolidBrush)
            {
                using (var gdiBrush = new SystemDrawing.SolidBrush(((C1SolidBrush)brush).Color))
                {
                    _pdf.FillRectangle(gdiBrush, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
                }
            }
            else
            {
                // Unlike the ellipse, no clip is needed: the brush image fills exactly the
                // rectangular bounds.
                using (var image = GetBrushImage(brush, new Point(96, 96), new Size(bounds.Width, bounds.Height)))
                {
                    DrawImage(image, bounds, bounds, ImageAlign.Default);
                }
            }

            EndTransform();
        }

        ///<summary>
        ///  Draws a line connecting the two points specified by the coordinate pairs.
        ///  using the specified <paramref name="lineWidth"/> and <paramref name="penStyle"/>.
        ///</summary>
        ///<param name="x1">X coordinate of the first point.</param>
        ///<param name="y1">Y coordinate of the first point.</param>
        ///<param name="x2">X coordinate of the second point.</param>
        ///<param name="y2">Y coordinate of the second point.</param>
        ///<param name="lineColor">lineColor</param>
        ///<param name="lineWidth">lineWidth</param>
        ///<param name="penStyle"><see cref="PenStyle"/></param>
        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, SystemDrawing.Color lineColor, double lineWidth, PenStyle penStyle)
        {
            BeginTransform();
            // A custom DashPattern wins over DashStyle. Here the pattern is used as given, while
            // InternalDrawPath first drops its leading zeros.
            var pen = new SystemDrawing.Pen(lineColor, (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = SystemDrawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = penStyle.DashPattern;
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }
            _pdf.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
            EndTransform();
        }

        ///<summary>
        ///  Draws an ellipse defined by a bounding rectangle using the specified <paramref name="color"/>, <paramref name="lineWidth"/> and <paramref name="penStyle"/>.
        ///</summary>
        ///<param name="bounds">bounds</param>
        ///<param name="color">color</param>
        ///<param name="lineWidth">lineWidth</param>
        ///<param name="penStyle">penStyle</param>
        protected override void InternalDrawEllipse(Rect bounds, SystemDrawing.Color color, double lineWidth, PenStyle penStyle)
        {
            // Same pen setup as InternalDrawLine. The bounds are converted without page scaling.
            BeginTransform();
            var pen = new SystemDrawing.Pen(color, (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = SystemDrawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = penStyle.DashPattern;
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }
            _pdf.DrawEllipse(pen, ToRectangle(bounds));
            EndTransform();
        }

        ///<summary>
        ///  Draws a rectangle specified by a bounds using the specified <paramref name="color"/>, <paramref name="lineWidth"/> and <paramref name="penStyle"/>.
        ///</summary>
        ///<param name="bounds">bounds</param>
        ///<param name="color">color</param>
        ///<param name="lineWidth">lineWidth</param>
        ///<param name="penStyle">penSyle</param>
        protected override void InternalDrawRectangle(Rect bounds, SystemDrawing.Color color, double lineWidth, PenStyle penStyle)
        {
            BeginTransform();
            var pen = new SystemDrawing.Pen(color, (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = SystemDrawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = penStyle.DashPattern;
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }
            _pdf.DrawRectangle(pen, ToRectangle(bounds));
            EndTransform();
        }

        ///<summary>
        ///  Draws a path specified by a PdfPath using the specified <paramref name="color"/>, <paramref name="lineWidth"/> and <paramref name="penStyle"/>.
        ///</summary>
        ///<param name="path">C1PDFpath</param>
        ///<param name="color">color</param>
        ///<param name="lineWidth">lineWidth</param>
        ///<param name="penStyle">penSyle</param>
        protected override void InternalDrawPath(IPath path, SystemDrawing.Color color, double lineWidth, PenStyle penStyle)
        {
            BeginTransform();
            // Same pen setup as the other strokes, except that the custom pattern goes through
            // ToDashArray.
            var pen = new SystemDrawing.Pen(color, (float)lineWidth);
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = SystemDrawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = ToDashArray(penStyle.DashPattern);
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }
            // The final false is the flag that FillPath gets from the fill mode, so stroking does
            // not use the winding setting.
            _pdf.DrawPath(pen, ((PdfPath)path).Points, ((PdfPath)path).Types, false);
            EndTransform();
        }
        #endregion // C1DXExportGraphics

        #region INativeGraphics

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginTransform()
        {
            // Skipped for identity so plain drawing adds no extra operators. Otherwise "q" saves
            // the PDF graphics state before SetTransform, so the matrix only lasts until
            // EndTransform's "Q".
            if (!_matrix.Equals(Matrix3x2.Identity))
            {
                _pdf.Write("q\r\n");
                // Matrix3x2 stores the linear part in M11..M22 and the translation in M31/M32,
                // which map to the six System.Drawing Matrix arguments in the same order.
                using (var matrix = new SystemDrawing.Drawing2D.Matrix(_matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32))
                {
                    _pdf.SetTransform(matrix);
                }
            }
        }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndTransform()
        {
            if (!_matrix.Equals(Matrix3x2.Identity))
            {
                // Restores the state saved by BeginTransform. It relies on _matrix having the same
                // identity status it had when BeginTransform ran.
                _pdf.Write("Q\r\n");
            }
        }

        ///<summary>
        ///  When overridden in a derived class, sets the specified <paramref name="clipRegion"/> object to be the new clipping region. 
        ///  This new clipping region is formed by the intersection of specified clipping region with the current clipping region.
        ///</summary>
        ///<param name="clipRegion"><see cref="IClipRegion"/>The clipping region to be the new clipping region for this INativeGraphics object.</param>
        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            // Clip points are mapped through _matrix here rather than by BeginTransform, so no q/Q
            // pair is written around the clip. It stays in force until InternalRemoveClip calls
            // ClipStop.
            if (clipRegion is PathClipRegion)
            {
                PdfPath path = ((PathClipRegion)clipRegion).Path;
                // Copies the path points so they can be transformed in place without changing the
                // PdfPath.
                var items = new SystemDrawing.PointF[path.Points.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    var p = path.Points[i];
                    items[i] = new SystemDrawing.PointF((float)p.X, (float)p.Y);
                }

                if (!_matrix.Equals(Matrix3x2.Identity))
                {
                    using (var matrix = new SystemDrawing.Drawing2D.Matrix(_matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32))
                    {
                        matrix.TransformPoints(items);
                    }
                }

                // The point types are passed unchanged, so transforming the points keeps the
                // figure structure.
                _pdf.ClipPath(items, path.Types);
            }
            else if (clipRegion is RectClipRegion)
            {
                Rect bounds = ((RectClipRegion)clipRegion).Bounds;

                // GDI+ point types for a closed rectangle: a start point, three line points, and a
                // final line back to the top-left with the close flag (128) added.
                var types = new Byte[5] { 0, 1, 1, 1, 129 };
                var rect = new SystemDrawing.PointF[5];
                rect[0] = bounds.TopLeft.ToPointF();
                rect[1] = bounds.TopRight.ToPointF();
                rect[2] = bounds.BottomRight.ToPointF();
                rect[3] = bounds.BottomLeft.ToPointF();
                rect[4] = bounds.TopLeft.ToPointF();

                // As for path clips, the corners are transformed before clipping, so a rotated
                // matrix gives a rotated quadrilateral clip rather than an axis-aligned box.
                if (!_matrix.Equals(Matrix3x2.Identity))
                {
                    using (var matrix = new SystemDrawing.Drawing2D.Matrix(_matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32))
                    {
                        matrix.TransformPoints(rect);
                    }
                }

                _pdf.ClipPath(rect, types);
            }
        }

        ///<summary>
        /// For internal use only.
        /// </summary>
        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            // Ends the most recent clip no matter which region is passed. Set and remove calls
            // must therefore be nested in order.
            _pdf.ClipStop();
        }

        ///<summary>
        ///  When overridden in a derived class, drawing the specified image.
        ///</summary>
        ///<param name="image">Specified image.</param>
        ///<param name="dstRect">Destination image's bounds.</param>
        protected override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            BeginTransform();
            ((NativeImage)image).Draw(_pdf, dstRect);
            EndTransform();
        }

        ///<summary>
        ///  When overridden in a derived class, creating the image by the specified bitmap.
        ///</summary>
        ///<param name="image">Specified image.</param>
        protected override INativeImage InternalCreateImage(C1Image image)
        {
            // Every C1Image becomes a PdfBitmap, which InternalDrawImage later casts back through
            // NativeImage.
            return new PdfBitmap(image);
        }

        internal override INativeImage InternalCreateImage(GrapeCity.Documents.Imaging.GcBitmap image)
        {
            throw new NotImplementedException();
        }

        protected override void DrawGlyphs(Point pt, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, SystemDrawing.Color color, MeasuringMode measuringMode, string fontName)
        {
            // Looks up a subset for the run's font face. If it is invalid, it is looked up again
            // by family name and bold/italic flags, and the original is kept when that also fails.
            var subFont = DXFontSubSet.GetFontSubSet(glyphRun.FontFace, false);
            if (subFont.IsInvalid)
            {
                bool bold = subFont.FontBold;
                bool italic = subFont.FontItalic;
                var tmp = C1.Util.FontSubSet.GetFontSubSet(subFont.FontName, bold, italic);
                if (tmp != null)
                    subFont = tmp;
            }

            string text = glyphRunDescription.Text;
            short[] glyphs = glyphRun.Indices;
            float[] widths = glyphRun.Advances;
            float loResolution = 1.0f;
            float fsize = glyphRun.FontSize;
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
            Bool isSideways = glyphRun.IsSideways;
            // The document always gets a matrix: a copy of _matrix, or a new identity matrix.
            // Glyphs are not wrapped in q/Q.
            using (System.Drawing.Drawing2D.Matrix matrix = !_matrix.Equals(Matrix3x2.Identity) ?
                    new System.Drawing.Drawing2D.Matrix(_matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32) :
                    new System.Drawing.Drawing2D.Matrix())
            {
                _pdf.DrawGlyphs(text, glyphs, widths, subFont, fsize, brush, pt.ToPointF(), matrix, loResolution, (bool)isSideways);
            }
        }

        //Draws a run of glyphs
        const double RadiansPerDegree = 0.017453292519943295;
        const double DoublePI = 6.283185307179586;
        /// <summary>
        /// Copies native glyph indices and advances into managed arrays. It adjusts the start point
        /// for right-to-left runs and makes sure there is one advance per character before passing
        /// the run to the document.
        /// </summary>
        public override void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices, 
            IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr charMap, System.Drawing.Color foreColor, IC1TextRange format, C1TextLayout textLayout, string text)
        {
            // Locking on the FontSubSet type serializes this with any other code that locks the
            // same type object. The subset returned below is changed in place, so that change
            // happens under the lock.
            lock (typeof(C1.Util.FontSubSet))
            {
                C1.Util.FontSubSet subFont = DXFontSubSet.GetFontSubSet(format.GetFontFace(), true);
                {
                    // Only the Italic and Oblique styles count as italic.
                    Boolean italic = format.DWFontStyle == C1FontStyle.Italic || format.DWFontStyle == C1FontStyle.Oblique;
                    Boolean bold = false;
                    // Medium, DemiBold, Bold and ExtraBold count as bold. Any other weight leaves
                    // bold false.
                    switch(format.DWFontWeight)
                    {
                        case C1FontWeight.Medium:
                        case C1FontWeight.DemiBold:
                        case C1FontWeight.Bold:
                        case C1FontWeight.ExtraBold:
                            bold = true;
                            break;
                    }
                    // When the style the run asks for differs from the subset's own, the subset's
                    // FontKey is replaced so the document picks the matching bold/italic variant.
                    if (italic != subFont.FontItalic || bold != subFont.FontBold)
                    {
                        subFont.FontKey = new C1.Util.FontKey(subFont.FontName, bold, italic);
                    }
                }
                short[] glyphs = new short[glyphCount];
                // Marshal.Copy reads glyphCount entries from each native buffer, so the buffers
                // must hold at least that many shorts and floats.
                Marshal.Copy(glyphIndices, glyphs, 0, glyphCount);
                float[] widths = new float[glyphCount];
                Marshal.Copy(glyphAdvances, widths, 0, glyphCount);
                Point pt = new Point(baselineOriginX, baselineOriginY);
                System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(foreColor);
                float loResolution = 1.0f;
                Boolean isSideways = format.IsSideways;
                
                // Sideways runs pass no advances, so everything below that uses widths is skipped
                // and the document gets null.
                if (isSideways)
                    widths = null;

                // For bidi level 1 (right-to-left), the start point is moved back by the run's
                // total advance along the current rotation. For example, advances summing to 30 at
                // angle 0 move pt.X left by 30; at 90 degrees pt.Y decreases by 30.
                if (format.BidiLevel > 0 && format.BidiLevel == 1 && widths != null)
                {
                    float sum = 0;
                    for (int i = 0; i < widths.Length; i++)
                    {
                        sum += widths[i];
                    }
                    float angle = (float)Angle;
                    pt.X -= sum * System.Math.Cos(angle * RadiansPerDegree);
                    pt.Y -= sum * System.Math.Sin(angle * RadiansPerDegree);
                }

                if (widths != null)
                {
                    // More characters than glyphs means some glyphs cover several characters. Each
                    // such glyph's advance is split so every character gets its own width. This
                    // only happens when a cluster map is given.
                    if (text.Length > widths.Length && charMap != IntPtr.Zero)
                    {
                        short[] clusters = new short[glyphCount];
                        Marshal.Copy(charMap, clusters, 0, glyphCount);

                        int ci = 0;
                        // ci walks the widths array. Each time a glyph is split, widths grows, so
                        // the loop stops once there is one width per character.
                        for (; text.Length > widths.Length && ci < widths.Length; ci++)
                        {
                            float width = widths[ci];
                            List<int> widths2 = new List<int>();

                            C1.Util.GlyphMetrics gm = subFont.GetMetrics(text[ci], isSideways);
                            // The font's width for the character gives its share of the glyph
                            // advance. Characters without metrics count as 500.
                            int charWidth = gm.IsEmpty ? 500 : gm.Width;
                            int sum2 = charWidth;
                            widths2.Add(charWidth);
                            // Keeps taking the following characters into this glyph while
                            // neighbouring cluster entries are equal. ci moves forward with each
                            // character taken.
                            while (ci + widths2.Count < text.Length)
                            {
                                if (ci < clusters.Length)
                                {
                                    if (ci + 1 < clusters.Length)
                                    {
                                        if (clusters[ci] != clusters[ci + 1])
                                            break;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                gm = subFont.GetMetrics(text[ci + 1], isSideways);
                                charWidth = gm.IsEmpty ? 500 : gm.Width;
                                sum2 += charWidth;
                                widths2.Add(charWidth);
                                ci++;
                            }
                            if (widths2.Count > 1)
                            {
                                float[] widths3 = new float[widths2.Count];
                                for (int i = 0; i < widths2.Count; i++)
                                {
                                    // Splits the glyph's advance in proportion to the character
                                    // widths. For example, an advance of 12 for two characters of
                                    // width 300 gives 6 and 6.
                                    widths3[i] = width * widths2[i] / sum2;
                                }
                                // Rebuilds widths with the split values in place of the single
                                // advance. Entries after ci move by the extra count. For example,
                                // "fix" with advances {12, 7}, and clusters[0] equal to
                                // clusters[1], gives {6, 6, 7}.
                                float[] widths4 = new float[widths.Length + widths3.Length - 1];
                                for (int i = 0; i < widths4.Length; i++)
                                {
                                    widths4[i] = widths[i - (i > ci ? widths3.Length - 1 : 0)];
                                    // ci - widths3.Length + 1 is the index where this glyph
                                    // started, before ci advanced over its extra characters.
                                    if (i == ci - widths3.Length + 1)
                                    {
                                        for (int j = 0; j < widths3.Length; j++)
                                        {
                                            widths4[i + j] = widths3[j];
                                        }
                                        // Jumps past the inserted values. The loop's i++ then
                                        // continues with the entries that follow the split glyph.
                                        i += (widths3.Length - 1);
                                    }
                                }
                                widths = widths4;
                            }
                        }
                    }
                    // Advances that still don't match the text one to one are dropped rather than
                    // passed misaligned.
                    if (widths.Length != text.Length)
                    {
                        widths = null;
                    }
                }

                using (System.Drawing.Drawing2D.Matrix matrix = !_matrix.Equals(Matrix3x2.Identity) ?
                    new System.Drawing.Drawing2D.Matrix(_matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.M31, _matrix.M32) :
                    new System.Drawing.Drawing2D.Matrix())
                {
                    // Uses format.FontEmSize here, whereas DrawGlyphs uses the glyph run's own
                    // font size.
                    _pdf.DrawGlyphs(text, glyphs, widths, subFont, format.FontEmSize, brush, pt.ToPointF(), matrix, loResolution, isSideways);
                }
            }
        }

        #endregion //INativeGraphics

        #region INativeGraphx_Wx

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public override void FillPath(SystemDrawing.Color color, IPath path)
        {
            // Same as InternalFillPath but takes a plain color, so any PdfPath is filled without a
            // brush type check.
            BeginTransform();
            var p = (PdfPath)path;
            using (var gdiBrush = new System.Drawing.SolidBrush(color))
            {
                _pdf.FillPath(gdiBrush, p.Points, p.Types, p.FillMode == C1.Win.BeldaTor.Util.FillMode.Winding);
            }

            EndTransform();
        }

        /// <summary>
        /// Only bookmark and link rectangles use these factors; shapes and images are not scaled.
        /// </summary>
        public void PageScale(double sx, double sy)
        {
            _xScale = sx;
            _yScale = sy;
        }

        /// <summary>
        /// Resets only the matrix. The page scale and _rotateAngle are left as they are.
        /// </summary>
        public void Reset()
        {
            _matrix = Matrix3x2.Identity;
        }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            // Wraps the path as given. Its cast to PdfPath happens when InternalSetClip reads it.
            return new PathClipRegion(graphicsPath);
        }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new RectClipRegion(bounds);
        }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public override IPath CreatePath()
        {
            return new PdfPath();
        }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public override void FillEllipse(SystemDrawing.Color color, Rect bounds)
        {
            BeginTransform();
            using (var brush = new System.Drawing.SolidBrush(color))
            {
                // The bounds are cast straight to float with no page scale, as in
                // InternalFillEllipse.
                _pdf.FillEllipse(brush, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
            }
            EndTransform();
        }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        public override void FillRectangle(SystemDrawing.Color color, Rect bounds)
        {
            BeginTransform();
            using (var brush = new SystemDrawing.SolidBrush(color))
            {
                _pdf.FillRectangle(brush, ToRectangle(bounds));
            }
            EndTransform();
        }

        ///<summary>
        /// A Matrix3x2 that represents the transformation applied by this INativeGraphx_Wx.
        ///</summary>
        public override Matrix Transform
        {
            get
            {
                // Copies the six Matrix3x2 values into the interop Matrix, with M31/M32 as the
                // offsets.
                Matrix3x2 matrix = _matrix;
                return new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
            }

            set
            {
                // The interop offsets become M31/M32, and all values are narrowed to float.
                Matrix3x2 matrix = new Matrix3x2(
                    (float)value.M11,
                    (float)value.M12,
                    (float)value.M21,
                    (float)value.M22,
                    (float)value.OffsetX,
                    (float)value.OffsetY);

                // An identity matrix assigned while _rotateAngle is nonzero writes a "Q" to end
                // that saved state, then clears the angle so the assignment below goes through.
                if (_rotateAngle != 0 && matrix == Matrix3x2.Identity)
                {
                    _pdf.Write("Q\r\n");
                    _rotateAngle = 0;
                }

                // While _rotateAngle is nonzero, any non-identity assignment is ignored and the
                // current matrix stays.
                if (_rotateAngle == 0)
                {
                    _matrix = matrix;
                }
            }
        }
        #endregion // INativeGraphx_Wx
        #region Hyperlink

        ///<summary><see cref="INativeGraphx_Wx.WriteBookmark"/></summary>
        public override void WriteBookmark(string bookmark, Rect bounds)
        {
            // Bookmark areas use the page scale but not _matrix.
            var rect = ToScaledRectangle(bounds);
            _pdf.AddTarget(bookmark, rect);
        }

        ///<summary><see cref="INativeGraphx_Wx.WriteHyperlink"/></summary>
        public override void WriteHyperlink(C1Hyperlink hyperlink, Rect bounds)
        {
            // An internal target becomes a "#name" link to the bookmark written by WriteBookmark.
            if (hyperlink.LinkTarget is C1LinkTarget)
            {
                string bookmark = ((C1LinkTarget)hyperlink.LinkTarget).Bookmark;
                var url = String.Format("#{0}", bookmark);
                var rect = ToScaledRectangle(bounds);
                _pdf.AddLink(url, rect);
            }
            else if (hyperlink.LinkTarget is C1LinkTargetFile)
            {
                var fileTarget = (C1LinkTargetFile)hyperlink.LinkTarget;
                var url = fileTarget.FileName;
                // A file target is linked only when it has no directory and its command contains
                // "open" in any letter case. Otherwise, and for any other target type, no link is
                // added.
                if (fileTarget.Directory == null && fileTarget.Command.ToLower().Contains("open"))
                {
                    var rect = ToScaledRectangle(bounds);
                    _pdf.AddLink(url, rect);
                }
            }
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Common base so InternalDrawImage can draw any image made by InternalCreateImage through
        /// one Draw call.
        /// </summary>
        private abstract class NativeImage : INativeImage, IDisposable
        {
            public abstract Size GetSize();
            public abstract void Dispose();
            public abstract void Draw(C1.TorveRex.TorveRexDocument pdf, Rect dstRect);
        }

        /// <summary>
        /// Holds a System.Drawing image, plus the size that GetSize reports for metafiles.
        /// </summary>
        private class PdfBitmap : NativeImage
        {
            private Size _size;
            private System.Drawing.Image _img;

            public PdfBitmap(C1Image image)
            {
                // EMF data is first kept as a metafile. If loading or the cast fails, the catch
                // rasterizes it instead.
                if (image.Format == C1ImageFormat.Emf)
                {
                    try
                    {
                        _img = (SystemDrawing.Imaging.Metafile)SystemDrawing.Image.FromStream(image.GetData());
                        _size = new Size(_img.Width, _img.Height);
                    }
                    catch
                    {
                        // The reported size stays the source size, while the image is drawn at
                        // twice that size onto a transparent 32-bit ARGB bitmap, giving a finer
                        // raster.
                        SystemDrawing.Image oldImg = SystemDrawing.Image.FromStream(image.GetData());
                        _size = new Size(oldImg.Width, oldImg.Height);
                        int width = oldImg.Width * 2, height = oldImg.Height * 2;
                        SystemDrawing.Bitmap bmp = new SystemDrawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        using (SystemDrawing.Graphics g = SystemDrawing.Graphics.FromImage(bmp))
                        {
                            SystemDrawing.SolidBrush backBrush = new SystemDrawing.SolidBrush(System.Drawing.Color.FromArgb(0, 255, 255, 255));
                            g.FillRectangle(backBrush, 0, 0, width, height);
                            g.DrawImage(oldImg, 0, 0, width, height);
                        }
                        _img = bmp;
                    }
                }
                else
                {
                    _img = SystemDrawing.Image.FromStream(image.GetData());
                    _size = new Size(_img.Width, _img.Height);
                }
            }

            /// <summary>
            /// Empty for no image. Metafiles return the stored size. Bitmaps convert pixels to
            /// 96-dpi units: for example, 300 pixels at 300 dpi gives 96, rounded to four decimals.
            /// </summary>
            public override Win.Interop.Size GetSize()
            {
                if (_img == null)
                {
                    return new Win.Interop.Size(0, 0);
                }
                else if (_img is SystemDrawing.Imaging.Metafile)
                {
                    return _size;
                }
                float horzResolution = _img.HorizontalResolution;
                float vertResolution = _img.VerticalResolution;
                double width = _size.Width, height = _size.Height;
                // A zero resolution is treated as 96 dpi, which also avoids dividing by zero
                // below.
                if (horzResolution == 0)
                {
                    horzResolution = 96;
                }
                if (vertResolution == 0)
                {
                    vertResolution = 96;
                }
                double width2 = Math.Round(width * 96 / horzResolution, 4);
                double height2 = Math.Round(height * 96 / vertResolution, 4);
                return new Win.Interop.Size(width2, height2);
            }

            /// <summary>
            /// Left empty, so the wrapped image is not released here.
            /// </summary>
            public override void Dispose()
            {
            }

            public override void Draw(C1.TorveRex.TorveRexDocument pdf, Rect dstRect)
            {
                // The same rectangle is passed as both rectangle arguments of the document's
                // DrawImage.
                RectangleF dst = dstRect.ToRectangleF();
                if (_img != null)
                {
                    pdf.DrawImage(_img, dst, dst);
                }
            }
        }

        /// <summary>
        /// Keeps points and GDI+ point types in two lists that always grow together through Add, so
        /// index i of each describes the same vertex.
        /// </summary>
        private class PdfPath : IPath
        {
            List<Point> _points;
            List<Byte> _types;

            public PdfPath()
            {
                _points = new List<Point>();
                _types = new List<Byte>();
            }

            public Byte[] Types
            {
                // Returns a new array on every call. Callers that use Points and Types together
                // read separate copies of the same state.
                get { return _types.ToArray(); }
            }

            public FillMode FillMode { get; internal set; }

            #region IPath

            public PointF[] Points
            {
                get
                {
                    var items = new SystemDrawing.PointF[_points.Count];
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = _points[i].ToPointF();
                    }

                    return items;
                }
            }

            public SystemDrawing.Drawing2D.GraphicsPath Path
            {
                get
                {
                    // Builds a new GraphicsPath from the point and type copies. Winding maps to
                    // Winding and any other mode to Alternate.
                    return new GraphicsPath(Points, Types,
                        FillMode == Util.FillMode.Winding ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate);
                }
            }

            public bool Fill { get; internal set; }

            public IPathSink Open()
            {
                return new PdfPathSink(this);
            }

            public Rect GetBounds(Matrix matrix)
            {
                throw new NotImplementedException();
            }
            #endregion // IPath

            #region IDisposable

            public void Dispose()
            {
                // Only empties the lists. The path can still be reused after Dispose.
                _points.Clear();
                _types.Clear();
            }

            #endregion // IDisposable
            internal void Add(Point pt, Byte type)
            {
                _points.Add(pt);
                _types.Add(type);
            }
            /// <summary>
            /// Adds the close flag (128) to the last point: a line point 1 becomes 129 and a Bezier
            /// point 3 becomes 131. Paths of two or fewer points, or a last point of another type,
            /// are left unchanged.
            /// </summary>
            internal void Close()
            {
                if (_types.Count > 2)
                {
                    int countLast = _types.Count - 1;
                    if (_types[countLast] == 1)
                        _types[countLast] = 129;
                    else if (_types[countLast] == 3)
                        _types[countLast] = 131;
                }
            }
        }

        /// <summary>
        /// Turns figure calls into PdfPath entries. _pt is the current point and _type the type to
        /// write it with; 0 after BeginFigure means the start point has not been written yet.
        /// </summary>
        private class PdfPathSink : IPathSink
        {
            Point _ptStart;
            Point _pt;
            PdfPath _path;
            Byte _type;
            public PdfPathSink(PdfPath path)
            {
                _path = path;
            }

            #region IPathSink
            public void SetFillMode(FillMode fillMode)
            {
                _path.FillMode = fillMode;
            }

            /// <summary>
            /// Writes nothing yet. The start point is added by the first segment, with type 0. Fill
            /// is stored on the whole path, so the last figure's setting wins.
            /// </summary>
            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                var pt = point;
                _type = 0;
                _ptStart = _pt = pt;
                _path.Fill = figureBegin == FigureBegin.Filled;
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                // An open end resets _type to 0 so the next segment writes its start point. A
                // closed end adds a line back to the figure start and sets the close flag on it.
                switch (figureEnd)
                {
                    case FigureEnd.Open:
                        _type = 0;
                        break;
                    case FigureEnd.Closed:
                        _path.Add(_ptStart, 1);
                        _path.Close();
                        break;
                }
            }

            /// <summary>
            /// Counter-clockwise angle from u to v in [0, 2π). For example, u = (1, 0) and v = (0,
            /// -1) give 3π/2.
            /// </summary>
            private static double CalculateVectorAngle(double ux, double uy, double vx, double vy)
            {
                double ta = Math.Atan2(uy, ux);
                double tb = Math.Atan2(vy, vx);
                if (tb >= ta)
                    return tb - ta;
                return DoublePI - (ta - tb);
            }
            const double RadiansPerDegree = 0.017453292519943295;
            const double DoublePI = 6.283185307179586;
            /// <summary>
            /// Turns an endpoint-form elliptical arc into a center, start angle and sweep, then
            /// writes it as cubic Beziers of at most 90 degrees each.
            /// </summary>
            public void AddArc(ArcSegment arcSegment)
            {
                Point p0 = _pt;
                Point p = arcSegment.Point;
                double rx = arcSegment.Size.Width;
                double ry = arcSegment.Size.Height;

                // A zero-length arc adds nothing.
                if (p0 == p)
                {
                    return;
                }
                // With both radii zero, the arc becomes a straight line point to the end.
                if (rx == 0 && ry == 0)
                {
                    _path.Add(p, 1);
                    return;
                }

                double sinphi = Math.Sin(arcSegment.RotationAngle * RadiansPerDegree);
                double cosphi = Math.Cos(arcSegment.RotationAngle * RadiansPerDegree);
                // (pxp, pyp) is half the chord from end to start, rotated by minus the arc's
                // rotation, so the ellipse can be handled as axis-aligned.
                double pxp = cosphi * (p0.X - p.X) / 2 + sinphi * (p0.Y - p.Y) / 2;
                double pyp = -sinphi * (p0.X - p.X) / 2 + cosphi * (p0.Y - p.Y) / 2;
                double root;
                double num = rx * rx * ry * ry - rx * rx * pyp * pyp - ry * ry * pxp * pxp;
                float frx = (float)rx;
                float fry = (float)ry;
                // A negative num means the radii are too small to reach both endpoints. They are
                // scaled up by Pr, and root 0 puts the center at the chord midpoint.
                if (num < 0)
                {
                    float Pr = (float)Math.Sqrt(1 - num / (rx * rx * ry * ry));
                    frx *= Pr;
                    fry *= Pr;
                    root = 0;
                }
                else
                {
                    // The sign chooses which of the two possible centers is used: negative for
                    // large clockwise or small counter-clockwise arcs, positive otherwise.
                    root = ((arcSegment.ArcSize == ArcSize.Large &&
                        arcSegment.SweepDirection == SweepDirection.Clockwise) ||
                        (arcSegment.ArcSize == ArcSize.Small &&
                        arcSegment.SweepDirection == SweepDirection.CounterClockwise))
                        ? -1 : 1;
                    root *= Math.Sqrt(num /
                        (rx * rx * pyp * pyp + ry * ry * pxp * pxp));
                }

                double cxp = root * frx * pyp / fry;
                double cyp = -root * fry * pxp / frx;

                // Rotates the center back and moves it to the chord midpoint to get user
                // coordinates.
                double cx = cosphi * cxp - sinphi * cyp + (p0.X + p.X) / 2;
                double cy = sinphi * cxp + cosphi * cyp + (p0.Y + p.Y) / 2;

                // theta is the start angle on the unit circle. delta is the sweep from the start
                // to the end, measured counter-clockwise.
                double theta = CalculateVectorAngle(1, 0,
                    (pxp - cxp) / frx, (pyp - cyp) / fry);
                double delta = CalculateVectorAngle(
                    (pxp - cxp) / frx, (pyp - cyp) / fry,
                    (-pxp - cxp) / frx, (-pyp - cyp) / fry);

                // Makes the sweep's sign match the direction: counter-clockwise gets a negative
                // delta, clockwise a positive one.
                if (arcSegment.SweepDirection == SweepDirection.CounterClockwise &&
                    delta > 0)
                    delta -= DoublePI;
                else
                    if (arcSegment.SweepDirection == SweepDirection.Clockwise &&
                        delta < 0)
                        delta += DoublePI;

                // One Bezier per started quarter turn. For example, a sweep of π gives 2 segments
                // of π/2.
                int segments = (int)Math.Ceiling(
                    Math.Abs(delta / (Math.PI / 2)));

                double delta1 = delta / segments;
                // Control handle length as a fraction of the radius. It equals 4/3·tan(delta1/4),
                // about 0.5523 for a 90-degree segment.
                double bcp = 8.0 / 3 * Math.Sin(delta1 / 4) * Math.Sin(delta1 / 4) /
                    Math.Sin(delta1 / 2);

                double x1 = p0.X, y1 = p0.Y;
                for (int i = 0; i < segments; i++)
                {
                    double cosTheta1 = Math.Cos(theta);
                    double sinTheta1 = Math.Sin(theta);
                    double theta2 = theta + delta1;
                    double cosTheta2 = Math.Cos(theta2);
                    double sinTheta2 = Math.Sin(theta2);

                    double x2 = cosphi * frx * cosTheta2 -
                        sinphi * fry * sinTheta2 + cx;
                    double y2 = sinphi * frx * cosTheta2 +
                        cosphi * fry * sinTheta2 + cy;

                    // Handles point along the ellipse tangent at each end of the segment. The
                    // start handle goes forward and the end handle backward.
                    double dx1 = bcp * (-cosphi * frx * sinTheta1 - sinphi * fry * cosTheta1);
                    double dy1 = bcp * (-sinphi * frx * sinTheta1 + cosphi * fry * cosTheta1);

                    double dxe = bcp * (cosphi * frx * sinTheta2 + sinphi * fry * cosTheta2);
                    double dye = bcp * (sinphi * frx * sinTheta2 - cosphi * fry * cosTheta2);

                    Point pBezier = new Point((float)x1, (float)y1);
                    // On the first segment after BeginFigure, _type is 0, so the arc start is
                    // written as the figure's start point.
                    if (_pt != pBezier || _type != 1)
                    {
                        _path.Add(pBezier, _type);
                    }
                    _type = 3;
                    _path.Add(new Point((float)(x1 + dx1), (float)(y1 + dy1)), _type);
                    _path.Add(new Point((float)(x2 + dxe), (float)(y2 + dye)), _type);
                    _path.Add(new Point((float)x2, (float)y2), _type);
                    _type = 1;

                    theta = theta2;
                    // Rounding through float keeps the next segment's start equal to the end point
                    // just written.
                    x1 = (float)x2;
                    y1 = (float)y2;
                }
                // The current point becomes the last segment end, so the next segment continues
                // from it.
                _pt = new Point(x1, y1);
            }

            public void AddLine(Point pointTo)
            {
                var pt = pointTo;
                // After BeginFigure or an open EndFigure, _type is 0, so this writes the deferred
                // start point with type 0 before the line point.
                if (_pt != pt || _type != 1)
                {
                    _path.Add(_pt, _type);
                }
                _type = 1;
                _path.Add(pt, _type);
                _pt = pt;
            }

            public void AddBeizer(Point p1, Point p2, Point endPoint)
            {
                var pt = p1;
                if (_pt != pt || _type != 1)
                {
                    _path.Add(_pt, _type);
                }
                // All three points of a cubic Bezier are written with type 3, and the end point
                // becomes the current point.
                _type = 3;
                _path.Add(p1, _type);
                _path.Add(p2, _type);
                _path.Add(endPoint, _type);
                _pt = endPoint;
            }

            /// <summary>
            /// The quadratic curve is converted to a cubic Bezier; the current point is written
            /// only at a figure start.
            /// </summary>
            public void AddQuadraticBeizer(Point p1, Point p2)
            {
                if (_type == 0)
                {
                    _path.Add(_pt, _type);
                }
                // The cubic control points lie two thirds of the way from each end toward the
                // quadratic control point. For example, from (0,0) via (3,3) to (6,0) they are
                // (2,2) and (4,2).
                var c1 = new Point(_pt.X + 2.0 / 3 * (p1.X - _pt.X), _pt.Y + 2.0 / 3 * (p1.Y - _pt.Y));
                var c2 = new Point(p2.X + 2.0 / 3 * (p1.X - p2.X), p2.Y + 2.0 / 3 * (p1.Y - p2.Y));
                _type = 3;
                _path.Add(c1, _type);
                _path.Add(c2, _type);
                _path.Add(p2, _type);
                _type = 1;
                _pt = p2;
            }

            public void Close()
            {
                // Flags the last point already written. Unlike EndFigure(Closed), it adds no line
                // back to the figure start.
                _path.Close();
            }

            #endregion // IPathSink

            #region IDisposable

            public void Dispose()
            {
            }

            #endregion // IDisposable
        }

        /// <summary>
        /// Keeps the IPath given to CreateClipRegion. Path casts it to PdfPath, so only paths from
        /// CreatePath can be used as clips.
        /// </summary>
        private class PathClipRegion : IClipRegion
        {
            IPath _path;

            public PathClipRegion(IPath path)
            {
                _path = path;
            }

            #region IClipRegion

            public PdfPath Path
            {
                get { return (PdfPath)_path; }
            }

            #endregion
            #region IDisposable

            public void Dispose()
            {
            }

            #endregion // IDisposable
        }

        /// <summary>
        /// Keeps the bounds that InternalSetClip turns into a five-point closed clip path.
        /// </summary>
        private class RectClipRegion : IClipRegion
        {
            Rect _bounds;

            public RectClipRegion(Rect bounds)
            {
                _bounds = bounds;
            }

            #region IClipRegion

            public Rect Bounds
            {
                get { return _bounds; }
            }

            #endregion
            #region IDisposable

            public void Dispose()
            {
                // Dispose only resets the stored bounds to Rect.Empty. It frees nothing.
                if (_bounds != Rect.Empty)
                {
                    _bounds = Rect.Empty;
                }
            }

            #endregion // IDisposable
        }

        #endregion // Nested classes

    }
}
