using System;
namespace C1.Android.Grid
{
	/// <summary>
	/// Specifies the action the Grid should perform when the Tab key is pressed.
	/// </summary>
	public enum GridTabAction
	{
		/// <summary>
		/// Don't use the Tab key within the grid. Instead, let the containing form or control use it
		/// to focus a different control.
		/// </summary>
		None = 0,

		/// <summary>
		/// Use the Tab key to move to the next/previous element within the grid.
		/// When a row at the top/bottom is reached, the focus will move into the next/previous cell.
		/// </summary>
		Cycle = 1,
	}

	/// <summary>
	/// Specifies an action that is or can occur in the grid, including changes in its contents,
	/// resizing of its elements, and so on.
	/// </summary>
	enum GridCellFactoryNotifyChangeAction
	{
		/// <summary>
		/// A Row or Column was added to the Rows or Columns collection.
		/// </summary>
		Add,

		/// <summary>
		/// A Row or Column was removed from the Rows or Columns collection.
		/// </summary>
		Remove,

		/// <summary>
		/// A Row or Column in the Rows or Columns collection was replaced.
		/// </summary>
		Replace,

		/// <summary>
		/// A Row or Column was moved within the Rows or Columns collection.
		/// </summary>
		Move,

		/// <summary>
		/// The content of the Rows or Columns collection changed dramatically.
		/// </summary>
		Reset,

		/// <summary>
		/// The columns visibility was changed.
		/// </summary>
		Visibility,

		/// <summary>
		/// The rows/columns height/width changed.
		/// </summary>
		Dimension
	}
	
	/// <summary>
	/// Specifies whether and how the grid should allow cells/rows to be merged
	/// to implement a hierarchical layout.
	/// </summary>
	[Flags]
	public enum GridAllowMerging
	{
		/// <summary>
		/// Do not merge any cells.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Merge equal cells (use the <see cref="GridRow.AllowMerging"/> property to decide
		/// which cells can be merged).
		/// </summary>
		Cells = 0x01,

		/// <summary>
		/// Merge headers in column headers panel (use the <see cref="GridColumn.AllowMerging"/> property
		/// to decide which columns can be merged).
		/// </summary>
		ColumnHeaders = 0x02,

		/// <summary>
		/// Merge headers in row headers panel (use the <see cref="GridRow.AllowMerging"/> property
		/// to decide which row headers can be merged).
		/// </summary>
		RowHeaders = 0x04,

		/// <summary>
		/// Merge headers in all headers panels (use the <see cref="GridColumn.AllowMerging"/> and
		/// <see cref="GridRow.AllowMerging"/> properties to decide which columns/row headers can be merged).
		/// </summary>
		AllHeaders = ColumnHeaders | RowHeaders,

		/// <summary>
		/// Merge all types of cells (use the <see cref="GridColumn.AllowMerging"/> and
		/// <see cref="GridRow.AllowMerging"/> properties to decide which columns and rows can be merged).
		/// </summary>
		All = Cells | AllHeaders,
	}

	/// <summary>
	/// Specifies through which headers dragging can be performed.
	/// </summary>
	public enum GridAllowDragging
	{
		/// <summary>
		/// Dragging is not allowed.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Only column header dragging is allowed.
		/// </summary>
		Columns = 0x01,

		/// <summary>
		/// Only row header dragging is allowed.
		/// </summary>
		Rows = 0x02,

		/// <summary>
		/// Both column and row header dragging is allowed.
		/// </summary>
		Both = 0x03,
	}

	/// <summary>
	/// Specifies whether and how the user can resize rows and columns
	/// by dragging row and column separators.
	/// </summary>
	public enum GridAllowResizing
	{
		/// <summary>
		/// Row and column sizes cannot be changed using the mouse.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Only the columns may be resized.
		/// </summary>
		Columns = 0x01,

		/// <summary>
		/// Only the rows may be resized.
		/// </summary>
		Rows = 0x02,

		/// <summary>
		/// Both rows and columns may be resized.
		/// </summary>
		Both = 0x03,
	}

	/// <summary>
	/// Specifies whether and at what part of the grid the auto-sizing should occur
	/// to fit the content of the cells.
	/// </summary>
	[Flags]
	public enum GridAutoSizeMode
	{
		/// <summary>
		/// No automatic row/column size adjustment is performed.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Autosizing is done using the grid column and row headers.
		/// </summary>
		Headers = 0x01,

		/// <summary>
		/// Autosizing is done based on the cells' contents.
		/// </summary>
		Cells = 0x02,

		/// <summary>
		/// Autosizing is done using the grid and cells content.
		/// </summary>
		Both = Headers | Cells,
	}

