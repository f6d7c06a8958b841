using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a geometry consisting of a <see cref="GeoPolygon"/>(s) with a shared edges and no overlaps.
    /// </summary>
    public class GeoPolyhedralSurface : GeoSurface
    {
        private readonly IList<GeoPolygon> _polygons;
        private bool? _isEmpty;
        private bool? _is3D;
        private bool? _isMeasured;
        private int? _pointsCount;
        private Rect? _bounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPolyhedralSurface"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="polygons">The collection of polygons.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="polygons"/> specified is <see langword="null"/>.</exception>
        public GeoPolyhedralSurface(GeoGeometryType type, IEnumerable<GeoPolygon> polygons) : base(type)
        {
            if (polygons == null)
            {
                throw new ArgumentNullException("polygons");
            }
            // Copied once so the cached emptiness, count and bounds stay valid.
            _polygons = polygons.ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPolyhedralSurface"/> class.
        /// </summary>
        /// <param name="polygons">The collection of polygons.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="polygons"/> specified is <see langword="null"/>.</exception>
        public GeoPolyhedralSurface(IEnumerable<GeoPolygon> polygons) : this(GeoGeometryType.PolyhedralSurface, polygons) { }

        /// <summary>
        /// Gets a collection of polygons.
        /// </summary>
        /// <value>The collection of polygons.</value>
        public IEnumerable<GeoPolygon> Polygons
        {
            get
            {
                return _polygons;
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
                // Empty when there are no polygons or every polygon is empty.
                return (_isEmpty ?? (_isEmpty = _polygons.Count == 0 || _polygons.All(x => x.IsEmpty))).Value;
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
                return (_is3D ?? (_is3D = Polygons.Any(r => r.Is3D))).Value;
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
                return (_isMeasured ?? (_isMeasured = Polygons.Any(r => r.IsMeasured))).Value;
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
                // Each polygon's total already includes its interior rings.
                return (_pointsCount ?? (_pointsCount = Polygons.Sum(x => x.PointsCount))).Value;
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
                // Only exterior rings feed the bounds. Polygon rectangles (0,0,2,2) and (2,0,2,2)
                // give (0,0,4,2).
                return (_bounds ?? (_bounds = GetPointsBounds(Polygons.Where(x => x.ExteriorRing != null).SelectMany(x => x.ExteriorRing.Points)))).Value;
            }
        }
    }
}
