using System;
using System.Collections.Generic;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a geometry consisting of one and only one segment (line between two points).
    /// </summary>
    public sealed class GeoLine : GeoLineString
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeoLine" /> class.
        /// </summary>
        /// <param name="points">The points to use to construct the line string.</param>
        /// <exception cref="System.ArgumentNullException">The <paramref name="points" /> specified is <see langword="null" />.</exception>
        public GeoLine(IEnumerable<GeoPoint> points) : base(points)
        {
        }
    }
}
