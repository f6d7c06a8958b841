using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Core;
using GridLength = System.Windows.GridLength;
namespace C1.WPF.Grid
{
    /// <summary>
    /// <para>Grid cell range.</para>
    /// <para>They define the top left position and the number of rows and columns that spans the range.</para>
    /// </summary>
    public class GridControlRange
    {
        /// <summary>
        /// Creates a new instance of the <see cref="GridControlRange"/> class.
        /// </summary>
        /// <param name="row">Position of the row into grid</param>
        /// <param name="column">Position of the column into grid</param>
        /// <param name="rowsCount">Number of rows</param>
        /// <param name="columnsCount">Number of columns</param>
        public GridControlRange(int row, int column, int rowsCount, int columnsCount)
        {
  
            Row = row;
            Column = column;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        /// <summary>Gets a value indicating if this instance is a single cell.</summary>
        public bool IsSingleCell
        {
            get { return IsSingleRow && IsSingleColumn; }
        }

        /// <summary>Gets a value indicating if this instance is a single column.</summary>
        public bool IsSingleColumn
        {
            get { return ColumnsCount == 1; }
        }

        /// <summary>Gets a value indicating if this instance is a single row.</summary>
        public bool IsSingleRow
        {
            get { return RowsCount == 1; }
        }

        /// <summary>Gets the position of the first column.</summary>
        public int Column { get; internal set; }

        /// <summary>
        /// The last column, inclusive: Column 3 with count 2 gives 4; with count 0 it is less than
        /// Column.
        /// </summary>
        internal int Column2
        {
            get { return Column + ColumnsCount - 1; }
        }

        /// <summary>Gets the number of columns.</summary>
        public int ColumnsCount { get; internal set; }

        /// <summary>Gets an empty range.</summary>
        public static GridControlRange Empty { get; } = new GridControlRange(0, 0, 0, 0);

        /// <summary>Check if the range contains a column.</summary>
        public bool ContainsColumn(int column)
        {
            return Intersects(Column, ColumnsCount, column, 1);
        }

        /// <summary>Check if the range contains a row.</summary>
        public bool ContainsRow(int row)
        {
            return Intersects(Row, RowsCount, row, 1);
        }

        /// <summary>Gets a value indicating whether this range is empty.</summary>
        public bool IsEmpty
        {
            get
            {
                return ColumnsCount == 0 || RowsCount == 0;
            }
        }

        // Check if two ranges are the same
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            GridControlRange range = obj as GridControlRange;
            return range != null &&
                (range.Row == Row && range.Column == Column && range.RowsCount == RowsCount && range.ColumnsCount == ColumnsCount);
        }

        /// <summary>Determines whether two ranges are equal.</summary>
        public static bool operator ==(GridControlRange a, GridControlRange b)
        {
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return a.Row == b.Row && a.Column == b.Column && a.RowsCount == b.RowsCount && a.ColumnsCount == b.ColumnsCount;
        }

        /// <summary>Determines whether two ranges are different.</summary>
        public static bool operator !=(GridControlRange a, GridControlRange b)
        {
            return !(a == b);
        }
        
        /// <summary>Determines whether this instance intersects with the specified range.</summary>
        public bool Intersects(GridControlRange range)
        {
            return range != null && Intersects(Row, RowsCount, range.Row, range.RowsCount) &&
                Intersects(Column, ColumnsCount, range.Column, range.ColumnsCount);
        }

        private bool Intersects(int i, int iCount, int j, int jCount)
        {
            // A zero count never intersects, so Empty intersects nothing, itself included.
            if (iCount == 0 || jCount == 0)
            {
                return false;
            }

            // Ranges are half-open: rows 2 to 4, count 3, and row 5 do not intersect, since 2 + 3
            // > 5 is false.
            if (i <= j)
            {
                return i + iCount > j;
            }
            else
            {
                return j + jCount > i;
            }
        }

