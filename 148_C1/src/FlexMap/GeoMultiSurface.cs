/*
 * A collection of surface geometries. The base stores the surfaces as plain geometries, and
 * Surfaces casts them back when they are read.
 */
using System.Collections.Generic;

using C1.Win.Interop;
using System.Linq;

namespace C1.FlexMap
{
    public class GeoMultiSurface : GeoGeometryCollection
    {
        protected GeoMultiSurface(GeoGeometryType type, IEnumerable<GeoSurface> points)
            : base(type, points.Cast<GeoGeometry>())
        {
        }
        public IEnumerable<GeoSurface> Surfaces
        {
            get
            {
                // The cast runs lazily on each enumeration.
                return Geometries.Cast<GeoSurface>();
            }
        }
    }
}
