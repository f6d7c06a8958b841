using System.ComponentModel;
namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Describes how the intersecting areas of geometric figures are combined to form the area of the composite geometry.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum FillMode
    {
        /// <summary>
        /// Determines whether a point is in the fill region by drawing a ray from that point to infinity in any direction, and then counting the number of path segments within the given shape that the ray crosses.
        /// If this number is odd, the point is in the fill region; if even, the point is outside the fill region.
        /// </summary>
        Alternate,
        /// <summary>
        /// Determines whether a point is in the fill region by drawing a ray from that point to infinity in any direction and counting the number of path sections within the given shape that the ray crosses.
        /// If this number is nonzero, the point is within the fill region; otherwise, it is outside.
        /// </summary>
        Winding
    }
}
