namespace C1.WPF.Extended
{
    /// <summary>
    /// Specifies expand direction.
    /// </summary>
    public enum ExpandDirection
    {
        /// <summary>
        /// Content is displayed below its header.
        /// </summary>
        Down = 0,
        /// <summary>
        /// Content is displayed above its header.
        /// </summary>
        Up = 1,
        /// <summary>
        /// Content is displayed at the left of its header.
        /// </summary>
        Left = 2,
        /// <summary>
        /// Content is displayed at the right of its header.
        /// </summary>
        Right = 3
    }
}
