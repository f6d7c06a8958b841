namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the drag mode.
	/// </summary>
	// Note: these values are serialized
	public enum DragModeEnum
	{
		/// <summary>
		/// Use automatic drag mode.
		/// </summary>
		Automatic = 0,
		/// <summary>
		/// Use manual drag mode.
		/// </summary>
		Manual = 1,
	};
}
