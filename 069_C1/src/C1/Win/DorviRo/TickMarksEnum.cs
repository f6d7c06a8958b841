namespace C1.Win.DorviRo
{
	/// <summary>
	/// Specifies placement of axis tick marks.
	/// </summary>
	public enum TickMarksEnum
	{
		/// <summary>
		/// Tick marks do not display on the axis.
		/// </summary>
		None,
		/// <summary>
		/// Tick marks display towards the interior of the chart from the axis.
		/// </summary>
		Inside,
		/// <summary>
		/// Tick marks display towards the exterior of the chart from the axis.
		/// </summary>
		Outside,
		/// <summary>
		/// Tick marks display with a cross perpendicular to an axis that crosses the axis.
		/// </summary>
		Cross
	}
}
