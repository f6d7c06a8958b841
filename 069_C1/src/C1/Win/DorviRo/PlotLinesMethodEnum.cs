namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents a method by which a DorviRo renders a plot line.
	/// </summary>
	public enum PlotLinesMethodEnum
	{
		/// <summary>
		/// Plot lines.
		/// </summary>
		Lines = 0,
		/// <summary>
		/// Plot splines.
		/// </summary>
		Splines = 1
	}
}
