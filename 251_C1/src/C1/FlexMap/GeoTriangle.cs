using System;
using System.Collections.Generic;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a geometry which consisting of three points only.
    /// </summary>
    public sealed class GeoTriangle : GeoPolygon
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoTriangle"/> class.
        /// </summary>
        /// <param name="rings">The rings to use to construct a triangle.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="rings"/> specified is <see langword="null"/>.</exception>
        public GeoTriangle(IEnumerable<GeoLinearRing> rings) : base(GeoGeometryType.Triangle, rings) { }
    }
}
