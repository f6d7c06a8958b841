namespace C1.iOS.Core
{
    /// <summary>
    /// Lists possible drag direction.
    /// </summary>
    internal enum C1DragDirection
    {
        /// <summary>
        /// Drag vertically.
        /// </summary>
        Vertical,
        /// <summary>
        /// Drag horizontally.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Drag diagonally.
        /// </summary>
        Diagonal,
        /// <summary>
        /// Does not drag.
        /// </summary>
        None
    }
}
