namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies a set of possible columns for searches to match at start of typing.
	/// </summary>
	public enum MatchColEnum
	{
		/// <summary>
		/// The control searches the display member column.
		/// </summary>
		DisplayMember = 0,
		/// <summary>
		/// The control searches columns matching the column under the mouse cursor.
		/// </summary>
		CurrentMousePos = 1,
		/// <summary>
		/// The control searches columns matching the selection.
		/// </summary>
		CurrentSelectedCol = 2,
		/// <summary>
		/// The control searches columns that are to the left of visible columns (not currently used).
		/// </summary>
		LeftVisibleCol = 3,
		/// <summary>
		/// The control searches columns that are to the right of visible columns (not currently used).
		/// </summary>
		RightVisibleCol = 4,
		/// <summary>
		/// The control searches all columns.
		/// </summary>
		AllCols = 5,
	};
}
