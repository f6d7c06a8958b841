using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using System.Collections;
using System.ComponentModel;
using Windows.Storage;
using Windows.UI.Input;
using Windows.UI.Text;

namespace C1.Xaml.FlexGrid
{
	/// <summary>
	/// Represents the method that creates custom cell elements for the <see cref="BrateTra"/> cells and 
	/// custom cell editors for the cells that can be edited.
	/// </summary>
	public interface ICellFactory
	{
		/// <summary>
		/// Creates a cell element for the <see cref="BrateTra"/> in the specified cell of the <see cref="CellType"/>.
		/// </summary>
		/// <remarks>
		/// When you use your own cell elements (for example to create unbound cells with images or complex layouts), you should
		/// return a different object each time. For example: 
		/// 
		/// <pre>public FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange rng)
		/// {
		///		FrameworkElement element = new TextBlock();
		///	
		///		return element;
		///	}</pre>
		/// </remarks>
		/// <param name="grid">Grid that owns the cell element.</param>
		/// <param name="cellType">Type of cell to create.</param>
		/// <param name="rng">Cell range to create the element for.</param>
		/// <returns>The element used to show the cell.</returns>
		FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange rng);

		/// <summary>
		/// Creates a cell element for the specified <paramref name="grid"/> in the specified <paramref name="rng">cell range</paramref>
		/// of the <see cref="CellType"/>.
		/// </summary>
		/// <remarks>
		/// When you use your own cell editor, you should return a different object each time. For example:
		/// 
		/// <pre>public FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng)
		/// {
		///		FrameworkElement element = new TextBox();
		///	
		///		return element;
		///	}</pre>
		/// </remarks>
		/// <param name="grid">Grid that owns the cell editor.</param>
		/// <param name="cellType">Type of cell to create the editor for.</param>
		/// <param name="rng">Cell range to create the editor for.</param>
		/// <returns>The element used to edit the cell.</returns>
		FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng);

		/// <summary>
		/// Enables the cell factory to determine whether a cell element is currently being used
		/// and free any details associated with it.
		/// </summary>
		/// <remarks>
		/// You should always reset the cell content and break any active bindings when
		/// this method is called for a valid element. If your cell factory can't tell if the 
		/// cell is in use, then it should create a new element rather than returning 
		/// an incorrectly initialized one.
		/// 
		/// When using object data binding, the binding context will not be reset with the other
		/// properties. You must explicitly set the context to null in this method.
		/// </remarks>
		/// <param name="grid">Grid that owns the cell element.</param>
		/// <param name="cellType">Type of cell being disposed.</param>
		/// <param name="cell">Cell element being disposed.</param>
		void DisposeCell(BrateTra grid, CellType cellType, FrameworkElement cell);
	}

	/// <summary>
	/// Specifies how <see cref="BrateTra"/> elements are exposed to automation peer.
	/// </summary>
	[Flags]
	internal enum FlexGridPart
	{
		/// <summary>
		/// Column header.
		/// </summary>
		ColumnHeader = 0x0001,

		/// <summary>
		/// Row header.
		/// </summary>
		RowHeader = 0x0002,

		/// <summary>
		/// Bound cells area
		/// </summary>
		BoundCells = 0x0004,

		/// <summary>
		/// Unbound cells area
		/// </summary>
		UnboundCells = 0x0008,

		/// <summary>
		/// Column footer area
		/// </summary>
		ColumnFooter = 0x10,

		/// <summary>
		/// Top left corner area
		/// </summary>
		TopLeftCorner = 0x20,

		/// <summary>
		/// Bottom left corner area
		/// </summary>
		BottomLeftCorner = 0x40,

		/// <summary>
		/// Bottom right corner area
		/// </summary>
		BottomRightCorner = 0x80,

		/// <summary>
		/// Default parts.
		/// </summary>
		Default = ColumnHeader | RowHeader | BoundCells | UnboundCells | ColumnFooter | TopLeftCorner | BottomLeftCorner,

		/// <summary>
		/// Combination of all parts.
		/// </summary>
		All = Default | BottomRightCorner
	}

	/// <summary>
	/// Specifies what type of grid line is visible.
	/// </summary>
	[Flags]
	public enum GridLinesVisibility
	{
		/// <summary>
		/// No gridlines are shown.
		/// </summary>
		None = 0,

		/// <summary>
		/// Horizontal gridlines are shown.
		/// </summary>
		Horizontal = 0x01,

		/// <summary>
		/// Vertical gridlines are shown.
		/// </summary>
		Vertical = 0x02,

		/// <summary>
		/// Both horizontal and vertical gridlines are shown.
		/// </summary>
		All = Horizontal | Vertical
	}

	/// <summary>
	/// Specifies what headers are visible.
	/// </summary>
	[Flags]
	public enum HeadersVisibility
	{
		/// <summary>
		/// No headers are shown.
		/// </summary>
		None = 0,

		/// <summary>
		/// Column headers are visible.
		/// </summary>
		Column = 0x01,

		/// <summary>
		/// Row headers are visible.
		/// </summary>
		Row = 0x02,

		/// <summary>
		/// Both column and row headers are visible.
		/// </summary>
		All = Column | Row,
	}

	/// <summary>
	/// Specifies how the user can change cell selections with the keyboard.
	/// </summary>
	public enum SelectionMode
	{
		/// <summary>
		/// When the user moves the selection with the keyboard, the current cell changes.
		/// </summary>
		Cell,

		/// <summary>
		/// When the user moves the selection with the keyboard or the mouse, the current cell changes. 
		/// To extend the selection, the user extends or contracts the end point 
		/// of the selection using the SHIFT key in combination with another keyboard keys such as SHIFT+RIGHT.
		/// </summary>
		CellRange,

		/// <summary>
		/// Selection include all cells in a row.
		/// </summary>
		Row,

		/// <summary>
		/// Selection include all cells in multiple rows.
		/// </summary>
		RowRange,

		/// <summary>
		/// The user can select one or more rows using the mouse, keyboard, and CTRL+click in combination with
		/// the above keyboard keys.
		/// </summary>
		ListBox,

		/// <summary>
		/// Selection include all cells in a column.
		/// </summary>
		Column,

		/// <summary>
		/// Selection include all cells in multiple columns.
		/// </summary>
		ColumnRange
	}

	/// <summary>
	/// Specifies what type of cell in the <see cref="BrateTra"/> control is hit-tested.
	/// </summary>
	public enum CellType
	{
		/// <summary>
		/// None cells
		/// </summary>
		None = 0,

		/// <summary>
		/// A normal grid cell.
		/// </summary>
		Cell,

		/// <summary>
		/// A column header cell.
		/// </summary>
		ColumnHeader,

		/// <summary>
		/// A row header cell.
		/// </summary>
		RowHeader,

		/// <summary>
		/// Top left corner of the grid.
		/// </summary>
		TopLeft,

		/// <summary>
		/// Bottom right corner of the grid.
		/// </summary>
		BottomRight,

		/// <summary>
		/// A column footer cell.
		/// </summary>
		ColumnFooter,

		/// <summary>
		/// Bottom left corner of the grid.
		/// </summary>
		BottomLeft,
	}

	/// <summary>
	/// Per-row and per-column state packed into one ushort bit field, so each flag must stay a
	/// distinct single bit and the set must fit in 16 bits; 0x0100 is the ninth bit, leaving room
	/// for seven more before the underlying type would have to widen.
	/// </summary>
	[Flags]
	internal enum RowColFlags : ushort
	{
		/// <summary>
		/// A row or column is shown only while this bit is set; clearing it hides the item without
		/// removing it from the collection.
		/// </summary>
		Visible			= 0x0001,
		/// <summary>
		/// Per-item permission bit; the grid-level resizing option is a separate setting, so the
		/// two can disagree and each must be read on its own.
		/// </summary>
		AllowResizing	= 0x0002,
		/// <summary>
		/// Per-item permission bit for dragging, kept apart from the grid-level dragging option in
		/// the same way as resizing.
		/// </summary>
		AllowDragging	= 0x0004,
		/// <summary>
		/// Off by default for both rows and columns, so an item takes part in merging only after
		/// this bit is set explicitly.
		/// </summary>
		AllowMerging	= 0x0008,
		/// <summary>
		/// Present in the column default but not the row default, so new columns are sortable and
		/// new rows carry no sorting permission.
		/// </summary>
		AllowSorting	= 0x0010,
		/// <summary>
		/// Marks a row whose own children are hidden; it is a separate bit from ParentCollapsed so
		/// that collapsing one group does not lose the state of a nested group.
		/// </summary>
		Collapsed		= 0x0020,
		/// <summary>
		/// Set on rows hidden because an ancestor is collapsed, kept apart from Collapsed so that
		/// expanding the ancestor can restore each child's own state.
		/// </summary>
		ParentCollapsed = 0x0040,
		/// <summary>
		/// Selection stored per item, which lets row and column selection modes mark whole rows or
		/// columns without storing a cell range for each.
		/// </summary>
		Selected		= 0x0080,
		/// <summary>
		/// Not part of either default, so every row and column starts editable until this bit is
		/// set.
		/// </summary>
		ReadOnly		= 0x0100,

        /// <summary>
        /// Starting flags for a new row: shown, resizable and draggable, but not sortable,
        /// mergeable, collapsed, selected or read-only; the combined value is 0x0007.
        /// </summary>
        RowDefault      = Visible | AllowResizing | AllowDragging,
        /// <summary>
        /// Starting flags for a new column: the row default plus AllowSorting, giving 0x0017;
        /// changing either default changes every row or column created afterwards.
        /// </summary>
        ColumnDefault   = Visible | AllowResizing | AllowDragging | AllowSorting,
	}

	/// <summary>
	/// Specifies how a user can modify the size of a column or row in the <see cref="BrateTra"/> control.
	/// </summary>
	public enum AllowResizing
	{
		/// <summary>
		/// Disables column resizing.
		/// </summary>
		None,

		/// <summary>
		/// Allows a user to resize only columns.
		/// </summary>
		Columns,

		/// <summary>
		/// Allows a user to resize only rows.
		/// </summary>
		Rows,

		/// <summary>
		/// Allows a user to resize both columns and rows.
		/// </summary>
		Both
	}

	/// <summary>
	/// Specifies how a user can drag columns and/or rows in the <see cref="BrateTra"/> control.
	/// </summary>
	public enum AllowDragging
	{
		/// <summary>
		/// Disables dragging of columns and rows.
		/// </summary>
		None,

		/// <summary>
		/// Allows a user to drag only columns.
		/// </summary>
		Columns,

		/// <summary>
		/// Allows a user to drag only rows.
		/// </summary>
		Rows,

		/// <summary>
		/// Allows a user to drag both columns and rows.
		/// </summary>
		Both,
	}

	/// <summary>
	/// Specifies whether the <see cref="BrateTra"/> control allows the freezing of the scrollable area.
	/// </summary>
	[Flags]
	public enum AllowFreezing
	{
		/// <summary>
		/// Disables the Freezing feature.
		/// </summary>
		None,

		/// <summary>
		/// Enables Freezing only for rows.
		/// </summary>
		Rows, 

		/// <summary>
		/// Enables Freezing only for columns.
		/// </summary>
		Columns,

		/// <summary>
		/// Enables Freezing for both rows and columns.
		/// </summary>
		Both
	}

	/// <summary>
	/// Specifies whether the <see cref="BrateTra"/> control automatically merges cells with the same content.
	/// </summary>
	[Flags]
	public enum AllowMerging
	{
		/// <summary>
		/// Disables merging.
		/// </summary>
		None            = 0x00,

		/// <summary>
		/// Enables merging of normal cells in the grid.
		/// </summary>
		Cells           = 0x01,

		/// <summary>
		/// Enables merging of column headers cells in the grid.
		/// </summary>
		ColumnHeaders   = 0x02,

		/// <summary>
		/// Enables merging of row headers cells in the grid.
		/// </summary>
		RowHeaders      = 0x04,

		/// <summary>
		/// Enables merging of row and column headers cells in the grid.
		/// </summary>
		AllHeaders      = ColumnHeaders | RowHeaders,

		/// <summary>
		/// Enables merging of all cells in the grid.
		/// </summary>
		All             = Cells | AllHeaders,
	}

	/// <summary>
	/// Represents the method that creates custom merge ranges for the <see cref="BrateTra"/>
	/// </summary>
	public interface IMergeManager
	{
		/// <summary>
		/// Gets the <see cref="CellRange"/> that should be merged with the cell at the specified <paramref name="rng"/>.
		/// </summary>
		/// <param name="grid">Grid that we are returning range for.</param>
		/// <param name="cellType">Type of cell that we are returning range for.</param>
		/// <param name="rng">Cell range that we are returning range for.</param>
		/// <returns>
		/// A <see cref="CellRange"/> used for merging the cell at the specified <paramref name="rng"/> with other cells.
		/// May be null.
		/// </returns>
		CellRange GetMergedRange(BrateTra grid, CellType cellType, CellRange rng);
	}

	/// <summary>
	/// Represents a row with children rows in <see cref="BrateTra"/>
	/// </summary>
	internal interface IRowWithChildren
	{
		/// <summary>
		/// Gets a value that indicates whether this row contains children rows.
		/// </summary>
		bool HasChildren { get; }
		/// <summary>
		/// Gets or sets a value that indicates whether this row is collapsed to 
		/// hide the children rows.
		/// </summary>
		bool IsCollapsed { get; set; }
		/// <summary>
		/// Gets a value that indicates whether this row is above its child rows.
		/// </summary>
		bool IsAboveData { get; }
		/// <summary>
		/// Gets the range of child rows.
		/// </summary>
		/// <returns>The range of child rows.</returns>
		CellRange GetCellRange();
	}

	/// <summary>
	/// Specifies the aggregate function to apply on specified items.
	/// </summary>
	public enum Aggregate
	{
		/// <summary>
		/// No aggregate.
		/// </summary>
		None,
		/// <summary>
		/// Sums the values.
		/// </summary>
		Sum,
		/// <summary>
		/// Counts values (numeric values only).
		/// </summary>
		Count,
		/// <summary>
		/// Average values (numeric values only).
		/// </summary>
		Average,
		/// <summary>
		/// Maximum value.
		/// </summary>
		Maximum,
		/// <summary>
		/// Minimum value.
		/// </summary>
		Minimum,
		/// <summary>
		/// Difference between the Minimum and Maximum values.
		/// </summary>
		Range,
		/// <summary>
		/// Standard deviation of all the values.
		/// </summary>
		Std,
		/// <summary>
		/// Variance of all the values.
		/// </summary>
		Var,
		/// <summary>
		/// Standard deviation of a population of all the values
		/// </summary>
		StdPop,
		/// <summary>
		/// Variance of a population of all the values
		/// </summary>
		VarPop,
		/// <summary>
		/// Custom aggregate.
		/// </summary>
		Custom
	}

	/// <summary>
	/// Specifies the location of an item relative to the grouped items.
	/// </summary>
	public enum GroupRowPosition
	{
		/// <summary>
		/// The group row appears above grouped items.
		/// </summary>
		AboveData,
		/// <summary>
		/// The group row appears below grouped items.
		/// </summary>
		BelowData,
		/// <summary>
		/// The group row doesn't appear.
		/// </summary>
		None
	}

	/// <summary>
	/// Specifies a key action.
	/// </summary>
	public enum KeyAction
	{
		/// <summary>
		/// Use the default key action.
		/// </summary>
		Default,
		/// <summary>
		/// Move selection down one cell, wrapping if necessary.
		/// </summary>
		MoveDown,
		/// <summary>
		/// Move selection right one cell, wrapping if necessary.
		/// </summary>
		MoveAcross,
		/// <summary>
		/// Move selection right one cell, moving out of the grid if already at the last column.
		/// </summary>
		MoveAcrossOut,
		/// <summary>
		/// Do nothing.
		/// </summary>
		None
	}

	/// <summary>
	/// Specifies where new rows will be added.
	/// </summary>
	public enum NewRowPosition
	{
		/// <summary>
		/// The new row is added at the bottom of the grid.
		/// </summary>
		Bottom,
		/// <summary>
		/// The new row is added at the top of the grid.
		/// </summary>
		Top
	}

	/// <summary>
	/// Specifies whether and when row details are shown.
	/// </summary>
	public enum DataGridRowDetailsVisibilityMode
	{
		/// <summary>
		/// Do not show row details.
		/// </summary>
		Collapsed,
		/// <summary>
		/// Always show row details.
		/// </summary>
		Visible,
		/// <summary>
		/// Show row details if the associated row is selected.
		/// </summary>
		VisibleWhenSelected
	}

	/// <summary>
	/// Specifies the format of text file to save to.
	/// </summary>
	public enum FileFormat
	{
		/// <summary>
		/// Create Comma Separated Values (CSV) file.
		/// </summary>
		Csv,

		/// <summary>
		/// Create plain text file.
		/// </summary>
		Text,
		/// <summary>
		/// Create HTML file.
		/// </summary>
		Html,
	}

	/// <summary>
	/// Specifies options used when saving a grid to a file.
	/// </summary>
	[Flags]
	public enum SaveOptions
	{
		/// <summary>No special options.</summary>
		None = 0,
		/// <summary>Include column headers.</summary>
		SaveColumnHeaders = 0x01,
		/// <summary>Include column footers.</summary>
		SaveColumnFooters = 0x02,
		/// <summary>Include row headers.</summary>
		SaveRowHeaders = 0x04,
		/// <summary>Include column and row headers.</summary>
		SaveHeaders = SaveColumnHeaders | SaveColumnFooters | SaveRowHeaders,
		/// <summary>Save visible rows only.</summary>
		VisibleRows = 0x08,
		/// <summary>Save visible columns only.</summary>
		VisibleColumns = 0x10,
		/// <summary>Save visible rows and columns only.</summary>
		VisibleOnly = VisibleRows | VisibleColumns,
		/// <summary>Save formatted cell values instead of raw values.</summary>
		Formatted = 0x20,
		/// <summary>Do not save empty rows.</summary>
		ExcludeEmptyRows = 0x40,
		/// <summary>Do not save empty columns.</summary>
		ExcludeEmptyColumns = 0x80,
	}

	/// <summary>
	/// Specifies whether and how the pages should be scaled to fit the paper size.
	/// </summary>
	public enum ScaleMode
	{
		/// <summary>
		/// No scaling, the grid size is determined by the number of rows and columns on it.
		/// </summary>
		ActualSize,
		/// <summary>
		/// The grid is scaled so all columns fit on one page.
		/// Rows that don't fit on the page are placed on subsequent pages.
		/// </summary>
		PageWidth,
		/// <summary>
		/// The grid is scaled to fit on a single page.
		/// </summary>
		SinglePage,
		/// <summary>
		/// The grid includes only the selected cells, as opposed to all existing grid cells.
		/// </summary>
		Selection,
		/// <summary>
		/// Prints the range at its actual size, split into as many pages across and down as it needs (the mode the
		/// printing code splits both ways by, written from its callers).
		/// </summary>
		RangePerPage
	}

	/// <summary>
	/// Specifies what to do with selection when navigating or editing.
	/// </summary>
	internal enum SelMove
	{
		/// <summary>
		/// Do not change the current selection.
		/// </summary>
		None,
		/// <summary>
		/// Move to the next cell.
		/// </summary>
		Next,
		/// <summary>
		/// Move to the previous cell.
		/// </summary>
		Previous,
		/// <summary>
		/// Move to the next page(row).
		/// </summary>
		NextPage,
		/// <summary>
		/// Move to the previous page(row).
		/// </summary>
		PreviousPage,
		/// <summary>
		/// Move to the beginning of grid(to the first cell of first row).
		/// </summary>
		Home,
		/// <summary>
		/// Move to the end of grid(to the last cell of last row).
		/// </summary>
		End,
		/// <summary>
		/// Move within grid view (within page) to the next cell.
		/// </summary>
		NextCell,
		/// <summary>
		/// Move within grid view (within page) to the previous cell.
		/// </summary>
		PreviousCell
	}

	/// <summary>
	/// Specifies the selected state for a cell.
	/// </summary>
	public enum SelectedState
	{
		/// <summary>
		/// Not a selected cell.
		/// </summary>
		None,
		/// <summary>
		/// A selected cell within a selected region.
		/// </summary>
		Selected,
		/// <summary>
		/// The (single) selected cell.
		/// </summary>
		Cursor
	}

	/// <summary>
	/// Specifies how to copy the content to clipboard.
	/// </summary>
	public enum ClipboardCopyMode
	{
		/// <summary>
		/// No special options.
		/// </summary>
		None,
		/// <summary>
		/// The column headers aren't copied to the clipboard.
		/// </summary>
		ExcludeHeader,
		/// <summary>
		/// Include all headers.
		/// </summary>
		IncludeAllHeaders,
		/// <summary>
		/// Include column headers.
		/// </summary>
		IncludeColumnHeaders,
		/// <summary>
		/// Include row headers.
		/// </summary>
		IncludeRowHeaders
    }

    /// <summary>
    /// Represents the interface of a custom cell renderer.
    /// </summary>
    public interface ICustomCellRender
    {
        /// <summary>
        /// Gets the value that indicates whether to measure the custom cell render by Layout of grid.
        /// </summary>
        /// <returns>True to measure by Layout; False to measure by call Measure method directly.</returns>
        bool RequireMeasureByLayout();
    }

    /// <summary>
    /// Implements an object that can convert a cell value to and from editing form and get the available cell values.
    /// </summary>
    public interface IEditValueConverter : IValueConverter
    {
        /// <summary>
        /// Gets the available values to edit.
        /// </summary>
        ICollection Values { get; }

        /// <summary>
        /// Gets a value indicating whether to convert the value and show the ComboBox only using the <see cref="Values"/>.
        /// </summary>
        bool Exclusive { get; }
    }
}
