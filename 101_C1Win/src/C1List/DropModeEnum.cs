namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies drop mode.
	/// </summary>
	public enum DropModeEnum
	{
		/// <summary>
		/// Use automatic drop mode.
		/// </summary>
		Automatic = 0,
		/// <summary>
		/// Use manual drop mode.
		/// </summary>
		Manual = 1,
	};
}
