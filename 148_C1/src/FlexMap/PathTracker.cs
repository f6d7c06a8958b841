/*
 * Hit-tests a point against shapes collected for one path: polygons with holes, thick polylines
 * and circles. Each Add method wraps its geometry in a private IPath element, and IsVisible
 * reports true as soon as any element contains the point. AddPath appends the other tracker's
 * element references rather than new geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    internal class PathTracker
    {
        private readonly IList<IPath> _elements = new List<IPath>();

        public static PathTracker CreatePath() {
            return new PathTracker();
        }

        public void AddPolygon(IEnumerable<Point[]> rings)
        {
            _elements.Add(new PathPolygon(rings.ToArray()));
        }

        public void AddPolygon(Point[] ring)
        {
            _elements.Add(new PathPolygon(new[] { ring }));
        }

        public void AddLine(Point[] line, double width)
        {
            _elements.Add(new PathLine(line, width));
        }

        public void AddCircle(Point center, double radius)
        {
            _elements.Add(new PathCircle(center, radius));
        }

        public void AddRectangle(Rect rect)
        {
            // The corners go around the rectangle in order, so they form a single valid ring for
            // the even-odd test.
            var ring = new[] {
                new Point(rect.Left , rect.Top),
                new Point(rect.Right , rect.Top),
                new Point(rect.Right , rect.Bottom),
                new Point(rect.Left , rect.Bottom),
            };
            AddPolygon(new[] { ring });
        }

        public void AddPath(PathTracker path)
        {
            // A null path adds nothing.
            if (path == null)
                return;
            foreach (IPath element in path._elements)
            {
                _elements.Add(element);
            }
        }

        public bool IsVisible(Point point)
        {
            return _elements.Any(e => e.IsVisible(point));
        }

        private interface IPath
        {
            bool IsVisible(Point point);
        }

        private class PathCircle : IPath {
            private Point _center;
            private readonly double _radius;

            public PathCircle(Point center, double radius)
            {
                _center = center;
                _radius = radius;
            }

            public bool IsVisible(Point point)
            {
                double dx = (_center.X - point.X);
                double dy = (_center.Y - point.Y);
                double dist = Math.Sqrt(dx * dx + dy * dy);
                // A distance equal to the radius counts as a hit.
                return dist <= _radius;
            }
        }

        private class PathLine : IPath
        {
            private readonly Point[] _points;
            private readonly double _width;

            public PathLine(Point[] points, double width)
            {
                _points = points;
                _width = width;
            }

            public bool IsVisible(Point point)
            {
                // Half the width lies on each side of the centre line. A line with fewer than two
                // points has no segments and never hits.
                double tolerance = _width/2;
				for (int i = 0; i < _points.Length - 1; i++)
				{
					if (IsVisibleAtLineSegment(_points[i], _points[i + 1], point, tolerance))
						return true;
				}

                return false;
            }

            //https://stackoverflow.com/questions/11907947/how-to-check-if-a-point-lies-on-a-line-between-2-other-points
            private bool IsVisibleAtLineSegment(Point p1, Point p2, Point p, double tolerance)
            {
                // Perpendicular distance from p to the infinite line through p1 and p2. If p1
                // equals p2 the divisor is 0, the result is NaN, and the negated comparison below
                // rejects it.
                double distance = Math.Abs((p2.Y - p1.Y) * p.X - (p2.X - p1.X) * p.Y + p2.X * p1.Y - p2.Y * p1.X) / 
                    Math.Sqrt(Math.Pow(p2.Y - p1.Y, 2) + Math.Pow(p2.X - p1.X, 2));

                if (!(distance <= tolerance))
                    return false;

                // signed distance
                double dot = (p.X - p1.X) * (p2.X - p1.X) + (p.Y - p1.Y) * (p2.Y - p1.Y);
                // The distance test alone would accept points anywhere along the infinite line, so
                // the projection of p onto the segment must start at or after p1.
                if (dot < 0)
                    return false;

                double len = (p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y);
                // len is the squared length, which matches the scale of dot, so the projection
                // must also end at or before p2. Example: p1 (0,0), p2 (10,0), p (5,1), tolerance
                // 2 gives distance 1, dot 50 and len 100, a hit; p (12,0) gives dot 120 and
                // misses.
                if (dot > len)
                    return false;

                return true;
            }
        }

        private class PathPolygon : IPath
        {
            private readonly IList<Point[]> _rings;
            private Rect? _bounds;

            public PathPolygon(IList<Point[]> rings) {
                _rings = rings;
            }

            private Rect Bounds
            {
                get {
                    if (!_bounds.HasValue) {
                        double minX = double.MaxValue;
                        double maxX = double.MinValue;
                        double minY = double.MaxValue;
                        double maxY = double.MinValue;
                        // The box covers only the first, exterior ring, since holes lie inside it.
                        // It is computed once and cached.
                        Point[] ext = _rings[0];
                        foreach (Point p in ext) {
                            if (p.X < minX) {
                                minX = p.X;
                            }
                            if (p.X > maxX) {
                                maxX = p.X;
                            }
                            if (p.Y < minY) {
                                minY = p.Y;
                            }
                            if (p.Y > maxY) {
                                maxY = p.Y;
                            }
                        }

                        _bounds = new Rect(minX, minY, maxX - minX, maxY - minY);
                    }
                    return _bounds.Value;
                }
            }

            public bool IsVisible(Point point)
            {
                Point[] ext = _rings[0];
                // Cheap bounding-box rejection before the ray test.
                if (!Bounds.Contains(point))
                    return false;
                if (!IsVisibleInRing(ext, point))
                    return false;
                // Rings after the first are holes: a point inside any of them is outside the
                // polygon.
                for (int i = 1; i < _rings.Count; i++) {
                    Point[] ring = _rings[i];
                    if (IsVisibleInRing(ring, point)) {
                        return false;
                    }
                }
                return true;
            }

            private bool IsVisibleInRing(Point[] ring, Point pt)
            {
                bool result = false;
                int length = ring.Length;
                int j = length - 1;
                // Even-odd ray casting. j starts at the last vertex, so the closing edge is tested
                // and the ring need not repeat its first point. Each edge that straddles the
                // point's Y and crosses to the right of it flips the result; the division is only
                // reached for such edges, so p1.Y - p0.Y is never 0. Example: a square
                // (0,0),(10,0),(10,10),(0,10) with point (5,5) has one crossing, at x = 10, so the
                // point is inside.
                for (int i = 0; i < length; j = i++) {
                    Point p0 = ring[i];
                    Point p1 = ring[j];
                    if ((p0.Y > pt.Y) != (p1.Y > pt.Y) &&
                         (pt.X < (p1.X - p0.X) * (pt.Y - p0.Y) / (p1.Y - p0.Y) + p0.X))
                        result = !result;
                }
                return result;
            }
        }
    }
}
