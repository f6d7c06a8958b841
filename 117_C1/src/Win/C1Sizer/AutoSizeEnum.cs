namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Specifies whether the size of the bands or the grid will be automatically adjusted when the band
	/// sizes or the C1Sizer control size change.
	/// </summary>
	public enum AutoSizeEnum
	{
		/// <summary>
		/// Keep the options and the bands constant when the control changes its size
		/// (original C1Sizer behavior).
		/// </summary>
		None,
		/// <summary>
		/// The grid (total height or width) keeps constant by adjusting its options accordingly.
		/// </summary>
		Grid
	}
}
