namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies the orientation of a chart element.
    /// </summary>
    public enum ChartPositionType
    {
        /// <summary>
        /// The element is oriented to the left.
        /// </summary>
        Left,
        /// <summary>
        /// The element is oriented to the right.
        /// </summary>
        Right,
        /// <summary>
        /// The element is oriented to the top.
        /// </summary>
        Top,
        /// <summary>
        /// The element is oriented to the bottom.
        /// </summary>
        Bottom,
        /// <summary>
        /// The orientation is automatically determined by the chart.
        /// </summary>
        Auto,
        /// <summary>
        /// No orientation.
        /// </summary>
        None
    }
}
