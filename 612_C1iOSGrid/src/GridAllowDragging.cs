namespace C1.iOS.Grid
{
	/// <summary>
	/// Defines drag-and-drop settings of the columns and rows.
	/// </summary>
	public enum GridAllowDragging
	{
		/// <summary>
		/// Disables dragging.
		/// </summary>
		None,

		/// <summary>
		/// Allows dragging columns only.
		/// </summary>
		Columns,

		/// <summary>
		/// Allows dragging rows only.
		/// </summary>
		Rows,

		/// <summary>
		/// Allows dragging columns and rows.
		/// </summary>
		Both,
	}
}
