namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies tick mark styles for an axis.
    /// </summary>
    public enum ChartTickMarkType
    {
        /// <summary>
        /// No tick marks.
        /// </summary>
        None,
        /// <summary>
        /// Tick marks crossing the axis display outside the plot area.
        /// </summary>
        Outside,
        /// <summary>
        /// Tick marks crossing the axis display inside the plot area.
        /// </summary>
        Inside,
        /// <summary>
        /// Tick marks crossing the axis are centered on the axis. 
        /// </summary>
        Cross
    }
}
