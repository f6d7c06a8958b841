/*
 * Applies a System.Numerics 3x2 affine matrix to points, rectangles and quadrilaterals and returns
 * System.Drawing points. A rectangle becomes a quadrilateral because rotation or skew can leave it
 * no longer axis-aligned. Each corner goes through the single-point overload.
 */
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Drawing
{
    internal static class Extensions
    {
        public static PointF Transform(this Matrix3x2 m, float x, float y)
        {
            // Vector2.Transform treats the point as a row vector, so the matrix translation (M31,
            // M32) is added to the result.
            var p = Vector2.Transform(new Vector2(x, y), m);
            return new PointF(p.X, p.Y);
        }

        public static PointF Transform(this Matrix3x2 matrix, PointF p)
        {
            var pt = Vector2.Transform(new Vector2(p.X, p.Y), matrix);
            return new PointF(pt.X, pt.Y);
        }

        public static Quadrilateral Transform(this Matrix3x2 matrix, RectangleF r)
        {
            // Corners go in the order bottom-left, top-left, top-right, bottom-right. For example,
            // a rectangle at (0,0) of size 10x5 gives (0,5), (0,0), (10,0), (10,5).
            return new Quadrilateral(
                Transform(matrix, new PointF(r.Left, r.Bottom)),
                Transform(matrix, new PointF(r.Left, r.Top)),
                Transform(matrix, new PointF(r.Right, r.Top)),
                Transform(matrix, new PointF(r.Right, r.Bottom))
            );
        }
        public static Quadrilateral Transform(this Matrix3x2 matrix, Quadrilateral q)
        {
            // Keeps the A, B, C, D order of the input, so corner roles survive the transform.
            return new Quadrilateral(
                Transform(matrix, q.A),
                Transform(matrix, q.B),
                Transform(matrix, q.C),
                Transform(matrix, q.D)
            );
        }
    }
}
