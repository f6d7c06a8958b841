namespace C1.Win.C1List
{
	/// <summary>
	/// Identifies the point at which the mouse was clicked.
	/// </summary>
	public enum PointAtEnum
	{
		/// <summary>
		/// The passed coordinates are known to not be inside the grid display.
		/// </summary>
		NotInList = 0,						// not in the grid display
		/// <summary>
		/// Mouse pointer at the grid's caption.
		/// </summary>
		AtCaption = 1,						// in the grid caption
		/// <summary>
		/// Mouse pointer at the separation line of an empty area in the header.
		/// </summary>
		AtSplitHeader = 2,					// between column header sections (not currently used)
		/// <summary>
		/// Mouse pointer at the sizing-block element of the window splitter.
		/// </summary>
		AtSplitSizeBox = 3,					// on a window splitter sizing block element
		/// <summary>
		/// Mouse pointer at a row selector.
		/// </summary>
		AtRowSelect = 4,					// on a row selector
		/// <summary>
		/// Mouse pointer at the row size of the grid.
		/// </summary>
		AtRowSize = 5,						// on a row size adjuster element
		/// <summary>
		/// Mouse pointer at rows of the grid's header.
		/// </summary>
		AtColumnHeader = 6,
		/// <summary>
		/// Mouse pointer at a designated area in the footer.
		/// </summary>
		AtColumnFooter = 7,
		/// <summary>
		/// Mouse pointer at the column size.
		/// </summary>
		AtColumnSize = 8,					// on a column size adjuster element
		/// <summary>
		/// Mouse pointer at a data area.
		/// </summary>
		AtDataArea = 9,						// in the data area
	}
}
