namespace DorviRo
{
    /// <summary>
    /// Defines the drawing style used to represent the series in <see cref="FlexRadar"/> control.
    /// </summary>
    public enum RadarChartType
    {
        /// <summary>
        /// Lines connect the points (x, y) in the series.
        /// </summary>
        Line,
        /// <summary>
        /// Each value in the series is represented as a symbol in the chart, but points are not connected.
        /// </summary>
        Scatter,
        /// <summary>
        /// Each value in the series is represented as a symbol in the chart and points are connected with 
        /// lines to indicate the ordering of the values.
        /// </summary>
        LineSymbols,
        /// <summary>
        /// A line connects the points (x, y) in the series, with each area surrounded by the line 
        /// filled-in with a solid color.
        /// </summary>
        Area
      }
}
