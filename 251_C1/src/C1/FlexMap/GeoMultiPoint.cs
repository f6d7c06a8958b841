/*
 * Holds a set of geographic points as one multi-point geometry and exposes them typed. It reports
 * empty when there are no points and caches the bounding box of all points once it is first
 * requested.
 */
using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents collection of objects that build complex geometry of type multi point.
    /// </summary>
    public sealed class GeoMultiPoint : GeoGeometryCollection
    {
        private Rect? _bounds;

        public GeoMultiPoint(IEnumerable<GeoPoint> points) 
            : base(GeoGeometryType.MultiPoint, points.Cast<GeoGeometry>())
        {
        }

        public IEnumerable<GeoPoint> Points { get { return Geometries.Cast<GeoPoint>(); } }

        public override bool IsEmpty { get { return !Points.Any(); } }

        public override Rect Bounds
        {
            get
            {
                // Later calls return the cached box.
                return _bounds ?? (Rect)(_bounds = GetPointsBounds(Points));
            }
        }
    }

}
