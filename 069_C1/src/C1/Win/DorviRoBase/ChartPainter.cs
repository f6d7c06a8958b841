// Written from its callers (068's polygon elements, 069's plot caches, renderers and axes, which call it also under
// an obfuscated name), in no part: the geometry helpers of the 2D chart's hit testing and clipping.
using System;
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	internal static class ChartPainter
	{
		/// <summary>Degrees to radians.</summary>
		internal const double DEG2RAD = Math.PI / 180.0;

		internal static int Round(float value)
		{
			return (int)Math.Round(value);
		}

		internal static int Round(double value)
		{
			return (int)Math.Round(value);
		}

		/// <summary>The distance of the point (px, py) from the segment (x1, y1)-(x2, y2).</summary>
		internal static double DistanceFromLine2(double x1, double y1, double x2, double y2, double px, double py)
		{
			double dx = x2 - x1, dy = y2 - y1;
			double len2 = dx * dx + dy * dy;
			double t = len2 == 0 ? 0 : ((px - x1) * dx + (py - y1) * dy) / len2;
			if (t < 0) t = 0;
			else if (t > 1) t = 1;
			double cx = x1 + t * dx - px, cy = y1 + t * dy - py;
			return Math.Sqrt(cx * cx + cy * cy);
		}

		/// <summary>Whether the point lies inside the polygon of the first count points (even-odd rule).</summary>
		internal static bool IsPointInPolygon(int count, PointF[] points, float x, float y)
		{
			bool inside = false;
			for (int i = 0, j = count - 1; i < count; j = i++)
			{
				if (((points[i].Y > y) != (points[j].Y > y)) &&
					(x < (points[j].X - points[i].X) * (y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X))
					inside = !inside;
			}
			return inside;
		}

		internal static bool IsInsidePolygon(int count, PointF[] points, float x, float y)
		{
			return IsPointInPolygon(count, points, x, y);
		}

		/// <summary>
		/// The points of the ellipse arc around center with the half axes a and b, from startAngle to endAngle
		/// (degrees, clockwise on screen), one a degree.
		/// </summary>
		internal static Point[] getEllipsePoints(Point center, int startAngle, int endAngle, int a, int b)
		{
			if (endAngle < startAngle)
				endAngle += 360;
			Point[] pts = new Point[endAngle - startAngle + 1];
			for (int i = 0; i < pts.Length; i++)
			{
				double rad = (startAngle + i) * Math.PI / 180.0;
				pts[i] = new Point(center.X + Round(a * Math.Cos(rad)), center.Y + Round(b * Math.Sin(rad)));
			}
			return pts;
		}

		/// <summary>
		/// Clips the segment (x1, y1)-(x2, y2) to the rectangle (Liang-Barsky); false when nothing of it is inside.
		/// </summary>
		internal static bool ClipLine(RectangleF clip, ref double x1, ref double y1, ref double x2, ref double y2)
		{
			double t0 = 0, t1 = 1, dx = x2 - x1, dy = y2 - y1;
			double[] p = { -dx, dx, -dy, dy };
			double[] q = { x1 - clip.Left, clip.Right - x1, y1 - clip.Top, clip.Bottom - y1 };
			for (int i = 0; i < 4; i++)
			{
				if (p[i] == 0)
				{
					if (q[i] < 0)
						return false;
				}
				else
				{
					double r = q[i] / p[i];
					if (p[i] < 0) { if (r > t1) return false; if (r > t0) t0 = r; }
					else { if (r < t0) return false; if (r < t1) t1 = r; }
				}
			}
			double ox = x1, oy = y1;
			x1 = ox + t0 * dx; y1 = oy + t0 * dy;
			x2 = ox + t1 * dx; y2 = oy + t1 * dy;
			return true;
		}

		/// <summary>The part of the segment pair[0]-pair[1] inside the rectangle, or null.</summary>
		internal static PointF[] ClipSegment(RectangleF clip, PointF[] pair)
		{
			double x1 = pair[0].X, y1 = pair[0].Y, x2 = pair[1].X, y2 = pair[1].Y;
			if (!ClipLine(clip, ref x1, ref y1, ref x2, ref y2))
				return null;
			return new PointF[] { new PointF((float)x1, (float)y1), new PointF((float)x2, (float)y2) };
		}
	}
}
