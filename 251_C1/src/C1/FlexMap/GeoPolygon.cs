using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a geometry consisting of a exterior ring and zero or more interior rings.
    /// </summary>
    public class GeoPolygon : GeoSurface
    {
        private readonly IList<GeoLinearRing> _rings;
        private bool? _isEmpty;
        private bool? _is3D;
        private bool? _isMeasured;
        private int? _pointsCount;
        private Rect? _bounds;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPolygon"/> class.
        /// </summary>
        /// <param name="type">The type of the geometry.</param>
        /// <param name="rings">The rings to use to construct the polygon.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="rings"/> specified is <see langword="null"/>.</exception>
        protected GeoPolygon(GeoGeometryType type, IEnumerable<GeoLinearRing> rings) : base(type)
        {
            if (rings == null)
            {
                throw new ArgumentNullException("rings");
            }
            // Order is kept: index zero is the exterior ring and the rest are interior rings.
            _rings = rings.ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPolygon"/> class.
        /// </summary>
        /// <param name="rings">The rings to use to construct the polygon.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="rings"/> specified is <see langword="null"/>.</exception>
        public GeoPolygon(IEnumerable<GeoLinearRing> rings) : this(GeoGeometryType.Polygon, rings) { }

        /// <summary>
        /// Gets the rings, an outer ring at place of zero index and the rest are inner rings.
        /// </summary>
        /// <value>The rings.</value>
        public IEnumerable<GeoLinearRing> Rings 
        {
            get
            {
                return _rings;
            }
        }

        /// <summary>
        /// Gets the exterior ring.
        /// </summary>
        /// <value>The exterior ring.</value>
        public GeoLinearRing ExteriorRing
        {
            get
            {
                // Null when no rings were given; the emptiness and bounds checks below guard
                // against that case.
                return Rings.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the interior rings.
        /// </summary>
        /// <value>The interior rings.</value>
        public IEnumerable<GeoLinearRing> InteriorRings
        {
            get
            {
                // An empty sequence when there are fewer than two rings.
                return Rings.Skip(1);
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
                // Only the exterior ring decides emptiness; interior rings are ignored.
                return (_isEmpty ?? (_isEmpty = ExteriorRing == null || ExteriorRing.IsEmpty)).Value;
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
                return (_is3D ?? (_is3D = Rings.Any(r => r.Is3D))).Value;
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
                return (_isMeasured ?? (_isMeasured = Rings.Any(r => r.IsMeasured))).Value;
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
                // Counts the points of every ring, interior rings included. An exterior ring of 5
                // and a hole of 4 give 9.
                return (_pointsCount ?? (_pointsCount = Rings.Sum(x => x.PointsCount))).Value;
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
                // Only the exterior ring sets the bounds, since the holes lie inside it. With no
                // rings the result is Rect.Empty.
                return (_bounds ?? (_bounds = ExteriorRing != null ? ExteriorRing.Bounds : Rect.Empty)).Value;
            }
        }

        /// <summary>
        /// Gets the center of a geometry.
        /// </summary>
        /// <value>The center of geometry.</value>
        public override Point Center
        {
            get
            {
                // Unlike Bounds, this has no null guard and reads the exterior ring directly.
                return ExteriorRing.Center;
            }
        }
    }
}
