namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies when and how a layout item should display of group the following layout items.
	/// </summary>
	public enum BreakType
	{
		/// <summary>
		/// Specifies that no break.
		/// </summary>
		None,
		/// <summary>
		/// Specifies that following layout items will be displayed in a new line.
		/// </summary>
		Row,
		/// <summary>
		/// Specifies that following layout items will be displayed in a new column.
		/// </summary>
		Column,
		/// <summary>
		/// Specifies that following layout items will be displayed in separated context.
		/// For example, in a column panel, when BreakType.Group is specified, a following layout item is displayed under a new-line rather than next to the previous layout item.
		/// </summary>
		Group
	}
}
