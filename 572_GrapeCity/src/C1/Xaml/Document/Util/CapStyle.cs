using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Describes the shape at the beginning or end of a line.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum CapStyle
    {
        /// <summary>
        /// A cap that does not extend past the last point of the line. Comparable to no cap.
        /// </summary>
        Flat,
        /// <summary>
        /// A square cap that has a height equal to the line's thickness.
        /// </summary>
        Square,
        /// <summary>
        /// A circular cap whose diameter is equal to the line's thickness.
        /// </summary>
        Round,
        /// <summary>
        /// An isoceles right triangle cap whose hypotenuse is equal to the line's thickness.
        /// </summary>
        Triangle
    }
}
