namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Enumeration indicates the relative position of an axis in a chart.
	/// </summary>
	public enum CompassEnum
	{	
        /// <summary>
        /// Indicates the upmost axis in the chart.
        /// </summary>
		North,
        /// <summary>
        /// Indicates the downmost axis in the chart.
        /// </summary>
		South,
        /// <summary>
        /// Indicates the rightmost axis in the chart.
        /// </summary>
		East,
        /// <summary>
        /// Indicates the leftmost axis in the chart.
        /// </summary>
		West
	}
}
