namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the conditions under which RowSelector is to be displayed.
	/// </summary>
	public enum RowSelectorEnum
	{
		/// <summary>
		/// Current and selected rows.
		/// </summary>
		AllRows = 0,
		/// <summary>
		/// Selected rows only.
		/// </summary>
		SelectedRows = 1,
		/// <summary>
		/// Current row only.
		/// </summary>
		CurrentRow = 2,
	};
}
