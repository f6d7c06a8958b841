using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents linear ring object.
    /// </summary>
    public sealed class GeoLinearRing : GeoLineString
    {
        /// <summary>
        /// Cached on first read; the ring's points are fixed after construction.
        /// </summary>
        private Point? _center;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoLinearRing"/> class with points.
        /// </summary>
        public GeoLinearRing(IEnumerable<GeoPoint> points)
            : base(points)
        {
        }

        /// <summary>
        /// Gets the center coordinate.
        /// </summary>
        public override Point Center
        {
            get
            {
                // Reuses the stored list when Points already is one, avoiding a copy.
                return (_center ??
                    (_center = PolygonCentroid(Points as IList<GeoPoint> ?? Points.ToList()))).Value;
            }
        }

        /// <summary>
        /// Gets the centroid os polygon.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Occurs when the parameter <paramref name="points"/> is null.
        /// </exception>
        /// <param name="points">The collection of <see cref="GeoPoint"/>.</param>
        private Point PolygonCentroid(IList<GeoPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException("points");

            double x = 0, y = 0, area = 0;
            int count;
            // With zero or one point there is no area, so the bounds center is returned instead.
            if ((count = points.Count) <= 1)
            {
                Rect b = GetPointsBounds(points);
                return new C1.Win.Interop.Point(b.X + b.Width / 2, b.Y + b.Height / 2);
            }

            for (var i = 0; i < count; i++)
            {
                // Wraps to the first point, so a ring whose last point repeats the first adds a
                // zero term and gives the same result.
                int j = (i + 1) % count;
                area += points[i].X * points[j].Y - points[j].X * points[i].Y;
                double temp = points[i].X * points[j].Y - points[j].X * points[i].Y;
                x += (points[i].X + points[j].X) * temp;
                y += (points[i].Y + points[j].Y) * temp;
            }
            // Collinear or degenerate rings have zero signed area; the first point is returned to
            // avoid dividing by zero.
            if (area == 0)
            {
                // polygon does not have surface 
                return new Point(points[0].X, points[0].Y);
            }
            // Shoelace centroid: the sum holds twice the signed area, so 1/(3*sum) equals 1/(6A).
            // Square (0,0),(2,0),(2,2),(0,2) gives sum 8 and center (1,1).
            var f = 1.0 / (area * 3);
            x *= f;
            y *= f;
            return new Point(x, y);
        }
    }
}
