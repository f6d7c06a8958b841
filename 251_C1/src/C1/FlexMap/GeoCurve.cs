using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides a base class for all geometries representing a line of some sort.
    /// </summary>
    public abstract class GeoCurve : GeoGeometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoCurve"/> class.
        /// </summary>
        /// <param name="type">The geometry type.</param>
        protected GeoCurve(GeoGeometryType type) : base(type) { }
    }
}
