namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies the relative position of the visible range relative to the outermost
    /// points of the chart.
    /// </summary>
    public enum AxisScrollPosition
    {
        /// <summary>
        /// The last visible point is the last point on the chart.
        /// </summary>
        Min,
        /// <summary>
        /// Points are shown symmetrically on both sides.
        /// </summary>
        Center,
        /// <summary>
        /// The first visible point is the first point on the chart.
        /// </summary>
        Max
    }
}
