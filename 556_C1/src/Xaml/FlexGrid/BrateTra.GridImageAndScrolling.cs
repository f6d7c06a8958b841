using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Windows.Foundation;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a powerful grid control that provides Excel-style interaction features such as column sizing and reordering, grouping and sorting.
    /// </summary>
    public partial class BrateTra : Control
    {
        #region Shared members

        /// <summary>
        /// Gets a <see cref="FrameworkElement"/> containing an image of the current grid.
        /// </summary>
        /// <param name="rng">The range of cells to include in the image.</param>
        /// <param name="size">The size to adjust the grid to.</param>
        /// <param name="scaleMode">The scaling mode that defines how the grid will be resized to fit the given size.</param>
        /// <returns>A <see cref="FrameworkElement"/> containing an image of the grid.</returns>
        public FrameworkElement GetGridImage(CellRange rng, Size size, ScaleMode scaleMode = ScaleMode.ActualSize)
        {
            // The copy is made with the same runtime type, so properties declared by a subclass
            // are copied too. The type must have a public parameterless constructor.
            var ret = (BrateTra)Activator.CreateInstance(this.GetType());

            try
            {
                // add the new grid to the visual tree (some properties won't be applied otherwise)
                _canvas.Children.Add(ret);

                // ensure template is instantiated
                ret.ApplyTemplate();

                // copy properties from this instance to new instance
                foreach (var prop in ret.GetType().GetRuntimeProperties())
                {
                    // Name is given a unique value below, Resources are merged below, and the data
                    // comes from the shared _view, so these are left out of the bulk copy.
                    if (prop.CanWrite && prop.GetIndexParameters().Length == 0 &&
                        prop.Name != "Name" &&
                        prop.Name != "Resources" &&
                        prop.Name != "ItemsSource" &&
                        prop.Name != "Selection")
                        try
                        {
                            // Each property is copied on its own. A setter that throws only skips
                            // that property instead of aborting the whole image.
                            prop.SetValue(ret, prop.GetValue(this, null), null);
                        }
                        catch { }
                }

                // copy resources
                if (this.Resources != null && this.Resources.Count > 0)
                {
                    // The source dictionary is merged rather than copied, so the clone resolves
                    // the same keyed resources.
                    ret.Resources.MergedDictionaries.Add(this.Resources);
                }

                // avoid cleaning of CV collectionas
                ret._view = this._view;

                // avoid mistakes in resources
                ret.Name = string.Format("{0}_{1:x}", this.Name, ret.GetHashCode());

                // add clones for all rows
                var topRows = CloneRows(this.ColumnHeaders);
                // One collection is shared by the header panel and the matching cell panel, so
                // their rows stay aligned one to one.
                ret.TopLeftCells.Rows = topRows;
                ret.ColumnHeaders.Rows = topRows;
                var rowRows = CloneRows(this.Cells);
                ret.RowHeaders.Rows = rowRows;
                ret.Cells.Rows = rowRows;

                // add clones for all columns
                var topLeftCols = CloneColumns(this.RowHeaders);
                // Columns are shared the same way as rows, so row headers line up with the
                // top-left cells and column headers line up with the cells.
                ret.TopLeftCells.Columns = topLeftCols;
                ret.RowHeaders.Columns = topLeftCols;
                var colCols = CloneColumns(this.Cells);
                ret.ColumnHeaders.Columns = colCols;
                ret.Cells.Columns = colCols;

                // set the range info (columns before freezing the headers)
                ret.Columns.MinSize = MinColumnWidth;
                ret.Columns.MaxSize = MaxColumnWidth;
                ret.Rows.MinSize = MinRowHeight;
                ret.Rows.MaxSize = MaxRowHeight;

                // avoid scrolling in the original grid
                ret.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                ret.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

                // disable effects
                ret.CursorBackground = null;
                ret.SelectionBackground = null;
                ret.ColumnHeaderSelectedBackground = null;
                ret.RowHeaderSelectedBackground = null;
                ret.ShowMarquee = false;

                // remove frozen cells if selection should be printed
                if (scaleMode == ScaleMode.Selection)
                {
                    ret.FrozenColumns = 0;
                    ret.FrozenRows = 0;
                }

                // determine size of the grid required to display the entire range
                double width = ret.Columns.GetFrozenSize();
                // when the RowHeaders are hidden take the row headers width out of the size
                if ((ret.HeadersVisibility & HeadersVisibility.Row) != HeadersVisibility.None)
                {
                    width += ret.RowHeaders.Columns.GetTotalSize();
                }
                // A negative left column, such as -1 from an empty range, is clamped to 0. Widths
                // come from this grid's columns, which are the same objects the clone now holds.
                for (int c = Math.Max(0, rng.LeftColumn); c <= rng.RightColumn; c++)
                {
                    width += Columns[c].ActualWidth;
                }
                double height = ret.Rows.GetFrozenSize();
                // when the ColumnHeaders are hidden take the column headers height out of the size
                if ((ret.HeadersVisibility & HeadersVisibility.Column) != HeadersVisibility.None)
                {
                    height += ret.ColumnHeaders.Rows.GetTotalSize();
                }
                for (int r = Math.Max(0, rng.TopRow); r <= rng.BottomRow; r++)
                {
                    height += Rows[r].ActualHeight;
                }
                ret.Width = width;
                ret.Height = height;

                // resize if required to fit on page
                if (!size.IsEmpty && width < size.Width)
                {
                    ret.Width = size.Width;
                }

                // get bounds of range on the grid
                var printRect = ret.Cells.GetCellRect(rng);

                // update star column sizes
                if (!size.IsEmpty && width < size.Width)
                {
                    ret.Columns.UpdateStarSizes(ret.Width);
                }

                // UpdateViewport reads these fields to force the clone's view range to cover the
                // whole printed range instead of only what fits in its viewport.
                ret.isPrinting = true;
                ret.printCellRange = rng;
                ret.printRect = printRect;
                // update layout to ensure star column widths
                ret.UpdateLayout();

                // adjust layout to be sure cells are really in their places
                ret.Arrange(new Rect(0, 0, ret.Width, ret.Height));
            }
            finally
            {
                // and remove the clone from the visual tree
                _canvas.Children.Remove(ret);
            }

            // The clone is returned after it has been removed from this grid's canvas, so the
            // caller can host it elsewhere.
            return ret;
        }

        /// <summary>
        /// Creates a new RowCollection object by copying the rows from another collection.
        /// </summary>
        /// <param name="panel">The source collection to copy rows from.</param>
        /// <returns>The newly created RowCollection.</returns>
        private RowCollection CloneRows(GridPanel panel)
        {
            // The cast truncates a fractional default size, for example 24.6 becomes 24.
            var ret = new RowCollection(panel, (int)panel.Rows.DefaultSize);
            using (ret.DeferNotifications())
            {
                foreach (var r in panel.Rows)
                {
                    ret.Add(r);
                    // After it is added to the clone, each row is pointed back at the source
                    // collection, so rows shared with the original grid still report the original
                    // grid's list.
                    r.List = panel.Rows;
                }
            }
            ret.MinSize = panel.Rows.MinSize;
            return ret;
        }

        /// <summary>
        /// Creates a new ColumnCollection object by copying the columns from another collection.
        /// </summary>
        /// <param name="panel">The source collection to copy columns from.</param>
        /// <returns>The newly created ColumnCollection.</returns>
        private ColumnCollection CloneColumns(GridPanel panel)
        {
            var ret = new ColumnCollection(panel, (int)panel.Columns.DefaultSize);
            ret.Indent = panel.Columns.Indent;
            using (ret.DeferNotifications())
            {
                foreach (var c in panel.Columns)
                {
                    ret.Add(c);
                    c.List = panel.Columns;
                }
            }
            return ret;
        }

        protected double GetZoom(CellRange rng, ScaleMode scaleMode, Size pageSize)
        {
            // calculate size of the grid
            double width = (HeadersVisibility & HeadersVisibility.Row) != HeadersVisibility.None
                ? RowHeaders.Columns.GetTotalSize() : 0;
            for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
            {
                width += Columns[c].ActualWidth;
            }

            double height = (HeadersVisibility & HeadersVisibility.Column) != HeadersVisibility.None
                ? ColumnHeaders.Rows.GetTotalSize() : 0;
            for (int r = rng.TopRow; r <= rng.BottomRow; r++)
            {
                height += Rows[r].ActualHeight;
            }

            // calculate zoom
            double zoom = 1;
            if (scaleMode == ScaleMode.SinglePage)
            {
                // The zoom is never below 1, so content smaller than the page is not enlarged.
                // Example: content 1200×500 on a 800×1000 page gives max(1.5, 0.5) = 1.5.
                double zoomX = Math.Max(width / pageSize.Width, height / pageSize.Height);
                if (zoomX > 1)
                {
                    zoom = zoomX;
                }
            }
            else if (scaleMode == ScaleMode.PageWidth)
            {
                double zoomX = width / pageSize.Width;
                if (zoomX > 1)
                {
                    zoom = zoomX;
                }
            }
            return zoom;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected void GetPageBreaks(CellRange printRange, ScaleMode scaleMode, Size pageSize, List<int> rowBreaks, List<int> colBreaks)
        {
            // reset the zoom
            var zoom = GetZoom(printRange, scaleMode, pageSize);
            // The page size is scaled up by the zoom, so the break search treats the page as
            // larger instead of shrinking the content. Example: a page 1000 high at zoom 1.5 holds
            // 1500.
            double pageWidth = pageSize.Width * zoom;
            double pageHeight = pageSize.Height * zoom;

            // find line breaks
            var splitVert = scaleMode == ScaleMode.RangePerPage || scaleMode == ScaleMode.PageWidth || scaleMode == ScaleMode.Selection;
            var splitHorz = scaleMode == ScaleMode.RangePerPage || scaleMode == ScaleMode.Selection;

            // find starting sizes of whole range (this assumes the whole range fits on the page vertically!!)
            double pos = scaleMode == ScaleMode.Selection
                ? 0
                : this.Columns.GetFrozenSize();
            if ((HeadersVisibility & HeadersVisibility.Row) != HeadersVisibility.None)
            {
                pos += RowHeaders.Columns.GetTotalSize();
            }
            double posHdr = scaleMode == ScaleMode.Selection
                ? 0
                : this.Rows.GetFrozenSize();
            if ((HeadersVisibility & HeadersVisibility.Column) != HeadersVisibility.None)
            {
                posHdr += ColumnHeaders.Rows.GetTotalSize();
            }

            // calculate the page row breaks
            rowBreaks.Clear();
            var posPage = posHdr;
            // When splitVert is false the loop does not run, and only the final break below is
            // added.
            for (var r = printRange.TopRow; r <= printRange.BottomRow && splitVert; r++)
            {
                // ignore frozen rows
                if (r >= this.Rows.Frozen || scaleMode == ScaleMode.Selection)
                {
                    posPage += Rows[r].ActualHeight;
                    // The page breaks after the previous row. The new page starts with the header
                    // height plus this row. Example: pageHeight 100, header 20, rows 30 high:
                    // 20+30+30 = 80 fits, the next row makes 110, so the break goes after r-1 and
                    // the new page starts at 50.
                    if (posPage > pageHeight)
                    {
                        rowBreaks.Add(r - 1);
                        posPage = posHdr + Rows[r].ActualHeight;
                    }
                }
            }

            // always add a page with the end of the range
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != this.Rows.Count - 1)
            {
                // The last break is the end of the range, so the number of pages equals the number
                // of breaks.
                rowBreaks.Add(printRange.BottomRow);
            }

            // calculate the page column breaks
            colBreaks.Clear();
            posPage = pos;
            for (var c = printRange.LeftColumn; c <= printRange.RightColumn && splitHorz; c++)
            {
                // ignore frozen columns
                if (c >= this.Columns.Frozen || scaleMode == ScaleMode.Selection)
                {
                    // This works the same way as the row breaks, measured against the page width
                    // and starting from the row header width.
                    posPage += Columns[c].ActualWidth;
                    if (posPage > pageWidth)
                    {
                        colBreaks.Add(c - 1);
                        posPage = pos + Columns[c].ActualWidth;
                    }
                }
            }

            // always add a page with the end of the range
            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != this.Columns.Count - 1)
            {
                colBreaks.Add(printRange.Column2);
            }
        }
        #endregion

        #region Public API

        public void ChangeView(double? horizontalOffset, double? verticalOffset, float? zoomFactor, bool disableAnimation)
        {
            if (_scrollViewer != null)
            {
                // The requested zoom is clamped to at least 1, to match the MinZoomFactor that
                // InitializeScrollViewer sets.
                _scrollViewer.ChangeView(horizontalOffset, verticalOffset, zoomFactor == null ? (float?)null : Math.Max(1f, zoomFactor.Value), disableAnimation);
            }
        }

        internal ScrollViewer ScrollViewer
        {
            get { return _scrollViewer; }
        }

        /// <summary>
        /// Gets or sets the current scroll position of the grid.
        /// </summary>
        public Point ScrollPosition
        {
            get
            {
                if (_scrollViewer != null)
                {
                    return new Point(_scrollViewer.HorizontalOffset, _scrollViewer.VerticalOffset);
                }
                return default(Point);
            }
            set
            {
                if (_scrollViewer != null)
                {
                    _scrollViewer.ChangeView(value.X, value.Y, null, false);
                }
            }
        }

        /// <summary>
        /// Scrolls the grid so the given cell is visible.
        /// </summary>
        /// <param name="row">Index of the row to bring into view, or -1 to keep the vertical position.</param>
        /// <param name="col">Index of the column to bring into view, or -1 to keep the horizontal position.</param>
        public void ScrollIntoView(int row, int col)
        {
            if (_scrollViewer != null)
            {
                var zoomFactor = _scrollViewer.ZoomFactor;
                // Offsets are divided by the zoom to work in unzoomed content coordinates, like
                // the cell rectangles. They are multiplied back by the zoom when passed to
                // ChangeView.
                var currentPosition = new Point(_scrollViewer.HorizontalOffset / zoomFactor, _scrollViewer.VerticalOffset / zoomFactor);
                int targetRow = row > -1 ? row : ViewRange.Row;
                int targetColumn = col > -1 ? col : ViewRange.Column;
                var cellRect = _gCells.GetCellRect(targetRow, targetColumn, false, false);

                // The header panels overlay the viewport, so their size is subtracted to get the
                // area the cells actually use.
                double viewportWidth = _scrollViewer.ViewportWidth / zoomFactor - (_scrollViewer.LeftHeader as FrameworkElement).ActualWidth;
                double viewportHeight = _scrollViewer.ViewportHeight / zoomFactor - (_scrollViewer.TopHeader as FrameworkElement).ActualHeight;

                var newPosition = currentPosition;
                if (row == -1)
                {
                    newPosition.Y = _scrollViewer.VerticalOffset / zoomFactor;
                }
                else if (cellRect.Top < currentPosition.Y)
                {
                    // Scrolling up aligns the cell's top with the viewport top. Scrolling down
                    // aligns its bottom with the viewport bottom. A cell already inside the
                    // viewport leaves the position unchanged.
                    newPosition.Y = cellRect.Y;
                }
                else if (cellRect.Bottom > currentPosition.Y + viewportHeight)
                {
                    newPosition.Y = cellRect.Bottom - viewportHeight;
                }

                if (col == -1)
                {
                    newPosition.X = _scrollViewer.HorizontalOffset / zoomFactor;
                }
                else if (cellRect.Left < currentPosition.X)
                {
                    newPosition.X = cellRect.X;
                }
                else if (cellRect.Right > currentPosition.X + viewportWidth)
                {
                    newPosition.X = cellRect.Right - viewportWidth;
                }

                // ChangeView is skipped when nothing moves, and the move is not animated.
                if (currentPosition != newPosition)
                {
                    _scrollViewer.ChangeView(newPosition.X * zoomFactor, newPosition.Y * zoomFactor, null, true);
                }
            }
        }
        #endregion

        #region Implementation
        private void InitializeScrollViewer()
        {
            if (_scrollViewer != null)
            {
                // setup scrollviewer properties
                _scrollViewer.MinZoomFactor = 1;
                _scrollViewer.Loaded += OnScrollViewerLoaded;
                _scrollViewer.SizeChanged += OnScrollViewerSizeChanged;
                _scrollViewer.ViewChanging += OnScrollViewerViewChanging;
                _scrollViewer.ViewChanged += OnScrollViewerViewChanged;
                _scrollViewer.SetBinding(ScrollViewer.VerticalScrollBarVisibilityProperty, new Binding() { Source = this, Path = new PropertyPath("VerticalScrollBarVisibility") });
                _scrollViewer.SetBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty, new Binding() { Source = this, Path = new PropertyPath("HorizontalScrollBarVisibility") });
                _scrollViewer.SetBinding(ScrollViewer.ZoomModeProperty, new Binding() { Source = this, Path = new PropertyPath("ZoomMode") });

                // attach components to ScrollViewer to provide 2D scrolling
                _scrollViewer.TopHeader = _gColHdr;
                _scrollViewer.TopLeftHeader = _gTopLeft;
                _scrollViewer.LeftHeader = _gRowHdr;

                // container for _gCells and _canvas used to force viewchanging/viewchanged event
                var containerPanel = new Grid();
                // remove layout rounding to avoid gaps in GroupRow's cells - D126684
                _gCells.UseLayoutRounding = _gColHdr.UseLayoutRounding = _gRowHdr.UseLayoutRounding = _gTopLeft.UseLayoutRounding = false;
                // The canvas is added after the cells, so adorners drawn on it appear above the
                // cells.
                containerPanel.Children.Add(_gCells);
                containerPanel.Children.Add(_canvas);
                containerPanel.HorizontalAlignment = HorizontalAlignment.Left;
                containerPanel.VerticalAlignment = VerticalAlignment.Top;
                _scrollViewer.Content = containerPanel;
                
                // update visibility of headers (frozen panels are only visible when ScrollViewer panels are visible/collapsed)
                UpdateHeadersVisibility();
            }
        }
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateStarSizes();
            UpdateViewRange();
        }
        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            // we use GridPanel in ScrollViewer to improve performance (GC-18126) but this messes up GridColumn width
            var child = VTreeHelper.GetChildOfType(_scrollViewer, typeof(ScrollContentPresenter)) as ScrollContentPresenter;
            if (child != null)
            {
                // The content presenter's spans are cleared so it stays in its own cell of the
                // ScrollViewer template.
                child.ClearValue(Grid.ColumnSpanProperty);
                child.ClearValue(Grid.RowSpanProperty);
            }
            UpdateStarSizes();
            UpdateViewRange();
        }
        private void OnScrollViewerViewChanging(object sender, ScrollViewerViewChangingEventArgs e)
        {
            OnScrollPositionChanging(EventArgs.Empty);
            // NextView drives what is rendered now. FinalView is passed on so that loading more
            // items can start as soon as a scroll is known to end at the bottom.
            var viewport = Get2DViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor);
            Rect finalViewport = Get2DViewport(e.FinalView.HorizontalOffset, e.FinalView.VerticalOffset, e.FinalView.ZoomFactor);

            // update view range
            UpdateViewport(viewport, finalViewport);
        }
        private void OnScrollViewerViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            OnScrollPositionChanged(EventArgs.Empty);
        }
        private Rect Get2DViewport(double horizontalOffset, double verticalOffset, float zoomFactor)
        {
            // With frozen cells the header size comes from the collection totals rather than from
            // the rendered ActualWidth/ActualHeight.
            double leftHeaderWidth = !HasFrozen
                ? (_scrollViewer.LeftHeader as FrameworkElement).ActualWidth
                : _gRowHdr.Columns.GetTotalSize();
            double topHeaderHeight = !HasFrozen
                ? (_scrollViewer.TopHeader as FrameworkElement).ActualHeight
                : _gColHdr.Rows.GetTotalSize();

            // The size is clamped to 0 when the viewport is smaller than the headers.
            double viewportWidth = Math.Max(0d, _scrollViewer.ViewportWidth / zoomFactor - leftHeaderWidth);
            double viewportHeight = Math.Max(0d, _scrollViewer.ViewportHeight / zoomFactor - topHeaderHeight);

            double y = verticalOffset / zoomFactor;

            return new Rect(horizontalOffset / zoomFactor, y, viewportWidth, viewportHeight);
        }
        internal void UpdateViewRange()
        {
            if (_scrollViewer != null)
            {
                Rect viewport = Get2DViewport(_scrollViewer.HorizontalOffset, _scrollViewer.VerticalOffset, _scrollViewer.ZoomFactor);
                UpdateViewport(viewport, viewport);
            }
        }
        private void UpdateViewport(Rect viewport, Rect finalViewport)
        {
            if (HasFrozen)
            {
                // The frozen area is cut off the viewport before finding the scrollable rows and
                // columns. Example: with 2 frozen columns of 50 each, a viewport starting at 300
                // and 600 wide is searched as starting at 400 and 500 wide.
                double frozenWidth = Columns.Count > FrozenColumns
                    ? Columns[FrozenColumns].Position
                    : 0;

                double frozenHeight = Rows.Count > FrozenRows
                    ? Rows[FrozenRows].Top
                    : 0;

                CalculateBoundaries(new Rect(viewport.Left + frozenWidth, viewport.Top + frozenHeight, Math.Max(0d, viewport.Width - frozenWidth), Math.Max(0d, viewport.Height - frozenHeight)),
                                    Rows.Count,
                                    Columns.Count,
                                    out _firstRow,
                                    out _lastRow,
                                    out _firstColumn,
                                    out _lastColumn);
            }
            else
            {
                CalculateBoundaries(viewport,
                                    Rows.Count,
                                    Columns.Count,
                                    out _firstRow,
                                    out _lastRow,
                                    out _firstColumn,
                                    out _lastColumn);
            }

            // update view range for printing - D172500
            if (!HasFrozen && isPrinting && printCellRange != CellRange.Empty)
            {
                _firstRow = printCellRange.Row;
                _lastRow = printCellRange.Row2;
                _firstColumn = printCellRange.Column;
                _lastColumn = printCellRange.Column2;
            }

            // The top-left panel always covers all of its rows and columns plus the frozen count.
            _gTopLeft.UpdateViewRange(new CellRange(0, 0, _gTopLeft.Rows.Count + Math.Max(0, FrozenRows), _gTopLeft.Columns.Count + Math.Max(0, FrozenColumns)));
            _gColHdr.UpdateViewRange(new CellRange(0, _firstColumn, _gColHdr.Rows.Count + Math.Max(0, FrozenRows), _lastColumn));
            _gRowHdr.UpdateViewRange(new CellRange(_firstRow, 0, _lastRow, _gRowHdr.Columns.Count + Math.Max(0, FrozenColumns)));
            InitializeExtraRowsColumns(); // needed when headers are hidden
            _gCells.UpdateViewRange(new CellRange(_firstRow, _firstColumn, _lastRow, _lastColumn));

            // load more items
            if (_view != null)
            {
                double viewportContentHeight = Math.Max(0d, _scrollViewer.ExtentHeight / _scrollViewer.ZoomFactor - (_scrollViewer.TopHeader as FrameworkElement).ActualHeight);
                // Nothing is loaded before layout has given the viewport a height.
                // _isLoadingMoreItems keeps a second request from starting while one is pending.
                if (finalViewport.Bottom >= viewportContentHeight && _scrollViewer.ViewportHeight > 0d && _view.HasMoreItems && !_isLoadingMoreItems)
                {
                    _isLoadingMoreItems = true;
                    // The request asks for about one screen of rows, at least 1. Example: visible
                    // rows 5 to 25 request 20.
                    var lastVisibleRow = (uint)Math.Max(1, _lastRow - _firstRow);
                    _view
                        .LoadMoreItemsAsync(lastVisibleRow)
                        .AsTask()
                        .ContinueWith(t =>
                            {
                                // The flag is reset on the UI context when the task ends, whether
                                // or not it succeeded.
                                _isLoadingMoreItems = false;
                            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }
        private void CalculateBoundaries(Rect viewport, int rowsCount, int columnsCount, out int firstRow, out int lastRow, out int firstColumn, out int lastColumn)
        {
            firstColumn = Math.Max(0, Math.Min(columnsCount - 1, Columns.GetItemAt(viewport.Left)));
            // The last index can be -1 when there are no columns. With firstColumn at 0 this gives
            // an empty range.
            lastColumn = Math.Max(-1, Math.Min(columnsCount - 1, Columns.GetItemAt(viewport.Left + viewport.Width)));
            firstRow = Math.Max(0, Math.Min(rowsCount - 1, Rows.GetItemAt(viewport.Top)));
            // Rows are clamped the same way: the first row is at least 0 and the last row can be
            // -1.
            lastRow = Math.Max(-1, Math.Min(rowsCount - 1, Rows.GetItemAt(viewport.Top + viewport.Height)));
        }
        #endregion

        #region Ad'hoc Adorner

        private void InitializeAdorners()
        {
            if (_topAdorner != null && _bottomAdorner != null)
            {
                // The adorners are taken out of their template parent so they can be placed
                // elsewhere. The Z-index of 2 keeps them above other content on the canvas.
                _topAdorner.RemoveFromParent();
                _bottomAdorner.RemoveFromParent();
                _mouseHandler.AttachAdornerEvents(_topAdorner);
                _mouseHandler.AttachAdornerEvents(_bottomAdorner);
                Canvas.SetZIndex(_topAdorner, 2);
                Canvas.SetZIndex(_bottomAdorner, 2);
            }
        }

        /// <summary>
        /// Gets/sets adorner color.
        /// </summary> 
        public Brush SelectionAdornerFill
        {
            get { return (Brush)GetValue(SelectionAdornerFillProperty); }
            set { SetValue(SelectionAdornerFillProperty, value); }
        }
        internal Canvas AdornerLayer
        {
            get { return _canvas; }
        }
        internal bool ApplyAdorner { get; set; }
        internal Ellipse TopAdorner
        {
            get { return _topAdorner; }
        }
        internal Ellipse BottomAdorner
        {
            get { return _bottomAdorner; }
        }
        /// <summary>
        /// Collapse Resize Areas for all column accept the last one
        /// </summary>
        /// <param name="oldSelectedColumn">Old selected column.</param>
        /// <param name="selectedColumn">Current selected column.</param>
        /// <param name="isTouchMode">True, if Touch Mode.</param>
        internal void UpdateResizeArea(int oldSelectedColumn, int selectedColumn, bool isTouchMode)
        {
            foreach (var child in ColumnHeaders.Children)
            {
                var resizePanel = this.GetResizePanel(child);
                if (resizePanel != null)
                {
                    var cell = new CellRange(child as Border);
                    // Expand resize panel for last cell in Touch Mode.
                    if (cell.Column == selectedColumn &&
                        cell.Row == ColumnHeaders.Rows.Count - 1 &&
                        isTouchMode)
                        resizePanel.Visibility = Visibility.Visible;
                    // Collapse Resize Panel for all columns (except last) in touch mode. Collapse Resize Panel for column with an adorner in mouse mode. 
                    else if (cell.Column == oldSelectedColumn || !isTouchMode)
                        resizePanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        private FrameworkElement GetResizePanel(UIElement cell)
        {
            Border cellBorder = cell as Border;
            if (cellBorder != null && cellBorder.Child != null)
                return GetResizePanel(cellBorder.Child as Grid);
            return null;
        }

        private FrameworkElement GetResizePanel(Grid container)
        {
            if (container != null)
                foreach (UIElement child in container.Children)
                {
                    FrameworkElement childElement = child as FrameworkElement;
                    // A resize panel is recognised by being in the container's last grid column
                    // and by having a PanelType.ResizePanel tag.
                    if (childElement != null &&
                        Grid.GetColumn(childElement) == container.ColumnDefinitions.Count - 1 &&
                        childElement.Tag != null &&
                        (PanelType)childElement.Tag == PanelType.ResizePanel)
                    {
                        return childElement;
                    }
                }
            return null;
        }
        #endregion
    }
}
