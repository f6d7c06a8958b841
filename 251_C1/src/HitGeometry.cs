/*
 * Collects hit-test shapes (circles, polylines with a width, and polygons with optional holes) and
 * reports whether a point falls on any of them. Rectangles and single polygons are stored as
 * polygons with one ring. Append shares the other geometry's shape objects rather than copying
 * them. Contains stops at the first shape that hits, so an empty geometry contains no point.
 */
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.Linq;

internal class HitGeometry
{
    private readonly IList<IHitShape> shapes = new List<IHitShape>();

    public static HitGeometry Create()
    {
        return new HitGeometry();
    }

    public void AddRings(IEnumerable<Point[]> points)
    {
        // The first ring is the outer boundary and any further rings are holes, which is how
        // PolygonHitShape.Hits reads them.
        shapes.Add(new PolygonHitShape(points.ToArray()));
    }

    public void AddPolygon(Point[] points)
    {
        shapes.Add(new PolygonHitShape(new Point[][] { points }));
    }

    public void AddPolyline(Point[] points, double width)
    {
        shapes.Add(new PolylineHitShape(points, width));
    }

    public void AddCircle(Point point, double radius)
    {
        shapes.Add(new CircleHitShape(point, radius));
    }

    public void AddRect(Rect rect)
    {
        // The four corners in order form one closed ring, so the rectangle goes through the same
        // polygon test as other shapes.
        Point[] points = new Point[]
        {
            new Point(rect.Left, rect.Top),
            new Point(rect.Right, rect.Top),
            new Point(rect.Right, rect.Bottom),
            new Point(rect.Left, rect.Bottom)
        };
        AddRings(new Point[][] { points });
    }

    public void Append(HitGeometry other)
    {
        // A null argument is ignored; the same shape instances are added, so both geometries hold
        // them afterwards.
        if (other == null)
        {
            return;
        }

        foreach (var shape in other.shapes)
        {
            shapes.Add(shape);
        }
    }

    /// <summary>
    /// 自分が last を含んでいるかどうか
    /// 図形に内含される場合も含む
    /// </summary>
    public bool Contains(Point last)
    {
        var point = last;
        return shapes.Any(e => e.Hits(point));
    }

    private class CircleHitShape : IHitShape
    {
        private Point center;
        private readonly double radius;

        public CircleHitShape(Point last, double radius)
        {
            center = last;
            this.radius = radius;
        }

        public bool Hits(Point last)
        {
            double dx = center.X - last.X;
            double dy = center.Y - last.Y;
            // Points exactly at the radius distance count as inside.
            var inside = Math.Sqrt(dx * dx + dy * dy) <= radius;
            return inside;
        }
    }

    // 線分上にあるか
    private class PolylineHitShape : IHitShape
    {
        private readonly Point[] points;
        private readonly double width;

        public PolylineHitShape(Point[] points, double width)
        {
            this.points = points;
            this.width = width;
        }

