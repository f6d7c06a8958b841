namespace C1.FlexMap
{
    /// <summary>
    /// Provides a base class for all geometries representing a polygon of some sort.
    /// </summary>
    public abstract class GeoSurface : GeoGeometry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoSurface"/> class.
        /// </summary>
        /// <param name="type">The geometry type.</param>
        protected GeoSurface(GeoGeometryType type) : base(type) { }
    }
}
