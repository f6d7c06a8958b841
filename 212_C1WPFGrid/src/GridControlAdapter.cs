using C1.DataCollection;
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Defines the contract for customizing <see cref="C1GridControl"/>, mapping the internal
    /// grid's representation to the desired data structure and raising the proper notifications when changed.
    /// </summary>
    public class GridControlAdapter
    {
        /// <summary>
        /// Set only through the internal Grid setter. Many members dereference it without a null
        /// check, so they must not run before an owner is assigned.
        /// </summary>
        private C1GridControl _grid;
        private RowInfo _defaultRowInfo;
        private ColumnInfo _defaultColumnInfo;

        internal const double DEFAULT_ROW_HEIGHT = 35;
        internal const double DEFAULT_ROW_MINHEIGHT = 0;
        internal const double DEFAULT_ROW_MAXHEIGHT = double.PositiveInfinity;

        internal const double DEFAULT_COLUMN_MINWIDTH = 0;
        internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;
        /// <summary>
        /// This is static and not const, so it can be changed at run time. Changes affect every
        /// adapter that builds its defaults afterwards.
        /// </summary>
        internal static double DEFAULT_COLUMN_WIDTH = 150;

        /// <summary>
        /// Desired and render sizes are kept in separate lists. GetDesiredExtentSize sums desired
        /// sizes, while offsets and hit testing sum render sizes. Star columns can make the two
        /// differ.
        /// </summary>
        private C1LengthList _rowsDesiredSizes;
        private C1LengthList _rowsRenderSizes;
        /// <summary>
        /// The list is sparse and filled lazily by GetActualRowInfo. A null slot means "not asked
        /// yet", not "default".
        /// </summary>
        private C1DynamicList<RowInfo> _rows;

        private C1LengthList _columnsDesiredSizes;
        private C1LengthList _columnsRenderSizes;
        private C1DynamicList<ColumnInfo> _columns;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridControlAdapter"/> class.
        /// </summary>
        protected internal GridControlAdapter()
        {
        }

        /// <summary>
        /// Gets the grid owner of this adapter.
        /// </summary>
        public C1GridControl Grid
        {
            get => _grid;
            internal set
            {
                _grid = value;
                // The order matters: both Changing notifications go out before either Changed. The
                // Reset handling in OnRowsChanged and OnColumnsChanged then rebuilds the size
                // caches, which only reads RowsCount and ColumnsCount once Grid is non-null.
                OnRowsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                OnColumnsChanging(GridControlAdapterNotifyChange.CreateResetChange());
                OnRowsChanged(GridControlAdapterNotifyChange.CreateResetChange());
                OnColumnsChanged(GridControlAdapterNotifyChange.CreateResetChange());
            }
        }

        /// <summary>
        /// Returns a value that indicates whether this <see cref="GridControlAdapter"/> is same as the specified one.
        /// It supports overrides to consider linked adapters.
        /// </summary>
        /// <param name="adapter">The <see cref="GridControlAdapter"/> object to compare with.</param>
        protected internal virtual bool Contains(GridControlAdapter adapter)
        {
            return this == adapter;
        }

        /// <summary>
        /// Covers every row and column, whatever NavigableRange returns.
        /// </summary>
        internal GridControlRange FullRange
        {
            get => new GridControlRange(0, 0, RowsCount, ColumnsCount);
        }

        /// <summary>
        /// Returns the columns count of the adapter.
        /// </summary>
        public virtual int ColumnsCount => 1000 * 10;

        /// <summary>
        /// Returns the rows count of the adapter.
        /// </summary>
        public virtual int RowsCount => 1000 * 10;

        /// <summary>
        /// Returns the actually navigable range of the adapter.
        /// This is the actual range, containing the viewport, used to navigate the grid cells (via keyboard or mouse)
        /// and calculate scrollbar's position and size. To make the grid infinite, it must be defined as that in adapter.
        /// </summary>
        public virtual GridControlRange NavigableRange
        {
            get => new GridControlRange(0, 0, RowsCount, ColumnsCount);
        }

        /// <summary>
        /// Checks whether the specified range is within the rows and columns of the adapter.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> to check.</param>
        internal bool IsValidRange(GridControlRange range)
        {
            // This only checks the upper bounds. For example, a range starting at row 9990 with 10
            // rows fits the default 10000 rows, but 11 rows would not. Negative starts are not
            // rejected here.
            return range.Row + range.RowsCount <= RowsCount && range.Column + range.ColumnsCount <= ColumnsCount;
        }

        /// <summary>
        /// Returns the default column configuration.
        /// </summary>
        public ColumnInfo DefaultColumn
        {
            get
            {
                // The default is cached on first use and dropped when a Dimension change with
                // index -1 arrives, so overrides of GetDefaultColumn are re-queried only then.
                if (_defaultColumnInfo == null)
                {
                    _defaultColumnInfo = GetDefaultColumn();
                    // The default must be absolute. Auto or star widths would break the pixel
                    // estimate in GetColumnAtPosition, which divides by DefaultColumn.Width.Value.
                    if (!_defaultColumnInfo.Width.IsAbsolute)
                    {
                        _defaultColumnInfo.Width = new GridLength(DEFAULT_COLUMN_WIDTH);
                    }
                    // Forced visible, because a hidden default would give every unconfigured
                    // column zero width.
                    _defaultColumnInfo.IsVisible = true;
                }
                return _defaultColumnInfo;
            }
        }

        /// <summary>
        /// Returns the default row configuration.
        /// </summary>
        public RowInfo DefaultRow
        {
            get
            {
                if (_defaultRowInfo == null)
                {
                    _defaultRowInfo = GetDefaultRow();
                    // Same rule as for columns. GetRowAtPosition divides by
                    // DefaultRow.Height.Value, so the default height must be an absolute pixel
                    // value.
                    if (!_defaultRowInfo.Height.IsAbsolute)
                    {
                        _defaultRowInfo.Height = new GridLength(DEFAULT_ROW_HEIGHT);
                    }
                    _defaultRowInfo.IsVisible = true;
                }
                return _defaultRowInfo;
            }
        }

        /// <summary>
        /// Gets the default column configuration.
        /// This should be the configuration applied when the column at the specified index doesn't have a
        /// specific configuration. Overloading is required to customize the default column configuration.
        /// </summary>
        public virtual ColumnInfo GetDefaultColumn()
        {
            return new ColumnInfo(new GridLength(DEFAULT_COLUMN_WIDTH), DEFAULT_COLUMN_MINWIDTH, DEFAULT_COLUMN_MAXWIDTH, true);
        }

        /// <summary>
        /// Gets the default row configuration.
        /// This should be the configuration applied when the row at the specified index doesn't have a
        /// specific configuration. Overloading is required to customize the default row configuration.
        /// </summary>
        public virtual RowInfo GetDefaultRow()
        {
            return new RowInfo(new GridLength(DEFAULT_ROW_HEIGHT), DEFAULT_ROW_MINHEIGHT, DEFAULT_ROW_MAXHEIGHT, true);
        }

        /// <summary>
        /// Gets the column at the specified index, or returns the default configuration (<see cref="DefaultColumn"/>) if no specific configuration is available.
        /// </summary>
        /// <param name="column">The column index.</param>
        protected internal virtual ColumnInfo GetColumnInfo(int column)
        {
            // Overrides that return a per-index configuration are cached by GetActualColumnInfo.
            // The adapter does not re-query them until a change notification clears that index.
            return DefaultColumn;
        }

        /// <summary>
        /// Gets the row at the specified index, or returns the default configuration (<see cref="DefaultRow"/>) if no specific configuration is available.
        /// </summary>
        /// <param name="row">The row index.</param>
        protected internal virtual RowInfo GetRowInfo(int row)
        {
            return DefaultRow;
        }

        /// <summary>
        /// Defines the actual range to be used at that grid location. Can be used to implement spanning (merged cells).
        /// </summary>
        /// <param name="range">The default <see cref="GridControlRange"/> at that grid location.</param>
        protected internal virtual GridControlRange GetMergedRange(GridControlRange range)
        {
            return range;
        }

        /// <summary>
        /// Determines whether the cell at the specified column can be resized to fit its content.
        /// Only called for cells with <see cref="GridLength.Auto"/> width or <see cref="GridLength.Star"/> with <see cref="GridControlAdapter.ColumnInfo.MinWidth"/> >= 0.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="column">The column index of the cell.</param>
        protected internal virtual bool CanSetColumnWidth(int row, int column)
        {
            return false;
        }

        /// <summary>
        /// Stores the desired width for the column at the specified index and raises the <see cref="ColumnsChanged"/> notification.
        /// </summary>
        /// <param name="column">The column index.</param>
        /// <param name="width">The desired <see cref="GridLength.Auto"/> width for the cell.</param>
        protected internal virtual void SetColumnWidth(int column, double width)
        {
            OnColumnsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(column));
        }

        /// <summary>
        /// Determines whether the cell at the specified row can be resized to fit its content.
        /// Only called for cells with <see cref="GridLength.Auto"/> height or <see cref="GridLength.Star"/> with <see cref="GridControlAdapter.RowInfo.MinHeight"/> >= 0.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="column">The column index of the cell.</param>
        protected internal virtual bool CanSetRowHeight(int row, int column)
        {
            return false;
        }

        /// <summary>
        /// Stores the desired height for the row at the specified index and raises the <see cref="RowsChanged"/> notification.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="height">The desired <see cref="GridLength.Auto"/> height for the cell.</param>
        protected internal virtual void SetRowHeight(int row, double height)
        {
            OnRowsChanged(GridControlAdapterNotifyChange.CreateDimensionChange(row));
        }

        /// <summary>
        /// Called when any cell in the specified <paramref name="range"/> has its size calculated (<see cref="PrepareCell(GridControlRange, GridControlCellView, Thickness)"/>),
        /// considering the <see cref="GridLength.Star"/> size, desired size, render size, etc. If the grid has extra space, the size may be different.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> which had its size recalculated.</param>
        protected internal virtual bool SaveDesiredCellSize(GridControlRange range)
        {
            return false;
        }

        /// <summary>
        /// Lazily fetches and caches the configuration for a column. On first access it also seeds
        /// the desired and render size lists. The grid is told about a width change only when the
        /// stored render width actually differed, so unchanged columns do not trigger relayout.
        /// </summary>
        internal ColumnInfo GetActualColumnInfo(int column)
        {
            var info = _columns[column];
            if (info == null)
            {
                info = GetColumnInfo(column);
                _columns[column] = info;
                _columnsDesiredSizes[column] = info.DesiredWidth;
                // SetItem returns a non-zero value when the stored length changed. The lists are
                // seeded with the default render width, so a column matching the default produces
                // no notification.
                if (_columnsRenderSizes.SetItem(column, info.RenderWidth) != 0)
                {
                    _grid.OnColumnWidthChanged(column, 1);
                }
            }

            return info;
        }

        /// <summary>
        /// Row counterpart of GetActualColumnInfo with the same caching and notification rules.
        /// </summary>
        internal RowInfo GetActualRowInfo(int row)
        {
            var info = _rows[row];
            if (info == null)
            {
                info = GetRowInfo(row);
                _rows[row] = info;
                _rowsDesiredSizes[row] = info.DesiredHeight;
                if (_rowsRenderSizes.SetItem(row, info.RenderHeight) != 0)
                {
                    _grid.OnRowHeightChanged(row, 1);
                }
            }

            return info;
        }

        /// <summary>
        /// Gets the column offset relative to the first column.
        /// </summary>
        /// <param name="column">The column to get offset.</param>
        public double GetColumnOffset(int column)
        {
            return GetColumnOffset(0, column);
        }

        /// <summary>
        /// Gets the column offset from the specified column index to another.
        /// </summary>
        /// <param name="fromColumn">The source column to get offset.</param>
        /// <param name="toColumn">The destination column to get offset.</param>
        public double GetColumnOffset(int fromColumn, int toColumn)
        {
            // Offsets are differences of cumulative sums. With 150-pixel columns,
            // GetColumnOffset(2, 5) is 450. If fromColumn is greater than toColumn, the result is
            // negative.
            return _columnsRenderSizes.GetOffset(toColumn) - _columnsRenderSizes.GetOffset(fromColumn);
        }

        /// <summary>
        /// Gets the row offset relative to the first row.
        /// </summary>
        /// <param name="row">The row to get offset.</param>
        public double GetRowOffset(int row)
        {
            return GetRowOffset(0, row);
        }

        /// <summary>
        /// Gets the row offset from the specified row index to another.
        /// </summary>
        /// <param name="fromRow">The source row to get offset.</param>
        /// <param name="toRow">The destination row to get offset.</param>
        public double GetRowOffset(int fromRow, int toRow)
        {
            return _rowsRenderSizes.GetOffset(toRow) - _rowsRenderSizes.GetOffset(fromRow);
        }

        /// <summary>
        /// A null range means the full range. An empty range returns a zero Size before any list is
        /// read.
        /// </summary>
        internal Size GetDesiredExtentSize(GridControlRange range = null)
        {
            if (range?.IsEmpty == true)
            {
                return default(Size);
            }

            range = range == null ? FullRange : range;
            var c0 = range.Column;
            var cn = c0 + range.ColumnsCount;

            var r0 = range.Row;
            var rn = r0 + range.RowsCount;

            // Desired sizes, not render sizes, are used here. The result is the size the content
            // asks for, before star distribution.
            var height = _rowsDesiredSizes.GetOffset(rn) - _rowsDesiredSizes.GetOffset(r0);
            return new Size(_columnsDesiredSizes.GetOffset(cn) - _columnsDesiredSizes.GetOffset(c0), height);
        }

        internal double GetExtentWidth(GridControlRange range)
        {
            return GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
        }

        internal double GetExtentHeight(GridControlRange range)
        {
            return GetRowOffset(range.Row, range.Row + range.RowsCount);
        }

        internal Size GetExtentSize(GridControlRange range)
        {
            return new Size(GetExtentWidth(range), GetExtentHeight(range));
        }

        /// <summary>
        /// Only runs when the overridable SaveDesiredCellSize(range) opts in. Merged ranges
        /// spanning several columns never update column widths, and multi-row ranges never update
        /// row heights, because their size cannot be attributed to one index.
        /// </summary>
        internal void SaveDesiredCellSize(GridControlRange range, Size desiredSize)
        {
            if (SaveDesiredCellSize(range))
            {
                if (range.IsSingleColumn)
                {
                    // This reads the raw cache without fetching, so a column that was never
                    // realized is skipped instead of being created here.
                    var c = _columns[range.Column];

                    // SaveDesiredWidth only grows a value. A smaller measurement returns false and
                    // leaves the lists and the grid untouched.
                    if (c?.SaveDesiredWidth(desiredSize.Width) == true)
                    {
                        _columnsDesiredSizes.SetItem(range.Column, c.DesiredWidth);
                        _columnsRenderSizes.SetItem(range.Column, c.RenderWidth);
                        _grid.OnColumnWidthChanged(range.Column, 1);
                    }
                }

                if (range.IsSingleRow)
                {
                    var r = _rows[range.Row];

                    if (r?.SaveDesiredHeight(desiredSize.Height) == true)
                    {
                        _rowsDesiredSizes.SetItem(range.Row, r.DesiredHeight);
                        _rowsRenderSizes.SetItem(range.Row, r.RenderHeight);
                        _grid.OnRowHeightChanged(range.Row, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the rendered width of the column at the specified index.
        /// </summary>
        /// <param name="column">The column index.</param>
        public double GetColumnRenderWidth(int column)
        {
            return _columnsRenderSizes[column];
        }

        /// <summary>
        /// Gets the rendered height of the row at the specified index.
        /// </summary>
        /// <param name="row">The row index.</param>
        public double GetRowRenderHeight(int row)
        {
            return _rowsRenderSizes[row];
        }

        /// <summary>
        /// X and Y are relative to the top-left of displayRange, while width and height sum every
        /// row and column in range. A merged range therefore gets its full spanned size.
        /// </summary>
        internal Rect GetCellPosition(GridControlRange displayRange, GridControlRange range)
        {
            var x = GetColumnOffset(displayRange.Column, range.Column);
            var y = GetRowOffset(displayRange.Row, range.Row);
            var width = range.Columns.Sum(i => GetColumnRenderWidth(i));
            var height = range.Rows.Sum(i => GetRowRenderHeight(i));
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Gets the row index at the specified position in viewport.
        /// </summary>
        /// <param name="displayRange">The <see cref="GridControlRange"/> that rendered the grid.</param>
        /// <param name="position">The offset position in viewport relative to the first displayed row.</param>
        /// <param name="floor">Whether the rendering rounds to nearest floor, typically <c>true</c> for forefront cells edges and <c>false</c> for behind cells.</param>
        internal int GetRowAtPosition(GridControlRange displayRange, double position, bool floor = true)
        {
            // Starting guess for the row, which assumes every row has the default height. For
            // example, position 100 with a 35-pixel default gives index 2. The loops below walk
            // forward or backward from this guess using the real heights, so the guess only
            // affects speed.
            var startIndex = MathEx.Between(displayRange.Row, displayRange.Row + displayRange.RowsCount, (int)Math.Floor(position / DefaultRow.Height.Value), true);
            var buffer = GetRowOffset(displayRange.Row, startIndex);

            // The guess is at or above the true row, so the search walks forward.
            if (position >= buffer)
            {
                for (var i = startIndex; i < displayRange.Row + displayRange.RowsCount; i++)
                {
                    var height = GetRowRenderHeight(i);
                    // With floor, the row whose bottom edge reaches the position is returned. A
                    // position exactly on a boundary belongs to the upper row.
                    if (floor && buffer + height >= position)
                    {
                        return i;
                    }

                    buffer += height;
                    // Without floor, the index after the row that reaches the position is
                    // returned, which suits an exclusive end bound.
                    if (!floor && buffer >= position)
                    {
                        return i + 1;
                    }
                }

                // Positions past the last displayed row clamp to the exclusive end of
                // displayRange.
                return displayRange.Row + displayRange.RowsCount;
            }
            else
            {
                // The guess overshot, so the search walks backward, subtracting heights until the
                // position is reached.
                for (var i = startIndex; i > displayRange.Row; i--)
                {
                    var height = GetRowRenderHeight(i - 1);
                    if (!floor && buffer - height <= position)
                    {
                        return i;
                    }

                    buffer -= height;
                    if (floor && buffer <= position)
                    {
                        return i - 1;
                    }
                }

                // Positions before the first displayed row clamp to its index.
                return displayRange.Row;
            }
        }

        /// <summary>
        /// Gets the column index at the specified position in viewport.
        /// </summary>
        /// <param name="displayRange">The <see cref="GridControlRange"/> that rendered the grid.</param>
        /// <param name="position">The offset position in viewport relative to the first displayed column.</param>
        /// <param name="floor">Whether the rendering rounds to nearest floor, typically <c>true</c> for forefront cells edges and <c>false</c> for behind cells.</param>
        internal int GetColumnAtPosition(GridControlRange displayRange, double position, bool floor = true)
        {
            // Same search as GetRowAtPosition, seeded with the default column width. The loops
            // correct the guess with the actual render widths.
            var startIndex = MathEx.Between(displayRange.Column, displayRange.Column + displayRange.ColumnsCount, (int)Math.Floor(position / DefaultColumn.Width.Value), true);
            var buffer = GetColumnOffset(displayRange.Column, startIndex);

            if (position >= buffer)
            {
                for (var i = startIndex; i < displayRange.Column + displayRange.ColumnsCount; i++)
                {
                    var width = GetColumnRenderWidth(i);
                    if (floor && buffer + width >= position)
                    {
                        return i;
                    }

                    buffer += width;
                    if (!floor && buffer >= position)
                    {
                        return i + 1;
                    }
                }

                return displayRange.Column + displayRange.ColumnsCount;
            }
            else
            {
                for (var i = startIndex; i > displayRange.Column; i--)
                {
                    var width = GetColumnRenderWidth(i - 1);
                    if (!floor && buffer - width <= position)
                    {
                        return i;
                    }

                    buffer -= width;
                    if (floor && buffer <= position)
                    {
                        return i - 1;
                    }
                }

                return displayRange.Column;
            }
        }

        /// <summary>
        /// The start uses floor and the end uses the exclusive search, so partly visible cells at
        /// both edges are included. The end is capped to displayRange so the counts never run past
        /// it.
        /// </summary>
        internal GridControlRange GetCellsInViewport(GridControlRange displayRange, Rect viewport)
        {
            var r0 = GetRowAtPosition(displayRange, viewport.Top, true);
            var rn = GetRowAtPosition(displayRange, viewport.Bottom, false);

            var c0 = GetColumnAtPosition(displayRange, viewport.Left, true);
            var cn = GetColumnAtPosition(displayRange, viewport.Right, false);

            return new GridControlRange(r0, c0, Math.Min(displayRange.Row + displayRange.RowsCount, rn) - r0, Math.Min(displayRange.Column + displayRange.ColumnsCount, cn) - c0);
        }

        /// <summary>
        /// Hidden rows are skipped but still fetched, so iterating also populates the cache and
        /// size lists for them.
        /// </summary>
        internal IEnumerable<(int row, RowInfo rowInfo)> EnumerateRows(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                var info = GetActualRowInfo(i);
                if (info.IsVisible)
                {
                    yield return (i, info);
                }
            }
        }

        internal IEnumerable<(int column, ColumnInfo rowInfo)> EnumerateColumns(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                var info = GetActualColumnInfo(i);
                if (info.IsVisible)
                {
                    yield return (i, info);
                }
            }
        }

        /// <summary>
        /// Distributes the width left in the viewport among visible star columns after the frozen
        /// area. It does nothing unless a cached column has a star width, so star columns that have
        /// never been realized do not trigger it.
        /// </summary>
        internal void ComputeStarColumns()
        {
            // GetItems(true) is taken to list only populated cache entries, since Item2 is
            // dereferenced without a null check.
            if (_columns.GetItems(true).Any(ci => ci.Item2.Width.IsStar))
            {
                var starColumns = new List<(int, ColumnInfo)>();
                var viewportWidth = Grid.ViewportWidth;
                var frozenColumns = GetFrozenColumns();

                // The loop stops once fixed columns have used all the viewport width. Star columns
                // after that point are not collected and keep their previous render width.
                for (int i = 0; viewportWidth > 0 && i < ColumnsCount; i++)
                {
                    var info = GetActualColumnInfo(i);
                    if (info.IsVisible)
                    {
                        // Frozen star columns are treated as fixed. Their current render width is
                        // subtracted instead of receiving a share.
                        if (i >= frozenColumns && info.Width.IsStar)
                        {
                            starColumns.Add((i, info));
                            continue;
                        }

                        // This uses RenderWidth, so auto columns take their measured or default
                        // width and frozen star columns take whatever width they last had.
                        viewportWidth -= info.RenderWidth;
                    }
                }

                if (starColumns.Count > 0)
                {
                    // Example: a 600-pixel viewport with one fixed 150-pixel column and stars 1*
                    // and 2*. That leaves 450 for 3 stars, so 150 per star.
                    var starColumnSize = CalculateStarColumnSize(starColumns, viewportWidth);
                    for (int i = 0; i < starColumns.Count; i++)
                    {
                        var starColumn = starColumns[i];
                        var isLast = i == starColumns.Count - 1;

                        // A finite MinWidth is a floor. The last star column takes all the
                        // remaining width instead of a rounded share, so rounding never leaves a
                        // gap or an overflow. In the example, the 1* column gets 150 and the 2*
                        // column gets the remaining 300.
                        var renderWidth = Math.Max(
                            starColumn.Item2.MinWidth.IsFinite() ? starColumn.Item2.MinWidth : 0,
                            isLast ? viewportWidth : Math.Round(starColumn.Item2.Width.Value * starColumnSize) // Round to avoid clipping;
                        );

                        // The render size list is written only when the stored width changed, to
                        // avoid redundant list updates.
                        if (starColumn.Item2.SaveRenderWidth(renderWidth))
                        {
                            _columnsRenderSizes[starColumn.Item1] = renderWidth;
                        }

                        // Subtracts the width actually stored, which may be a MinWidth above the
                        // share. Later columns, especially the last, then see the reduced
                        // remainder.
                        viewportWidth -= starColumn.Item2.RenderWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pixels per star. Columns whose MinWidth exceeds their share are pulled out
        /// one at a time and their MinWidth is reserved. Example: stars 1* and 1* with 100 pixels
        /// left, and the first has MinWidth 80. A share of 50 is below 80, so 80 is reserved and
        /// the other column gets 20 per star.
        /// </summary>
        private static double CalculateStarColumnSize(IEnumerable<(int, ColumnInfo)> starColumns, double viewportWidth)
        {
            var danglingColumns = new List<(int, ColumnInfo)>(starColumns);

            while (true)
            {
                // Reserving minimums can use up all the space. Every remaining star then gets a
                // size of 0 and is held only by its MinWidth in ComputeStarColumns.
                if (viewportWidth < 0)
                {
                    return 0;
                }

                // If every column is removed, totalStars is 0 and the division yields an infinity
                // or NaN on the next pass. This can only happen when viewportWidth is still
                // non-negative.
                var totalStars = danglingColumns.Sum(p => p.Item2.Width.Value);
                var starColumnSize = Math.Max(0, viewportWidth) / totalStars;
                var removed = false;

                foreach (var danglingColumn in danglingColumns)
                {
                    var wouldWidth = danglingColumn.Item2.Width.Value * starColumnSize;
                    if (danglingColumn.Item2.MinWidth > wouldWidth)
                    {
                        // The column's render width is reset so ComputeStarColumns always stores a
                        // fresh value for it, and its MinWidth then applies through Math.Max.
                        danglingColumn.Item2.SaveRenderWidth(0);
                        viewportWidth -= danglingColumn.Item2.MinWidth;
                        danglingColumns.Remove(danglingColumn);
                        removed = true;
                        // Breaking restarts the outer loop. This avoids modifying the list while
                        // enumerating it, and the share is recomputed after each removal.
                        break;
                    }
                }

                if (!removed)
                {
                    return starColumnSize;
                }
            }
        }

        /// <summary>
        /// Clears the saved star share on every cached column, so the next ComputeStarColumns pass
        /// recomputes all of them.
        /// </summary>
        private void ResetStarColumns()
        {
            foreach (var columnInfo in _columns.GetItems(true))
            {
                columnInfo.Item2.SaveRenderWidth(0);
            }
        }
        #region Frozen

        /// <summary>
        /// Returns the number of horizontal frozen panes of the sheet.
        /// </summary>
        public virtual int GetFrozenRows()
        {
            return 0;
        }

        /// <summary>
        /// Returns the number of vertical frozen panes of the sheet.
        /// </summary>
        public virtual int GetFrozenColumns()
        {
            return 0;
        }

        /// <summary>
        /// Returns whether the horizontal freezing separator (freezing line) should be visible.
        /// </summary>
        public virtual bool IsHorizontalFreezingSeparatorVisible()
        {
            return false;
        }

        /// <summary>
        /// Returns whether the vertical freezing separator (freezing line) should be visible.
        /// </summary>
        public virtual bool IsVerticalFreezingSeparatorVisible()
        {
            return false;
        }

        internal void OnFrozenRowsChanged()
        {
            _grid.OnFrozenRowsChanged();
        }

        internal void OnFrozenColumnsChanged()
        {
            // Changing the frozen count moves columns in or out of the star distribution, so the
            // shares saved earlier are no longer valid.
            ResetStarColumns(); // Viewport width might change if scrollbar moved
            _grid.OnFrozenColumnsChanged();
        }

        #endregion

        /// <summary>
        /// Order matters. The cell is first reset, then styled, and only then given selection.
        /// ApplySelectionState merges on top of the style that PrepareCell sets, so the reverse
        /// order would lose the cell style.
        /// </summary>
        internal void PrepareCell(GridControlRange range, GridControlCellView cell, bool applySelection, Thickness internalBorders)
        {
            // Cells are reused for other ranges, so values from a previous use must be cleared
            // first.
            RevertCell(range, cell);
            PrepareCell(range, cell, internalBorders);

            if (applySelection)
            {
                ApplySelectionState(range, cell);
            }

            UpdateMouseOver(range, cell);
        }

        internal void UpdateMouseOver(GridControlRange range, GridControlCellView cell)
        {
            cell.IsMouseOver = IsMouseOverRange(range);
        }

        /// <summary>
        /// Applied when a <see cref="GridControlCellView"/> is rendering or updating and should be reset to its original state, as <see cref="PrepareCell(GridControlRange, GridControlCellView, Thickness)"/> and
        /// <see cref="ApplySelectionState(GridControlRange, GridControlCellView)"/> are called without guarantee of order.
        /// </summary>
        /// <param name="range">The cells range in the grid.</param>
        /// <param name="cell">The target presenter to be reset.</param>
        public virtual void RevertCell(GridControlRange range, GridControlCellView cell)
        {
            cell.ClearValue(Control.BackgroundProperty);
        }

        /// <summary>
        /// Applies styles, theme, layout and anything else required to the target <see cref="GridControlCellView"/> for its <see cref="GridControlRange"/>.
        /// It's typically used to apply the cell style to the cells' presenters, for example.
        /// </summary>
        /// <param name="range">The cells range in the grid.</param>
        /// <param name="cell">The target presenter which is applied for style.</param>
        /// <param name="internalBorders">Whether the top, right, bottom and left borders should be customized according to the actual layout, present at this moment.</param>
        public virtual void PrepareCell(GridControlRange range, GridControlCellView cell, Thickness internalBorders)
        {
            // The Vertical grid-lines flag feeds the first and third thickness arguments, and the
            // Horizontal flag feeds the second and fourth.
            var isHorizontal = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Vertical);
            var isVertical = Grid.GridLinesVisibility.HasFlag(GridLinesVisibility.Horizontal);

            cell.BorderBrush = Grid.GridLinesBrush;
            // Multiplying by internalBorders lets the caller zero out individual sides for the
            // current layout.
            cell.BorderThickness = ThicknessEx.Create(isHorizontal ? Grid.GridLinesWidth : 0, isVertical ? Grid.GridLinesWidth : 0, isHorizontal ? Grid.GridLinesWidth : 0, isVertical ? Grid.GridLinesWidth : 0).Multiply(internalBorders);

            cell.SetStyle(Grid.ActualSellaRex);
        }

        /// <summary>
        /// Returns the type of cell for the specified range.
        /// If the type is anything different from <c>typeof(object)</c>, the user is required to override <see cref="GridControlAdapter.CreateCell(GridControlRange, object)"/>
        /// and may override <see cref="GridControlAdapter.BindCell(GridControlRange, GridControlCellView)"/> and <see cref="GridControlAdapter.UnbindCell(GridControlRange, GridControlCellView)"/>.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> to return the cell kind.</param>
        public virtual object GetCellKind(GridControlRange range)
        {
            return typeof(object);
        }

        /// <summary>
        /// Returns a <see cref="GridControlCellView"/> of the specified <paramref name="cellContentType"/> and for the specified <paramref name="range"/>.
        /// The <paramref name="cellContentType"/> is the value returned by <see cref="GridControlAdapter.GetCellKind(GridControlRange)"/>.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> to return a corresponding cell.</param>
        /// <param name="cellContentType">The type of cell required.</param>
        public virtual GridControlCellView CreateCell(GridControlRange range, object cellContentType)
        {
            return new GridControlCellView();
        }

        /// <summary>
        /// Bind the data context of the specified <see cref="GridControlCellView"/> to its <paramref name="range"/>.
        /// It's called when the <paramref name="cell"/> is being reused to show another content, typically by other overloads.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> from which the cell content is being reused;</param>
        /// <param name="cell">The <see cref="GridControlCellView"/> to be bound, whose instance can't be changed.</param>
        public virtual void BindCell(GridControlRange range, GridControlCellView cell)
        {
        }

        /// <summary>
        /// Unbind the data context of the specified <see cref="GridControlCellView"/> from its <paramref name="range"/>.
        /// It's called when the <paramref name="cell"/> is being reused to show another content, typically by other overloads.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> from which the cell content is being reused;</param>
        /// <param name="cell">The <see cref="GridControlCellView"/> to be unbound, whose instance can't be changed.</param>
        public virtual void UnbindCell(GridControlRange range, GridControlCellView cell)
        {
        }

        /// <summary>
        /// Returns the text of the cell at the specified range.
        /// </summary>
        /// <param name="range">The cell range.</param>
        public virtual string GetCellText(GridControlRange range)
        {
            return null;
        }

        /// <summary>
        /// Handles target cell value updating.
        /// </summary>
        public virtual void SetCellValue(GridControlRange range, object value)
        {
        }

        /// <summary>
        /// Determines whether a cell can be edited.
        /// </summary>
        /// <param name="range">The cell range to test.</param>
        public virtual bool AllowEditing(GridControlRange range)
        {
            return false;
        }

        /// <summary>
        /// Creates a cell editor instance.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> to return an editor.</param>
        public virtual FrameworkElement CreateCellEditor(GridControlRange range)
        {
            return null;
        }

        /// <summary>
        /// Called when a cell editor has ended editing.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> that contain the editor.</param>
        /// <param name="editor">The editor that has ended editing.</param>
        /// <param name="editCancelled">Whether the editing has canceled.</param>
        public virtual void OnEditEnded(GridControlRange range, FrameworkElement editor, bool editCancelled)
        {
        }

        /// <summary>
        /// Occurs before editing begins in the cell whose <see cref="GridControlRange"/> is in <see cref="GridControlEditEventArgs"/>.
        /// </summary>
        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e)
        {
            _grid.OnBeginningEdit(e);
        }

        /// <summary>
        /// Occurs before an editing element is shown for a cell, whose <see cref="GridControlRange"/> is in <see cref="GridControlEditEventArgs"/>.
        /// Use this event to customize the editing element, for example, to display specific content or populate a list control into the cell's editing element.
        /// </summary>
        protected internal virtual void OnPrepareCellForEdit(GridControlEditEventArgs e)
        {
            _grid.OnPrepareCellForEdit(e);
        }

        /// <summary>
        /// Occurs before editing ends in the cell whose <see cref="GridControlRange"/> is in <see cref="GridControlEditEventArgs"/>.
        /// </summary>
        protected internal virtual void OnCellEditEnding(GridControlEditEventArgs e)
        {
            _grid.OnCellEditEnding(e);
        }

        /// <summary>
        /// Occurs after editing ends in the cell whose <see cref="GridControlRange"/> is in <see cref="GridControlEditEventArgs"/>.
        /// </summary>
        protected internal virtual void OnCellEditEnded(GridControlEditEventArgs e)
        {
            _grid.OnCellEditEnded(e);
        }

        internal event EventHandler<GridControlAdapterNotifyChange> RowsChanging;

        internal event EventHandler<GridControlAdapterNotifyChange> RowsChanged;

        internal event EventHandler<GridControlAdapterNotifyChange> ColumnsChanging;

        internal event EventHandler<GridControlAdapterNotifyChange> ColumnsChanged;

        protected internal virtual void OnRowsChanging(GridControlAdapterNotifyChange change)
        {
            RowsChanging?.Invoke(this, change);
        }

        protected internal virtual void OnRowsChanged(GridControlAdapterNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    ShiftRows(change.NewStartingIndex, change.NewItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    ShrinkRows(change.OldStartingIndex, change.OldItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    // An equal-size replace keeps positions, so only the affected slots are
                    // cleared. A size change removes and reinserts so later indexes shift.
                    if (change.OldItemsCount == change.NewItemsCount)
                    {
                        InvalidateRows(change.OldStartingIndex, change.OldItemsCount);
                    }
                    else
                    {
                        ShrinkRows(change.OldStartingIndex, change.OldItemsCount);
                        ShiftRows(change.NewStartingIndex, change.NewItemsCount);
                    }
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    MoveRows(change.OldStartingIndex, change.NewStartingIndex, change.NewItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    InvalidateAllRows();
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    UpdateRowsVisibility(change.NewStartingIndex, change.NewItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    // Index -1 marks a change to the default row. The cached default is dropped
                    // and every row size is rebuilt from the new default.
                    if (change.NewStartingIndex == -1)
                    {
                        _defaultRowInfo = null;
                        InvalidateAllRows();
                    }
                    else
                    {
                        // Only one row is cleared; the change carries a single index.
                        InvalidateRows(change.NewStartingIndex, 1);
                    }
                    break;
            }

            RowsChanged?.Invoke(this, change);
        }

        protected internal void OnColumnsChanging(GridControlAdapterNotifyChange change)
        {
            ColumnsChanging?.Invoke(this, change);
        }

        protected internal void OnColumnsChanged(GridControlAdapterNotifyChange change)
        {
            switch (change.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    ShiftColumns(change.NewStartingIndex, change.NewItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Remove:
                    ShrinkColumns(change.OldStartingIndex, change.OldItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Replace:
                    // An equal-size replace keeps positions, so only the affected slots are
                    // cleared. A size change removes and reinserts so later indexes shift.
                    if (change.OldItemsCount == change.NewItemsCount)
                    {
                        InvalidateColumns(change.OldStartingIndex, change.OldItemsCount);
                    }
                    else
                    {
                        ShrinkColumns(change.OldStartingIndex, change.OldItemsCount);
                        ShiftColumns(change.NewStartingIndex, change.NewItemsCount);
                    }
                    break;

                case GridControlAdapterNotifyChangeAction.Move:
                    MoveColumns(change.OldStartingIndex, change.NewStartingIndex, change.NewItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Reset:
                    InvalidateAllColumns();
                    break;

                case GridControlAdapterNotifyChangeAction.Visibility:
                    UpdateColumnsVisibility(change.NewStartingIndex, change.NewItemsCount);
                    break;

                case GridControlAdapterNotifyChangeAction.Dimension:
                    if (change.NewStartingIndex == -1)
                    {
                        _defaultColumnInfo = null;
                        InvalidateAllColumns();
                    }
                    else
                    {
                        InvalidateColumns(change.NewStartingIndex, 1);
                    }
                    break;
            }

            ColumnsChanged?.Invoke(this, change);
        }

        /// <summary>
        /// Inserted slots start empty and are filled by GetActualRowInfo on next access. Counts of
        /// zero or less do nothing.
        /// </summary>
        private void ShiftRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                _rows.InsertRange(startingIndex, count);
                _rowsDesiredSizes.InsertRange(startingIndex, count);
                _rowsRenderSizes.InsertRange(startingIndex, count);
            }
        }

        private void ShiftColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                _columns.InsertRange(startingIndex, count);
                _columnsDesiredSizes.InsertRange(startingIndex, count);
                _columnsRenderSizes.InsertRange(startingIndex, count);
            }
        }

        private void ShrinkRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                _rows.RemoveRange(startingIndex, count);
                _rowsDesiredSizes.RemoveRange(startingIndex, count);
                _rowsRenderSizes.RemoveRange(startingIndex, count);
            }
        }

        private void ShrinkColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                _columns.RemoveRange(startingIndex, count);
                _columnsDesiredSizes.RemoveRange(startingIndex, count);
                _columnsRenderSizes.RemoveRange(startingIndex, count);
            }
        }

        private void MoveRows(int oldIndex, int newIndex, int itemsCount)
        {
            // Moving a range onto itself does nothing, so the three lists are not touched.
            if (oldIndex == newIndex)
            {
                return;
            }

            // All three lists must move together. Otherwise a row's configuration, desired size
            // and render size would belong to different indexes.
            _rows.MoveRange(oldIndex, newIndex, itemsCount);
            _rowsDesiredSizes.MoveRange(oldIndex, newIndex, itemsCount);
            _rowsRenderSizes.MoveRange(oldIndex, newIndex, itemsCount);
        }

        private void MoveColumns(int oldIndex, int newIndex, int itemsCount)
        {
            if (oldIndex == newIndex)
            {
                return;
            }

            _columns.MoveRange(oldIndex, newIndex, itemsCount);
            _columnsDesiredSizes.MoveRange(oldIndex, newIndex, itemsCount);
            _columnsRenderSizes.MoveRange(oldIndex, newIndex, itemsCount);
        }

        private void InvalidateAllRows()
        {
            // With no owner the lists are created empty, so RowsCount and DefaultRow are not
            // queried until a grid exists.
            if (Grid == null)
            {
                _rows = new C1DynamicList<RowInfo>(0, 1000);
                _rowsRenderSizes = new C1LengthList(0, 0, 1000);
                _rowsDesiredSizes = new C1LengthList(0, 0, 1000);
            }
            else
            {
                _rows = new C1DynamicList<RowInfo>(RowsCount, 1000);
                // Every row starts with the default render height. Rows whose actual configuration
                // differs are corrected when first accessed.
                _rowsRenderSizes = new C1LengthList(RowsCount, DefaultRow.RenderHeight, 10);
                // The desired sizes are seeded with the default render height, not a desired
                // height.
                _rowsDesiredSizes = new C1LengthList(RowsCount, DefaultRow.RenderHeight, 10);
            }
        }

        private void InvalidateAllColumns()
        {
            if (Grid == null)
            {
                _columns = new C1DynamicList<ColumnInfo>(0, 1000);
                _columnsRenderSizes = new C1LengthList(0, 0, 1000);
                _columnsDesiredSizes = new C1LengthList(0, 0, 1000);
            }
            else
            {
                _columns = new C1DynamicList<ColumnInfo>(ColumnsCount, 1000);
                _columnsRenderSizes = new C1LengthList(ColumnsCount, DefaultColumn.RenderWidth, 10);
                _columnsDesiredSizes = new C1LengthList(ColumnsCount, DefaultColumn.RenderWidth, 10);
            }
        }

        private void InvalidateRows(int startingIndex, int count)
        {
            _rows.ClearRange(startingIndex, count);
            _rowsRenderSizes.ClearRange(startingIndex, count);
            _rowsDesiredSizes.ClearRange(startingIndex, count);
        }

        private void InvalidateColumns(int startingIndex, int count)
        {
            _columns.ClearRange(startingIndex, count);
            _columnsRenderSizes.ClearRange(startingIndex, count);
            _columnsDesiredSizes.ClearRange(startingIndex, count);
        }

        /// <summary>
        /// The slots are cleared and then refetched right away, instead of lazily. The grid needs
        /// the new render sizes, including 0 for hidden rows, before OnRowHeightChanged runs.
        /// </summary>
        private void UpdateRowsVisibility(int startingIndex, int count)
        {
            _rows.ClearRange(startingIndex, count);
            _rowsRenderSizes.ClearRange(startingIndex, count);
            _rowsDesiredSizes.ClearRange(startingIndex, count);

            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                var info = GetRowInfo(i);
                _rows[i] = info;
                _rowsRenderSizes[i] = info.RenderHeight;
                _rowsDesiredSizes[i] = info.DesiredHeight;
            }

            // The whole range is reported at once, even if only some rows changed visibility.
            _grid.OnRowHeightChanged(startingIndex, count);
        }

        private void UpdateColumnsVisibility(int startingIndex, int count)
        {
            _columns.ClearRange(startingIndex, count);
            _columnsRenderSizes.ClearRange(startingIndex, count);
            _columnsDesiredSizes.ClearRange(startingIndex, count);

            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                var info = GetColumnInfo(i);
                _columns[i] = info;
                _columnsRenderSizes[i] = info.RenderWidth;
                _columnsDesiredSizes[i] = info.DesiredWidth;
            }

            _grid.OnColumnWidthChanged(startingIndex, count);
        }

        /// <summary>
        /// Occurs before the current control selection changes.
        /// </summary>
        /// <param name="e">Provides data for the <see cref="GridControlAdapter.OnSelectionChanging(GridControlSelectionEventArgs)"/>
        /// and <see cref="GridControlAdapter.OnSelectionChanged(GridControlSelectionEventArgs)"/> events.</param>
        protected internal virtual void OnSelectionChanging(GridControlSelectionEventArgs e)
        {
            _grid.OnSelectionChanging(e);
        }

        /// <summary>
        /// Occurs after the current control selection changes.
        /// </summary>
        /// <param name="e">Provides data for the <see cref="GridControlAdapter.OnSelectionChanging(GridControlSelectionEventArgs)"/>
        /// and <see cref="GridControlAdapter.OnSelectionChanged(GridControlSelectionEventArgs)"/> events.</param>
        protected internal virtual void OnSelectionChanged(GridControlSelectionEventArgs e)
        {
            _grid.OnSelectionChanged(e);
        }

        /// <summary>
        /// Called before <see cref="C1GridControl.CursorRange"/> is set.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCursorChanging(GridControlRangeEventArgs e)
        {
            _grid.OnCursorChanging(e);
        }

        /// <summary>
        /// Called after <see cref="C1GridControl.CursorRange"/> is set.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCursorChanged(GridControlRangeEventArgs e)
        {
            _grid.OnCursorChanged(e);
        }

        /// <summary>
        /// Returns whether the mouse pointer is over the specified <paramref name="range"/> in grid.
        /// </summary>
        /// <param name="range">The <see cref="GridControlRange"/> to test.</param>
        protected internal virtual bool IsMouseOverRange(GridControlRange range)
        {
            return _grid.IsMouseOverRange(range);
        }

        /// <summary>
        /// Applies selection styles and effects on the specified <paramref name="cell"/>.
        /// It is called after the <paramref name="cell"/>'s style has been configured.
        /// By default it merges the cursor or selection style into the cell's style, if the <paramref name="range"/> has any selection presence.
        /// </summary>
        protected internal virtual void ApplySelectionState(GridControlRange range, GridControlCellView cell)
        {
            var selectedTimes = _grid.GetSelectedTimes(range);
            var isOnCursorRange = range.Intersects(_grid.CursorRange);
            // This compares references, so only the editor range object itself, and no equal copy,
            // counts.
            var isOnEditorRange = _grid.EditorRange == range;

            cell.SelectedTimes = selectedTimes;
            if (selectedTimes > 0)
            {
                // A new style is built by merging, so the shared cell style set in PrepareCell is
                // not modified. The cursor style wins over the selection style when the range
                // touches the cursor.
                var cursorStyle = new Style(typeof(GridControlCellView));
                cursorStyle.Merge(cell.Style);

                if (isOnCursorRange)
                {
                    cursorStyle.Merge(_grid.ActualCursorStyle);
                }
                else
                {
                    cursorStyle.Merge(_grid.ActualSelectionStyle);
                }

                cell.SetStyle(cursorStyle);
            }
        }

        /// <summary>
        /// Determines whether a column can be dragged.
        /// </summary>
        /// <param name="row">The row index of the drag origin.</param>
        /// <param name="column">The column index of the drag origin.</param>
        protected internal virtual bool CanDragColumn(int row, int column)
        {
            return false;
        }

        /// <summary>
        /// Determines whether a drop of a column can be done, after it was dragged.
        /// </summary>
        /// <param name="from">The source column index.</param>
        /// <param name="to">The target column index.</param>
        protected internal virtual bool CanDropColumn(int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Determines whether a row can be dragged.
        /// </summary>
        /// <param name="row">The row index of the drag origin.</param>
        /// <param name="column">The column index of the drag origin.</param>
        protected internal virtual bool CanDragRow(int row, int column)
        {
            return false;
        }

        /// <summary>
        /// Determines whether a drop of a row can be done, after it was dragged.
        /// </summary>
        /// <param name="from">The source row index.</param>
        /// <param name="to">The target row index.</param>
        protected internal virtual bool CanDropRow(int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Handles a column move between different indexes.
        /// </summary>
        /// <param name="from">The source column index.</param>
        /// <param name="to">The target column index.</param>
        protected internal virtual Task DropColumnAsync(int from, int to)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Handles a row move between different indexes.
        /// </summary>
        /// <param name="from">The source row index.</param>
        /// <param name="to">The target row index.</param>
        protected internal virtual Task DropRowAsync(int from, int to)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Invoked before the default <see cref="UIElement.MouseLeftButtonUp"/> logic (<see cref="C1GridControl.OnCellTapped(GridControlTapEventArgs)"/>).
        /// </summary>
        /// <param name="e">Provides data for the <see cref="GridControlAdapter.OnCellTapped(GridControlTapEventArgs)"/>,
        /// <see cref="GridControlAdapter.OnCellDoubleTapped(GridControlTapEventArgs)"/> and <see cref="GridControlAdapter.OnCellLongPressed(GridControlTapEventArgs)"/> events.</param>
        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            _grid.OnCellTapped(e);
        }

        /// <summary>
        /// Invoked before the default <see cref="UIElement.MouseLeftButtonUp"/> logic (<see cref="C1GridControl.OnCellDoubleTapped(GridControlTapEventArgs)"/>).
        /// </summary>
        /// <param name="e">Provides data for the <see cref="GridControlAdapter.OnCellTapped(GridControlTapEventArgs)"/>,
        /// <see cref="GridControlAdapter.OnCellDoubleTapped(GridControlTapEventArgs)"/> and <see cref="GridControlAdapter.OnCellLongPressed(GridControlTapEventArgs)"/> events.</param>
        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            _grid.OnCellDoubleTapped(e);
        }

        /// <summary>
        /// Invoked before the default <see cref="UIElement.MouseLeftButtonUp"/> logic (<see cref="C1GridControl.OnCellLongPressed(GridControlTapEventArgs)"/>).
        /// </summary>
        /// <param name="e">Provides data for the <see cref="GridControlAdapter.OnCellTapped(GridControlTapEventArgs)"/>,
        /// <see cref="GridControlAdapter.OnCellDoubleTapped(GridControlTapEventArgs)"/> and <see cref="GridControlAdapter.OnCellLongPressed(GridControlTapEventArgs)"/> events.</param>
        protected internal virtual void OnCellLongPressed(GridControlTapEventArgs e)
        {
            _grid.OnCellLongPressed(e);
        }

        /// <summary>
        /// Occurs when a <see cref="UIElement.MouseEnter"/> event is detected.
        /// </summary>
        /// <param name="e">Provides data for the mouse input event that occurs when the mouse pointer moves into the area of visual tree element. The range related to the <see cref="GridControlInputEventArgs.Range"/>.</param>
        protected internal virtual void OnCellPointerEntered(GridControlInputEventArgs e)
        {
            _grid.OnCellPointerEntered(e);
        }

        /// <summary>
        /// Occurs when a <see cref="UIElement.MouseLeave"/> event is detected.
        /// </summary>
        /// <param name="e">Provides data for the mouse input event that occurs when the mouse pointer moves out of the area of visual tree element. The range related to the <see cref="GridControlInputEventArgs.Range"/>.</param>
        protected internal virtual void OnCellPointerExited(GridControlInputEventArgs e)
        {
            _grid.OnCellPointerExited(e);
        }

        /// <summary>
        /// Called when text is inputted through <see cref="UIElement.TextInput"/>.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected internal virtual void OnTextInput(TextCompositionEventArgs e)
        {
            _grid.HandleInput(e);
        }

        /// <summary>
        /// Called when key is pressed through <see cref="UIElement.KeyDown"/>.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected internal virtual bool OnKeyDown(KeyEventArgs e)
        {
            return _grid.HandleKeyDown(e);
        }
        /// <summary>
        /// Column configuration. The constructor replaces out-of-range limits with defaults and
        /// clamps absolute widths to them. Equality compares only the declared values, not the
        /// measured or star-computed widths.
        /// </summary>
        public class ColumnInfo
        {
            private double? _desiredWidth;
            private double? _renderWidth;

            public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
            {
                // A negative or infinite minimum becomes 0. NaN passes through and later means "no
                // minimum", so the measured width is used instead.
                if (minWidth < 0 || double.IsInfinity(minWidth))
                {
                    minWidth = DEFAULT_COLUMN_MINWIDTH;
                }

                if (maxWidth < 0)
                {
                    maxWidth = DEFAULT_COLUMN_MAXWIDTH;
                }

                if (GridLengthEx.IsDefault(width))
                {
                    // A default GridLength becomes an absolute 150 pixels, or the current
                    // DEFAULT_COLUMN_WIDTH.
                    width = new GridLength(DEFAULT_COLUMN_WIDTH);
                }

                if (width.IsAbsolute)
                {
                    // When MaxWidth is below MinWidth, MinWidth is applied last and wins. For
                    // example, Width 200, Min 120 and Max 100 gives 120.
                    if (maxWidth.IsFinite() && maxWidth < width.Value)
                    {
                        width = new GridLength(maxWidth);
                    }

                    if (!double.IsNaN(minWidth) && minWidth > width.Value)
                    {
                        width = new GridLength(minWidth);
                    }
                }

                Width = width;
                MinWidth = minWidth;
                MaxWidth = maxWidth;
                IsVisible = isVisible;
            }

            public GridLength Width { get; internal set; }

            public double MinWidth { get; internal set; }

            public double MaxWidth { get; internal set; }

            public bool IsVisible { get; internal set; }

            /// <summary>
            /// Gets the last desired width, which is actually the auto fitted width of the column.
            /// It respects the limits of <see cref="GridControlAdapter.ColumnInfo.MinWidth"/>.
            /// </summary>
            public double DesiredWidth
            {
                get
                {
                    if (!IsVisible)
                    {
                        return 0;
                    }

                    if (Width.IsAbsolute)
                    {
                        return Width.Value;
                    }

                    // For a non-absolute width, the floor is MinWidth. When MinWidth is NaN, the
                    // floor is the measured width, or 0 before any measurement.
                    var renderWidth = double.IsNaN(MinWidth) ? (_desiredWidth ?? 0) : MinWidth;
                    if (Width.IsAuto)
                    {
                        // An auto column that has never been measured reports
                        // DEFAULT_COLUMN_WIDTH.
                        return Math.Max(renderWidth, _desiredWidth ?? DEFAULT_COLUMN_WIDTH);
                    }

                    // Star columns report only their floor as the desired width, since their real
                    // width comes from the viewport share.
                    return renderWidth;
                }
            }

            /// <summary>
            /// Gets the rendered width of the column.
            /// </summary>
            public double RenderWidth
            {
                get
                {
                    if (!IsVisible)
                    {
                        return 0;
                    }

                    if (Width.IsAbsolute)
                    {
                        return Width.Value;
                    }

                    var renderWidth = double.IsNaN(MinWidth) ? (_desiredWidth ?? 0) : MinWidth;
                    if (Width.IsAuto)
                    {
                        return Math.Max(renderWidth, _desiredWidth ?? DEFAULT_COLUMN_WIDTH);
                    }

                    // Star columns use the saved share from ComputeStarColumns, and never less
                    // than MinWidth.
                    return Math.Max(renderWidth, _renderWidth ?? 0);
                }
            }

            internal bool SaveDesiredWidth(double width)
            {
                if (Width.IsAbsolute)
                {
                    return false;
                }

                // Star columns with a real MinWidth ignore measured content. Only a NaN MinWidth
                // lets content drive them.
                if (Width.IsStar && !double.IsNaN(MinWidth))
                {
                    return false;
                }

                // A comparison with a null value is false, so the first measurement is always
                // stored. After that, only larger widths are accepted, and a column never shrinks
                // until its cache entry is replaced.
                if (width <= _desiredWidth)
                {
                    return false;
                }

                _desiredWidth = width;
                return true;
            }

            /// <summary>
            /// Returns true only when the value changed. Callers use this to skip updating the size
            /// lists.
            /// </summary>
            internal bool SaveRenderWidth(double renderWidth)
            {
                if (renderWidth == _renderWidth)
                {
                    return false;
                }

                _renderWidth = renderWidth;
                return true;
            }

            public override bool Equals(object obj)
            {
                // Delegates to the == operator, which compares declared values only.
                return obj is ColumnInfo other && other == this;
            }

            public override int GetHashCode()
            {
                return Width.GetHashCode() ^ MinWidth.GetHashCode() ^ MaxWidth.GetHashCode() ^ IsVisible.GetHashCode();
            }

            public static bool operator ==(ColumnInfo a, ColumnInfo b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }

                if (a is null || b is null)
                {
                    return false;
                }

                return a.Width.IsSame(b.Width) && a.MinWidth.EqualsOrBothNanOrInfinity(b.MinWidth)
                    && a.MaxWidth.EqualsOrBothNanOrInfinity(b.MaxWidth) && a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(ColumnInfo a, ColumnInfo b)
            {
                return !(a == b);
            }
        }

        /// <summary>
        /// Row configuration. It has the same rules as ColumnInfo, except that star heights are not
        /// supported and have no saved render share.
        /// </summary>
        public class RowInfo
        {
            private double? _desiredHeight;

            public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
            {
                if (minHeight < 0 || double.IsInfinity(minHeight))
                {
                    minHeight = DEFAULT_ROW_MINHEIGHT;
                }

                if (maxHeight < 0)
                {
                    maxHeight = DEFAULT_ROW_MAXHEIGHT;
                }

                // Star heights are turned into the default absolute height, so a row is never
                // star-sized.
                if (GridLengthEx.IsDefault(height) || height.IsStar)
                {
                    height = new GridLength(DEFAULT_ROW_HEIGHT);
                }

                if (height.IsAbsolute)
                {
                    if (maxHeight.IsFinite() && maxHeight < height.Value)
                    {
                        height = new GridLength(maxHeight);
                    }

                    if (!double.IsNaN(minHeight) && minHeight > height.Value)
                    {
                        height = new GridLength(minHeight);
                    }
                }

                Height = height;
                MinHeight = minHeight;
                MaxHeight = maxHeight;
                IsVisible = isVisible;
            }

            public GridLength Height { get; internal set; }

            public double MinHeight { get; private set; }

            public double MaxHeight { get; private set; }

            public bool IsVisible { get; internal set; }

            public double DesiredHeight
            {
                get
                {
                    if (!IsVisible)
                    {
                        return 0;
                    }

                    if (Height.IsAbsolute)
                    {
                        return Height.Value;
                    }

                    var renderHeight = double.IsNaN(MinHeight) ? (_desiredHeight ?? 0) : MinHeight;
                    // Auto rows that have never been measured report DEFAULT_ROW_HEIGHT.
                    return Math.Max(renderHeight, _desiredHeight ?? DEFAULT_ROW_HEIGHT);
                }
            }

            /// <summary>
            /// Gets the rendered height of the row.
            /// </summary>
            public double RenderHeight
            {
                get
                {
                    if (!IsVisible)
                    {
                        return 0;
                    }

                    if (Height.IsAbsolute)
                    {
                        return Height.Value;
                    }

                    var renderHeight = double.IsNaN(MinHeight) ? (_desiredHeight ?? 0) : MinHeight;
                    if (Height.IsAuto)
                    {
                        return Math.Max(renderHeight, _desiredHeight ?? DEFAULT_ROW_HEIGHT);
                    }

                    // This only applies to non-absolute, non-auto heights, which the constructor
                    // does not produce. It returns the MinHeight floor.
                    return Math.Max(renderHeight, 0);
                }
            }

            internal bool SaveDesiredHeight(double height)
            {
                if (Height.IsAbsolute)
                {
                    return false;
                }

                // Same grow-only rule as SaveDesiredWidth. The first measurement is always kept,
                // and smaller values are ignored afterwards.
                if (height <= _desiredHeight)
                {
                    return false;
                }

                _desiredHeight = height;
                return true;
            }

            public override bool Equals(object obj)
            {
                return obj is RowInfo other && other == this;
            }

            public override int GetHashCode()
            {
                return Height.GetHashCode() ^ MinHeight.GetHashCode() ^ MaxHeight.GetHashCode() ^ IsVisible.GetHashCode();
            }

            public static bool operator ==(RowInfo a, RowInfo b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }

                if (a is null || b is null)
                {
                    return false;
                }

                return a.Height.IsSame(b.Height) && a.MinHeight.EqualsOrBothNanOrInfinity(b.MinHeight)
                    && a.MaxHeight.EqualsOrBothNanOrInfinity(b.MaxHeight) && a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(RowInfo a, RowInfo b)
            {
                return !(a == b);
            }
        }
    }
}