        public bool Hits(Point last)
        {
            // Half the stroke width on each side of the centre line; for example, width 4 accepts
            // points up to 2 units from a segment.
            double margin = width / 2;

            // Consecutive point pairs form the segments; a polyline with one point or none has no
            // segments and never hits.
            for (int i = 0; i < points.Length - 1; i++)
            {
                if (IsNearSegment(points[i], points[i + 1], last, margin))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsNearSegment(Point start, Point end, Point point, double margin)
        {
            // A zero-length segment would divide by zero in the point-to-line distance below, so
            // it is measured as a point.
            if (start.X == end.X && start.Y == end.Y)
            {
                return Math.Sqrt(Math.Pow(point.X - start.X, 2) + Math.Pow(point.Y - start.Y, 2)) <= margin;
            }

            // 点と直線の距離
            if (Math.Abs((end.Y - start.Y) * point.X - (end.X - start.X) * point.Y + end.X * start.Y - end.Y * start.X) / Math.Sqrt(Math.Pow(end.Y - start.Y, 2) + Math.Pow(end.X - start.X, 2)) > margin)
            {
                return false;
            }

            // 点が線分の両端から対して外側にある場合は除外
            double ab_ac_dot = (point.X - start.X) * (end.X - start.X) + (point.Y - start.Y) * (end.Y - start.Y);
            // The line-distance test above also passes points beyond the ends; a negative dot
            // product of start-to-point with start-to-end means the point projects before start.
            // Example: start (0,0), end (10,0), point (-1,1) gives -10 and is rejected.
            if (ab_ac_dot < 0)
            {
                return false;
            }

            double ab_length = (end.X - start.X) * (end.X - start.X) + (end.Y - start.Y) * (end.Y - start.Y);
            // A dot product above the squared length means the projection lies past end; (11,1)
            // gives 110 > 100 and is rejected, so the accepted area is a band along the segment
            // with flat ends.
            if (ab_ac_dot > ab_length)
            {
                return false;
            }

            return true;
        }
    }

    // 多角形内部にあるか
    private class PolygonHitShape : IHitShape
    {
        private readonly IList<Point[]> rings;

        /// <summary>
        /// Computed on first use from the outer ring only, since holes never extend the outline.
        /// </summary>
        private Rect? bounds;

        private Rect Bounds
        {
            get
            {
                if (!bounds.HasValue)
                {
                    // Starting from the opposite extremes lets the first point set all four edges.
                    double left = double.MaxValue;
                    double right = double.MinValue;
                    double top = double.MaxValue;
                    double bottom = double.MinValue;

                    foreach (var p in rings[0])
                    {
                        if (p.X < left)
                        {
                            left = p.X;
                        }

                        if (p.X > right)
                        {
                            right = p.X;
                        }

                        if (p.Y < top)
                        {
                            top = p.Y;
                        }

                        if (p.Y > bottom)
                        {
                            bottom = p.Y;
                        }
                    }

                    bounds = new Rect(left, top, right - left, bottom - top);
                }

                return bounds != null ? bounds.Value : new Rect();
            }
        }

        public PolygonHitShape(IList<Point[]> points)
        {
            rings = points;
        }

        public bool Hits(Point last)
        {
            Point[] points = rings[0];

            // Cheap rejection against the outer ring's bounding box before the per-edge test.
            if (!Bounds.Contains(last))
            {
                return false;
            }

            if (!IsInside(points, last))
            {
                return false;
            }

            // A point inside the outer ring but inside any hole is a miss; holes are tested
            // independently, so a point in an island drawn inside a hole still misses.
            for (int k = 1; k < rings.Count; k++)
            {
                Point[] pointsHole = rings[k];
                bool inHole = IsInside(pointsHole, last);
                if (inHole)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 点が多角形の内部にあるかを調べる
        /// </summary>
        private bool IsInside(Point[] points, Point last)
        {
            int i; int j;

            bool inside = false;
            int count = points.Length;
            // Even-odd ray casting: every edge from points[j] to points[i] that straddles the
            // point's Y and crosses the horizontal ray to its right flips inside. j starts at the
            // last vertex, so the closing edge is included without repeating the first point.
            // Example: square (0,0),(10,0),(10,10),(0,10) and point (5,5): only the edge at x=10
            // flips, so the point is inside.
            for (i = 0, j = count - 1; i < count; j = i++)
            {
                var pi = points[i];
                var pj = points[j];
                // The strict > on both ends means a horizontal edge, where pi.Y equals pj.Y, never
                // passes the straddle test, so the division never sees a zero denominator.
                if (pi.Y > last.Y != pj.Y > last.Y &&
                    last.X < (pj.X - pi.X) * (last.Y - pi.Y) / (pj.Y - pi.Y) + pi.X)
                    inside = !inside; // 条件の真理値を反転させる
            }
            return inside;
        }
    }

    /// <summary>
    /// Common contract for all shapes: Hits returns true when the point lies on or inside the
    /// shape.
    /// </summary>
    private interface IHitShape
    {
        bool Hits(Point last);
    }
}
