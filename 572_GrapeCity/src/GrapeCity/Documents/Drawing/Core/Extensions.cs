// The drawing layer's geometry extensions as the PDF library calls them: a point, a rectangle or a quadrilateral
// transformed by a matrix (a rectangle's four corners, so a rotation keeps its shape). Written from their callers
// (the renderer, shadings, Type 3 fonts, form XObjects, the page's coordinate conversions, the text map).
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Drawing
{
    internal static class Extensions
    {
        public static PointF Transform(this Matrix3x2 m, float x, float y)
        {
            return new PointF(x * m.M11 + y * m.M21 + m.M31, x * m.M12 + y * m.M22 + m.M32);
        }

        public static PointF Transform(this Matrix3x2 m, PointF p) => m.Transform(p.X, p.Y);

        /// <summary>
        /// The rectangle's corners (top-left, top-right, bottom-right, bottom-left) transformed.
        /// </summary>
        public static Quadrilateral Transform(this Matrix3x2 m, RectangleF r) => m.Transform(new Quadrilateral(r));

        public static Quadrilateral Transform(this Matrix3x2 m, Quadrilateral q)
        {
            return new Quadrilateral(m.Transform(q.A), m.Transform(q.B), m.Transform(q.C), m.Transform(q.D));
        }
    }
}
