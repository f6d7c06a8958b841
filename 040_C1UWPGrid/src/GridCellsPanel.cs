/*
 * Lays out grid cells as virtualized, recycled elements. Measure recycles cells that left the
 * viewport, then walks the rows and columns under Viewport inside DisplayRange. For each cell it
 * gets the merged range, reuses a displayed element or a queued one of the same content type, or
 * creates one, and saves its desired size with the cell factory. Arrange places every element that
 * is still interactive. _usedCells maps single-cell keys to holders, so a merged element appears
 * under several keys; Refresh and Rebind force recycling or rebinding of those holders.
 */
using C1.UWP.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Grid
{
    /// <summary>
    /// Represents a panel that provides virtualization and recycling
    /// of cell elements at the time of measure and arrange passes.
    /// </summary>
    public class GridCellsPanel : Panel
    {
        /// <summary>
        /// Rect.Empty until assigned. While it is empty, measuring creates no cells and only
        /// reports the factory extent size of DisplayRange.
        /// </summary>
        private Rect _viewport = Rect.Empty;
        private GridCellsPanelRange _displayRange = GridCellsPanelRange.Empty;

        // enables recycling cell elements for reuse
        private bool Recycle = true;

        // list of cell elements currently displayed on the panel
        private Dictionary<GridCellsPanelRange, CellHolder> _usedCells = new Dictionary<GridCellsPanelRange, CellHolder>();

        // cell elements that was removed from the panel
        private Dictionary<object, Queue<CellHolder>> _recyclingQueues = new Dictionary<object, Queue<CellHolder>>();

        /// <summary>
        /// Initializes a new instance of <see cref="GridCellsPanel"/> class.
        /// </summary>
        /// <param name="grid">The <see cref="GridBase"/> that owns the panel.</param>
        public GridCellsPanel(GridBase grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Gets the reference of <see cref="GridBase"/> that owns this panel.
        /// </summary>
        public GridBase Grid { get; private set; }

        internal GridCellsPanelRange DisplayRange
        {
            get { return _displayRange; }
            // Every assignment invalidates measure, even an equal range, unlike Viewport, which
            // compares first.
            set
            {
                _displayRange = value;
                ViewEx.InvalidateMeasure(this);
            }
        }

        internal Rect Viewport
        {
            get { return _viewport; }
            set
            {
                // Skipping equal rectangles avoids a new measure pass when the same viewport is
                // set again.
                if (value != _viewport)
                {
                    _viewport = value;
                    ViewEx.InvalidateMeasure(this);
                }
            }
        }

        /// <summary>
        /// Gets the factory that creates cell elements to be displayed.
        /// </summary>
        public GridCellFactoryBase CellFactory
        {
            get { return Grid.CellFactory; }
        }

        /// <summary>
        /// Gets the merge manager that determines which cells should be
        /// spanned across multiple rows and/or columns.
        /// </summary>
        public GridMergeManagerBase MergeManager
        {
            get { return Grid.MergeManager; }
        }

        /// <summary>
        /// Gets a value that indicates whether cells can be edited
        /// in <see cref="GridCellsPanel"/> via UI interaction.
        /// </summary>
        public bool IsReadOnly { get; set; }

        internal GridCellsPanelRange ClippingRange { get; set; }

        /// <summary>
        /// Inherited.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return GetIntrinsicContentSize();
        }

        #region MeasureOverride

        /// <summary>
        /// The returned size comes from the factory for the whole DisplayRange, not from summing
        /// realized cells, so it stays correct when only part of the range has elements.
        /// </summary>
        private Size GetIntrinsicContentSize()
        {
            // do not attempt to measure unless viewport is not empty
            if (Viewport.IsEmpty)
            {
                return CellFactory.GetDesiredExtentSize(DisplayRange);
            }

            // Recycling runs first so elements leaving the viewport are already queued and can be
            // taken by cells entering view in the loop below.
            RecycleUnusedCells();

            bool alreadyPrepared;
            foreach (var rowItem in EnumerateRows())
            {
                var row = rowItem.Item1;
                var rowInfo = rowItem.Item2;

                foreach (var colItem in EnumerateColumns())
                {
                    var col = colItem.Item1;
                    var colInfo = colItem.Item2;

                    // keyRange is the single cell at this row and column, and range is the merged
                    // block around it. In a 2x2 merge all four keys give the same range and,
                    // through GetOrCreateCell, the same holder.
                    var keyRange = new GridCellsPanelRange(row, col);
                    var range = MergeManager.GetMergedRange(keyRange);
                    // A merged range reaching past the shown area is cut to ClippingRange, or to
                    // DisplayRange when ClippingRange is null, so one element never spans cells
                    // outside it.
                    range = range.Intersection(ClippingRange ?? DisplayRange);

                    var cellHolder = GetOrCreateCell(keyRange, range, out alreadyPrepared);
                    var cell = cellHolder.Cell;

                    // need to measure cells based on star lengths,
                    // to provide correct sizing for proper layout
                    var logicalSize = GetMeasureSize(range, rowInfo, colInfo);
                    var desiredSize = cell.GetIntrinsicContentSize(logicalSize);
                    // A cell showing its editor does not save a desired size, so the editor's
                    // measured size is not stored with the factory.
                    if (!cellHolder.IsEditing)
                    {
                        CellFactory.SaveDesiredCellSize(range, desiredSize);
                    }
                }
            }            

            return CellFactory.GetDesiredExtentSize(DisplayRange);
        }

        /// <summary>
        /// Starts from an absolute zero length and adds each spanned column width with
        /// GridLengthEx.Sum.
        /// </summary>
        private GridLength GetColumnMeasureLength(GridCellsPanelRange range)
        {
            var result = new GridLength(0);
            foreach (var col in range.Columns)
            {
                result = GridLengthEx.Sum(result, CellFactory.GetColumnInfo(col).Width);
            }
            return result;
        }

        private GridLength GetRowMeasureLength(GridCellsPanelRange range)
        {
            var result = new GridLength(0);
            foreach (var row in range.Rows)
            {
                result = GridLengthEx.Sum(result, CellFactory.GetRowInfo(row).Height);
            }
            return result;
        }

        /// <summary>
        /// A single-column or single-row range uses the info already enumerated. A merged range
        /// sums every spanned column or row, and each total becomes a pixel limit or infinity.
        /// </summary>
        private Size GetMeasureSize(GridCellsPanelRange range, GridCellFactoryBase.RowInfo rowInfo, GridCellFactoryBase.ColumnInfo colInfo)
        {
            GridLength width;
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

            var measureWidth = ToMeasureSize(width);
            var measureHeight = ToMeasureSize(height);

            return new Size(measureWidth, measureHeight);
        }

        /// <summary>
        /// An absolute length of 100 measures at 100. Star or auto lengths give infinity, so the
        /// cell reports its unconstrained size.
        /// </summary>
        private double ToMeasureSize(GridLength length)
        {
            if (length.IsAbsolute)
            {
                return length.Value;
            }
            else
            {
                return double.PositiveInfinity;
            }
        }

        /// <summary>
        /// Starts at the row under Viewport.Top and yields lazily, stopping after the row whose
        /// bottom reaches Viewport.Bottom, so a partly visible last row is included. With
        /// DisplayRange rows 10 to 29 and startRow 14, nRows = 20 - 14 + 10 = 16, covering rows 14
        /// to 29.
        /// </summary>
        private IEnumerable<Tuple<int, GridCellFactoryBase.RowInfo>> EnumerateRows()
        {
            var startRow = CellFactory.GetRowAtPosition(DisplayRange, Viewport.Top, true);
            // The offset starts at the distance from the first display row to startRow, so the
            // comparison with Viewport.Bottom uses the same origin.
            double offset = CellFactory.GetRowOffset(DisplayRange.Row, startRow); // relative to top of view range
            int nRows = DisplayRange.RowsCount - startRow + DisplayRange.Row;
            var rows = CellFactory.EnumerateRows(startRow, nRows);
            foreach (var row in rows)
            {
                yield return row;
                offset += row.Item2.GetDesiredHeight(); // relative to top of view range
                if (offset >= Viewport.Bottom)
                {
                    break;
                }
            }
        }

        private IEnumerable<Tuple<int, GridCellFactoryBase.ColumnInfo>> EnumerateColumns()
        {
            var startCol = CellFactory.GetColumnAtPosition(DisplayRange, Viewport.Left, true);
            // A start column past the end of DisplayRange falls back to its first column. With
            // columns 0 to 4 and startCol 7, 7 < 5 is false, so enumeration starts at 0.
            startCol = startCol < DisplayRange.Column + DisplayRange.ColumnsCount ? startCol : DisplayRange.Column;
            double offset = CellFactory.GetColumnOffset(DisplayRange.Column, startCol); // relative to left of view range
            // Counts the columns from startCol through the last column of DisplayRange.
            int nCols = DisplayRange.Column + DisplayRange.ColumnsCount - startCol;
            var colsItems = CellFactory.EnumerateColumns(startCol, nCols);
            foreach (var colItem in colsItems)
            {
                yield return colItem;
                offset += colItem.Item2.GetDesiredWidth(); // relative to left of view range
                if (offset >= Viewport.Right)
                {
                    break;
                }
            }
        }

        // determines which cell elements shall be recycled and removed from the panel
        private void RecycleUnusedCells()
        {
            if (Recycle)
            {
                // A holder whose whole extended range lies outside the viewport is recycled. A
                // holder that is still partly visible keeps its element, but its keys outside the
                // viewport are dropped; GetOrCreateCell maps the keys it visits again.
                var cellsInViewport = CellFactory.GetCellsInViewport(DisplayRange, Viewport);

                // A snapshot is needed because RecycleCell and Remove modify _usedCells during the
                // loop.
                foreach (var item in _usedCells.ToArray())
                {
                    if (!item.Value.ExtendedRange.Intersects(cellsInViewport))
                    {
                        RecycleCell(item.Value);
                    }
                    else if (!item.Key.Intersects(cellsInViewport))
                    {
                        _usedCells.Remove(item.Key);
                    }
                }
            }
            else
            {
                // the simplest way, just remove all cell elements from the panel
                this.ClearChildren();
            }
        }

        // moves cell element to the appropriate recycling queue,
        // it could be retrieved from the queue to take place of another element
        private void RecycleCell(CellHolder cellHolder)
        {
            // A merged holder is listed under several keys, so the same holder can reach this
            // method more than once; the flag turns the later calls into no-ops.
            if (cellHolder.IsRecycled)
            {
                return;
            }

            var cellElement = cellHolder.Cell;
            var range = cellHolder.ExtendedRange;

            CellFactory.UnbindCellContent(range, cellHolder.Content);

            // Removes every key the merged range covers, not only the one that led here.
            foreach (var cell in range.Cells)
            {
                _usedCells.Remove(cell);
            }

            // Recycled elements stay as panel children, hidden and non-interactive. LayoutInternal
            // skips them because interaction is disabled.
            cellElement.SetAlpha(0);
            cellElement.SetUserInteractionEnabled(false);
            cellHolder.ShowEditor(false);
            cellHolder.IsRecycled = true;
            
            // Only holders with a content type are queued for reuse. Holders without one lose
            // their element from the panel.
            if (cellHolder.ContentType != null)
            {
                var queue = GetRecyclingQueue(cellHolder.ContentType);
                queue.Enqueue(cellHolder);
            }
            else
            {
                this.RemoveChild(cellElement);
            }
        }

        /// <summary>
        /// Creates a FIFO queue per content type key on first request, compared by the dictionary's
        /// default equality.
        /// </summary>
        private Queue<CellHolder> GetRecyclingQueue(object cellContentType)
        {
            Queue<CellHolder> queue;
            if (!_recyclingQueues.TryGetValue(cellContentType, out queue))
            {
                queue = new Queue<CellHolder>();
                _recyclingQueues.Add(cellContentType, queue);
            }
            return queue;
        }

        /// <summary>
        /// Tries three sources in order: a displayed holder already covering any cell of the
        /// extended range, then a queued holder of the same content type, then a new element. Only
        /// the last two are bound and prepared; the first just gets its range updated and the new
        /// key mapped.
        /// </summary>
        private CellHolder GetOrCreateCell(GridCellsPanelRange keyRange, GridCellsPanelRange extendedRange, out bool alreadyPrepared)
        {
            GridCellView cellElement = null;
            CellHolder cellHolder = null;

            if (Recycle)
            {
                // get currently displayed cell that was spanned to the given range

                foreach (var spannedCell in extendedRange.Cells)
                {
                    // The first spanned cell already displayed supplies the holder, so the whole
                    // merged block shares one element.
                    if (_usedCells.TryGetValue(spannedCell, out cellHolder))
                    {
                        cellHolder.ExtendedRange = extendedRange; // update range info
                        _usedCells[keyRange] = cellHolder;
                        cellElement = cellHolder.Cell;
                        break;
                    }
                }
            }

            alreadyPrepared = cellElement != null;

            if (cellElement == null)
            {
                // get contents of the same type from the recycle queue or create new element

                var cellContentType = CellFactory.GetCellContentType(extendedRange);
                var recyclingQueue = GetRecyclingQueue(cellContentType ?? typeof(Object));

                // A null content type never takes from a queue, so such cells always get a new
                // element; typeof(Object) only supplies a non-null dictionary key.
                if (recyclingQueue.Count > 0 && cellContentType != null)
                {
                    cellHolder = recyclingQueue.Dequeue();
                    cellElement = cellHolder.Cell;
                    // Undoes the hiding applied in RecycleCell.
                    cellElement.SetAlpha(1);
                    cellElement.SetUserInteractionEnabled(true);
                }
                else
                {
                    // create new cell element
                    cellElement = new GridCellView();
                    cellElement.RenderTransform = new CompositeTransform();
                    cellHolder = new CellHolder { Cell = cellElement, ContentType = cellContentType };

                    // Content is created once per element; later reuse only unbinds and binds it
                    // again.
                    var content = CellFactory.CreateCellContent(extendedRange, cellContentType);
                    cellHolder.SetContent(content);
                    this.AddChild(cellElement);
                }

                cellHolder.ExtendedRange = extendedRange;
                cellHolder.IsRecycled = false;
                // A queued holder's content was unbound in RecycleCell, so this bind pairs with
                // that unbind before the holder is mapped under keyRange.
                CellFactory.BindCellContent(extendedRange, cellHolder.Content);
                PrepareCell(extendedRange, cellHolder);
                _usedCells[keyRange] = cellHolder;
            }

            return cellHolder;
        }

        #endregion

        #region ArrangeOverride

        /// <summary>
        /// Inherited.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Star columns are computed before LayoutInternal asks the factory for cell positions.
            CellFactory.ComputeStarColumns();
            LayoutInternal();
            return finalSize;
        }

        private void LayoutInternal()
        {
            foreach (GridCellView cellElement in ViewEx.Children(this))
            {
                // arrange cell element only if it was used for the visible area
                if (cellElement.IsUserInteractionEnabled())
                {
                    // Each element is placed at the factory position of the range stored on it,
                    // relative to DisplayRange.
                    var pos = CellFactory.GetCellPosition(DisplayRange, cellElement.Range);
                    cellElement.Arrange(pos);
                }
            }
        }

        #endregion 

        /// <summary>
        /// Keeps the same element and content. It reverts the element through the factory, unbinds
        /// and rebinds the content to the range, and prepares it again, without going through the
        /// queues.
        /// </summary>
        private void RebindCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            CellFactory.RevertCell(range, cellHolder.Cell);
            CellFactory.UnbindCellContent(range, cellHolder.Content);
            CellFactory.BindCellContent(range, cellHolder.Content);
            PrepareCell(range, cellHolder);
        }

        private void PrepareCell(GridCellsPanelRange range, CellHolder cellHolder)
        {
            // prepare cell element
            var showEditor = false;
            // The editor is shown only when the panel is editable and the grid has an editor
            // range. That range is converted to global cell coordinates before it is compared with
            // panel ranges.
            if (!IsReadOnly && Grid.EditorRange != null)
            {
                var editorRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, Grid.EditorRange);
                showEditor = range.Intersects(editorRange);
            }
            // Passing false restores the original content of a cell that was editing. Passing true
            // while already editing keeps the current editor.
            cellHolder.ShowEditor(showEditor, Grid.ActiveEditor);
            var cellElement = cellHolder.Cell;
            CellFactory.PrepareCell(range, cellElement);
        }

        /// <summary>
        /// With no range every displayed holder is rebound. A merged holder listed under several
        /// keys is rebound once for each of its keys.
        /// </summary>
        internal void Rebind(GridCellsPanelRange range = null)
        {
            var toRebind = _usedCells.ToArray();
            foreach (var item in toRebind)
            {
                var itemKey = item.Key;
                if (range == null || itemKey.Intersects(range))
                {
                    RebindCell(item.Value.ExtendedRange, item.Value);
                }
            }
        }

        /// <summary>
        /// Recycles holders whose extended range intersects rng, or all holders when rng is null.
        /// The measure pass that follows rebuilds them from queues or new elements with fresh
        /// bindings.
        /// </summary>
        internal void Refresh(GridCellsPanelRange rng = null)
        {
            // recycle currently displayed cells
            var toRecycle = _usedCells.ToArray();
            foreach (var item in toRecycle)
            {
                var cellHolder = item.Value;
                var range = cellHolder.ExtendedRange;
                if (rng == null || rng.Intersects(range))
                {
                    RecycleCell(cellHolder);
                }
            }
            
            ViewEx.InvalidateMeasure(this);
        }        

        /// <summary>
        /// Pairs an element with its content, the current editor and the content type key used to
        /// choose a recycling queue.
        /// </summary>
        private class CellHolder
        {
            public object ContentType { get; set; }
            public GridCellView Cell { get; set; }
            public FrameworkElement Content { get; private set; }
            public FrameworkElement Editor { get; private set; }
            public bool IsEditing { get; private set; }
            public bool IsRecycled { get; set; }

            /// <summary>
            /// On entering edit mode it remembers the cell's current content and shows the editor;
            /// on leaving it puts the remembered content back. Calling again in the same state does
            /// nothing.
            /// </summary>
            public void ShowEditor(bool showEditor, FrameworkElement editor = null)
            {
                if (showEditor && !IsEditing)
                {
                    IsEditing = true;
                    Editor = editor;
                    // The content is read back from the cell, so leaving edit mode restores
                    // whatever the cell showed before.
                    Content = Cell.Content;
                    if (Cell.Content != Editor)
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
            /// The range is stored on the GridCellView itself, so LayoutInternal can read it
            /// straight from the panel's children.
            /// </summary>
            public GridCellsPanelRange ExtendedRange
            {
                get { return Cell.Range; }
                set { Cell.Range = value; }
            }

            /// <summary>
            /// Called only for new elements; it sets both the remembered content and the content
            /// the cell displays.
            /// </summary>
            internal void SetContent(FrameworkElement cellContent)
            {
                Content = cellContent;
                Cell.Content = Content;
            }
        }
    }
}
