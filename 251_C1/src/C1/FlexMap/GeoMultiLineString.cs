using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents collection of objects that build complex geometry of type multi line string.
    /// </summary>
    public sealed class GeoMultiLineString : GeoMultiCurve
    {
        private C1.Win.Interop.Rect? _bounds;

        public GeoMultiLineString(IEnumerable<GeoLineString> lines) 
            : base(GeoGeometryType.MultiLineString, lines.Cast<GeoCurve>())
        {
        }
        
        /// <summary>
        /// Gets collection of sub-lines.
        /// </summary>
        public IEnumerable<GeoLineString> Lines { get { return Geometries.Cast<GeoLineString>(); } }

        public override C1.Win.Interop.Rect Bounds 
        {
            // Bounds span every point of every line, computed on first access and kept rather than
            // recomputed on later reads.
            get { return _bounds ?? (C1.Win.Interop.Rect)(_bounds = GetPointsBounds(Lines.SelectMany(x => x.Points))); }
        }

    }

}
