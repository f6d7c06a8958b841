using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents geometry collection.
    /// </summary>
    public class GeoGeometryCollection : GeoGeometry
    {
        private readonly IList<GeoGeometry> _geometries;

        /// <summary>
        /// These caches are filled on first read and never reset, so they assume the child
        /// geometries do not change afterwards.
        /// </summary>
        private bool? _isEmpty;
        private bool? _is3D;
        private bool? _isMeasured;
        private int? _pointsCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoGeometryCollection"/> class.
        /// </summary>
        protected GeoGeometryCollection(GeoGeometryType type, IEnumerable<GeoGeometry> geometries)
            : base(type)
        {
            if (geometries == null)
                throw new ArgumentNullException("geometries");

            // Copied to a list so later changes to the caller's sequence do not affect this
            // collection or its cached values.
            _geometries = geometries.ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoGeometryCollection"/> class.
        /// </summary>
        public GeoGeometryCollection(IEnumerable<GeoGeometry> geometries)
            : this (GeoGeometryType.GeometryCollection, geometries)
        {
        }

        /// <summary>
        /// Gets One-dimensional objects constructed of Point geometries.
        /// </summary>
        public IEnumerable<GeoGeometry> Geometries
        {
            get
            {
                return _geometries;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GeoGeometryCollection"/> has no geometry or all geometries are <em>Empty</em>.
        /// </summary>
        public override bool IsEmpty
        {
            get 
            {
                // An empty list counts as empty; otherwise every child must be empty, so one
                // non-empty child makes the whole collection non-empty.
                return (_isEmpty ??
                    (_isEmpty = _geometries.Count == 0 || _geometries.All(x => x.IsEmpty))).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether at least one geometry has Z-dimension of each point.
        /// </summary>
        public override bool Is3D
        {
            get
            {
                return (_is3D ??
                    (_is3D = _geometries.Any(p => p.Is3D))).Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether at least one geometry has measure-dimension of each point.
        /// </summary>
        public override bool IsMeasured
        {
            get
            {
                return (_isMeasured ??
                    (_isMeasured = _geometries.Any(p => p.IsMeasured))).Value;
            }
        }

        /// <summary>
        /// Gets the number of points.
        /// </summary>
        public override int PointsCount
        {
            get 
            {
                // Summed through each child's own PointsCount, so nested collections count all of
                // their leaf points.
                return (_pointsCount ??
                    (_pointsCount = _geometries.Sum(s => s.PointsCount))).Value;
            }
        }
    }
}
