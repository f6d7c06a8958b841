namespace C1.Win.Olap
{
	/// <summary>
	/// Specifies the type of the Chart display.
	/// </summary>
	public enum ChartType
	{
		/// <summary>
		/// A bar chart. Data points are represented by horizontal bars.
		/// </summary>
		Bar,
		/// <summary>
		/// A column chart. Data points are represented by vertical columns.
		/// </summary>
		Column,
		/// <summary>
		/// An area chart. Draws a series of lines and fills the internal.
		/// </summary>
		Area,
		/// <summary>
		/// A line chart. Connects data points. XValues are ignored.
		/// </summary>
		Line,
		/// <summary>
		/// A scatter chart. Connects data points. XValues are used to define X coordinates.
		/// </summary>
		Scatter
	}
}
