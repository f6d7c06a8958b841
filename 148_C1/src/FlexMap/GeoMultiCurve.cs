/*
 * A collection of curve geometries. The base stores the curves as plain geometries, and Curves
 * casts them back when they are read.
 */
using System.Collections.Generic;

using C1.Win.Interop;
using System.Linq;

namespace C1.FlexMap
{
    public class GeoMultiCurve : GeoGeometryCollection
    {
        protected GeoMultiCurve(GeoGeometryType type, IEnumerable<GeoCurve> points)
            : base(type, points.Cast<GeoGeometry>())
        {
        }
        public IEnumerable<GeoCurve> Curves
        {
            get
            {
                // The cast runs lazily on each enumeration.
                return Geometries.Cast<GeoCurve>();
            }
        }
    }
}
