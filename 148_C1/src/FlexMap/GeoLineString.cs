using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents line string.
    /// </summary>
    public class GeoLineString : GeoCurve
    {
        private readonly List<GeoPoint> _points;

        /// <summary>
        /// Caches are filled once and never cleared.
        /// </summary>
        private bool? _is3D;
        private bool? _isMeasured;
        private int? _pointsCount;
        private Rect? _bounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoLineString"/> class with points.
        /// </summary>
        public GeoLineString(IEnumerable<GeoPoint> points)
            : base(GeoGeometryType.LineString)
        {
            if (points == null)
                throw new ArgumentNullException("points");
            // Copied so that the cached count and bounds stay valid.
            _points = points.ToList();
        }

        /// <summary>
        /// Gets points.
        /// </summary>
        public IEnumerable<GeoPoint> Points
        {
            get
            {
                return _points;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GeoLineString"/> has no points.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // Not cached; it reads the list directly.
                return _points.Count == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GeoLineString"/> has Z-dimension in all points.
        /// </summary>
        public override bool Is3D
        {
            get
            {
                // True when any point has Z, not only when all do.
                return (_is3D ??
                    (_is3D = Points.Any(p => p.Is3D))).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GeoLineString"/> has measure-dimension in all points.
        /// </summary>
        public override bool IsMeasured
        {
            get
            {
                // True when any point has a measure.
                return (_isMeasured ??
                    (_isMeasured = Points.Any(p => p.IsMeasured))).Value;
            }
        }

        /// <summary>
        /// Gets the number of points that this geometry has.
        /// </summary>
        public override int PointsCount
        {
            get
            {
                return (_pointsCount ??
                    (_pointsCount = Points.Count())).Value;
            }
        }

        /// <summary>
        /// Gets a rectangle tightly enclosing all points of this geometry.
        /// </summary>
        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                return (_bounds ??
                    (_bounds = GetPointsBounds(this.Points))).Value;
            }
        }
    }
}
