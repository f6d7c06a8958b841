using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents sets of <see cref="GeoPoint"/> structures.
    /// </summary>
    public sealed class GeoMultiPoint : GeoGeometryCollection
    {
        /// <summary>
        /// Bounds cache, filled on first read.
        /// </summary>
        private Rect? _bounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoMultiPoint"/> class.
        /// </summary>
        /// <param name="points">the collection of <see cref="GeoPoint"/>.</param>
        public GeoMultiPoint(IEnumerable<GeoPoint> points)
            : base(GeoGeometryType.MultiPoint, points.Cast<GeoGeometry>())
        {
        }

        /// <summary>
        /// Gets the collection of <see cref="GeoPoint"/>.
        /// </summary>
        public IEnumerable<GeoPoint> Points
        {
            get
            {
                return Geometries.Cast<GeoPoint>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="GeoMultiPoint"/> has no points.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // Not cached; true only when the collection holds no points, because a point is
                // never empty.
                return !Points.Any();
            }
        }

        /// <summary>
        /// Gets a rectangle tightly enclosing all points.
        /// </summary>
        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                return (_bounds ??
                    (_bounds = GetPointsBounds(Points))).Value;
            }
        }
    }
}
