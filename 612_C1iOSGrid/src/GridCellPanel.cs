/*
 * Virtualises grid cells as UIKit views. Reading IntrinsicContentSize, when no value is cached,
 * walks the rows and columns that fall in Viewport within DisplayRange. For each one it reuses or
 * creates one GridCellView per merged range, records desired sizes for cells whose length is not
 * absolute, and returns the extent the cell factory reports. Cells that leave the viewport are
 * hidden and queued by content type for reuse, and LayoutSubviews positions the active ones.
 * _usedCells maps single-cell ranges to CellHolder instances, so a merged cell can be reached from
 * each of its cells. GridCellsPanelRange is the value-compared row/column rectangle used for keys
 * and intersection tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Arranges cells in the grid.
    /// </summary>
    public class GridCellsPanel : UIView
    {
        // Hold references to the used and unused cells.
        private Dictionary<GridCellsPanelRange, CellHolder> _usedCells = new Dictionary<GridCellsPanelRange, CellHolder>();
        /// <summary>
        /// Hidden holders waiting for reuse, one FIFO queue per content type object returned by the
        /// cell factory; only holders with a non-null ContentType are ever enqueued.
        /// </summary>
        private Dictionary<object, Queue<CellHolder>> _recyclingQueues = new Dictionary<object, Queue<CellHolder>>();

        // The boundaries of the elements to arrange.
        private CGSize? _intrinsicContentSize;
        private CGRect _viewport = CGRect.Empty;

        /// <summary>
        /// The setter calls InvalidateMeasure on every assignment, even when the range has not
        /// changed, unlike Viewport below.
        /// </summary>
        internal GridCellsPanelRange DisplayRange { get { return _displayRange; } set { _displayRange = value; this.InvalidateMeasure(); } }
        
        internal CGRect Viewport
        {
            get { return _viewport; }
            set
            {
                // Assigning an equal rectangle is ignored, so repeated scroll updates with the
                // same viewport do not trigger another measure pass.
                if (value != _viewport)
                {
                    _viewport = value;
                    this.InvalidateMeasure();
                }
            }
        }

        private GridCellsPanelRange _displayRange = GridCellsPanelRange.Empty;

        /// <summary>
        /// Initialize GridCellsPanel with a reference to <see cref="GridBase"/>.
        /// </summary>
        /// <param name="grid"></param>
        public GridCellsPanel(GridBase grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Get the reference to the GridBase.
        /// </summary>
        public GridBase Grid { get; private set; }

        /// <summary>
        /// Get the Cells Factory.
        /// </summary>
        public GridCellFactoryBase CellFactory { get { return Grid.CellFactory; } }

        /// <summary>
        /// Get the Merge Manager.
        /// </summary>
        public GridMergeManagerBase MergeManager { get { return Grid.MergeManager; } }

        /// <summary>
        /// When false, RecycleUnusedCells clears all child views instead of reusing them, and
        /// GetOrCreateCell skips the lookup in _usedCells.
        /// </summary>
        private bool Recycle = true;
        /// <summary>
        /// Specifies whether the panel should display the editor.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// When set, it limits merged ranges in place of DisplayRange, so a merged cell that spans
        /// beyond the clipping area is measured and bound only over its clipped part.
        /// </summary>
        internal GridCellsPanelRange ClippingRange { get; set; }

        /// <summary>
        /// Invalidate the intrinsic content size.
        /// </summary>
        public override void InvalidateIntrinsicContentSize()
        {
            base.InvalidateIntrinsicContentSize();

            // Dropping the cache is what makes the next IntrinsicContentSize read rebuild the
            // visible cells.
            _intrinsicContentSize = null;
        }

        /// <summary>
        /// Get the intrinsic content size.
        /// </summary>
        public override CGSize IntrinsicContentSize
        {
            get
            {
                // Computing the size also creates, reuses and binds the visible cells, so this
                // lazy read is where cell materialisation happens.
                if (!_intrinsicContentSize.HasValue)
                {
                    _intrinsicContentSize = GetIntrinsicContentSize();
                }
                return _intrinsicContentSize.Value;
            }
        }

        private CGSize GetIntrinsicContentSize()
        {
            // With an empty viewport no cells are touched, and only the factory's extent for
            // DisplayRange is returned.
            if (!Viewport.IsEmpty)
            {
                // Save cells handled at the previous intrinsic size calculation (layout update).
                RecycleUnusedCells();

                foreach (var rowVertex in EnumerateRows())
                {
                    foreach (var colVertex in EnumerateColumns())
                    {
                        var rng = new GridCellsPanelRange(rowVertex.Item1, colVertex.Item1);

                        GridCellsPanelRange mergedRange = MergeManager.GetMergedRange(rng);
                        // Expands the single cell to its merged block, then trims it to the
                        // clipping or display range. For example, a merge (2,3)-(5,4) clipped by
                        // rows 4–9 becomes (4,3)-(5,4).
                        mergedRange = mergedRange.Intersection(ClippingRange ?? DisplayRange);

                        bool alreadyPrepared;
                        // rng is always a single cell and is used as the lookup key, while
                        // mergedRange becomes the holder's extended range, so each cell of a
                        // merged block maps to the same holder.
                        var cellHolder = GetOrCreateCell(rng, mergedRange, out alreadyPrepared);

                        var measureSize = GetMeasureSize(mergedRange, rowVertex.Item2, colVertex.Item2);
                        // ToMeasureSize turns any non-absolute length into infinity, so only cells
                        // whose row or column size is not fixed are asked for their intrinsic
                        // size.
                        if (!measureSize.IsFinite())
                        {
                            var desiredSize = cellHolder.Cell.GetIntrinsicContentSize(measureSize);
                            if (!cellHolder.IsEditing)
                            {
                                // A cell showing the editor would report the editor's size rather
                                // than the content's, so its measurement is not stored.
                                CellFactory.SaveDesiredCellSize(mergedRange, desiredSize);
                            }
                        }
                    }
                }
            }

            // The result comes from the factory's stored sizes, so it reflects the desired sizes
            // saved during the loop above.
            return CellFactory.GetDesiredExtentSize(DisplayRange);
        }

        private GridLength GetColumnMeasureLength(GridCellsPanelRange range)
        {
            var len = new GridLength(0);
            // Widths are accumulated with GridLengthEx.Sum starting from an absolute zero, so a
            // span of absolute columns 30 and 50 gives 80.
            foreach (var colIndex in range.Columns)
            {
                var colInfo = CellFactory.GetColumnInfo(colIndex);
                len = GridLengthEx.Sum(len, colInfo.Width);
            }

            return len;
        }

        private GridLength GetRowMeasureLength(GridCellsPanelRange range)
        {
            var len = new GridLength(0);
            foreach (var colIndex in range.Rows)
            {
                var rowInfo = CellFactory.GetRowInfo(colIndex);
                len = GridLengthEx.Sum(len, rowInfo.Height);
            }

            return len;
        }

        private CGSize GetMeasureSize(GridCellsPanelRange range, GridCellFactoryBase.RowInfo rowInfo, GridCellFactoryBase.ColumnInfo colInfo)
        {
            // A single column or row reuses the info already enumerated; only merged spans need
            // the summed length of every column or row they cover.
            var columnLength = range.IsSingleColumn ? colInfo.Width : GetColumnMeasureLength(range);
            var rowLength = range.IsSingleRow ? rowInfo.Height : GetRowMeasureLength(range);

            var width = ToMeasureSize(columnLength);
            var height = ToMeasureSize(rowLength);

            return new CGSize(width, height);
        }

        /// <summary>
        /// Absolute lengths pass through unchanged; any other kind becomes PositiveInfinity, which
        /// marks the cell for intrinsic measurement.
        /// </summary>
        private double ToMeasureSize(GridLength length)
        {
            // combine more than 1 column/row, only consider absolute value.
            return length.IsAbsolute ? length.Value : double.PositiveInfinity;
        }

        private IEnumerable<Tuple<int, GridCellFactoryBase.RowInfo>> EnumerateRows()
        {
            // Starts at the row under the viewport's top edge, and rowOffset is the factory's
            // offset of that row counted from DisplayRange.Row.
            var startRow = CellFactory.GetRowAtPosition(DisplayRange, Viewport.Top, true);
            var rowOffset = CellFactory.GetRowOffset(DisplayRange.Row, startRow);
            // The count limits enumeration to the rows remaining in DisplayRange from startRow.
            foreach (var row in CellFactory.EnumerateRows(startRow, DisplayRange.Row + DisplayRange.RowsCount - startRow))
            {
                yield return row;

                var height = row.Item2.GetDesiredHeight();
                rowOffset += height;
                // The check comes after the yield, so the row crossing the bottom edge is still
                // included. With a start offset of 0, rows of height 40 and Viewport.Bottom 100,
                // rows at 0, 40 and 80 are yielded, then the offset reaches 120 and the loop
                // stops.
                if (rowOffset >= Viewport.Bottom)
                {
                    break;
                }
            }
        }

        private IEnumerable<Tuple<int, GridCellFactoryBase.ColumnInfo>> EnumerateColumns()
        {
            var startCol = CellFactory.GetColumnAtPosition(DisplayRange, Viewport.Left, true);
            // A start column at or past the end of DisplayRange is reset to its first column.
            startCol = startCol >= DisplayRange.Column + DisplayRange.ColumnsCount ? DisplayRange.Column : startCol;
            var colOffset = CellFactory.GetColumnOffset(DisplayRange.Column, startCol);
            foreach (var col in CellFactory.EnumerateColumns(startCol, DisplayRange.Column + DisplayRange.ColumnsCount - startCol))
            {
                yield return col;

                var width = col.Item2.GetDesiredWidth();
                colOffset += width;
                // As with rows, the column straddling the right edge is yielded before the loop
                // stops.
                if (colOffset >= Viewport.Right)
                {
                    break;
                }
            }
        }

        private void RecycleUnusedCells()
        {
            // The loop works on a ToArray snapshot because RecycleCell and Remove change
            // _usedCells, and changing a Dictionary while enumerating it directly throws.
            if (Recycle)
            {
                // Range of cells which are displayed at measuring.
                var viewportRange = CellFactory.GetCellsInViewport(DisplayRange, Viewport);

                // Take into account the cells which are rendered (composed of the cell holders).
                foreach (var c in _usedCells.ToArray())
                {
                    // A holder is recycled only when its whole extended (merged) range is outside
                    // the viewport; otherwise a merged cell partly on screen keeps its view, and
                    // only the keys of its off-screen cells are dropped.
                    if (!c.Value.ExtendedRange.Intersects(viewportRange))
                    {
                        // Recycle if not at viewportRange,
                        // also remove from _usedCells together with the range.
                        RecycleCell(c.Value);
                    }
                    else if (!c.Key.Intersects(viewportRange))
                    {
                        // Remove only the range itself.
                        _usedCells.Remove(c.Key);
                    }
                }
            }
            else
            {
                this.ClearChildren();
            }
        }

        private void RecycleCell(CellHolder cellHolder)
        {
            // A merged holder is stored under several keys, so loops over _usedCells can reach the
            // same holder more than once.
            if (cellHolder.IsRecycled)
            {
                // Avoid multiple calls.
                return;
            }

            var cell = cellHolder.Cell;
            var rng = cellHolder.ExtendedRange;

            CellFactory.UnbindCellContent(rng, cellHolder.Content);

            // Removes every single-cell key the holder was registered under, matching how
            // GetOrCreateCell adds one key per cell.
            foreach (var c in rng.Cells)
            {
                _usedCells.Remove(c);
            }

            // Recycled views stay in the hierarchy, hidden and non-interactive. LayoutInternal
            // uses the interaction flag to skip them.
            cell.SetAlpha(0);
            cell.SetUserInteractionEnabled(false);

            // Restores the normal content if the editor was swapped in, so a reused holder never
            // starts in editing state.
            cellHolder.ShowEditor(false);
            cellHolder.IsRecycled = true;
            
            // Holders without a content type cannot be matched later, so their view is removed
            // instead of queued.
            if(cellHolder.ContentType!=null)
            {
                GetRecyclingQueue(cellHolder.ContentType).Enqueue(cellHolder);
            }
            else
            {
                this.RemoveChild(cell);
            }
        }

        private Queue<CellHolder> GetRecyclingQueue(object cellContentType)
        {
            Queue<CellHolder> queue;
            // Creates the queue on first use for a content type, so callers never receive null.
            if (!_recyclingQueues.TryGetValue(cellContentType, out queue))
            {
                queue = new Queue<CellHolder>();
                _recyclingQueues.Add(cellContentType, queue);
            }

            return queue;
        }

        private CellHolder GetOrCreateCell(GridCellsPanelRange keyRange, GridCellsPanelRange extendedRange, out bool alreadyPrepared)
        {
            GridCellView cell = null;
            CellHolder cellHolder = null;

            if (Recycle)
            {
                // Find existing cell.
                foreach (var rng in extendedRange.Cells)
                {
                    // The first cell of the extended range that already has a holder wins. That
                    // holder is widened to the current merged range and also registered under this
                    // key.
                    if (_usedCells.TryGetValue(rng, out cellHolder))
                    {
                        cellHolder.ExtendedRange = extendedRange;
                        _usedCells[keyRange] = cellHolder;
                        cell = cellHolder.Cell;
                        break;
                    }
                }
            }

            // True when an existing bound holder was found and no binding or preparation is
            // repeated.
            alreadyPrepared = cell != null;

            if (cell == null)
            {
                // Find existing cell view in recycling queue.
                object contentType = CellFactory.GetCellContentType(extendedRange);
                // Dictionary keys cannot be null, so a null content type is looked up under
                // typeof(object). The null check below then stops such holders from being
                // dequeued.
                var queue = GetRecyclingQueue(contentType ?? typeof(object));
                if (queue.Count > 0 && contentType!=null)
                {
                    cellHolder = queue.Dequeue();
                    cell = cellHolder.Cell;
                    // Reverses the hiding done in RecycleCell and invalidates measure, since the
                    // reused view may have held a cell of another size.
                    cell.SetAlpha(1);
                    cell.SetUserInteractionEnabled(true);
                    cell.InvalidateMeasure();
                }
                else
                {
                    // A new view gets content created by the factory for this range and type, and
                    // is added as a child only here; reused views are already children.
                    cell = new GridCellView();
                    cellHolder = new CellHolder() { Cell = cell, ContentType = contentType };
                    var cellContent = CellFactory.CreateCellContent(extendedRange, contentType);
                    cellHolder.SetContent(cellContent);
                    this.AddChild(cell);
                }
                // Setting the range, clearing the recycled flag, binding, preparing and
                // registering apply the same way to both reused and new holders.
                cellHolder.ExtendedRange = extendedRange;
                cellHolder.IsRecycled = false;

                CellFactory.BindCellContent(extendedRange, cellHolder.Content);
                PrepareCell(extendedRange, cellHolder);

                _usedCells[keyRange] = cellHolder;
            }

            return cellHolder;
        }

        /// <summary>
        /// Arranges the cells.
        /// </summary>
        public override void LayoutSubviews()
        {
            // Frame changes during layout are applied without implicit animation, then animations
            // are switched back on.
            UIView.AnimationsEnabled = false;
            LayoutInternal();
            UIView.AnimationsEnabled = true;
        }

        private void LayoutInternal()
        {
            foreach (GridCellView cell in this.Children())
            {
                // Recycled cells have interaction disabled and are not positioned; active cells
                // are placed from their Range relative to DisplayRange.
                if (cell.IsUserInteractionEnabled())
                {
                    var position = CellFactory.GetCellPosition(DisplayRange, cell.Range);
                    cell.Arrange(position);
                }
            }
        }

        private void RebindCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            // The existing view is reverted and its content unbound before binding again, so state
            // from the previous data does not carry over.
            CellFactory.RevertCell(range, cellHolder.Cell);
            CellFactory.UnbindCellContent(range, cellHolder.Content);
            CellFactory.BindCellContent(range, cellHolder.Content);

            PrepareCell(range, cellHolder);
        }

        private void PrepareCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            bool isEditing = false;

            // Editing applies only when the panel is writable and the grid has an editor range,
            // and then to any cell whose range overlaps that range after it is converted to panel
            // coordinates.
            if (!IsReadOnly && Grid.EditorRange != null)
            {
                // Compare with converted range instead of GridCellRange to avoid party by zero,
                // since we are fixing invalid range when converting from GridCellRange to GridCellsPanelRange.
                var editorRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, Grid.EditorRange);
                isEditing = range.Intersects(editorRange);
            }
            // With isEditing false, this restores the content if the editor was shown;
            // Grid.ActiveEditor is passed only to be swapped in.
            cellHolder.ShowEditor(isEditing, Grid.ActiveEditor);

            var cell = cellHolder.Cell;
            CellFactory.PrepareCell(range, cell);
        }

        internal void Rebind(GridCellsPanelRange range = null)
        {
            // A null range rebinds every registered holder; otherwise only holders under keys that
            // overlap the given range are rebound, over their full extended range.
            foreach (var cellPair in _usedCells.ToArray())
            {
                var rng = cellPair.Key;
                if (range == null || rng.Intersects(range))
                {
                    RebindCell(cellPair.Value.ExtendedRange, cellPair.Value);
                }
            }
        }

        // @truncate-cells: since the truncation changes cause the measure size changed, need to force layout update
        internal void Refresh(GridCellsPanelRange rng = null)
        {
            // Matching holders are hidden and queued rather than rebound, and InvalidateMeasure
            // then lets the next measure create or reuse views for them.
            foreach (var pair in _usedCells.ToArray())
            {
                var cellHolder = pair.Value;
                var extendedRng = cellHolder.ExtendedRange;
                if (rng == null || rng.Intersects(extendedRng))
                {
                    RecycleCell(cellHolder);
                }
            }

            this.InvalidateMeasure();
        }

        #region class CellHolder

        /// <summary>
        /// Pairs a GridCellView with its bound content and, while editing, the editor swapped in
        /// for it. Content keeps the normal view so it can be restored.
        /// </summary>
        private class CellHolder
        {
            public object ContentType { get; set; }
            public GridCellView Cell { get; set; }
            public UIView Content { get; private set; }
            public UIView Editor { get; private set; }
            public bool IsEditing { get; private set; }
            public bool IsRecycled { get; set; }

            public void ShowEditor(bool showEditor, UIView editor=null)
            {
                // Showing saves the cell's current content and installs the editor. Hiding puts
                // the saved content back. Calls that match the current state do nothing.
                if (showEditor && !IsEditing)
                {
                    IsEditing = true;
                    Editor = editor;

                    Content = Cell.Content;
                    if(Cell.Content!=Editor)
                    {
                        Cell.Content = Editor;
                    }
                }
                else if (!showEditor && IsEditing)
                {
                    IsEditing = false;
                    Editor = null;
                    Cell.Content = Content;
                }
            }

            /// <summary>
            /// The range is stored on the view itself, which lets LayoutInternal position a cell
            /// from the view alone.
            /// </summary>
            public GridCellsPanelRange ExtendedRange { get { return Cell.Range; } set { Cell.Range = value; } }
            
            internal void SetContent(UIView cellContent)
            {
                Content = cellContent;
                Cell.Content = Content; 
            }
        }

        #endregion
    }

    /// <summary>
    /// A rectangle of grid cells given by a start row and column and their counts. Equality is by
    /// value, so separately built instances work as dictionary keys.
    /// </summary>
    internal class GridCellsPanelRange
    {
        public GridCellsPanelRange(int row, int column, int rowsCount, int columnsCount)
        {
            Row = row;
            Column = column;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        public GridCellsPanelRange(int row, int column)
            : this(row, column, 1, 1)
        {
        }

        public GridCellsPanelRange(GridCellsPanelRange range)
            : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount)
        {
        }

        public int Row { get; internal set; }

        public int Column { get; internal set; }

        public int RowsCount { get; internal set; }

        public int ColumnsCount { get; internal set; }

        public IEnumerable<int> Rows { get { return Enumerable.Range(Row, RowsCount); } }

        public IEnumerable<int> Columns { get { return Enumerable.Range(Column, ColumnsCount); } }

        /// <summary>
        /// Splits the range into 1×1 ranges, row by row; for (0,0,2,2) that yields (0,0), (0,1),
        /// (1,0), (1,1).
        /// </summary>
        public IEnumerable<GridCellsPanelRange> Cells
        {
            get
            {
                foreach (var r in Rows)
                {
                    foreach (var c in Columns)
                    {
                        yield return new GridCellsPanelRange(r, c);
                    }
                }
            }
        }

        public bool IsSingleColumn
        {
            get { return ColumnsCount == 1; }
        }

        public bool IsSingleRow
        {
            get { return RowsCount == 1; }
        }

        public bool IsSingleCell
        {
            get { return IsSingleColumn && IsSingleRow; }
        }

        /// <summary>
        /// Combines the same four fields that Equals compares, keeping hashing consistent with
        /// equality for dictionary lookups.
        /// </summary>
        public override int GetHashCode()
        {
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as GridCellsPanelRange;
            return other != null &&
                (other.Row == Row && other.Column == Column && other.RowsCount == RowsCount && other.ColumnsCount == ColumnsCount);
        }

        public static bool operator ==(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // The casts to object make these checks compare references instead of calling this
            // operator again.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Row == b.Row && a.Column == b.Column && a.RowsCount == b.RowsCount && a.ColumnsCount == b.ColumnsCount;
        }

        public static bool operator !=(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            // Any zero count prints as Empty; a multi-cell range prints its inclusive corners, so
            // (1,2,3,2) gives "(1,2)->(3,3)".
            if (RowsCount == 0 || ColumnsCount == 0)
            {
                return "Empty";
            }

            if (RowsCount > 1 || ColumnsCount > 1)
            {
                return string.Format("({0},{1})->({2},{3})", Row, Column, Row + RowsCount - 1, Column + ColumnsCount - 1);
            }

            return string.Format("({0},{1})", Row, Column);
        }

        /// <summary>
        /// Determines whether this instance overlaps with the specified range.
        /// </summary>
        /// <param name="range">The range to intersect with.</param>
        /// <returns>
        /// 	<c>true</c> if the ranges overlap. Otherwise <c>false</c>.
        /// </returns>
        public bool Intersects(GridCellsPanelRange range)
        {
            // Ranges must overlap on both rows and columns; a null argument gives false.
            return range != null && Intersects(Row, RowsCount, range.Row, range.RowsCount) && Intersects(Column, ColumnsCount, range.Column, range.ColumnsCount);
        }

        private bool Intersects(int i, int iCount, int j, int jCount)
        {
            // A zero-length span overlaps nothing, so Empty never intersects. Otherwise the
            // earlier span must reach past the later start: 2 with count 4 covers 2–5 and overlaps
            // 5, but not 6.
            if (iCount == 0 || jCount == 0)
            {
                return false;
            }
            if (i <= j)
            {
                return i + iCount > j;
            }
            else
            {
                return j + jCount > i;
            }
        }

        /// <summary>
        /// Get the intersection with another range.
        /// </summary>
        /// <param name="range">The range to intersect with.</param>
        /// <returns>The intersection of the ranges;
        /// null if the ranges doesn't overlap each other.</returns>
        public GridCellsPanelRange Intersection(GridCellsPanelRange range)
        {
            // Returns null when there is no overlap, so callers must allow for a null result.
            if(!Intersects(range))
            {
                return null;
            }

            // Takes the larger start and the smaller end on each axis. (2,3,4,2) with (4,0,5,10)
            // gives row 4, column 3, end row 6 and end column 5, which is (4,3,2,2).
            int row = Math.Max(Row, range.Row);
            int column = Math.Max(Column, range.Column);
            int bottom = Math.Min(Row + RowsCount, range.Row + range.RowsCount);
            int right = Math.Min(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridCellsPanelRange(row, column, bottom - row, right - column);
        }

        /// <summary>
        /// Get the union of two ranges.
        /// </summary>
        /// <param name="range">The range to union.</param>
        /// <returns></returns>
        public GridCellsPanelRange Union(GridCellsPanelRange range)
        {
            // Returns the smallest range covering both inputs, including any gap between them.
            int row = Math.Min(Row, range.Row);
            int column = Math.Min(Column, range.Column);
            int bottom = Math.Max(Row + RowsCount, range.Row + range.RowsCount);
            int right = Math.Max(Column + ColumnsCount, range.Column + range.ColumnsCount);

            return new GridCellsPanelRange(row, column, bottom - row, right - column);
        }

        public GridCellsPanelRange SubstractRows(GridCellsPanelRange range)
        {
            // If the other range starts below this one, the rows above it are kept: rows 2–7 minus
            // rows 5–7 leave rows 2–4. Otherwise the rows after its end are kept: rows 2–7 minus
            // rows 0–3 leave rows 4–7.
            int row = range.Row > Row ? Row : Math.Max(Row, range.Row + range.RowsCount);
            int rowsCount = range.Row > Row ? Math.Min(RowsCount, range.Row - Row) : RowsCount - Math.Max(0, range.Row + range.RowsCount - Row);
            return new GridCellsPanelRange(row, Column, rowsCount, ColumnsCount);
        }

        public GridCellsPanelRange SubstractColumns(GridCellsPanelRange range)
        {
            // Same rule as SubstractRows, applied to columns.
            int column = range.Column > Column ? Column : Math.Max(Column, range.Column + range.ColumnsCount);
            int columnsCount = range.Column > Column ? Math.Min(ColumnsCount, range.Column - Column) : ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - Column);
            return new GridCellsPanelRange(Row, column, RowsCount, columnsCount);
        }

        public bool ContainsRow(int row)
        {
            // Treats the row as a span of one, so any row from Row to Row + RowsCount − 1 is
            // contained.
            return Intersects(Row, RowsCount, row, 1);
        }

        public bool ContainsColumn(int column)
        {
            return Intersects(Column, ColumnsCount, column, 1);
        }

        /// <summary>
        /// Zero counts make this range intersect nothing and print as Empty.
        /// </summary>
        public static GridCellsPanelRange Empty { get; } = new GridCellsPanelRange(0, 0, 0, 0);
    }
}
