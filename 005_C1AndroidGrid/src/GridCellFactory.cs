using System;
using C1.Android.Core;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using AView = Android.Views.View;

namespace C1.Android.Grid
{
    /// <summary>
    /// Provides a custom implementation of the base <see cref="GridCellFactoryBase"/> class for the <see cref="FlexGrid"/> widget.
    /// You can use this factory to create your own factory optimized for the type of content you are using.
    /// When you need a custom factory, use the <see cref="FlexGrid.CellFactory"/> property to assign a new factory for the grid instance.
    /// </summary>
    /// <remarks>
    /// The purpose of the cell factory is to allow you to optimize the grid performance.
    /// When you assign a factory to your grid, you are responsible for defining how each cell is prepared, displayed, edited and rendered.
    /// <para>
    /// The <see cref="GridCellFactory"/> class makes the process of defining a factory easier,
    /// by taking into account common layout properties (like cell alignment, foreground color, background color, tool tips, etc.)
    /// that are already defined in the grid, column, or row, and applying them to the cells in the underlying list.
    /// </para>
    /// <para>
    /// You can also inherit your own custom factory from this class and override any 
    /// of the base methods, preserving the basic cell formatting features in the base 
    /// class and implementing optimized custom logic for your own scenarios.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following topic(s) show how to use the <see cref="FlexGrid.CellFactory"/> property:
    /// <list type="bullet">
    /// <item>
    /// <term><xamarinHelp2Id>2caff88c-8ebc-479b-8414-a08859dd89a3#alternatingRows</xamarinHelp2Id></term>
    /// <description><xamarinHelp2Content>How to alternate the background color for the grid rows.</xamarinHelp2Content></description>
    /// </item>
    /// </list>
    /// </example>
	public class GridCellFactory : GridCellFactoryBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellFactory"/> class.
        /// </summary>
		public GridCellFactory()
		{
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellFactory"/> class.
        /// </summary>
        /// <param name="innerFactory">An optional parameter. Specifies an existing instance of the <see cref="GridCellFactory"/> class.
        /// </param>
        public GridCellFactory(GridCellFactory innerFactory) : base(innerFactory)
        {
        }

        /// <summary>
        /// Gets a reference to the owner <see cref="FlexGrid"/>.
        /// </summary>
        public FlexGrid Grid
        {
            // The base grid is cast with "as", so a factory attached to a grid that is not a
            // FlexGrid sees null here and every member that reads Grid below throws.
            get { return base.Grid as FlexGrid; }
        }

        #region GridCellFactoryBase implementation

        /// <summary>
        /// Returns the number of columns in the Grid's cells panel.
        /// </summary>
        public override int CellsColumnsCount
        {
            get
            {
                // Counts come straight from the grid collections, so they change as soon as
                // columns are added or removed, before any change notification is processed.
                return Grid.Columns.Count;
            }
        }

        /// <summary>
        /// Returns the number of rows in the Grid's cells panel.
        /// </summary>
        public override int CellsRowsCount
        {
            get
            {
                return Grid.Rows.Count;
            }
        }

        /// <summary>
        /// Returns the number of columns in the Grid's row headers panel.
        /// </summary>
        public override int RowHeaderColumnsCount
        {
            get
            {
                return Grid.RowHeaderColumns.Count;
            }
        }

        /// <summary>
        /// Returns the number of rows in the Grid's column headers panel.
        /// </summary>
        public override int ColumnHeaderRowsCount
        {
            get
            {
                return Grid.ColumnHeaderRows.Count;
            }
        }

        #region Measurement

        /// <summary>
        /// Measure default column.
        /// </summary>
        public override ColumnInfo GetDefaultColumn()
        {
            // Every default column gets the fixed default width but the grid's current min and max
            // bounds, so changing those bounds only affects columns measured afterwards.
            return new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH),
                Grid.ActualMinColumnWidth, Grid.ActualMaxColumnWidth, true);
        }

        /// <summary>
        /// Measure default row.
        /// </summary>
        public override RowInfo GetDefaultRow()
        {
            // The fixed constant is the fallback; an absolute grid default row height replaces it,
            // while star or auto heights are ignored here.
            double defaultHeight = GridRow.DEFAULT_ROW_HEIGHT;
            if (Grid.ActualDefaultRowHeight.IsAbsolute)
            {
                defaultHeight = Grid.ActualDefaultRowHeight.Value;
            }
            // A NaN height cannot be laid out, so it is replaced by the default height converted
            // from dips to pixels for this device's density.
            if (double.IsNaN(defaultHeight))
            {
                // Translate NaN to a fixed measurement
                defaultHeight = Grid.Context.ConvertDipsToPixels((float)GridRow.DEFAULT_ROW_HEIGHT);
            }
            // Default rows have no minimum or maximum bound, unlike default columns, which take
            // the grid's bounds.
            return new RowInfo(new GridLength(defaultHeight),
                0, double.PositiveInfinity, true);
        }

        /// <summary>
        /// Returns an object containing the information required for measuring the current row/column.
        /// </summary>
        /// <param name="isHeader">Indicates whether this column belongs to row headers.</param>
        /// <param name="column">The zero-based index of the current column.</param>
        /// <returns>
        /// <see cref="ColumnInfo"/> object containing the information required for measuring the current column.
        /// </returns>
        protected internal override ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            // The header flag selects the row header collection instead of the body columns, so
            // the index must be valid for the collection it selects.
            var gridColumn = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            // A header column counts as visible only while the grid shows row headers, whatever
            // its own IsVisible value; body columns depend on IsVisible alone.
            var isVisible = (!isHeader || Grid.ShowRowHeaders) && gridColumn.IsVisible;

            return new ColumnInfo(gridColumn.ActualDefaultWidth, gridColumn.ActualMinWidth, gridColumn.ActualMaxWidth, isVisible);
        }

        /// <summary>
        /// Returns an object containing the information required for measuring the current row/column.
        /// </summary>
        /// <param name="isHeader">Indicates whether this row belongs to column headers.</param>
        /// <param name="row">The zero-based index of the current row.</param>
        /// <returns>
        /// <see cref="RowInfo"/> object containing the information required for measuring the current row.
        /// </returns>
        protected internal override RowInfo GetRowInfo(bool isHeader, int row)
        {
            var gridRow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            // Rows use ActualIsVisible rather than IsVisible, and header rows also depend on
            // ShowColumnHeaders.
            var isVisible = (!isHeader || Grid.ShowColumnHeaders) && gridRow.ActualIsVisible;

            return new RowInfo(gridRow.ActualDefaultHeight, gridRow.ActualMinHeight, gridRow.ActualMaxHeight, isVisible);
        }

        /// <summary>
        /// Returns an object indicating if the current column can be resized.
        /// </summary>
        /// <param name="isHeader">Indicates whether this column belongs to row headers.</param>
        /// <param name="column">The zero-based index of the current column.</param>
        /// <returns>
        /// <see langword="True"/> if the current column can be resized, <see langword="False"/> otherwise.
        /// </returns>
        protected internal override bool CanSetColumnWidth(bool isHeader, int column)
        {
            var gridColumn = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            return gridColumn.ActualAllowResizing;
        }

        /// <summary>
        /// Sets the width of the current column.
        /// </summary>
        /// <param name="isHeader">Indicates whether this column belongs to row headers.</param>
        /// <param name="column">The zero-based index of the current column.</param>
        /// <param name="width">The new column width.</param>
        protected internal override void SetColumnWidth(bool isHeader, int column, double width)
        {
            var gridColumn = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            // NaN means "no fixed size" and resets the column to auto width instead of storing NaN
            // as a length.
            gridColumn.Width = double.IsNaN(width) ? GridLength.Auto : new GridLength(width);
        }

        /// <summary>
        /// Returns an object indicating if the current row can be resized.
        /// </summary>
        /// <param name="isHeader">Indicates whether this row belongs to column headers.</param>
        /// <param name="row">The zero-based index of the current row.</param>
        /// <returns>
        /// <see langword="True"/> if the current row can be resized, <see langword="False"/> otherwise.
        /// </returns>
        protected internal override bool CanSetRowHeight(bool isHeader, int row)
        {
            var gridRow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            return gridRow.ActualAllowResizing;
        }

        /// <summary>
        /// Sets the height of the current row.
        /// </summary>
        /// <param name="isHeader">Indicates whether this row belongs to column headers.</param>
        /// <param name="row">The zero-based index of the current row.</param>
        /// <param name="height">The new row height.</param>
        protected internal override void SetRowHeight(bool isHeader, int row, double height)
        {
            var gridRow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            // As with columns, a NaN height switches the row back to auto height.
            gridRow.Height = double.IsNaN(height) ? GridLength.Auto : new GridLength(height);
        }

        /// <summary>
        /// Indicates whether to save the desired cell size after measuring a cell.
        /// </summary>
        /// <param name="cellType">Type of cell being measured.</param>
        /// <param name="range">The range originally requested (before it was adjusted to
        /// contain the range at the top-left corner of the spanned cells if applicable).</param>
        /// <returns>
        /// True if the desired cell size should be saved after measuring the specified cell.
        /// </returns>
        protected internal override bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
        {
            // grid settings
            if (cellType == GridCellType.Cell)
            {
                // Both checks test the flag bits, so a combined auto-size mode can save sizes for
                // cells and headers together.
                return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Cells) == GridAutoSizeMode.Cells;
            }

            // Every cell type other than a body cell is treated as a header here.
            return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Headers) == GridAutoSizeMode.Headers;
        }

        /// <summary>
        /// Indicates whether to invalidate the height of the row at the specified index when a cell changes.
        /// </summary>
        /// <param name="row">The zero-based index of the row.</param>
        /// <returns>True if the row height should be invalidated when the cells in the row change.</returns>
        protected internal override bool IsRowAutoHeight(int row)
        {
            // Only rows whose height is exactly Auto are remeasured after an edit; fixed or star
            // heights keep their size.
            return Grid.Rows[row].Height.IsSame(GridLength.Auto);
        }
        #endregion

		#region Rendering

		/// <summary>
		/// Prepares the cell with the requested cell content.
		/// </summary>
		/// <param name="cellType">Indicates whether this operation effects a cell or a row/column header.</param>
		/// <param name="range">The range of cells to prepare.</param>
		/// <param name="cell">The cell being prepared.</param>
		public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
		{
			// The base formatting runs first so the row's own preparation can override it.
			base.PrepareCell(cellType, range, cell);
			// The row and column are resolved for the given cell type, so header ranges are looked
			// up in the header collections.
			GridRow row = Grid.GetRow(cellType, range.Row);
			GridColumn col = Grid.GetColumn(cellType, range.Column);
			row.PrepareCell(cellType, col, cell);
		}

		/// <summary>
		/// Gets the type of the widget that can be used to display the content 
		/// of a given cell.
		/// </summary>
		/// <param name="cellType">Indicates whether this operation applies to a cell or a row/column header.</param>
		/// <param name="range">The range to create content for.</param>
		/// <returns>
		/// If you return null, the cell range is not rendered.<br />
		/// <para>If the cell is a merged range, the assigned type is applied to the entire range. If the range contents change, for example when you use wildcards in merge strings, the type of content may change as well.</para>
		/// <para>If two ranges return the same value, the same content object may be used for both. This may be useful when all of your cells contain simple text.</para>
		/// </returns>
		public override object GetCellContentType(GridCellType cellType, GridCellRange range)
		{
			// When an inner factory is set, it fully replaces the row-based logic for content
			// type, creation, binding and unbinding, so these methods must be overridden together
			// to stay consistent.
			if (InnerFactory != null)
				return InnerFactory.GetCellContentType(cellType, range);

			GridRow row = Grid.GetRow(cellType, range.Row);
			GridColumn col = Grid.GetColumn(cellType, range.Column);
			return row.GetCellContentType(cellType, col);
		}

		/// <summary>
		/// Creates a new instance of a Control for the specified <paramref name="cellType"/> and <paramref name="range"/> cell.
		/// This method is called internally by the library to create the element instances.
		/// </summary>
		/// <param name="cellType">Indicates whether this operation applies to a cell or a row/column header.</param>
		/// <param name="range">The range to place this element in.</param>
		/// <param name="cellContentType">The value returned from the <see cref="GetCellContentType"/> for the specified parameter values.</param>
		/// <returns>
		/// A new instance of a <see cref="Control"/> class that can be used to render the current cell.
		/// </returns>
		public override AView CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
		{
			if (InnerFactory != null)
				return InnerFactory.CreateCellContent(cellType, range, cellContentType);

			GridRow row = Grid.GetRow(cellType, range.Row);
			GridColumn col = Grid.GetColumn(cellType, range.Column);
			return row.CreateCellContent(cellType, col, cellContentType);
		}

		/// <summary>
		/// Prepares a cell for use by binding it to the bound item and any cell-specific state.
		/// </summary>
		/// <param name="cellType">Indicates whether this operation applies to a cell or a row/column header.</param>
		/// <param name="range">The from cell range to bind.</param>
		/// <param name="cellContent">The new cell content to use.</param>
		public override void BindCellContent(GridCellType cellType, GridCellRange range, AView cellContent)
		{
			// Binding is delegated to the same inner factory that created the content, so one
			// factory always binds the views it made.
			if (InnerFactory != null)
			{
				InnerFactory.BindCellContent(cellType, range, cellContent);
				return;
			}

			GridRow row = Grid.GetRow(cellType, range.Row);
			GridColumn col = Grid.GetColumn(cellType, range.Column);
			row.BindCellContent(cellContent, cellType, col);
		}

		/// <summary>
		/// Un-binds a cell by removing any associated element and state.
		/// </summary>
		/// <param name="cellType">Indicates whether this operation applies to a cell or a row/column header.</param>
		/// <param name="range">The from cell range to unbind.</param>
		/// <param name="cellContent">The cell content to unbind.</param>
		public override void UnbindCellContent(GridCellType cellType, GridCellRange range, AView cellContent)
		{
			// Unbinding goes to the same factory that bound the content.
			if (InnerFactory != null)
			{
				InnerFactory.UnbindCellContent(cellType, range, cellContent);
				return;
			}

			GridRow row = Grid.GetRow(cellType, range.Row);
			GridColumn col = Grid.GetColumn(cellType, range.Column);
			row.UnbindCellContent(cellContent, cellType, col);
		}

		/// <summary>
		/// Gets the text associated with the specified cell.
		/// This is used when copying or cloning data.
		/// </summary>
		/// <param name="cellType">Indicates whether this operation applies to a cell or a row/column header.</param>
		/// <param name="range">Indicates the desired cell range.</param>
		/// <returns>
		/// The text as shown in the cell.
		/// To override the string representation associated with a given Type, you can
		/// inherit from the GridRow, GridColumn, or FlexGrid classes and
		/// add an event handler for the <see cref="GridControl.GetCellText"/> event
		/// to provide the desired string for the given type.
		/// </returns>
		public override string GetCellText(GridCellType cellType, GridCellRange range)
		{
			// Text and value access always go to the grid, even when an inner factory is set.
			return Grid.GetCellText(cellType, range);
		}

		/// <summary>
		/// Sets the value of the edited cell to the specified value in the underlying object.
		/// </summary>
		/// <param name="cellType">Indicates whether this operation applies to a cell or a row/column header.</param>
		/// <param name="range">The edited cell range.</param>
		/// <param name="value">A <see cref="String"/> with the cell value.</param>
		public override void SetCellValue(GridCellType cellType, GridCellRange range, object value)
		{
			Grid.SetCellValue(cellType, range, value);
		}

		#endregion

		#region User Input

		/// <summary>
		/// Indicates whether the cell can be edited.
		/// </summary>
		/// <param name="range">Edited cell indexes.</param>
		/// <returns>
		/// True if the editing process should proceed, False if the value cannot be
		/// edited.
		/// </returns>
		public override bool AllowEditing(GridCellRange range)
		{
			// The inner factory decides editability on its own, so a read-only grid does not block
			// editing through it.
			if (InnerFactory != null)
				return InnerFactory.AllowEditing(range);

			if (Grid.IsReadOnly)
				return false;

			//All rows, headers, groups, etc are derived from a GridRow
			GridRow row = Grid.Rows[range.Row];
			// Editing addresses body rows and columns only; the range must use body indexes, not
			// header indexes.
			GridColumn col = Grid.Columns[range.Column];

			//Check grid settings 
			return row.AllowEditing(col); //GridRow checks GridColumn
		}

		/// <summary>
		/// Creates a control to be used as a cell editor for a specified cell range.
		/// </summary>
		/// <param name="range">The cell range to edit.</param>
		/// <returns>
		/// The content to be used by cell editor for a given cell (such as a <see cref="TextBox"/>).
		/// </returns>
		public override AView CreateCellEditor(GridCellRange range)
		{
			// Returning null here makes StartEditing return false without showing an editor.
			if (InnerFactory != null)
				return InnerFactory.CreateCellEditor(range);

			//All rows, headers, groups, etc are derived from a GridRow
			GridRow row = Grid.Rows[range.Row];
			GridColumn col = Grid.Columns[range.Column];

			//Check grid settings 
			return row.CreateCellEditor(col); //GridRow checks GridColumn
		}

		/// <summary>
		/// Called when the cell editor created by <see cref="CreateCellEditor"/> has been disposed.
		/// This is a good place to implement factory-level editing logic.
		/// </summary>
		/// <param name="range">The edited cell range.</param>
		/// <param name="editor">The editor used for editing the cell whose range is specified in the <paramref name="range"/> parameter.</param>
		/// <param name="editCancelled">Indicates whether to cancel the edit and not commit the value.</param>
		public override void OnEditEnded(GridCellRange range, AView editor, bool editCancelled)
		{
			// The inner factory gets the end notification in place of the row, so the row never
			// sees edits opened by that inner factory.
			if (InnerFactory != null)
			{
				InnerFactory.OnEditEnded(range, editor, editCancelled);
				return;
			}

			//All rows, headers, groups, etc are derived from a GridRow
			GridRow row = Grid.Rows[range.Row];
			GridColumn col = Grid.Columns[range.Column];
			//Check grid settings 
			row.OnEditEnded(range, col, editor, editCancelled); //GridRow checks GridColumn
		}

		#endregion

        #region Dragging/Dropping

        /// <summary>
        /// Determines whether a given column can be dragged.
        /// </summary>
        /// <param name="isHeader">Indicates that the column is a row header.</param>
        /// <param name="column">The index of the column.</param>
        /// <returns>True if column can be dragged, False otherwise.</returns>
        protected internal override bool CanDragColumn(bool isHeader, int column)
        {
            // Drag and drop is always decided by the grid, even when an inner factory is set.
            return Grid.CanDragColumn(isHeader, column);
        }

        /// <summary>
        /// Determines whether column can be dropped to a new location.
        /// </summary>
        /// <param name="isHeader">Indicates which column(s) are being dragged.</param>
        /// <param name="from">Dragging index.</param>
        /// <param name="to">Dropping index.</param>
        /// <returns>True if column can be dropped, False otherwise.</returns>
        protected internal override bool CanDropColumn(bool isHeader, int from, int to)
        {
            return Grid.CanDropColumn(isHeader, from, to);
        }

        /// <summary>
        /// Determines whether a given row can be dragged.
        /// </summary>
        /// <param name="isHeader">Indicates that the row is a column header.</param>
        /// <param name="row">The index of the row.</param>
        /// <returns>True if row can be dragged, False otherwise.</returns>
        protected internal override bool CanDragRow(bool isHeader, int row)
        {
            return Grid.CanDragRow(isHeader, row);
        }

        /// <summary>
        /// Determines whether row can be dropped to a new location.
        /// </summary>
        /// <param name="isHeader">Indicates which rows are being dragged.</param>
        /// <param name="from">Dragging index.</param>
        /// <param name="to">Dropping index.</param>
        /// <returns>True if row can be dropped, False otherwise.</returns>
        protected internal override bool CanDropRow(bool isHeader, int from, int to)
        {
            return Grid.CanDropRow(isHeader, from, to);
        }

        /// <summary>
        /// Drops the specified column from one index to another.
        /// </summary>
        /// <param name="isHeader">Indicates which column(s) are being dropped.</param>
        /// <param name="from">The index the column is being dragged from.</param>
        /// <param name="to">The index the column is being dropped on.</param>
        /// <returns></returns>
        protected internal override Task DropColumnAsync(bool isHeader, int from, int to)
        {
            return Grid.DropColumnAsync(isHeader, from, to);
        }

        /// <summary>
        /// Drops the specified row from one index to another.
        /// </summary>
        /// <param name="isHeader">Indicates which row(s) are being dropped.</param>
        /// <param name="from">The index the row is being dragged from.</param>
        /// <param name="to">The index the row is being dropped on.</param>
        /// <returns></returns>
        protected internal override Task DropRowAsync(bool isHeader, int from, int to)
        {
            return Grid.DropRowAsync(isHeader, from, to);
        }

        #endregion
        #endregion
	}
}
