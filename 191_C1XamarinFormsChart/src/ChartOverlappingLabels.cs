namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies whether overlapping labels should be shown.
    /// </summary>
    public enum ChartOverlappingLabels
    {
        /// <summary>
        /// Hide labels that intersect with each other (default).
        /// </summary>
        Auto,
        /// <summary>
        /// Show labels regardless of other labels and the plot area.
        /// </summary>
        Show
    }
}
