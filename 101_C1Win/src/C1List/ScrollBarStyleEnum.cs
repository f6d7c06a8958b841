namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies whether scrollbars are to be visible.
	/// </summary>
	public enum ScrollBarStyleEnum
	{
		/// <summary>
		/// Specifies that no scrollbars are to be visible.
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies that scrollbars are always to be visible.
		/// </summary>
		Always = 1,
		/// <summary>
		/// Specifies that scrollbars are to be visible when needed.
		/// </summary>
		Automatic = 2,
	};
}
