using System.Collections.Generic;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents Polyhedral Surfaces and represents portions of the earthsurface.
    /// </summary>
    public sealed class GeoTriangle : GeoPolygon
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoTriangle"/> class.
        /// </summary>
        public GeoTriangle(IEnumerable<GeoLinearRing> rings)
            : base(GeoGeometryType.Triangle, rings)
        {
        }
    }
}
