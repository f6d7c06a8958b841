namespace C1.Android.Chart
{
    /// <summary>
    /// Specifies elements of the <see cref="FlexChart"/> or <see cref="FlexPie"/> that can be hit.
    /// This enumeration is used in <see cref="ChartHitTestInfo.ChartElement"/> property.
    /// </summary>
	public enum ChartElementType
	{
        /// <summary>
        /// Plot area.
        /// </summary>
		PlotArea,
        /// <summary>
        /// X axis and its elements (Title, Labels etc.).
        /// </summary>
		AxisX,
        /// <summary>
        /// Y axis and its elements (Title, Labels etc.).
        /// </summary>
		AxisY,
        /// <summary>
        /// Chart area. When this element has been hit,
        /// the <see cref="ChartHitTestInfo.Series"/> is not null and
        /// the point index isn't valid.
        /// </summary>
		ChartArea,
		/// <summary>
		/// Legend.
		/// </summary>
		Legend,
        /// <summary>
        /// Header. The <see cref="IChartBase.Header"/> property must be set.
        /// </summary>
		Header,
        /// <summary>
        /// Footer. The <see cref="IChartBase.Footer"/> property must be set.
        /// </summary>
		Footer,
        /// <summary>
        /// Series. When this element has been hit,
        /// the <see cref="ChartHitTestInfo.Series"/> is a valid series and
        /// the point index isn't valid.
        /// </summary>
		Series,
		/// <summary>
		/// Symbol.
		/// </summary>
		SeriesSymbol,
        /// <summary>
        /// Data label.
        /// </summary>
        DataLabel,
        /// <summary>
        /// Nothing has been hit.
        /// </summary>
		None
	}
}
