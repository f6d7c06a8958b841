/*
 * Sizes and supplies the cells of a grid split into a top-left corner, column header rows, row
 * header columns and the regular cell area. Row and column sizes are cached in two dictionaries
 * keyed by global index. Each holds only entries that differ from the lazily built defaults;
 * offsets, extents and hit testing read those caches and use the default size for every index not
 * cached. Grid-wide calls arrive with global indexes, are mapped to an area and an area-local
 * index, and reach virtual methods that derived factories can override. A factory can wrap an
 * InnerFactory, which receives the grid reference and most cell calls, and change notifications
 * re-key or drop cache entries before the Changed events are raised.
 */
using C1.Android.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using System.Runtime.CompilerServices;

namespace C1.Android.Grid
{
    /// <summary>
    /// Provides the cells of the grid. Keeps row and column sizes and visibility,
    /// converts indexes between the whole grid and its header and cell areas,
    /// and prepares, binds and edits the cell content.
    /// </summary>
    public class GridCellFactoryBase
    {
        /// <summary>
        /// Creates a standalone factory, so Grid is kept in this instance's own field.
        /// </summary>
        public GridCellFactoryBase()
        {
        }

        /// <summary>
        /// Wraps another factory: the grid reference and most cell content, editing and preparation
        /// calls are passed down to it, while the size caches stay in this instance.
        /// </summary>
        public GridCellFactoryBase(GridCellFactoryBase innerFactory)
        {
            InnerFactory = innerFactory;
        }

        /// <summary>
        /// Null for a standalone factory; set only by the wrapping constructor.
        /// </summary>
        public GridCellFactoryBase InnerFactory { get; private set; }

        #region Properties

        /// <summary>
        /// Used only when InnerFactory is null; otherwise the innermost factory of the chain keeps
        /// the grid.
        /// </summary>
        private GridBase _grid;

        /// <summary>
        /// Grid.
        /// </summary>
        public GridBase Grid
        {
            get
            {
                // Reads through the whole chain of inner factories, so every wrapper reports the
                // grid held by the innermost one.
                return InnerFactory != null ? InnerFactory.Grid : _grid;
            }
            internal set
            {
                // Setting on a wrapper forwards down and leaves this _grid untouched, so the chain
                // shares one grid reference.
                if (InnerFactory != null)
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
                // Covers every row and column including header rows and columns, starting at
                // global index 0.
                return new GridCellsPanelRange(0, 0, RowsCount, ColumnsCount);
            }
        }

        /// <summary>
        /// Gets number of columns in the grid.
        /// </summary>
        public int ColumnsCount
        {
            get
            {
                // Row header columns come first in global numbering, so global column c is regular
                // column c minus RowHeaderColumnsCount.
                return CellsColumnsCount + RowHeaderColumnsCount;
            }
        }

        /// <summary>
        /// Gets number of rows in the grid.
        /// </summary>
        public int RowsCount
        {
            get
            {
                // Column header rows come first in global numbering; with one header row and 10000
                // cell rows the grid has 10001 rows.
                return CellsRowsCount + ColumnHeaderRowsCount;
            }
        }

        /// <summary>
        /// Gets the count of the distinct number of regular columns in the grid.
        /// </summary>
        public virtual int CellsColumnsCount
        {
            get
            {
                // The base factory reports a fixed count; derived factories can override it.
                return 10000;
            }
        }

        /// <summary>
        /// Gets the count of the distinct number of regular rows in the grid.
        /// </summary>
        public virtual int CellsRowsCount
        {
            get
            {
                return 10000;
            }
        }

        /// <summary>
        /// Gets the count of the distinct number of row header columns in the grid.
        /// </summary>
        public virtual int RowHeaderColumnsCount
        {
            get
            {
                // A count of 0 leaves no row header area, making every global column a regular
                // cell column in the index conversions.
                return 1;
            }
        }

        /// <summary>
        /// Gets the count of the distinct number of column header rows in the grid.
        /// </summary>
        public virtual int ColumnHeaderRowsCount
        {
            get
            {
                // Global rows below this count fall in the header area in every conversion below.
                return 1;
            }
        }

        /// <summary>
        /// Built on the first read of DefaultColumn and set back to null by a column Dimension
        /// change whose index is -1.
        /// </summary>
        private ColumnInfo _defaultColumnInfo;

        public ColumnInfo DefaultColumn
        {
            get
            {
                if (_defaultColumnInfo == null)
                {
                    // GetDefaultColumn is virtual, so a derived factory supplies the default; its
                    // result is then adjusted below.
                    _defaultColumnInfo = GetDefaultColumn();
                    // Offsets and position lookups multiply by DefaultColumn.Width.Value, so a
                    // star or auto default is replaced by the fixed default width to keep that
                    // value a pixel count.
                    if (!_defaultColumnInfo.Width.IsAbsolute)
                    {
                        _defaultColumnInfo.Width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);
                    }
                    // Forced visible because every uncached column is counted at the default
                    // width.
                    _defaultColumnInfo.IsVisible = true;
                }
                return _defaultColumnInfo;
            }
        }

        /// <summary>
        /// Built on first read of DefaultRow and set back to null by a row Dimension change whose
        /// index is -1.
        /// </summary>
        private RowInfo _defaultRowInfo;

        public RowInfo DefaultRow
        {
            get
            {
                if (_defaultRowInfo == null)
                {
                    _defaultRowInfo = GetDefaultRow();
                    // Rows are counted at DefaultRow.Height.Value when uncached, so a non-absolute
                    // default becomes the fixed default row height.
                    if (!_defaultRowInfo.Height.IsAbsolute)
                    {
                        _defaultRowInfo.Height = new GridLength(GridRow.DEFAULT_ROW_HEIGHT);
                    }
                    _defaultRowInfo.IsVisible = true;
                }
                return _defaultRowInfo;
            }
        }
        #endregion

        #region Public Method(s)

        /// <summary>
        /// Gets the number of pixels of offset from the first column to the specified column.
        /// </summary>
        /// <param name="column">Index of the column.</param>
        /// <returns>Number of pixels.</returns>
        public double GetColumnOffset(int column)
        {
            // Offset from global column 0, so it includes the row header columns.
            return GetColumnOffset(0, column);
        }

        /// <summary>
        /// Gets the number of pixels of offset between second and first columns.
        /// </summary>
        /// <param name="fromColumn">Index of the first column, must be 0 or greater, and less than the number of columns.</param>
        /// <param name="toColumn">Index of the second column.</param>
        /// <returns>Number of pixels.</returns>
        public double GetColumnOffset(int fromColumn, int toColumn)
        {
            // Sums render widths of cached columns in [fromColumn, toColumn) and charges the
            // default width for every other index. With default width 100 and only column 2 cached
            // at render width 150, GetColumnOffset(0, 4) is 3 * 100 + 150 = 450, and
            // GetColumnOffset(4, 0) is -450.
            if (fromColumn <= toColumn)
            {
                // Only cache entries count, so a column whose info was never fetched through
                // GetColumnInfo is measured at the default width whatever a derived factory would
                // report.
                var columns = _columns.Where(p => p.Key >= fromColumn && p.Key < toColumn).ToList();
                return (toColumn - fromColumn - columns.Count) * DefaultColumn.Width.Value + columns.Sum(p => p.Value.GetRenderWidth());
            }
            // The reverse direction uses the half-open range [toColumn, fromColumn) and negates
            // the sum.
            var reversedColumns = _columns.Where(p => p.Key >= toColumn && p.Key < fromColumn).ToList();
            return -((fromColumn - toColumn - reversedColumns.Count) * DefaultColumn.Width.Value + reversedColumns.Sum(p => p.Value.GetRenderWidth()));
        }

        /// <summary>
        /// Gets the number of pixels of offset from the first row to the specified row.
        /// </summary>
        /// <param name="row">Index of the row.</param>
        /// <returns>Number of pixels.</returns>
        public double GetRowOffset(int row)
        {
            // Offset from global row 0, so it includes the column header rows.
            return GetRowOffset(0, row);
        }

