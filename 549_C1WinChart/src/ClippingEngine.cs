/*
 * Clips chart lines to a rectangle with Cohen–Sutherland outcodes. CreateClippedPolyLines passes
 * each pair of consecutive points through the array overload of ClipSegmentCS and joins the
 * visible pieces back into polylines. The ref overload clips a single segment in place. Both
 * overloads use CScode, whose bits mark which sides of the rectangle a point lies beyond.
 * Coordinates are screen coordinates, so Bottom is the larger y.
 */
using System.Collections.Generic;
using System.Drawing;
using DorviRo;
using System.Linq;
using Rect = C1.UWP.Chart._Rect;
using Point = C1.UWP.Chart._Point;

namespace C1.Win.Chart
{
	internal class ClippingEngine
	{
		/// <summary>
		/// Creates the segments of polylines visible inside the rectangle.
		/// </summary>
		public static List<PointF[]> CreateClippedPolyLines(double[] xs, double[] ys, Rect r)
		{
			// Each run of connected visible pieces becomes one array in this list; pts is the run
			// being built and stays null until the first visible piece.
			List<PointF[]> lpolylines = new List<PointF[]>();
			List<PointF> pts = null;
			int n = xs.Length;
			// Works on the segment from point i-1 to point i, so fewer than two points give an
			// empty list; ys must have at least as many entries as xs.
			for (int i = 1; i < n; i++)
			{
				Point[] lp = ClipSegmentCS(r, new Point[]{
					new Point(xs[i - 1], ys[i - 1]),
					new Point(xs[i], ys[i])
					});
				if (lp != null)
				{
					if (pts == null)
					{
						//new segment
						pts = new List<PointF>();
						pts.Add(new PointF((float)lp[0].X, (float)lp[0].Y));
						pts.Add(new PointF((float)lp[1].X, (float)lp[1].Y));
					}
					else
					{
						PointF ptPrevEnd = pts.Last();
						// Pieces join only when this start equals the previous end after float
						// conversion. A piece clipped at its start, for example after the line
						// leaves and re-enters the rectangle, starts a new polyline.
						if (ptPrevEnd.X != (float)lp[0].X || ptPrevEnd.Y != (float)lp[0].Y)	//don't repeat the last point
						{
							//end previous segment, start new segment
							lpolylines.Add(pts.ToArray());
							pts = new List<PointF>();
							pts.Add(new PointF((float)lp[0].X, (float)lp[0].Y));
							pts.Add(new PointF((float)lp[1].X, (float)lp[1].Y));
						}
						else
						{
							//put last point segment to current polyline points
							pts.Add(new PointF((float)lp[1].X, (float)lp[1].Y));
						}
					}
				}
			}
			if (pts != null && pts.Count > 0)
				lpolylines.Add(pts.ToArray());
			return lpolylines;
		}

		/// <summary>
		/// Clips the segment pts[0]-pts[1] and returns the visible part in the original direction,
		/// or null when no part of it lies inside. The pts array is not modified.
		/// </summary>
		public static Point[] ClipSegmentCS(Rect rect, Point[] pts)
		{
			int outcode0, outcode1, outcodeOut;

			double scale;
			double x0, y0, x1, y1;
			bool draw = false;
			bool swapped = false;
			double swap;
			Point p0 = new Point(pts[0].X, pts[0].Y);
			Point p1 = new Point(pts[1].X, pts[1].Y);
			outcode0 = CScode(rect, p0.X, p0.Y);
			outcode1 = CScode(rect, p1.X, p1.Y);
			x0 = p1.X - p0.X;
			y0 = p1.Y - p0.Y;

			// scale is dy/dx, used to move a point onto a vertical edge; below, x0 becomes dx/dy
			// for horizontal edges. A vertical segment gets scale 0, which is never used, because
			// if one end is beyond the left or right side the other end is too, and the segment is
			// rejected.
			if (x0 != 0)
				scale = y0 / x0;
			else
			{
				// A zero-length segment is kept only when its single point is inside.
				if (y0 == 0)
				{
					if (outcode0 == 0 && outcode1 == 0)
						return new Point[] {
							new Point(p0.X, p0.Y),
							new Point(p1.X, p1.Y)
						};
					return null; //nonsense
                }
                scale = 0;
			}
			if (y0 != 0)
				x0 = x0 / y0;

			// The do-while runs its body at most five times. Each pass moves the outside point
			// onto one edge line, and a segment still not inside afterwards is rejected.
			int max_loops = 4;

			do
			{
				if ((outcode0 & outcode1) > 0)
					break;	//trivial reject
				if (outcode0 == 0 && outcode1 == 0)
				{
					draw = true;
					break;
				}
				// The swap makes p0 always the point outside the rectangle; it is undone on return,
				// so the points keep the segment's direction.
				if (outcode0 == 0)
				{
					swapped = !swapped;
					int outcode_t;
					outcode_t = outcode0;
					outcode0 = outcode1;
					outcode1 = outcode_t;
					swap = p0.X;
					p0.X = p1.X;
					p1.X = swap;
					swap = p0.Y;
					p0.Y = p1.Y;
					p1.Y = swap;
				}
				// Example with a rect of 0..10 on both axes and the segment (-5,0) to (5,10):
				// outcode0 is 1 and scale is 1, so p0 becomes (0,5). Its new outcode is 0, and the
				// next pass accepts (0,5)-(5,10).
				outcodeOut = outcode0;
				if ((outcodeOut & 1) > 0) //left
				{
					p0.Y += scale * (rect.Left - p0.X);
					p0.X = rect.Left;
				}
				else if ((outcodeOut & 2) > 0) //right
				{
					p0.Y += scale * (rect.Right - p0.X);
					p0.X = rect.Right;
				}
				else if ((outcodeOut & 4) > 0) //bottom
				{
					p0.X += x0 * (rect.Bottom - p0.Y);
					p0.Y = rect.Bottom;
				}
				else if ((outcodeOut & 8) > 0) //top
				{
					p0.X += x0 * (rect.Top - p0.Y);
					p0.Y = rect.Top;
				}
				outcode0 = CScode(rect, p0.X, p0.Y);
			}
			while (max_loops-- > 0);
			if (draw)
				return swapped ? new Point[] { new Point(p1.X, p1.Y), new Point(p0.X, p0.Y) } : new Point[] {
							new Point(p0.X, p0.Y),
							new Point(p1.X, p1.Y)
						};
			return null;
		}

