using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a geometry consisting of segments (lines between two points).
    /// </summary>
    public class GeoLineString : GeoCurve
    {
        private readonly List<GeoPoint> _points;
        private bool? _is3D;
        private bool? _isMeasured;
        private int? _pointsCount;
        private Rect? _bounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoLineString"/> class.
        /// </summary>
        /// <param name="points">The points to use to construct the line string.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="points"/> specified is <see langword="null"/>.</exception>
        public GeoLineString(IEnumerable<GeoPoint> points) : base(GeoGeometryType.LineString)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            // Copied to a list so the cached values stay consistent even if the source sequence
            // changes.
            _points = points.ToList();
        }

        /// <summary>
        /// Gets the points that comprise of the geometry.
        /// </summary>
        /// <value>The points that comprise of the geometry.</value>
        public IEnumerable<GeoPoint> Points
        {
            get
            {
                return _points;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a geometry is empty.
        /// </summary>
        /// <value><see langword="true"/> if a geometry is empty; otherwise <see langword="false"/>.</value>
        public override bool IsEmpty
        {
            get
            {
                // Not cached because the list is fixed after construction and Count is already
                // cheap.
                return _points.Count == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a geometry has Z-value.
        /// </summary>
        /// <value><see langword="true"/> if a geometry has Z-value; otherwise <see langword="false"/>.</value>
        public override bool Is3D
        {
            get
            {
                // Cached after first use; true when any point carries Z, false for an empty line.
                return (_is3D ?? (_is3D = Points.Any(p => p.Is3D))).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this geometry has M-value.
        /// </summary>
        /// <value><see langword="true"/> if geometry has M-value; otherwise, <see langword="false"/>.</value>
        public override bool IsMeasured
        {
            get
            {
                return (_isMeasured ?? (_isMeasured = Points.Any(p => p.IsMeasured))).Value;
            }
        }

        /// <summary>
        /// Gets the number of points in a geometry.
        /// </summary>
        /// <value>The number of points in a geometry.</value>
        public override int PointsCount
        {
            get
            {
                return (_pointsCount ?? (_pointsCount = Points.Count())).Value;
            }
        }

        /// <summary>
        /// Gets the minimal bounding rectangle of this geometry. 
        /// </summary>
        /// <value>The minimal bounding rectangle of a geometry..</value>
        public override Rect Bounds
        {
            get
            {
                // Cached on first read. For an empty line this caches the inverted seed rectangle
                // from GetPointsBounds.
                return (_bounds ?? (_bounds = GetPointsBounds(Points))).Value;
            }
        }
    }
}
