// The FlexGrid's cell factory, written from its callers (169's FlexGrid.cs takes it as the grid control's Adapter;
// the joined UWP core, 040's FlexGrid, rows, columns, panels and merge manager, asks it for counts and range
// conversions). It is the UWP factory's logic (040_C1UWPGrid/src/GridCellFactory.cs and its base) over C1GridControl's
// adapter: the control's rows are the column header rows, then the grid's rows; its columns the row header columns,
// then the grid's columns; the headers are its frozen rows and columns. Cells are made, bound and edited through the
// grid's rows and columns.
using System;
using System.Threading.Tasks;
using System.Windows;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Creates, binds and edits the cells of a <see cref="FlexGrid"/> through its rows and columns.
    /// </summary>
    public class GridCellFactory : GridControlAdapter
    {
        public GridCellFactory()
        {
        }

        /// <summary>
        /// Gets the grid the factory is attached to.
        /// </summary>
        public new FlexGrid Grid => base.Grid as FlexGrid;

        /// <summary>
        /// The factory this one is nested in (none once it is the grid's own).
        /// </summary>
        internal GridCellFactory Parent { get; set; }

        public int CellsColumnsCount => Grid?.Columns?.Count ?? 0;

        public int CellsRowsCount => Grid?.Rows?.Count ?? 0;

        public int RowHeaderColumnsCount => Grid?.RowHeaderColumns != null && (Grid.HeadersVisibility & GridHeadersVisibility.Row) != 0 ? Grid.RowHeaderColumns.Count : 0;

        public int ColumnHeaderRowsCount => Grid?.ColumnHeaderRows != null && (Grid.HeadersVisibility & GridHeadersVisibility.Column) != 0 ? Grid.ColumnHeaderRows.Count : 0;

        public override int ColumnsCount => RowHeaderColumnsCount + CellsColumnsCount;

        public override int RowsCount => ColumnHeaderRowsCount + CellsRowsCount;

        public override int GetFrozenRows() => ColumnHeaderRowsCount + (Grid?.ActualFrozenRows ?? 0);

        public override int GetFrozenColumns() => RowHeaderColumnsCount + (Grid?.ActualFrozenColumns ?? 0);

        #region ranges

        /// <summary>
        /// Splits a range of the control into the kind of cells it lies in and the range in that panel's rows and columns
        /// (no kind for an empty range).
        /// </summary>
        public (GridCellType?, GridCellRange) ConvertToPanelRange(GridControlRange range)
        {
            if (range == null || range.IsEmpty)
                return (null, null);
            var headerRows = ColumnHeaderRowsCount;
            var headerColumns = RowHeaderColumnsCount;
            var inHeaderRows = range.Row < headerRows;
            var inHeaderColumns = range.Column < headerColumns;
            var cellType = inHeaderRows
                ? (inHeaderColumns ? GridCellType.TopLeft : GridCellType.ColumnHeader)
                : (inHeaderColumns ? GridCellType.RowHeader : GridCellType.Cell);
            var row = inHeaderRows ? range.Row : range.Row - headerRows;
            var column = inHeaderColumns ? range.Column : range.Column - headerColumns;
            return (cellType, new GridCellRange(row, column, row + range.RowsCount - 1, column + range.ColumnsCount - 1));
        }

        /// <summary>
        /// The range of the control that a panel's range stands in.
        /// </summary>
        public GridControlRange ConvertToGlobalRange(GridCellType cellType, GridCellRange range)
        {
            var row = cellType == GridCellType.Cell || cellType == GridCellType.RowHeader ? range.Row + ColumnHeaderRowsCount : range.Row;
            var column = cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader ? range.Column + RowHeaderColumnsCount : range.Column;
            return new GridControlRange(row, column, range.Row2 - range.Row + 1, range.Column2 - range.Column + 1);
        }

        private (GridCellType, GridRow, GridColumn, GridCellRange) GetCell(GridControlRange range)
        {
            var (cellType, local) = ConvertToPanelRange(range);
            return (cellType.Value, Grid.GetRow(cellType.Value, local.Row), Grid.GetColumn(cellType.Value, local.Column), local);
        }

        #endregion

        #region rows and columns

        private bool IsHeaderColumn(int column) => column < RowHeaderColumnsCount;

        private bool IsHeaderRow(int row) => row < ColumnHeaderRowsCount;

        private GridColumn GetColumn(int column) => IsHeaderColumn(column) ? Grid.RowHeaderColumns[column] : Grid.Columns[column - RowHeaderColumnsCount];

        private GridRow GetRow(int row) => IsHeaderRow(row) ? Grid.ColumnHeaderRows[row] : Grid.Rows[row - ColumnHeaderRowsCount];

        protected internal override ColumnInfo GetColumnInfo(int column)
        {
            var col = GetColumn(column);
            return new ColumnInfo(col.Width, col.ActualMinWidth, col.ActualMaxWidth, col.IsVisible);
        }

        protected internal override RowInfo GetRowInfo(int row)
        {
            var r = GetRow(row);
            return new RowInfo(r.ActualDefaultHeight, r.ActualMinHeight, r.ActualMaxHeight, r.ActualIsVisible);
        }

        protected internal override bool CanSetColumnWidth(int row, int column) => GetColumn(column).ActualAllowResizing;

        protected internal override void SetColumnWidth(int column, double width)
        {
            GetColumn(column).Width = double.IsNaN(width) ? GridLength.Auto : new GridLength(width);
        }

        protected internal override bool CanSetRowHeight(int row, int column) => GetRow(row).ActualAllowResizing;

        protected internal override void SetRowHeight(int row, double height)
        {
            GetRow(row).Height = double.IsNaN(height) ? GridLength.Auto : new GridLength(height);
        }

        protected internal override GridControlRange GetMergedRange(GridControlRange range)
        {
            var merge = Grid?.MergeManager;
            if (merge == null)
                return range;
            var (cellType, local) = ConvertToPanelRange(range);
            return ConvertToGlobalRange(cellType.Value, merge.GetMergedRange(cellType.Value, local));
        }

        #endregion

        #region cells

        public override object GetCellKind(GridControlRange range)
        {
            var (cellType, row, col, _) = GetCell(range);
            return Tuple.Create(cellType, row.GetCellContentType(cellType, col));
        }

        public override GridControlCellView CreateCell(GridControlRange range, object cellContentType)
        {
            var (cellType, row, col, _) = GetCell(range);
            var kind = cellContentType as Tuple<GridCellType, object>;
            return new GridControlCellView { Content = row.CreateCellContent(cellType, col, kind?.Item2 ?? row.GetCellContentType(cellType, col)) };
        }

        public override void BindCell(GridControlRange range, GridControlCellView cell)
        {
            var (cellType, row, col, _) = GetCell(range);
            if (cell.Content is FrameworkElement content)
                row.BindCellContent(content, cellType, col);
        }

        public override void UnbindCell(GridControlRange range, GridControlCellView cell)
        {
            if (Grid == null || range.Row >= RowsCount || range.Column >= ColumnsCount)
                return;
            var (cellType, row, col, _) = GetCell(range);
            if (cell.Content is FrameworkElement content)
                row.UnbindCellContent(content, cellType, col);
        }

        public override string GetCellText(GridControlRange range)
        {
            var (cellType, local) = ConvertToPanelRange(range);
            return Grid.GetCellText(cellType.Value, local);
        }

        public override void SetCellValue(GridControlRange range, object value)
        {
            var (cellType, local) = ConvertToPanelRange(range);
            Grid.SetCellValue(cellType.Value, local, value);
        }

        public override bool AllowEditing(GridControlRange range)
        {
            var (cellType, row, col, _) = GetCell(range);
            if (cellType != GridCellType.Cell || Grid.IsReadOnly)
                return false;
            return row.AllowEditing(col);
        }

        public override FrameworkElement CreateCellEditor(GridControlRange range)
        {
            var (_, row, col, _) = GetCell(range);
            return row.CreateCellEditor(col);
        }

        public override void OnEditEnded(GridControlRange range, FrameworkElement editor, bool editCancelled)
        {
            var (_, row, col, local) = GetCell(range);
            row.OnEditEnded(local, col, editor, editCancelled);
        }

        #endregion

        #region dragging

        protected internal override bool CanDragColumn(int row, int column) => !IsHeaderColumn(column) && GetColumn(column).ActualAllowDragging;

        protected internal override bool CanDropColumn(int from, int to) => !IsHeaderColumn(from) && !IsHeaderColumn(to);

        protected internal override bool CanDragRow(int row, int column) => !IsHeaderRow(row) && GetRow(row).ActualAllowDragging;

        protected internal override bool CanDropRow(int from, int to) => !IsHeaderRow(from) && !IsHeaderRow(to);

        protected internal override Task DropColumnAsync(int from, int to)
        {
            Grid.Columns.Move(from - RowHeaderColumnsCount, to - RowHeaderColumnsCount);
            return Task.FromResult(true);
        }

        #endregion
    }
}
