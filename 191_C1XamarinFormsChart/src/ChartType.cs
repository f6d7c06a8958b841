namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies the 2D chart type.
    /// </summary>
    public enum ChartType
    {
        /// <summary>
        /// Column chart.
        /// </summary>
        Column,
        /// <summary>
        /// Bar chart.
        /// </summary>
        Bar,
        /// <summary>
        /// Line chart.
        /// </summary>
        Line,
        /// <summary>
        /// Scatter chart.
        /// </summary>
        Scatter,
        // Line/Symbol chart
        LineSymbols,
        // Area chart
        Area,
        // Spline chart
        Spline,
        // Spline/Symbol chart
        SplineSymbols,
        // SplineArea chart
        SplineArea,
        /// <summary>
        /// Bubble chart.
        /// </summary>
        Bubble,
        /// <summary>
        /// Candlestick chart.
        /// </summary>
        Candlestick,
        /// <summary>
        /// HighLowOpenClose chart.
        /// </summary>
        HighLowOpenClose,
        /// <summary>
        /// Histogram chart.
        /// </summary>
        Histogram,
        /// <summary>
        /// Step chart.
        /// </summary>
        Step,
        /// Step/Symbol chart.
        StepSymbols,
        /// Step Area chart.
        StepArea
    }
}
