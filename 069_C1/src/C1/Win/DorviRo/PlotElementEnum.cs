namespace C1.Win.DorviRo
{
	/// <summary>
	/// Determines how an object is recognized when clicking by MouserPointInfo.
	/// </summary>
	public enum PlotElementEnum
	{
		/// <summary>
		/// Points
		/// </summary>
		Points,
		/// <summary>
		/// Series
		/// </summary>
		Series
	}
}