        /// <summary>
        /// Gets the number of pixels of offset between second and first rows.
        /// </summary>
        /// <param name="fromRow">Index of the first row, must be 0 or greater, and less than the number of rows.</param>
        /// <param name="toRow">Index of the second row.</param>
        /// <returns>Number of pixels.</returns>
        public double GetRowOffset(int fromRow, int toRow)
        {
            // Same scheme as GetColumnOffset: with default height 40 and row 1 cached as hidden,
            // GetRowOffset(0, 3) is 2 * 40 + 0 = 80, and GetRowOffset(3, 0) is -80.
            if (fromRow <= toRow)
            {
                var rows = _rows.Where(p => p.Key >= fromRow && p.Key < toRow).ToList();
                return (toRow - fromRow - rows.Count) * DefaultRow.Height.Value + rows.Sum(p => p.Value.GetRenderHeight());
            }
            var reversedRows = _rows.Where(p => p.Key >= toRow && p.Key < fromRow).ToList();
            return -((fromRow - toRow - reversedRows.Count) * DefaultRow.Height.Value + reversedRows.Sum(p => p.Value.GetRenderHeight()));
        }
        #endregion

        #region Protected Interface

        #region Sizing

        /// <summary>
        /// Keyed by global row index; holds only infos that differ from DefaultRow, everything else
        /// is sized by the default.
        /// </summary>
        private Dictionary<int, RowInfo> _rows = new Dictionary<int, RowInfo>();
        /// <summary>
        /// Keyed by global column index; holds only infos that differ from DefaultColumn.
        /// </summary>
        private Dictionary<int, ColumnInfo> _columns = new Dictionary<int, ColumnInfo>();

        /// <summary>
        /// Sizing of one column: a GridLength with bounds and visibility, plus DesiredWidth grown
        /// from measured content and RenderWidth assigned to star columns by ComputeStarColumns.
        /// </summary>
        public class ColumnInfo
        {
            internal GridLength Width;
            internal double MinWidth;
            internal double MaxWidth;
            /// <summary>
            /// Largest measured content width accepted by SaveDesiredWidth; it only grows for a
            /// given instance.
            /// </summary>
            internal double DesiredWidth;
            /// <summary>
            /// Pixel share handed to a star column by ComputeStarColumns and read by GetRenderWidth
            /// for star widths.
            /// </summary>
            internal double RenderWidth;
            internal bool IsVisible;

            public ColumnInfo(GridLength width, double minWidth, double maxWidth, bool isVisible)
            {
                // Negative or infinite minimums become 0; NaN passes through and later means the
                // minimum follows DesiredWidth.
                if (minWidth < 0 || double.IsInfinity(minWidth))
                {
                    minWidth = 0;
                }
                // A negative maximum means no upper bound.
                if (maxWidth < 0)
                {
                    maxWidth = double.PositiveInfinity;
                }
                // A width that GridLengthEx.IsDefault reports as default becomes the fixed default
                // column width.
                if (GridLengthEx.IsDefault(width))
                {
                    width = new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH);
                }
                // Only absolute widths are clamped. The maximum is applied before the minimum, so
                // the minimum wins when they conflict: width 50 with max 40 and min 60 ends as 60.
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
            /// Width asked for during measuring: 0 when hidden, the fixed value when absolute,
            /// otherwise the larger of the minimum and DesiredWidth, e.g. MinWidth 30 and
            /// DesiredWidth 80 gives 80.
            /// </summary>
            internal double GetDesiredWidth()
            {
                if (!IsVisible)
                {
                    return 0;
                }
                else if (Width.IsAbsolute)
                {
                    return Width.Value;
                }
                return Math.Max(double.IsNaN(MinWidth) ? DesiredWidth : MinWidth, DesiredWidth);
            }

            /// <summary>
            /// Width used for layout and offsets. Auto columns use DesiredWidth and star columns
            /// use RenderWidth, each raised to the minimum; a NaN minimum falls back to
            /// DesiredWidth, so a star column with NaN MinWidth is at least as wide as its content.
            /// </summary>
            internal double GetRenderWidth()
            {
                if (!IsVisible)
                {
                    return 0;
                }
                else if (Width.IsAbsolute)
                {
                    return Width.Value;
                }
                var minWidth = double.IsNaN(MinWidth) ? DesiredWidth : MinWidth;
                if (Width.IsAuto)
                {
                    return Math.Max(minWidth, DesiredWidth);
                }
                return Math.Max(minWidth, RenderWidth);
            }

            /// <summary>
            /// Records a measured content width and returns true only when DesiredWidth grows,
            /// which tells the caller to notify the grid. With MinWidth 20 and DesiredWidth 30, a
            /// width of 25 is ignored and 45 is stored.
            /// </summary>
            internal bool SaveDesiredWidth(double width)
            {
                // Absolute columns never take a measured width.
                if (Width.IsAbsolute)
                {
                    return false;
                }
                // A star column with a real minimum is sized by the star split alone; with a NaN
                // minimum it still records content width, which GetRenderWidth then uses as its
                // floor.
                if (Width.IsStar && !double.IsNaN(MinWidth))
                {
                    return false;
                }
                // A NaN minimum counts as 0 for this comparison only.
                var minWidth = double.IsNaN(MinWidth) ? 0 : MinWidth;
                if (width <= minWidth)
                {
                    return false;
                }
                if (width <= DesiredWidth)
                {
                    return false;
                }
                DesiredWidth = width;
                return true;
            }

            /// <summary>
            /// Value equality through the == operator, so GetColumnInfo treats a fresh info
            /// matching DefaultColumn as the default and does not cache it.
            /// </summary>
            public override bool Equals(object obj)
            {
                var cs = obj as ColumnInfo;
                return cs != null && cs == this;
            }

            /// <summary>
            /// Built from the same fields as ==; DesiredWidth and RenderWidth take no part in
            /// either.
            /// </summary>
            public override int GetHashCode()
            {
                return Width.GetHashCode() ^ MinWidth.GetHashCode() ^ MaxWidth.GetHashCode() ^ IsVisible.GetHashCode();
            }

