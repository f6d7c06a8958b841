namespace DorviRo
{
    /// <summary>
    /// Indicates the type of aggregation layout used by the <see cref="TreeMap"/> control.
    /// </summary>
    public enum TreeMapType
    {
        /// <summary>
        /// Rectangles are stacked vertically and horizontally in order to minimize
        /// the aspect ratio.
        /// </summary>
        Squarified,

        /// <summary>
        /// Rectangles are packed horizontally in alternating rows. Rectangles may be resized 
        /// to fit the available space.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Rectangles are packed vertically in alternating rows. Rectangles may be resized 
        /// to fit the available space.
        /// </summary>
        Vertical
    }
}