	/// <summary>
	/// Specifies the type of cells in the grid.
	/// </summary>
	public enum GridCellType
	{
		/// <summary>
		/// Cells in the bottom right part of the grid.
		/// </summary>
		Cell,

		/// <summary>
		/// Cells on the column headers panel.
		/// </summary>
		ColumnHeader,

		/// <summary>
		/// Cells on the row header panel.
		/// </summary>
		RowHeader,

		/// <summary>
		/// Cells on the grid's top left corner.
		/// </summary>
		TopLeft,
	}

	/// <summary>
	/// Specifies which detail is being shown in the grid at any given time.
	/// </summary>
	public enum GridDetailVisibilityMode
	{
		/// <summary>
		/// The details of a single row at a time are visible (older rows collapse when you expand new ones).
		/// </summary>
		ExpandSingle,

		/// <summary>
		/// You can expand as many row details as you like.
		/// </summary>
		ExpandMultiple,

		/// <summary>
		/// Details for the selected row are visible (when you select a new row, the older one's details collapse).
		/// </summary>
		Selection
	}

	/// <summary>
	/// Specifies the format for returning content to a string or saving it to a file.
	/// </summary>
	public enum GridFileFormat
	{
		///<summary>
		/// Comma-separated values.
		/// Cells in a row are separated using a list separator (usually a comma), and
		/// row end characters are used to separate rows.
		/// </summary>
		Csv,

		///<summary>
		/// Plain text.
		/// The TAB character is used to separate cells in the same row, and new line
		/// characters are used to separate rows.
		/// </summary>
		Text,

		///<summary>
		/// HTML format.
		/// This is similar to <see cref="GridFileFormat.Text"/> except that the text
		/// is formatted as an HTML table element. This option is commonly used when
		/// copying grid content to Microsoft Word, Excel.
		/// </summary>
		Html
	}

	/// <summary>
	/// Specifies the position of the group rows relative to the data rows.
	/// </summary>
	public enum GridGroupRowPosition
	{
		/// <summary>
		/// Group rows are shown above the contents they represent (similar to regular headers).
		/// </summary>
		AboveData,

		/// <summary>
		/// Group rows are shown below the contents they represent (similar to subtotals at
		/// the end of a group).
		/// </summary>
		BelowData,

		/// <summary>
		/// No group rows are shown.
		/// </summary>
		None
	}

	/// <summary>
	/// Specifies what headers should be visible in the grid.
	/// </summary>
	[Flags]
	public enum GridHeadersVisibility
	{ 
		/// <summary>
		/// No grid headers are visible.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Only column headers are visible.
		/// </summary>
		Column = 0x01,

		/// <summary>
		/// Only row headers are visible.
		/// </summary>
		Row = 0x02,

		/// <summary>
		/// Both column and row headers are visible.
		/// </summary>
		All = Column | Row
	}

	/// <summary>
	/// Specifies the type and sizing behavior of the grid.
	/// </summary>
	[Flags]
	public enum GridLinesVisibility
	{
		/// <summary>
		/// The grid has no lines.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// The grid row lines are visible.
		/// </summary>
		Horizontal = 0x01,

		/// <summary>
		/// The grid column lines are visible.
		/// </summary>
		Vertical = 0x02,

		/// <summary>
		/// The grid has both row and column lines.
		/// </summary>
		All = Horizontal | Vertical
	}

	/// <summary>
	/// Specifies the names text box field icons.
	/// </summary>
	enum GridMenuItemIcon
	{
		/// <summary>
		/// No icon.
		/// </summary>
		None,

		/// <summary>
		/// Select all icon.
		/// </summary>
		SelectAll,

		/// <summary>
		/// Cut icon.
		/// </summary>
		Cut,

		/// <summary>
		/// Copy icon.
		/// </summary>
		Copy,

		/// <summary>
		/// Paste icon.
		/// </summary>
		Paste,

		/// <summary>
		/// Delete icon.
		/// </summary>
		Delete,

		/// <summary>
		/// Undo icon.
		/// </summary>
		Undo,
	}

	/// <summary>
	/// Specifies the entry of a new element in the grid.
	/// </summary>
	public enum GridNewRowPosition
	{
		/// <summary>
		/// At the end of the grid.
		/// </summary>
		Bottom,

		/// <summary>
		/// At the beginning of the grid.
		/// </summary>
		Top,

		/// <summary>
		/// Row entry is disabled.
		/// </summary>
		None,
	}

	/// <summary>
	/// Specifies the editing state for a row in a grid.
	/// </summary>
	enum GridRowEditingState
	{
		/// <summary>
		/// No editing state for that row.
		/// </summary>
		Normal,

		/// <summary>
		/// The row is in edit initialization state.
		/// </summary>
		Beginning,

		/// <summary>
		/// The row is in an editing state.
		/// </summary>
		Editing,

