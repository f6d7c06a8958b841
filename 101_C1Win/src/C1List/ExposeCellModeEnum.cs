namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the conditions under which the control is to scroll in order to make 
	/// the current cell visible.
	/// </summary>
	public enum ExposeCellModeEnum
	{
		/// <summary>
		/// Specifies that the control is to scroll the current cell into view when the 
		/// selection changes.
		/// </summary>
		ScrollOnSelect = 0,
		/// <summary>
		/// Specifies that the control is to scroll the current cell into view 
		/// when the user adds, deletes, or edits a row.
		/// </summary>
		ScrollOnEdit = 1,
		/// <summary>
		/// Specifies that the control is to never scroll the current cell into view.
		/// </summary>
		ScrollNever = 2,
	};
}
