namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Represents chart type: line, scatter, linesymbols, area
    /// </summary>
    public enum RadarChartType
    {
        /// <summary>
        /// Values are explicit, so the stored numbers stay fixed if members are reordered.
        /// </summary>
        Line = 0,
        Scatter = 1,
        LineSymbols = 2,
        Area = 3
    }
}
