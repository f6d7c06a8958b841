namespace C1.Xaml.Document.FlexChart
{
    /// <summary>
    /// Defines the horizontal alignment options for an item inside the chart.
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>
        /// Aligns an item to the left.
        /// </summary>
        Left,
        /// <summary>
        /// Aligns an item to the right.
        /// </summary>
        Right,
        /// <summary>
        /// Aligns an item to the center.
        /// </summary>
        Center
    }
}
