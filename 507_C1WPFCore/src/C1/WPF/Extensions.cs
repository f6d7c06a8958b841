using System;
using System.Drawing;
using System.Windows.Media;
using SmartAssembly.Attributes;

using Point = System.Windows.Point;

namespace C1.WPF
{
    /// <summary>
    /// Provides helper methods.
    /// </summary>
    [DoNotObfuscateType]
    public static class Extensions
    {
        /// <summary>
        /// Performs in-place transformation by multiplying two matrices.
        /// </summary>
        /// <param name="left">The first matrix to multiply.</param>
        /// <param name="right">The second matrix to multiply.</param>
        /// <param name="result">Result of the multiplication.</param>
        public static void Multiply(this Matrix left, ref Matrix right, out Matrix result) {
            // Row-vector convention as in WPF: result applies left first, then right. The offset
            // row of right is added unscaled, so translations of right are not rotated by left.
            result = new Matrix();
            result.M11 = left.M11 * right.M11 + left.M12 * right.M21;
            result.M12 = left.M11 * right.M12 + left.M12 * right.M22;
            result.M21 = left.M21 * right.M11 + left.M22 * right.M21;
            result.M22 = left.M21 * right.M12 + left.M22 * right.M22;
            // Worked example: left = translate(10,0), right = scale(2,2) gives OffsetX = 10*2 + 0
            // + 0 = 20, so the point is moved and then scaled.
            result.OffsetX = left.OffsetX * right.M11 + left.OffsetY * right.M21 + right.OffsetX;
            result.OffsetY = left.OffsetX * right.M12 + left.OffsetY * right.M22 + right.OffsetY;
        }

        /// <summary>
        /// Multiplies the supplied 2D matrix by this matrix and returns the result.
        /// </summary>
        /// <param name="left">The first matrix to multiply.</param>
        /// <param name="right">The second marix to multiply.</param>
        /// <returns>The result of the matrix multiplication.</returns>
        public static Matrix Multiply(this Matrix left, Matrix right) {
            // The initial value is overwritten by the out call; it only satisfies definite
            // assignment.
            Matrix result = new Matrix();
            left.Multiply(ref right, out result);
            return result;
        }

        /// <summary>
        /// Applies a transformation to a point.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="x">X position of the point to transform.</param>
        /// <param name="y">Y position of the point to transform.</param>
        /// <returns>The transformed point.</returns>
        public static Point Transform(this Matrix matrix, double x, double y)
        {
            return matrix.Transform(new Point(x, y));
        }

        /// <summary>
        /// Returns a transformed point(from top-left corner) in rotated rect.
        /// </summary>
        /// <param name="m">The transformation matrix.</param>
        /// <param name="x">X position of the point to transform.</param>
        /// <param name="y">Y position of the point to transform.</param>
        /// <returns>The transformed point.</returns>
        public static PointF Transform(this System.Numerics.Matrix3x2 m, float x, float y)
        {
            // Vector2.Transform also uses row vectors, so M31/M32 act as the translation, matching
            // the WPF Matrix layout.
            var ret = System.Numerics.Vector2.Transform(new System.Numerics.Vector2(x, y), m);
            return new PointF(ret.X, ret.Y);
        }

        /// <summary>
        /// Returns a transformed point(from top-left corner) in rotated rect.
        /// </summary>
        /// <param name="matrix">The transformation matrix.</param>
        /// <param name="p">The point to transform.</param>
        /// <returns>The transformed point.</returns>
        public static PointF Transform(this System.Numerics.Matrix3x2 matrix, PointF p)
        {
            var ret = System.Numerics.Vector2.Transform(new System.Numerics.Vector2(p.X, p.Y), matrix);
            return new PointF(ret.X, ret.Y);
        }

        /// <summary>
        /// Returns a transformed rect(from top-left corner) in rotated rect.
        /// </summary>
        /// <param name="matrix">The transformation matrix.</param>
        /// <param name="r">The rectangle to transform.</param>
        /// <returns>The bounding box of the transformed rectangle.</returns>
        public static RectWrapper Transform(this System.Numerics.Matrix3x2 matrix, RectangleF r)
        {
            // transform points:
            var p0 = matrix.Transform(new PointF(r.Left, r.Bottom));
            // All four corners are needed because under rotation any corner can become the extreme
            // in X or Y.
            var p1 = matrix.Transform(new PointF(r.Left, r.Top));
            var p2 = matrix.Transform(new PointF(r.Right, r.Top));
            var p3 = matrix.Transform(new PointF(r.Right, r.Bottom));
            // eval bbox:
            float left = (float)Math.Min(Math.Min(Math.Min(p0.X, p1.X), p2.X), p3.X);
            float top = (float)Math.Min(Math.Min(Math.Min(p0.Y, p1.Y), p2.Y), p3.Y);
            float right = (float)Math.Max(Math.Max(Math.Max(p0.X, p1.X), p2.X), p3.X);
            float bottom = (float)Math.Max(Math.Max(Math.Max(p0.Y, p1.Y), p2.Y), p3.Y);
            // Width and height are never negative here, because max is at least min on each axis.
            return new RectWrapper(new RectangleF(left, top, right - left, bottom - top));
        }
    }

    /// <summary>
    /// Wrapper of RectangleF.
    /// This is a workaround for issue with Rectangle being ambiguous as it exists both
    /// in System.Numerics and System.Drawings.
    /// </summary>
    public struct RectWrapper
    {
        /// <summary>
        /// Gets a RectangleF.
        /// </summary>
        public RectangleF Rect { get; private set; }

        /// <summary>
        /// Creates a new RectWrapper object.
        /// </summary>
        public RectWrapper(RectangleF rect)
        {
            Rect = rect;
        }

        /// <summary>
        /// Converts into a RectangleF.
        /// </summary>
        public RectangleF ToRect()
        {
            return Rect;
        }
    }
}
