using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.UWP.Core;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Defines the factory class that creates, updates and deletes cells or cell content of C1Grid.
    /// </summary>
    /// <remarks>
    /// <para>The basic type of attached cell content is <see cref="TextBlock"/>.</para>
    /// <para>By overriding the methods of factory class you can customize the appearance of cell content, 
    /// define custom behavior (input and formula editors) for rows and columns.</para>
    /// </remarks>
    public class GridCellFactoryBase
    {
        private GridBase _grid;
        private RowInfo _defaultRowInfo;
        private ColumnInfo _defaultColumnInfo;
        private Dictionary<int, RowInfo> _rows = new Dictionary<int, RowInfo>();
        private Dictionary<int, ColumnInfo> _columns = new Dictionary<int, ColumnInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellFactoryBase"/> class.
        /// </summary>
        public GridCellFactoryBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellFactoryBase"/> class.
        /// </summary>
        /// <param name="innerFactory">Inner factory object.</param>
        public GridCellFactoryBase(GridCellFactoryBase innerFactory)
        {
            this.InnerFactory = innerFactory;
        }

        /// <summary>
        /// Gets inner factory object.
        /// </summary>
        public GridCellFactoryBase InnerFactory { get; private set; }

        /// <summary>
        /// Gets the C1Grid control that the factory is attached to.
        /// </summary>
        public GridBase Grid
        {
            get
            {
                if(InnerFactory != null)
                {
                    return InnerFactory.Grid;
                }
                return _grid;
            }
            internal set
            {
                if(InnerFactory != null)
                {
                    InnerFactory.Grid = value;
                    return;
                }
                _grid = value;
            }
        }

        internal GridCellsPanelRange FullRange
        {
            get
            {
                return new GridCellsPanelRange(0, 0, this.RowsCount, this.ColumnsCount);
            }
        }

        /// <summary>
        /// Gets total count of columns (including all columns of cell area and row header columns).
        /// </summary>
        public int ColumnsCount
        {
            get
            {
                return CellsColumnsCount + RowHeaderColumnsCount;
            }
        }

        /// <summary>
        /// Gets total count of rows (including all rows of cell area and column header rows).
        /// </summary>
        public int RowsCount
        {
            get
            {
                return CellsRowsCount + ColumnHeaderRowsCount;
            }
        }

        /// <summary>
        /// Gets columns count in cell area.
        /// </summary>
        public virtual int CellsColumnsCount
        {
            get { return 10000; }
        }

        /// <summary>
        /// Gets rows count in cell area.
        /// </summary>
        public virtual int CellsRowsCount
        {
            get { return 10000; }
        }

        /// <summary>
        /// Gets columns count in row header.
        /// </summary>
        public virtual int RowHeaderColumnsCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets rows count in column header.
        /// </summary>
        public virtual int ColumnHeaderRowsCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the very bottom column.
        /// </summary>
        public ColumnInfo DefaultColumn
        {
            get
            {
                // The default column is built once on first access and reused. Any later change to
                // grid min/max widths is not picked up until this is rebuilt.
                if (_defaultColumnInfo == null)
                {
                    _defaultColumnInfo = this.GetDefaultColumn();
                    // Offset arithmetic multiplies by Width.Value, so the default must be an
                    // absolute length. Auto and star widths are replaced with
                    // DEFAULT_COLUMN_WIDTH.
                    if (!_defaultColumnInfo.Width.IsAbsolute)
                    {
                        _defaultColumnInfo.Width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);
                    }
                    _defaultColumnInfo.IsVisible = true;
                }
                return _defaultColumnInfo;
            }
        }

        /// <summary>
        /// Gets the very bottom row.
        /// </summary>
        public RowInfo DefaultRow
        {
            get
            {
                // The default row is built once on first access. Its height must be absolute
                // because offsets multiply Height.Value directly.
                if (_defaultRowInfo == null)
                {
                    _defaultRowInfo = this.GetDefaultRow();
                    if (!_defaultRowInfo.Height.IsAbsolute)
                    {
                        // If an override returns an auto or star height, the fixed 38 is used
                        // instead.
                        _defaultRowInfo.Height = new GridLength(38d);
                    }
                    _defaultRowInfo.IsVisible = true;
                }
                return _defaultRowInfo;
            }
        }

        /// <summary>
        /// Provides the very bottom column.
        /// </summary>
        /// <returns>The <see cref="ColumnInfo"/> of the very bottom column.</returns>
        public virtual ColumnInfo GetDefaultColumn()
        {
            return new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), this.Grid.ActualMinColumnWidth, this.Grid.ActualMaxColumnWidth, true);
        }

        /// <summary>
        /// Provides the very bottom row.
        /// </summary>
        /// <returns>The <see cref="RowInfo"/> of the very bottom row.</returns>
        public virtual RowInfo GetDefaultRow()
        {
            var height = 38d;

            // A non-absolute grid default row height falls back to 38.
            if (this.Grid.ActualDefaultRowHeight.IsAbsolute)
            {
                height = this.Grid.ActualDefaultRowHeight.Value;
            }
            return new RowInfo(new GridLength(height), this.Grid.ActualMinRowHeight, this.Grid.ActualMaxRowHeight, true);
        }

        /// <summary>
        /// Returns the dimensions of the specified <see cref="ColumnInfo"/>.
        /// </summary>
        /// <param name="isHeader">True if column is situated in header.</param>
        /// <param name="column">The index of the column.</param>
        /// <returns>The specified <see cref="ColumnInfo"/>.</returns>
        protected internal virtual ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            if (isHeader)
            {
                // Header columns size automatically with a minimum width of 38 and no upper limit.
                // They are never equal to DefaultColumn, so they are always cached.
                return new ColumnInfo(GridLength.Auto, 38d, double.PositiveInfinity, true);
            }
            return DefaultColumn;
        }

        /// <summary>
        /// Returns the dimensions of the specified <see cref="RowInfo"/>.
        /// </summary>
        /// <param name="isHeader">True if row is situated in header.</param>
        /// <param name="row">The index of the row.</param>
        /// <returns>The specified <see cref="RowInfo"/>.</returns>
        protected internal virtual RowInfo GetRowInfo(bool isHeader, int row)
        {
            return DefaultRow;
        }

        /// <summary>
        /// Indicates whether the width of a specified column can be manually changed.
        /// </summary>
        /// <param name="isHeader">True if column is situated in header.</param>
        /// <param name="column">The index of the column.</param>
        /// <returns>True if width of a specified column can be manually changed, False - otherwise.</returns>
        protected internal virtual bool CanSetColumnWidth(bool isHeader, int column)
        {
            return false;
        }

        /// <summary>
        /// Sets the width to the specified column.
        /// </summary>
        /// <param name="isHeader">True if column is situated in header.</param>
        /// <param name="column">The index of the column.</param>
        /// <param name="width">The width.</param>
        protected internal virtual void SetColumnWidth(bool isHeader, int column, double width)
        {
        }

        /// <summary>
        /// Indicates whether the height of a specified row can be manually changed.
        /// </summary>
        /// <param name="isHeader">True if row is situated in header.</param>
        /// <param name="row">The index of the row.</param>
        /// <returns>True if height of a specified row can be manually changed, False - otherwise.</returns>
        protected internal virtual bool CanSetRowHeight(bool isHeader, int row)
        {
            return true;
        }

        /// <summary>
        /// Sets the height to the specified row.
        /// </summary>
        /// <param name="isHeader">True if row is situated in header.</param>
        /// <param name="row">The index of the row.</param>
        /// <param name="height">The height.</param>
        protected internal virtual void SetRowHeight(bool isHeader, int row, double height)
        {
        }

        internal bool CanSetColumnWidth(int column)
        {
            var position = ConvertToPanelColumnIndex(column);

            return CanSetColumnWidth(position.Item1, position.Item2);
        }

        internal void SetColumnWidth(int column, double width)
        {
            var position = this.ConvertToPanelColumnIndex(column);

            this.SetColumnWidth(position.Item1, position.Item2, width);
        }

        internal bool CanSetRowHeight(int row)
        {
            var position = this.ConvertToPanelRowIndex(row);

            return this.CanSetRowHeight(position.Item1, position.Item2);
        }

        internal void SetRowHeight(int row, double height)
        {
            var position = this.ConvertToPanelRowIndex(row);

            this.SetRowHeight(position.Item1, position.Item2, height);
        }

        internal ColumnInfo GetColumnInfo(int column)
        {
            ColumnInfo columnStruct;

            // A miss asks the overridable GetColumnInfo. The result is cached only when it differs
            // from DefaultColumn by value (see operator ==), which keeps the dictionary sparse, so
            // offset sums can treat missing keys as default.
            if (!_columns.TryGetValue(column, out columnStruct))
            {
                var position = this.ConvertToPanelColumnIndex(column);

                columnStruct = this.GetColumnInfo(position.Item1, position.Item2);
                // Default-sized columns are never stored, so each lookup re-queries the override.
                // The override must return an equal value for the same index, or layout will be
                // inconsistent.
                if (columnStruct != this.DefaultColumn)
                {
                    _columns[column] = columnStruct;
                    // The grid is told the first time a non-default column is seen, because its
                    // width may differ from what was assumed before.
                    this.Grid.OnColumnWidthChanged(column);
                }
            }
            return columnStruct;
        }

        internal RowInfo GetRowInfo(int row)
        {
            RowInfo rowStruct;

            // This has the same sparse-cache rule as GetColumnInfo: only rows that differ from
            // DefaultRow are stored and reported.
            if (!_rows.TryGetValue(row, out rowStruct))
            {
                var position = this.ConvertToPanelRowIndex(row);

                rowStruct = this.GetRowInfo(position.Item1, position.Item2);
                if (rowStruct != this.DefaultRow)
                {
                    _rows[row] = rowStruct;
                    this.Grid.OnRowHeightChanged(row);
                }
            }
            return rowStruct;
        }

        /// <summary>
        /// Gets a quantity of pixels from start of column area to the start of specified column. 
        /// Negative value is used when specified column index is less than zero.
        /// </summary>
        /// <param name="column">The index of the column.</param>
        /// <returns>The quantity of pixels from start of column area to the start of specified column.</returns>
        public double GetColumnOffset(int column)
        {
            return GetColumnOffset(0, column);
        }

        /// <summary>
        /// Gets a quantity of pixels from start of columns to the specified column.
        /// </summary>
        /// <param name="fromColumn">The index of the column to start.</param>
        /// <param name="toColumn">The index of the column to stop.</param>
        /// <returns>The quantity of pixels from start of column <paramref name="fromColumn"/> to the start of column <paramref name="toColumn"/>.</returns>
        public double GetColumnOffset(int fromColumn, int toColumn)
        {
            // Moving backwards gives a negative offset. Example: from 5 to 2 with no cached
            // columns and width 100 gives -300. Only cached entries in [to, from) replace the
            // default width.
            if (fromColumn > toColumn)
            {
                // Only columns that differ from DefaultColumn are cached in _columns, so every
                // index missing from the dictionary counts at the default width.
                var list = _columns.Where(p => p.Key >= toColumn && p.Key < fromColumn).ToList();
                return -((fromColumn - toColumn - list.Count) * this.DefaultColumn.Width.Value + list.Sum(p => p.Value.GetRenderWidth()));
            }
            else
            {
                var list = _columns.Where(p => p.Key >= fromColumn && p.Key < toColumn).ToList();
                // Example: from 0 to 4 with column 2 cached at 150 and default 100 gives (4 - 0 -
                // 1) * 100 + 150 = 450. The end index is excluded, so this is the start of
                // toColumn.
                return (toColumn - fromColumn - list.Count) * this.DefaultColumn.Width.Value + list.Sum(p => p.Value.GetRenderWidth());
            }
        }

        /// <summary>
        /// Gets a quantity of pixels from start of row area to the start of specified row.
        /// </summary>
        /// <param name="row">The index of the row.</param>
        /// <returns>The quantity of pixels from start of row area to the start of specifiedrow.</returns>
        public double GetRowOffset(int row)
        {
            return this.GetRowOffset(0, row);
        }

        /// <summary>
        /// Gets a quantity of pixels from start of rows to the specified row.
        /// </summary>
        /// <param name="fromRow">The index of the row to start.</param>
        /// <param name="toRow">The index of the row to stop.</param>
        /// <returns>The quantity of pixels from start of row <paramref name="fromRow"/> to the start of row <paramref name="toRow"/>.</returns>
        public double GetRowOffset(int fromRow, int toRow)
        {
            // This mirrors GetColumnOffset: the sign shows direction, and only rows cached in
            // _rows override the default height.
            if (fromRow > toRow)
            {
                var list = _rows.Where(p => p.Key >= toRow && p.Key < fromRow).ToList();
                return -((fromRow - toRow - list.Count) * this.DefaultRow.Height.Value + list.Sum(p => p.Value.GetRenderHeight()));
            }
            else
            {
                var list = _rows.Where(p => p.Key >= fromRow && p.Key < toRow).ToList();
                // Example: from 0 to 3 with row 1 cached at 60 and default 38 gives 2 * 38 + 60 =
                // 136.
                return (toRow - fromRow - list.Count) * this.DefaultRow.Height.Value + list.Sum(p => p.Value.GetRenderHeight());
            }
        }

        #region Measuring
        internal Size GetDesiredExtentSize(GridCellsPanelRange range = null)
        {
            // A null range means the full grid, including header rows and columns.
            range = range == null ? FullRange : range;
            int fromColumn = range.Column;
            int toColumn = range.Column + range.ColumnsCount;
            int fromRow = range.Row;
            int toRow = range.Row + range.RowsCount;
            var columns = _columns.Where(cs => cs.Key >= fromColumn && cs.Key < toColumn).ToList();
            var rows = _rows.Where(cs => cs.Key >= fromRow && cs.Key < toRow).ToList();
            // Uncached columns use the default width, and cached ones use their desired width. The
            // result may differ from GetExtentWidth, which uses render widths.
            double width = this.DefaultColumn.Width.Value * (range.ColumnsCount - columns.Count) + columns.Sum(p => p.Value.GetDesiredWidth());
            double height = this.DefaultRow.Height.Value * (range.RowsCount - rows.Count) + rows.Sum(p => p.Value.GetDesiredHeight());

            return new Size(width, height);
        }

        internal double GetExtentWidth(GridCellsPanelRange range)
        {
            return this.GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
        }

        internal double GetExtentHeight(GridCellsPanelRange range)
        {
            return this.GetRowOffset(range.Row, range.Row + range.RowsCount);
        }

        internal Size GetExtentSize(GridCellsPanelRange range)
        {
            return new Size(this.GetExtentWidth(range), this.GetExtentHeight(range));
        }

        internal void SaveDesiredCellSize(GridCellsPanelRange range, Size desiredSize)
        {
            // The panel range is mapped to a cell type and local range before the overridable
            // policy decides whether to store the measured size.
            var cellType = ConvertToPanelRange(range);

            // Item1 is never null here because only a null range yields a null type. A null range
            // would fail before this point.
            if (this.SaveDesiredCellSize(cellType.Item1.Value, cellType.Item2))
            {
                ColumnInfo column;

                // Desired sizes are stored only for single-column or single-row ranges that are
                // already cached. Spanning cells and default-sized entries are ignored.
                if (range.IsSingleColumn && _columns.TryGetValue(range.Column, out column))
                {
                    // SaveDesiredWidth only grows the stored value, so a change notification fires
                    // only when a larger size is measured.
                    if (column.SaveDesiredWidth(desiredSize.Width))
                    {
                        this.Grid.OnColumnWidthChanged(range.Column);
                    }
                }
                RowInfo row;

                if (range.IsSingleRow && _rows.TryGetValue(range.Row, out row))
                {
                    if (row.SaveDesiredHeight(desiredSize.Height))
                    {
                        this.Grid.OnRowHeightChanged(range.Row);
                    }
                }
            }
        }

        /// <summary>
        /// Allows the factory to save the desired size of the cell area after measuring.
        /// </summary>
        /// <remarks>
        /// <para>If it returns true the desired size (width and height) is stored for the further layout computing (see <see cref="M:GetColumnInfo"/> and <see cref="M:GetRowInfo"/>).</para>
        /// </remarks>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of desired cell (full size of header for header cell).</param>
        /// <returns>True if desired size of the cell can be saved, False - otherwise.</returns>
        public virtual bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
        {
            if (cellType == GridCellType.Cell)
            {
                // Both flags are checked with masks, so either auto-size mode can be on by itself.
                // Every type that is not a data cell follows the Headers flag.
                return (this.Grid.ActualAutoSizeMode & GridAutoSizeMode.Cells) == GridAutoSizeMode.Cells;
            }
            return (this.Grid.ActualAutoSizeMode & GridAutoSizeMode.Headers) == GridAutoSizeMode.Headers;
        }

        internal void ComputeStarColumns()
        {
            // Star sizing runs only when at least one star column is cached. A star width never
            // equals the absolute DefaultColumn, so star columns are always cached once visited.
            if (_columns.Any(ci => ci.Value.Width.IsStar))
            {
                var starColumns = new List<Tuple<int, double>>();
                double remainingWidth = this.Grid.ViewportWidth;

                // The scan stops as soon as the viewport is used up, so star columns beyond that
                // point are not collected and keep their previous RenderWidth.
                for (int i = 0; remainingWidth > 0 && i < this.ColumnsCount; i++)
                {
                    var info = this.GetColumnInfo(i);

                    if (info.Width.IsStar && info.IsVisible)
                    {
                        starColumns.Add(new Tuple<int, double>(i, info.Width.Value));
                    }
                    else
                    {
                        // Hidden star columns land here, but GetRenderWidth returns 0 for them, so
                        // they take no space.
                        remainingWidth -= info.GetRenderWidth();
                    }
                }
                if (starColumns.Count > 0)
                {
                    var sum = starColumns.Sum(p => p.Item2);
                    // Leftover width is shared in proportion to star weights, and a negative
                    // leftover is clamped to 0. Example: 300 left with weights 1 and 2 gives 100
                    // and 200.
                    var renderRatio = Math.Max(0, remainingWidth) / sum;

                    foreach (var star in starColumns)
                    {
                        var column = star.Item1;
                        var width = star.Item2 * renderRatio;

                        // _columns[column] is guaranteed to exist, because GetColumnInfo above
                        // cached every star column it returned.
                        if (_columns[column].RenderWidth != width)
                        {
                            _columns[column].RenderWidth = width;
                        }
                    }
                }
            }
        }

        private double GetColumnRenderWidth(int column)
        {
            ColumnInfo info;

            if (_columns.TryGetValue(column, out info))
            {
                return info.GetRenderWidth();
            }
            // Uncached columns render at the default width, the same rule the offset sums use.
            return DefaultColumn.Width.Value;
        }

        private double GetRowRenderHeight(int row)
        {
            RowInfo info;

            if (_rows.TryGetValue(row, out info))
            {
                return info.GetRenderHeight();
            }
            return DefaultRow.Height.Value;
        }

        internal Rect GetCellPosition(GridCellsPanelRange displayRange, GridCellsPanelRange range)
        {
            // Positions are relative to the start of the display range, so a cell before it gets a
            // negative coordinate.
            var x = GetColumnOffset(displayRange.Column, range.Column);
            var y = GetRowOffset(displayRange.Row, range.Row);
            // The width sums every spanned column, so a merged range covers all its columns.
            var width = range.Columns.Sum(i => GetColumnRenderWidth(i));
            var height = range.Rows.Sum(i => GetRowRenderHeight(i));

            return new Rect(x, y, width, height);
        }

        internal int GetRowAtPosition(GridCellsPanelRange displayRange, double position, bool floor)
        {
            double y = 0;

            // This is a linear scan from the start of the display range. The cost grows with the
            // row index, which matters with the default 10000 rows.
            for (int i = displayRange.Row; i < displayRange.Row + displayRange.RowsCount; i++)
            {
                double h = GetRowRenderHeight(i);
                // Floor mode returns the row containing the position. A position exactly on a
                // boundary belongs to the row above.
                if (floor && y + h >= position)
                {
                    return i;
                }
                else
                {
                    y += h;
                    // Ceiling mode returns the index just past the row that reaches the position,
                    // which is an exclusive end.
                    if (!floor && y >= position)
                    {
                        return i + 1;
                    }
                }
            }

            // A position past the last row gives the exclusive end of the display range.
            return displayRange.Row + displayRange.RowsCount;
        }

        internal int GetRowAtPosition(GridCellsPanelRange displayRange, double position)
        {
            double y = 0;
            for (int i = displayRange.Row; i < displayRange.Row + displayRange.RowsCount; i++)
            {
                double h = GetRowRenderHeight(i);
                // A position maps to the row whose midpoint it has not passed, giving the
                // insertion index for drag-and-drop. Example: with rows of 38, position 20 maps to
                // index 1 relative to the start.
                if (y + h / 2 >= position)
                {
                    return i;
                }
                y += h;
            }
            return displayRange.Row + displayRange.RowsCount;
        }

        internal int GetColumnAtPosition(GridCellsPanelRange displayRange, double position, bool floor)
        {
            double x = 0;

            for (int i = displayRange.Column; i < displayRange.Column + displayRange.ColumnsCount; i++)
            {
                double w = GetColumnRenderWidth(i);

                if (floor && x + w >= position)
                {
                    return i;
                }
                else
                {
                    x += w;
                    if (!floor && x >= position)
                    {
                        return i + 1;
                    }
                }
            }

            return displayRange.Column + displayRange.ColumnsCount;
        }

        internal int GetColumnAtPosition(GridCellsPanelRange displayRange, double position)
        {
            double x = 0;

            for (int i = displayRange.Column; i < displayRange.Column + displayRange.ColumnsCount; i++)
            {
                double w = GetColumnRenderWidth(i);
                // Midpoint rule, as for rows: this returns the column before which a dragged item
                // would be inserted.
                if (x + w / 2 >= position)
                {
                    return i;
                }
                x += w;
            }
            return displayRange.Column + displayRange.ColumnsCount;
        }

        internal GridCellsPanelRange GetCellsInViewport(GridCellsPanelRange displayRange, Rect viewport)
        {
            var row1 = GetRowAtPosition(displayRange, viewport.Top, true); //first row partially visible
            var row2 = GetRowAtPosition(displayRange, viewport.Bottom, false); // first row completely invisible
            var col1 = GetColumnAtPosition(displayRange, viewport.Left, true); //first column partially visible
            var col2 = GetColumnAtPosition(displayRange, viewport.Right, false); // first column completely invisible

            // The ends are clamped to the display range, so counts never go past it. An empty
            // viewport can give a count of zero.
            return new GridCellsPanelRange(row1, col1, Math.Min(displayRange.Row + displayRange.RowsCount, row2) - row1, Math.Min(displayRange.Column + displayRange.ColumnsCount, col2) - col1);
        }
        #endregion

        internal IEnumerable<Tuple<int, RowInfo>> EnumerateRows(int from, int count)
        {
            // Hidden rows are skipped. A lookup may cache a row and notify the grid as a side
            // effect.
            for (int i = from; i < from + count; i++)
            {
                var row = GetRowInfo(i);

                if (row.IsVisible)
                {
                    yield return new Tuple<int, RowInfo>(i, row);
                }
            }
            yield break;
        }

        internal IEnumerable<Tuple<int, ColumnInfo>> EnumerateColumns(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                var column = this.GetColumnInfo(i);

                if (column.IsVisible)
                {
                    yield return new Tuple<int, ColumnInfo>(i, column);
                }
            }
            yield break;
        }

        #region cell content

        /// <summary>
        /// Gets a count of frozen rows in header and cell areas.
        /// </summary>
        /// <returns>The count of frozen rows.</returns>
        public virtual int GetFrozenRows()
        {
            // Header rows are always frozen. The grid's FrozenRows is clamped to
            // 0..CellsRowsCount, so a negative or oversized value is safe.
            return this.ColumnHeaderRowsCount + Math.Max(0, Math.Min(this.CellsRowsCount, this.Grid.FrozenRows));
        }

        /// <summary>
        /// Gets a count of frozen columns in header and cell areas.
        /// </summary>
        /// <returns>The count of frozen columns.</returns>
        public virtual int GetFrozenColumns()
        {
            // Row header columns are always frozen. FrozenColumns is clamped the same way as
            // FrozenRows.
            return this.RowHeaderColumnsCount + Math.Max(0, Math.Min(this.CellsColumnsCount, this.Grid.FrozenColumns));
        }

        internal void RevertCell(GridCellsPanelRange range, GridCellView cell)
        {
            var res = this.ConvertToPanelRange(range);

            this.RevertSelectionState(res.Item1.Value, res.Item2, cell);
        }

        internal void PrepareCell(GridCellsPanelRange range, GridCellView cell)
        {
            var res = this.ConvertToPanelRange(range);

            // The selection colours are applied after PrepareCell, so they override the plain
            // background it sets.
            this.PrepareCell(res.Item1.Value, res.Item2, cell);
            this.ApplySelectionState(res.Item1.Value, res.Item2, cell);
        }

        internal object GetCellContentType(GridCellsPanelRange range)
        {
            var res = this.ConvertToPanelRange(range);

            return GetCellContentType(res.Item1.Value, res.Item2);
        }

        internal FrameworkElement CreateCellContent(GridCellsPanelRange range, object cellContentType)
        {
            var res = this.ConvertToPanelRange(range);

            return this.CreateCellContent(res.Item1.Value, res.Item2, cellContentType);
        }

        internal void BindCellContent(GridCellsPanelRange range, FrameworkElement cellContent)
        {
            var res = this.ConvertToPanelRange(range);

            this.BindCellContent(res.Item1.Value, res.Item2, cellContent);
        }

        internal void UnbindCellContent(GridCellsPanelRange range, FrameworkElement cellContent)
        {
            var res = this.ConvertToPanelRange(range);

            this.UnbindCellContent(res.Item1.Value, res.Item2, cellContent);
        }

        internal string GetCellText(GridCellsPanelRange range)
        {
            var res = this.ConvertToPanelRange(range);

            return this.GetCellText(res.Item1.Value, res.Item2);
        }

        internal void SetCellValue(GridCellsPanelRange range, object value)
        {
            var res = this.ConvertToPanelRange(range);

            this.SetCellValue(res.Item1.Value, res.Item2, value);
        }

        /// <summary>
        /// Indicates whether the specified cell is prepared.
        /// </summary>
        /// <remarks>
        /// <para>The base implementation changes cell view colors. 
        /// We recommended to call base implementation when using this method from outer factory object.</para>
        /// </remarks>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of prepared cell (full size of header for header cell).</param>
        /// <param name="cell">The cell view that contains prepared cell.</param>
        public virtual void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            // The inner factory prepares first, and then this level overwrites the background and
            // borders for each cell type.
            if (this.InnerFactory != null)
            {
                this.InnerFactory.PrepareCell(cellType, range, cell);
            }

            if (cellType == GridCellType.Cell)
            {
                // Only the right and bottom borders are drawn, so adjacent cells never draw a
                // shared line twice.
                cell.Background = this.Grid.RowBackground;
                cell.BorderBrush = this.Grid.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(0, 0, this.Grid.ShowVerticalGridLines ? this.Grid.ActualGridLinesWidth : 0, this.Grid.ShowHorizontalGridLines ? this.Grid.ActualGridLinesWidth : 0);
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                cell.Background = this.Grid.ColumnHeaderBackground;
                // Headers fall back to the cell gridline brush when no header brush is set.
                cell.BorderBrush = this.Grid.ActualHeaderGridLinesBrush ?? this.Grid.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(0, 0, this.Grid.ShowHeadersVerticalGridLines ? this.Grid.ActualGridLinesWidth : 0, this.Grid.ShowHeadersHorizontalGridLines ? this.Grid.ActualGridLinesWidth : 0);
            }
            else if (cellType == GridCellType.RowHeader)
            {
                cell.BorderBrush = this.Grid.ActualHeaderGridLinesBrush ?? this.Grid.ActualGridLinesBrush;
                cell.Background = this.Grid.RowHeaderBackground;
                cell.BorderThickness = ThicknessEx.Create(0, 0, this.Grid.ShowHeadersVerticalGridLines ? this.Grid.ActualGridLinesWidth : 0, this.Grid.ShowHeadersHorizontalGridLines ? this.Grid.ActualGridLinesWidth : 0);
            }
            else if (cellType == GridCellType.TopLeft)
            {
                cell.Background = this.Grid.TopLeftCellBackground ?? this.Grid.ColumnHeaderBackground;
                cell.BorderBrush = this.Grid.ActualHeaderGridLinesBrush ?? this.Grid.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(0, 0, this.Grid.ShowHeadersVerticalGridLines ? this.Grid.ActualGridLinesWidth : 0, this.Grid.ShowHeadersHorizontalGridLines ? this.Grid.ActualGridLinesWidth : 0);
            }
        }

        /// <summary>
        /// Provides the type of cell content to cell area.
        /// </summary>
        /// <remarks>
        /// <para>Usually, an implementation of this method should call <see cref="M:CreateCellContent"/> and pass the result to an implementation of <see cref="M:BindCellContent"/>.</para>
        /// </remarks>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of prepared cell (full size of header for header cell).</param>
        /// <returns>The type of provided cell content or null.</returns>
        public virtual object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            if (InnerFactory != null)
            {
                return this.InnerFactory.GetCellContentType(cellType, range);
            }
            // A non-null type with null content from CreateCellContent gives an empty cell that
            // still shows gridlines.
            return typeof(object); // used to display gridlines only
        }

        /// <summary>
        /// Creates new cell content as <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of prepared cell (full size of header for header cell).</param>
        /// <param name="cellContentType">The type of cell content.</param>
        /// <returns>New created cell content.</returns>
        public virtual FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            if (InnerFactory != null)
            {
                return this.InnerFactory.CreateCellContent(cellType, range, cellContentType);
            }
            return null; // used to display gridlines only
        }

        /// <summary>
        /// Binds a values, that represent an image of specific cell, to the cell content.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of prepared cell (full size of header for header cell).</param>
        /// <param name="cellContent">The cell content that contains binded values.</param>
        public virtual void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            if (this.InnerFactory != null)
            {
                this.InnerFactory.BindCellContent(cellType, range, cellContent);
                return;
            }
        }

        /// <summary>
        /// Unbinds values, represented the image of specified cell, from the cell content.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of prepared cell (full size of header for header cell).</param>
        /// <param name="cellContent">The cell content that contains binded values.</param>
        public virtual void UnbindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            if (this.InnerFactory != null)
            {
                this.InnerFactory.UnbindCellContent(cellType, range, cellContent);
                return;
            }
        }

        /// <summary>
        /// Gets a string used as displayed value of the cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of specified cell (full size of header for header cell).</param>
        /// <returns>The displayed value of specified cell.</returns>
        public virtual string GetCellText(GridCellType cellType, GridCellRange range)
        {
            return null;
        }

        /// <summary>
        /// Sets a new value to cell area.
        /// </summary>
        /// <remarks>
        /// <para>This method usually invoked when <see cref="Grid.ItemsSource"/> is <see langword="null"/> 
        /// or when <see cref="Grid.ItemsSource"/> is an array of cell values.</para>
        /// </remarks>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of specified cell.</param>
        /// <param name="value">New setting value.</param>
        public virtual void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
        }

        internal bool AllowEditing(GridCellsPanelRange range)
        {
            var res = this.ConvertToPanelRange(range);
            // Only data cells can be edited. Header and top-left ranges are rejected before the
            // override is asked.
            if (res.Item1 != GridCellType.Cell)
            {
                return false;
            }

            return this.AllowEditing(res.Item2);
        }

        /// <summary>
        /// Indicates whether the specified cell can be edited.
        /// </summary>
        /// <param name="range">The range of row and column index of specified cell (full size of header for header cell).</param>
        /// <returns>True if the specified cell can be edited, False - otherwise.</returns>
        public virtual bool AllowEditing(GridCellRange range)
        {
            // Without an inner factory, editing is off by default.
            return InnerFactory != null ? this.InnerFactory.AllowEditing(range) : false;
        }

        /// <summary>
        /// Creates an instance of cell editor.
        /// </summary>
        /// <remarks>
        /// <para>The implementation should return <see cref="ComboBox"/> when cell has choices and return input control when it is not. 
        /// The editor becomes a cell content when cell is edited.</para>
        /// </remarks>
        /// <param name="range">The range of row and column index of specified cell.</param>
        /// <returns>Cell editor contol.</returns>
        public virtual FrameworkElement CreateCellEditor(GridCellRange range)
        {
            return this.InnerFactory != null ? this.InnerFactory.CreateCellEditor(range) : null;
        }

        /// <summary>
        /// Allows it to take some action when cell is changed.
        /// </summary>
        /// <param name="range">The range of row and column index of specified cell (full size of header for header cell).</param>
        /// <param name="editor">The editor that is attached to the specified cell.</param>
        /// <param name="editCancelled">Indicates whether the current editing is cancelled.</param>
        public virtual void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
        {
            if (this.InnerFactory != null)
            {
                InnerFactory.OnEditEnded(range, editor, editCancelled);
                return;
            }
        }
        #endregion

        internal void ShiftRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                // Keys are moved from highest to lowest so that moving key k to k+count never
                // overwrites an entry that has not moved yet. The list is a snapshot so the
                // dictionary can be changed during the loop.
                foreach (int key in _rows.Keys.OrderByDescending(i => i).ToList())
                {
                    RowInfo info;

                    if (key >= startingIndex && _rows.TryGetValue(key, out info))
                    {
                        _rows.Remove(key);
                        // Example: inserting 2 at index 5 moves cached row 7 to 9 and row 5 to 7.
                        // Rows below 5 are unchanged.
                        _rows[key + count] = info;
                    }
                }
            }
        }

        internal void ShiftColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                // Descending order is used for the same reason as in ShiftRows.
                foreach (int key in _columns.Keys.OrderByDescending(i => i).ToList())
                {
                    ColumnInfo info;

                    if (key >= startingIndex && _columns.TryGetValue(key, out info))
                    {
                        _columns.Remove(key);
                        _columns[key + count] = info;
                    }
                }
            }
        }

        internal void ShrinkRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                // The removed indices are dropped first. Then the rows after them are moved down
                // in ascending order, so each target slot is already empty.
                for (int i = startingIndex; i < startingIndex + count; i++)
                {
                    _rows.Remove(i);
                }
                foreach (int key in _rows.Keys.OrderBy(i => i).ToList())
                {
                    RowInfo info;

                    if (key >= startingIndex && _rows.TryGetValue(key, out info))
                    {
                        _rows.Remove(key);
                        // Example: removing 2 at index 5 drops 5 and 6 and moves cached row 9 to
                        // 7.
                        _rows[key - count] = info;
                    }
                }
            }
        }

        internal void ShrinkColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                // This works like ShrinkRows: entries are removed, then moved down in ascending
                // order.
                for (int i = startingIndex; i < startingIndex + count; i++)
                {
                    _columns.Remove(i);
                }
                foreach (int key in _columns.Keys.OrderBy(i => i).ToList())
                {
                    ColumnInfo info;

                    if (key >= startingIndex && _columns.TryGetValue(key, out info))
                    {
                        _columns.Remove(key);
                        _columns[key - count] = info;
                    }
                }
            }
        }

        internal void MoveRow(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex)
            {
                return;
            }
            RowInfo oldRowInfo;

            // A default-sized row has no entry. oldRowInfo then stays null, and no entry is
            // written at newIndex.
            _rows.TryGetValue(oldIndex, out oldRowInfo);
            _rows.Remove(oldIndex);
            bool next = newIndex > oldIndex;

            // This walks from just past oldIndex toward newIndex and moves each cached entry one
            // step back toward oldIndex, closing the gap. Example: moving 2 to 5 moves cached 3, 4
            // and 5 to 2, 3 and 4.
            for (int i = next ? oldIndex + 1 : oldIndex - 1; next ? i <= newIndex : i >= newIndex; i += next ? 1 : -1)
            {
                RowInfo info;

                if (_rows.TryGetValue(i, out info))
                {
                    _rows.Remove(i);
                    _rows[i + (next ? -1 : 1)] = info;
                }
            }
            if (oldRowInfo != null)
            {
                // The moved row's cached size goes to its new index. Without this it would stay at
                // the default.
                _rows[newIndex] = oldRowInfo;
            }
        }

        internal void MoveColumn(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex)
            {
                return;
            }
            ColumnInfo oldColumnInfo;

            _columns.TryGetValue(oldIndex, out oldColumnInfo);
            _columns.Remove(oldIndex);
            bool next = newIndex > oldIndex;

            // This uses the same shifting walk as MoveRow.
            for (int i = next ? oldIndex + 1 : oldIndex - 1; next ? i <= newIndex : i >= newIndex; i += next ? 1 : -1)
            {
                ColumnInfo info;

                if (_columns.TryGetValue(i, out info))
                {
                    _columns.Remove(i);
                    _columns[i + (next ? -1 : 1)] = info;
                }
            }
            if (oldColumnInfo != null)
            {
                _columns[newIndex] = oldColumnInfo;
            }
        }

        internal void InvalidateAllRows()
        {
            _rows.Clear();
        }

        internal void InvalidateAllColumns()
        {
            _columns.Clear();
        }

        internal void InvalidateRows(int startingIndex, int count)
        {
            RowInfo row;

            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                if (_rows.TryGetValue(i, out row))
                {
                    _rows.Remove(i);
                }
                // Every row in the range is reported as changed, even if it was not cached.
                // InvalidateColumns reports only cached ones.
                this.Grid.OnRowHeightChanged(i);
            }
        }

        internal void InvalidateColumns(int startingIndex, int count)
        {
            ColumnInfo column;

            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                if (_columns.TryGetValue(i, out column))
                {
                    _columns.Remove(i);
                    this.Grid.OnColumnWidthChanged(i);
                }
            }
        }

        internal void UpdateRowsVisibility(int startingIndex, int count)
        {
            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                RowInfo row;

                // try to remove from cache
                if (_rows.TryGetValue(i, out row))
                {
                    _rows.Remove(i);
                    this.Grid.OnRowHeightChanged(i);
                }

                // try to add into cache
                var position = this.ConvertToPanelRowIndex(i);
                row = this.GetRowInfo(position.Item1, position.Item2);
                // A row that is now default stays out of the cache, since offsets already count it
                // at the default height.
                if (row != this.DefaultRow)
                {
                    _rows[i] = row;
                    this.Grid.OnRowHeightChanged(i);
                }
            }
        }

        internal void UpdateColumnsVisibility(int startingIndex, int count)
        {
            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                ColumnInfo column;

                // try to remove from cache
                if (_columns.TryGetValue(i, out column))
                {
                    _columns.Remove(i);
                    this.Grid.OnColumnWidthChanged(i);
                }

                // try to add into cache
                var position = this.ConvertToPanelColumnIndex(i);
                column = this.GetColumnInfo(position.Item1, position.Item2);
                // Hidden columns compare unequal to DefaultColumn (IsVisible is part of equality),
                // so they are cached and render at width 0.
                if (column != this.DefaultColumn)
                {
                    _columns[i] = column;
                    this.Grid.OnColumnWidthChanged(i);
                }
            }
        }

        #region cell selection

        /// <summary>
        /// Applies right (normal) appearance for cell when new selection is applying.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of specified cell (full size of header for header cell).</param>
        /// <param name="cell">The cell at specified range.</param>
        protected virtual void RevertSelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            if (cellType == GridCellType.Cell)
            {
                // This restores the grid's base brushes for data cells. Header cells keep whatever
                // PrepareCell set.
                ApplyBrushes(cell, this.Grid.Background, this.Grid.Foreground, false);
            }
        }

        /// <summary>
        /// Applies appearance for cell when it is in visible range but not prepared.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The range of row and column index of specified cell (full size of header for header cell).</param>
        /// <param name="cell">The cell at specified range.</param>

        protected virtual void ApplySelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            if (cellType == GridCellType.Cell)
            {
                var isSelected = this.Grid.GetSelectedState(range) == GridSelectedState.Selected;
                // The cursor cell is any cell range that intersects the cursor range, so a merged
                // range counts when it overlaps the cursor.
                var isCellSelected = range.Intersects(this.Grid.CursorRange);
                // While a cell is edited, only its background changes. The editor's foreground is
                // left untouched.
                var isEditing = this.Grid.EditorRange == range;

                if (isSelected)
                {
                    if (isCellSelected)
                    {
                        ApplyBrushes(cell,
                            this.Grid.ActualCursorBackground ?? this.Grid.SelectionBackground,
                            this.Grid.CursorForeground ?? this.Grid.SelectionForeground ?? this.Grid.Foreground ?? ColorEx.ThemeForegroundColor,
                            isEditing);
                    }
                    else
                    {
                        ApplyBrushes(cell,
                            this.Grid.SelectionBackground,
                            this.Grid.SelectionForeground ?? this.Grid.Foreground ?? ColorEx.ThemeForegroundColor,
                            isEditing);
                    }
                }
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                // -1 asks for the selection state of the whole column.
                if (this.Grid.GetSelectedState(-1, range.Column) == GridSelectedState.Selected
                    && this.Grid.ColumnHeaderSelectedBackground != null)
                {
                    ApplyBrushes(cell, this.Grid.ColumnHeaderSelectedBackground, this.Grid.SelectionForeground ?? this.Grid.Foreground, false);
                }
            }
            else if (cellType == GridCellType.RowHeader)
            {
                // -1 asks for the selection state of the whole row.
                if (this.Grid.GetSelectedState(range.Row, -1) == GridSelectedState.Selected
                    && this.Grid.RowHeaderSelectedBackground != null)
                {
                    ApplyBrushes(cell, this.Grid.RowHeaderSelectedBackground, this.Grid.SelectionForeground ?? this.Grid.Foreground, false);
                }
            }
        }

        private void ApplyBrushes(GridCellView cell, Brush background, Brush foreground, bool isEditing)
        {
            cell.SetBackgroundColor(background);

            // Foreground is applied only to group-row and TextBlock content. Other content keeps
            // its own colour.
            if (!isEditing)
            {
                var groupRowCell = cell.Content as GridGroupRowCell;

                if (groupRowCell != null)
                {
                    groupRowCell.GroupTextColor = foreground;
                }
                var cellContent = cell.Content as TextBlock;

                if (cellContent != null)
                {
                    cellContent.Foreground = foreground;
                }
            }
        }
        #endregion

        #region drag&drop

        internal bool CanDragColumn(int column)
        {
            // Columns inside the top-left frozen header panel can never be dragged.
            if (column < this.Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount)
            {
                return false;
            }

            var position = ConvertToPanelColumnIndex(column);

            return this.CanDragColumn(position.Item1, position.Item2);
        }

        internal bool CanDropColumn(int from, int to)
        {
            if (to < this.Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount)
            {
                return false;
            }

            var fromP = ConvertToPanelColumnIndex(from);
            var toP = ConvertToPanelColumnIndex(to);

            // A drop is allowed only within the same area. Header columns cannot move into the
            // cell area, and cell columns cannot move into the header.
            return (fromP.Item1 == toP.Item1) && this.CanDropColumn(fromP.Item1, fromP.Item2, toP.Item2);
        }

        internal bool CanDragRow(int row)
        {
            if (row < this.Grid.TopLeftHeaderPanel.DisplayRange.RowsCount)
            {
                return false;
            }

            var position = ConvertToPanelRowIndex(row);

            return this.CanDragRow(position.Item1, position.Item2);
        }

        internal bool CanDropRow(int from, int to)
        {
            if (to < this.Grid.TopLeftHeaderPanel.DisplayRange.RowsCount)
            {
                return false;
            }

            var fromP = ConvertToPanelRowIndex(from);
            var toP = ConvertToPanelRowIndex(to);

            return (fromP.Item1 == toP.Item1) && this.CanDropRow(fromP.Item1, fromP.Item2, toP.Item2);
        }

        internal async Task DropColumnAsync(int from, int to)
        {
            var panelFrom = ConvertToPanelColumnIndex(from);
            var panelTo = ConvertToPanelColumnIndex(to);

            // A drop that crosses areas is silently ignored.
            if (panelFrom.Item1 == panelTo.Item1)
            {
                await this.DropColumnAsync(panelFrom.Item1, panelFrom.Item2, panelTo.Item2);
            }
        }

        internal async Task DropRowAsync(int from, int to)
        {
            var panelFrom = ConvertToPanelRowIndex(from);
            var panelTo = ConvertToPanelRowIndex(to);

            if (panelFrom.Item1 == panelTo.Item1)
            {
                await this.DropRowAsync(panelFrom.Item1, panelFrom.Item2, panelTo.Item2);
            }
        }

        /// <summary>
        /// Indicates whether the column at specified index can be dragged.
        /// </summary>
        /// <param name="isHeader">True if column is situated in header.</param>
        /// <param name="column">The index of the column.</param>
        /// <returns>True if the column can be dragged, False - otherwise.</returns>
        protected internal virtual bool CanDragColumn(bool isHeader, int column)
        {
            return false;
        }

        /// <summary>
        /// Indicates whether the column can be dropped at new index.
        /// </summary>
        /// <param name="isHeader">True if column is situated in header.</param>
        /// <param name="from">The index of the column to drop.</param>
        /// <param name="to">New index of the column.</param>
        /// <returns>True if column can be dropped at specified index, False - otherwise.</returns>
        protected internal virtual bool CanDropColumn(bool isHeader, int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Indicates whether the row at specified index can be dragged.
        /// </summary>
        /// <param name="isHeader">True if row is situated in header.</param>
        /// <param name="row">The index of the row.</param>
        /// <returns>True if the row can be dragged, False - otherwise.</returns>
        protected internal virtual bool CanDragRow(bool isHeader, int row)
        {
            return false;
        }

        /// <summary>
        /// Indicates whether the row can be dropped at new index.
        /// </summary>
        /// <param name="isHeader">True if row is situated in header.</param>
        /// <param name="from">The index of the row to drop.</param>
        /// <param name="to">New index of the row.</param>
        /// <returns>True if row can be dropped at specified index, False - otherwise.</returns>
        protected internal virtual bool CanDropRow(bool isHeader, int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Allows it to take some action when column is dropped.
        /// </summary>
        /// <remarks>
        /// <para>The common implementation moves a column from one index to another.</para>
        /// </remarks>
        /// <param name="isHeader">True if column is situated in header.</param>
        /// <param name="from">The index of the column to drop.</param>
        /// <param name="to">New index of the column.</param>
        /// <returns>The task that is waiting for completing the action.</returns>
        protected internal virtual Task DropColumnAsync(bool isHeader, int from, int to)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Allows it to take some action when row is dropped.
        /// </summary>
        /// <remarks>
        /// <para>The common implementation moves a row from one index to another.</para>
        /// </remarks>
        /// <param name="isHeader">True if row is situated in header.</param>
        /// <param name="from">The index of the row to drop.</param>
        /// <param name="to">New index of the row.</param>
        /// <returns>The task that is waiting for completing the action.</returns>
        protected internal virtual Task DropRowAsync(bool isHeader, int from, int to)
        {
            return Task.FromResult(true);
        }
        #endregion

        internal Tuple<GridCellType?, GridCellRange> ConvertToPanelRange(GridCellsPanelRange range)
        {
            if (range == null)
            {
                return new Tuple<GridCellType?, GridCellRange>(null, null);
            }
            // The grid has four areas set by the header counts. Example: with one header row and
            // one header column, global (0,0) is TopLeft, (0,3) is ColumnHeader, (4,0) is
            // RowHeader, and (4,3) is Cell at local (3,2).
            var cellType = range.Row >= this.ColumnHeaderRowsCount
                ? (range.Column >= this.RowHeaderColumnsCount ? GridCellType.Cell : GridCellType.RowHeader)
                : (range.Column >= this.RowHeaderColumnsCount ? GridCellType.ColumnHeader : GridCellType.TopLeft);
            // The type comes from the range's top-left corner only. A range crossing an area
            // boundary is labelled by its start.
            var row = range.Row - (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : this.ColumnHeaderRowsCount);
            var col = range.Column - (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : this.RowHeaderColumnsCount);
            // GridCellRange holds an inclusive end, while GridCellsPanelRange holds a count, hence
            // the -1.
            var row2 = row + range.RowsCount - 1;
            var col2 = col + range.ColumnsCount - 1;

            return new Tuple<GridCellType?, GridCellRange>(cellType, new GridCellRange(row, col, row2, col2));
        }

        internal GridCellsPanelRange ConvertToGlobalRange(GridCellType? cellType, GridCellRange range)
        {
            if (range == null)
            {
                // A null range means the whole area of the given type. An unknown or null type
                // gives null.
                switch (cellType)
                {
                    case GridCellType.Cell:
                        return new GridCellsPanelRange(this.ColumnHeaderRowsCount, this.RowHeaderColumnsCount, this.CellsRowsCount, this.CellsColumnsCount);
                    case GridCellType.ColumnHeader:
                        return new GridCellsPanelRange(0, this.RowHeaderColumnsCount, this.ColumnHeaderRowsCount, this.CellsColumnsCount);
                    case GridCellType.RowHeader:
                        return new GridCellsPanelRange(this.ColumnHeaderRowsCount, 0, this.CellsRowsCount, this.RowHeaderColumnsCount);
                    case GridCellType.TopLeft:
                        return new GridCellsPanelRange(0, 0, this.ColumnHeaderRowsCount, this.RowHeaderColumnsCount);
                }
                return null;
            }

            // A null type with a non-null range is treated as a data-cell range.
            cellType = cellType ?? GridCellType.Cell;
            var rows = range.Row + (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : this.ColumnHeaderRowsCount);
            var columns = range.Column + (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : this.RowHeaderColumnsCount);
            // Inclusive ends become counts. Example: Row 3 to Row2 5 gives 3 rows.
            var rows2 = range.Row2 - range.Row + 1;
            var columns2 = range.Column2 - range.Column + 1;

            return new GridCellsPanelRange(rows, columns, rows2, columns2);
        }

        internal int ConvertToGlobalRow(bool isHeader, int row)
        {
            return (isHeader ? 0 : this.ColumnHeaderRowsCount) + row;
        }

        internal int ConvertToGlobalColumn(bool isHeader, int col)
        {
            return (isHeader ? 0 : this.RowHeaderColumnsCount) + col;
        }

        internal Tuple<bool, int> ConvertToPanelColumnIndex(int column)
        {
            // Indices below the row header column count are header-local. Others are shifted to be
            // 0-based in the cell area.
            var isHeader = column < this.RowHeaderColumnsCount;

            return new Tuple<bool, int>(isHeader, isHeader ? column : column - this.RowHeaderColumnsCount);
        }

        internal Tuple<bool, int> ConvertToPanelRowIndex(int row)
        {
            var isHeader = row < this.ColumnHeaderRowsCount;

            return new Tuple<bool, int>(isHeader, isHeader ? row : row - this.ColumnHeaderRowsCount);
        }

        internal bool IsValidRange(GridCellsPanelRange range)
        {
            return range.Row + range.RowsCount <= this.RowsCount && range.Column + range.ColumnsCount <= this.ColumnsCount;
        }

        /// <summary>
        /// Represents the size and appearance of a column or its range in a <see cref="GridCellFactoryBase"/> instance.
        /// </summary>
        public class ColumnInfo
        {
            internal GridLength Width;
            internal double MinWidth;
            internal double MaxWidth;
            internal double DesiredWidth;
            internal double RenderWidth;
            internal bool IsVisible;

            /// <summary>
            /// Initializes a new instance of the <see cref="ColumnInfo"/> class.
            /// </summary>
            /// <param name="width">Width of the column.</param>
            /// <param name="minWidth">Minimum width of the column.</param>
            /// <param name="maxWidth">Maximum width of the column.</param>
            /// <param name="isVisible">If true, the column will be visible.</param>
            public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
            {
                // A negative or infinite minimum becomes 0. NaN is kept and means no minimum
                // everywhere below.
                if (minWidth < 0 || double.IsInfinity(minWidth))
                {
                    minWidth = 0;
                }
                // A negative maximum means no limit.
                if (maxWidth < 0)
                {
                    maxWidth = double.PositiveInfinity;
                }
                if (width.IsAbsolute)
                {
                    // An absolute width is clamped to the max first and then to the min, so when
                    // min is greater than max, min wins.
                    if (DoubleEx.IsFinite(maxWidth) && maxWidth < width.Value)
                    {
                        width = new GridLength(maxWidth);
                    }
                    if (!double.IsNaN(minWidth) && minWidth > width.Value)
                    {
                        width = new GridLength(minWidth);
                    }
                }
                this.Width = width;
                this.MinWidth = minWidth;
                this.MaxWidth = maxWidth;
                this.IsVisible = isVisible;
            }

            internal double GetDesiredWidth()
            {
                if (!this.IsVisible)
                {
                    return 0;
                }
                if (this.Width.IsAbsolute)
                {
                    return this.Width.Value;
                }
                // An auto or star column takes the larger of its minimum and its measured desired
                // width.
                return Math.Max(double.IsNaN(this.MinWidth) ? this.DesiredWidth : this.MinWidth, this.DesiredWidth);
            }

            internal double GetRenderWidth()
            {
                if (!this.IsVisible)
                {
                    return 0;
                }
                if (this.Width.IsAbsolute)
                {
                    return this.Width.Value;
                }
                // limitedWith is the lower bound: MinWidth, or DesiredWidth when MinWidth is NaN.
                var limitedWith = double.IsNaN(this.MinWidth) ? this.DesiredWidth : this.MinWidth;

                if (this.Width.IsAuto)
                {
                    return Math.Max(limitedWith, this.DesiredWidth);
                }
                // A star column uses RenderWidth set by ComputeStarColumns, but never less than
                // its minimum.
                return Math.Max(limitedWith, this.RenderWidth);
            }

            internal bool SaveDesiredWidth(double width)
            {
                if (this.Width.IsAbsolute)
                {
                    return false;
                }
                // A star column with a real minimum does not record a desired width. Its size
                // comes from star distribution.
                if (this.Width.IsStar && !double.IsNaN(this.MinWidth))
                {
                    return false;
                }
                double limit = double.IsNaN(this.MinWidth) ? 0 : this.MinWidth;
                // The stored size only grows. A measurement at or below the minimum or the current
                // value is ignored, and false means no change to report.
                if (width <= limit || width <= this.DesiredWidth)
                {
                    return false;
                }
                this.DesiredWidth = width;
                return true;
            }

            /// <summary>
            /// Determines whether the specified <see cref="object" /> is equal to this instance.
            /// </summary>
            /// <param name="obj">The object to compare.</param>
            /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance, otherwise <c>false</c>.</returns>
            public override bool Equals(object obj)
            {
                var colInfo = obj as ColumnInfo;

                if (colInfo != null)
                {
                    // Equality is by value through operator ==, not by reference. DesiredWidth and
                    // RenderWidth are not compared, so measured state does not affect cache
                    // membership.
                    return colInfo == this;
                }
                return false;
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
            public override int GetHashCode()
            {
                // The hash uses the same four fields as equality.
                return Width.GetHashCode() ^ MinWidth.GetHashCode() ^ MaxWidth.GetHashCode() ^ IsVisible.GetHashCode();
            }

            /// <summary>
            /// Performs an equality check on two <see cref="ColumnInfo" /> objects.
            /// </summary>
            /// <param name="a">The first instance.</param>
            /// <param name="b">The second instance.</param>
            /// <returns><c>true</c> if instances are equal.</returns>
            public static bool operator ==(ColumnInfo a, ColumnInfo b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }
                if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                {
                    return false;
                }
                // NaN minimums and infinite maximums count as equal. Otherwise, default-like
                // entries with NaN would never match and would always be cached.
                return GridLengthEx.IsSame(a.Width, b.Width)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MinWidth, b.MinWidth)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxWidth, b.MaxWidth)
                    && a.IsVisible == b.IsVisible;
            }

            /// <summary>
            /// Performs an inequality check on two <see cref="ColumnInfo" /> objects.
            /// </summary>
            /// <param name="a">The first instance.</param>
            /// <param name="b">The second instance.</param>
            /// <returns><c>true</c> if the instances are inequal, <c>false</c> if instances are equal.</returns>
            public static bool operator !=(ColumnInfo a, ColumnInfo b)
            {
                return !(a == b);
            }
        }

        /// <summary>
        /// Represents the size and appearance of a row or its range in a <see cref="GridCellFactoryBase"/> instance.
        /// </summary>
        public class RowInfo
        {
            internal GridLength Height;
            internal double MinHeight;
            internal double MaxHeight;
            internal double DesiredHeight;
            internal bool IsVisible;

            /// <summary>
            /// Initializes a new instance of the <see cref="RowInfo"/> class.
            /// </summary>
            /// <param name="height">Height of the row.</param>
            /// <param name="minHeight">Minimum height of the row.</param>
            /// <param name="maxHeight">Maximum height of the row.</param>
            /// <param name="isVisible">If true, the row will be visible.</param>
            public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
            {
                if (minHeight < 0 || double.IsInfinity(minHeight))
                {
                    minHeight = 0;
                }
                if (maxHeight < 0)
                {
                    maxHeight = double.PositiveInfinity;
                }
                // Rows do not support star sizing. A star height becomes 38 before clamping.
                if (height.IsStar)
                {
                    height = new GridLength(38d);
                }
                if (height.IsAbsolute)
                {
                    if (DoubleEx.IsFinite(maxHeight) && maxHeight < height.Value)
                    {
                        height = new GridLength(maxHeight);
                    }
                    if (!double.IsNaN(minHeight) && minHeight > height.Value)
                    {
                        height = new GridLength(minHeight);
                    }
                }
                this.Height = height;
                this.MinHeight = minHeight;
                this.MaxHeight = maxHeight;
                this.IsVisible = isVisible;
            }

            internal double GetDesiredHeight()
            {
                if (!this.IsVisible)
                {
                    return 0;
                }
                if (this.Height.IsAbsolute)
                {
                    return this.Height.Value;
                }
                return Math.Max(double.IsNaN(this.MinHeight) ? this.DesiredHeight : this.MinHeight, this.DesiredHeight);
            }

            internal double GetRenderHeight()
            {
                if (!this.IsVisible)
                {
                    return 0;
                }
                if (this.Height.IsAbsolute)
                {
                    return this.Height.Value;
                }
                var limitedHeigth = double.IsNaN(this.MinHeight) ? this.DesiredHeight : this.MinHeight;
            
                if (this.Height.IsAuto)
                {
                    return Math.Max(limitedHeigth, this.DesiredHeight);
                }
                // A non-absolute row that is not auto falls back to its minimum, or 0.
                // DesiredHeight is not used in that case.
                return Math.Max(limitedHeigth, 0);
            }

            internal bool SaveDesiredHeight(double height)
            {
                if (this.Height.IsAbsolute)
                {
                    return false;
                }
                // As for columns, the stored height only grows, and changes at or below the
                // minimum are ignored.
                double limit = double.IsNaN(this.MinHeight) ? 0 : this.MinHeight;
                if (height <= limit || height <= this.DesiredHeight)
                {
                    return false;
                }
                this.DesiredHeight = height;
                return true;
            }

            /// <summary>
            /// Determines whether the specified <see cref="object" /> is equal to this instance.
            /// </summary>
            /// <param name="obj">The object to compare.</param>
            /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance, otherwise <c>false</c>.</returns>
            public override bool Equals(object obj)
            {
                var colInfo = obj as RowInfo;

                if (colInfo != null)
                {
                    return colInfo == this;
                }
                return false;
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
            public override int GetHashCode()
            {
                return Height.GetHashCode() ^ MinHeight.GetHashCode() ^ MaxHeight.GetHashCode() ^ IsVisible.GetHashCode();
            }

            /// <summary>
            /// Performs an equality check on two <see cref="RowInfo" /> objects.
            /// </summary>
            /// <param name="a">The first instance.</param>
            /// <param name="b">The second instance.</param>
            /// <returns><c>true</c> if instances are equal.</returns>
            public static bool operator ==(RowInfo a, RowInfo b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }
                if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                {
                    return false;
                }
                // Value equality with NaN and infinity treated as equal. DesiredHeight is left
                // out, so measurements do not affect caching.
                return GridLengthEx.IsSame(a.Height, b.Height)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MinHeight, b.MinHeight)
                    && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxHeight, b.MaxHeight)
                    && a.IsVisible == b.IsVisible;
            }

            /// <summary>
            /// Performs an inequality check on two <see cref="RowInfo" /> objects.
            /// </summary>
            /// <param name="a">The first instance.</param>
            /// <param name="b">The second instance.</param>
            /// <returns><c>true</c> if the instances are inequal, <c>false</c> if instances are equal.</returns>
            public static bool operator !=(RowInfo a, RowInfo b)
            {
                return !(a == b);
            }
        }
    }
}