		/// <summary>
		/// Bit 1 is left, 2 right, 4 below Bottom and 8 above Top; points on an edge count as
		/// inside. Example: with a rect of 0..10, the point (15,-3) gives 2+8=10.
		/// </summary>
		private static int CScode(Rect rect, double x, double y)
		{
			int tmp = 0x0;

			if (x < rect.Left)
				tmp += 0x1;
			else if (x > rect.Right)
				tmp += 0x2;

			if (y > rect.Bottom)
				tmp += 0x4;
			else if (y < rect.Top)
				tmp += 0x8;
			return (tmp);
		}

		/** Clips a segment to a rectangle. The segment is modified to lie inside the rectangle.
		Return true if the segment crosses the rectangle. Returns false if the segment
		lies completely outside the rectangle.**/
		public static bool ClipSegmentCS(Rect rect, ref double x1, ref double y1, ref double x2, ref double y2)
		{
			int outcode0, outcode1, outcodeOut;

			double scale;
			double x0, y0;
			double cx, cy;
			double ex, ey;
			bool draw = false;
			double swap;
			cx = x1;
			cy = y1;
			ex = x2;
			ey = y2;
			outcode0 = CScode(rect, cx, cy);
			outcode1 = CScode(rect, ex, ey);
			x0 = ex - cx;
			y0 = ey - cy;

			if (x0 != 0)
				scale = y0 / x0;
			else
			{
				if (y0 == 0)
				{
					if (outcode0 == 0 && outcode1 == 0)
					{
						x1 = cx;
						y1 = cy;
						return true;
					}
					return false; //nonsense
				}
				scale = 0;
			}
			if (y0 != 0)
				x0 = x0 / y0;

			int max_loops = 4;

			do
			{
				if ((outcode0 & outcode1) > 0)
					break;	//trivial reject
				if (outcode0 == 0 && outcode1 == 0)
				{
					draw = true;
					break;
				}
				if (outcode0 == 0)
				{
					int outcode_t;
					outcode_t = outcode0;
					outcode0 = outcode1;
					outcode1 = outcode_t;
					swap = cx;
					cx = ex;
					ex = swap;
					swap = cy;
					cy = ey;
					ey = swap;
				}
				outcodeOut = outcode0;
				if ((outcodeOut & 1) > 0) //left
				{
					cy += scale * (rect.Left - cx);
					cx = rect.Left;
				}
				else if ((outcodeOut & 2) > 0) //right
				{
					cy += scale * (rect.Right - cx);
					cx = rect.Right;
				}
				else if ((outcodeOut & 4) > 0) //bottom
				{
					cx += x0 * (rect.Bottom - cy);
					cy = rect.Bottom;
				}
				else if ((outcodeOut & 8) > 0) //top
				{
					cx += x0 * (rect.Top - cy);
					cy = rect.Top;
				}
				outcode0 = CScode(rect, cx, cy);
			}
			while (max_loops-- > 0);
			if (draw)
			{
				x1 = cx;
				y1 = cy;
				x2 = ex;
				y2 = ey;
				return true;
			}
			return false;
		}
	}
}
