/*
 * Lays out a virtualized window of grid cells as child views. Measuring does most of the work: it
 * recycles holders that have scrolled out of view, walks only the rows and columns of DisplayRange
 * that fall inside Viewport, gets or creates a GridCellView for each cell, measures it and writes
 * the desired size back to the cell factory. Layout then places each live cell at the position the
 * factory computes. _usedCells maps single-cell keys to the holder showing them, and several keys
 * share one holder when cells are merged. Freeze, Refresh, Rebind and the Move methods edit that
 * map and the holders. GridCellsPanelRange supplies value-equal row/column rectangles to use as
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Android.Core;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;

namespace C1.Android.Grid
{
    public class GridCellsPanel : ViewGroup
    {
        /// <summary>
        /// Keys are always single-cell ranges; the value is the holder whose ExtendedRange covers
        /// that cell. A 2x2 merged region that is fully visited has four keys pointing at one
        /// holder, and that holder is recycled only when none of its cells remains mapped.
        /// </summary>
        Dictionary<GridCellsPanelRange, CellHolder> _usedCells = new Dictionary<GridCellsPanelRange, CellHolder>();
        /// <summary>
        /// One queue of hidden, reusable holders per content type returned by
        /// CellFactory.GetCellContentType. Holders with a null content type are never queued; they
        /// are removed as children instead.
        /// </summary>
        Dictionary<object, Queue<CellHolder>> _recyclingQueues = new Dictionary<object, Queue<CellHolder>>();

        /// <summary>
        /// When false, cells are still created and measured, but their desired sizes are not
        /// written back to CellFactory.
        /// </summary>
        internal bool SaveCellsDesiredSize { get; set; } = true;
        public GridCellsPanel(GridBase grid) : base(grid.Context)
        {
            // Children are not clipped to their own bounds, so a cell view may draw outside its
            // arranged rectangle.
            SetClipChildren(false);
            Grid = grid;
        }

        public GridBase Grid { get; private set; }

        GridCellsPanelRange _displayRange = GridCellsPanelRange.Empty;

        internal GridCellsPanelRange DisplayRange
        {
            get { return _displayRange; }
            // Every assignment forces a new measure, even when the range is unchanged; the
            // Viewport setter only does so on a real change.
            set
            {
                _displayRange = value;
                this.InvalidateMeasure();
            }
        }

        C1Rect _viewport = C1Rect.Empty;

        internal C1Rect Viewport
        {
            // At design time a fixed 2000x2000 area is reported, so cells are realized without a
            // real scroll position.
            get
            {
                if (this.Grid.IsDesignTime())
                    return new C1Rect(0, 0, 2000, 2000);
                return _viewport;
            }
            set
            {
                if (value != _viewport)
                {
                    _viewport = value;
                    this.InvalidateMeasure();
                }
            }
        }

        public GridCellFactoryBase CellFactory
        {
            get { return Grid.CellFactory; }
        }

        public GridMergeManagerBase MergeManager
        {
            get { return Grid.MergeManager; }
        }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// When set, merged ranges are clipped to this range instead of DisplayRange during
        /// measuring.
        /// </summary>
        internal GridCellsPanelRange MergingRange { get; set; }

        /// <summary>
        /// Exactly uses the spec size. AtMost takes the smaller of the desired and spec sizes. Any
        /// other mode uses the desired size. Example: a desired width of 350.7 with AtMost 300
        /// gives 300; unspecified gives 350, because the cast truncates.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            var widthSize = MeasureSpec.GetSize(widthMeasureSpec);
            var heightSize = MeasureSpec.GetSize(heightMeasureSpec);
            var desiredSize = GetIntrinsicContentSize();
            SetMeasuredDimension(
                widthMode == MeasureSpecMode.Exactly ? widthSize : Math.Min((int)desiredSize.Width, widthMode == MeasureSpecMode.AtMost ? widthSize : int.MaxValue),
                heightMode == MeasureSpecMode.Exactly ? heightSize : Math.Min((int)desiredSize.Height, heightMode == MeasureSpecMode.AtMost ? heightSize : int.MaxValue)
            );
        }

        /// <summary>
        /// Realizing cells happens here rather than in layout. Recycling runs first so that holders
        /// which left the viewport are back in their queues before new cells ask for one. With an
        /// empty viewport no cells are touched, but the extent is still returned.
        /// </summary>
        private C1Size GetIntrinsicContentSize()
        {
            if (!Viewport.IsEmpty)
            {
                RecycleUnusedCells();
                foreach (var rowData in EnumerateRows())
                {
                    foreach (var colData in EnumerateColumns())
                    {
                        var cellRowInfo = rowData.Item2;
                        var cellColInfo = colData.Item2;
                        var cellRange = new GridCellsPanelRange(rowData.Item1, colData.Item1);
                        // A merged region is clipped to MergingRange or DisplayRange. Example: a
                        // merge over rows 3-6 with a display range starting at row 5 becomes rows
                        // 5-6, so the holder never spans cells the panel does not own.
                        var mergeRange = this.MergeManager.GetMergedRange(cellRange);
                        mergeRange = mergeRange.Intersection(this.MergingRange ?? this.DisplayRange);
                        bool preparedCell;
                        // The key is the visited single cell, but the holder spans mergeRange.
                        // Every cell of a merge visits the same holder and measures it again.
                        var cell = GetOrCreateCell(cellRange, mergeRange, out preparedCell);
                        var measureSize = GetMeasureSize(mergeRange, cellRowInfo, cellColInfo);
                        // The cell is measured against the summed row and column lengths; any
                        // non-absolute length arrives as infinity, so the cell reports its natural
                        // size.
                        var desiredSize = cell.Cell.GetMeasureSize(measureSize);

                        // A cell showing the editor is measured but does not feed its size back,
                        // so the editor's size never becomes the saved cell size.
                        if (!cell.IsEditing && SaveCellsDesiredSize)
                            CellFactory.SaveDesiredCellSize(mergeRange, desiredSize);
                    }
                }
            }
            // The result is the factory's extent for the whole DisplayRange, not just the visible
            // part.
            return CellFactory.GetDesiredExtentSize(DisplayRange);
        }

        /// <summary>
        /// Sums the widths of every column in the range with GridLengthEx.Sum, starting from a zero
        /// length. It is used when a merged range spans several columns.
        /// </summary>
        private GridLength GetColumnMeasureLength(GridCellsPanelRange range)
        {
            var widthMeasure = new GridLength(0);

            foreach (int column in range.Columns)
            {
                var colInfo = CellFactory.GetColumnInfo(column);
                widthMeasure = GridLengthEx.Sum(widthMeasure, colInfo.Width);
            }
            return widthMeasure;
        }

        /// <summary>
        /// Row counterpart of GetColumnMeasureLength: sums the heights of every row in the range.
        /// </summary>
        private GridLength GetRowMeasureLength(GridCellsPanelRange range)
        {
            var heightMeasure = new GridLength(0);
            foreach (int row in range.Rows)
            {
                var rowInfo = CellFactory.GetRowInfo(row);
                heightMeasure = GridLengthEx.Sum(heightMeasure, rowInfo.Height);
            }
            return heightMeasure;
        }

        /// <summary>
        /// A single-column range uses the visited column's width directly; a wider merge sums all
        /// of its columns. Rows are handled the same way. Each length then becomes a pixel value or
        /// infinity.
        /// </summary>
        private C1Size GetMeasureSize(GridCellsPanelRange range, GridCellFactoryBase.RowInfo rowInfo, GridCellFactoryBase.ColumnInfo colInfo)
        {
            GridLength widthMeasure;
            if (range.IsSingleColumn)
            {
                widthMeasure = colInfo.Width;
            }
            else
            {
                widthMeasure = GetColumnMeasureLength(range);
            }
            GridLength heightMeasure;
            if (range.IsSingleRow)
            {
                heightMeasure = rowInfo.Height;
            }
            else
            {
                heightMeasure = GetRowMeasureLength(range);
            }


            double measureWidth = ToMeasureSize(widthMeasure);
            double measureHeight = ToMeasureSize(heightMeasure);
            return new C1Size(measureWidth, measureHeight);
        }

        private double ToMeasureSize(GridLength length)
        {
            // Only absolute lengths give a finite measure size; every other kind becomes
            // PositiveInfinity.
            return length.IsAbsolute ? length.Value : double.PositiveInfinity;
        }

        /// <summary>
        /// Starts at the row found at Viewport.Top and counts up to the end of DisplayRange. offset
        /// starts at firstRow's offset from DisplayRange.Row and grows by each row's desired
        /// height. Enumeration stops after the row whose bottom reaches Viewport.Bottom, so a
        /// partly visible last row is included. Example: first row 10 at offset 400, rows 40 high,
        /// bottom 600 yields rows 10 through 14.
        /// </summary>
        private IEnumerable<Tuple<int, GridCellFactoryBase.RowInfo>> EnumerateRows()
        {
            var firstRow = CellFactory.GetRowAtPosition(DisplayRange, Viewport.Top, true);
            var offset = CellFactory.GetRowOffset(DisplayRange.Row, firstRow);
            foreach (var row in CellFactory.EnumerateRows(firstRow, DisplayRange.Row + DisplayRange.RowsCount - firstRow))
            {
                yield return row;
                var rowSize = row.Item2.GetDesiredHeight();
                offset += rowSize;
                if (offset >= Viewport.Bottom)
                    break;
            }
        }

        private IEnumerable<Tuple<int, GridCellFactoryBase.ColumnInfo>> EnumerateColumns()
        {
            // Column counterpart of EnumerateRows, bounded by Viewport.Left and Viewport.Right.
            var firstColumn = CellFactory.GetColumnAtPosition(DisplayRange, Viewport.Left, true);
            // If the column found at Viewport.Left lies past the end of DisplayRange, enumeration
            // restarts at its first column. Rows have no such fallback.
            firstColumn = firstColumn >= DisplayRange.Column + DisplayRange.ColumnsCount ? DisplayRange.Column : firstColumn;
            var offset = CellFactory.GetColumnOffset(DisplayRange.Column, firstColumn);
            foreach (var col in CellFactory.EnumerateColumns(firstColumn, DisplayRange.Column + DisplayRange.ColumnsCount - firstColumn))
            {
                yield return col;
                var columnSize = col.Item2.GetDesiredWidth();
                offset += columnSize;
                if (offset >= Viewport.Right)
                    break;
            }
        }

        /// <summary>
        /// Works on a snapshot because entries are removed while iterating. Dropping a key recycles
        /// the holder only when no other cell of its extended range is still mapped, so a merged
        /// cell that is partly on screen keeps its view. A null visible range intersects nothing,
        /// which drops every key.
        /// </summary>
        void RecycleUnusedCells()
        {
            var visibleRange = CellFactory.GetCellsInViewport(DisplayRange, Viewport);
            foreach (var item in _usedCells.ToArray())
            {
                if (!item.Key.Intersects(visibleRange))
                {
                    var extRange = item.Value.ExtendedRange;
                    _usedCells.Remove(item.Key);
                    if (!extRange.Cells.Any(c => _usedCells.Keys.Contains(c)))
                        RecycleCell(item.Value);
                }
            }
        }

        /// <summary>
        /// Removes every key of the holder so the panel neither reuses nor recycles it. The view
        /// stays a child, and LayoutInternal keeps its last Position because frozen holders are not
        /// repositioned. Recycled holders are left alone.
        /// </summary>
        void FreezeCell(CellHolder cellHolder)
        {
            if (cellHolder.IsRecycled)
                return;
            foreach (var u in cellHolder.ExtendedRange.Cells)
                _usedCells.Remove(u);
            cellHolder.IsFrozen = true;
        }

        /// <summary>
        /// The view is detached from the panel and the holder is not queued, so it is not reused.
        /// </summary>
        void UnfreezeCell(CellHolder cellHolder)
        {
            cellHolder.IsFrozen = false;
            this.RemoveChild(cellHolder.Cell);
        }

        /// <summary>
        /// A recycled view stays attached but is hidden with zero alpha and disabled interaction.
        /// LayoutInternal uses that flag to skip it. The IsRecycled guard makes repeat calls
        /// no-ops, so a holder is never queued twice. The editor is hidden before queuing, so a
        /// reused holder shows its normal content.
        /// </summary>
        void RecycleCell(CellHolder cellHolder)
        {
            if (cellHolder.IsRecycled)
                return;
            var cell = cellHolder.Cell;
            var extRange = cellHolder.ExtendedRange;
            CellFactory.UnbindCellContent(extRange, cellHolder.Content);
            cell.SetAlpha(0);
            cell.SetUserInteractionEnabled(false);
            cellHolder.ShowEditor(false);
            cellHolder.IsRecycled = true;
            if (cellHolder.ContentType != null)
                GetRecyclingQueue(cellHolder.ContentType).Enqueue(cellHolder);
            else
                this.RemoveChild(cell);
        }

        /// <summary>
        /// Creates the queue for a content type the first time it is asked for.
        /// </summary>
        private Queue<CellHolder> GetRecyclingQueue(object cellContentType)
        {
            Queue<CellHolder> recyclingQueue;
            if (!_recyclingQueues.TryGetValue(cellContentType, out recyclingQueue))
            {
                recyclingQueue = new Queue<CellHolder>();
                _recyclingQueues.Add(cellContentType, recyclingQueue);
            }
            return recyclingQueue;
        }

        /// <summary>
        /// Returns the view of the first cell in the range that is currently mapped, or null if
        /// none of its cells is live.
        /// </summary>
        internal GridCellView GetCellView(GridCellsPanelRange range)
        {
            GridCellView cell = null;
            CellHolder _temp = null;
            foreach (var item in range.Cells)
            {
                if (_usedCells.TryGetValue(item, out _temp))
                {
                    cell = _temp.Cell;
                    break;
                }
            }
            return cell;
        }

        /// <summary>
        /// First looks for a holder already covering any cell of extendedRange, as happens when the
        /// neighbouring cell of a merge was visited earlier. That holder is reused without
        /// rebinding, and alreadyPrepared reports true. Otherwise a queued holder of the same
        /// content type is shown again, or a new view with freshly created content is added as a
        /// child. Either way it is bound, prepared and mapped under keyRange.
        /// </summary>
        private CellHolder GetOrCreateCell(GridCellsPanelRange keyRange, GridCellsPanelRange extendedRange, out bool alreadyPrepared)
        {
            GridCellView cell = null;
            CellHolder cellHolder = null;
            foreach (var item in extendedRange.Cells)
            {
                if (_usedCells.TryGetValue(item, out cellHolder))
                {
                    cellHolder.ExtendedRange = extendedRange;
                    _usedCells[keyRange] = cellHolder;
                    cell = cellHolder.Cell;
                    break;
                }
            }
            alreadyPrepared = cell != null;
            if (cell == null)
            {
                var cellContentType = CellFactory.GetCellContentType(extendedRange);
                // A null type is looked up under typeof(object) because dictionary keys cannot be
                // null. The following check still prevents reuse, so null-typed cells always get a
                // new view.
                var recyclingQueue = GetRecyclingQueue(cellContentType ?? typeof(object));
                if (recyclingQueue.Count > 0 && cellContentType != null)
                {
                    // A reused holder keeps the content view created for its type; only its
                    // binding changes below.
                    cellHolder = recyclingQueue.Dequeue();
                    cell = cellHolder.Cell;
                    cell.SetAlpha(1);
                    cell.SetUserInteractionEnabled(true);
                }
                else
                {
                    cell = new GridCellView(Context);
                    cellHolder = new CellHolder(cell, cellContentType);
                    var cellContent = CellFactory.CreateCellContent(extendedRange, cellContentType);
                    cellHolder.SetContent(cellContent);
                    this.AddChild(cell);
                }
                cellHolder.ExtendedRange = extendedRange;
                cellHolder.IsRecycled = false;
                CellFactory.BindCellContent(extendedRange, cellHolder.Content);
                PrepareCell(extendedRange, cellHolder);
                _usedCells[keyRange] = cellHolder;

            }
            return cellHolder;
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Star columns are computed before any position is read, because GetCellPosition
            // depends on column widths.
            CellFactory.ComputeStarColumns();
            LayoutInternal();
        }

        private void LayoutInternal()
        {
            // Children whose interaction is disabled are recycled and keep their last arrangement.
            // Every child is cast to GridCellView, so only cell views may be added to this panel.
            foreach (var c in this.Children())
            {
                var cell = (GridCellView)c;
                var holder = cell.Holder;
                if (cell.IsUserInteractionEnabled())
                {
                    if (!holder.IsFrozen)
                        holder.Position = CellFactory.GetCellPosition(DisplayRange, holder.ExtendedRange);
                    cell.Arrange(holder.Position);
                }

            }
        }

        /// <summary>
        /// Refreshes a live holder in place: the cell is reverted, the same content view is unbound
        /// and bound again, and PrepareCell reapplies editor state and borders.
        /// </summary>
        private void RebindCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            //revert
            CellFactory.RevertCell(range, cellHolder.Cell);
            CellFactory.UnbindCellContent(range, cellHolder.Content);
            CellFactory.BindCellContent(range, cellHolder.Content);
            PrepareCell(range, cellHolder);
        }

        /// <summary>
        /// The editor is shown when the grid is editable and the global editor range, converted to
        /// cell coordinates, overlaps this cell's range. ShowEditor swaps the editor into the cell
        /// or restores the normal content.
        /// </summary>
        private void PrepareCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            // Preparing the cell with edit feature
            bool showEditor = false;
            if (!IsReadOnly && Grid.EditorRange != null)
            {
                // Compute the editor global range in cells.
                var editorCellRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, Grid.EditorRange);
                // Now test if the containing range (cell position) intersects with editor range.
                showEditor = range.Intersects(editorCellRange);
            }
            cellHolder.ShowEditor(showEditor, Grid.ActiveEditor);

            var cell = cellHolder.Cell;
            CellFactory.PrepareCell(range, cell);

            // Borders are zeroed on any side that touches the outer edge of the grid. The top edge
            // is the top header's first row when column headers are visible, otherwise the
            // content's first row. Example: content rows starting at 0 with a count of 50 give
            // bottomRow 50, so a cell at row 49 loses its bottom border.
            var topHeaderRow = (Grid.HeadersVisibility & GridHeadersVisibility.Column) != 0 ? Grid.TopHeaderPanel.DisplayRange.Row : Grid.ContentPanel.DisplayRange.Row;
            var leftHeaderCol = (Grid.HeadersVisibility & GridHeadersVisibility.Row) != 0 ? Grid.LeftHeaderPanel.DisplayRange.Column : Grid.ContentPanel.DisplayRange.Column;
            var bottomRow = Grid.ContentPanel.DisplayRange.Row + Grid.ContentPanel.DisplayRange.RowsCount;
            var rightCol = Grid.ContentPanel.DisplayRange.Column + Grid.ContentPanel.DisplayRange.ColumnsCount;
            if (range.Column == leftHeaderCol | range.Row == topHeaderRow | range.Column + range.ColumnsCount == rightCol | range.Row + range.RowsCount == bottomRow)
                cell.BorderThickness = ThicknessEx.Create(
                    range.Column == leftHeaderCol ? 0 : cell.BorderThickness.Left,
                    range.Row == topHeaderRow ? 0 : cell.BorderThickness.Top,
                    range.Column + range.ColumnsCount == rightCol ? 0 : cell.BorderThickness.Right,
                    range.Row + range.RowsCount == bottomRow ? 0 : cell.BorderThickness.Bottom
                );
        }

        /// <summary>
        /// A null range rebinds every mapped cell. A merged holder is rebound once per key it has.
        /// No new measure is requested.
        /// </summary>
        internal void Rebind(GridCellsPanelRange range = null)
        {
            foreach (var item in _usedCells.ToArray())
            {
                var cellFullRange = item.Key;
                if (range == null || cellFullRange.Intersects(range))
                    RebindCell(item.Value.ExtendedRange, item.Value);
            }
        }

        /// <summary>
        /// A null range freezes every mapped holder. Matching is done on the holder's extended
        /// range, not on the key.
        /// </summary>
        internal void Freeze(GridCellsPanelRange rng = null)
        {
            foreach (var item in _usedCells.ToArray())
            {
                var cellHolder = item.Value;
                var range = cellHolder.ExtendedRange;
                if (rng == null || rng.Intersects(range))
                    FreezeCell(cellHolder);
            }

            InvalidatePanel();
        }

        /// <summary>
        /// Children are scanned instead of the map, because frozen holders have already been
        /// removed from it. A snapshot is used because removing children changes the collection.
        /// </summary>
        internal void Unfreeze()
        {
            foreach (var cell in this.Children().ToArray())
            {
                if (((GridCellView)cell).Holder.IsFrozen)
                    UnfreezeCell(((GridCellView)cell).Holder);
            }

            InvalidatePanel();
        }

        /// <summary>
        /// Holders that overlap the range lose all their keys and are recycled. The measure
        /// requested afterwards rebinds their cells through GetOrCreateCell. A null range refreshes
        /// everything.
        /// </summary>
        internal void Refresh(GridCellsPanelRange rng = null)
        {
            foreach (var item in _usedCells.ToArray())
            {
                var cell = item.Value;
                if (cell.IsRecycled)
                    continue;
                var range = cell.ExtendedRange;
                if (rng == null || rng.Intersects(range))
                {
                    foreach (var c in range.Cells)
                        _usedCells.Remove(c);
                    RecycleCell(cell);
                }
            }

            InvalidatePanel();
        }

        /// <summary>
        /// Shifts live holders that overlap range by count rows and re-keys their cells; holders
        /// pushed outside DisplayRange are recycled. New keys are collected and added after the
        /// loop, so a key moved onto a row still held by another holder is not removed when that
        /// holder is processed. Example: count 2 moves key (5,3) to (7,3).
        /// </summary>
        internal void MoveRows(GridCellsPanelRange range, int count)
        {
            var itemsToAdd = new List<KeyValuePair<GridCellsPanelRange, CellHolder>>();
            foreach (GridCellView cell in this.Children())
            {
                var cellHolder = cell.Holder;
                if (cellHolder.IsRecycled || cellHolder.IsFrozen)
                    continue;
                var extRange = cellHolder.ExtendedRange;
                if (extRange.Intersects(range))
                {
                    var updatedExtRange = new GridCellsPanelRange(extRange.Row + count, extRange.Column, extRange.RowsCount, extRange.ColumnsCount);
                    if (updatedExtRange.Intersects(DisplayRange))
                    {
                        foreach (var u in extRange.Cells)
                            if (_usedCells.Remove(u))
                                itemsToAdd.Add(new KeyValuePair<GridCellsPanelRange, CellHolder>(new GridCellsPanelRange(u.Row + count, u.Column), cellHolder));
                        cellHolder.ExtendedRange = updatedExtRange;
                    }
                    else
                    {
                        foreach (var u in extRange.Cells)
                            _usedCells.Remove(u);
                        RecycleCell(cellHolder);
                    }
                }
            }
            foreach (var item in itemsToAdd)
                _usedCells[item.Key] = item.Value;
        }

        /// <summary>
        /// Same re-keying as MoveRows but along columns. Holders are shifted even when they leave
        /// DisplayRange.
        /// </summary>
        internal void MoveColumns(GridCellsPanelRange range, int count)
        {
            var itemsToAdd = new List<KeyValuePair<GridCellsPanelRange, CellHolder>>();
            foreach (GridCellView cell in this.Children())
            {
                var cellHolder = cell.Holder;
                if (cellHolder.IsRecycled || cellHolder.IsFrozen)
                    continue;
                var extRange = cellHolder.ExtendedRange;
                if (extRange.Intersects(range))
                {
                    foreach (var u in extRange.Cells)
                        if (_usedCells.Remove(u))
                            itemsToAdd.Add(new KeyValuePair<GridCellsPanelRange, CellHolder>(new GridCellsPanelRange(u.Row, u.Column + count), cellHolder));

                    cellHolder.ExtendedRange = new GridCellsPanelRange(extRange.Row, extRange.Column + count, extRange.RowsCount, extRange.ColumnsCount);
                }
            }
            foreach (var item in itemsToAdd)
                _usedCells[item.Key] = item.Value;
        }

        private void InvalidatePanel()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Holders are disposed both from the map and from the queues. A holder reached under
        /// several keys is disposed again harmlessly, because CellHolder.Dispose nulls its
        /// references. Grid is cleared even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ClearChildren();
                foreach (var item in _usedCells)
                    item.Value.Dispose();
                _usedCells.Clear();
                foreach (var recyclingQueue in _recyclingQueues.Values)
                {
                    foreach (var cellHolder in recyclingQueue)
                        cellHolder.Dispose();
                    recyclingQueue.Clear();
                }
                _recyclingQueues.Clear();
            }
            Grid = null;
            base.Dispose(disposing);
        }

        #region CellHolder

        /// <summary>
        /// Pairs a GridCellView with its bound content view, its content type, its current extended
        /// range, its arranged position and its editing, recycled and frozen flags. The constructor
        /// links the view back to the holder, which LayoutInternal and the Move methods rely on.
        /// </summary>
        internal class CellHolder : IDisposable
        {
            public CellHolder(GridCellView cell, object cellContentType)
            {
                Cell = cell;
                cell.Holder = this;
                ContentType = cellContentType;
            }

            public object ContentType { get; set; }

            public GridCellView Cell { get; private set; }

            public View Content { get; private set; }

            public View Editor { get; private set; }

            public bool IsEditing { get; private set; }

            public bool IsRecycled { get; set; }

            public bool IsFrozen { get; internal set; }

            /// <summary>
            /// Turning the editor on stores the cell's current content and puts the editor in its
            /// place; turning it off restores that content. Calls that do not change the editing
            /// state do nothing, so a second editor is never swapped in while editing.
            /// </summary>
            public void ShowEditor(bool showEditor, View editor = null)
            {
                if (showEditor && !IsEditing)
                {
                    IsEditing = true;
                    Editor = editor;
                    Content = Cell.Content;
                    if (Cell.Content != Editor)
                        Cell.Content = Editor;
                }
                else if (!showEditor && IsEditing)
                {
                    IsEditing = false;
                    Editor = null;
                    Cell.Content = Content;
                }
            }

            public GridCellsPanelRange ExtendedRange { get; internal set; }

            public C1Rect Position { get; internal set; }

            /// <summary>
            /// Used only for new holders; reused holders keep their content.
            /// </summary>
            internal void SetContent(View cellContent)
            {
                Content = cellContent;
                Cell.Content = Content;
            }

            /// <summary>
            /// The editor is only released, not disposed, since it is passed in. After the first
            /// call the references are null, so later calls do nothing.
            /// </summary>
            public void Dispose()
            {
                Cell?.Dispose();
                Content?.Dispose();
                Cell = null;
                Content = null;
                Editor = null;
            }
        }

        #endregion CellHolder
    }

    /// <summary>
    /// A rectangle of rows and columns with a start row and column and counts; the ends are
    /// exclusive (Row + RowsCount). Equality and hashing compare all four values, so instances
    /// serve as dictionary keys. A key must not be changed through its internal setters while it is
    /// stored in a dictionary.
    /// </summary>
    class GridCellsPanelRange
    {
        public GridCellsPanelRange(int row, int column, int rowsCount, int columnsCount)
        {
            Row = row;
            Column = column;
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }
        public GridCellsPanelRange(int row, int column) : this(row, column, 1, 1)
        {
        }
        public GridCellsPanelRange(GridCellsPanelRange range) : this(range.Row, range.Column, range.RowsCount, range.ColumnsCount)
        {
        }

        public int Row { get; internal set; }

        public int Column { get; internal set; }

        public int RowsCount { get; internal set; }

        public int ColumnsCount { get; internal set; }

        public System.Collections.Generic.IEnumerable<int> Rows
        {
            get { return Enumerable.Range(Row, RowsCount); }
        }

        public System.Collections.Generic.IEnumerable<int> Columns
        {
            get { return Enumerable.Range(Column, ColumnsCount); }
        }

        /// <summary>
        /// Yields one new single-cell range per cell, row by row. For example, (0,0,2,2) yields
        /// (0,0), (0,1), (1,0), (1,1).
        /// </summary>
        public System.Collections.Generic.IEnumerable<GridCellsPanelRange> Cells
        {
            get
            {
                foreach (var row in this.Rows)
                    foreach (var col in this.Columns)
                        yield return new GridCellsPanelRange(row, col);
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

        public bool IsEmpty => this.ColumnsCount == 0 || this.RowsCount == 0;

        /// <summary>
        /// Unequal ranges can share a hash: (1,2,1,1) and (2,1,1,1) both give 3, and Equals tells
        /// them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowsCount.GetHashCode() ^ ColumnsCount.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as GridCellsPanelRange;
            return other != null && other.Row == this.Row && other.Column == this.Column && other.RowsCount == this.RowsCount && other.ColumnsCount == this.ColumnsCount;
        }

        /// <summary>
        /// Compares by value; two nulls are equal, and null never equals a range.
        /// </summary>
        public static bool operator ==(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.Row == b.Row && a.Column == b.Column && a.RowsCount == b.RowsCount && a.ColumnsCount == b.ColumnsCount;
        }

        public static bool operator !=(GridCellsPanelRange a, GridCellsPanelRange b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The end shown is inclusive; for example (2,3,2,2) prints "(2,3)-&gt;(3,4)".
        /// </summary>
        public override string ToString()
        {
            if (RowsCount == 0 || ColumnsCount == 0)
                return "Empty";
            if (RowsCount > 1 || ColumnsCount > 1)
                return $"({Row},{Column})->({Row + RowsCount - 1},{Column + ColumnsCount - 1})";
            return $"({Row},{Column})";
        }

        /// <summary>
        /// False when the argument is null or when either range has a zero count on either axis.
        /// </summary>
        public bool Intersects(GridCellsPanelRange range)
        {
            return range is GridCellsPanelRange && Intersects(this.Row, this.RowsCount, range.Row, range.RowsCount) &&
                    Intersects(this.Column, this.ColumnsCount, range.Column, range.ColumnsCount);
        }

        /// <summary>
        /// Half-open overlap test. Example: rows 2 to 4 (i 2, count 3) with j 4 gives 5 &gt; 4,
        /// true; with j 5 it is false.
        /// </summary>
        bool Intersects(int i, int iCount, int j, int jCount)
        {
            if (iCount == 0 || jCount == 0)
                return false;
            if (i <= j)
                return i + iCount > j;
            return j + jCount > i;
        }

        /// <summary>
        /// Returns null when the ranges do not overlap. Example: (0,0,10,10) and (5,8,10,10) give
        /// (5,8,5,2).
        /// </summary>
        public GridCellsPanelRange Intersection(GridCellsPanelRange range)
        {
            if (!this.Intersects(range))
                return null;
            var row = Math.Max(this.Row, range.Row);
            var col = Math.Max(this.Column, range.Column);
            var r2 = Math.Min(this.Row + this.RowsCount, range.Row + range.RowsCount);
            var c2 = Math.Min(this.Column + this.ColumnsCount, range.Column + range.ColumnsCount);
            return new GridCellsPanelRange(row, col, r2 - row, c2 - col);
        }

        /// <summary>
        /// Bounding box of both ranges, gaps included: (0,0,1,1) and (3,3,1,1) give (0,0,4,4).
        /// </summary>
        public GridCellsPanelRange Union(GridCellsPanelRange range)
        {
            var row = Math.Min(this.Row, range.Row);
            var col = Math.Min(this.Column, range.Column);
            var r2 = Math.Max(this.Row + this.RowsCount, range.Row + range.RowsCount);
            var c2 = Math.Max(this.Column + this.ColumnsCount, range.Column + range.ColumnsCount);
            return new GridCellsPanelRange(row, col, r2 - row, c2 - col);
        }

        /// <summary>
        /// If range starts below this range's first row, the rows before it are kept; otherwise the
        /// rows after its end are kept. Only one piece is returned. Example: (0,0,10,1) minus rows
        /// starting at 4 gives rows 0-3, and minus rows 0-2 gives rows 3-9.
        /// </summary>
        public GridCellsPanelRange SubstractRows(GridCellsPanelRange range)
        {
            var row = range.Row > this.Row ? this.Row : Math.Max(this.Row, range.Row + range.RowsCount);
            var lenght = range.Row > this.Row ? Math.Min(this.RowsCount, range.Row - this.Row) : this.RowsCount - Math.Max(0, range.Row + range.RowsCount - this.Row);
            return new GridCellsPanelRange(row, this.Column, lenght, this.ColumnsCount);
        }

        /// <summary>
        /// Column counterpart of SubstractRows, with the same single-piece result.
        /// </summary>
        public GridCellsPanelRange SubstractColumns(GridCellsPanelRange range)
        {
            var col = range.Column > this.Column ? this.Column : Math.Max(this.Column, range.Column + range.ColumnsCount);
            var lenght = range.Column > this.Column ? Math.Min(this.ColumnsCount, range.Column - this.Column) : this.ColumnsCount - Math.Max(0, range.Column + range.ColumnsCount - this.Column);
            return new GridCellsPanelRange(this.Row, col, this.RowsCount, lenght);
        }

        /// <summary>
        /// Treats the row as a one-row interval for the overlap test.
        /// </summary>
        public bool ContainsRow(int row)
        {
            return this.Intersects(this.Row, this.RowsCount, row, 1);
        }

        public bool ContainsColumn(int column)
        {
            return this.Intersects(this.Column, this.ColumnsCount, column, 1);
        }


        /// <summary>
        /// Zero counts, so it intersects nothing; DisplayRange starts as this.
        /// </summary>
        public static GridCellsPanelRange Empty { get; } = new GridCellsPanelRange(0, 0, 0, 0);
    }

    /// <summary>
    /// The border is drawn inside the cell's bounds. On API 21 and later the outline provider is
    /// cleared, so no outline shadow is drawn.
    /// </summary>
    public class GridCellView : C1Border
    {
        public GridCellView(Context context) : base(context)
        {
            this.BorderAlignment = C1.Android.Core.BorderAlignment.Inside;
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
                this.OutlineProvider = null;
        }

        internal GridCellsPanelRange Range => this.Holder.ExtendedRange;
        internal GridCellsPanel.CellHolder Holder { get; set; }

        /// <summary>
        /// Last measure specs and their results. A repeated measure with identical specs reuses the
        /// stored size without measuring the content again.
        /// </summary>
        int? _cachedMeasuredWidth, _cachedMeasuredHeight, _cachedWidthMeasureSpec, _cachedHeightMeasureSpec;
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_cachedMeasuredWidth.HasValue && _cachedMeasuredHeight.HasValue &&
                _cachedWidthMeasureSpec.HasValue && _cachedHeightMeasureSpec.HasValue &&
                _cachedWidthMeasureSpec.Value == widthMeasureSpec && _cachedHeightMeasureSpec.Value == heightMeasureSpec)
                SetMeasuredDimension(_cachedMeasuredWidth.Value, _cachedMeasuredHeight.Value);
            else
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                _cachedMeasuredWidth = MeasuredWidth;
                _cachedMeasuredHeight = MeasuredHeight;
                _cachedWidthMeasureSpec = widthMeasureSpec;
                _cachedHeightMeasureSpec = heightMeasureSpec;
            }
        }

        /// <summary>
        /// Any layout request clears the cache, so content changes get a fresh measure.
        /// </summary>
        public override void RequestLayout()
        {
            _cachedMeasuredWidth = null;
            _cachedMeasuredHeight = null;
            _cachedWidthMeasureSpec = null;
            _cachedHeightMeasureSpec = null;
            base.RequestLayout();
        }

        /// <summary>
        /// The z-index is the sum of the four border thicknesses, so cells with thicker borders
        /// draw above their neighbours. Example: 1,1,1,1 gives 4, while an edge cell whose left
        /// border was zeroed gives 3.
        /// </summary>
        internal override void OnBorderThicknessChanged()
        {
            base.OnBorderThicknessChanged();
            var z = this.BorderThickness.Left + this.BorderThickness.Top + this.BorderThickness.Right + this.BorderThickness.Bottom;
            this.SetZIndex((float)z);
        }
    }
}
