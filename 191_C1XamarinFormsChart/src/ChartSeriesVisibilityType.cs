namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies the visibility of the data series.
    /// </summary>
    public enum ChartSeriesVisibilityType
    {
        /// <summary>
        /// The data series is visible.
        /// </summary>
        Visible,
        /// <summary>
        /// The data series is visible.
        /// This type is deprecated, please use the <see cref="Visible"/> type instead.
        /// </summary>
        Plot,
        /// <summary>
        /// The data series is visible.
        /// This type is deprecated, please use the <see cref="Visible"/> type instead.
        /// </summary>
        Legend,
        /// <summary>
        /// The data series is not visible.
        /// </summary>
        Hidden
    }
}
