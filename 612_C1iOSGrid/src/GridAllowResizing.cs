namespace C1.iOS.Grid
{
	/// <summary>
	/// Defines user resizing settings of the rows and columns.
	/// </summary>
	public enum GridAllowResizing
	{
		/// <summary>
		/// Disables resizing.
		/// </summary>
		None,

		/// <summary>
		/// Allows resizing columns only.
		/// </summary>
		Columns,

		/// <summary>
		/// Allows resizing rows only.
		/// </summary>
		Rows,

		/// <summary>
		/// Allows resizing columns and rows.
		/// </summary>
		Both,
	}
}
