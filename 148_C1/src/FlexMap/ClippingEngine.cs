/*
 * Clips map geometry against a rectangle, using only static methods and no shared state. Points
 * are filtered by containment. Polylines are cut into two-point segments, and each segment is
 * clipped with a Cohen–Sutherland-style outcode loop (CScode, ClipSegmentCS). Polygon rings go
 * through four Sutherland–Hodgman passes, one per rectangle edge (ClipPolygonByLine, Inside,
 * Intersect). ClipPolygons treats ring 0 as the exterior and drops any ring that ends up with
 * fewer than three vertices.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
    using System;

    using C1.Win.Interop;

    internal class ClippingEngine
    {
        public static Point[] ClipPoints(IEnumerable<Point> pts, Rect clip)
        {
            // Points are only filtered, never moved, so whatever Rect.Contains decides for points
            // on the boundary is what is kept.
            return pts.Where(clip.Contains).ToArray();
        }

        /// <summary>
        /// Each input line is replaced by its clipped two-point segments, so the result can hold
        /// more arrays than the input, and neighbouring segments are not rejoined into one
        /// polyline.
        /// </summary>
        public static IList<Point[]> ClipLines(IList<Point[]> lines, Rect clip)
        {
            var list = new List<Point[]>();

            foreach (var line in lines)
            {
                list.AddRange(ClipLine(line, clip));
            }

            return list;
        }

        /// <summary>
        /// A line of n points gives n-1 segments, each clipped on its own, and segments lying fully
        /// outside are dropped. A line of zero or one point therefore yields an empty list.
        /// </summary>
        private static IList<Point[]> ClipLine(Point[] pts, Rect r)
        {
            var points = new List<Point[]>();
            var count = pts.Length;

            for (var i = 1; i < count; i++)
            {
                var points2 = new[] { pts[i - 1], pts[i] };
                var pt = ClipSegmentCS(r, points2);

                if (pt != null)
                {
                    points.Add(pt);
                }
            }

            return points;
        }

        public static IList<IList<Point[]>> ClipPolygons(IList<IList<Point[]>> polygons, Rect clip)
        {
            var pointsCollection = new List<IList<Point[]>>();
            foreach (var polygon in polygons)
            {
                if (polygon.Count == 0)
                {
                    continue;
                }
                // When the exterior clips to fewer than three vertices, the whole polygon is
                // skipped and its holes are never examined.
                var exteriorPoints = ClipPolygon(polygon[0], clip);
                if (exteriorPoints == null || exteriorPoints.Length < 3)
                {
                    continue;
                }
                var points = new List<Point[]>();
                points.Add(exteriorPoints);
                // The ring list is added to the result before the holes are appended. Later Add
                // calls still reach it because the same list object is referenced.
                pointsCollection.Add(points);
                for (var i = 1; i < polygon.Count; i++)
                {
                    // Each hole is clipped independently, and a hole that collapses is dropped
                    // without affecting the exterior or the other holes.
                    var interiorPoints = ClipPolygon(polygon[i], clip);
                    if (interiorPoints == null || interiorPoints.Length < 3)
                    {
                        continue;
                    }
                    points.Add(interiorPoints);
                }
            }
            return pointsCollection;
        }

        /// <summary>
        /// The edges run top left-to-right, right top-to-bottom, bottom right-to-left and left
        /// bottom-to-top, and Inside reads that direction to know which side faces the rectangle.
        /// Each pass clips the previous pass's output. Fewer than two input points gives null,
        /// which ClipPolygons skips.
        /// </summary>
        private static Point[] ClipPolygon(Point[] pts, Rect clip)
        {
            var count = pts.Length;
            if (count < 2)
                return null;

            var temp = ClipPolygonByLine(pts, new Point(clip.Left, clip.Top), new Point(clip.Right, clip.Top));
            temp = ClipPolygonByLine(temp, new Point(clip.Right, clip.Top), new Point(clip.Right, clip.Bottom));
            temp = ClipPolygonByLine(temp, new Point(clip.Right, clip.Bottom), new Point(clip.Left, clip.Bottom));
            temp = ClipPolygonByLine(temp, new Point(clip.Left, clip.Bottom), new Point(clip.Left, clip.Top));
            return temp;
        }

        private static Point[] ClipPolygonByLine(Point[] pts, Point cp1, Point cp2)
        {
            var output = new List<Point>();
            var count = pts.Length;

            if (count > 0)
            {
                // The start vertex begins as the last point, so the closing edge from the last
                // vertex back to the first is handled in the first iteration.
                var s = pts[count - 1];
                for (var j = 0; j < count; j++)
                {
                    var e = pts[j];
                    // These are the four Sutherland–Hodgman cases. Both ends inside keeps e.
                    // Entering adds the crossing and then e. Leaving adds only the crossing. Both
                    // ends outside adds nothing.
                    if (Inside(e, cp1, cp2))
                    {
                        if (Inside(s, cp1, cp2))
                            output.Add(e);
                        else
                        {
                            output.Add(Intersect(s, e, cp1, cp2));
                            output.Add(e);
                        }
                    }
                    else
                    {
                        if (Inside(s, cp1, cp2))
                        {
                            output.Add(Intersect(s, e, cp1, cp2));
                        }
                    }
                    s = e;
                }
            }

            return output.ToArray();
        }

        // clippings
        private static int CScode(Rect rect, Point pt)
        {
            // The outcode bits are 1 for left, 2 for right, 4 for Y greater than Bottom and 8 for
            // Y less than Top, and 0 means inside or on an edge. For example, a point left of Left
            // and above Top gets 1 + 8 = 9.
            var cd = 0;
            if (pt.X < rect.Left)
                cd++;
            else if (pt.X > rect.Right)
                cd += 2;

            if (pt.Y > rect.Bottom)
                cd += 4;
            else if (pt.Y < rect.Top)
                cd += 8;
            return cd;
        }

        /// <summary>
        /// Returns the part of a two-point segment that lies inside rect, or null when none does.
        /// </summary>
        private static Point[] ClipSegmentCS(Rect rect, Point[] pts)
        {
            double m = 0;
            double k = 0;
            Boolean inside = false;

            var p1 = pts[0];
            var p2 = pts[1];

            var c1 = CScode(rect, p1);
            var c2 = CScode(rect, p2);

            var dx = p2.X - p1.X;
            var dy = p2.Y - p1.Y;

            // k (dy/dx) moves a point onto a left or right edge, and m (dx/dy) onto a top or
            // bottom edge. For a vertical segment k stays 0 and is never needed: if X is outside,
            // both ends share bit 1 or 2 and the segment is rejected. Horizontal segments work the
            // same way with m.
            if (dx != 0)
                k = dy / dx;
            else
            {
                // A zero-length segment is kept only when its single point is inside.
                if (dy == 0)
                {
                    if (c1 == 0 && c2 == 0)
                        return new Point[] { p1, p2 };
                    else
                        return null;
                }
            }

            if (dy != 0)
                m = dx / dy;

            // Each pass tests for a shared outside bit (reject) or two zero codes (accept), and
            // otherwise moves the outside end onto one edge. Acceptance is only tested at the
            // start of a pass.
            for (var i = 4; i >= 0; i--)
            {
                if ((c1 & c2) > 0)
                {
                    break;
                }
                else if (c1 == 0 && c2 == 0)
                {
                    inside = true;
                    break;
                }
                else if (c1 == 0)
                {
                    // The endpoints are swapped so that p1 is always the one outside. k and m stay
                    // valid because a line's slope does not depend on the order of its endpoints.
                    var t = c1;
                    c1 = c2;
                    c2 = t;
                    var v = p1.X;
                    p1.X = p2.X;
                    p2.X = v;
                    v = p1.Y;
                    p1.Y = p2.Y;
                    p2.Y = v;
                }

                // Example with rect 0..10 on both axes and segment (-5,5)-(5,5): c1 = 1 and k = 0,
                // so p1 becomes (0,5). c1 then recomputes to 0, and the next pass accepts
                // (0,5)-(5,5).
                if ((c1 & 1) > 0) //left
                {
                    p1.Y = p1.Y + k * (rect.Left - p1.X);
                    p1.X = rect.Left;
                }
                else if ((c1 & 2) > 0) //right
                {
                    p1.Y = p1.Y + k * (rect.Right - p1.X);
                    p1.X = rect.Right;
                }
                else if ((c1 & 4) > 0) //bottom
                {
                    p1.X = p1.X + m * (rect.Bottom - p1.Y);
                    p1.Y = rect.Bottom;
                }
                else if ((c1 & 8) > 0) //top
                {
                    p1.X = p1.X + m * (rect.Top - p1.Y);
                    p1.Y = rect.Top;
                }

                // The code is recomputed because sliding onto one edge can leave the point outside
                // another edge.
                c1 = CScode(rect, p1);
            }

            if (inside)
                return new Point[] { p1, p2 };
            return null;
        }

        // determines whether a point is inside the window or not.
        private static bool Inside(Point p, Point cp0, Point cp1)
        {
            // Each test matches one edge direction from ClipPolygon and checks the side of that
            // edge that faces the rectangle. Points exactly on the edge count as inside.
            if (cp1.X > cp0.X)
                if (p.Y >= cp0.Y) return true;
            if (cp1.X < cp0.X)
                if (p.Y <= cp0.Y) return true;
            if (cp1.Y > cp0.Y)
                if (p.X <= cp1.X) return true;
            if (cp1.Y < cp0.Y)
                if (p.X >= cp1.X) return true;

            return false;
        }

        private static Point Intersect(Point p0, Point p1, Point cp0, Point cp1)
        {
            var p = new Point();
            // A horizontal edge fixes Y and interpolates X, and any other edge fixes X and
            // interpolates Y. Intersect is only called when s and e fall on different sides of an
            // axis-aligned edge, so the divisor is non-zero.
            if (cp0.Y == cp1.Y)
            {
                p.Y = cp0.Y;
                p.X = p0.X + (cp0.Y - p0.Y) * (p1.X - p0.X) / (p1.Y - p0.Y);
            }
            else
            {
                p.X = cp0.X;
                p.Y = p0.Y + (cp0.X - p0.X) * (p1.Y - p0.Y) / (p1.X - p0.X);
            }
            return p;
        }
    }
}
