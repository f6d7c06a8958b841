namespace C1.Win.DorviRo
{
	/// <summary>
	/// Determines how a point is selected when using MouseHitResults.
	/// Supports PointDataIndex, DataMaxX, DataMinX, DataMaxY, DataMinY, SeriesMaxX, SeriesMinX, SeriesMaxY, SeriesMinY, Custom.
	/// </summary>
	public enum PointStyleSelectionEnum
	{
		/// <summary>
		/// Index, MouseHitResults.pointIndex &lt; DataPointStyle.PointDataCount.
		/// </summary>
		Index,
		/// <summary>
		/// DataMaxX, X value &lt; GetDataMaxX().
		/// </summary>
		DataMaxX,
		/// <summary>
		/// DataMinX, X value &gt; GetDataMinX().
		/// </summary>
		DataMinX,
		/// <summary>
		/// DataMaxY, Y value &lt; GetDataMaxY().
		/// </summary>
		DataMaxY,
		/// <summary>
		/// DataMinY, Y value &gt; GetDataMinY().
		/// </summary>
		DataMinY,
		/// <summary>
		/// SeriesMaxX, X value &lt; GetSeriesMaxX().
		/// </summary>
		SeriesMaxX,
		/// <summary>
		/// SeriesMinX, X value &gt; GetSeriesMinX().
		/// </summary>
		SeriesMinX,
		/// <summary>
		/// SeriesMaxY, Y value &lt; GetSeriesMaxY().
		/// </summary>
		SeriesMaxY,
		/// <summary>
		/// SeriesMinY, Y value &gt; GetSeriesMinY().
		/// </summary>
		SeriesMinY,
		/// <summary>
		/// Custom.
		/// </summary>
		Custom
	}
}
