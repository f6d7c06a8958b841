namespace C1.iOS.Grid
{
	/// <summary>
	/// Specifies when details that correspond to rows are visible.
	/// </summary>
	public enum GridDetailVisibilityMode
	{
		/// <summary>
		/// Details display only for a row with a <strong>+</strong> symbol when it is clicked.
		/// Only one row expands at a time. Clicking the <strong>-</strong> symbol for that row 
		/// collapses its details. This option has the same visual behavior as <see cref="GridDetailVisibilityMode.ExpandMultiple" />. 
		/// The difference is that the <see cref="GridBase.RowDetailsVisibilityChanging" /> event occur 
		/// when this mode switch to another.
		/// </summary>
		ExpandSingle,

		/// <summary>
		/// Details display for a row with a <strong>+</strong> symbol when it is clicked. More 
		/// than one row can expand at a time. Clicking the <strong>-</strong> symbol for that row collapses its details.
		/// </summary>
		ExpandMultiple,

		/// <summary>
		/// Details display only for a selected row and when multiple rows are selected, the details 
		/// display for the last selected row. Clicking on a <strong>+</strong> or <strong>-</strong> symbol 
		/// has no affect in this mode.
		/// </summary>
		Selection,
	}
}
