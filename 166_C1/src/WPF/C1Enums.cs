namespace C1.WPF
{
    /// <summary>
    /// Drag and scroll directions.
    /// </summary>
    enum C1DragDirection
    {
        /// <summary>
        /// Vertically oriented.
        /// </summary>
        Vertical,
        /// <summary>
        /// Horizontally oriented.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Diagonal.
        /// </summary>
        Diagonal,
        /// <summary>
        /// None.
        /// </summary>
        None
    }
    /// <summary>
    /// Represents the type of drag gesture.
    /// </summary>
    enum C1PointerDeviceType 
    {
        /// <summary>
        /// Mouse drag action.
        /// </summary>
        Mouse,
        /// <summary>
        /// Touch drag action.
        /// </summary>
        Touch,
        /// <summary>
        /// Pen drag action.
        /// </summary>
        Pen
    }
}
