namespace DorviRo
{
    /// <summary>
    /// Determines the visibility of a series.
    /// </summary>
    public enum SeriesVisibility
    {
        /// <summary>
        /// Both the series and the associated legend item are visible.
        /// </summary>
        Visible,
        /// <summary>
        /// The series is visible, but its legend item is not.
        /// </summary>
        Plot,
        /// <summary>
        /// The series is not visible, but its legend item is.
        /// </summary>
        Legend,
        /// <summary>
        /// Neither the series, nor its legend item are visible.
        /// </summary>
        Hidden
    }
}
