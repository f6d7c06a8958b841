namespace C1.Win.DorviRo
{
	/// <summary>
	/// Controls how a series' data is displayed in the plot area.
	/// </summary>
	public enum SeriesDisplayEnum
	{
		/// <summary>
		/// The series is displayed.
		/// </summary>
		Show,				
		/// <summary>
		/// The series is hidden.
		/// </summary>
		Hide,
		/// <summary>
		/// The series is excluded from the chart.
		/// </summary>
		Exclude,	
		/// <summary>
		/// Holes in the series data are excluded.
		/// </summary>
		ExcludeHoles	
	}
}
