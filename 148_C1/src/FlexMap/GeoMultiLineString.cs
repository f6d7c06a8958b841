using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents sets of <see cref="GeoLineString"/> structures.
    /// </summary>
    public sealed class GeoMultiLineString : GeoMultiCurve
    {
        /// <summary>
        /// Bounds cache; lines are fixed once the collection is built.
        /// </summary>
        private Rect? _bounds;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoMultiLineString"/> class with multiple lines.
        /// </summary>
        public GeoMultiLineString(IEnumerable<GeoLineString> lines)
            : base(GeoGeometryType.MultiLineString, lines.Cast<GeoCurve>())
        {
        }

        /// <summary>
        /// Gets lines.
        /// </summary>
        public IEnumerable<GeoLineString> Lines
        {
            get
            {
                return this.Geometries.Cast<GeoLineString>();
            }
        }

        /// <summary>
        /// Gets a rectangle that tightly encloses all lines.
        /// </summary>
        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                return (_bounds ?? 
                    (_bounds = GetPointsBounds(Lines.SelectMany(x => x.Points)))).Value;
            }
        }
    }
}
