using System.Threading.Tasks;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Implements <see cref="GridCellFactoryBase"/> to be used with the <see cref="FlexGrid"/> control.
    /// </summary>
    /// <remarks>
    /// The GridCellFactory class delegates all the cell provider members calls to the current Grid.
    /// For instance, GetCellText calls the GetCellText method of the current Grid instance (which in turns may delegate to the
    /// different FlexGrid objects and so on).
    /// </remarks>
    public class GridCellFactory : GridCellFactoryBase
    {
        /// <summary>
        /// Initializes a new <see cref="GridCellFactory"/>
        /// </summary>
        public GridCellFactory()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new <see cref="GridCellFactory"/>
        /// </summary>
        /// <param name="innerFactory">A different <see cref="GridCellFactoryBase"/> to use as the inner cell factory.</param>
        public GridCellFactory(GridCellFactory innerFactory)
            : base(innerFactory)
        {
        }

        /// <summary>
        /// The Grid associated with this factory.
        /// </summary>
        public FlexGrid Grid
        {
            // The cast yields null when the base grid is not a FlexGrid, and every member below
            // then throws on first use.
            get { return base.Grid as FlexGrid; }
        }

        /// <summary>
        /// Number of columns of inner cells.
        /// </summary>
        /// <remarks>See <see cref="GridLayout.GetCellCount"/></remarks>
        public override int CellsColumnsCount
        {
            // Counts come straight from the grid's collections, so any hidden columns are still
            // counted here; visibility is reported per column by GetColumnInfo.
            get { return Grid.Columns.Count; }
        }

        /// <summary>
        /// Number of rows of inner cells.
        /// </summary>
        /// <remarks>See <see cref="GridLayout.GetCellCount"/></remarks>
        public override int CellsRowsCount
        {
            get { return Grid.Rows.Count; }
        }

        /// <summary>
        /// Number of columns in row headers area.
        /// </summary>
        /// <remarks>See <see cref="GridLayout.GetCellCount"/></remarks>
        public override int RowHeaderColumnsCount
        {
            get { return Grid.RowHeaderColumns.Count; }
        }

        /// <summary>
        /// Number of rows in column headers area.
        /// </summary>
        /// <remarks>See <see cref="GridLayout.GetCellCount"/></remarks>
        public override int ColumnHeaderRowsCount
        {
            get { return Grid.ColumnHeaderRows.Count; }
        }

        /// <summary>
        /// Retrieves information about the default column width, including min and max widths and current visibility status.
        /// </summary>
        /// <returns></returns>
        public override ColumnInfo GetDefaultColumn()
        {
            // The default width is the fixed column constant rather than a grid setting, while min
            // and max follow the grid's actual limits.
            return new ColumnInfo(
                new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH),
                Grid.ActualMinColumnWidth,
                Grid.ActualMaxColumnWidth,
                true);
        }

        /// <summary>
        /// Retrieves information about the default column height, including min and max heights and current visibility status.
        /// </summary>
        /// <returns></returns>
        public override RowInfo GetDefaultRow()
        {
            // A fallback of 47 is used whenever the grid's default row height is not absolute, for
            // instance Auto or star, because a default row needs a concrete size.
            double height = 47;
            if (Grid.ActualDefaultRowHeight.IsAbsolute)
                height = Grid.ActualDefaultRowHeight.Value;
            return new RowInfo(
                new GridLength(height),
                Grid.ActualMinRowHeight,
                Grid.ActualMaxRowHeight,
                true);
        }

        /// <summary>
        /// Retrieves information about the given column, including the desired width, min and max widths and current visibility status.
        /// Usually called by the FlexGridLayout object to build the grid.
        /// </summary>
        /// <param name="isHeader">True is the requested column is in the headers area (this is, from a row header cell type).</param>
        /// <param name="column">The zero-based index of the column to query.</param>
        /// <returns>A ColumnInfo structure with information about the requested column</returns>
        protected internal override ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            // With isHeader the index is into the row-header columns, otherwise into the data
            // columns; an out-of-range index throws from the collection.
            var col = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            // A header column is visible only when row headers are shown and the column itself is
            // visible; a data column depends on its own flag alone.
            bool visible = (!isHeader || Grid.ShowRowHeaders) && col.IsVisible;
            return new ColumnInfo(col.ActualDefaultWidth, col.ActualMinWidth, col.ActualMaxWidth, visible);
        }

        /// <summary>
        /// Retrieves information about the given column, including the suggested height, min and max heights and current visibility status.
        /// Usually called by the FlexGridLayout object to build the grid.
        /// </summary>
        /// <param name="isHeader">True is the requested columns is in the headers area (this is, a column header cell).</param>
        /// <param name="row">The zero-based index of the row to query.</param>
        /// <returns>A ColumnInfo structure with information about the requested row</returns>
        protected internal override RowInfo GetRowInfo(bool isHeader, int row)
        {
            // With isHeader the index is into the column-header rows, otherwise into the data
            // rows.
            var irow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            // This mirrors GetColumnInfo, except that rows use ActualIsVisible, so the row's
            // effective visibility is reported rather than its raw setting.
            bool visible = (!isHeader || Grid.ShowColumnHeaders) && irow.ActualIsVisible;
            return new RowInfo(irow.ActualDefaultHeight, irow.ActualMinHeight, irow.ActualMaxHeight, visible);
        }

        /// <summary>
        /// Determines if the given width can be set by the CellFactory.
        /// </summary>
        /// <param name="isHeader">True is the requested column is in the headers area (this is, from a row header cell type).</param>
        /// <param name="column">The zero-based index of the column to query.</param>
        /// <returns>True if the column allows resizing.</returns>
        protected internal override bool CanSetColumnWidth(bool isHeader, int column)
        {
            // Resizing permission comes from the column's effective setting, which may be
            // inherited rather than set on the column itself.
            var col = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            return col.ActualAllowResizing;
        }

        /// <summary>
        /// Sets the given width to the given column.
        /// </summary>
        /// <param name="isHeader">True is the requested column is in the headers area (this is, from a row header cell type).</param>
        /// <param name="column">The zero-based index of the column to be updated.</param>
        /// <param name="width">The new width</param>
        protected internal override void SetColumnWidth(bool isHeader, int column, double width)
        {
            var col = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            // NaN is the signal to reset the column to Auto width; any other value becomes a fixed
            // absolute width.
            col.Width = double.IsNaN(width) ? GridLength.Auto : new GridLength(width);
        }

        /// <summary>
        /// Determines if the given row can be resized by the CellFactory.
        /// </summary>
        /// <param name="isHeader">True is the requested row is in the headers area (this is, a column header cell).</param>
        /// <param name="row">The zero-based index of the row to query.</param>
        /// <returns>True if the row allows resizing.</returns>
        protected internal override bool CanSetRowHeight(bool isHeader, int row)
        {
            // Resizing permission comes from the row's effective setting, which may be inherited
            // rather than set on the row itself.
            var irow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            return irow.ActualAllowResizing;
        }

        /// <summary>
        /// Sets the given height to the given row.
        /// </summary>
        /// <param name="isHeader">True is the requested row is in the headers area (this is, a column header cell).</param>
        /// <param name="row">The zero-based index of the column to be updated.</param>
        /// <param name="height">The new height</param>
        protected internal override void SetRowHeight(bool isHeader, int row, double height)
        {
            var irow = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            // NaN is the signal to reset the row to Auto height; any other value becomes a fixed
            // absolute height.
            irow.Height = double.IsNaN(height) ? GridLength.Auto : new GridLength(height);
        }

        /// <summary>
        /// Determines if the Grid needs to save measured cell sizes to optimize further handling of columns and rows sizes.
        /// </summary>
        /// <param name="cellType"></param>
        /// <param name="range"></param>
        /// <returns>True if the grid's auto size mode includes the area of the given cell type.</returns>
        protected internal override bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
        {
            // Cell and header areas are tested against separate flags of the auto-size mode; every
            // cell type other than Cell counts as a header. For example, a mode with only Cells
            // set returns true for data cells and false for every header cell.
            if (cellType == GridCellType.Cell)
                return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Cells) == GridAutoSizeMode.Cells;
            else
                return (Grid.ActualAutoSizeMode & GridAutoSizeMode.Headers) == GridAutoSizeMode.Headers;
        }

        /// <summary>
        /// Determines if a given row is automatically sized.
        /// Used by the GirdLayout to possible optimize measurements.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected internal override bool IsRowAutoHeight(int row)
        {
            // Only data rows are checked, and the row index must be valid for Grid.Rows.
            GridRow irow = Grid.Rows[row];
            // GridLengthEx.IsSame compares the row height with Auto, so only rows explicitly set
            // to Auto count as auto-height.
            return GridLengthEx.IsSame(irow.Height, GridLength.Auto);
        }

        /// <summary>
        /// Prepare a cell before being returned to the grid.
        /// </summary>
        /// <param name="cellType">The cell type of the cell that is being prepared.</param>
        /// <param name="range">The cell range of the cell that is being prepared.</param>
        /// <param name="cell">The cell object being prepared.</param>
        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            // The base preparation runs first so the row-specific preparation can override what it
            // applies.
            base.PrepareCell(cellType, range, cell);

            // GetRow and GetColumn resolve the index within the area that the cell type selects,
            // header or data.
            GridRow row = Grid.GetRow(cellType, range.Row);
            GridColumn col = Grid.GetColumn(cellType, range.Column);
            row.PrepareCell(cellType, col, cell);
        }

        /// <summary>
        /// Indicates the type of content that would be placed in the given cell.
        /// </summary>
        /// <param name="cellType">The cell type of the cell to be queried.</param>
        /// <param name="range">The cell range to be queried.</param>
        /// <returns>The type if known, of null.</returns>
        /// <remarks>
        /// This information may be used by a GridLayout object to optimize cell instances assignment.
        /// </remarks>
        public override object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            // An inner factory, when present, takes over the whole content pipeline.
            // GetCellContentType, CreateCellContent, BindCellContent, UnbindCellContent and the
            // editing members all forward to it, so they must stay consistent with each other.
            if (InnerFactory != null)
                return InnerFactory.GetCellContentType(cellType, range);
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            // The returned type serves as a recycling key, so it must match what CreateCellContent
            // builds for the same row and column.
            return row.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Creates a new content for the given cell.
        /// </summary>
        /// <param name="cellType">The cell type of the cell to be queried.</param>
        /// <param name="range">The range that the requested content will be used for.</param>
        /// <param name="cellContentType">A type of cell that may be a hint of what to build</param>
        /// <returns>The created <see cref="View"/> instance to be used inside the cell.</returns>
        /// <remarks>For cell content recycling, a new content should be created when the cellContentType
        /// parameter is null. When the parameter is not null, a new object may be created or a previous
        /// one may be re-used if it's type matches the cellContentType.
        /// </remarks>
        public override View CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            if (InnerFactory != null)
                return InnerFactory.CreateCellContent(cellType, range, cellContentType);
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            // The row decides the content for the column, so a row can override what its columns
            // would normally create.
            return row.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Updates the cell content with data values from a given cell range.
        /// </summary>
        /// <param name="cellType">The cell type of the cell to be bounded.</param>
        /// <param name="range">The cell range to be bounded.</param>
        /// <param name="cellContent">The item to update with data from the FlexGrid's ItemsSource</param>
        public override void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            if (InnerFactory != null)
            {
                // The early return keeps the row-level binding from running on top of the inner
                // factory's binding.
                InnerFactory.BindCellContent(cellType, range, cellContent);
                return;
            }

            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            row.BindCellContent(cellContent, cellType, col);
        }

        /// <summary>
        /// Clears the cell data before being re-bounded to a new content or re-folded and added to the pool.
        /// </summary>
        /// <param name="cellType">The cell type of the cell to be bounded.</param>
        /// <param name="range">The range that the cell represents.</param>
        /// <param name="cellContent">The item to update with data from the FlexGrid's ItemsSource</param>
        public override void UnbindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            if (InnerFactory != null)
            {
                // Unbinding goes to the same place as binding did, so content is always released
                // by whoever bound it.
                InnerFactory.UnbindCellContent(cellType, range, cellContent);
                return;
            }

            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            row.UnbindCellContent(cellContent, cellType, col);
        }

        /// <summary>
        /// Returns the content of the given cell as text.
        /// </summary>
        /// <param name="cellType">The cell type of the cell to be queried.</param>
        /// <param name="range">The cell range to be queried.</param>
        /// <returns>A string containing the cell content.</returns>
        public override string GetCellText(GridCellType cellType, GridCellRange range)
        {
            // Text and value access always go through the grid and ignore any inner factory.
            return Grid.GetCellText(cellType, range);
        }

        /// <summary>
        /// Updates a given cell content.
        /// </summary>
        /// <param name="cellType">The cell type of the cell to be updated.</param>
        /// <param name="range">The cell range to be updated.</param>
        /// <param name="value">The value to be assigned to the cell</param>
        public override void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            Grid.SetCellValue(cellType, range, value);
        }

        /// <summary>
        /// Determines if a given cell can start editing its content.
        /// This is, if a user action, such as Enter key or a double tap,
        /// is executed on the cell, the editing should start or not.
        /// </summary>
        /// <param name="range"></param>
        /// <returns>True if the grid is not in readonly mode and the cell's row allows editing the cell's column.</returns>
        public override bool AllowEditing(GridCellRange range)
        {
            if (InnerFactory != null)
                return InnerFactory.AllowEditing(range);
            // Read-only is checked before any row or column lookup and overrides the per-row rule.
            if (Grid.IsReadOnly)
                return false;
            // Editing applies only to data cells, so the range indices refer to Grid.Rows and
            // Grid.Columns and never to header collections.
            var row = Grid.Rows[range.Row];
            var column = Grid.Columns[range.Column];
            return row.AllowEditing(column);
        }

        /// <summary>
        /// If a cell can be edited, this method is called to create a new editing control for the cell.
        /// </summary>
        /// <param name="range"></param>
        /// <returns>A valid element that can be used to edit the given cell's content, or null.</returns>
        public override View CreateCellEditor(GridCellRange range)
        {
            if (InnerFactory != null)
                return InnerFactory.CreateCellEditor(range);
            var row = Grid.Rows[range.Row];
            var column = Grid.Columns[range.Column];
            // The editor may be null when the row provides none for this column.
            var editor = row.CreateCellEditor(column);
            return editor;
        }

        /// <summary>
        /// Notifies that editing of the specified cell has ended.
        /// </summary>
        /// <param name="range"></param>
        /// <param name="editor"></param>
        /// <param name="editCancelled"></param>
        public override void OnEditEnded(GridCellRange range, View editor, bool editCancelled)
        {
            // The end-of-edit notification goes to the same target that created the editor.
            if (InnerFactory != null)
                InnerFactory.OnEditEnded(range, editor, editCancelled);
            else
            {
                var row = Grid.Rows[range.Row];
                var column = Grid.Columns[range.Column];
                row.OnEditEnded(range, column, editor, editCancelled);
            }
        }

        /// <summary>
        /// Determines if the row or column can be dragged in the specified location.
        /// </summary>
        /// <param name="isHeader">True if vertical dragging (this is, column drag), false if horizontal dragging (row drag).</param>
        /// <param name="column">If vertical dragging, the index of row top be dragged. If horizontal dragging, the column top be dragged. </param>
        /// <returns>True if the column can be dragged. Otherwise, false.</returns>
        protected internal override bool CanDragColumn(bool isHeader, int column)
        {
            // All drag and drop decisions and moves are delegated to the grid, even when an inner
            // factory is set.
            return Grid.CanDragColumn(isHeader, column);
        }

        /// <summary>
        /// Determines if the row or column from the 'from' index can be dropped to the 'to' index.
        /// </summary>
        /// <param name="isHeader">True if vertical dragging (this is, column drag), false if horizontal dragging (row drag).</param>
        /// <param name="from">If vertical dragging, the index of row top be dragged. If horizontal dragging, the column top be dragged. </param>
        /// <param name="to">New index for the row or column, depending if it is a vertical or horizontal drag operation.</param>
        /// <returns>True if the row or column is movable. Otherwise, false.</returns>
        protected internal override bool CanDropColumn(bool isHeader, int from, int to)
        {
            return Grid.CanDropColumn(isHeader, from, to);
        }

        /// <summary>
        /// Determines if the row or column can be dragged in the specified location.
        /// </summary>
        /// <param name="isHeader">True if vertical dragging (this is, column drag), false if horizontal dragging (row drag).</param>
        /// <param name="row">If vertical dragging, the row index of the drag operation. If horizontal dragging, the index of the column to be dragged. </param>
        /// <returns>True if the row can be dragged. Otherwise, false</returns>
        protected internal override bool CanDragRow(bool isHeader, int row)
        {
            return Grid.CanDragRow(isHeader, row);
        }

        /// <summary>
        /// Determines if the row or column from the 'from' index can be dropped to the 'to' index.
        /// </summary>
        /// <param name="isHeader">True if vertical dragging (this is, column drag), false if horizontal dragging (row drag).</param>
        /// <param name="from">If vertical dragging, the row index of the drag source. If horizontal dragging, the index of the target column. </param>
        /// <param name="to">New index for the row or column, depending if it is a vertical or horizontal drag operation.</param>
        /// <returns>True if the row or column is movable. Otherwise, false.</returns>
        protected internal override bool CanDropRow(bool isHeader, int from, int to)
        {
            return Grid.CanDropRow(isHeader, from, to);
        }

        /// <summary>
        /// Move the row or column from the 'from' index to the 'to' index.
        /// </summary>
        /// <param name="isHeader">True if vertical dragging (this is, column drag), false if horizontal dragging (row drag).</param>
        /// <param name="from">If vertical dragging, the index of row top be dragged. If horizontal dragging, the column top be dragged. </param>
        /// <param name="to">New index for the row or column, depending if it is a vertical or horizontal drag operation.</param>
        protected internal override Task DropColumnAsync(bool isHeader, int from, int to)
        {
            // The returned task completes when the grid finishes the move, which may include
            // animation.
            return Grid.DropColumnAsync(isHeader, from, to);
        }

        /// <summary>
        /// Move the row or column from the 'from' index to the 'to' index.
        /// </summary>
        /// <param name="isHeader">True if vertical dragging (this is, column drag), false if horizontal dragging (row drag).</param>
        /// <param name="from">If vertical dragging, the index of row top be dragged. If horizontal dragging, the column top be dragged. </param>
        /// <param name="to">New index for the row or column, depending if it is a vertical or horizontal drag operation.</param>
        protected internal override Task DropRowAsync(bool isHeader, int from, int to)
        {
            return Grid.DropRowAsync(isHeader, from, to);
        }
    }
}
