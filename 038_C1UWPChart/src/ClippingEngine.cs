using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Clipping Engine used for clipping paths until the chart is redesigned to avoid the need to clip paths.
    /// </summary>
    internal class ClippingEngine
    {
        /// <summary>
        /// Creates line paths resulting from clipping the supplied coordinates into the specified rectangle.
        /// </summary>
        /// <param name="xs">The x coordinates.</param>
        /// <param name="ys">The y coordinates.</param>
        /// <param name="r">The clipping rectangle.</param>
        /// <returns>An array of path figures </returns>
        public static PathFigure[] CreateClippedLines(double[] xs, double[] ys, _Rect r)
        {
            // One figure is built per visible segment, so a polyline crossing the border several
            // times yields several separate figures.
            var pfs = new List<PathFigure>();
            // Fewer than two points gives no segments and an empty array; ys must be at least as
            // long as xs.
            int cnt = xs.Length;
            for (int i = 1; i < cnt; i++)
            {
                var pts = ClipSegmentCS(r, new _Point[] { new _Point(xs[i - 1], ys[i - 1]), new _Point(xs[i], ys[i]) });
                // Null means the segment lies wholly outside the rectangle and is dropped.
                if (pts != null)
                {
                    var pf = new PathFigure() { StartPoint = new Point(pts[0].X, pts[0].Y), IsClosed = false, IsFilled = false, Segments = new PathSegmentCollection() };
                    pf.IsFilled = true;
                    var ls = new LineSegment() { Point = new Point(pts[1].X, pts[1].Y) };
                    pf.Segments.Add(ls);
                    pfs.Add(pf);
                }
            }
            return pfs.ToArray();
        }

        /// <summary>
        /// Cohen-Sutherland clipping of the segment pts[0]-pts[1]; returns the clipped endpoints,
        /// or null when nothing of it is visible.
        /// </summary>
        public static _Point[] ClipSegmentCS(_Rect rect, _Point[] pts)
        {
            // Copies are made so the caller's points are not moved while endpoints are pushed to
            // the border.
            _Point p0 = new _Point(pts[0].X, pts[0].Y);
            _Point p1 = new _Point(pts[1].X, pts[1].Y);

            int c0, c1;
            c0 = CScode(rect, p0.X, p0.Y); //start point
            c1 = CScode(rect, p1.X, p1.Y); //end point
            double dx = p1.X - p0.X;
            double dy = p1.Y - p0.Y;
            double m = 0, k = 0;
            // k is the slope dy/dx used when moving a point to a vertical edge; m is dx/dy for
            // horizontal edges.
            if (dx != 0.0)
            {
                k = dy / dx;
            }
            else if (dy == 0.0)
            {
                // A zero-length segment is a single point, kept only if it lies inside the
                // rectangle.
                if (c0 == 0 && c1 == 0)
                {
                    return new _Point[] { new _Point(p0.X, p0.Y), new _Point(p1.X, p1.Y) };
                }
                return null;
            }
            if (dy != 0.0)
            {
                m = dx / dy;
            }
            bool isVisible = false;
            // Each pass moves one endpoint onto one edge, so a few passes are enough; if the limit
            // runs out before both codes are zero the segment is treated as invisible.
            int maxDepth = 4;

            double xi, yi;
            do
            {
                //both pts are outside this rect
                if ((c0 & c1) > 0)
                    break;
                //segment is completely inside the rect
                if (c0 == 0 && c1 == 0)
                {
                    isVisible = true;
                    break;
                }
                //swap p0 and p1
                if (c0 == 0)
                {
                    // Swapping keeps the outside point in p0, so the code below only ever moves
                    // p0.
                    int dummy = c0;
                    c0 = c1;
                    c1 = dummy;
                    xi = p0.X; p0.X = p1.X; p1.X = xi;
                    yi = p0.Y; p0.Y = p1.Y; p1.Y = yi;
                }
                //first point is outside the rect, move it to the border on one side:

                if ((c0 & 1) > 0)
                {
                    //point1 is to the left
                    p0.Y += k * (rect.Left - p0.X);
                    p0.X = rect.Left;
                }
                else if ((c0 & 2) > 0)
                {
                    //point1 is to the right
                    p0.Y += k * (rect.Right - p0.X);
                    p0.X = rect.Right;
                }
                else if ((c0 & 4) > 0)
                {
                    //point1 is below the rect
                    p0.X += m * (rect.Bottom - p0.Y);
                    p0.Y = rect.Bottom;
                }
                else if ((c0 & 8) > 0)
                {
                    //point1 is above the rect
                    p0.X += m * (rect.Top - p0.Y);
                    p0.Y = rect.Top;
                }
                // After moving to one edge the point can still be outside another, for example a
                // corner region, so the code is recomputed and the loop goes on.
                c0 = CScode(rect, p0.X, p0.Y); //update c0
                --maxDepth;
            } while (maxDepth >= 0);

            if (isVisible)
            {
                return new _Point[] { new _Point(p0.X, p0.Y), new _Point(p1.X, p1.Y) };
            }

            return null;
        }

        /// <summary>
        /// Outcode bits: 1 left, 2 right, 4 beyond Bottom, 8 before Top; zero means inside. Bottom
        /// is the larger y, as in screen coordinates.
        /// </summary>
        static int CScode(_Rect rect, double x, double y)
        {
            int code = 0;
            if (x < rect.Left)
                ++code;
            else if (x > rect.Right)
                code += 2;
            if (y > rect.Bottom)
                code += 4;
            else if (y < rect.Top)
                code += 8;
            return code;
        }

        #region old code
        /// <summary>
        /// Same clipping as the array overload, but returns the result through the ref arguments
        /// and reports visibility as a bool; the arguments are changed only when true is returned.
        /// </summary>
        public static bool ClipSegmentCS(_Rect rect, ref double x1, ref double y1, ref double x2, ref double y2)
        {
            int c0, c1;
            double p0x = x1, p0y = y1, p1x = x2, p1y = y2;

            c0 = CScode(rect, p0x, p0y); //start point
            c1 = CScode(rect, p1x, p1y); //end point
            double dx = p1x - p0x;
            double dy = p1y - p0y;
            double m = 0, k = 0;
            if (dx != 0.0)
            {
                k = dy / dx;
            }
            else if (dy == 0.0)
            {
                if (c0 == 0 && c1 == 0)
                {
                    x1 = p0x;
                    y1 = p0y;
                    x2 = p1x;
                    y2 = p1y;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (dy != 0.0)
            {
                m = dx / dy;
            }
            bool isVisible = false;
            int maxDepth = 4;

            do
            {
                //both pts are outside this rect
                if ((c0 & c1) > 0)
                    break;
                //segment is completely inside the rect
                if (c0 == 0 && c1 == 0)
                {
                    isVisible = true;
                    break;
                }
                //swap p0 and p1
                if (c0 == 0)
                {
                    int dummy = c0;
                    c0 = c1;
                    c1 = dummy;
                    double xi = p0x;
                    p0x = p1x;
                    p1x = xi;

                    double yi = p0y;
                    p0y = p1y;
                    p1y = yi;
                }
                //first point is outside the rect, move it to the border on one side:

                if ((c0 & 1) > 0)
                {
                    //point1 is to the left
                    p0y += k * (rect.Left - p0x);
                    p0x = rect.Left;
                }
                else if ((c0 & 2) > 0)
                {
                    //point1 is to the right
                    p0y += k * (rect.Right - p0x);
                    p0x = rect.Right;
                }
                else if ((c0 & 4) > 0)
                {
                    //point1 is below the rect
                    p0x += m * (rect.Bottom - p0y);
                    p0y = rect.Bottom;
                }
                else if ((c0 & 8) > 0)
                {
                    //point1 is above the rect
                    p0x += m * (rect.Top - p0y);
                    p0y = rect.Top;
                }
                c0 = CScode(rect, p0x, p0y); //update c0
                --maxDepth;
            } while (maxDepth >= 0);

            if (isVisible)
            {
                x1 = p0x;
                y1 = p0y;
                x2 = p1x;
                y2 = p1y;
                return true;
            }

            return false;
        } 
        #endregion
    }
}
