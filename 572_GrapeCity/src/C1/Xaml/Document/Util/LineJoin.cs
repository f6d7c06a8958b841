using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Describes the shape to be used at the corners of the wide line or stroked path.
    /// </summary>
    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum LineJoin
    {
        /// <summary>
        /// The miter points are determined by extending the inner edges of the stroked path until the outer edges intersect.
        /// If the length of the miter exceeds the miter limit (miterLimit * (strokeWidth * 0.5f))
        /// then the miter is cut off at a distance equal to the miter limit.
        /// </summary>
        Miter,
        /// <summary>
        /// The miter points are joined by an angled edge that connects the inner edges of the path.
        /// </summary>
        Bevel,
        /// <summary>
        /// The miter points are joined by a filled arc circle that connects the inner edges of the path.
        /// This results in a smooth, rounded join having a radius equal to one-half the stroke width.
        /// </summary>
        Round,
        /// <summary>
        /// Radial miter records that coincide with Bevel intersections or other miter limit
        /// violations are used to generate a Bevel line join.  If no such records composite,
        /// this join is identical to Miter.
        /// </summary>
        MiterOrBevel
    }
}
