namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies the shape of data markers shown in the legend.
    /// </summary>
    public enum ChartMarkerType
    {
        /// <summary>
        /// Round.
        /// </summary>
        Dot,
        /// <summary>
        /// Square.
        /// </summary>
        Box
    }
}
