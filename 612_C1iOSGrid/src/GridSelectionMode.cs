namespace C1.iOS.Grid
{
    /// <summary>
	/// Specifies which grid object can be selected.
	/// </summary>
	public enum GridSelectionMode
    {
        /// <summary>
        /// No selection is allowed.
        /// </summary>
        None,

        /// <summary>
        /// The cursor displays around the cell which is currently
        /// clicked or tapped upon. Only one cell can be selected at a time.
        /// </summary>
        /// <remarks>
        /// This mode supports only selecting one column or row at a time.
        /// </remarks>
        Cell,

        /// <summary>
        /// Multiple cells can be selected (highlighted), but only the cell in the
        /// upper-left corner of the range has a border.
        /// </summary>
        CellRange,

        /// <summary>
        /// The row that the user clicks or taps upon is highlighted. Only one row can
        /// be selected at a time.
        /// </summary>
        Row,
        /// <summary>
        /// Multiple rows can be selected, but only the upper row has
        /// a border. Clicking a row selects the row and allows you to add or remove
        /// contiguous rows by dragging the mouse.
        /// </summary>
        RowRange
    }
}
