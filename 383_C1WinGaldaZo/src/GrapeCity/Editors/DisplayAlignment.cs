namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums


	/// <summary>
	/// Determines how to align a longer string in a Grid control.
	/// </summary>
	internal enum DisplayAlignment
	{
		/// <summary>
		/// no change
		/// </summary>
		None,
		/// <summary>
		/// Spreads across the full space by inserting spaces evenly.
		/// </summary>
		Distributed,
		/// <summary>
		/// Spreads across the full space by inserting spaces evenly preferably to where white space is present.
		/// </summary>
		DistributedWithWhiteSpace
	}
	#endregion
}
