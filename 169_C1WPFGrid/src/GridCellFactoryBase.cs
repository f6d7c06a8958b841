/*
 * Describes a spreadsheet-like grid as one global row and column index space, with header rows and
 * columns first and data cells after them. It caches per-row and per-column sizing only where it
 * differs from the default, and turns those sizes into pixel offsets, extents and hit-tests for
 * virtualized display. Global ranges are mapped to a cell type plus a panel-relative range. The
 * mapped range is then passed to virtual hooks that derived factories override to create, bind,
 * edit, style and drag cells. Row and column change notifications keep the size caches aligned
 * with inserts, removals, moves and resets before listeners are told.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// The base class representing the factory which allows to create cells and their editors, sort, filter objects,
    /// manipulate rows and columns and obtain their combined statee.
    /// </summary>
    public class GridCellFactoryBase
    {
        protected internal GridCellFactoryBase()
        {
        }

        /// <summary>
        /// Owning grid; it must be assigned before any member that reads sizes, styles, selection
        /// or viewport is used, since most of them go through it without a null check.
        /// </summary>
        protected internal virtual GridBase GridBase { get; internal set; }

        /// <summary>
        /// The base answer is true only for this very instance: GridCellFactoryBase does not
        /// overload ==, so this is a reference comparison.
        /// </summary>
        protected internal virtual bool Contains(GridCellFactoryBase cellFactory)
        {
            return this == cellFactory;
        }


        /// <summary>
        /// Lazily built defaults returned by DefaultRow and DefaultColumn; they are reset to null
        /// by a Dimension change with index -1 so they are rebuilt on the next read.
        /// </summary>
        private RowInfo _defaultRowInfo;
        private ColumnInfo _defaultColumnInfo;

        /// <summary>
        /// Sparse size caches keyed by global index: a missing key means the row or column uses the
        /// default size. Entries are added by GetRowInfo(int) / GetColumnInfo(int) only when the
        /// virtual lookup returns something unequal to the default, and are re-keyed by the change
        /// handlers below.
        /// </summary>
        private Dictionary<int, RowInfo> _rows = new Dictionary<int, RowInfo>();
        private Dictionary<int, ColumnInfo> _columns = new Dictionary<int, ColumnInfo>();

        /// <summary>
        /// Covers every global row and column, headers included, starting at 0,0.
        /// </summary>
        internal GridCellsPanelRange FullRange => new GridCellsPanelRange(0, 0, RowsCount, ColumnsCount);

        #region API

        /// <summary>
        /// Global column count is data columns plus row-header columns; with the defaults below
        /// that is 10000 + 1 = 10001.
        /// </summary>
        public int ColumnsCount => CellsColumnsCount + RowHeaderColumnsCount;

        public int RowsCount => CellsRowsCount + ColumnHeaderRowsCount;

        /// <summary>
        /// Base factory reports a fixed 10000 data rows and columns; derived factories override
        /// these to reflect real data.
        /// </summary>
        public virtual int CellsColumnsCount => 10000;

        public virtual int CellsRowsCount => 10000;


        /// <summary>
        /// Number of leading global columns (and, below, rows) that belong to the header area;
        /// every index conversion in this class subtracts or adds these counts.
        /// </summary>
        public virtual int RowHeaderColumnsCount => 1;

        public virtual int ColumnHeaderRowsCount => 1;

        #region row/column management

        /// <summary>
        /// Lazily creates the default column from GetDefaultColumn, forcing an absolute width and
        /// visibility so offset arithmetic can multiply by Width.Value directly.
        /// </summary>
        public ColumnInfo DefaultColumn
        {
            get
            {
                if (_defaultColumnInfo == null)
                {
                    _defaultColumnInfo = GetDefaultColumn();
                    // A star or auto default would make Width.Value meaningless as a pixel count
                    // in GetColumnOffset and GetColumnAtPosition, so any non-absolute default is
                    // replaced.
                    if (!_defaultColumnInfo.Width.IsAbsolute) _defaultColumnInfo.Width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);
                    _defaultColumnInfo.IsVisible = true;
                }

                return _defaultColumnInfo;
            }
        }

        /// <summary>
        /// Same lazy pattern as DefaultColumn; a non-absolute default height is replaced by 35
        /// pixels and the row is forced visible.
        /// </summary>
        public RowInfo DefaultRow
        {
            get
            {
                if (_defaultRowInfo == null)
                {
                    _defaultRowInfo = GetDefaultRow();
                    if (!_defaultRowInfo.Height.IsAbsolute) _defaultRowInfo.Height = new GridLength(35);
                    _defaultRowInfo.IsVisible = true;
                }

                return _defaultRowInfo;
            }
        }

        /// <summary>
        /// Overridable source for the default column; only consulted when DefaultColumn is null,
        /// i.e. on first use or after a default Dimension change.
        /// </summary>
        public virtual ColumnInfo GetDefaultColumn()
        {
            return new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), 0, double.PositiveInfinity, true);
        }

        public virtual RowInfo GetDefaultRow()
        {
            return new RowInfo(new GridLength(35), 0, double.PositiveInfinity, true);
        }

        /// <summary>
        /// Per-index size hook in panel coordinates. The base gives row-header columns a fixed
        /// 35-pixel width and every data column the default; results equal to the default are not
        /// cached by GetColumnInfo(int).
        /// </summary>
        protected internal virtual ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            if (isHeader) return new ColumnInfo(new GridLength(35), 0, double.PositiveInfinity, true);
            return DefaultColumn;
        }

        protected internal virtual RowInfo GetRowInfo(bool isHeader, int row)
        {
            return DefaultRow;
        }

        /// <summary>
        /// Resizing is refused by default; derived factories that support it override both the
        /// query and SetColumnWidth.
        /// </summary>
        protected internal virtual bool CanSetColumnWidth(bool isHeader, int column)
        {
            return false;
        }

        /// <summary>
        /// The base implementation stores nothing; it raises a Dimension change for this column so
        /// the cached entry is dropped and the next GetColumnInfo(int) asks the virtual hook again.
        /// </summary>
        protected internal virtual void SetColumnWidth(bool isHeader, int column, double width)
        {
            OnColumnsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(isHeader, column));
        }

        protected internal virtual bool CanSetRowHeight(bool isHeader, int row)
        {
            return false;
        }

        protected internal virtual void SetRowHeight(bool isHeader, int row, double height)
        {
            OnRowsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(isHeader, row));
        }

        /// <summary>
        /// Gate for recording measured content size; returning true lets the internal
        /// SaveDesiredCellSize update auto and star entries, and the base returns false so
        /// measurements are ignored.
        /// </summary>
        protected internal virtual bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
        {
            return false;
        }

        /// <summary>
        /// Internal overloads accept global indices and convert them to the header flag plus panel
        /// index before calling the virtual hooks. For example, with one row-header column, global
        /// column 5 becomes (false, 4).
        /// </summary>
        internal bool CanSetColumnWidth(int column)
        {
            var pair = ConvertToPanelColumnIndex(column);
            return CanSetColumnWidth(pair.Item1, pair.Item2);
        }

        internal void SetColumnWidth(int column, double width)
        {
            var pair = ConvertToPanelColumnIndex(column);
            SetColumnWidth(pair.Item1, pair.Item2, width);
        }

        internal bool CanSetRowHeight(int row)
        {
            var pair = ConvertToPanelRowIndex(row);
            return CanSetRowHeight(pair.Item1, pair.Item2);
        }

        internal void SetRowHeight(int row, double height)
        {
            var pair = ConvertToPanelRowIndex(row);
            SetRowHeight(pair.Item1, pair.Item2, height);
        }

        /// <summary>
        /// Returns the cached entry, or asks the virtual hook and caches the answer only when it
        /// differs by value from DefaultColumn. A newly cached entry makes the grid recalculate
        /// that column's width. Default-sized columns are not cached, so the virtual hook runs
        /// again on each lookup.
        /// </summary>
        internal ColumnInfo GetColumnInfo(int column)
        {
            ColumnInfo columnInfo;
            if (!_columns.TryGetValue(column, out columnInfo))
            {
                var pair = ConvertToPanelColumnIndex(column);
                columnInfo = GetColumnInfo(pair.Item1, pair.Item2);

                // Uses the overloaded != operator, which compares Width, MinWidth, MaxWidth and
                // IsVisible but not measured DesiredWidth/RenderWidth.
                if (columnInfo != DefaultColumn)
                {
                    _columns[column] = columnInfo;

                    GridBase.OnColumnWidthChanged(column);
                }
            }

            return columnInfo;
        }

        /// <summary>
        /// Row counterpart of GetColumnInfo(int): cache hit, else virtual lookup, caching and a
        /// height-change notification only for non-default rows.
        /// </summary>
        internal RowInfo GetRowInfo(int row)
        {
            RowInfo rowInfo;
            if (!_rows.TryGetValue(row, out rowInfo))
            {
                var pair = ConvertToPanelRowIndex(row);
                rowInfo = GetRowInfo(pair.Item1, pair.Item2);

                if (rowInfo != DefaultRow)
                {
                    _rows[row] = rowInfo;

                    GridBase.OnRowHeightChanged(row);
                }
            }

            return rowInfo;
        }

        /// <summary>
        /// Pixel distance from the first global column to the start of the given column.
        /// </summary>
        public double GetColumnOffset(int column)
        {
            return GetColumnOffset(0, column);
        }

        /// <summary>
        /// Sums widths over the half-open span [from, to). Cached columns count at their render
        /// width and all others at the default width. A column never fetched through
        /// GetColumnInfo(int) counts as default. When from is greater than to, the same span with
        /// the ends swapped is measured and negated.
        /// </summary>
        public double GetColumnOffset(int fromColumn, int toColumn)
        {
            if (fromColumn <= toColumn)
            {
                var modifiedColumns = _columns.Where(p => p.Key >= fromColumn && p.Key < toColumn).ToList();
                return
                    (toColumn - fromColumn - modifiedColumns.Count)
                    * DefaultColumn.Width.Value +
                    modifiedColumns.Sum(p => p.Value.GetRenderWidth());
            }
            else
            {
                var modifiedColumns = _columns.Where(p => p.Key >= toColumn && p.Key < fromColumn).ToList();
                return
                    -((fromColumn - toColumn - modifiedColumns.Count)
                    * DefaultColumn.Width.Value +
                    modifiedColumns.Sum(p => p.Value.GetRenderWidth()));
            }
        }

        public double GetRowOffset(int row)
        {
            return GetRowOffset(0, row);
        }

        /// <summary>
        /// Same arithmetic as GetColumnOffset. Example with default height 35 and cached row 2
        /// rendering at 50: GetRowOffset(0, 5) = (5 - 1) * 35 + 50 = 190, and GetRowOffset(5, 0) =
        /// -190.
        /// </summary>
        public double GetRowOffset(int fromRow, int toRow)
        {
            if (fromRow <= toRow)
            {
                var modifiedRows = _rows.Where(p => p.Key >= fromRow && p.Key < toRow).ToList();
                return
                    (toRow - fromRow - modifiedRows.Count) *
                    DefaultRow.Height.Value +
                    modifiedRows.Sum(p => p.Value.GetRenderHeight());
            }
            else
            {
                var modifiedRows = _rows.Where(p => p.Key >= toRow && p.Key < fromRow).ToList();
                return
                    -((fromRow - toRow - modifiedRows.Count) *
                    DefaultRow.Height.Value +
                    modifiedRows.Sum(p => p.Value.GetRenderHeight()));
            }
        }

        /// <summary>
        /// Like GetExtentSize but uses desired rather than render sizes, so star columns contribute
        /// their minimum and auto entries their measured content. An empty range yields a zero
        /// Size, and null means the full grid.
        /// </summary>
        internal Size GetDesiredExtentSize(GridCellsPanelRange range = null)
        {
            if (range != null && range.IsEmpty) return new Size();
            range = range == null ? FullRange : range;

            int fromColumn = range.Column;
            int toColumn = range.Column + range.ColumnsCount;
            int fromRow = range.Row;
            int toRow = range.Row + range.RowsCount;

            var columns = _columns.Where(cs => cs.Key >= fromColumn && cs.Key < toColumn).ToList();
            var rows = _rows.Where(cs => cs.Key >= fromRow && cs.Key < toRow).ToList();

            double width = DefaultColumn.Width.Value * (range.ColumnsCount - columns.Count) +
                           columns.Sum(p => p.Value.GetDesiredWidth());

            double height = DefaultRow.Height.Value * (range.RowsCount - rows.Count) +
                            rows.Sum(p => p.Value.GetDesiredHeight());

            return new Size(width, height);
        }

        /// <summary>
        /// Extent is the offset from the range's first column to just past its last, using render
        /// widths.
        /// </summary>
        internal double GetExtentWidth(GridCellsPanelRange range)
        {
            return GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
        }

        internal double GetExtentHeight(GridCellsPanelRange range)
        {
            return GetRowOffset(range.Row, range.Row + range.RowsCount);
        }

        internal Size GetExtentSize(GridCellsPanelRange range)
        {
            return new Size(
                GetExtentWidth(range),
                GetExtentHeight(range)
                );
        }

        /// <summary>
        /// Records a measured size for a single cell range. This happens only if the virtual gate
        /// accepts it, the range spans exactly one column (or row), and that column already has a
        /// cached entry. Save methods only grow the stored value, and each growth triggers a
        /// size-change notification.
        /// </summary>
        internal void SaveDesiredCellSize(GridCellsPanelRange range, Size desiredSize)
        {
            var pair = ConvertToPanelRange(range);
            // Item1.Value is safe here because ConvertToPanelRange returns a null type only for a
            // null range; callers therefore need a non-null range.
            if (SaveDesiredCellSize(pair.Item1.Value, pair.Item2))
            {
                ColumnInfo columnInfo;
                if (range.IsSingleColumn && _columns.TryGetValue(range.Column, out columnInfo))
                {
                    if (columnInfo.SaveDesiredWidth(desiredSize.Width))
                    {
                        GridBase.OnColumnWidthChanged(range.Column); 
                    }
                }

                RowInfo rowInfo;
                if (range.IsSingleRow && _rows.TryGetValue(range.Row, out rowInfo))
                {
                    if (rowInfo.SaveDesiredHeight(desiredSize.Height))
                    {
                        GridBase.OnRowHeightChanged(range.Row);
                    }
                }
            }
        }

        /// <summary>
        /// Distributes the viewport width left after fixed columns among visible star columns in
        /// proportion to their star weights, storing the result in RenderWidth. Star columns are
        /// always cached because DefaultColumn is forced absolute, so _columns[index] exists for
        /// each one collected.
        /// </summary>
        internal void ComputeStarColumns()
        {
            if (_columns.Any(ci => ci.Value.Width.IsStar))
            {
                var starColumnIndeces = new List<Tuple<int, double>>();
                double remainingWidth = GridBase.ViewportWidth;

                // The scan stops as soon as fixed columns have used up the viewport width, so only
                // star columns met before that point are resized in this pass.
                for (int i = 0; remainingWidth > 0 && i < ColumnsCount; i++)
                {
                    var ci = GetColumnInfo(i);
                    if (!ci.IsVisible) continue;

                    if (ci.Width.IsStar)
                    {
                        starColumnIndeces.Add(new Tuple<int, double>(i, ci.Width.Value));
                    }
                    else
                    {
                        remainingWidth -= ci.GetRenderWidth();
                    }
                }

                // Example: viewport 500, fixed widths 35 and 100, stars 1* and 3*. Remaining is
                // 365 and sumStar 4; the first gets Math.Round(91.25) = 91, leaving 274 for
                // sumStar 3, so the second gets 274. Recomputing from what is left sends rounding
                // remainders to later columns and keeps the total exact.
                if (starColumnIndeces.Count > 0)
                {
                    double sumStar = starColumnIndeces.Sum(p => p.Item2);
                    double itemWidth = Math.Max(0, remainingWidth) / sumStar;

                    foreach (Tuple<int, double> t in starColumnIndeces)
                    {
                        // Any negative remaining width gives star columns a negative share here.
                        // GetRenderWidth then raises that to at least MinWidth, or DesiredWidth
                        // when MinWidth is NaN.
                        double itemRenderWidth = Math.Round(t.Item2 * remainingWidth / sumStar);
                        sumStar -= t.Item2;
                        remainingWidth -= itemRenderWidth;
                        int index = t.Item1;
                        if (_columns[index].RenderWidth != itemRenderWidth)
                        {
                            _columns[index].RenderWidth = itemRenderWidth;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-column width used by cell positioning: cached render width or the default width.
        /// </summary>
        private double GetColumnRenderWidth(int column)
        {
            ColumnInfo columnInfo;
            if (_columns.TryGetValue(column, out columnInfo))
            {
                return columnInfo.GetRenderWidth();
            }
            else
            {
                return DefaultColumn.Width.Value;
            }
        }

        internal double GetRowRenderHeight(int row)
        {
            RowInfo rowInfo;
            if (_rows.TryGetValue(row, out rowInfo))
            {
                return rowInfo.GetRenderHeight();
            }
            else
            {
                return DefaultRow.Height.Value;
            }
        }

        /// <summary>
        /// Cell rectangle relative to the top-left of displayRange, sized as the sum of render
        /// widths and heights of all columns and rows the range spans, so merged ranges get one
        /// combined rectangle.
        /// </summary>
        internal Rect GetCellPosition(GridCellsPanelRange displayRange, GridCellsPanelRange range)
        {
            double x = GetColumnOffset(displayRange.Column, range.Column);
            double y = GetRowOffset(displayRange.Row, range.Row);
            double width = range.Columns.Sum(i => GetColumnRenderWidth(i));
            double height = range.Rows.Sum(i => GetRowRenderHeight(i));
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Maps a pixel position, relative to displayRange's first row, to a row index. It starts
        /// from a guess based on the default height, bounded through MathEx.Between by the display
        /// range, and walks forward or backward by actual heights. With floor the result is the row
        /// containing the position. Without floor it is the first row starting at or after it,
        /// usable as an exclusive end.
        /// </summary>
        internal int GetRowAtPosition(GridCellsPanelRange displayRange, double position, bool floor)
        {
            int index = MathEx.Between(
                displayRange.Row,
                displayRange.Row + displayRange.RowsCount,
                (int) Math.Floor(position / DefaultRow.Height.Value),
                true);

            double offset = GetRowOffset(displayRange.Row, index);
            // Example with 35-pixel rows from row 0: position 80 guesses row 2 at offset 70. Floor
            // returns 2 because 70 + 35 >= 80; non-floor adds 35 to reach 105 >= 80 and returns 3,
            // giving the range [2, 3).
            if (position >= offset)
            {
                for (int r = index; r < displayRange.Row + displayRange.RowsCount; r++)
                {
                    double height = GetRowRenderHeight(r);
                    if (floor && offset + height >= position) return r;
                    offset += height;
                    if (!floor && offset >= position) return r + 1;
                }

                // Position past the last displayed row clamps to the display range's end index.
                return displayRange.Row + displayRange.RowsCount;
            }
            else
            {
                // Backward walk when the guess overshot: each step subtracts the preceding row's
                // height until the position is reached, clamping to displayRange.Row.
                for (int r = index; r > displayRange.Row; r--)
                {
                    double height = GetRowRenderHeight(r - 1);
                    if (!floor && offset - height <= position) return r;
                    offset -= height;
                    if (floor && offset <= position) return r - 1;
                }

                return displayRange.Row;
            }
        }

        /// <summary>
        /// Column twin of GetRowAtPosition with identical floor and exclusive-end semantics, using
        /// column render widths.
        /// </summary>
        internal int GetColumnAtPosition(GridCellsPanelRange displayRange, double position, bool floor)
        {
            int index = MathEx.Between(
                displayRange.Column,
                displayRange.Column + displayRange.ColumnsCount,
                (int) Math.Floor(position / DefaultColumn.Width.Value),
                true);

            double offset = GetColumnOffset(displayRange.Column, index);
            if (position >= offset)
            {
                for (int c = index; c < displayRange.Column + displayRange.ColumnsCount; c++)
                {
                    double width = GetColumnRenderWidth(c);
                    if (floor && offset + width >= position) return c;
                    offset += width;
                    if (!floor && offset >= position) return c + 1;
                }

                return displayRange.Column + displayRange.ColumnsCount;
            }
            else
            {
                for (int c = index; c > displayRange.Column; c--)
                {
                    double width = GetColumnRenderWidth(c - 1);
                    if (!floor && offset - width <= position) return c;
                    offset -= width;
                    if (floor && offset <= position) return c - 1;
                }

                return displayRange.Column;
            }
        }

        /// <summary>
        /// Visible cell block: the top and left use the containing row and column; the bottom and
        /// right use exclusive ends. The counts are clipped so the block does not extend past the
        /// display range.
        /// </summary>
        internal GridCellsPanelRange GetCellsInViewport(GridCellsPanelRange displayRange, Rect viewport)
        {
            int top = GetRowAtPosition(displayRange, viewport.Top, floor: true);
            int bottom = GetRowAtPosition(displayRange, viewport.Bottom, floor: false);
            int left = GetColumnAtPosition(displayRange, viewport.Left, floor: true);
            int right = GetColumnAtPosition(displayRange, viewport.Right, floor: false);

            return new GridCellsPanelRange(
                top,
                left,
                Math.Min(displayRange.Row + displayRange.RowsCount, bottom) - top,
                Math.Min(displayRange.Column + displayRange.ColumnsCount, right) - left
                );
        }

        internal IEnumerable<Tuple<int, RowInfo>> EnumerateRows(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                var rowInfo = GetRowInfo(i);
                if (!rowInfo.IsVisible) continue;

                yield return new Tuple<int, RowInfo>(i, rowInfo);
            }
        }

        internal IEnumerable<Tuple<int, ColumnInfo>> EnumerateColumns(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                var colInfo = GetColumnInfo(i);
                if (!colInfo.IsVisible) continue;

                yield return new Tuple<int, ColumnInfo>(i, colInfo);
            }
        }

        #endregion row/column management

        /// <summary>
        /// Get full row range in viewport
        /// </summary>
        internal Tuple<int, int> GetTopAndBottomRowsInViewport()
        {
            // Viewport coordinates here come from the content panel and share the origin of its
            // DisplayRange, matching what GetRowAtPosition expects.
            var displayRange = GridBase.ContentPanel.DisplayRange;
            var viewport = GridBase.ContentPanel.Viewport;
            int top = 0;
            // When scrolled to the very top the first displayed row is taken as is. Otherwise the
            // non-floor lookup skips a partially hidden top row, and the bottom is the row
            // containing the viewport's bottom edge.
            if (viewport.Top == 0)
            {
                top = displayRange.Row;
            }
            else
            {
                top = GetRowAtPosition(displayRange, viewport.Top, floor: false);
            }

            int bottom = GetRowAtPosition(displayRange, viewport.Bottom, floor: true);
            return new Tuple<int, int>(top, bottom);
        }

        /// <summary>
        /// Get the top most row in active viewport
        /// </summary>
        internal int GetTopMostRowInViewport()
        {
            // Row containing the viewport's top edge, even if only partly visible.
            return GetRowAtPosition(
                GridBase.ContentPanel.DisplayRange,
                GridBase.ContentPanel.Viewport.Top, floor: true);
        }

        /// <summary>
        /// Frozen count includes header rows, plus the grid's FrozenRows clamped to
        /// 0..CellsRowsCount; for example FrozenRows -3 gives 1 and 20000 gives 10001 with the base
        /// counts.
        /// </summary>
        public virtual int GetFrozenRows()
        {
            return ColumnHeaderRowsCount + Math.Max(0, Math.Min(
                CellsRowsCount,
                GridBase.FrozenRows));
        }

        public virtual int GetFrozenColumns()
        {
            return RowHeaderColumnsCount + Math.Max(0, Math.Min(
                CellsColumnsCount,
                GridBase.FrozenColumns));
        }

        #region cells

        /// <summary>
        /// Global-to-panel adapters: each converts the global range once and forwards the cell type
        /// and panel range to the matching virtual hook.
        /// </summary>
        internal void RevertCell(GridCellsPanelRange range, GridCellView cell)
        {
            var pair = ConvertToPanelRange(range);
            RevertSelectionState(pair.Item1.Value, pair.Item2, cell);
        }

        /// <summary>
        /// Prepares a cell view in a set order. It clears the local Background, applies borders and
        /// the type's style, then optionally layers selection styling, then refreshes mouse-over.
        /// Selection must come after the style assignment because ApplySelectionState merges on top
        /// of cell.Style.
        /// </summary>
        internal void PrepareCell(GridCellsPanelRange range, GridCellView cell, bool applySelection,
            Thickness internalBorders)
        {
            var pair = ConvertToPanelRange(range);

            var cellType = pair.Item1.Value;
            cell.ClearValue(Control.BackgroundProperty);

#pragma warning disable 618
            PrepareCell(cellType, pair.Item2, cell, internalBorders);
#pragma warning restore 618

            if (applySelection) ApplySelectionState(cellType, pair.Item2, cell);
            UpdateMouseOver(range, cell);
        }

        /// <summary>
        /// Mouse-over state is read from the grid for the global range, so it can be refreshed on
        /// its own without re-preparing the cell.
        /// </summary>
        internal void UpdateMouseOver(GridCellsPanelRange range, GridCellView cell)
        {
            cell.IsMouseOver = GridBase.IsMouseOverRange(range);
        }

        internal object GetCellContentType(GridCellsPanelRange range)
        {
            var pair = ConvertToPanelRange(range);
            return GetCellContentType(pair.Item1.Value, pair.Item2);
        }

        internal FrameworkElement CreateCellContent(GridCellsPanelRange range, object cellContentType)
        {
            var pair = ConvertToPanelRange(range);
            return CreateCellContent(pair.Item1.Value, pair.Item2, cellContentType);
        }

        internal void BindCellContent(GridCellsPanelRange range, FrameworkElement cellContent)
        {
            var pair = ConvertToPanelRange(range);
            BindCellContent(pair.Item1.Value, pair.Item2, cellContent);
        }

        internal void UnbindCellContent(GridCellsPanelRange range, FrameworkElement cellContent)
        {
            var pair = ConvertToPanelRange(range);
            UnbindCellContent(pair.Item1.Value, pair.Item2, cellContent);
        }

        internal string GetCellText(GridCellsPanelRange range)
        {
            var pair = ConvertToPanelRange(range);
            return GetCellText(pair.Item1.Value, pair.Item2);
        }

        internal void SetCellValue(GridCellsPanelRange range, object value)
        {
            var pair = ConvertToPanelRange(range);
            SetCellValue(pair.Item1.Value, pair.Item2, value);
        }

        /// <summary>
        /// Kept overridable but marked obsolete; the base applies borders first and then the
        /// cell-type style.
        /// </summary>
        [Obsolete("Do not override or call. Use other overloads and ApplySelectionState methods.")]
        public virtual void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell,
            Thickness internalBorders)
        {
            ApplyBorders(cellType, cell, internalBorders);
            ApplySellaRex(cellType, cell);
        }

        /// <summary>
        /// Picks brush and thickness per cell type. Header areas fall back to the general
        /// grid-lines brush when their own brush is null, and the top-left area tries the
        /// column-header brush first. The vertical-line flag drives the first and third sides and
        /// the horizontal flag the second and fourth. The result is combined with internalBorders
        /// by ThicknessEx.Multiply.
        /// </summary>
        internal void ApplyBorders(GridCellType cellType, GridCellView cell, Thickness internalBorders)
        {
            if (cellType == GridCellType.Cell)
            {
                cell.BorderBrush = GridBase.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                        GridBase.ShowVerticalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowHorizontalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowVerticalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowHorizontalGridLines ? GridBase.ActualGridLinesWidth : 0)
                    .Multiply(internalBorders);
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                cell.BorderBrush = GridBase.ActualColumnHeaderGridLinesBrush ?? GridBase.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                        GridBase.ShowColumnHeaderVerticalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowColumnHeaderHorizontalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowColumnHeaderVerticalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowColumnHeaderHorizontalGridLines ? GridBase.ActualGridLinesWidth : 0)
                    .Multiply(internalBorders);
            }
            else if (cellType == GridCellType.RowHeader)
            {
                cell.BorderBrush = GridBase.ActualRowHeaderGridLinesBrush ?? GridBase.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                        GridBase.ShowRowHeaderVerticalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowRowHeaderHorizontalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowRowHeaderVerticalGridLines ? GridBase.ActualGridLinesWidth : 0,
                        GridBase.ShowRowHeaderHorizontalGridLines ? GridBase.ActualGridLinesWidth : 0)
                    .Multiply(internalBorders);
            }
            else if (cellType == GridCellType.TopLeft)
            {
                cell.BorderBrush = GridBase.ActualTopLeftHeaderGridLinesBrush ??
                                   GridBase.ActualColumnHeaderGridLinesBrush ?? GridBase.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                        GridBase.ShowTopLeftHeaderVerticalGridLines
                            ? GridBase.ActualGridLinesWidth
                            : 0,
                        GridBase.ShowTopLeftHeaderHorizontalGridLines
                            ? GridBase.ActualGridLinesWidth
                            : 0,
                        GridBase.ShowTopLeftHeaderVerticalGridLines
                            ? GridBase.ActualGridLinesWidth
                            : 0,
                        GridBase.ShowTopLeftHeaderHorizontalGridLines
                            ? GridBase.ActualGridLinesWidth
                            : 0)
                    .Multiply(internalBorders);
            }
        }

        /// <summary>
        /// Assigns the style matching the cell type from the grid's actual style sources; other
        /// cell types keep their current style.
        /// </summary>
        internal void ApplySellaRex(GridCellType cellType, GridCellView cell)
        {
            if (cellType == GridCellType.Cell)
            {
                cell.Style = GridBase.ActualSellaRex.Value;
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                cell.Style = GridBase.ActualColumnHeaderStyle.Value;
            }
            else if (cellType == GridCellType.RowHeader)
            {
                cell.Style = GridBase.ActualRowHeaderStyle.Value;
            }
            else if (cellType == GridCellType.TopLeft)
            {
                cell.Style = GridBase.ActualTopLeftHeaderStyle.Value;
            }
        }

        /// <summary>
        /// The base returns one shared content type, typeof(object), for all cells, and
        /// CreateCellContent returns null, so derived factories provide real content.
        /// </summary>
        public virtual object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            return typeof(object);
        }

        public virtual FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range,
            object cellContentType)
        {
            return null;
        }

        public virtual void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
        }

        public virtual void UnbindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
        }

        public virtual string GetCellText(GridCellType cellType, GridCellRange range)
        {
            return null;
        }

        public virtual void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
        }

        #endregion cells

        #region drag & drop

        /// <summary>
        /// Drag and drop operate on global indices. A drop is allowed or performed only when the
        /// source and target fall in the same area, both header or both data; otherwise the query
        /// returns false and the drop does nothing.
        /// </summary>
        internal bool CanDragColumn(int column)
        {
            var pair = ConvertToPanelColumnIndex(column);
            return CanDragColumn(pair.Item1, pair.Item2);
        }

        internal bool CanDropColumn(int from, int to)
        {
            var pairFrom = ConvertToPanelColumnIndex(from);
            var pairTo = ConvertToPanelColumnIndex(to);
            if (pairFrom.Item1 == pairTo.Item1) return CanDropColumn(pairFrom.Item1, pairFrom.Item2, pairTo.Item2);
            return false;
        }

        internal bool CanDragRow(int row)
        {
            var pair = ConvertToPanelRowIndex(row);
            return CanDragRow(pair.Item1, pair.Item2);
        }

        internal bool CanDropRow(int from, int to)
        {
            var pairFrom = ConvertToPanelRowIndex(from);
            var pairTo = ConvertToPanelRowIndex(to);
            if (pairFrom.Item1 == pairTo.Item1) return CanDropRow(pairFrom.Item1, pairFrom.Item2, pairTo.Item2);
            return false;
        }

        internal async Task DropColumnAsync(int from, int to)
        {
            var pairFrom = ConvertToPanelColumnIndex(from);
            var pairTo = ConvertToPanelColumnIndex(to);
            if (pairFrom.Item1 == pairTo.Item1) await DropColumnAsync(pairFrom.Item1, pairFrom.Item2, pairTo.Item2);
        }

        internal async Task DropRowAsync(int from, int to)
        {
            var pairFrom = ConvertToPanelRowIndex(from);
            var pairTo = ConvertToPanelRowIndex(to);
            if (pairFrom.Item1 == pairTo.Item1)
                await DropRowAsync(pairFrom.Item1, pairFrom.Item2, pairTo.Item2);
        }

        protected internal virtual bool CanDragColumn(bool isHeader, int column)
        {
            return false;
        }

        protected internal virtual bool CanDropColumn(bool isHeader, int from, int to)
        {
            return false;
        }

        protected internal virtual bool CanDragRow(bool isHeader, int row)
        {
            return false;
        }

        protected internal virtual bool CanDropRow(bool isHeader, int from, int to)
        {
            return false;
        }

        /// <summary>
        /// Base drop hooks do nothing and return an already completed task so awaiting callers
        /// continue at once.
        /// </summary>
        protected internal virtual Task DropColumnAsync(bool isHeader, int from, int to)
        {
            return Task.FromResult(true);
        }

        protected internal virtual Task DropRowAsync(bool isHeader, int from, int to)
        {
            return Task.FromResult(true);
        }

        #endregion drag & drop

        #endregion API

        /// <summary>
        /// Classifies a global range by its top-left corner into one of four areas, subtracts the
        /// header counts that precede that area, and converts counts into inclusive end indices.
        /// Example with one header row and column: global row 3, column 1, 2 rows by 1 column
        /// becomes Cell (2, 0) to (3, 0).
        /// </summary>
        internal Tuple<GridCellType?, GridCellRange> ConvertToPanelRange(GridCellsPanelRange range)
        {
            if (range == null) return new Tuple<GridCellType?, GridCellRange>(null, null);

            GridCellType type;
            if (range.Row < ColumnHeaderRowsCount)
            {
                type = range.Column < RowHeaderColumnsCount ? GridCellType.TopLeft : GridCellType.ColumnHeader;
            }
            else
            {
                type = range.Column < RowHeaderColumnsCount ? GridCellType.RowHeader : GridCellType.Cell;
            }

            int row = range.Row - (type == GridCellType.TopLeft || type == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
            int col = range.Column - (type == GridCellType.TopLeft || type == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);

            int r2 = row + range.RowsCount - 1;
            int c2 = col + range.ColumnsCount - 1;

            return new Tuple<GridCellType?, GridCellRange>(type, new GridCellRange(row, col, r2, c2));
        }

        /// <summary>
        /// Inverse of ConvertToPanelRange. With a null range and a known type it returns that
        /// area's whole block; with both null it returns null. Otherwise it adds the header offsets
        /// and turns inclusive ends back into counts, e.g. Cell (2, 0)-(3, 0) becomes global row 3,
        /// column 1, 2 by 1.
        /// </summary>
        internal GridCellsPanelRange ConvertToGlobalRange(GridCellType? cellType, GridCellRange range)
        {
            if (range == null)
            {
                if (cellType == null) return null;

                switch (cellType.Value)
                {
                    case GridCellType.Cell:
                        return new GridCellsPanelRange(ColumnHeaderRowsCount, RowHeaderColumnsCount,
                            CellsRowsCount, CellsColumnsCount);
                    case GridCellType.ColumnHeader:
                        return new GridCellsPanelRange(0, RowHeaderColumnsCount, ColumnHeaderRowsCount,
                            CellsColumnsCount);
                    case GridCellType.RowHeader:
                        return new GridCellsPanelRange(ColumnHeaderRowsCount, 0, CellsRowsCount,
                            RowHeaderColumnsCount);
                    case GridCellType.TopLeft:
                        return new GridCellsPanelRange(0, 0, ColumnHeaderRowsCount, RowHeaderColumnsCount);
                }
            }

            cellType = cellType.GetValueOrDefault();
            int row = range.Row + (cellType == GridCellType.TopLeft || cellType == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
            int column = range.Column + (cellType == GridCellType.TopLeft || cellType == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
            int iRows = range.Row2 - range.Row + 1;
            int iCols = range.Column2 - range.Column + 1;

            return new GridCellsPanelRange(row, column, iRows, iCols);
        }

        /// <summary>
        /// Header indices are already global; data indices are offset by the header count, so data
        /// row 0 becomes global row 1 with one header row.
        /// </summary>
        internal int ConvertToGlobalRow(bool isHeader, int row)
        {
            return (isHeader ? 0 : ColumnHeaderRowsCount) + row;
        }

        internal int ConvertToGlobalColumn(bool isHeader, int col)
        {
            return (isHeader ? 0 : RowHeaderColumnsCount) + col;
        }

        /// <summary>
        /// Returns (isHeader, panel index) for a global column; for example column 0 gives (true,
        /// 0) and column 5 gives (false, 4) with one header column.
        /// </summary>
        internal Tuple<bool, int> ConvertToPanelColumnIndex(int column)
        {
            var isHeader = column < RowHeaderColumnsCount;
            return new Tuple<bool, int>(isHeader, isHeader ? column : column - RowHeaderColumnsCount);
        }

        internal Tuple<bool, int> ConvertToPanelRowIndex(int row)
        {
            var isHeader = row < ColumnHeaderRowsCount;
            return new Tuple<bool, int>(isHeader, isHeader ? row : row - ColumnHeaderRowsCount);
        }

        /// <summary>
        /// Checks only that the range ends within the grid; starting positions and counts are not
        /// checked against zero.
        /// </summary>
        internal bool IsValidRange(GridCellsPanelRange range)
        {
            return range.Row + range.RowsCount <= RowsCount &&
                   range.Column + range.ColumnsCount <= ColumnsCount;
        }

        #region listening to changes

        internal event EventHandler<GridCellFactoryNotifyChange> RowsChanging;
        internal event EventHandler<GridCellFactoryNotifyChange> RowsChanged;
        internal event EventHandler<GridCellFactoryNotifyChange> ColumnsChanging;
        internal event EventHandler<GridCellFactoryNotifyChange> ColumnsChanged;

        /// <summary>
        /// Changing events are raised without touching the caches; caches are updated only in the
        /// Changed handlers.
        /// </summary>
        protected internal void OnRowsChanging(GridCellFactoryNotifyChange change)
        {
            if (RowsChanging != null) RowsChanging(this, change);
        }

        /// <summary>
        /// Updates the row cache for the change before raising RowsChanged, so listeners already
        /// see shifted, removed or invalidated size entries. Notification indices are
        /// panel-relative and are converted to global first.
        /// </summary>
        protected internal void OnRowsChanged(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    {
                        int globalShift = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                        ShiftRows(globalShift, change.NewItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Remove:
                    {
                        int globalShift = ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex);
                        ShrinkRows(globalShift, change.OldItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Replace:
                    {
                        int globalRow = ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex);
                        InvalidateRows(globalRow, change.OldItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Move:
                    {
                        int globalOldRow = ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex);
                        int globalNewRow = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                        MoveRows(globalOldRow, globalNewRow, change.NewItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Reset:
                    {
                        InvalidateAllRows();
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Visibility:
                    {
                        int globalRow = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                        UpdateRowsVisibility(globalRow, change.NewItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Dimension:
                    {
                        // A Dimension change at index -1 means the default size changed; dropping
                        // the cached default and every entry forces all rows to be rebuilt from
                        // the new default.
                        if (change.NewStartingIndex == -1)
                        {
                            _defaultRowInfo = null;
                            InvalidateAllRows();
                        }
                        else
                        {
                            int globalRow = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                            InvalidateRows(globalRow, 1);
                        }

                        break;
                    }
            }

            if (RowsChanged != null) RowsChanged(this, change);
        }

        protected internal void OnColumnsChanging(GridCellFactoryNotifyChange change)
        {
            if (ColumnsChanging != null) ColumnsChanging(this, change);
        }

        /// <summary>
        /// Column twin of OnRowsChanged, with the same order: cache update first, event second.
        /// </summary>
        protected internal void OnColumnsChanged(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    {
                        int globalShift = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                        ShiftColumns(globalShift, change.NewItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Remove:
                    {
                        int globalShift = ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex);
                        ShrinkColumns(globalShift, change.OldItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Replace:
                    {
                        int globalColumn = ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex);
                        InvalidateColumns(globalColumn, change.OldItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Move:
                    {
                        int globalOldColumn = ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex);
                        int globalNewColumn = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                        // Column moves relocate only the column at the old index; NewItemsCount is
                        // not read here.
                        MoveColumn(globalOldColumn, globalNewColumn);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Reset:
                    {
                        InvalidateAllColumns();
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Visibility:
                    {
                        int globalColumn = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                        UpdateColumnsVisibility(globalColumn, change.NewItemsCount);
                        break;
                    }
                case GridCellFactoryNotifyChangeAction.Dimension:
                    {
                        if (change.NewStartingIndex == -1)
                        {
                            _defaultColumnInfo = null;
                            InvalidateAllColumns();
                        }
                        else
                        {
                            int globalColumn = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                            InvalidateColumns(globalColumn, 1);
                        }

                        break;
                    }
            }

            if (ColumnsChanged != null) ColumnsChanged(this, change);
        }

        /// <summary>
        /// Moves cached entries at or after startingIndex up by count to open a gap for inserted
        /// rows. Keys are processed highest first so moving i to i + count never lands on an entry
        /// not yet moved. For example, keys 5 and 6 shifted by 1 become 7 then 6.
        /// </summary>
        private void ShiftRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                var keys = _rows.Keys.OrderByDescending(i => i).ToList();
                foreach (var i in keys)
                {
                    if (i >= startingIndex)
                    {
                        RowInfo rowInfo;
                        if (_rows.TryGetValue(i, out rowInfo))
                        {
                            _rows.Remove(i);
                            _rows[i + count] = rowInfo;
                        }
                    }
                }
            }
        }

        private void ShiftColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                var keys = _columns.Keys.OrderByDescending(i => i).ToList();
                foreach (var i in keys)
                {
                    if (i >= startingIndex)
                    {
                        ColumnInfo columnInfo;
                        if (_columns.TryGetValue(i, out columnInfo))
                        {
                            _columns.Remove(i);
                            _columns[i + count] = columnInfo;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Drops entries for the removed span, then moves later entries down by count in ascending
        /// order so no target key is still occupied. Example: removing 2 rows at 3 with keys 3, 6,
        /// 7 deletes 3 and re-keys 6 to 4 and 7 to 5.
        /// </summary>
        private void ShrinkRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                for (int i = startingIndex; i < startingIndex + count; i++)
                {
                    _rows.Remove(i);
                }

                var keys = _rows.Keys.OrderBy(i => i).ToList(); ;
                foreach (var i in keys)
                {
                    if (i >= startingIndex)
                    {
                        RowInfo rowInfo;
                        if (_rows.TryGetValue(i, out rowInfo))
                        {
                            _rows.Remove(i);
                            _rows[i - count] = rowInfo;
                        }
                    }
                }
            }

        }

        private void ShrinkColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                for (int i = startingIndex; i < startingIndex + count; i++)
                {
                    _columns.Remove(i);
                }

                var keys = _columns.Keys.OrderBy(i => i).ToList(); ;
                foreach (var i in keys)
                {
                    if (i >= startingIndex)
                    {
                        ColumnInfo columnInfo;
                        if (_columns.TryGetValue(i, out columnInfo))
                        {
                            _columns.Remove(i);
                            _columns[i - count] = columnInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves a block of itemsCount entries so it starts at newIndex. The block is lifted out,
        /// entries in between slide the other way by itemsCount, and the block is reinserted.
        /// Example: one row from 2 to 5 lifts 2, moves 3, 4, 5 to 2, 3, 4, then puts it at 5. Block
        /// rows that were not cached stay uncached.
        /// </summary>
        private void MoveRows(int oldIndex, int newIndex, int itemsCount)
        {
            if (oldIndex == newIndex) return;

            RowInfo[] values = new RowInfo[itemsCount];
            for (int i = 0; i < itemsCount; i++)
            {
                _rows.TryGetValue(oldIndex + i, out values[i]);
                _rows.Remove(oldIndex + i);
            }

            bool downward = newIndex > oldIndex;
            for (int i = downward ? oldIndex + itemsCount : oldIndex - 1;
                downward ? i < newIndex + itemsCount : i >= newIndex;
                i += downward ? 1 : -1)
            {
                RowInfo rowInfo;
                if (_rows.TryGetValue(i, out rowInfo))
                {
                    _rows.Remove(i);
                    _rows[i + (downward ? -itemsCount : itemsCount)] = rowInfo;
                }
            }

            for (int i = 0; i < itemsCount; i++)
            {
                var item = values[i];
                if (item != null) _rows[newIndex + i] = item;
            }
        }

        /// <summary>
        /// Single-column version of MoveRows: lift the column, slide the ones in between by one
        /// toward the old position, reinsert at newIndex.
        /// </summary>
        private void MoveColumn(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex) return;

            ColumnInfo value;
            _columns.TryGetValue(oldIndex, out value);
            _columns.Remove(oldIndex);

            bool downward = newIndex > oldIndex;
            for (int i = downward ? oldIndex + 1 : oldIndex - 1;
                downward ? i <= newIndex : i >= newIndex;
                i += downward ? 1 : -1)
            {
                ColumnInfo columnInfo;
                if (_columns.TryGetValue(i, out columnInfo))
                {
                    _columns.Remove(i);
                    _columns[i + (downward ? -1 : 1)] = columnInfo;
                }
            }

            if (value != null) _columns[newIndex] = value;
        }

        /// <summary>
        /// Reset simply empties the cache; sizes are re-fetched lazily, and no per-index size
        /// notifications are sent.
        /// </summary>
        private void InvalidateAllRows()
        {
            _rows.Clear();
        }

        private void InvalidateAllColumns()
        {
            _columns.Clear();
        }

        /// <summary>
        /// Removes cached entries in [start, start + count) and notifies the grid for each one
        /// removed, so their sizes are asked again on next access.
        /// </summary>
        private void InvalidateRows(int startingIndex, int count)
        {
            int endIndex = startingIndex + count;

            var modifiedRows = _rows.Where(cs => cs.Key >= startingIndex && cs.Key < endIndex).ToList();
            foreach (var pair in modifiedRows)
            {
                _rows.Remove(pair.Key);
                GridBase.OnRowHeightChanged(pair.Key);
            }
        }

        private void InvalidateColumns(int startingIndex, int count)
        {
            int endIndex = startingIndex + count;

            var modifiedColumns = _columns.Where(cs => cs.Key >= startingIndex && cs.Key < endIndex).ToList();
            foreach (var pair in modifiedColumns)
            {
                _columns.Remove(pair.Key);
                GridBase.OnColumnWidthChanged(pair.Key);
            }
        }

        /// <summary>
        /// Drops the cached entry, then immediately re-queries the virtual hook and caches the
        /// result if it differs from the default. Because IsVisible is part of equality, a hidden
        /// row is cached and measures 0. The grid is notified on removal and again on re-caching.
        /// </summary>
        private void UpdateRowsVisibility(int startingIndex, int count)
        {
            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                RowInfo rowInfo;
                if (_rows.TryGetValue(i, out rowInfo))
                {
                    _rows.Remove(i);
                    GridBase.OnRowHeightChanged(i);
                }

                var pair = ConvertToPanelRowIndex(i);
                rowInfo = GetRowInfo(pair.Item1, pair.Item2);

                if (rowInfo != DefaultRow)
                {
                    _rows[i] = rowInfo;

                    GridBase.OnRowHeightChanged(i);
                }
            }
        }

        private void UpdateColumnsVisibility(int startingIndex, int count)
        {
            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                ColumnInfo columnInfo;
                if (_columns.TryGetValue(i, out columnInfo))
                {
                    _columns.Remove(i);
                    GridBase.OnColumnWidthChanged(i);
                }

                var pair = ConvertToPanelColumnIndex(i);
                columnInfo = GetColumnInfo(pair.Item1, pair.Item2);

                if (columnInfo != DefaultColumn)
                {
                    _columns[i] = columnInfo;

                    GridBase.OnColumnWidthChanged(i);
                }
            }
        }

        #endregion listening to changes

        #region IGridCellFactory Members

        /// <summary>
        /// Base revert does nothing; derived factories undo whatever ApplySelectionState changed.
        /// </summary>
        protected internal virtual void RevertSelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
        }

        /// <summary>
        /// Sets IsSelected and, for selected cells, builds a new Style from the cell's current
        /// style plus either the cursor style, when the cursor range intersects this cell, or the
        /// selection style. Column headers count as selected if any spanned column is selected
        /// (queried with row -1), row headers likewise. The top-left area is left untouched.
        /// </summary>
        protected internal virtual void ApplySelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            if (cellType == GridCellType.Cell)
            {
                bool isSelected = GridBase.GetSelectedState(range) == GridSelectedState.Selected;
                bool isCursor = range.Intersects(GridBase.CursorRange);
                bool isEditor = GridBase.EditorRange == range;
                cell.IsSelected = isSelected;

                if (isSelected)
                {
                    var style = new Style(typeof(GridCellView));
                    StyleEx.Merge(style, cell.Style);
                    if (isCursor) // cursor is part of selection
                        cell.Style = StyleEx.Merge(style, GridBase.ActualCursorStyle.Value);
                    else
                        cell.Style = StyleEx.Merge(style, GridBase.ActualSelectionStyle.Value);
                }
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                bool isSelected = range.Columns.Any(c => GridBase.GetSelectedState(-1, c) == GridSelectedState.Selected);
                cell.IsSelected = isSelected;
                if (isSelected)
                {
                    var style = new Style(typeof(GridCellView));
                    StyleEx.Merge(style, cell.Style);
                    StyleEx.Merge(style, GridBase.ActualColumnHeaderSelectedStyle.Value);
                    cell.Style = style;
                }
            }
            else if (cellType == GridCellType.RowHeader)
            {
                bool isSelected = range.Rows.Any(r => GridBase.GetSelectedState(r, -1) == GridSelectedState.Selected);
                cell.IsSelected = isSelected;
                if (isSelected)
                {
                    var style = new Style(typeof(GridCellView));
                    StyleEx.Merge(style, cell.Style);
                    StyleEx.Merge(style, GridBase.ActualRowHeaderSelectedStyle.Value);
                    cell.Style = style;
                }
            }
        }

        /// <summary>
        /// Editing is limited to the data area; header and top-left ranges return false before the
        /// virtual hook is asked.
        /// </summary>
        internal bool AllowEditing(GridCellsPanelRange range)
        {
            var pair = ConvertToPanelRange(range);
            if (pair.Item1 != GridCellType.Cell) return false;
            return AllowEditing(pair.Item2);
        }

        public virtual bool AllowEditing(GridCellRange range)
        {
            return false;
        }

        public virtual FrameworkElement CreateCellEditor(GridCellRange range)
        {
            return null;
        }

        public virtual void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
        {
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Column sizing record: the declared width and limits plus measured DesiredWidth and
        /// computed RenderWidth. Equality ignores the measured fields, so content measurement does
        /// not make an entry differ from the default.
        /// </summary>
        public class ColumnInfo
        {
            internal GridLength Width;
            internal double MinWidth;
            internal double MaxWidth;
            internal double? DesiredWidth;
            internal double? RenderWidth;

            internal bool IsVisible;

            /// <summary>
            /// Normalizes the limits. A negative or infinite minimum becomes 0, a negative maximum
            /// becomes unbounded, and a default GridLength becomes the default width. An absolute
            /// width is clamped to the maximum and then the minimum, so the minimum wins on
            /// conflict: width 300, max 200, min 250 gives 250. A NaN minimum is kept.
            /// </summary>
            public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
            {
                if (minWidth < 0 || double.IsInfinity(minWidth)) minWidth = 0;
                if (maxWidth < 0) maxWidth = double.PositiveInfinity;
                if (GridLengthEx.IsDefault(width)) width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);
                if (width.IsAbsolute)
                {
                    if (DoubleEx.IsFinite(maxWidth) && maxWidth < width.Value)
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

            /// <summary>
            /// Size used for desired extents. Hidden gives 0 and absolute gives the width. Auto
            /// gives at least the measured content width, or the default width if none was
            /// measured. Star gives only the minimum. A NaN MinWidth means the measured width, or
            /// 0, serves as the minimum.
            /// </summary>
            internal double GetDesiredWidth()
            {
                if (!IsVisible) return 0;
                if (Width.IsAbsolute) return Width.Value;
                var minWidth = double.IsNaN(MinWidth) ? DesiredWidth ?? 0 : MinWidth;
                if (Width.IsAuto) return Math.Max(minWidth, DesiredWidth ?? GridColumn.DEFAULT_COLUMN_WIDTH);
                return minWidth;
            }

            /// <summary>
            /// Same as GetDesiredWidth except that star columns use the RenderWidth assigned by
            /// ComputeStarColumns, raised to at least the minimum.
            /// </summary>
            internal double GetRenderWidth()
            {
                if (!IsVisible) return 0;
                if (Width.IsAbsolute) return Width.Value;
                var minWidth = double.IsNaN(MinWidth) ? DesiredWidth ?? 0 : MinWidth;
                if (Width.IsAuto) return Math.Max(minWidth, DesiredWidth ?? GridColumn.DEFAULT_COLUMN_WIDTH);

                return Math.Max(minWidth, RenderWidth ?? 0);
            }

            /// <summary>
            /// Keeps the largest measured width and returns true only when it grew. Absolute
            /// columns and star columns with a real minimum ignore measurements. With no prior
            /// value the comparison with null is false, so the first measurement is stored.
            /// Example: stored 80, then 60 returns false and 100 returns true.
            /// </summary>
            internal bool SaveDesiredWidth(double width)
            {
                if (Width.IsAbsolute) return false;
                if (Width.IsStar && !double.IsNaN(MinWidth)) return false;
                if (width <= DesiredWidth) return false;
                DesiredWidth = width;
                return true;
            }

            /// <summary>
            /// Value equality delegates to the overloaded == operator.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as ColumnInfo;
                if (other != null)
                {
                    return other == this;
                }

                return false;
            }

            /// <summary>
            /// Hash uses the same four fields that == compares.
            /// </summary>
            public override int GetHashCode()
            {
                return Width.GetHashCode() ^
                       MinWidth.GetHashCode() ^
                       MaxWidth.GetHashCode() ^
                       IsVisible.GetHashCode();
            }

            /// <summary>
            /// Reference-equal or both null is equal; one null is unequal. Otherwise Width, both
            /// limits (with NaN or infinity on both sides treated as equal) and visibility must
            /// match.
            /// </summary>
            public static bool operator ==(ColumnInfo a, ColumnInfo b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }
                if (((object)a == null) || ((object)b == null))
                {
                    return false;
                }

                return
                    GridLengthEx.IsSame(a.Width, b.Width) &&
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MinWidth, b.MinWidth) &&
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MaxWidth, b.MaxWidth) &&
                    a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(ColumnInfo a, ColumnInfo b)
            {
                return !(a == b);
            }
        }

        /// <summary>
        /// Row counterpart of ColumnInfo, with no RenderWidth-style computed field since rows do
        /// not use star sizing.
        /// </summary>
        public class RowInfo
        {
            internal GridLength Height;
            internal double MinHeight;
            internal double MaxHeight;
            internal double? DesiredHeight;

            internal bool IsVisible;

            /// <summary>
            /// Same normalization as ColumnInfo, but a star height is also replaced by 35 pixels,
            /// so after construction Height is either auto or absolute.
            /// </summary>
            public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
            {
                if (minHeight < 0 || double.IsInfinity(minHeight)) minHeight = 0;
                if (maxHeight < 0) maxHeight = double.PositiveInfinity;
                if (GridLengthEx.IsDefault(height) || height.IsStar) height = new GridLength(35);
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

                Height = height;
                MinHeight = minHeight;
                MaxHeight = maxHeight;

                IsVisible = isVisible;
            }

            /// <summary>
            /// Any non-absolute height gives at least the measured content height, or 35 when
            /// nothing was measured; hidden rows give 0.
            /// </summary>
            internal double GetDesiredHeight()
            {
                if (!IsVisible) return 0;
                if (Height.IsAbsolute) return Height.Value;
                var minHeight = double.IsNaN(MinHeight) ? DesiredHeight ?? 0 : MinHeight;
                return Math.Max(minHeight, DesiredHeight ?? 35);
            }

            /// <summary>
            /// Auto rows render like their desired height. For any other non-absolute unit only the
            /// minimum is used, and 0 when the minimum is 0.
            /// </summary>
            internal double GetRenderHeight()
            {
                if (!IsVisible) return 0;
                if (Height.IsAbsolute) return Height.Value;
                var minHeight = double.IsNaN(MinHeight) ? DesiredHeight ?? 0 : MinHeight;
                if (Height.IsAuto) return Math.Max(minHeight, DesiredHeight ?? 35);

                return Math.Max(minHeight, 0);
            }

            /// <summary>
            /// Grow-only store of the measured height, returning true only when it increases;
            /// absolute rows ignore measurements.
            /// </summary>
            internal bool SaveDesiredHeight(double height)
            {
                if (Height.IsAbsolute) return false;
                if (height <= DesiredHeight) return false;
                DesiredHeight = height;
                return true;
            }

            public override bool Equals(object obj)
            {
                var other = obj as RowInfo;
                if (other != null)
                {
                    return other == this;
                }

                return false;
            }

            public override int GetHashCode()
            {
                return Height.GetHashCode() ^
                       MinHeight.GetHashCode() ^
                       MaxHeight.GetHashCode() ^
                       IsVisible.GetHashCode();
            }

            /// <summary>
            /// Same comparison rules as ColumnInfo's operator, on Height, MinHeight, MaxHeight and
            /// IsVisible; DesiredHeight is not compared.
            /// </summary>
            public static bool operator ==(RowInfo a, RowInfo b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }
                if (((object)a == null) || ((object)b == null))
                {
                    return false;
                }

                return GridLengthEx.IsSame(a.Height, b.Height) &&
                       DoubleEx.EqualsOrBothNanOrInfinity(a.MinHeight, b.MinHeight) &&
                       DoubleEx.EqualsOrBothNanOrInfinity(a.MaxHeight, b.MaxHeight) &&
                       a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(RowInfo a, RowInfo b)
            {
                return !(a == b);
            }
        }

        #endregion
    }
}