        /// <summary>Return the intersection of both ranges.</summary>
        public GridControlRange Intersection(GridControlRange range)
        {
            // Null is returned when the ranges do not meet, and Empty is never returned; callers
            // must handle null.
            if (!Intersects(range))
            {
                return null;
            }
            var row = Math.Max(Row, range.Row);
            var col = Math.Max(Column, range.Column);
            // Ends are exclusive, so the count is end minus start: rows 2 to 6 and rows 4 to 9
            // give row 4 with count 3.
            var row2 = Math.Min(Row + RowsCount, range.Row + range.RowsCount);
            var col2 = Math.Min(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridControlRange(row, col, row2 - row, col2 - col);
        }

        /// <summary>Return the union of both ranges.</summary>
        public GridControlRange Union(GridControlRange range)
        {
            // The result is the bounding box, so cells lying in neither range are included; an
            // empty operand still pulls the box out to its position.
            var row = Math.Min(Row, range.Row);
            var col = Math.Min(Column, range.Column);
            var row2 = Math.Max(Row + RowsCount, range.Row + range.RowsCount);
            var col2 = Math.Max(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridControlRange(row, col, row2 - row, col2 - col);
        }

        /// <summary>Remove from the current range, the specified range.</summary>
        public GridControlRange SubstractColumns(GridControlRange range)
        {
            // When the range starts right of this one, the left part is kept: columns 0 to 9 minus
            // columns 4 to 5 give columns 0 to 3. Otherwise the part right of the range is kept:
            // columns 0 to 9 minus columns 0 to 2 give columns 3 to 9.
            var col = range.Column > Column ? Column : Math.Max(Column, range.Column + range.ColumnsCount);
            var colsCount = range.Column > Column ? Math.Min(ColumnsCount, range.Column - Column) : ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - Column);
            return new GridControlRange(Row, col, RowsCount, colsCount);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // XOR of the four fields means swapped values collide: (1,2,1,1) and (2,1,1,1) hash
            // the same, though they are still not Equal.
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }


        /// <summary>Determines whether this instance intersects with the specified columns range.</summary>
        internal bool IntersectsColumns(int startingIndex, int count)
        {
            return Intersects(Column, ColumnsCount, startingIndex, count);
        }

        /// <summary>Determines whether this instance intersects with the specified rows range.</summary>
        internal bool IntersectsRows(int startingIndex, int count)
        {
            return Intersects(Row, RowsCount, startingIndex, count);
        }

        internal int Row2
        {
            get { return Row + RowsCount - 1; }
        }

        /// <summary>Gets the position of the first row.</summary>
        public int Row { get; internal set; }

        /// <summary>Gets the number of rows.</summary>
        public int RowsCount { get; internal set; }

        /// <summary>Remove from the current range, the specified range.</summary>
        public GridControlRange SubstractRows(GridControlRange range)
        {
            // Works the same way as SubstractColumns, along rows; only the part before or after
            // the removed range is kept, never both.
            var row = range.Row > Row ? Row : Math.Max(Row, range.Row + range.RowsCount);
            var rowsCount = range.Row > Row ? Math.Min(RowsCount, range.Row - Row) : RowsCount - Math.Max(0, range.Row + range.RowsCount - Row);
            return new GridControlRange(row, Column, rowsCount, ColumnsCount);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlRange"/> class.
        /// </summary>
        /// <param name="row">Position of the row into grid</param>
        /// <param name="column">Position of the column into grid</param>
        public GridControlRange(int row, int column)
            : this(row, column, 1, 1)
        {
        }


        /// <summary>
        /// Creates a new instance by clonning the specified grid range.
        /// </summary>
        /// <param name="range">Grid range</param>
        public GridControlRange(GridControlRange range)
            : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount)
        {
        }

       
        /// <summary> 
        /// Gets all cell(s) ranges in use by this instance.
        /// </summary>
        public IEnumerable<GridControlRange> Cells
        {
            get
            {
                // Cells are yielded in row-major order, one single-cell range for each; an empty
                // range yields none.
                foreach (var row in Rows)
                {
                    foreach (var col in Columns)
                    {
                        yield return new GridControlRange(row, col);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the positions of the columns in this range.
        /// </summary>
        public IEnumerable<int> Columns
        {
            get
            {
                return Enumerable.Range(Column, ColumnsCount);
            }
        }

        /// <summary>
        /// Gets the positions of the rows in this range.
        /// </summary>
        public IEnumerable<int> Rows
        {
            get
            {
                return Enumerable.Range(Row, RowsCount);
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return IsEmpty
                    ? "Empty"
                    : (RowsCount > 1 || ColumnsCount > 1
                        ? String.Format("({0},{1})->({2},{3})", Row, Column, Row + RowsCount - 1, Column + ColumnsCount - 1)
                        : String.Format("({0},{1})", Row, Column));
        }
    }
}

namespace C1.WPF.Grid
{
    /// <summary>Provides a panel that displays a portion of data from a data source, measures available size according to adapter information and renders the view.</summary>
    public class GridControlPanel : System.Windows.Controls.Panel, IScrollViewerLargeScrolling, IDisposable
    {
        #region Fields

        public Point _offset;

        private bool _isApplyingWPFLayouBugWorkaround;

        private Rect _viewport = Rect.Empty;

        private GridControlRange _displayRange = GridControlRange.Empty;

        private Dictionary<GridControlRange, CellHolder> _usedCells = new Dictionary<GridControlRange, CellHolder>();

        private Dictionary<Object, Queue<CellHolder>> _recyclingQueues = new Dictionary<Object, Queue<CellHolder>>();
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool SaveCellsDesiredSize { get; set; } = true;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Thickness OuterBorders { get; set; } = ThicknessEx.Create(1);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool ApplySelection { get; set; } = true;

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlPanel"/> class.
        /// </summary>
        /// <param name="grid">Grid control which is the owner</param>
        public GridControlPanel(C1GridControl grid)
        {
            Grid = grid;
        }

        /// <summary>Gets the C1GridControl owning this instance.</summary>
        public C1GridControl Grid { get; internal set; }

        /// <summary>Gets or sets a value indicating if the content is displayed as read-only.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>Gets or sets the range being displayed by this instance.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal GridControlRange DisplayRange
        {
            get
            {
                return _displayRange;
            }
            set
            {
                // GridControlRange compares by value, so setting an equal range does not
                // invalidate measure.
                if (value == _displayRange)
                {
                    return;
                }
                _displayRange = value;
                ViewEx.InvalidateMeasure(this);
            }
        }

        /// <summary>Gets or sets the range that limits the merged cells.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal GridControlRange MergingRange { get; set; }

        /// <summary>Gets or sets the viewport to use when rendering the content.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Rect Viewport
        {
            get
            {
                return _viewport;
            }
            set
            {
                if (value != _viewport)
                {
                    _viewport = value;
                    ViewEx.InvalidateMeasure(this);
                }
            }
        }

        /// <summary>Gets the adapter used by this instance.</summary>
        public GridControlAdapter Adapter
        {
            get { return Grid.Adapter; }
        }

        private GridLength GetColumnMeasureLength(GridControlRange range)
        {
            GridLength colLength = new GridLength(0);

            foreach (var col in range.Columns)
            {
                var columnInfo = Adapter.GetActualColumnInfo(col);
                colLength = colLength.Sum(columnInfo.Width);
            }

            return colLength;
        }

        private GridLength GetRowMeasureLength(GridControlRange range)
        {
            GridLength rowLength = new GridLength(0);

            foreach (var row in range.Rows)
            {
                var rowInfo = Adapter.GetActualRowInfo(row);
                rowLength = rowLength.Sum(rowInfo.Height);
            }

            return rowLength;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double ExtentWidth
        {
            get
            {
                return Adapter.GetDesiredExtentSize(DisplayRange).Width;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double ExtentHeight
        {
            get
            {
                return Adapter.GetDesiredExtentSize(DisplayRange).Height;
            }
        }

        /// <summary>Gets or sets the Point representing the offset of this element.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Point Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
                InvalidateMeasure();
            }
        }
        #region Voodoo of Grids

        private Size GetMeasureSize(GridControlRange range, GridControlAdapter.RowInfo rowInfo, GridControlAdapter.ColumnInfo colInfo)
        {
            GridLength width;

            // Special case where the line can be star: if grid is regular, use the column length
            if (range.IsSingleColumn)
            {
                width = colInfo.Width;
            }
            else
            {
                width = GetColumnMeasureLength(range);
            }

            GridLength height;

            if (range.IsSingleRow)
            {
                height = rowInfo.Height;
            }
            else
            {
                height = GetRowMeasureLength(range);
            }

            var w = ToMeasureSize(width);
            var h = ToMeasureSize(height);
            return new Size(w, h);
        }

        private double ToMeasureSize(GridLength length)
        {
            if (length.IsAbsolute)
            {
                // Star and auto lengths give infinity, so the cell sizes itself to its content and
                // that desired size is then saved by the adapter.
                return length.Value;
            }
            return double.PositiveInfinity;
        }

        /// <summary>
        /// Enumerates all rows and rows that we want to layout.
        /// </summary>
        /// <returns>A row enumerator</returns>
        private IEnumerable<(int rowIndex, GridControlAdapter.RowInfo rowInfo)> EnumerateRows()
        {
            if (Grid.IsVirtualizationEnabled)
            {
                // Under virtualization the loop starts at the first row at the viewport top and
                // stops once the rows' desired heights pass the viewport bottom; with rows of 20
                // and a viewport from 0 to 50, rows 0, 1 and 2 are laid out.
                int firstRow = Adapter.GetRowAtPosition(this.DisplayRange, this.Viewport.Top, true);
                var offset = Adapter.GetRowOffset(this.DisplayRange.Row, firstRow);
                foreach (var row in Adapter.EnumerateRows(firstRow, this.DisplayRange.Row + this.DisplayRange.RowsCount - firstRow))
                {
                    yield return row;
                    var desiredHeight = row.rowInfo.DesiredHeight;
                    offset += desiredHeight;
                    if (offset >= this.Viewport.Bottom)
                    {
                        yield break;
                    }
                }
            }
            else
            {
                foreach (var row in Adapter.EnumerateRows(this.DisplayRange.Row, this.DisplayRange.RowsCount))
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Enumerates all columns and columns that we want to layout.
        /// </summary>
        private IEnumerable<(int colIndex, GridControlAdapter.ColumnInfo colInfo)> EnumerateColumns()
        {
            if (Grid.IsVirtualizationEnabled)
            {
                int firstCol = Adapter.GetColumnAtPosition(this.DisplayRange, this.Viewport.Left, true);
                // If the column at the left edge falls past the display range, the loop starts
                // again from its first column so that a column count of zero or less is never
                // passed on.
                firstCol  = firstCol >= this.DisplayRange.Column + this.DisplayRange.ColumnsCount ? this.DisplayRange.Column  : firstCol;
                var offset = Adapter.GetColumnOffset(this.DisplayRange.Column, firstCol);
                foreach (var col in Adapter.EnumerateColumns(firstCol, this.DisplayRange.Column + this.DisplayRange.ColumnsCount - firstCol))
                {
                    yield return col;
                    // The tuple element is named rowInfo, but it holds the column info and its
                    // DesiredWidth.
                    var desiredWidth = col.rowInfo.DesiredWidth;
                    offset += desiredWidth;

                    if (offset >= this.Viewport.Right)
                    {
                        yield break;
                    }
                }
            }
            else
            {
                foreach (var row in Adapter.EnumerateColumns(this.DisplayRange.Column, this.DisplayRange.ColumnsCount))
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// The outer edges of the display range use OuterBorders, and each inner edge gets a
        /// thickness of 1.
        /// </summary>
        private Thickness GetCellInternalBorders(GridControlRange range)
        {
            // Voodoo : in WPF, a grid cell owns half of both of it's left/top borders and right/down borders
            // Here, we adjust the cell so it is consistent with grid workings.
            return ThicknessEx.Create(
                (range.Column == DisplayRange.Column) ? OuterBorders.Left : 1,
                (range.Row == DisplayRange.Row) ? OuterBorders.Top : 1,
                ((range.Column + range.ColumnsCount) == DisplayRange.Column + DisplayRange.ColumnsCount) ? OuterBorders.Right : 1,
                (range.Row + range.RowsCount) == DisplayRange.Row + DisplayRange.RowsCount ? OuterBorders.Bottom : 1);
        }

        private bool ShowEditor(GridControlRange extendedRange)
        {
            // The editor is shown on every cell whose extended range meets the editor range, so a
            // merged cell covering the edited cell shows the editor too.
            return !IsReadOnly && Grid.EditorRange != null && (extendedRange.Intersects(Grid.EditorRange));
        }

        #endregion

        #region Layout

        /// <summary>
        /// Little helper class to hold cells used by the panel.
        /// </summary>
        internal class CellHolder : IDisposable
        {
            public CellHolder(GridControlCellView cell, Object cellContentType)
            {
                this.Cell = cell;
                cell.Holder = this;
                ContentType = cellContentType;
                Content = cell.Content;
            }

            /// <summary>
            /// The type returned by the cell factory (used to categorize recyclables cells).
            /// </summary>
            public object ContentType { get; set; }

            /// <summary>
            /// Gets the cell being held.
            /// </summary>
            public GridControlCellView Cell { get; private set; }

            /// <summary>
            /// The Content of the Cell (depending on it's state).
            /// </summary>
            public FrameworkElement Content { get; private set; }

            /// <summary>
            /// The editor represented in the cell.
            /// </summary>
            public FrameworkElement Editor { get; private set; }

            public bool IsEditing { get; private set; }

            /// <summary>
            /// Gets or sets whether the cell is in the recycling queue.
            /// </summary>
            /// <remarks>
            /// Recycled cells can be drawn again if needed (needed to prevent infinite loop in Measure)
            /// </remarks>
            public bool IsRecycled { get; set; }

            /// <summary>
            /// Gets or sets whether the cell is frozen.
            /// </summary>
            /// <remarks>Frozen cells are not concerned for layouts.</remarks>
            public bool IsFrozen { get; internal set; }

            /// <summary>
            /// Show or hide the editor in the cell.
            /// </summary>
            /// <param name="showEditor">true to show editor, otherwise false</param>
            /// <param name="editor">intended editor</param>
            public void ShowEditor(bool showEditor, FrameworkElement editor = null)
            {
                // Content is stored again as it is being replaced so that hiding the editor
                // restores exactly what was shown before; calling this twice in a row with true
                // changes nothing.
                if (showEditor && !IsEditing)
                {
                    IsEditing = true;
                    this.Editor = editor;
                    this.Content = this.Cell.Content;
                    if (Cell.Content != Editor)
                    {
                        Cell.Content = Editor;
                    }
                    return;
                }

                if (!showEditor && IsEditing)
                {
                    IsEditing = false;
                    this.Editor = null;
                    // Content was saved when the editor was shown, and it goes back into the cell
                    // when editing ends.
                    Cell.Content = Content;
                }
            }

            /// <summary>
            /// Gets or sets a range that exceeds the one of the cell.
            /// </summary>
            public GridControlRange ExtendedRange { get; internal set; }

            /// <summary>
            /// The position of the cell as reported by the grid.
            /// </summary>
            public Rect Position { get; internal set; }

            public bool IsBound { get; internal set; }

            internal void SetContent(FrameworkElement cellContent)
            {
                this.Content = cellContent;
                this.Cell.Content = this.Content;
            }

            public void Dispose()
            {
                this.Cell?.Dispose();
                (this.Content as IDisposable)?.Dispose();
                this.Cell = null;
                this.Content = null;
                this.Editor = null;
            }
        }

        /// <inheritdoc />
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            if (!ClipToBounds)
            {
                return null;
            }
            return base.GetLayoutClip(layoutSlotSize);
        }

        /// <summary>
        /// Measures the child elements of a <see cref="Panel"/> in anticipation of arranging them during the <see cref="ArrangeOverride(Size)"/> pass.
        /// </summary>
        /// <param name="availableSize">The available size that a <see cref="Panel"/> element can give to child elements. Indicates an upper limit that child elements should not exceed.</param>
        /// <returns>The size that the <see cref="Panel"/> element determines it needs during layout, based on its calculations of child element sizes.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // So we measure each cell first and update rows and columns information from that measurement
            return GetIntrinsicContentSize();
        }

        /// <summary>
        /// Updates the DesiredSize of a <see cref="Panel"/>. Called by the layout system.
        /// </summary>
        /// <returns>The size that the panel should have based on its content.</returns>
        private Size GetIntrinsicContentSize()
        {
            // With an empty viewport no cells are measured or recycled, but star columns and the
            // extent are still computed.
            if (!Viewport.IsEmpty)
            {
                RecycleUnusedCells();
                foreach (var row in EnumerateRows())
                {
                    foreach (var col in EnumerateColumns())
                    {
                        // Range of base block for the cell.

                        var range = new GridControlRange(row.rowIndex, col.colIndex);
                        // A merged range can reach past the display range, so it is clipped to
                        // MergingRange, or to DisplayRange when that is null, and only the visible
                        // part is measured and drawn.
                        var extendedRange = Adapter.GetMergedRange(range);

                        // We do not want to draw outside the panel display range.
                        // This case happen when an extendedRange partially overlap the grid display rect.
                        // In that situation we want to draw only the non extended (partial) part of the cell.
                        extendedRange = extendedRange.Intersection(MergingRange ?? DisplayRange);

                        var cellHolder = GetOrCreateCell(range, extendedRange);

                        // Compute the geometric measure of the range (that contains considerations for star lengths)
                        Size measureSize = GetMeasureSize(extendedRange, row.rowInfo, col.colInfo);

                        // Then measure it with it's actual content.
                        Size measuredSize = cellHolder.Cell.GetMeasureSize(measureSize, true, true);

                        // We want to update only width and height cell
                        // Width and Height have no meaning for cell ranging exceeding the limits of the panel

                        if (!cellHolder.IsEditing && SaveCellsDesiredSize)
                        {
                            Adapter.SaveDesiredCellSize(extendedRange, measuredSize);
                        }
                    }
                }
                // Cells that stayed unbound during the pass, for example after Refresh when the
                // adapter did not bind them again, are recycled and their keys removed.
                RecycleUnboundCells();
            }
            // Star columns are resolved after all measured sizes are saved, so the extent returned
            // uses the new widths.
            Adapter.ComputeStarColumns();
            return Adapter.GetDesiredExtentSize(DisplayRange);
        }

        /// <summary>
        /// Recycle unbound cells.
        /// </summary>
        private void RecycleUnboundCells()
        {
            // Recycle cells that are not bound (aka ChildrenFactory.CreateCell was not called by the adapter))
            foreach (var entry in _usedCells.ToArray())
            {
                if (!entry.Value.IsBound)
                {
                    RecycleCell(entry.Value);
                    _usedCells.Remove(entry.Key);
                }
            }
        }

        /// <summary>
        /// Recycle cells that are not in the display range anymore.
        /// </summary>
        private void RecycleUnusedCells()
        {
            // We perform also this recycling in case the Viewport changed, depending to this change we may have cells to recycle.
            var rangeInViewport = Adapter.GetCellsInViewport(this.DisplayRange, this.Viewport);
            foreach (var entry in _usedCells.ToArray())
            {
                if (!entry.Key.Intersects(rangeInViewport))
                {
                    var extendedRange = entry.Value.ExtendedRange;
                    _usedCells.Remove(entry.Key);
                    // Recycle cell only if there is no more key refering to it.
                    // That could happen if cell is extended to other cells which are outside of the displayed range,
                    // hence they will be removed in this loop and the cell will be allocated to the last one to remove.
                    if (!extendedRange.Cells.Any(c => _usedCells.Keys.Contains(c)))
                    {
                        RecycleCell(entry.Value);
                    }
                }
            }
        }

        private void RemoveAllUsedCells(GridControlRange range)
        {
            foreach (var rng in range.Cells)
            {
                _usedCells.Remove(rng);
            }
        }

        private void FreezeCell(CellHolder cellHolder)
        {
            // A recycled holder has already lost its keys and sits in a queue, so it is not
            // frozen.
            if (cellHolder.IsRecycled)
            {
                return;
            }
            foreach (var rng in cellHolder.ExtendedRange.Cells)
            {
                // The keys of a frozen cell are removed, so measure passes create new cells there
                // while this view stays where it was until Unfreeze.
                _usedCells.Remove(rng);
            }
            cellHolder.IsFrozen = true;
        }

        private void UnfreezeCell(CellHolder cellHolder)
        {
            cellHolder.IsFrozen = false;
            // Unfrozen cells are removed as children rather than recycled, because their keys were
            // already dropped when they were frozen.
            this.RemoveChild(cellHolder.Cell);
        }

        private void RecycleCell(CellHolder cellHolder)
        {
            // Repeat calls are ignored, so a holder is never queued twice; move and cleanup paths
            // can reach the same holder more than once.
            if (cellHolder.IsRecycled)
            {
                return;
            }
            GridControlCellView cell = cellHolder.Cell;

            this.UnbindCell(cellHolder);

            // reset editing
            cellHolder.ShowEditor(false);

            cellHolder.IsRecycled = true;
            // Cells with a content type are kept in the panel, hidden and made inert, to be reused
            // for the same kind; cells without a type are removed outright.
            if (cellHolder.ContentType != null)
            {
                cell.SetAlpha(0);
                cell.SetUserInteractionEnabled(false);
                cell.IsMouseOver = false;
                GetRecyclingQueue(cellHolder.ContentType).Enqueue(cellHolder);
            }
            else
            {
                this.RemoveChild(cell);
            }
        }

        private void UnbindCell(CellHolder cellHolder)
        {
            var range = cellHolder.ExtendedRange;
            // The adapter is asked to unbind only a bound cell, so unbinding twice is harmless.
            if (cellHolder.IsBound)
            {
                Adapter.UnbindCell(range, cellHolder.Cell);
                cellHolder.IsBound = false;
            }
        }

        private Queue<CellHolder> GetRecyclingQueue(Object cellContentType)
        {
            Queue<CellHolder> recyclingQueue;
            // A queue is created the first time a kind is seen and kept for the panel's lifetime.
            if (!_recyclingQueues.TryGetValue(cellContentType, out recyclingQueue))
            {
                recyclingQueue = new Queue<CellHolder>();
                _recyclingQueues.Add(cellContentType, recyclingQueue);
            }
            return recyclingQueue;
        }

        // This returns a cell view if this range is used.
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal GridControlCellView GetCellView(GridControlRange range)
        {
            GridControlCellView cell = null;
            CellHolder cellHolder = null;
            // A range maps to the first used cell found among its cells in row-major order; null
            // is returned if none is used.
            foreach (var rng in range.Cells)
            {
                if (_usedCells.TryGetValue(rng, out cellHolder))
                {
                    cell = cellHolder.Cell;
                    break;
                }
            }
            return cell;
        }

        private CellHolder GetOrCreateCell(GridControlRange keyRange, GridControlRange extendedRange)
        {
            CellHolder cellHolder = null;
            object cellKind;

            foreach (var rng in extendedRange.Cells)
            {
                if (_usedCells.TryGetValue(rng, out cellHolder))
                {
                    // A cell found under one of the range's keys but with a different extended
                    // range means a merge grew, shrank or moved since the last pass; the keys are
                    // brought in line before the holder is reused.
                    if (extendedRange != cellHolder.ExtendedRange)
                    {
                        // This part cleanup the usedCells (remove them from collection if they are out of the new extended range,
                        // Extended B will be removed if D had overpassed C
                        // Cell    A   |  B |   C   |   D    |
                        //            |             B |   C ***
                        // At the end of the loop B will be removed, C will be added.

                        foreach (var oldRng in cellHolder.ExtendedRange.Cells)
                        {
                            CellHolder used = null;
                            // A key is dropped only if it falls outside the new range and still
                            // maps to this very holder, so keys already taken by another cell are
                            // left alone.
                            if (!oldRng.Intersects(extendedRange) && _usedCells.TryGetValue(oldRng, out used) && used == cellHolder)
                            {
                                _usedCells.Remove(oldRng);
                            }
                        }

                        // This part recycle the cell if we have extend a running cell over another running cell (drunk cell)
                        // Extended D will overpass C so we have to recycle C
                        // Cell    A   |  B |   C   |   D    |
                        //                |   C **** D       |
                        // At the end of the loop C will be recycled.
                        foreach (var newRng in extendedRange.Cells)
                        {
                            CellHolder used = null;
                            // Another live cell sitting inside the new extended range is recycled
                            // and all its keys removed, so a single view ends up covering the
                            // merged area and two views never overlap.
                            if (newRng != keyRange && _usedCells.TryGetValue(newRng, out used) && cellHolder != used)
                            {
                                RecycleCell(used);
                                RemoveAllUsedCells(used.ExtendedRange);
                                _usedCells[newRng] = cellHolder;
                            }
                        }

                        cellHolder.ExtendedRange = extendedRange;
                        _usedCells[keyRange] = cellHolder;
                    }

                    // A holder that was unbound by Refresh is kept as a candidate, and the code
                    // below rebinds it when its kind still matches.
                    if (!cellHolder.IsBound)
                    {
                        // Continue to create/recycle a new cell
                        break;
                    }
                    return cellHolder;
                }
            }

            // Cell is about to be recycled, invalidate it's cached kind. (but do it only when necessary).
            // For special derivation of the GridControlPanel we always have to recall the cell kind.
            cellKind = Adapter.GetCellKind(extendedRange);
            if (cellHolder != null && cellHolder.ContentType != cellKind)
            {
                RecycleCell(cellHolder);
                RemoveAllUsedCells(extendedRange);
                cellHolder = null;
            }

            if (cellHolder == null)
            {
                GridControlCellView cell = null;
                // A null kind maps to the queue for object, but the Count check also requires a
                // non-null kind, so cells with a null kind are always newly created and never
                // taken from a queue.
                Queue<CellHolder> recyclingQueue = GetRecyclingQueue(cellKind ?? typeof(object));
                if ( recyclingQueue.Count > 0 && cellKind != null )
                {
                    cellHolder = recyclingQueue.Dequeue();
                    cell = cellHolder.Cell;
                    cell.SetAlpha(1);
                    cell.SetUserInteractionEnabled(true);
                    foreach (var child in cell.GetChildren(true, true))
                    {
                        (child as UIElement)?.InvalidateMeasure();
                    }
                }
                else
                {
                    cell = Adapter.CreateCell(extendedRange, cellKind);
                    // Every new cell gets its own TranslateTransform so that the transform can be
                    // changed per cell without affecting the others.
                    cell.RenderTransform = new TranslateTransform();
                    cellHolder = new CellHolder(cell, cellKind);
                    this.AddChild(cell);
                }
            }

            // Binding happens once per holder until it is unbound; the flag set here is what
            // RecycleUnboundCells checks at the end of the measure pass.
            if (!cellHolder.IsBound)
            {
                cellHolder.ExtendedRange = extendedRange;
                // As the cell is bound here - reset Recyled to false anyway.
                cellHolder.IsRecycled = false;

                this.PrepareCell(extendedRange, cellHolder);

                Adapter.BindCell(extendedRange, cellHolder.Cell);

                cellHolder.IsBound = true;
                // Only the key cell is registered here; the other cells of a merged range find
                // this holder through their own keys in later passes or through the fix-ups above.
                _usedCells[keyRange] = cellHolder;
            }

            return cellHolder;
        }

        /// <summary>
        /// Positions child elements and determines a size for a <see cref="Panel"/> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            LayoutInternal();
            return finalSize;
        }

        /// <summary>
        /// Measure and arrange according to adapter information.
        /// </summary>
        /// <remarks>Make sure <see cref="PrepareCell"/> is previously called for bound cells..</remarks>
        private void LayoutInternal()
        {
            // Every child is visited, recycled and frozen ones included, because each still sits
            // in the panel's children and must be arranged.
            foreach (var child in ViewEx.Children(this))
            {
                // We should take care of every child, even the most vanished ones, because we may be dealing with one of them.
                var cell = (GridControlCellView)child;
                var cellHolder = cell.Holder;
                // Frozen cells keep the position they had when frozen, and recycled cells keep a
                // stale position; only live cells are placed again from the adapter.
                if (!cellHolder.IsFrozen && !cellHolder.IsRecycled)
                {
                    cellHolder.Position = Adapter.GetCellPosition(DisplayRange, cellHolder.ExtendedRange);
                }
                // These two lines are a voodoo that always surprise. 
                // When the DesiredRect of our cell panel is invalid, WPF doesn't call arrange on auto sized containers having a valid DesiredSize.
                if (child.DesiredSize.Width > cellHolder.Position.Width || child.DesiredSize.Height > cellHolder.Position.Height)
                {
                    this._isApplyingWPFLayouBugWorkaround = true;
                    child.Measure(cellHolder.Position.Size);
                    this._isApplyingWPFLayouBugWorkaround = false;
                }

                // Cells are laid out in content coordinates, so the scroll offset is subtracted
                // here; a cell at X=300 with Offset.X=120 lands at X=180 in the panel.
                child.Arrange(cellHolder.Position.Translate(-Offset.X, -Offset.Y));
            }
        }

        /// <inheritdoc />
        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            // Desired-size changes caused by the forced re-measure in LayoutInternal are
            // swallowed; any other child change still invalidates the panel as usual.
            if (!this._isApplyingWPFLayouBugWorkaround)
            {
                base.OnChildDesiredSizeChanged(child);
            }
        }

        /// <summary>
        /// Determines the content of the cell and lets the adapter prepare it.
        /// </summary>
        private void PrepareCell(GridControlRange range, CellHolder cellHolder)
        {
            // Determine whether a cell should display the edited content. True if the range is the editor range.
            var showEditor = this.ShowEditor(range);
            // Update the cell content.
            cellHolder.ShowEditor(showEditor, this.Grid.ActiveEditor);
            GridControlCellView cell = cellHolder.Cell;
            cell.MouseOverBrush = Grid.MouseOverBrush;
            Adapter.PrepareCell(range, cell, ApplySelection, GetCellInternalBorders(range));
        }

        /// <summary>
        /// Adapter may need to update the display of mouse over (to reflect hovered range into grid control for example).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateMouseOver(GridControlRange range = null)
        {
            // update behaviors (that may be influenced by control behavior for example).
            foreach (var item in this._usedCells.ToArray())
            {
                var itemRange = item.Value.ExtendedRange;
                // update only the rows in range, otherwise update all the cells
                if (range == null || itemRange.Intersects(range))
                {
                    Adapter.UpdateMouseOver(itemRange, item.Value.Cell);
                }
            }
        }

        /// <summary>
        /// Adapter may need to freeze some part of the grid control.
        /// i.e For performance purpose, changing the visibility of a row or a column may cause a full recreation of the cache, 
        /// so the panel is requested to freeze in order to leave the cache as is and let it freeze.
        /// </summary>
        /// <param name="rng">Specifies the range to freeze, if no range is specified freeze the full range.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Freeze(GridControlRange rng = null)
        {
            foreach (var item in this._usedCells.ToArray())
            {
                var holder = item.Value;
                var itemRange = holder.ExtendedRange;
                // update only the rows in range, otherwise update all the cells
                if (rng == null || rng.Intersects(itemRange))
                {
                    this.FreezeCell(holder);
                }
            }

            InvalidatePanel();
        }

        /// <summary>
        /// Adapter may need to unfreeze some part of the grid control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Unfreeze()
        {
            foreach (var item in ViewEx.Children(this).ToArray())
            {
                var cell = (GridControlCellView)item;
                if (cell.Holder.IsFrozen)
                {
                    this.UnfreezeCell(cell.Holder);
                }
            }

            InvalidatePanel();
        }

        /// <summary>Invalidate cells section.</summary>
        /// <remarks>The panel delete the bound relationship with the adapter. Then individual row/col won't know which range of cells render anymore.
        /// Instead they can ask them to rebind themselves if they want to.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Refresh(GridControlRange rng = null)
        {
            //We modify the underlying collection, hance the need to copy it using toarray...
            foreach (var item in this._usedCells.ToArray())
            {
                var holder = item.Value;
                // Holders are only unbound here and stay in the dictionary; GetOrCreateCell
                // rebinds those still needed and RecycleUnboundCells recycles the rest.
                if (holder.IsBound)
                {
                    var itemRange = holder.ExtendedRange;
                    // update only the rows in range, otherwise update all the cells
                    if (rng == null || rng.Intersects(itemRange))
                    {
                        this.UnbindCell(holder);
                        holder.ShowEditor(false);
                    }
                }
            }

            this.InvalidatePanel();
        }

        // CallCellFactory is not enough here because frozen cells won't be taken in account
        internal void MoveRows(GridControlRange range, int count)
        {
            List<KeyValuePair<GridControlRange, CellHolder>> dict = new List<KeyValuePair<GridControlRange, CellHolder>>();
            // invalidRange is the band the moved rows move into: with range rows 5 to 7 and count
            // 2 it covers rows 8 and 9, and with count -2 it covers rows 3 and 4, and cells
            // already there are recycled.
            GridControlRange invalidRange = count > 0 ? new GridControlRange(range.Row + range.RowsCount, range.Column
                                                                                , count, range.ColumnsCount)
                                                      : new GridControlRange(range.Row + count, range.Column, 
                                                                                -count, range.ColumnsCount);

            foreach (var item in ViewEx.Children(this).ToArray())
            {
                var cell = (GridControlCellView)item;
                var data = cell.Holder;
                if (!data.IsRecycled && !data.IsFrozen)
                {
                    var rngValue = data.ExtendedRange;
                    if (rngValue.Intersects(range))
                    {
                        // Keys are removed before the new ones are written in a second loop, so a
                        // moved cell never overwrites a key that another cell has not yet given
                        // up.
                        RemoveAllUsedCells(rngValue);
                        var movedRng = new GridControlRange(rngValue.Row + count, rngValue.Column, rngValue.RowsCount, rngValue.ColumnsCount);
                        // A cell moved fully outside the display range is recycled instead of
                        // being kept.
                        if (movedRng.Intersects(DisplayRange))
                        {
                            dict.Add(new KeyValuePair<GridControlRange, CellHolder>(movedRng, data));
                            data.ExtendedRange = movedRng;
                        }                    
                        else
                        {
                            this.RecycleCell(data);
                        }
                    }
                    else if ( rngValue.Intersects( invalidRange ) )
                    {
                        RecycleCell(data);
                        RemoveAllUsedCells(data.ExtendedRange);
                    }
                }
            }
            // New keys are added only after every child has been handled, so keys being removed
            // and added in the same move cannot collide.
            foreach (var pair in dict)
            {
                foreach (var key in pair.Key.Cells)
                {
                    _usedCells[key] = pair.Value;
                }
            }
        }

        // CallCellFactory is not enough here because frozen cells won't be taken in account
        internal void MoveColumns(GridControlRange range, int count)
        {
            List<KeyValuePair<GridControlRange, CellHolder>> dict = new List<KeyValuePair<GridControlRange, CellHolder>>();
            // The same as MoveRows along columns: with columns 2 to 3 and count 1, column 4 is the
            // band whose cells are recycled.
            GridControlRange invalidRange = count > 0 ? new GridControlRange(range.Row, range.Column + range.ColumnsCount
                                                                                , range.RowsCount, count) 
                                                      : new GridControlRange(range.Row, range.Column + count, 
                                                                                range.RowsCount, -count); 

            foreach (var item in ViewEx.Children(this).ToArray())
            {
                var cell = (GridControlCellView)item;
                var data = cell.Holder;
                if (!data.IsRecycled && !data.IsFrozen)
                {
                    var rngValue = data.ExtendedRange;
                    if (rngValue.Intersects(range))
                    {
                        RemoveAllUsedCells(rngValue);
                        var movedRng = new GridControlRange(rngValue.Row, rngValue.Column + count, rngValue.RowsCount, rngValue.ColumnsCount);
                        if (movedRng.Intersects(DisplayRange))
                        {
                            dict.Add(new KeyValuePair<GridControlRange, CellHolder>(movedRng, data));
                            data.ExtendedRange = movedRng;
                        }
                        else
                        {
                            this.RecycleCell(data);
                        }
                    }
                    else if ( rngValue.Intersects( invalidRange ))
                    {
                        RecycleCell(data);
                        RemoveAllUsedCells(data.ExtendedRange);
                    }
                }
            }
            foreach (var pair in dict)
            {
                foreach (var key in pair.Key.Cells)
                {
                    _usedCells[key] = pair.Value;
                }
            }
        }

        private void InvalidatePanel()
        {
            ViewEx.InvalidateMeasure(this);
        }

        /// <summary>
        /// Relinquish resources used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Relinquish the resources used by the <see cref="GridControlPanel"/>.
        /// </summary>
        /// <param name="disposing">If disposing is true, it cleans all resources</param>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Children are cleared first, then every used and queued holder is disposed; a
                // holder with several keys in the dictionary is disposed once for each key.
                this.ClearChildren();
                foreach (var cell in _usedCells)
                {
                    cell.Value.Dispose();
                }
                _usedCells.Clear();
                for (var i = 0; i < _recyclingQueues.Count; i++)
                {
                    var recyclingQueue = _recyclingQueues.Values.ElementAt(i);
                    foreach (var cell in recyclingQueue)
                    {
                        cell.Dispose();
                    }

                    recyclingQueue.Clear();
                }

                _recyclingQueues.Clear();
                // Both collections are set to null, so the panel cannot lay out or recycle cells
                // after disposal.
                _recyclingQueues = null;
                _usedCells = null;
            }
            Grid = null;
        }

        #endregion
    }
}
