using System;
using System.Collections.Generic;
using System.Linq;


#region NAMESPACES
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Shapes;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Threading;
#endregion NAMESPACES

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// The <see cref="C1.Xaml.FlexGrid.GridPanel"/> is a panel designed to display the rows 
    /// and columns currently visible in a <see cref="C1.Xaml.FlexGrid.BrateTra"/> control.
    /// </summary>
    public class GridPanel : Panel
    {

        #region ctor

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                // A created peer is cached and reused. When the factory returns null, the base
                // peer is used, and the factory is asked again on the next call.
                _peer = BrateTra.AutomationPeerFactory.CreateAutomationPeer(this, typeof(GridPanel), "BrateTraPanel");
            }
            if (_peer == null)
            {
                return base.OnCreateAutomationPeer();
            }
            return _peer;
        }

        internal GridPanel(BrateTra grid, CellType cellType, int rowHeight, int colWidth)
        {
            _grid = grid;
            _cellType = cellType;
            _cells = new CellRangeDictionary();
            _viewRange = CellRange.Empty;
            Rows = new RowCollection(this, rowHeight);
            Columns = new ColumnCollection(this, colWidth);
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
            // The timer handler only continues phase 1 and later. Phase 0 always runs inline
            // during arrange.
            _timer.Tick += OnCellContentChangingTimerTick;
        }

        #endregion

        #region object model

        /// <summary>
        /// Gets a reference to the <see cref="C1.Xaml.FlexGrid.BrateTra"/> that owns the panel.
        /// </summary>
        public BrateTra Grid
        {
            get { return _grid; }
        }
        /// <summary>
        /// Gets or sets the <see cref="C1.Xaml.FlexGrid.RowCollection"/> associated with the panel.
        /// </summary>
        /// <remarks>
        /// The panel collects the rows associated with a <see cref="C1.Xaml.FlexGrid.BrateTra"/>
        /// so a custom panel class can reuse the control features such as virtualized display.
        /// </remarks>
        public RowCollection Rows
        {
            get { return _rows; }
            set
            {
                if (_rows != null) _rows.CollectionChanged -= _rowsCols_CollectionChanged;
                _rows = value;
                if (_rows != null) _rows.CollectionChanged += _rowsCols_CollectionChanged;
                // Swapping a collection drops every element without disposing it through the cell
                // factory. The next arrange recreates the cells for the new rows or columns.
                _cells.Clear();
                Children.Clear();
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="C1.Xaml.FlexGrid.ColumnCollection"/> associated with the panel.
        /// </summary>
        /// <remarks>
        /// The panel collects the columns associated with a <see cref="C1.Xaml.FlexGrid.BrateTra"/>
        /// so a custom panel class can reuse the control features such as virtualized display.
        /// </remarks>
        public ColumnCollection Columns
        {
            get { return _cols; }
            set
            {
                if (_cols != null) _cols.CollectionChanged -= _rowsCols_CollectionChanged;
                _cols = value;
                if (_cols != null) _cols.CollectionChanged += _rowsCols_CollectionChanged;
                _cells.Clear();
                Children.Clear();
            }
        }
        /// <summary>
        /// Gets the type of cells displayed by this panel.
        /// <para>
        /// The <see cref="BrateTra"/> control uses three types of panels to display cells: 
        /// one for the regular non-fixed cells, plus one 
        /// for each of the bottom and top fixed cell areas.
        /// </para>
        /// </summary>
        public CellType CellType
        {
            get { return _cellType; }
        }
        /// <summary>
        /// Gets a <see cref="C1.Xaml.FlexGrid.HitTestInfo"/> object with information 
        /// about the grid location represented by the given 
        /// <see cref="Windows.UI.Xaml.RoutedEventArgs"/>. 
        /// </summary>
        /// <param name="e">
        /// Routed event arguments usually containing the current mouse position.
        /// </param>
        public HitTestInfo HitTest(RoutedEventArgs e)
        {
            return new HitTestInfo(this, e);
        }
        #endregion

        #region public (client sizing, cell ranges and cell content)

        // auto-size the given column using the current panel
        public double AutoSizeColumn(int col, double extra, bool allCells)
        {
            var width = -1d;

            // get cell elements
            if (allCells)
            {
                // create bogus views so we can measure all cells
                _viewRange = new CellRange(0, 0, Rows.Count - 1, Columns.Count - 1);

                // Optional: Auto-sizing with cell merging
                if(Grid.AllowMerging != AllowMerging.None)      
                {
                    // Rows with height 0, which are hidden, are skipped. For a merged cell the
                    // measuring height is the sum of the spanned rows, and the measured width is
                    // split evenly across the spanned columns. For example, 300 over 3 columns
                    // gives 100 each.
                    for (int r = 0; r < Rows.Count; r++)
                    {
                        if (Rows[r].ActualHeight > 0)
                        {
                            var rng = _grid.GetMergedRange(this, new CellRange(r, col));
                            var rh = Rows[r].ActualHeight;
                            if(rng.RowSpan > 1)
                            {
                                rh = 0.0;
                                for(int rindex = rng.Row; rindex <= rng.Row2; rindex++)
                                {
                                    rh += Rows[rindex].ActualHeight;
                                }
                            }
                            var sz = MeasureCell(r, col, double.PositiveInfinity, rh);
                            // The result is not assigned to any variable; the expression has no
                            // effect on width.
                            width = Math.Max(width, sz.Width/rng.ColumnSpan + extra);
                        }
                    }
                }
                else
                {
                    // O(nrows): get column object and max text length
                    var c = _grid.Columns[col]; // column

                    var mostTextLength = 0; // length of column text with most text

                    // We will also store the row number of the column with most text,
                    // this is used later in performing auto-size
                    int rowWithMostText = -1;

                    // Create a text block that we can reuse to measure our text
                    // If we use a natively sized text block, we'll have to create and destroy
                    // a text block every time, hence a performance problem
                    TextBlock textBlock = new TextBlock();

                    // we have to add our text block to a container for measurements to work
                    _grid.Cells.Children.Add(textBlock);

                    for (int r = 0; r < Rows.Count; r++)
                    {
                        var height = Rows[r].ActualHeight; // row height
                        
                        if (height > 0)
                        {
                            // get text and measure it
                            var text = Rows[r].GetDataFormatted(c); // text in this row
                            // This is a cheap filter: a row is measured only when its text is at
                            // most 25 characters shorter than the longest text seen so far.
                            // Measured width is not strictly proportional to character count, so
                            // rows close to the longest are still measured.
                            if (text.Length + 25 >= mostTextLength)
                            {
                                mostTextLength = Math.Max(mostTextLength, text.Length);
                                textBlock.Text = text;
                                textBlock.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                                if (textBlock.DesiredSize.Width > width)
                                {
                                    width = textBlock.DesiredSize.Width;
                                    rowWithMostText = r;
                                }
                            }
                        }
                    }
                    
                    // remove our reusable text block container from grid
                    _grid.Cells.Children.Remove(textBlock);

                    // Perform the measurement operation on the row
                    // that has the most text for the given column. Add the extra spacing
                    // that is specified in the width computation.
                    if (rowWithMostText > -1)
                    {
                        // After the cheap pass, the full cell template is measured only for the
                        // widest row found, so padding and template chrome are counted once.
                        width = MeasureCell(rowWithMostText, col, double.PositiveInfinity, _grid.Rows[rowWithMostText].ActualHeight).Width + extra;
                    }

                }

                // update view range so it makes sense
                UpdateViewRange();
            }
            // get measure actual cells
            else
            {
                // Without allCells, only the cells currently realized are measured. The result
                // reflects just the rows that are in view.
                foreach (var rng in _cells.Keys)
                {
                    if (rng.Column == col)
                    {
                        var cell = _cells[rng];
                        Size sz;
                        
                        if (cell != null)
                        {
                            // measure cell
                            sz = GetDesiredSize(cell, new Size(Double.PositiveInfinity, cell.MaxHeight));

                            // update column size
                            width = Math.Max(width, sz.Width / rng.ColumnSpan + extra);
                        }
                    }
                }
            }

            // -1 comes back as -1 when no row or cell qualified; otherwise the width is rounded up
            // to a whole pixel.
            return Math.Ceiling(width);
        }
        // auto-size the given row using the current panel
        public double AutoSizeRow(int row, double extra, bool allCells)
        {
            var height = -1d;

            // get cell elements
            if (allCells)
            {
                for (int c = 0; c < Columns.Count; c++)
                {
                    var w = Columns[c].ActualWidth; // column width
                    if (w > 0)
                    {
                        // measure cell
                        var rng = _grid.GetMergedRange(this, new CellRange(row, c));
                        // A merged cell is measured against the combined width of its columns. The
                        // resulting height is split across the rows it spans.
                        if(rng.ColumnSpan > 1)
                        {
                            w = 0;
                            for(int cindex = rng.Column; cindex <= rng.Column2; cindex++)
                            {
                                w += Columns[cindex].ActualWidth;
                            }
                        }
                        var sz = MeasureCell(row, c, w, double.PositiveInfinity);

                        // update column size
                        height = Math.Max(height, sz.Height / rng.RowSpan + extra);
                    }
                }
            }
            // get measure actual cells
            else
            {
                foreach (var rng in _cells.Keys)
                {
                    if (rng.Row == row)
                    {
                        var cell = _cells[rng];
                        // MaxWidth is read before the null check, so a null cell entry would throw
                        // at this point.
                        var w = cell.MaxWidth;
                        Size sz;
                        if (cell != null)
                        {
                            // measure cell
                            sz = GetDesiredSize(cell, new Size(w, Double.PositiveInfinity));
                            
                            // update column size
                            height = Math.Max(height, sz.Height / rng.RowSpan + extra);
                        }
                    }
                }
            }

            return Math.Ceiling(height);
        }
        //
        // note: current panel must have been measured/arranged for these to make sense
        //
        /// <summary>
        /// Gets a rectangle representing the area occupied by a <see cref="C1.Xaml.FlexGrid.CellRange"/>
        /// in this panel.
        /// </summary>
        public Rect GetCellRect(CellRange rng)
        {
            return GetCellRect(rng, false, true);
        }
        /// <summary>
        /// Gets a rectangle representing the area occupied by a cell in this panel.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column index of the cell.</param>
        public Rect GetCellRect(int row, int col)
        {
            return GetCellRect(row, col, false, true);
        }
        /// <summary>
        /// Gets the cell content element for the cell in the given range.
        /// </summary>
        /// <param name="rng">Range to get content for.</param>
        public FrameworkElement GetCellElement(CellRange rng)
        {
            FrameworkElement fe = null;
            this._cells.TryGetValue(rng, out fe);
            return fe;
        }
        /// <summary>
        /// Gets the value stored in a cell as a String.
        /// </summary>
        /// <remarks>
        /// This method returns a string representation of the cell contents. 
        /// To get the actual contents use the 
        /// <see cref="C1.Xaml.FlexGrid.GridPanel.GetDataRaw"/> method. 
        /// To get the string representation of a cell, use the <see cref="Convert.ToString()"/> method.
        /// </remarks>
        /// <param name="row">The index of the required row.</param>
        /// <param name="col">The index of the required column.</param>
        /// <returns>The value stored in the specified cell.</returns>
        public object this[int row, Column col]
        {
            get { return Rows[row][col]; }
            set
            {
                Rows[row][col] = value;
                if (this.CellType != CellType.Cell)
                {
                    Invalidate(new CellRange(row, col.Index));
                }
            }
        }
        /// <summary>
        /// Gets the value stored in a cell as a String.
        /// </summary>
        /// <remarks>
        /// This method returns a string representation of the cell contents. 
        /// To get the actual contents use the 
        /// <see cref="C1.Xaml.FlexGrid.GridPanel.GetDataRaw"/> method. 
        /// To get the string representation of a cell, use the <see cref="Convert.ToString()"/> method.
        /// </remarks>
        /// <param name="row">The index of the required row.</param>
        /// <param name="col">The index of the required column.</param>
        /// <returns>The value stored in the specified cell.</returns>
        public object this[int row, int col]
        {
            get { return this[row, Columns[col]]; }
            set { this[row, Columns[col]] = value; }
        }
        /// <summary>
        /// Gets the value stored in a cell as a String.
        /// </summary>
        /// <remarks>
        /// This method returns a string representation of the cell contents. 
        /// To get the actual contents use the 
        /// <see cref="C1.Xaml.FlexGrid.GridPanel.GetDataRaw"/> method. 
        /// To get the string representation of a cell, use the <see cref="Convert.ToString()"/> method.
        /// </remarks>
        /// <param name="row">The index of the required row.</param>
        /// <param name="colName">The name of the required column.</param>
        /// <returns>The value stored in the specified cell.</returns>
        public object this[int row, string colName]
        {
            get { return this[row, Columns[colName]]; }
            set { this[row, Columns[colName]] = value; }
        }
        /// <summary>
        /// Gets the value of a cell.
        /// </summary>
        /// <param name="row">The index of the required row.</param>
        /// <param name="col">The index of the required column.</param>
        /// <returns>The formatted value stored in the specified cell.</returns>
        public object GetDataFormatted(int row, int col)
        {
            return Rows[row].GetDataFormatted(Columns[col]);
        }
        /// <summary>
        /// Gets the raw value of a cell.
        /// </summary>
        /// <param name="row">The index of the required row.</param>
        /// <param name="col">The index of the required column.</param>
        /// <returns>The value stored in the specified cell.</returns>
        public object GetDataRaw(int row, int col)
        {
            return Rows[row].GetDataRaw(Columns[col]);
        }
        /// <summary>
        /// Invalidates the overall grid. 
        /// This causes all visible cells to be created again.
        /// </summary>
        public void Invalidate()
        {
            Invalidate(CellRange.Empty);
        }
        /// <summary>
        /// Invalidates a cell range. 
        /// This causes the cells in the given range to be created again.
        /// </summary>
        public void Invalidate(CellRange rng)
        {
            // make sure the range is valid
            if(rng.Row > -1 || rng.Column > -1)
            {
                if(rng.Row < 0)
                {
                    rng.Row = 0;
                    rng.Row2 = Rows.Count-1;
                }
                if(rng.Column < 0)
                {
                    rng.Column = 0;
                    rng.Column2 = Columns.Count-1;
                }
            }

            // ignore invalid ranges
            if (rng.IsValid) 
            {

                // ignore if we're not alive (not showing)
                if (!this.ViewRange.Intersects(rng) && !this.Columns.IsFrozen(rng.LeftColumn) && !this.Rows.IsFrozen(rng.TopRow)) 
                {
                    return;
                }
            }

            // find cells that intersect the invalid range and remove them
            List<CellRange> toRemove = new List<CellRange>();
 
            foreach (var cellRng in _cells.Keys)
            {
                // Invalid cell keys are always removed, so ranges left over from an earlier layout
                // do not linger.
                if(!cellRng.IsValid || rng.IsValid == false || cellRng.Intersects(rng))
                {
                    toRemove.Add(cellRng);
                }
            }
            for(int i= 0; i < toRemove.Count; i++)
            {
                RemoveCell(toRemove[i]);
            }

            // arrange cells (if we removed any, they will be needed again)
            if (toRemove.Count == 0)
            {
                InvalidateArrange();
                UpdateViewRange();
            }
        }
        #endregion

        #region private implementation

        // is there not content in here at all?
        internal bool IsEmpty()
        {
            return _cells.Count == 0;
        }

        // measure a cell for autosize
        private Size MeasureCell(int row, int col, double colWidth, double rowHeight)
        {
            // A temporary cell is created, measured while it is a child of the panel, and then
            // disposed. It never enters _cells, so the view is left unchanged.
            var factory = _grid.GetCellFactory();
            var cell = factory.CreateCell(_grid, this.CellType, new CellRange(row, col));
            Children.Add(cell);
            cell.Measure(new Size(colWidth, rowHeight));
            var sz = cell.DesiredSize;
            Children.Remove(cell);
            factory.DisposeCell(_grid, this.CellType, cell);
            return sz;
        }
        // current range of cells visible in the panel
        internal CellRange ViewRange
        {
            get { return _viewRange; }
        }
        // update viewport range so it reflects the current scroll offset
        internal bool UpdateViewRange()
        {
            _grid.UpdateViewRange();
            return true;
        }
        internal bool UpdateViewRange(CellRange viewRange)
        {
            // update view range
            var oldRange = _viewRange;
            _viewRange = viewRange;
            // Only a real change in the view range cancels phased work and rearranges. Setting the
            // same range again does nothing and returns false.
            if (_viewRange != oldRange)
            {
                StopExecutingPhase();
                InvalidateArrange();
                return true;
            }
            return false;
        }
        // get the rectangle that corresponds to a cell range
        internal Rect GetCellRect(CellRange rng, bool clipToView, bool honorGroups)
        {
            var rect = GetCellRect(rng.TopRow, rng.LeftColumn, clipToView, honorGroups);
            if (!rng.IsSingleCell)
            {
                var rect2 = GetCellRect(rng.BottomRow, rng.RightColumn, clipToView, honorGroups);
                rect.Union(rect2);
            }
            return rect;
        }
        // get the rectangle that corresponds to a cell
        internal Rect GetCellRect(int row, int col, bool clipToView, bool honorGroups)
        {
            if (col < 0) col = 0;
            if (row < 0) row = 0;

            // without this, the we get crashes when 
            // the row/count changed and we are still showing cell ranges 
            // from the old grid
            if (row >= Rows.Count || col >= Columns.Count)
            {
                return Rect.Empty;
            }

            // get row/col as they appear on screen
            var scrollPos = this._scrollPos;
			// Frozen rows and columns ignore the scroll offset so that they stay fixed on screen.
			var cx = Columns.IsFrozen(col) ? 0.0 : scrollPos.X;
            var cy = Rows.IsFrozen(row) ? 0.0 : scrollPos.Y;
            var honorGroup = false; 

            // honor grouping (when indenting data items in an unbound grid)
            if (honorGroups && this.CellType == CellType.Cell 
                && Rows[row] is GroupRow)
            {
                if (honorGroup && _grid.GetChildItemsPropertyInfo() == null)
                {
                    cx = 0;
                }
            }

            // create rectangle
            var rect = new Rect(_cols.GetItemPosition(col) + cx, _rows.GetItemPosition(row) + cy, _cols.GetItemSize(col), _rows.GetItemSize(row));

            // clip to view if necessary
            if (clipToView)
            {
                // A scrolled cell that slides under the frozen area is trimmed so it starts at the
                // frozen edge. For example, with 40 frozen pixels and a cell at Y=10 with height
                // 50, the result is Y=40 with height 20. Height never drops below 0.
                if (!Rows.IsFrozen(row))
                {
                    var h = Rows.GetFrozenSize();
                    if (rect.Y < h)
                    {
                        var bottom = rect.Bottom;
                        rect.Y = h;
                        rect.Height = Math.Max(0, bottom - rect.Y);
                    }
                }
                if (!Columns.IsFrozen(col))
                {
                    var w = Columns.GetFrozenSize();
                    if (rect.X < w)
                    {
                        var right = rect.Right;
                        rect.X = w;
                        rect.Width = Math.Max(0, right - rect.X);
                    }
                }
            }

            return rect;
        }
        internal double Indent
        {
            get { return _cols.Indent; }
            set { _cols.Indent = value; }
        }

        // make sure the on-screen editor is visible
        internal void ActivateEditor(FrameworkElement editor, CellRange rng)
        {
            // The editor replaces the element for the whole merged range, which keeps the _cells
            // keys consistent with the merged ranges used in ArrangeOverride.
            rng = _grid.GetMergedRange(this, rng);
            this.RemoveCell(rng);
            this.AddCell(editor, rng);
            // UpdateLayout forces an arrange at once, so the editor is positioned before it is
            // shown.
            UpdateLayout();
        }

        // fields
        private Windows.UI.Xaml.Automation.Peers.AutomationPeer _peer;
        private BrateTra _grid;
        private RowCollection _rows;
        private ColumnCollection _cols;
        private CellRange _viewRange;
        private CellType _cellType;
        private Point _scrollPos;
        private CellRangeDictionary _cells;
        private List<CellContentChangingEventArgs> _liveCellsList = new List<CellContentChangingEventArgs>();
        private int _currentPhase;
        private DispatcherTimer _timer = new DispatcherTimer();
        private System.Threading.CancellationTokenSource _cancellationSource;

        private void _rowsCols_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InvalidateMeasure();
            // Any change other than adding a single row or column inside the viewport invalidates
            // everything. A single row added at or past the viewport edge invalidates only from
            // the insertion row onward.
            if (e.Action != NotifyCollectionChangedAction.Add ||
                (e.NewItems != null && e.NewItems.Count == 1 && e.NewItems[0] is Row && e.NewStartingIndex < ViewRange.Row2) ||
                (e.NewItems != null && e.NewItems.Count == 1 && e.NewItems[0] is Column && e.NewStartingIndex < ViewRange.Column2))
            {
                this.Invalidate();
            }
            else
            {
                this.Invalidate(new CellRange(e.NewStartingIndex, -1));
            }
            this.UpdateViewRange();
        }
        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(_cols.GetTotalSize(), _rows.GetTotalSize());
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            // stop executing phase execution
            StopExecutingPhase();

            // build dictionary of non-null cells to be displayed
            var cells = new CellRangeDictionary();
            var horizontalScrollable = false;
            var honorGroups = _grid != null && horizontalScrollable != false && _grid.GetChildItemsPropertyInfo() == null;
            foreach (var r in Rows.EnumerateVisibleElements(_viewRange.TopRow, _viewRange.BottomRow))
            {
                var left = honorGroups && Rows[r] is GroupRow ? 0 : ViewRange.LeftColumn;
                foreach (var c in Columns.EnumerateVisibleElements(left, ViewRange.RightColumn))
                {
                    var rng = _grid.GetMergedRange(this, new CellRange(r, c));
                    // The keys of the wanted set are merged ranges, so a merged block appears once
                    // however many of its cells are visible. The values stay null; only the keys
                    // are used.
                    cells[rng] = null;
                }
            }

            // make sure active editor is preserved
            if (this.CellType == CellType.Cell && _grid != null && _grid.ActiveEditor != null)
            {
                var border = _grid.ActiveEditor as Border;
                if (border != null && (border.Child is CheckBox) == false)
                {
                    var rng = new CellRange(border);
                    // The editor's range is kept in the wanted set even when it scrolls out of
                    // view, so that arranging does not dispose the active editor. Editors that
                    // wrap a CheckBox are not kept this way.
                    cells[rng] = null;
                }
            }

            // remove cells that are no longer needed
            var toRemove = new List<CellRange>();
            foreach (var cellWasDisplayed in _cells.Keys)
            {
                if (cells.ContainsKey(cellWasDisplayed) == false)
                {
                    toRemove.Add(cellWasDisplayed);
                }
            }
            for (int i = 0; i < toRemove.Count; i++)
            {
                RemoveCell(toRemove[i]);
            }

            // create new cells
            foreach (var rng in cells.Keys)
            {
                CreateCell(rng);
            }

            // arrange cells
            foreach (var keyValPair in _cells)
            {
                var rng = keyValPair.Key;
                var cell = keyValPair.Value;

                // hide cell if out of range
                if (rng.Row < 0 || rng.Row >= Rows.Count || rng.Column < 0 || rng.Column >= Columns.Count)
                {
                    cell.Visibility = Visibility.Collapsed;
                    continue;
                }

                // arrange cell
                var r = GetCellRect(rng);
                // The explicit Width and Height pin the cell to its slot. GetDesiredSize has to
                // clear them temporarily to measure the cell's natural size.
                cell.Width = r.Width;
                cell.Height = r.Height;
                if (this.CellType == CellType.Cell && Grid.isPrinting && Grid.printRect != Rect.Empty)
                {
                    //subtracting top-left corner of original
                    r.X -= Grid.printRect.X;
                    r.Y -= Grid.printRect.Y;
                }
                cell.Measure(new Size(r.Width, r.Height));
                cell.Arrange(r);
            }

            // return the size we offer
            AfterArrange();
            return new Size(_cols.GetTotalSize(), _rows.GetTotalSize());
        }

        //
        private void AfterArrange()
        {
            // get the phase 0 callback
            var phase0callback = Grid.GetPhaseZeroCallback();
            if (phase0callback != null)
            {
                // get old list of CellContentChangingEventArgs
                var oldList = _liveCellsList;

                // cancel pending operation, reset current phase and timer ticking
                _currentPhase = 0;
                if (_cancellationSource != null)
                {
                    _cancellationSource.Cancel();
                }

                // create a new list of CellContentChangingEventArgs
                _liveCellsList = new List<CellContentChangingEventArgs>(_cells.Count);
                foreach (var pair in _cells)
                {
                    // An entry that survived the re-arrange is reused, so a cell already processed
                    // in an earlier phase keeps its progress instead of going back to phase 0.
                    var args = oldList.FirstOrDefault(i => i.Range == pair.Key)
                        ?? new CellContentChangingEventArgs(0, Grid, pair.Key, pair.Value, _liveCellsList, phase0callback);
                    _liveCellsList.Add(args);
                }
                // Execute phase 0
                ExecutePhase(0, CancellationToken.None);

                // perform the next phases
                BeginNextPhaseIfNecessary();
            }
        }

        // execute the phase (async method)
        private async Task ExecutePhase(int phase, CancellationToken cancellationToken)
        {
            // take a snapshot to avoid InvalidOperationException
            // when Collection has changed during iteration.
            var snapshotList = _liveCellsList.Where(i => i.Phase == phase).ToArray();

            // Phase 0 must finish before the cells are shown, so it never yields. Later phases
            // yield once per row, so scrolling input can run between rows.
            if (phase == 0)
            {
                // execute synchronously
                foreach (var args in snapshotList)
                {
                    if (args.NeedsExecuting()) args.Execute(phase);
                }
            }
            else
            {
                // execute by rows asynchronously
                foreach (var group in snapshotList.GroupBy(c => c.Range.Row)
                    .OrderBy(g => g.Key))
                {
                    await Task.Delay(1); // be nice, give up the UI thread for a moment
                    foreach (var args in group)
                    {
                        // Cancellation is checked both before and after each Execute, because
                        // arranging or removing a cell can cancel the token while a row is being
                        // processed.
                        if (cancellationToken.IsCancellationRequested) return;
                        if (args.NeedsExecuting()) args.Execute(phase);
                        if (cancellationToken.IsCancellationRequested) return;
                    }
                }
            }
        }

        // continue execution on app idle
        private void BeginNextPhaseIfNecessary()
        {
            // Phase numbering is only ever advanced here; any cell still needing work moves the
            // panel to the next phase. Restarting the timer postpones the next phase until a full
            // interval with no new request has passed.
            int actualCount = _liveCellsList.Where(c => c.NeedsExecuting()).Count();
            if (actualCount > 0)
            {
                _currentPhase++;
                _timer.Stop();
                _timer.Start();
            }
        }

        // StopExecutingPhase
        private void StopExecutingPhase()
        {
            _timer.Stop();
            if (_cancellationSource != null)
            {
                _cancellationSource.Cancel();
            }
        }

        // advance to next phase on app idle
        private async void OnCellContentChangingTimerTick(object sender, object e)
        {
            // The timer fires once per phase; stopping it first keeps a second tick from starting
            // the same phase while this one is still awaited.
            StopExecutingPhase();
            if (_currentPhase > 0)
            {
                _cancellationSource = new CancellationTokenSource();
                CancellationToken cancellationToken = _cancellationSource.Token;
                await ExecutePhase(_currentPhase, cancellationToken);
                // The source is cleared after the await, so StopExecutingPhase called later does
                // not cancel a token that has already completed.
                _cancellationSource = null;
                // A cancelled run does not schedule the next phase; the arrange that cancelled it
                // restarts from phase 0 through AfterArrange.
                if (cancellationToken.IsCancellationRequested == false)
                {
                    BeginNextPhaseIfNecessary();
                }
            }
        }

        // get cell size needed to present its content
        static private Size GetDesiredSize(FrameworkElement cell, Size maxSize)
        {
            // workaround: DesiredSize doesn't seem to take Width/Height into account.
            // thus we set both to NaN, then Measure, get DesiredSize, and restore Width/Height
            var originalWidth = cell.Width;
            // The explicit size is saved and restored, because measuring with NaN is needed for
            // the content size but the arranged size must survive.
            var originalHeight = cell.Height;
            cell.Width = double.NaN;
            cell.Height = double.NaN;
            cell.Measure(maxSize);
            var size = cell.DesiredSize;
            cell.Width = originalWidth;
            cell.Height = originalHeight;
            return size;
        }

        // grid cells management
        private void CreateCell(CellRange rng)
        {
            // A range that already has an element is kept as it is, so an arrange recreates only
            // the cells that are newly visible.
            if (!_cells.ContainsKey(rng))
            {
                // create and add the cell element
                var e = _grid.CreateCell(this, rng);

                // add cell element to panel
                AddCell(e, rng);
            }
        }
        private void AddCell(FrameworkElement cell, CellRange rng)
        {
            // set row/col/rowspan/colspan 
            cell.SetValue(global::Windows.UI.Xaml.Controls.Grid.RowProperty, rng.TopRow);
            cell.SetValue(global::Windows.UI.Xaml.Controls.Grid.ColumnProperty, rng.LeftColumn);
            // Spans are stored as absolute values, since a range can be given with its ends in
            // either order.
            cell.SetValue(global::Windows.UI.Xaml.Controls.Grid.RowSpanProperty, Math.Abs(rng.RowSpan));
            cell.SetValue(global::Windows.UI.Xaml.Controls.Grid.ColumnSpanProperty, Math.Abs(rng.ColumnSpan));

            // add cell element to panel
            this.Children.Add(cell);

            // keep track of cell element
            this._cells[rng] = cell;
        }
        private void RemoveCell(CellRange rng)
        {
            // get cell
            FrameworkElement cell;
            if (this._cells.TryGetValue(rng, out cell))
            {
                // remove and dispose
                _cells.Remove(rng);
                Children.Remove(cell);
                _grid.DisposeCell(this, cell);
            }
            // stop notifying as soon as we're dead
            var observerArgs = _liveCellsList.FirstOrDefault(c => c.Range == rng);
            if (observerArgs != null)
            {
                _liveCellsList.Remove(observerArgs);
            }
        }
        #endregion
    }
}
