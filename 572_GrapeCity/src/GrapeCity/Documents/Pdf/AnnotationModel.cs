// The annotation kinds' reading and geometry helpers that no part holds, written from their callers
// (Annotations/*.cs): a colour entry (or null when missing), a colour at an opacity, a dash pattern in line widths, quad points, a
// quadrilateral's centre, size and angle, a rectangle grown to hold points, a smooth curve through points, and a
// PDF date compared with another.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal static class AnnotationReadExt
    {
        /// <summary>A colour array entry (none, grey, RGB or CMYK components); the default when it is missing.</summary>
        public static Color GetColor(this IPdfDictHolder pdh, string key, Color defValue = default)
            => pdh.TryGetFloatArray(key, out var c, false) ? AnnotationBase.ColorFromArray(c) : defValue;

        /// <summary>A colour array entry, or null when it is missing (the redaction mark's optional colours).</summary>
        public static Color? GetColor(this IPdfDictHolder pdh, string key)
            => pdh.TryGetFloatArray(key, out var c, false) ? AnnotationBase.ColorFromArray(c) : (Color?)null;

        /// <summary>Whether anything drawn in the colour shows (it is not fully transparent).</summary>
        public static bool IsVisible(this Color c) => c.A != 0;

        /// <summary>A PDF dash pattern (in user units) as the drawing layer takes it: in widths of the line.</summary>
        public static float[] FromPdfDashPattern(this float[] pattern, float lineWidth) => Util.PdfUtil.FromPdfDashPattern(pattern, lineWidth);
    }

    internal partial struct PdfDateTime : IEquatable<PdfDateTime>
    {
        public bool Equals(PdfDateTime other) => IsString ? other.IsString && ToString() == other.ToString() : !other.IsString && DateTimeValue == other.DateTimeValue;
        public override bool Equals(object obj) => obj is PdfDateTime d && Equals(d);
        public override int GetHashCode() => IsString ? ToString().GetHashCode() : DateTimeValue.GetHashCode();
        public static bool operator ==(PdfDateTime a, PdfDateTime b) => a.Equals(b);
        public static bool operator !=(PdfDateTime a, PdfDateTime b) => !a.Equals(b);
    }
}

namespace GrapeCity.Documents.Pdf.Annotations
{
    internal abstract partial class MarkupAnnotation
    {
        /// <summary>
        /// Quad points (8 numbers a quadrilateral: x1 y1 ... x4 y4, the order ISO 32000 gives) into <paramref name="area"/>,
        /// which is cleared first; an array whose length is no multiple of 8 leaves the rest out.
        /// </summary>
        internal static void ReadQuadPoints(IPdfDictHolder pdh, string key, IList<Quadrilateral> area)
        {
            area.Clear();
            if (!pdh.TryGetFloatArray(key, out var f, false))
                return;
            for (int i = 0; i + 8 <= f.Length; i += 8)
                area.Add(new Quadrilateral(new PointF(f[i], f[i + 1]), new PointF(f[i + 2], f[i + 3]),
                    new PointF(f[i + 6], f[i + 7]), new PointF(f[i + 4], f[i + 5])));
        }
    }
}

namespace GrapeCity.Documents.Pdf.Util
{
    internal static partial class PdfUtil
    {
        /// <summary>The colour with its alpha multiplied by the opacity (0..1).</summary>
        public static Color GetColor(float opacity, Color c)
            => Color.FromArgb((int)Math.Round(c.A * Math.Max(0, Math.Min(1, opacity))), c.R, c.G, c.B);

        /// <summary>A PDF dash pattern in widths of the line; null (solid) for no pattern or no width.</summary>
        public static float[] FromPdfDashPattern(float[] pattern, float lineWidth)
        {
            if (pattern == null || pattern.Length == 0 || lineWidth <= 0)
                return null;
            var res = new float[pattern.Length];
            for (int i = 0; i < res.Length; i++)
                res[i] = pattern[i] / lineWidth;
            return res;
        }

        /// <summary>Grows the rectangle so that it holds the point.</summary>
        public static void CheckPointInsideRect(ref RectangleF r, PointF p)
        {
            float l = Math.Min(r.Left, p.X), t = Math.Min(r.Top, p.Y), rr = Math.Max(r.Right, p.X), b = Math.Max(r.Bottom, p.Y);
            r = RectangleF.FromLTRB(l, t, rr, b);
        }

        /// <summary>The smallest rectangle that holds the points.</summary>
        public static RectangleF GetEnclosingRectangle(IList<PointF> points)
        {
            if (points == null || points.Count == 0)
                return RectangleF.Empty;
            var r = new RectangleF(points[0], SizeF.Empty);
            for (int i = 1; i < points.Count; i++)
                CheckPointInsideRect(ref r, points[i]);
            return r;
        }

        /// <summary>
        /// A cardinal spline through the points as cubic Bézier segments: the first point, then three points (two
        /// control points and the end) a segment. Tension 0 gives straight lines, 0.5 the usual smooth curve.
        /// </summary>
        public static List<PointF> BuildCurve(IList<PointF> pts, float tension)
        {
            var res = new List<PointF>();
            if (pts == null || pts.Count == 0)
                return res;
            res.Add(pts[0]);
            float k = tension / 3f;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                PointF p0 = pts[Math.Max(0, i - 1)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(pts.Count - 1, i + 2)];
                res.Add(new PointF(p1.X + (p2.X - p0.X) * k, p1.Y + (p2.Y - p0.Y) * k));
                res.Add(new PointF(p2.X - (p3.X - p1.X) * k, p2.Y - (p3.Y - p1.Y) * k));
                res.Add(p2);
            }
            return res;
        }

        /// <summary>
        /// A quadrilateral's centre, size (its A-B side as the height, B-C as the width) and angle (of B-C, in
        /// degrees), with the matrix that takes a shape centred on the origin onto it.
        /// </summary>
        public static void MeasureQuadrilateral(Quadrilateral q, out PointF center, out SizeF size, out float deg, out Matrix3x2 matrix)
        {
            center = new PointF((q.A.X + q.B.X + q.C.X + q.D.X) / 4, (q.A.Y + q.B.Y + q.C.Y + q.D.Y) / 4);
            float Dist(PointF a, PointF b) => (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
            size = new SizeF(Dist(q.B, q.C), Dist(q.A, q.B));
            double rad = Math.Atan2(q.C.Y - q.B.Y, q.C.X - q.B.X);
            deg = (float)(rad * 180 / Math.PI);
            matrix = Matrix3x2.CreateRotation((float)rad) * Matrix3x2.CreateTranslation(center.X, center.Y);
        }
    }
}
