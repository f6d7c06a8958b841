/*
 * Extension methods that run points, rectangles and quadrilaterals through a Matrix3x2 and return
 * System.Drawing.PointF results, so callers get drawing-space points and quadrilaterals in one
 * call.
 */
using System;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Drawing
{
	internal static class Extensions
	{
		public static System.Drawing.PointF Transform(this Matrix3x2 m, Single x, Single y)
		{
			// Vector2.Transform treats the point as a row vector: x' = x*M11 + y*M21 + M31 and y'
			// = x*M12 + y*M22 + M32.
			var v = Vector2.Transform(new Vector2(x, y), m);
			return new System.Drawing.PointF(v.X, v.Y);
		}

		public static System.Drawing.PointF Transform(this Matrix3x2 matrix, System.Drawing.PointF p)
		{
			var v = Vector2.Transform(new Vector2(p.X, p.Y), matrix);
			return new System.Drawing.PointF(v.X, v.Y);
		}

		public static Common.Quadrilateral Transform(this Matrix3x2 matrix, RectangleF r)
		{
			// Corners are mapped one by one, (Left,Bottom), (Left,Top), (Right,Top),
			// (Right,Bottom), so a rotated or skewed rectangle comes back as a general
			// quadrilateral rather than a bounding box.
			return new Common.Quadrilateral(matrix.Transform(new PointF(r.Left, r.Bottom)),
				matrix.Transform(new PointF(r.Left, r.Top)),
				matrix.Transform(new PointF(r.Right, r.Top)),
				matrix.Transform(new PointF(r.Right, r.Bottom)));
		}

		public static Common.Quadrilateral Transform(this Matrix3x2 matrix, Common.Quadrilateral q)
		{
			return new Common.Quadrilateral(matrix.Transform(q.A), matrix.Transform(q.B), matrix.Transform(q.C), matrix.Transform(q.D));
		}
	}
}
