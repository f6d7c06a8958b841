using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides a base class for all geometries representing a collection of <see cref="GeoSurface"/>(s).
    /// </summary>
    /// <seealso cref="C1.FlexMap.GeoGeometryCollection" />
    public class GeoMultiSurface : GeoGeometryCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoMultiSurface"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="points">The collection of surfaces.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="points"/> specified is <see langword="null"/>.</exception>
        protected GeoMultiSurface(GeoGeometryType type, IEnumerable<GeoSurface> points) : base(type, points.Cast<GeoGeometry>()) { }

        /// <summary>
        /// Gets a collection of surfaces.
        /// </summary>
        /// <value>The collection of surfaces.</value>
        public IEnumerable<GeoSurface> Surfaces
        {
            get
            {
                // Cast is lazy; members are expected to be surfaces, since only GeoSurface values
                // reach the base constructor.
                return Geometries.Cast<GeoSurface>();
            }
        }
    }
}
