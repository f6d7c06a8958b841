using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents continuous coverage geometry object.
    /// </summary>
    public abstract class GeoSurface : GeoGeometry
    {
        /// <summary>
        /// Base for area geometries; it adds no members.
        /// </summary>
        protected GeoSurface(GeoGeometryType type)
            : base(type)
        {
        }


    }
}
