using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents polyhedral surface that is a tessellated surface in 3D space.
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
        /// Public so derived surfaces such as GeoTin can pass their own type.
        /// </summary>
        public GeoPolyhedralSurface(GeoGeometryType type, IEnumerable<GeoPolygon> polygons)
            : base(type)
        {
            if (polygons == null)
                throw new ArgumentNullException("polygons");
            // Copied so that the cached values remain valid.
            _polygons = polygons.ToList();
        }

        public GeoPolyhedralSurface(IEnumerable<GeoPolygon> polygons)
            : this(GeoGeometryType.PolyhedralSurface, polygons)
        {
        }

        /// <summary>
        /// Gets the collection of <see cref="GeoPolygon"/>.
        /// </summary>
        public IEnumerable<GeoPolygon> Polygons
        {
            get
            {
                return _polygons;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GeoPolyhedralSurface"/> has no geometry or no points.
        /// </summary>
        /// <remarks>
        /// If all polygons are empty returns true.
        /// </remarks>
        public override bool IsEmpty
        {
            get
            {
                return (_isEmpty ??
                    (_isEmpty = _polygons.Count == 0 || _polygons.All(x => x.IsEmpty))).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether surface has Z-dimension of each point.
        /// </summary>
        public override bool Is3D
        {
            get
            {
                return (_is3D ??
                    (_is3D = Polygons.Any(r => r.Is3D))).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether surface has measure-dimension of each point.
        /// </summary>
        public override bool IsMeasured
        {
            get
            {
                return (_isMeasured ??
                    (_isMeasured = Polygons.Any(r => r.IsMeasured))).Value;
            }
        }

        /// <summary>
        /// Gets the number of points.
        /// </summary>
        public override int PointsCount
        {
            get
            {
                return (_pointsCount ??
                    (_pointsCount = Polygons.Sum(x => x.PointsCount))).Value;
            }
        }

        /// <summary>
        /// Gets a rectangle that tightly encloses all geometric points.
        /// </summary>
        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                return (_bounds ??
                    (_bounds = GetPointsBounds(Polygons.Where(x => x.ExteriorRing != null).SelectMany(x => x.ExteriorRing.Points)))).Value;
            }
        }
    }
}
