namespace C1.iOS.Grid
{
	/// <summary>
	///   Identifies the type of cell.
	/// </summary>
	public enum GridCellType
	{
		/// <summary>
		///   Area of the grid that contains scrollable data cells.
		/// </summary>
		Cell,

		/// <summary>
		///   Area of the grid that contains column headers.
		/// </summary>
		ColumnHeader,

		/// <summary>
		///   Area of the grid that contains row headers.
		/// </summary>
		RowHeader,

		/// <summary>
		///   Area of the grid that is located above the column headers and to the left of the row headers.
		/// </summary>
		TopLeft,
	}
}
