/*
 * Abstract base for curve geometries that only passes the geometry type upward.
 */
using C1.Win.Interop;

namespace C1.FlexMap
{
    public abstract class GeoCurve : GeoGeometry
    {
        protected GeoCurve(GeoGeometryType type)
            : base(type)
        {
        }
    }
}
