using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides a base class for all geometries representing a collection of <see cref="GeoCurve"/>(s).
    /// </summary>
    /// <seealso cref="C1.FlexMap.GeoGeometryCollection" />
    public class GeoMultiCurve : GeoGeometryCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoMultiCurve"/> class.
        /// </summary>
        /// <param name="type">The type of the geometry.</param>
        /// <param name="points">The collection of curves.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="points"/> specified is <see langword="null"/>.</exception>
        protected GeoMultiCurve(GeoGeometryType type, IEnumerable<GeoCurve> points) : base(type, points.Cast<GeoGeometry>()) { }

        /// <summary>
        /// Gets a collection of curves.
        /// </summary>
        /// <value>The collection of curves.</value>
        public IEnumerable<GeoCurve> Curves
        {
            get
            {
                // Cast is lazy, so each enumeration casts again; members are expected to be
                // curves, since only GeoCurve values reach the base constructor.
                return Geometries.Cast<GeoCurve>();
            }
        }
    }
}
