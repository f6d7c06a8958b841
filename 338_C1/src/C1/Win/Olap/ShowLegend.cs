namespace C1.Win.Olap
{
	/// <summary>
	/// Specifies the show legend policy of the chart.
	/// </summary>
	public enum ShowLegend
	{
        /// <summary>
        /// Show legend if the series are bound using the <see cref="C1Olap.ChartSeries"/> 
        /// property. Otherwise, hide the legend.
        /// </summary>
		Automatic,
        /// <summary>
        /// Always show the legend. 
        /// </summary>
		Always,
        /// <summary>
        /// Never show the legend.
        /// </summary>
		Never
	}
}
