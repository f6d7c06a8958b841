using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides a base class for all geometries representing a collection of simple geometries.
    /// </summary>
    /// <seealso cref="GeoGeometry" />
    public class GeoGeometryCollection : GeoGeometry
    {
        /// <summary>
        /// Snapshot taken once in the constructor; later changes to the caller's sequence are not
        /// seen, which keeps the cached values below valid.
        /// </summary>
        private readonly IList<GeoGeometry> _geometries;
        private bool? _isEmpty;
        private bool? _is3D;
        private bool? _isMeasured;
        private int? _pointsCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoGeometryCollection"/> class.
        /// </summary>
        /// <param name="type">The type of the geometry.</param>
        /// <param name="geometries">The collection of geometries.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="geometries"/> specified is <see langword="null"/>.</exception>
        protected GeoGeometryCollection(GeoGeometryType type, IEnumerable<GeoGeometry> geometries) : base(type)
        {
            if (geometries == null)
            {
                throw new ArgumentNullException("geometries");
            }
            // Copied to a list so Count is cheap and the input is enumerated only once.
            _geometries = geometries.ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoGeometryCollection"/> class.
        /// </summary>
        /// <param name="geometries">The collection of geometries.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="geometries"/> specified is <see langword="null"/>.</exception>
        public GeoGeometryCollection(IEnumerable<GeoGeometry> geometries) : this(GeoGeometryType.GeometryCollection, geometries) { }

        /// <summary>
        /// Gets a collection of geometries.
        /// </summary>
        /// <value>The collection of geometries.</value>
        public IEnumerable<GeoGeometry> Geometries
        {
            get
            {
                return _geometries;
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
                // Computed once and cached. A collection with no members, or whose members are all
                // empty, reports empty.
                return (_isEmpty ?? (_isEmpty = _geometries.Count == 0 || _geometries.All(x => x.IsEmpty))).Value;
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
                // True as soon as any member has Z; an empty collection gives false.
                return (_is3D ?? (_is3D = _geometries.Any(p => p.Is3D))).Value;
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
                return (_isMeasured ?? (_isMeasured = _geometries.Any(p => p.IsMeasured))).Value;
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
                // Summed over members and cached; nested collections add their own totals
                // recursively. Members with 3 and 5 points give 8.
                return (_pointsCount ?? (_pointsCount = _geometries.Sum(s => s.PointsCount))).Value;
            }
        }
    }
}
