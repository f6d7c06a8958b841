namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies how to draw overlapping data labels.
    /// </summary>
    public enum ChartLabelOverlapping
    {
        /// <summary>
        /// Draw only the labels that fit into the plot area.
        /// This mode proportionally scales labels away from data points for Bubble charts.
        /// </summary>
        Hide,
        /// <summary>
        /// Draw all labels.
        /// This mode proportionally scales labels away from data points for Bubble charts.
        /// </summary>
        Show
    }
}
