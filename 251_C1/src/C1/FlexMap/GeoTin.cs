using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a geometry that consists of a set of non-overlapping triangles forming a surface.
    /// </summary>
    /// <seealso cref="C1.FlexMap.GeoPolyhedralSurface" />
    public sealed class GeoTin : GeoPolyhedralSurface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoTin"/> class.
        /// </summary>
        /// <param name="triangles">The collection of triangles.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="triangles"/> specified is <see langword="null"/>.</exception>
        public GeoTin(IEnumerable<GeoTriangle> triangles) : base(GeoGeometryType.Tin, triangles.Cast<GeoPolygon>()) { }

        /// <summary>
        /// Gets a collection of triangles.
        /// </summary>
        /// <value>The collection of triangles.</value>
        public IEnumerable<GeoTriangle> Triangles
        {
            get
            {
                // Lazy cast; the members come from triangles passed to the constructor.
                return Polygons.Cast<GeoTriangle>();
            }
        }
    }
}
