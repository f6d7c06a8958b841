namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies what elements of the chart are selectable.
    /// </summary>
    public enum ChartSelectionModeType
    {
        /// <summary>
        /// Nothing is selectable.
        /// </summary>
        None,
        /// <summary>
        /// The whole series is selectable.
        /// </summary>
        Series,
        /// <summary>
        /// Only data points can be selected.
        /// </summary>
        Point
    }
}
