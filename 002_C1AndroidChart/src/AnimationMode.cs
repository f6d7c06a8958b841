namespace C1.Android.Chart
{
    /// <summary>
    /// Specifies which animations should be used to
    /// animate series in a chart.
    /// </summary>
    public enum AnimationMode
    {
        /// <summary>
        /// No animations are performed.
        /// </summary>
        None,
        /// <summary>
        /// Animate markers in line, scatter, bubble and radar charts
        /// and columns, bars and bubbles in all other chart types.
        /// </summary>
        Point,
        /// <summary>
        /// Animate whole series at once.
        /// </summary>
        Series,
        /// <summary>
        /// Animate the whole plot area.
        /// </summary>
        All
    }
}
