namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the behavior of the C1.Win.C1List.C1TrueDBGrid in AddItem mode.
	/// </summary>
	public enum DataModeEnum
	{
		/// <summary>
		/// Fails when there is an attempt to append a new row to the grid.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Appends a new row to the grid when the last necessary bound column has been edited.
		/// </summary>
		AddItem = 1,		// Add mode
	};
}
