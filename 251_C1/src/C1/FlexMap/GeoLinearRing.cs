/*
 * Computes the center of a closed ring as its area-weighted polygon centroid and caches it on
 * first access to Center, with fallbacks for rings that have too few points or no area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a closed ring composed of geographic points.
    /// </summary>
    public sealed class GeoLinearRing : GeoLineString
    {
        private Point? _center;

        public GeoLinearRing(IEnumerable<GeoPoint> points) : base(points) { }

        public override Point Center 
        {
            // The center is computed once and cached, and the points are copied to a list only
            // when the sequence cannot be indexed directly.
            get { return _center ?? (Point)(_center = CalculateCenter(Points as IList<GeoPoint> ?? Points.ToList())); }
        }

        /// <summary>
		/// Calculates centroid of polygon exterior ring.
		/// </summary>
		/// <param name="points">List of points that build up the ring.</param>
		/// <returns>Polygon center in lat/long coordinates.</returns>
		private Point CalculateCenter(IList<GeoPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException("points");

            // based on http://stackoverflow.com/questions/2792443/finding-the-centroid-of-a-polygon

            double cX = 0;
            double cY = 0;
            double signedArea = 0;

            int nPoints = points.Count;
            // With one point or none there is no area to weight, so the middle of the bounding box
            // is used instead.
            if (nPoints <= 1)
            {
                var bounds = GetPointsBounds(points);
                return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            }
            for (int i = 0; i < nPoints; i++)
            {
                // The modulo wraps the last point back to the first, which closes the ring even
                // when the first point is not repeated at the end.
                int nextP = (i + 1) % nPoints;
                signedArea += points[i].X * points[nextP].Y - points[nextP].X * points[i].Y;
                double triangleArea = (points[i].X * points[nextP].Y - points[nextP].X * points[i].Y);
                cX += (points[i].X + points[nextP].X) * triangleArea;
                cY += (points[i].Y + points[nextP].Y) * triangleArea;
            }
            // Collinear or degenerate rings give zero area, which would make the division below
            // undefined.
            if (signedArea == 0)
            {
                return new Point(points[0].X, points[0].Y);
            }
            // This multiplies by 1/(3 × signedArea), the same as dividing by 6A. For the unit
            // square, signedArea is 2 and both sums are 3, which gives (0.5, 0.5).
            double doubleArea = 1 / (signedArea * 3);
            cX *= doubleArea;
            cY *= doubleArea;

            return new Point(cX, cY);
		}

    }
}
