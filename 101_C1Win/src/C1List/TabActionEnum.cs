namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the actions taken when the Tab key is pressed.
	/// </summary>
	public enum TabActionEnum
	{
		/// <summary>
		/// The control yields its focus when the last editable column is exited.
		/// </summary>
		ControlNavigation = 0,
		/// <summary>
		/// A navigation loop is formed after the last editable column is exited and the user moves into the next row.
		/// </summary>
		ColumnNavigation = 1,
		/// <summary>
		/// The control yields its focus after the last row in the grid it met navigation criterion.
		/// </summary>
		GridNavigation = 2,
	};
}
