using Windows.UI.Xaml;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Implements the interaction between the <see cref="FlexGrid"/> and 
    /// its cell content generation logic. 
    /// </summary>
    /// <remarks>
    /// Custom <see cref="GridCellFactory"/> subclasses can be attached
    /// to a <see cref="FlexGrid"/> by using the <see cref="FlexGrid.CellFactory"/> property.
    /// </remarks>
    public class GridCellFactory: GridCellFactoryBase
    {
        /// <summary>
        /// Creates a factory with no inner factory, so every content call is answered from the
        /// grid's own rows and columns.
        /// </summary>
        public GridCellFactory()
          : base()
        {
        }

        /// <summary>
        /// Wraps another factory; content type, creation, binding, unbinding, editability, editor
        /// creation and edit end are then handed to it instead of to the rows.
        /// </summary>
        public GridCellFactory(GridCellFactory innerFactory)
          : base(innerFactory)
        {
        }

        /// <summary>
        /// Gets the associated FlexGrid.
        /// </summary>
        public FlexGrid Grid { get { return base.Grid as FlexGrid; } }

        /// <summary>
        /// Gets the number of columns that contain parts of cell content (not necessarily the column headers).
        /// </summary>
        public override int CellsColumnsCount { get { return Grid.Columns.Count; } }

        /// <summary>
        /// Gets the number of rows that contain parts of cell content (not necessarily the row headers).
        /// </summary>
        public override int CellsRowsCount { get { return Grid.Rows.Count; } }

        /// <summary>
        /// Gets the number of columns that contain row headers.
        /// </summary>
        public override int RowHeaderColumnsCount { get { return Grid.RowHeaderColumns.Count; } }

        /// <summary>
        /// Gets the number of rows that contain column headers.
        /// </summary>
        public override int ColumnHeaderRowsCount { get { return Grid.ColumnHeaderRows.Count; } }


        /// <summary>
        /// Required for correct flex grid functioning.
        /// Gets various sizing parameters for a given column, such as default width, 
        /// minimum width, maximum width, and visibility.
        /// </summary>
        /// <param name="isHeader">
        /// True when this is a header column.
        /// </param>
        /// <param name="column">
        /// Column index.
        /// </param>
        /// <returns>Column info.</returns>
        protected internal override ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            // A header column comes from RowHeaderColumns and a regular one from Columns, so the
            // index must be valid for the collection chosen by isHeader.
            var col = isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column];
            // A row header column is shown only while ShowRowHeaders is on and the column itself
            // is visible; regular columns depend on their own visibility alone.
            var isVisible = (!isHeader || Grid.ShowRowHeaders) && col.IsVisible;
            // Width is passed as it is, while the minimum and maximum come from the Actual values.
            return new ColumnInfo(col.Width, col.ActualMinWidth, col.ActualMaxWidth, isVisible);
        }

        /// <summary>
        /// Required for correct flex grid functioning.
        /// Gets various sizing parameters for a given row, such as default height, 
        /// minimum height, maximum height, and visibility.
        /// </summary>
        /// <param name="isHeader">
        /// True when this is a header row.
        /// </param>
        /// <param name="row">
        /// Row index.
        /// </param>
        /// <returns>Row info.</returns>
        protected internal override RowInfo GetRowInfo(bool isHeader, int row)
        {
            // A header row comes from ColumnHeaderRows and a regular one from Rows, so the index
            // must be valid for the collection chosen by isHeader.
            var r = isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row];
            // A column header row is shown only while ShowColumnHeaders is on and the row is
            // visible; regular rows depend on ActualIsVisible alone.
            var isVisible = (!isHeader || Grid.ShowColumnHeaders) && r.ActualIsVisible;
            // Rows report their Actual default, minimum and maximum heights.
            return new RowInfo(r.ActualDefaultHeight, r.ActualMinHeight, r.ActualMaxHeight, isVisible);
        }

        /// <summary>
        /// Tells if the user is allowed to resize the column.
        /// </summary>
        protected internal override bool CanSetColumnWidth(bool isHeader, int column)
        {
            // Resizing follows the column's ActualAllowResizing, read from the collection chosen
            // by isHeader.
            return (isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column]).ActualAllowResizing;
        }

        /// <summary>
        /// Updates column width.
        /// </summary>
        /// <param name="isHeader">
        /// True when this is a row header column, false when this is a regular column.
        /// </param>
        /// <param name="column">
        /// Column index.
        /// </param>
        /// <param name="width">
        /// New column width (<c>Double.NaN</c> for auto sizing).
        /// </param>
        protected internal override void SetColumnWidth(bool isHeader, int column, double width)
        {
            (isHeader ? Grid.RowHeaderColumns[column] : Grid.Columns[column]).Width = double.IsNaN(width) ? GridLength.Auto : new GridLength(width);
        }


        /// <summary>
        /// Tells if the user is allowed to resize the row.
        /// </summary>
        protected internal override bool CanSetRowHeight(bool isHeader, int row)
        {
            // Resizing follows the row's ActualAllowResizing, read from the collection chosen by
            // isHeader.
            return (isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row]).ActualAllowResizing;
        }

        /// <summary>
        /// Updates row height.
        /// </summary>
        /// <param name="isHeader">
        /// True when this is a row from the column header rows collection, false otherwise.
        /// </param>
        /// <param name="row">
        /// Row index.
        /// </param>
        /// <param name="height">
        /// New row height (<c>Double.NaN</c> for auto sizing).
        /// </param>
        protected internal override void SetRowHeight(bool isHeader, int row, double height)
        {
            (isHeader ? Grid.ColumnHeaderRows[row] : Grid.Rows[row]).Height = double.IsNaN(height) ? GridLength.Auto : new GridLength(height);
        }

        /// <summary>
        /// Instructs the owner grid to render the content of a given cell.
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell for which the operation is requested.
        /// </param>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <param name="cell">
        /// Cell to be prepared.
        /// </param>
        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            // The base preparation runs first, so the row can override anything it sets on the
            // cell view.
            base.PrepareCell(cellType, range, cell);
            // Row and column are looked up by cell type, which lets header and data cells resolve
            // through the same call.
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            // The row, not the column, builds the cell, so row types can change how a given column
            // is shown.
            row.PrepareCell(cellType, col, cell);
        }

        /// <summary>
        /// Generates a value indicating what content to generate for the corresponding cell.
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell for which the operation is requested.
        /// </param>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <returns>
        /// A value indicating what content to generate for the corresponding table cell.
        /// </returns>
        public override object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            // An inner factory, when present, fully replaces the row-based lookup here.
            if (InnerFactory != null) return InnerFactory.GetCellContentType(cellType, range);

            // Row and column are looked up by cell type, which lets header and data cells resolve
            // through the same call.
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            // The row returns the content type for this column.
            return row.GetCellContentType(cellType, col);
        }

        /// <summary>
        /// Generates and returns a partial cell content based on a given cell content type.
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell for which the operation is requested.
        /// </param>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <param name="cellContentType">
        /// The same value that was earlier returned by the 
        /// <see cref="GridCellFactoryBase.GetCellContentType"/> method.
        /// </param>
        /// <returns>
        /// Cell content for further binding.
        /// </returns>
        public override FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            // An inner factory, when present, creates the content and the rows are not asked.
            if (InnerFactory != null) return InnerFactory.CreateCellContent(cellType, range, cellContentType);

            // Row and column are looked up by cell type, which lets header and data cells resolve
            // through the same call.
            var row = Grid.GetRow(cellType, range.Row);
            var col = Grid.GetColumn(cellType, range.Column);
            // The row builds content for the content type returned earlier by GetCellContentType,
            // so the two calls must agree.
            return row.CreateCellContent(cellType, col, cellContentType);
        }

        /// <summary>
        /// Binds a previously generated partial cell content to an actual data in a given cell range.
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell for which the operation is requested.
        /// </param>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <param name="cellContent">
        /// Content that was previously generated by the <see cref="GridCellFactoryBase.CreateCellContent"/> method.
        /// </param>
        public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            // Binding goes to the same source, inner factory or rows, that created the content, so
            // create and bind stay paired.
            if (InnerFactory != null) {
                // The inner factory binds the content and the rows are not asked.
                InnerFactory.BindCellContent(cellType, range, cellContent);
            }
            else {
                // Row and column are looked up by cell type, which lets header and data cells
                // resolve through the same call.
                var row = Grid.GetRow(cellType, range.Row);
                var col = Grid.GetColumn(cellType, range.Column);
                // The row's method takes the content first and the cell type second, the reverse
                // of this method's order.
                row.BindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Cancels a previous binding to data and prepares the content for re-use.
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell for which the operation is requested.
        /// </param>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <param name="cellContent">
        /// Content that was previously returned by the <see cref="GridCellFactoryBase.CreateCellContent"/> method.
        /// </param>
        public override void UnbindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            // Unbinding follows the same inner-or-row choice as binding, so content is released by
            // whatever bound it.
            if (InnerFactory != null) {
                // The inner factory unbinds the content and the rows are not asked.
                InnerFactory.UnbindCellContent(cellType, range, cellContent);
            }
            else {
                // Row and column are looked up by cell type, which lets header and data cells
                // resolve through the same call.
                var row = Grid.GetRow(cellType, range.Row);
                var col = Grid.GetColumn(cellType, range.Column);
                // The row releases the binding so the content can be reused for another cell.
                row.UnbindCellContent(cellContent, cellType, col);
            }
        }

        /// <summary>
        /// Returns a text representation of a cell in the specified range.
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell for which the operation is requested.
        /// </param>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <returns>A text representation of the specified cell range.</returns>
        public override string GetCellText(GridCellType cellType, GridCellRange range)
        {
            // Cell text always comes from the grid, even when an inner factory is set.
            return Grid.GetCellText(cellType, range);
        }

        /// <summary>
        /// Sets the value in a specified <see cref="GridCellRange">cell range</see>.
        /// </summary>
        /// <param name="cellType">
        /// Type of the cell for which the operation is requested.
        /// </param>
        /// <param name="range">
        /// Cell range for which the value should be changed.
        /// </param>
        /// <param name="value">
        /// Value to be written.
        /// </param>
        public override void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
            // Writing values always goes through the grid, even when an inner factory is set.
            Grid.SetCellValue(cellType, range, value);
        }

        /// <summary>
        /// Returns a value indicating whether a given cell is subject to editing.
        /// </summary>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <returns>
        /// True when editing of the cell is allowed; false otherwise.
        /// </returns>
        public override bool AllowEditing(GridCellRange range)
        {
            // An inner factory decides editability on its own, so the grid's IsReadOnly is not
            // checked on that path.
            if (InnerFactory != null) return InnerFactory.AllowEditing(range);

            if (Grid.IsReadOnly) return false; // cannot edit read-only grids

            // Only data cells are looked up here: the indexes go straight into Rows and Columns,
            // so header indexes such as -1 are not valid.
            var row = Grid.Rows[range.Row];
            var col = Grid.Columns[range.Column];
            // The row decides whether this column can be edited.
            return row.AllowEditing(col);
        }

        /// <summary>
        /// Creates and initializes a cell content control for a given cell that is about to be edited.
        /// </summary>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <returns>
        /// An editor that can be used to modify the value of the corresponding cell.
        /// </returns>
        public override FrameworkElement CreateCellEditor(GridCellRange range)
        {
            // The editor comes from the inner factory when one is set; otherwise the row builds it
            // for the column.
            if (InnerFactory != null) return InnerFactory.CreateCellEditor(range);

            // Only data cells are looked up here: the indexes go straight into Rows and Columns,
            // so header indexes such as -1 are not valid.
            var row = Grid.Rows[range.Row];
            var col = Grid.Columns[range.Column];
            // The row builds the editor for this column.
            return row.CreateCellEditor(col);
        }

        /// <summary>
        /// Called when the data editing has ended and the editor is about to be discarded.
        /// </summary>
        /// <param name="range">
        /// Absolute cell range.
        /// </param>
        /// <param name="editor">
        /// Control that implements cell content editor.
        /// </param>
        /// <param name="editCancelled">
        /// True if the editing was cancelled by the user; false otherwise.
        /// </param>
        public override void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
        {
            // When an inner factory is set, only it is told that editing ended; the row is not
            // told.
            if (InnerFactory != null) {
                InnerFactory.OnEditEnded(range, editor, editCancelled);
                return;
            }

            // Only data cells are looked up here: the indexes go straight into Rows and Columns,
            // so header indexes such as -1 are not valid.
            var row = Grid.Rows[range.Row];
            var col = Grid.Columns[range.Column];
            // The range is passed on along with the column so the row knows which cell was edited.
            row.OnEditEnded(range, col, editor, editCancelled);
        }

        /// <summary>
        /// Tells if the user is allowed to drag the specified column.
        /// </summary>
        /// <param name="isHeader">
        /// True when the operation is requested for a row header column, false otherwise.
        /// </param>
        /// <param name="column">
        /// Column index.
        /// </param>
        protected internal override bool CanDragColumn(bool isHeader, int column)
        {
            // Drag and drop rules always come from the grid, whatever the inner factory.
            return Grid.CanDragColumn(isHeader, column);
        }

        /// <summary>
        /// Tells if the user is allowed to move a given column to the specified new position.
        /// </summary>
        /// <param name="isHeader">
        /// True when the operation is requested for a row header column, false otherwise.
        /// </param>
        /// <param name="from">
        /// Initial column index.
        /// </param>
        /// <param name="to">
        /// Target column index.
        /// </param>
        /// <returns><c>true</c> if this action is allowed; otherwise, <c>false</c>.</returns>
        protected internal override bool CanDropColumn(bool isHeader, int from, int to)
        {
            // The grid decides whether a column may move from one index to another.
            return Grid.CanDropColumn(isHeader, from, to);
        }


        /// <summary>
        /// Tells if the user is allowed to drag the specified row.
        /// </summary>
        /// <param name="isHeader">
        /// True when the operation is requested for a row from the column headers collection, false otherwise.
        /// </param>
        /// <param name="row">
        /// Row index.
        /// </param>
        /// <returns><c>true</c> if this action is allowed; otherwise, <c>false</c>.</returns>
        protected internal override bool CanDragRow(bool isHeader, int row)
        {
            // The grid decides whether a row may be dragged.
            return Grid.CanDragRow(isHeader, row);
        }

        /// <summary>
        /// Tells if the user is allowed to move a given row to the specified new position.
        /// </summary>
        /// <param name="isHeader">
        /// True when the operation is requested for a row from the column headers collection, false otherwise.
        /// </param>
        /// <param name="from">
        /// Initial row index.
        /// </param>
        /// <param name="to">
        /// Target row index.
        /// </param>
        /// <returns><c>true</c> if this action is allowed; otherwise, <c>false</c>.</returns>
        protected internal override bool CanDropRow(bool isHeader, int from, int to)
        {
            // The grid decides whether a row may move from one index to another.
            return Grid.CanDropRow(isHeader, from, to);
        }

        /// <summary>
        /// Moves a given column to a new position.
        /// </summary>
        /// <param name="isHeader">
        /// True when the operation is requested for a row header column, false otherwise.
        /// </param>
        /// <param name="from">
        /// Initial column index.
        /// </param>
        /// <param name="to">
        /// Target column index.
        /// </param>
        /// <returns>An awaitable <see cref="System.Threading.Tasks.Task"/>.</returns>
        protected internal override System.Threading.Tasks.Task DropColumnAsync(bool isHeader, int from, int to)
        {
            // The move itself is done by the grid; the returned task finishes when the grid's move
            // does.
            return Grid.DropColumnAsync(isHeader, from, to);
        }

        /// <summary>
        /// Moves a given row to a new position.
        /// </summary>
        /// <param name="isHeader">
        /// True when the operation is requested for a row from the column headers collection, false otherwise.
        /// </param>
        /// <param name="from">
        /// Initial row index.
        /// </param>
        /// <returns>An awaitable <see cref="System.Threading.Tasks.Task"/>.</returns>
        /// <param name="to">
        /// Target row index.
        /// </param>
        protected internal override System.Threading.Tasks.Task DropRowAsync(bool isHeader, int from, int to)
        {
            // The move itself is done by the grid; the returned task finishes when the grid's move
            // does.
            return Grid.DropRowAsync(isHeader, from, to);
        }
    }
}
