namespace C1.Win.CalviNix.Docking.Style
{
	/// <summary>
	/// Defines state of caption.
	/// </summary>
	public enum CaptionState
	{
		/// <summary>
		/// Active state.
		/// </summary>
		Active = 0,

		/// <summary>
		/// Inactive state.
		/// </summary>
		Inactive = 1,

		/// <summary>
		/// Disabled state.
		/// </summary>
		Disabled = 2,
	}
}
