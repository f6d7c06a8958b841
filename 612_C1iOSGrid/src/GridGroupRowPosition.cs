namespace C1.iOS.Grid
{
	/// <summary>
	/// Specifies where the grouping row display in the grid.
	/// </summary>
	public enum GridGroupRowPosition
	{
		/// <summary>
		/// Displays all grouping rows above the row data in the grid. No grouping row 
		/// displayed is for new, empty rows.
		/// </summary>
		AboveData,

		/// <summary>
		/// Displays all grouping rows below the row data in the grid. No grouping row 
		/// displayed is for new, empty rows.
		/// </summary>
		BelowData,

		/// <summary>
		/// Grouping rows do not display in the grid.
		/// </summary>
		None,
	}
}
