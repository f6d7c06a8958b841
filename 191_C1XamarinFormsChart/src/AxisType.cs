namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies the orientation of the <see cref="ChartAxis"/> on the chart.
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// Horizontal axis type.
        /// </summary>
        X,
        /// <summary>
        /// Vertical axis type.
        /// </summary>
        Y
    }
}