		/// <summary>
		/// The row is being removed.
		/// </summary>
		Removing,

		/// <summary>
		/// The case when the End/Remove Delegate has already occurred.
		/// </summary>
		Finishing
	}

	/// <summary>
	/// Specifies which grid elements should be included when saving the grid content.
	/// </summary>
	[Flags]
	public enum GridSaveOptions
	{
		/// <summary>
		/// No headers are saved.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Column headers are saved.
		/// </summary>
		SaveColumnHeaders = 0x01,

		/// <summary>
		/// Row headers are saved.
		/// </summary>
		SaveRowHeaders = 0x04,

		/// <summary>
		/// Column and row headers are saved.
		/// </summary>
		SaveHeaders = SaveColumnHeaders | SaveRowHeaders,

		/// <summary>
		/// Only visible rows are saved.
		/// </summary>
		VisibleRows = 0x08,

		/// <summary>
		/// Only visible columns are saved.
		/// </summary>
		VisibleColumns = 0x10,

		/// <summary>
		/// Saves only cells visible in the view.
		/// </summary>
		VisibleOnly = VisibleColumns | VisibleRows,

		/// <summary>
		/// Save with formatted values for each data type, given format properties.
		/// <para>Note that String values are saved with formatted values if and only if The language is "en-US" and null format is applied.</para>
		/// </summary>
		Formatted = 0x20,
	}

	/// <summary>
	/// Specifies whether a grid item can be selected.
	/// </summary>
	public enum GridSelectedState
	{
		/// <summary>
		/// Not selected.
		/// </summary>
		None,

		/// <summary>
		/// Selected.
		/// </summary>
		Selected
	}

	/// <summary>
	/// Specifies what element can be selected in the grid.
	/// </summary>
	public enum GridSelectionMode
	{
		/// <summary>
		/// No selection.
		/// </summary>
		None,

		/// <summary>
		/// Single cell selection mode (excepting header).
		/// </summary>
		Cell,

		/// <summary>
		/// Multiple cell selection mode (excepting header).
		/// </summary>
		CellRange,

		/// <summary>
		/// Row selection mode.
		/// </summary>
		Row,

		/// <summary>
		/// Multiple row selection mode.
		/// </summary>
		RowRange
	}

	/// <summary>
	/// Specifies the placement of the sort icon relative to the column header content.
	/// </summary>
	public enum GridSortIconPosition
	{
		/// <summary>
		/// Left side.
		/// </summary>
		Left,

		/// <summary>
		/// In-line with the column header content, right before it.
		/// </summary>
		Inline,

		/// <summary>
		/// Right side.
		/// </summary>
		Right
	}

	/// <summary>
	/// Enumeration of aggregate methods.
	/// </summary>
	public enum GridAggregate
	{
		/// <summary>
		/// Don't calculate aggregate.
		/// </summary>
		None = 0,

		/// <summary>
		/// Calculate sum.
		/// </summary>
		Sum = 1,

		/// <summary>
		/// Calculate count (excluding nulls).
		/// </summary>
		Count = 2,

		/// <summary>
		/// Calculate average.
		/// </summary>
		Average = 3,

		/// <summary>
		/// Calculate maximum (excluding nulls).
		/// </summary>
		Maximum = 4,

		/// <summary>
		/// Calculate minimum (excluding nulls).
		/// </summary>
		Minimum = 5,

		/// <summary>
		/// Calculate range.
		/// </summary>
		Range = 6,

		/// <summary>
		/// Calculate standard deviation (Sample data).
		/// </summary>
		Std = 7,

		/// <summary>
		/// Calculate variance (Sample data).
		/// </summary>
		Var = 8,

		/// <summary>
		/// Calculate standard deviation (Population data).
		/// </summary>
		StdPop = 9,

		/// <summary>
		/// Calculatevariance (Population data).
		/// </summary>
		VarPop = 10,

		/// <summary>
		/// Calculate custom aggregate.
		/// </summary>
		Custom = 11,
	}

	/// <summary>
	/// Represents the unit type of the length.
	/// </summary>
	public enum GridUnitType
	{
		/// <summary>
		/// The width is specified in absolute units (1/96 inch).
		/// </summary>
		Absolute,

		/// <summary>
		/// The width is expressed as a weighted proportion of available space.
		/// </summary>
		Star,

		/// <summary>
		/// The width is automatically determined by the size of the content.
		/// </summary>
		Auto
	}

	/// <summary>
	/// Specifies whether the grid zooms in response to pinch gestures.
	/// </summary>
	public enum GridZoomMode
	{
		/// <summary>
		/// The grid does not zoom in response to pinch gestures.
		/// </summary>
		Disabled,

		/// <summary>
		/// The grid zooms in response to pinch gestures.
		/// </summary>
		Enabled,
	}
}
