namespace C1.iOS.Grid
{
	/// <summary>
	/// Specifies where the new row display in the grid.
	/// </summary>
	public enum GridNewRowPosition
	{
		/// <summary>
		/// Displays a new row at the bottom of grid.
		/// </summary>
		Bottom,
		/// <summary>
		/// Displays a new row at the top of grid.
		/// </summary>
		Top,
		/// <summary>
		/// Do not display a new row.
		/// </summary>
		None
	}
}