            /// <summary>
            /// Compares width, bounds and visibility only, so two infos that differ just in
            /// DesiredWidth or RenderWidth are equal.
            /// </summary>
            public static bool operator ==(ColumnInfo a, ColumnInfo b)
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }
                // The casts to object keep these null checks from calling this operator again.
                if (((object)a == null) || ((object)b == null))
                {
                    return false;
                }
                return GridLengthEx.IsSame(a.Width, b.Width) &&
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MinWidth, b.MinWidth) && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxWidth, b.MaxWidth) &&
                    a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(ColumnInfo a, ColumnInfo b)
            {
                return !(a == b);
            }
        }

        /// <summary>
        /// Row counterpart of ColumnInfo without a render size: rows are fixed, auto, or at their
        /// minimum, and star heights are not kept.
        /// </summary>
        public class RowInfo
        {
            internal GridLength Height;
            internal double MinHeight;
            internal double MaxHeight;
            /// <summary>
            /// Largest measured content height accepted by SaveDesiredHeight.
            /// </summary>
            internal double DesiredHeight;
            internal bool IsVisible;

            public RowInfo(GridLength height, double minHeight, double maxHeight, bool isVisible)
            {
                // Same bound rules as ColumnInfo: a negative or infinite minimum becomes 0, NaN is
                // kept, and a negative maximum means unbounded.
                if (minHeight < 0 || double.IsInfinity(minHeight))
                {
                    minHeight = 0;
                }
                if (maxHeight < 0)
                {
                    maxHeight = double.PositiveInfinity;
                }
                // Rows take no star sizing: a star or default height becomes the fixed default row
                // height.
                if (GridLengthEx.IsDefault(height) || height.IsStar)
                {
                    height = new GridLength(GridRow.DEFAULT_ROW_HEIGHT);
                }
                // Absolute heights are clamped to the maximum and then the minimum, so height 20
                // with max 25 and min 30 ends as 30.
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
            /// 0 when hidden, the fixed height when absolute, otherwise the larger of the minimum
            /// and DesiredHeight.
            /// </summary>
            internal double GetDesiredHeight()
            {
                if (!IsVisible)
                {
                    return 0;
                }
                else if (Height.IsAbsolute)
                {
                    return Height.Value;
                }
                return Math.Max(double.IsNaN(MinHeight) ? DesiredHeight : MinHeight, DesiredHeight);
            }

            /// <summary>
            /// Auto rows render at the larger of the minimum and DesiredHeight; any other
            /// non-absolute height renders at the minimum, which is DesiredHeight when MinHeight is
            /// NaN.
            /// </summary>
            internal double GetRenderHeight()
            {
                if (!IsVisible)
                {
                    return 0;
                }
                else if (Height.IsAbsolute)
                {
                    return Height.Value;
                }
                var minHeight = double.IsNaN(MinHeight) ? DesiredHeight : MinHeight;
                if (Height.IsAuto)
                {
                    return Math.Max(minHeight, DesiredHeight);
                }
                return Math.Max(minHeight, 0);
            }

            /// <summary>
            /// Returns true only when DesiredHeight grows past both its previous value and the
            /// minimum; unlike columns there is no star case. With MinHeight 0 and DesiredHeight
            /// 40, 35 is ignored and 48 is stored.
            /// </summary>
            internal bool SaveDesiredHeight(double height)
            {
                if (Height.IsAbsolute)
                {
                    return false;
                }
                var minHeight = double.IsNaN(MinHeight) ? 0 : MinHeight;
                if (height <= minHeight)
                {
                    return false;
                }
                if (height <= DesiredHeight)
                {
                    return false;
                }
                DesiredHeight = height;
                return true;
            }

            /// <summary>
            /// Same value equality as ColumnInfo; DesiredHeight takes no part in it.
            /// </summary>
            public override bool Equals(object obj)
            {
                var rs = obj as RowInfo;
                return rs != null && rs == this;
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
                if (((object)a == null) || ((object)b == null))
                {
                    return false;
                }
                return GridLengthEx.IsSame(a.Height, b.Height) &&
                    DoubleEx.EqualsOrBothNanOrInfinity(a.MinHeight, b.MinHeight) && DoubleEx.EqualsOrBothNanOrInfinity(a.MaxHeight, b.MaxHeight) &&
                    a.IsVisible == b.IsVisible;
            }

            public static bool operator !=(RowInfo a, RowInfo b)
            {
                return !(a == b);
            }
        }

        /// <summary>
        /// Gets the sizing information used for columns that have no specific settings.
        /// </summary>
        public virtual ColumnInfo GetDefaultColumn()
        {
            // Fixed default width, no minimum, no maximum, visible; DefaultColumn calls this once
            // per reset and forces the result to an absolute, visible width.
            return new ColumnInfo(new GridLength(GridColumn.DEFAULT_COLUMN_WIDTH), 0, double.PositiveInfinity, true);
        }

        /// <summary>
        /// Gets the sizing information used for rows that have no specific settings.
        /// </summary>
        public virtual RowInfo GetDefaultRow()
        {
            // Fixed default height, no minimum, no maximum, visible; DefaultRow calls this once
            // per reset.
            return new RowInfo(new GridLength(GridRow.DEFAULT_ROW_HEIGHT), 0, double.PositiveInfinity, true);
        }

        /// <summary>
        /// Area-local query. Row header columns get auto width with the default row height as
        /// minimum, which never equals the absolute DefaultColumn, so header columns always end up
        /// cached; regular columns get DefaultColumn and are not cached.
        /// </summary>
        protected internal virtual ColumnInfo GetColumnInfo(bool isHeader, int column)
        {
            if (isHeader)
            {
                return new ColumnInfo(GridLength.Auto, GridRow.DEFAULT_ROW_HEIGHT, double.PositiveInfinity, true);
            }
            return DefaultColumn;
        }

        protected internal virtual RowInfo GetRowInfo(bool isHeader, int row)
        {
            // The base answers the default for every row, so nothing is cached until a derived
            // factory reports another size.
            return DefaultRow;
        }

        protected internal virtual bool CanSetColumnWidth(bool isHeader, int column)
        {
            // The base allows no column resizing, and its SetColumnWidth stores nothing.
            return false;
        }

        protected internal virtual void SetColumnWidth(bool isHeader, int column, double width)
        {
        }

        protected internal virtual bool CanSetRowHeight(bool isHeader, int row)
        {
            // Row resizing is reported as allowed, but the base SetRowHeight stores nothing; a
            // cached row info is refreshed only through a Dimension change passed to
            // OnRowsChanged.
            return true;
        }

        protected internal virtual void SetRowHeight(bool isHeader, int row, double height)
        {
        }

        /// <summary>
        /// Saves the desired size as suggested value for cell min width/height.
        /// </summary>
        /// <param name="cellType">The type of cell or category in header.</param>
        /// <param name="range">Required for binding case to provide necessary information about header category, row, column, etc.</param>
        /// <returns><see cref="bool"/> value that indicatesing if value has been changed
        /// and width/height of inner columns/rows should be marked dirty.</returns>
        protected internal virtual bool SaveDesiredCellSize(GridCellType cellType, GridCellRange range)
        {
            // The base returns false, so the internal overload records no measured size unless a
            // derived factory returns true.
            return false;
        }

        /// <summary>
        /// Determines if specified row should be automatically sized by its desired height.
        /// </summary>
        /// <param name="row">Index of the row in cell area.</param>
        /// <returns><see cref="bool"/> value that indicates if the row should be sized as auto.</returns>
        protected internal virtual bool IsRowAutoHeight(int row)
        { 
            // The base reports no row as auto height.
            return false;
        }

        #endregion

        internal bool CanSetColumnWidth(int column)
        {
            // The global index is split into area and local index before asking the area-local
            // overload; the wrappers below do the same.
            var part = ConvertToPanelColumnIndex(column);
            return CanSetColumnWidth(part.Item1, part.Item2);
        }

        internal void SetColumnWidth(int column, double width)
        {
            var part = ConvertToPanelColumnIndex(column);
            SetColumnWidth(part.Item1, part.Item2, width);
        }

        internal bool CanSetRowHeight(int row)
        {
            var part = ConvertToPanelRowIndex(row);
            return CanSetRowHeight(part.Item1, part.Item2);
        }

        internal void SetRowHeight(int row, double height)
        {
            var part = ConvertToPanelRowIndex(row);
            SetRowHeight(part.Item1, part.Item2, height);
        }

        /// <summary>
        /// Cache first; on a miss the derived factory is asked, and the answer is cached and
        /// announced only when it differs from DefaultColumn. Default answers are never cached, so
        /// they are asked for again on each call.
        /// </summary>
        internal ColumnInfo GetColumnInfo(int column)
        {
             if (!_columns.TryGetValue(column, out ColumnInfo cs))
            {
                var part = ConvertToPanelColumnIndex(column);
                cs = GetColumnInfo(part.Item1, part.Item2);
                if (cs != DefaultColumn)
                {
                    _columns[column] = cs;
                    // Runs during a read: fetching an uncached non-default column tells the grid
                    // that the column's width changed.
                    Grid.OnColumnWidthChanged(column);
                }
            }
            return cs;
        }

        internal RowInfo GetRowInfo(int row)
        {
            // Row version of GetColumnInfo: a non-default answer is cached and announced through
            // OnRowHeightChanged on first read.
            if (!_rows.TryGetValue(row, out RowInfo rs))
            {
                var part = ConvertToPanelRowIndex(row);
                rs = GetRowInfo(part.Item1, part.Item2);
                if (rs != DefaultRow)
                {
                    _rows[row] = rs;
                    Grid.OnRowHeightChanged(row);
                }
            }
            return rs;
        }

        /// <summary>
        /// The top and left edges round down to the row or column containing them, the bottom and
        /// right edges round up to an exclusive end, and counts are cut at the end of displayRange.
        /// With rows of 50 from row 0, a viewport from 120 to 260 gives rows 2 to 5.
        /// </summary>
        internal GridCellsPanelRange GetCellsInViewport(
            GridCellsPanelRange displayRange, C1Rect viewport)
        {
            var fromRow = GetRowAtPosition(displayRange, viewport.Top, true);
            var toRow = GetRowAtPosition(displayRange, viewport.Bottom, false);
            var fromColumn = GetColumnAtPosition(displayRange, viewport.Left, true);
            var toColumn = GetColumnAtPosition(displayRange, viewport.Right, false);
            return new GridCellsPanelRange(
                fromRow, fromColumn,
                Math.Min(displayRange.Row + displayRange.RowsCount, toRow) - fromRow,
                Math.Min(displayRange.Column + displayRange.ColumnsCount, toColumn) - fromColumn);
        }

        /// <summary>
        /// Lazy sequence; each step calls GetRowInfo, which may cache and notify the grid, and
        /// hidden rows are skipped, so the returned indexes can have gaps.
        /// </summary>
        internal IEnumerable<Tuple<int, RowInfo>> EnumerateRows(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                var rs = GetRowInfo(i);
                if (rs.IsVisible)
                {
                    yield return new Tuple<int, RowInfo>(i, rs);
                }
            }
        }

        /// <summary>
        /// Lazy like EnumerateRows: GetColumnInfo may cache and notify per step, and hidden columns
        /// are skipped.
        /// </summary>
        internal IEnumerable<Tuple<int, ColumnInfo>> EnumerateColumns(int from, int count)
        {
            for (int i = from; i < from + count; i++)
            {
                var cs = GetColumnInfo(i);
                if (cs.IsVisible)
                {
                    yield return new Tuple<int, ColumnInfo>(i, cs);
                }
            }
        }

        /// <summary>
        /// Gets the count of leftmost frozen columns in the grid.
        /// </summary>
        public virtual int GetFrozenColumns()
        {
            // Header columns are always frozen; Grid.FrozenColumns is clamped to
            // 0..CellsColumnsCount and added. With one header column and 2 cell columns,
            // FrozenColumns 3 gives 1 + 2 = 3 and FrozenColumns -1 gives 1.
            return RowHeaderColumnsCount + Math.Max(0, Math.Min(CellsColumnsCount, Grid.FrozenColumns));
        }

        /// <summary>
        /// Gets the count of topmost frozen rows in the grid.
        /// </summary>
        public virtual int GetFrozenRows()
        {
            // Header rows are always frozen, plus Grid.FrozenRows clamped to 0..CellsRowsCount.
            return ColumnHeaderRowsCount + Math.Max(0, Math.Min(CellsRowsCount, Grid.FrozenRows));
        }

        /// <summary>
        /// The size is saved only when the derived factory accepts it, the range is a single column
        /// or row, and that column or row is already cached; the grid is then told about each
        /// dimension whose desired size grew.
        /// </summary>
        internal void SaveDesiredCellSize(GridCellsPanelRange range, C1Size desiredSize)
        {
            // range must not be null: a null range gives a null cell type, and reading .Value of a
            // null nullable throws.
            var part = ConvertToPanelRange(range);
            if (SaveDesiredCellSize(part.Item1.Value, part.Item2))
            {
                if (range.IsSingleColumn && _columns.TryGetValue(range.Column, out ColumnInfo cs) && cs.SaveDesiredWidth(desiredSize.Width))
                {
                    Grid.OnColumnWidthChanged(range.Column);
                }
                if (range.IsSingleRow && _rows.TryGetValue(range.Row, out RowInfo rs) && rs.SaveDesiredHeight(desiredSize.Height))
                {
                    Grid.OnRowHeightChanged(range.Row);
                }
            }
        }

        /// <summary>
        /// Resets the selection colors of a cell, after mapping the global range to its area.
        /// </summary>
        internal void RevertCell(GridCellsPanelRange range, GridCellView cell)
        {
            var part = ConvertToPanelRange(range);
            RevertSelectionState(part.Item1.Value, part.Item2, cell);
        }

        /// <summary>
        /// Styling runs before selection, so selection colors are laid over the background
        /// PrepareCell set; reversing the calls would let the base styling replace the selection
        /// look.
        /// </summary>
        internal void PrepareCell(GridCellsPanelRange range, GridCellView cell)
        {
            var part = ConvertToPanelRange(range);
            PrepareCell(part.Item1.Value, part.Item2, cell);
            ApplySelectionState(part.Item1.Value, part.Item2, cell);
        }

        /// <summary>
        /// The returned key picks the pool that cell content is taken from.
        /// </summary>
        internal object GetCellContentType(GridCellsPanelRange range)
        {
            var part = ConvertToPanelRange(range);
            return GetCellContentType(part.Item1.Value, part.Item2);
        }

        internal View CreateCellContent(GridCellsPanelRange range, object cellContentType)
        {
            var part = ConvertToPanelRange(range);
            return CreateCellContent(part.Item1.Value, part.Item2, cellContentType);
        }

        internal void BindCellContent(GridCellsPanelRange range, View cellContent)
        {
            var part = ConvertToPanelRange(range);
            // Binding gets area-local coordinates, so a derived factory sees cell row 0 as the
            // first data row whatever the header count.
            BindCellContent(part.Item1.Value, part.Item2, cellContent);
        }

        internal void UnbindCellContent(GridCellsPanelRange range, View cellContent)
        {
            var part = ConvertToPanelRange(range);
            UnbindCellContent(part.Item1.Value, part.Item2, cellContent);
        }

        internal string GetCellText(GridCellsPanelRange range)
        {
            var part = ConvertToPanelRange(range);
            return GetCellText(part.Item1.Value, part.Item2);
        }

        internal void SetCellValue(GridCellsPanelRange range, object value)
        {
            var part = ConvertToPanelRange(range);
            SetCellValue(part.Item1.Value, part.Item2, value);
        }

        /// <summary>
        /// Raised by OnRowsChanging before a change; the Changed events are raised only after the
        /// caches have been updated.
        /// </summary>
        internal event EventHandler<GridCellFactoryNotifyChange> RowsChanging;

        internal event EventHandler<GridCellFactoryNotifyChange> RowsChanged;

        internal event EventHandler<GridCellFactoryNotifyChange> ColumnsChanging;

        internal event EventHandler<GridCellFactoryNotifyChange> ColumnsChanged;

        internal void OnRowsChanging(GridCellFactoryNotifyChange change)
        {
            RowsChanging?.Invoke(this, change);
        }

        /// <summary>
        /// Brings the row cache in line with a change given in area-local indexes, then raises
        /// RowsChanged. Indexes are converted to global first because the cache is keyed globally.
        /// </summary>
        internal void OnRowsChanged(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    {
                        // Inserted rows push every cached row at or after the start down by the
                        // count.
                        var start = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                        ShiftRows(start, change.NewItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Remove:
                    {
                        // Removed rows lose their cache entries and later rows move up.
                        var start = ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex);
                        ShrinkRows(start, change.OldItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Replace:
                    {
                        // Replaced rows keep their places but lose cached sizes, which are asked
                        // for again on next read.
                        var start = ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex);
                        InvalidateRows(start, change.OldItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Move:
                    {
                        // Both ends are converted with the same IsHeader flag, so a move stays
                        // within one area.
                        var oldIndex = ConvertToGlobalRow(change.IsHeader, change.OldStartingIndex);
                        var newIndex = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                        MoveRows(oldIndex, newIndex, change.NewItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Reset:
                    // Reset clears the whole cache without per-row notifications.
                    InvalidateAllRows();
                    break;
                case GridCellFactoryNotifyChangeAction.Visibility:
                    {
                        // Visibility re-queries the listed rows because visibility is part of the
                        // cached info.
                        var start = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                        UpdateRowsVisibility(start, change.NewItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Dimension:
                    // Index -1 marks a change of the default size: the lazy default is dropped and
                    // rebuilt on next use, and every cached row is cleared because cache
                    // membership depends on the comparison with the default.
                    if (change.NewStartingIndex == -1)
                    {
                        _defaultRowInfo = null;
                        InvalidateAllRows();
                    }
                    else
                    {
                        var start = ConvertToGlobalRow(change.IsHeader, change.NewStartingIndex);
                        InvalidateRows(start, 1);
                    }
                    break;
            }
            RowsChanged?.Invoke(this, change);
        }

        internal void OnColumnsChanging(GridCellFactoryNotifyChange change)
        {
            ColumnsChanging?.Invoke(this, change);
        }

        /// <summary>
        /// Same mapping as OnRowsChanged, except that Move relocates a single column and
        /// NewItemsCount is not used.
        /// </summary>
        internal void OnColumnsChanged(GridCellFactoryNotifyChange change)
        {
            switch (change.Action)
            {
                case GridCellFactoryNotifyChangeAction.Add:
                    {
                        var start = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                        ShiftColumns(start, change.NewItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Remove:
                    {
                        var start = ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex);
                        ShrinkColumns(start, change.OldItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Replace:
                    {
                        var start = ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex);
                        InvalidateColumns(start, change.OldItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Move:
                    {
                        var oldIndex = ConvertToGlobalColumn(change.IsHeader, change.OldStartingIndex);
                        var newIndex = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                        MoveColumn(oldIndex, newIndex);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Reset:
                    InvalidateAllColumns();
                    break;
                case GridCellFactoryNotifyChangeAction.Visibility:
                    {
                        var start = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                        UpdateColumnsVisibility(start, change.NewItemsCount);
                    }
                    break;
                case GridCellFactoryNotifyChangeAction.Dimension:
                    if (change.NewStartingIndex == -1)
                    {
                        _defaultColumnInfo = null;
                        InvalidateAllColumns();
                    }
                    else
                    {
                        var start = ConvertToGlobalColumn(change.IsHeader, change.NewStartingIndex);
                        InvalidateColumns(start, 1);
                    }
                    break;
            }
            ColumnsChanged?.Invoke(this, change);
        }

        /// <summary>
        /// Moves cached rows at or after startingIndex up by count. Keys are walked from highest
        /// down so an entry never lands on a key still waiting to move; with keys 3 and 5,
        /// inserting 2 rows at 3 moves 5 to 7, then 3 to 5.
        /// </summary>
        private void ShiftRows(int startingIndex, int count)
        {
            // A zero or negative count changes nothing.
            if (count > 0)
            {
                foreach (var row in _rows.Keys.OrderByDescending(i => i).ToList())
                {
                    if (row >= startingIndex && _rows.TryGetValue(row, out RowInfo rs))
                    {
                        _rows.Remove(row);
                        _rows[row + count] = rs;
                    }
                }
            }
        }

        /// <summary>
        /// Column version of ShiftRows, walking keys from highest down for the same reason.
        /// </summary>
        private void ShiftColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                foreach (var column in _columns.Keys.OrderByDescending(i => i).ToList())
                {
                    if (column >= startingIndex && _columns.TryGetValue(column, out ColumnInfo cs))
                    {
                        _columns.Remove(column);
                        _columns[column + count] = cs;
                    }
                }
            }
        }

        /// <summary>
        /// Drops cached entries of the removed rows, then moves later entries down by count in
        /// ascending order so each target key is already free. Removing 2 rows at 3 from keys 3, 5
        /// and 7 drops 3, then moves 5 to 3 and 7 to 5.
        /// </summary>
        private void ShrinkRows(int startingIndex, int count)
        {
            if (count > 0)
            {
                for (int i = startingIndex; i < startingIndex + count; i++)
                {
                    _rows.Remove(i);
                }
                foreach (var row in _rows.Keys.OrderBy(i => i).ToList())
                {
                    if (row >= startingIndex && _rows.TryGetValue(row, out RowInfo rs))
                    {
                        _rows.Remove(row);
                        _rows[row - count] = rs;
                    }
                }
            }
        }

        /// <summary>
        /// Column version of ShrinkRows with the same ascending order.
        /// </summary>
        private void ShrinkColumns(int startingIndex, int count)
        {
            if (count > 0)
            {
                for (int i = startingIndex; i < startingIndex + count; i++)
                {
                    _columns.Remove(i);
                }
                foreach (var column in _columns.Keys.OrderBy(i => i).ToList())
                {
                    if (column >= startingIndex && _columns.TryGetValue(column, out ColumnInfo cs))
                    {
                        _columns.Remove(column);
                        _columns[column - count] = cs;
                    }
                }
            }
        }

        /// <summary>
        /// The block is lifted out, rows between old and new place slide by the block size to close
        /// the gap, and the block is written at newIndex. Moving one row from 2 to 5 lifts 2,
        /// shifts 3, 4 and 5 to 2, 3 and 4, then stores the lifted info at 5.
        /// </summary>
        private void MoveRows(int oldIndex, int newIndex, int itemsCount)
        {
            if (oldIndex == newIndex)
            {
                return;
            }
            RowInfo[] rs = new RowInfo[itemsCount];
            for (int i = 0; i < itemsCount; i++)
            {
                // An uncached row leaves a null slot, which is skipped when writing back, so it
                // stays default at its new place.
                _rows.TryGetValue(oldIndex + i, out rs[i]);
                _rows.Remove(oldIndex + i);
            }
            // Moving forward walks upward from just past the block; moving backward walks downward
            // from just before it, so each target key is free when written.
            var highToLow = newIndex > oldIndex;
            var start = highToLow ? oldIndex + itemsCount : oldIndex - 1;
            for (int i = start; highToLow ? i <= newIndex : i >= newIndex; i += highToLow ? 1 : -1)
            {
                var rsm = i;
                if (_rows.TryGetValue(i, out RowInfo rd))
                {
                    _rows.Remove(rsm);
                    _rows[rsm + (highToLow ? -itemsCount : itemsCount)] = rd;
                }
            }
            for (int i = 0; i < itemsCount; i++)
            {
                var rsd = rs[i];
                if (rsd != null)
                {
                    _rows[newIndex + i] = rsd;
                }
            }
        }

        /// <summary>
        /// Single-column version of MoveRows: moving column 5 to 2 lifts 5, shifts 4, 3 and 2 to 5,
        /// 4 and 3, and stores the lifted info at 2.
        /// </summary>
        private void MoveColumn(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex)
            {
                return;
            }
            _columns.TryGetValue(oldIndex, out ColumnInfo cs);
            _columns.Remove(oldIndex);
            var highToLow = newIndex > oldIndex;
            var start = highToLow ? oldIndex + 1 : oldIndex - 1;
            for (int i = start; highToLow ? i <= newIndex : i >= newIndex; i += highToLow ? 1 : -1)
            {
                var rsm = i;
                if (_columns.TryGetValue(i, out ColumnInfo rd))
                {
                    _columns.Remove(rsm);
                    _columns[rsm + (highToLow ? -1 : 1)] = rd;
                }
            }
            if (cs != null)
            {
                _columns[newIndex] = cs;
            }
        }

        private void InvalidateAllRows()
        {
            // Clears without telling the grid about each row, unlike InvalidateRows.
            _rows.Clear();
        }

        private void InvalidateAllColumns()
        {
            _columns.Clear();
        }

        /// <summary>
        /// Drops cached rows in [startingIndex, startingIndex + count) and notifies the grid for
        /// each one dropped; uncached rows in the range cause no notification. The matches are
        /// copied to a list first because the dictionary cannot change while being enumerated.
        /// </summary>
        internal void InvalidateRows(int startingIndex, int count)
        {
            var endIndex = startingIndex + count;
            foreach (var cs in _rows.Where(cs => cs.Key >= startingIndex && cs.Key < endIndex).ToList())
            {
                _rows.Remove(cs.Key);
                Grid.OnRowHeightChanged(cs.Key);
            }
        }

        /// <summary>
        /// Column version of InvalidateRows, notifying through OnColumnWidthChanged.
        /// </summary>
        private void InvalidateColumns(int startingIndex, int count)
        {
            var endIndex = startingIndex + count;
            foreach (var cs in _columns.Where(cs => cs.Key >= startingIndex && cs.Key < endIndex).ToList())
            {
                _columns.Remove(cs.Key);
                Grid.OnColumnWidthChanged(cs.Key);
            }
        }

        /// <summary>
        /// Each row is re-queried: a cached entry is dropped and announced, then the fresh answer
        /// is cached and announced again if it differs from DefaultRow. A row turning hidden is
        /// therefore cached, since visibility takes part in the comparison.
        /// </summary>
        private void UpdateRowsVisibility(int startingIndex, int count)
        {
            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                if (_rows.TryGetValue(i, out RowInfo rs))
                {
                    _rows.Remove(i);
                    Grid.OnRowHeightChanged(i);
                }
                var part = ConvertToPanelRowIndex(i);
                rs = GetRowInfo(part.Item1, part.Item2);
                if (rs != DefaultRow)
                {
                    _rows[i] = rs;
                    Grid.OnRowHeightChanged(i);
                }
            }
        }

        /// <summary>
        /// Column version of UpdateRowsVisibility with the same drop, re-query and re-cache steps.
        /// </summary>
        private void UpdateColumnsVisibility(int startingIndex, int count)
        {
            for (int i = startingIndex; i < startingIndex + count; i++)
            {
                if (_columns.TryGetValue(i, out ColumnInfo cs))
                {
                    _columns.Remove(i);
                    Grid.OnColumnWidthChanged(i);
                }
                var part = ConvertToPanelColumnIndex(i);
                cs = GetColumnInfo(part.Item1, part.Item2);
                if (cs != DefaultColumn)
                {
                    _columns[i] = cs;
                    Grid.OnColumnWidthChanged(i);
                }
            }
        }

        private double GetColumnRenderWidth(int column)
        {
            // Uncached columns count at the default width, matching GetColumnOffset.
            if (!_columns.TryGetValue(column, out ColumnInfo cs))
            {
                return DefaultColumn.Width.Value;
            }
            return cs.GetRenderWidth();
        }

        private double GetRowRenderHeight(int row)
        {
            if (!_rows.TryGetValue(row, out RowInfo rs))
            {
                return DefaultRow.Height.Value;
            }
            return rs.GetRenderHeight();
        }

        /// <summary>
        /// Measures with desired sizes instead of render sizes, so star columns contribute their
        /// measured content width rather than a viewport share. With default width 100 and three
        /// columns of which one is cached with desired width 40, the width is 2 * 100 + 40 = 240.
        /// </summary>
        internal C1Size GetDesiredExtentSize(GridCellsPanelRange range = null)
        {
            // A null range means the whole grid; an empty one returns the default C1Size value.
            range = range ?? FullRange;
            if (range.IsEmpty)
            {
                return default(C1Size);
            }
            var fromColumn = range.Column;
            var toColumn = range.Column + range.ColumnsCount;
            var fromRow = range.Row;
            var toRow = range.Row + range.RowsCount;
            var columns = _columns.Where(cs => cs.Key >= fromColumn && cs.Key < toColumn).ToList();
            var rows = _rows.Where(rs => rs.Key >= fromRow && rs.Key < toRow).ToList();
            var width = DefaultColumn.Width.Value * (range.ColumnsCount - columns.Count) + columns.Sum(p => p.Value.GetDesiredWidth());
            var height = DefaultRow.Height.Value * (range.RowsCount - rows.Count) + rows.Sum(p => p.Value.GetDesiredHeight());
            return new C1Size(width, height);
        }

        internal double GetExtentWidth(GridCellsPanelRange range)
        {
            // The extent is the offset across the range's columns, so hidden columns add 0 and
            // uncached ones the default width.
            return GetColumnOffset(range.Column, range.Column + range.ColumnsCount);
        }

        internal double GetExtentHeight(GridCellsPanelRange range)
        {
            return GetRowOffset(range.Row, range.Row + range.RowsCount);
        }

        internal C1Size GetExtentSize(GridCellsPanelRange range)
        {
            return new C1Size(
                GetExtentWidth(range),
                GetExtentHeight(range));
        }

        /// <summary>
        /// Position is measured from the start of displayRange, so the rectangle is relative to
        /// that display area; width and height sum render sizes of every column and row covered,
        /// giving one rectangle for a multi-cell range.
        /// </summary>
        internal C1Rect GetCellPosition(GridCellsPanelRange displayRange, GridCellsPanelRange range)
        {
            var x = GetColumnOffset(displayRange.Column, range.Column);
            var y = GetRowOffset(displayRange.Row, range.Row);
            var width = range.Columns.Sum(i => GetColumnRenderWidth(i));
            var height = range.Rows.Sum(i => GetRowRenderHeight(i));
            return new C1Rect(x, y, width, height);
        }

        /// <summary>
        /// Maps a pixel position, measured from displayRange.Row, to a row. floor returns the row
        /// containing the position, otherwise an exclusive end: with rows of 50, position 120 gives
        /// 2 with floor and 3 without, and position 100 gives 2 and 3.
        /// </summary>
        internal int GetRowAtPosition(
            GridCellsPanelRange displayRange, double position, bool floor)
        {
            // The estimate from the default height goes through MathEx.Between with the display
            // range bounds; a resized or hidden row before it only lengthens the walk, because the
            // offset below is exact.
            var row = MathEx.Between(displayRange.Row, displayRange.Row + displayRange.RowsCount, (int)Math.Floor(position / DefaultRow.Height.Value), true);
            var offset = GetRowOffset(displayRange.Row, row);
            // At or past the estimate's start: walk forward adding each row's height until the
            // position is reached; past the last row the display range end is returned.
            if (position >= offset)
            {
                for (int i = row; i < displayRange.Row + displayRange.RowsCount; i++)
                {
                    var height = GetRowRenderHeight(i);
                    if (floor && offset + height >= position)
                    {
                        return i;
                    }
                    offset += height;
                    if (!floor && offset >= position)
                    {
                        return i + 1;
                    }
                }
                return displayRange.Row + displayRange.RowsCount;
            }
            else
            {
                // Before the estimate: walk back subtracting the heights of preceding rows; before
                // the first row the display range start is returned.
                for (int i = row; i > displayRange.Row; i--)
                {
                    var height = GetRowRenderHeight(i - 1);
                    if (!floor && offset - height <= position)
                    {
                        return i;
                    }
                    offset -= height;
                    if (floor && offset <= position)
                    {
                        return i - 1;
                    }
                }
                return displayRange.Row;
            }
        }

        /// <summary>
        /// Column version of GetRowAtPosition, using the default width for the estimate and render
        /// widths for the walk.
        /// </summary>
        internal int GetColumnAtPosition(GridCellsPanelRange displayRange, double position, bool floor)
        {
            var column = MathEx.Between(displayRange.Column, displayRange.Column + displayRange.ColumnsCount, (int)Math.Floor(position / DefaultColumn.Width.Value), true);
            var offset = GetColumnOffset(displayRange.Column, column);
            if (position >= offset)
            {
                for (int i = column; i < displayRange.Column + displayRange.ColumnsCount; i++)
                {
                    var width = GetColumnRenderWidth(i);
                    if (floor && offset + width >= position)
                    {
                        return i;
                    }
                    offset += width;
                    if (!floor && offset >= position)
                    {
                        return i + 1;
                    }
                }
                return displayRange.Column + displayRange.ColumnsCount;
            }
            else
            {
                for (int i = column; i > displayRange.Column; i--)
                {
                    var width = GetColumnRenderWidth(i - 1);
                    if (!floor && offset - width <= position)
                    {
                        return i;
                    }
                    offset -= width;
                    if (floor && offset <= position)
                    {
                        return i - 1;
                    }
                }
                return displayRange.Column;
            }
        }

        /// <summary>
        /// Shares the viewport width left after non-star columns among visible star columns in
        /// proportion to their star values, storing each share as RenderWidth. Runs only when some
        /// cached column is star.
        /// </summary>
        internal void ComputeStarColumns()
        {
            if (_columns.Any(ci => ci.Value.Width.IsStar))
            {
                List<Tuple<int, double>> starColumns = new List<Tuple<int, double>>();
                var viewportWidth = Grid.ViewportWidth;
                // Non-star widths are subtracted in column order; once nothing is left the scan
                // stops, so star columns after that point keep their previous RenderWidth.
                for (int i = 0; viewportWidth > 0 && i < ColumnsCount; i++)
                {
                    // Star infos differ from DefaultColumn, whose width is always absolute, so
                    // GetColumnInfo caches them here, which the _columns[index] lookup below
                    // relies on.
                    var cs = GetColumnInfo(i);
                    if (cs.Width.IsStar && cs.IsVisible)
                    {
                        starColumns.Add(new Tuple<int, double>(i, cs.Width.Value));
                    }
                    else
                    {
                        viewportWidth -= cs.GetRenderWidth();
                    }
                }
                if (starColumns.Count > 0)
                {
                    double starWidth = starColumns.Sum(p => p.Item2);
                    foreach (var column in starColumns)
                    {
                        // Each share comes from what is still unassigned, so rounding leftovers
                        // pass to later columns and the shares add up to the space left. With 600
                        // pixels and star values 1 and 2, the first gets round(600 / 3) = 200,
                        // leaving 400 for the star-2 column; with 100 pixels and three 1-star
                        // columns the shares are 33, 34 and 33.
                        double width = Math.Round(column.Item2 * viewportWidth / starWidth);
                        // The star total drops by this column's star value, as in the worked
                        // numbers above.
                        starWidth -= column.Item2;
                        viewportWidth -= width;
                        var index = column.Item1;
                        // Only a changed width is stored and announced to the grid.
                        if (_columns[index].RenderWidth != width)
                        {
                            _columns[index].RenderWidth = width;
                            Grid.OnColumnWidthChanged(index);
                        }
                    }
                }
            }
        }
        #endregion

        #region Cell Factory
        /// <summary>
        /// Provides necessary information for cell painting.
        /// </summary>
        /// <param name="cellType">Type of the cell: Cell, RowHeader, etc.</param>
        /// <param name="range">Information about header category, row, column, etc.</param>
        /// <param name="cell">The cell to prepare.</param>
        public virtual void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            // The inner factory runs first, then the base styling sets background and border for
            // the cell type, replacing what the inner factory set on those properties.
            // Vertical-line flags fill the first and third thickness values, horizontal flags the
            // second and fourth.
            if (InnerFactory != null)
            {
                InnerFactory.PrepareCell(cellType, range, cell);
            }
            if (cellType == GridCellType.Cell)
            {
                // Regular cells take RowBackgroundColor and the general grid line settings.
                ViewEx.SetBackground(cell, Grid.RowBackgroundColor);
                cell.BorderColor = Grid.ActualGridLinesBrush;
                cell.BorderThickness = ThicknessEx.Create(
                   Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                ViewEx.SetBackground(cell, Grid.ColumnHeaderBackgroundColor);
                // Header lines take ActualHeaderGridLinesBrush through ColorEx.Cascade, with
                // ActualGridLinesBrush as the next candidate.
                cell.BorderColor = ColorEx.Cascade(() => Grid.ActualHeaderGridLinesBrush, () => Grid.ActualGridLinesBrush);
                cell.BorderThickness = ThicknessEx.Create(
                   Grid.ShowColumnHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowColumnHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowColumnHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowColumnHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
            }
            else if (cellType == GridCellType.RowHeader)
            {
                ViewEx.SetBackground(cell, Grid.RowHeaderBackgroundColor);
                cell.BorderColor = ColorEx.Cascade(() => Grid.ActualHeaderGridLinesBrush, () => Grid.ActualGridLinesBrush);
                cell.BorderThickness = ThicknessEx.Create(
                   Grid.ShowRowHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowRowHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowRowHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowRowHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
            }
            else if (cellType == GridCellType.TopLeft)
            {
                // The corner background takes TopLeftCellBackgroundColor with
                // ColumnHeaderBackgroundColor as the next candidate.
                ViewEx.SetBackground(cell, ColorEx.Cascade(() => Grid.TopLeftCellBackgroundColor, () => Grid.ColumnHeaderBackgroundColor));
                cell.BorderColor = ColorEx.Cascade(() => Grid.ActualHeaderGridLinesBrush, () => Grid.ActualGridLinesBrush);
                cell.BorderThickness = ThicknessEx.Create(
                   Grid.ShowTopLeftHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowTopLeftHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowTopLeftHeaderVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                   Grid.ShowTopLeftHeaderHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
            }
        }

        /// <summary>
        /// <see cref="Grid"/> control uses returned object as key to build cell pool.
        /// Cells with different content types are pooled separately.
        /// Returns metadata value which is used to pool cell with different content type.
        /// Could be the same as the header models of row, column or cell region hierarchy.
        /// </summary>
        /// <param name="cellType">Type of the cell: Cell, RowHeader, etc.</param>
        /// <param name="range">Information about header category, row, column, etc.</param>
        /// <returns>Category content type.</returns>
        public virtual object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            if (InnerFactory != null)
            {
                return InnerFactory.GetCellContentType(cellType, range);
            }
            // The base key is typeof(object) for every cell, so all cells share one content pool
            // unless an inner or derived factory separates them.
            return typeof(object);
        }

        /// <summary>
        /// Called to get new instance of <see cref="View"/>,
        /// which would be used as the content for region of the <see cref="Grid"/>.
        /// </summary>
        /// <param name="cellType">Type of the cell to create content for: Cell, RowHeader, etc.</param>
        /// <param name="range">The cell range to create content for.</param>
        /// <param name="cellContentType">Category content type that was previously returned by call to <see cref="GetCellContentType"/>.</param>
        /// <returns>Cell's content.</returns>
        public virtual View CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            if (InnerFactory != null)
            {
                return InnerFactory.CreateCellContent(cellType, range, cellContentType);
            }
            // Without an inner factory no content view is created.
            return null;
        }

        /// <summary>
        /// Called to bind data and other parameters to the specified cell's content.
        /// </summary>
        /// <param name="cellType">Type of the cell to bind: Cell, RowHeader, etc.</param>
        /// <param name="range">The cell range to bind.</param>
        /// <param name="cellContent">Existing <see cref="View"/> to bind.</param>
        public virtual void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            if (InnerFactory != null)
            {
                InnerFactory.BindCellContent(cellType, range, cellContent);
                return;
            }
        }

        /// <summary>
        /// Called to unbind data and release any resources associated with cell.
        /// Use this method to unbind event handlers from data source or other hooking you made in <see cref="BindCellContent"/> method.
        /// </summary>
        /// <param name="cellType">Type of the cell to unbind: Cell, RowHeader, etc.</param>
        /// <param name="range">The cell range to unbind.</param>
        /// <param name="cellContent">Existing <see cref="View"/> to unbind.</param>
        public virtual void UnbindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
        {
            if (InnerFactory != null)
            {
                InnerFactory.UnbindCellContent(cellType, range, cellContent);
                return;
            }
        }

        /// <summary>
        /// Called to get text from underlying data source for specified cell.
        /// </summary>
        /// <param name="cellType">Type of the cell: Cell, RowHeader, etc.</param>
        /// <param name="range">Information about header category, row, column, etc.</param>
        public virtual string GetCellText(GridCellType cellType, GridCellRange range)
        {
            // Unlike the other cell methods, the base does not consult InnerFactory and returns
            // null.
            return null;
        }

        /// <summary>
        /// Called to set text from edtior into underling data source for specified cell.
        /// </summary>
        /// <param name="cellType">Type of the cell: Cell, RowHeader, etc.</param>
        /// <param name="range">Information about header category, row, column, etc.</param>
        /// <param name="value">The value to set.</param>
        public virtual void SetCellValue(GridCellType cellType, GridCellRange range, object value)
        {
        }

        /// <summary>
        /// Only the regular cell area can be edited; header and corner ranges are refused before
        /// the virtual check.
        /// </summary>
        internal bool AllowEditing(GridCellsPanelRange range)
        {
            var part = ConvertToPanelRange(range);
            if (part.Item1 != GridCellType.Cell)
            {
                return false;
            }
            return AllowEditing(part.Item2);
        }

        public virtual bool AllowEditing(GridCellRange range)
        {
            // Editing is off unless an inner factory allows it.
            return InnerFactory != null && InnerFactory.AllowEditing(range);
        }

        public virtual View CreateCellEditor(GridCellRange range)
        {
            if (InnerFactory != null)
            {
                return InnerFactory.CreateCellEditor(range);
            }
            // Without an inner factory there is no editor view.
            return null;
        }

        public virtual void OnEditEnded(GridCellRange range, View editor, bool editCancelled)
        {
            if (InnerFactory != null)
            {
                InnerFactory.OnEditEnded(range, editor, editCancelled);
                return;
            }
        }

        protected internal virtual void RevertSelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            // Puts the grid's plain background and text colors back; isEditing is false, so a
            // non-default foreground is always applied.
            ApplySelectionColors(cell, Grid.BackgroundColor, Grid.TextColor, false);
        }

        protected internal virtual void ApplySelectionState(GridCellType cellType, GridCellRange range, GridCellView cell)
        {
            // Overlays selection after PrepareCell. A selected cell under the cursor uses cursor
            // colors with selection and plain text colors as next candidates, another selected
            // cell uses selection colors, and unselected cells keep their prepared colors.
            if (cellType == GridCellType.Cell)
            {
                var isSelected = Grid.GetSelectedState(range) == GridSelectedState.Selected;
                var isCursor = range.Intersects(Grid.CursorRange);
                // Passed on so the foreground is left alone on the cell being edited.
                var isEditing = Grid.EditorRange == range;
                if (isSelected)
                {
                    if (isCursor)
                    {
                        ApplySelectionColors(cell,
                            ColorEx.Cascade(() => Grid.ActualCursorBackground, () => Grid.SelectionBackgroundColor),
                            ColorEx.Cascade(() => Grid.CursorTextColor, () => Grid.SelectionTextColor, () => Grid.TextColor),
                            isEditing);
                        return;
                    }
                    ApplySelectionColors(cell, Grid.SelectionBackgroundColor,
                        !ColorEx.IsDefaultColor(Grid.SelectionTextColor) ? Grid.SelectionTextColor : Grid.TextColor,
                        isEditing);
                    return;
                }
            }
            else if (cellType == GridCellType.ColumnHeader)
            {
                // A column header shows selection when any column it covers reports Selected for
                // row -1.
                if (range.Columns.Any(c => Grid.GetSelectedState(-1, c) == GridSelectedState.Selected))
                {
                    ApplySelectionColors(cell, Grid.ColumnHeaderSelectedBackgroundColor, Grid.ColumnHeaderSelectedTextColor, false);
                    return;
                }
            }
            else if (cellType == GridCellType.RowHeader && range.Rows.Any(r => Grid.GetSelectedState(r, -1) == GridSelectedState.Selected))
            {
                ApplySelectionColors(cell, Grid.RowHeaderSelectedBackgroundColor, Grid.RowHeaderSelectedTextColor, false);
            }
        }

        /// <summary>
        /// Default colors count as unset and leave the cell unchanged; the foreground is skipped
        /// while editing, so the editor keeps its own text color.
        /// </summary>
        protected virtual void ApplySelectionColors(GridCellView cell, Color? background, Color? foreground, bool isEditing)
        {
            if (!ColorEx.IsDefaultColor(background))
            {
                ViewEx.SetBackground(cell, background);
            }
            if (!isEditing && !ColorEx.IsDefaultColor(foreground))
            {
                ApplyForeground(cell.Content, foreground);
            }
        }

        internal static void ApplyForeground(View view, Color? foreground)
        {
            // The type checks are independent, so a view matching several types gets each setter,
            // and a view of no listed type is left alone.
            if (view is TextView label)
            {
                LabelEx.SetForeground(label, foreground);
            }
            if (view is CheckBox checkBox)
            {
                CheckBoxEx.SetForeground(checkBox, foreground);
            }
            if (view is GridGroupRowCell groupRowCell)
            {
                groupRowCell.GroupTextColor = foreground;
            }
            if (view is GridColumnHeaderCell columnHeaderCell)
            {
                columnHeaderCell.TitleColor = foreground;
                columnHeaderCell.SortColor = foreground;
            }
            if (view is C1Icon icon)
            {
                icon.Color = foreground;
            }
        }
        #endregion

        #region Dragging

        internal bool CanDragColumn(int column)
        {
            // Area-local check after splitting the global index.
            var part = ConvertToPanelColumnIndex(column);
            return CanDragColumn(part.Item1, part.Item2);
        }

        internal bool CanDropColumn(int from, int to)
        {
            var fromPart = ConvertToPanelColumnIndex(from);
            var toPart = ConvertToPanelColumnIndex(to);
            // A column can only be dropped within its own area; a move between header and cell
            // columns is refused before the virtual check.
            return fromPart.Item1 == toPart.Item1 && CanDropColumn(fromPart.Item1, fromPart.Item2, toPart.Item2);
        }

        internal bool CanDragRow(int row)
        {
            var part = ConvertToPanelRowIndex(row);
            return CanDragRow(part.Item1, part.Item2);
        }

        internal bool CanDropRow(int from, int to)
        {
            var fromPart = ConvertToPanelRowIndex(from);
            var toPart = ConvertToPanelRowIndex(to);
            // Rows, like columns, can only be dropped within the area they start in.
            return fromPart.Item1 == toPart.Item1 && CanDropRow(fromPart.Item1, fromPart.Item2, toPart.Item2);
        }

        internal async Task DropColumnAsync(int from, int to)
        {
            var fromPart = ConvertToPanelColumnIndex(from);
            var toPart = ConvertToPanelColumnIndex(to);
            // A drop across areas completes without doing anything.
            if (fromPart.Item1 == toPart.Item1)
            {
                await DropColumnAsync(fromPart.Item1, fromPart.Item2, toPart.Item2);
            }
        }

        internal async Task DropRowAsync(int from, int to)
        {
            var fromPart = ConvertToPanelRowIndex(from);
            var toPart = ConvertToPanelRowIndex(to);
            if (fromPart.Item1 == toPart.Item1)
            {
                await DropRowAsync(fromPart.Item1, fromPart.Item2, toPart.Item2);
            }
        }

        protected internal virtual bool CanDragColumn(bool isHeader, int column)
        {
            // The base refuses all dragging and dropping; derived factories can enable it.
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

        protected internal virtual Task DropColumnAsync(bool isHeader, int from, int to)
        {
            // The base drop does nothing and returns a completed task.
            return Task.FromResult(true);
        }

        protected internal virtual Task DropRowAsync(bool isHeader, int from, int to)
        {
            return Task.FromResult(true);
        }
        #endregion

        #region View Range to Global ranges

        /// <summary>
        /// Finds the area from the range's top-left corner and subtracts the header counts before
        /// that area. With one header row and column, global (0, 0) is TopLeft (0, 0), (0, 3) is
        /// ColumnHeader (0, 2), and (5, 3) spanning 2 rows is Cell rows 4 to 5, column 2. A range
        /// crossing into another area is labelled by its corner.
        /// </summary>
        internal Tuple<GridCellType?, GridCellRange> ConvertToPanelRange(GridCellsPanelRange range)
        {
            if (range == null)
            {
                return new Tuple<GridCellType?, GridCellRange>(null, null);
            }
            var cellType = range.Row >= ColumnHeaderRowsCount
                ? (range.Column >= RowHeaderColumnsCount ? GridCellType.Cell : GridCellType.RowHeader)
                : (range.Column >= RowHeaderColumnsCount ? GridCellType.ColumnHeader : GridCellType.TopLeft);
            var row = range.Row - (cellType == GridCellType.TopLeft ||
                cellType == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
            var column = range.Column - (cellType == GridCellType.TopLeft ||
                cellType == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
            // GridCellRange ends are inclusive, while GridCellsPanelRange holds counts.
            var row2 = row + range.RowsCount - 1;
            var column2 = column + range.ColumnsCount - 1;
            return new Tuple<GridCellType?, GridCellRange>(cellType, new GridCellRange(row, column, row2, column2));
        }

        /// <summary>
        /// Inverse of ConvertToPanelRange: with one header row and column, Cell rows 4 to 5, column
        /// 2 gives global row 5, column 3, 2 rows by 1 column.
        /// </summary>
        internal GridCellsPanelRange ConvertToGlobalRange(GridCellType? cellType, GridCellRange range)
        {
            if (range == null)
            {
                // A null range stands for the whole area of cellType, and null for both gives
                // null.
                if (cellType == null)
                {
                    return null;
                }
                switch (cellType)
                {
                    case GridCellType.Cell:
                        return new GridCellsPanelRange(ColumnHeaderRowsCount, RowHeaderColumnsCount, CellsRowsCount, CellsColumnsCount);
                    case GridCellType.ColumnHeader:
                        return new GridCellsPanelRange(0, RowHeaderColumnsCount, ColumnHeaderRowsCount, CellsColumnsCount);
                    case GridCellType.RowHeader:
                        return new GridCellsPanelRange(ColumnHeaderRowsCount, 0, CellsRowsCount, RowHeaderColumnsCount);
                    case GridCellType.TopLeft:
                        return new GridCellsPanelRange(0, 0, ColumnHeaderRowsCount, RowHeaderColumnsCount);
                }
            }
            // A null cellType with a range is treated as the cell area.
            var ct = cellType ?? GridCellType.Cell;
            var row = range.Row + (ct == GridCellType.TopLeft ||
                ct == GridCellType.ColumnHeader ? 0 : ColumnHeaderRowsCount);
            var column = range.Column + (ct == GridCellType.TopLeft ||
                ct == GridCellType.RowHeader ? 0 : RowHeaderColumnsCount);
            var rows = range.Row2 - range.Row + 1;
            var columns = range.Column2 - range.Column + 1;
            return new GridCellsPanelRange(row, column, rows, columns);
        }

        internal int ConvertToGlobalRow(bool isHeader, int row)
        {
            // Header rows start at global 0 and cell rows after the header rows: cell row 4 is
            // global 5 with one header row.
            return (isHeader ? 0 : ColumnHeaderRowsCount) + row;
        }

        internal int ConvertToGlobalColumn(bool isHeader, int col)
        {
            return (isHeader ? 0 : RowHeaderColumnsCount) + col;
        }

        internal Tuple<bool, int> ConvertToPanelColumnIndex(int column)
        {
            var isHeader = column < RowHeaderColumnsCount;
            // Splits a global column into (isHeader, local index): with one header column, 0 gives
            // (true, 0) and 3 gives (false, 2).
            return new Tuple<bool, int>(isHeader, isHeader ? column : column - RowHeaderColumnsCount);
        }

        internal Tuple<bool, int> ConvertToPanelRowIndex(int row)
        {
            var isHeader = row < ColumnHeaderRowsCount;
            return new Tuple<bool, int>(isHeader, isHeader ? row : row - ColumnHeaderRowsCount);
        }

        internal bool IsValidRange(GridCellsPanelRange range)
        {
            // Compares the range's end with the grid totals; a range ending exactly at RowsCount
            // or ColumnsCount passes.
            if (range.Row + range.RowsCount > RowsCount || range.Column + range.ColumnsCount > ColumnsCount)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
