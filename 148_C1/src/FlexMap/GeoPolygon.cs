using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents Polygon object.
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
        protected GeoPolygon(GeoGeometryType type, IEnumerable<GeoLinearRing> rings)
            : base(type)
        {
            if (rings == null)
                throw new ArgumentNullException("rings");
            // Copied so ring order, which defines exterior and interior, cannot change afterwards.
            _rings = rings.ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPolygon"/> class.
        /// </summary>
        public GeoPolygon(IEnumerable<GeoLinearRing> rings)
            : this(GeoGeometryType.Polygon, rings)
        {
        }

        /// <summary>
        /// Gets rings.
        /// </summary>
        public IEnumerable<GeoLinearRing> Rings
        {
            get
            {
                return _rings;
            }
        }

        /// <summary>
        /// Gets the exterior ring of this <see cref="GeoPolygon"/>.
        /// </summary>
        public GeoLinearRing ExteriorRing
        {
            get
            {
                // By convention the first ring is the exterior. It is null when there are no
                // rings.
                return Rings.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets interior rings that composed of this <see cref="GeoPolygon"/> object.
        /// </summary>
        public IEnumerable<GeoLinearRing> InteriorRings
        {
            get
            {
                // Every ring after the first is treated as a hole.
                return Rings.Skip(1);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GeoPolygon"/> has no geometry or the <see cref="ExteriorRing"/> is empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return (_isEmpty ??
                    (_isEmpty = ExteriorRing == null || ExteriorRing.IsEmpty)).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether one of rings has Z-dimension.
        /// </summary>
        public override bool Is3D
        {
            get
            {
                return (_is3D ??
                    (_is3D = Rings.Any(r => r.Is3D))).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether one of rings has measure-dimension.
        /// </summary>
        public override bool IsMeasured
        {
            get
            {
                return (_isMeasured ??
                    (_isMeasured = Rings.Any(r => r.IsMeasured))).Value;
            }
        }

        /// <summary>
        /// Gets the number of points that this geometry has.
        /// </summary>
        /// <remarks>
        /// The number of <see cref="Rings"/> is sum of this.
        /// </remarks>
        public override int PointsCount
        {
            get
            {
                return (_pointsCount ??
                    (_pointsCount = Rings.Sum(x => x.PointsCount))).Value;
            }
        }

        /// <summary>
        /// Gets a rectangle that tightly encloses all rings.
        /// </summary>
        /// <remarks>
        /// This return the bounds of <see cref="ExteriorRing"/>.
        /// </remarks>
        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                return (_bounds ??
                    (_bounds = ExteriorRing != null ? ExteriorRing.Bounds : C1.Win.Interop.Rect.Empty)).Value;
            }
        }

        public override C1.Win.Interop.Point Center
        {
            get
            {
                // Centroid of the exterior ring only; holes are ignored. Throws when there are no
                // rings.
                return this.ExteriorRing.Center;
            }
        }
    }
}
