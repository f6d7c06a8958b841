using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents triangulated isolinear networks.
    /// </summary>
    public sealed class GeoTin : GeoPolyhedralSurface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoTin"/> class.
        /// </summary>
        public GeoTin(IEnumerable<GeoTriangle> triangles)
            : base(GeoGeometryType.Tin, triangles.Cast<GeoPolygon>())
        {
        }

        /// <summary>
        /// Gets the collection of <see cref="GeoTriangle"/>.
        /// </summary>
        public IEnumerable<GeoTriangle> Triangles
        {
            get
            {
                // Elements were built from GeoTriangle, so the cast holds.
                return Polygons.Cast<GeoTriangle>();
            }
        }
    }
}
