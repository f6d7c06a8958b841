using System.Collections.Generic;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents simple lines.
    /// </summary>
    public sealed class GeoLine : GeoLineString
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoLine"/> class.
        /// </summary>
        public GeoLine(IEnumerable<GeoPoint> points)
            : base(points)
        {
        }
    }
}
