using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// The GridPanel class displays cells in a section of the grid (Cells, RowHeaders, ColumnHeaders and TopLeft). 
    /// It is responsible for providing general utility methods like HitTest, AutoSizeRow, GetCellRect, etc.
    /// </summary>
    public class GridPanel : Panel
    {
        /// <summary>
        /// Automation peer created lazily on first request and then reused.
        /// </summary>
        private AutomationPeer _peer;

        /// <summary>
        /// Returns an AutomationPeer object.
        /// </summary>
        /// <returns>An automation peer for this <see cref="GridPanel" />.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The factory may return null; in that case the base peer is returned and _peer stays
            // null, so creation is tried again on the next request.
            if (_peer == null)
            {
                _peer = BrateTra.AutomationPeerFactory.CreateAutomationPeer(this, typeof(GridPanel), "BrateTraPanel");
            }
            return _peer ?? base.OnCreateAutomationPeer();
        }

        // private data
        private BrateTra _grid;
        /// <summary>
        /// Rows owned by this panel; the Rows setter moves the CollectionChanged subscription
        /// whenever the collection is replaced.
        /// </summary>
        private RowCollection _rows;
        private ColumnCollection _cols;
        /// <summary>
        /// Range of row and column indices currently in view; ArrangeOverride creates elements only
        /// for ranges inside it. It starts as CellRange.Empty and is replaced through
        /// UpdateViewRange(CellRange).
        /// </summary>
        private CellRange _viewRange;
        private CellType _cellType;
        /// <summary>
        /// True only while Rebind runs; Invalidate returns immediately while it is set, so
        /// customizing existing cells does not also remove them.
        /// </summary>
        private bool _rebinding;
        /// <summary>
        /// Maps each displayed range, merged or single, to the element that renders it; AddCell and
        /// RemoveCell keep this map and Children in step.
        /// </summary>
        private CellRangeDictionary _cells;
        private Canvas _adornerLayer; // put adorners here for free positioning
        /// <summary>
        /// Canvas filled with the grid background, sized to the whole panel; it exists only for
        /// header or top-left panels while frozen rows or columns apply.
        /// </summary>
        private Canvas _frozenContainerClip;
        private Border _marquee;
        private Line _frozenVerticalLine;
        private Line _frozenHorizontalLine;
        private const double FROZEN_LINE_WIDTH = 0.5;
        internal const double MARQUEE_STROKETHICKNESS = 2.0;

        // phased cell content rendering
        private List<CellContentChangingEventArgs> _liveCellsList = new List<CellContentChangingEventArgs>();
        /// <summary>
        /// Phase that the next timer tick will execute; AfterArrange resets it to 0 and
        /// BeginNextPhaseIfNecessary advances it.
        /// </summary>
        private int _currentPhase;
        /// <summary>
        /// Each tick runs one phase above 0; the timer only runs after BeginNextPhaseIfNecessary
        /// starts it.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Non-null only while a timer-driven phase is running; cancelling it stops that phase
        /// between cells.
        /// </summary>
        private CancellationTokenSource _cancellationSource;

        // ctor

        internal GridPanel(BrateTra grid, CellType cellType, int rowHeight, int colWidth)
        {
            // The row and column collections get the default sizes passed in and are subscribed
            // to, so any change to them invalidates this panel.
            _grid = grid;
            _cellType = cellType;
            _cells = new CellRangeDictionary();
            _viewRange = CellRange.Empty;
            _rows = new RowCollection(this, rowHeight);
            _rows.CollectionChanged += _rowsCols_CollectionChanged;
            _cols = new ColumnCollection(this, colWidth);
            _cols.CollectionChanged += _rowsCols_CollectionChanged;
            // ExtraRows and ExtraColumns start empty with the same default sizes; indices at or
            // beyond Rows.Count or Columns.Count address them.
            ExtraRows = new RowCollection(this, rowHeight);
            ExtraColumns = new ColumnCollection(this, colWidth);
            // The adorner layer is added before any cell, so the marquee and frozen lines exist as
            // soon as the panel is built.
            InitializeAdornerLayer();
            // Left/Top alignment keeps the panel at the size MeasureOverride returns instead of
            // stretching it.
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
            // The tick handler is attached once here; ticks only occur after
            // BeginNextPhaseIfNecessary starts the timer.
            _timer.Tick += OnCellContentChangingTimerTick;
        }

        // public

        /// <summary>
        /// Gets a reference to the grid that owns this <see cref="GridPanel"/>.
        /// </summary>
        public BrateTra Grid
        {
            get { return _grid; }
        }
        /// <summary>
        /// Gets or sets a reference to the collection of rows displayed by this <see cref="GridPanel"/>.
        /// </summary>
        public RowCollection Rows
        {
            get { return _rows; }
            set
            {
                // Detaching from the old collection stops it from invalidating a panel that no
                // longer shows it.
                if (_rows != null)
                {
                    _rows.CollectionChanged -= _rowsCols_CollectionChanged;
                }
                _rows = value;
                if (_rows != null)
                {
                    _rows.CollectionChanged += _rowsCols_CollectionChanged;
                }
                // Cached elements are keyed by the old collection's indices, so they are all
                // dropped. Children.Clear also removes the adorner layer, which MeasureOverride
                // adds back.
                _cells.Clear();
                Children.Clear();
            }
        }
        /// <summary>
        /// Gets or sets a reference to the collection of columns displayed by this <see cref="GridPanel"/>.
        /// </summary>
        public ColumnCollection Columns
        {
            get { return _cols; }
            set
            {
                if (_cols != null)
                {
                    _cols.CollectionChanged -= _rowsCols_CollectionChanged;
                }
                _cols = value;
                if (_cols != null)
                {
                    _cols.CollectionChanged += _rowsCols_CollectionChanged;
                }
                // As for Rows, clearing drops cells keyed by old column indices together with the
                // adorner layer, which MeasureOverride restores.
                _cells.Clear();
                Children.Clear();
            }
        }
        /// <summary>
        /// Gets the type of cells displayed by this <see cref="GridPanel"/>.
        /// </summary>
        public CellType CellType
        {
            get { return _cellType; }
        }

        /// <summary>
        /// Without frozen rows or columns every range belongs to this panel's own type. With them,
        /// indices beyond the panel's own rows or columns fall into another section: a
        /// column-header panel with one header row treats range.Row 3 as a data Cell, and in the
        /// top-left panel a range on an own header row but past the own columns is a ColumnHeader
        /// cell.
        /// </summary>
        internal CellType GetActualCellType(CellRange range)
        {
            if (!_grid.HasFrozen)
            {
                return _cellType;
            }
            switch (_cellType)
            {
                case CellType.RowHeader:
                    if (range.Column >= Columns.Count)
                    {
                        return CellType.Cell;
                    }
                    break;
                case CellType.ColumnHeader:
                    if (range.Row >= Rows.Count)
                    {
                        return CellType.Cell;
                    }
                    break;
                case CellType.TopLeft:
                    var rowCnt = Rows.Count;
                    var colCnt = Columns.Count;
                    // Top-left is split in four by its own counts: past both counts gives a data
                    // cell, past only the column count gives a column header, past only the row
                    // count gives a row header, and anything else stays top-left.
                    if (range.Row >= rowCnt && range.Column >= colCnt)
                    {
                        return CellType.Cell;
                    }
                    if (range.Row < rowCnt && range.Column >= colCnt)
                    {
                        return CellType.ColumnHeader;
                    }
                    if (range.Row >= rowCnt && range.Column < colCnt)
                    {
                        return CellType.RowHeader;
                    }
                    break;
            }

            return _cellType;
        }

        /// <summary>
        /// Same split as the range overload, but by pixel position against the total size of this
        /// panel's own rows and columns. For a top-left panel 40 wide and 25 high, point (50, 10)
        /// is a ColumnHeader. The comparisons are strict, so a point exactly on either boundary
        /// keeps the panel's own type.
        /// </summary>
        internal CellType GetActualCellType(Point pt)
        {
            if (!_grid.HasFrozen)
            {
                return _cellType;
            }
            var height = Rows.GetTotalSize();
            var width = Columns.GetTotalSize();
            switch (_cellType)
            {
                case CellType.ColumnHeader:
                    if (pt.Y > height)
                    {
                        return CellType.Cell;
                    }
                    break;
                case CellType.RowHeader:
                    if (pt.X > width)
                    {
                        return CellType.Cell;
                    }
                    break;
                case CellType.TopLeft:
                    if (pt.X > width && pt.Y > height)
                    {
                        return CellType.Cell;
                    }
                    if (pt.X > width && pt.Y < height)
                    {
                        return CellType.ColumnHeader;
                    }
                    if (pt.Y > height && pt.X < width)
                    {
                        return CellType.RowHeader;
                    }

                    break;
            }

            return _cellType;
        }

        /// <summary>
        /// Converts a panel-local range into the indices of the section it really belongs to by
        /// subtracting this panel's own counts. Example: a top-left panel with one header row and
        /// one header column and both frozen maps range (3, 2) to the data Cell range (2, 1).
        /// Ranges that belong to the panel's own type come back unchanged.
        /// </summary>
        internal CellRange GetActualCellRange(CellRange rng)
        {
            var actCellType = GetActualCellType(rng);
            if (_cellType != actCellType)
            {
                var rowCount = Rows.Count;
                var colCount = Columns.Count;
                // With both frozen rows and frozen columns, the top-left panel has three foreign
                // regions, and each is shifted only along the axes where it lies past the own
                // counts.
                if (_cellType == CellType.TopLeft && FrozenRows != 0 && FrozenColumns != 0)
                {
                    // handle frozen cells
                    switch (actCellType)
                    {
                        case CellType.ColumnHeader:
                            return new CellRange(rng.Row, rng.Column - colCount, rng.Row2, rng.Column2 - colCount);
                        case CellType.RowHeader:
                            return new CellRange(rng.Row - rowCount, rng.Column, rng.Row2 - rowCount, rng.Column2);
                        case CellType.Cell:
                            return new CellRange(rng.Row - rowCount, rng.Column - colCount, rng.Row2 - rowCount, rng.Column2 - colCount);
                    }
                }
                // With frozen rows, column-header and top-left ranges below the panel's own rows
                // move up by Rows.Count into data-row indices.
                if (FrozenRows != 0)
                {
                    var isItem = _cellType == CellType.ColumnHeader || _cellType == CellType.TopLeft;
                    if (isItem)
                    {
                        return new CellRange(rng.Row - rowCount, rng.Column, rng.Row2 - rowCount, rng.Column2);
                    }
                }
                // With frozen columns, row-header and top-left ranges to the right of the panel's
                // own columns move left by Columns.Count into data-column indices.
                if (FrozenColumns != 0)
                {
                    var isItem = _cellType == CellType.RowHeader || _cellType == CellType.TopLeft;
                    if (isItem)
                    {
                        return new CellRange(rng.Row, rng.Column - colCount, rng.Row2, rng.Column2 - colCount);
                    }
                }
            }
            return rng;
        }

        /// <summary>
        /// The opposite direction to GetActualCellRange: adds this panel's own counts so that a
        /// range expressed in another section's indices lands in this panel's extended space.
        /// Example: in a row-header panel with one column, column 2 becomes column 3. The shift
        /// depends only on the panel type, not on whether the range lies in the frozen area.
        /// </summary>
        internal CellRange GetSpecialCellRange(CellRange rng)
        {
            if (!_grid.HasFrozen)
            {
                return rng;
            }
            var rowCount = Rows.Count;
            var colCount = Columns.Count;
            switch (_cellType)
            {
                case CellType.ColumnHeader:
                    return new CellRange(rng.Row + rowCount, rng.Column, rng.Row2 + rowCount, rng.Column2);
                case CellType.RowHeader:
                    return new CellRange(rng.Row, rng.Column + colCount, rng.Row2, rng.Column2 + colCount);
                case CellType.TopLeft:
                    return new CellRange(rng.Row + rowCount, rng.Column + colCount, rng.Row2 + rowCount, rng.Column2 + colCount);
            }

            return rng;
        }

        /// <summary>
        /// Read from the grid on every access, so changes to the frozen count take effect at once.
        /// </summary>
        private int FrozenRows
        {
            get
            {
                return _grid.FrozenRows;
            }
        }

        private int FrozenColumns
        {
            get
            {
                return _grid.FrozenColumns;
            }
        }

        /// <summary>
        /// Holds the grid's frozen rows, or columns, that this panel shows after its own ones;
        /// GetRow and GetCellRect subtract the own count to index into them.
        /// </summary>
        internal RowCollection ExtraRows { get; set; }
        internal ColumnCollection ExtraColumns { get; set; }

        internal FrameworkElement Marquee
        {
            get
            {
                return _marquee;
            }
        }

        /// <summary>
        /// Example: with Rows.Count 2, row 5 resolves to ExtraRows[3].
        /// </summary>
        internal Row GetRow(int row)
        {
            return row < Rows.Count ? Rows[row] : ExtraRows[row - Rows.Count];
        }

        /// <summary>
        /// Walks the cached cells from the last index to the first and removes every cell whose
        /// left or right column is at most col + Columns.Count + len, both from Children and from
        /// the map. Example: col 0, one own column and len 2 give a limit of 3.
        /// </summary>
        internal void RemoveExtraColumns(int col, int len)
        {
            var maxCol = col + Columns.Count + len;
            for (var i = _cells.Keys.Count - 1; i >= 0; i--)
            {
                var pair = _cells.ElementAt(i);
                if (pair.Key.LeftColumn <= maxCol || pair.Key.RightColumn <= maxCol)
                {
                    Children.Remove(pair.Value);
                    _cells.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Same walk over rows: cells whose top or bottom row is at most row + Rows.Count + len are
        /// removed from Children and from the map.
        /// </summary>
        internal void RemoveExtraRows(int row, int len)
        {
            var maxRow = row + Rows.Count + len;
            for (var i = _cells.Keys.Count - 1; i >= 0; i--)
            {
                var pair = _cells.ElementAt(i);
                if (pair.Key.TopRow <= maxRow || pair.Key.BottomRow <= maxRow)
                {
                    Children.Remove(pair.Value);
                    _cells.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// The adorner layer is one canvas above all cells, so adorners can be placed at any
        /// coordinate without taking part in cell layout.
        /// </summary>
        private void InitializeAdornerLayer()
        {
            // create canvas (adorner layer)
            _adornerLayer = new Canvas();
            Children.Add(_adornerLayer);
            // Z-index 1 puts the layer in front of cell elements, which keep the default of 0.
            Canvas.SetZIndex(_adornerLayer, 1);

            // initialize Marquee (outlines the selection)
            InitializeMarquee();

            // initialize Frozen lines
            InitializeFrozenLines();
        }

        /// <summary>
        /// The marquee ignores hit testing so that pointer input reaches the cells under it, and
        /// stays collapsed until ShowMarquee.
        /// </summary>
        private void InitializeMarquee()
        {
            // create border
            _marquee = new Border
            {
                IsHitTestVisible = false,
                BorderBrush = new SolidColorBrush(Colors.Black),
                BorderThickness = new Thickness(MARQUEE_STROKETHICKNESS),
                Visibility = Visibility.Collapsed
            };
            _adornerLayer.Children.Add(_marquee);
            // Z-index 2 keeps the marquee in front of other adorners that use the default of 0.
            Canvas.SetZIndex(_marquee, 2);
        }

        /// <summary>
        /// Both lines stay collapsed until ShowFrozenLines is called; only the vertical line is
        /// given a raised z-index within the adorner layer.
        /// </summary>
        private void InitializeFrozenLines()
        {
            _frozenVerticalLine = new Line()
            {
                Visibility = Visibility.Collapsed,
                StrokeThickness = FROZEN_LINE_WIDTH
            };
            Canvas.SetZIndex(_frozenVerticalLine, 2);
            _adornerLayer.Children.Add(_frozenVerticalLine);
            _frozenHorizontalLine = new Line()
            {
                Visibility = Visibility.Collapsed,
                StrokeThickness = FROZEN_LINE_WIDTH
            };
            _adornerLayer.Children.Add(_frozenHorizontalLine);
        }

        /// <summary>
        /// Index 0 draws the vertical line at the panel's right edge over its full height; index 1
        /// draws the horizontal line at the bottom edge over its full width. Other values change
        /// nothing, and the brush is read from the grid on every call.
        /// </summary>
        internal void ShowFrozenLines(int i)
        {
            if (i == 0)
            {
                _frozenVerticalLine.Stroke = _grid.FrozenLinesBrush;
                // spans row height
                double w;
                _frozenVerticalLine.X2 = _frozenVerticalLine.X1 = w = ActualWidth;
                _frozenVerticalLine.Y1 = 0;
                _frozenVerticalLine.Y2 = ActualHeight;
                _frozenVerticalLine.Visibility = Visibility.Visible;
            }
            else if (i == 1)
            {
                _frozenHorizontalLine.Stroke = _grid.FrozenLinesBrush;
                // spans column width
                double h;
                _frozenHorizontalLine.Y2 = _frozenHorizontalLine.Y1 = h = ActualHeight;
                _frozenHorizontalLine.X1 = 0;
                _frozenHorizontalLine.X2 = ActualWidth;
                _frozenHorizontalLine.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Index 0 hides the vertical line and any other value hides the horizontal one.
        /// </summary>
        internal void HideFrozenLines(int i)
        {
            if (i == 0)
            {
                _frozenVerticalLine.Visibility = Visibility.Collapsed;
            }
            else
            {
                _frozenHorizontalLine.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clips the marquee to the panel's right and bottom edges. Example: a panel 200 wide with
        /// rc.X 150 and rc.Width 100 gives a width of min(100, 50) = 50; an rc.X past the panel
        /// width gives 0. A rectangle with zero size, or a panel not yet sized, leaves the marquee
        /// exactly as it was.
        /// </summary>
        internal void ShowMarquee(Rect rc)
        {
            var panelSize = new Size(ActualWidth, ActualHeight);
            if (rc.Width > 0 && rc.Height > 0 && panelSize.Width > 0 && panelSize.Height > 0)
            {
                _marquee.Width = Math.Min(rc.Width, Math.Max(0, panelSize.Width - rc.X));
                _marquee.Height = Math.Min(rc.Height, Math.Max(0, panelSize.Height - rc.Y));
                _marquee.Visibility = Visibility.Visible;
                _marquee.BorderBrush = _grid.MarqueeColor;
                // Arrange places the marquee at once, and the Canvas.Left/Top values keep it there
                // on later layout passes of the adorner canvas.
                _marquee.Arrange(new Rect(rc.X, rc.Y, _marquee.Width, _marquee.Height));
                _marquee.SetValue(Canvas.LeftProperty, rc.X);
                _marquee.SetValue(Canvas.TopProperty, rc.Y);
            }
        }

        internal void HideMarquee()
        {
            _marquee.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only this panel's own rows are changed; rows in ExtraRows keep their visibility.
        /// </summary>
        internal void ShowHideRows(bool visible)
        {
            var rows = Rows;
            var count = rows.Count;
            for (var i = 0; i < count; i++)
            {
                rows[i].Visible = visible;
            }
        }

        internal void ShowHideCols(bool visible)
        {
            var cols = Columns;
            var count = cols.Count;
            for (var i = 0; i < count; i++)
            {
                cols[i].Visible = visible;
            }
        }

        /// <summary>
        /// Changes only the marquee outline; cell borders are not affected.
        /// </summary>
        internal void SetBorderThickness(Thickness width)
        {
            _marquee.BorderThickness = width;
        }

        /// <summary>
        /// An element can have only one parent, so it is detached from its current one and its
        /// pointer captures are released before it joins the adorner layer. An adorner that is
        /// already there is left alone.
        /// </summary>
        internal void AddAdorner(FrameworkElement adorner)
        {
            if (!_adornerLayer.Children.Contains(adorner))
            {
                adorner.RemoveFromParent();
                adorner.ReleasePointerCaptures();
                _adornerLayer.Children.Add(adorner);
            }
        }

        /// <summary>
        /// For the four section types the grid computes the total, which can include frozen extras;
        /// any other type falls back to the total of this panel's own rows.
        /// </summary>
        private double GetRowsTotalSize()
        {
            if (CellType == CellType.RowHeader || CellType == CellType.ColumnHeader || CellType == CellType.TopLeft || CellType == CellType.Cell)
            {
                return _grid.GetTotalRowsSize(CellType);
            }
            return _rows.GetTotalSize();
        }

        private double GetColumnsTotalSize()
        {
            if (CellType == CellType.RowHeader || CellType == CellType.ColumnHeader || CellType == CellType.TopLeft || CellType == CellType.Cell)
            {
                return _grid.GetTotalColumnsSize(CellType);
            }
            return _cols.GetTotalSize();
        }
        /// <summary>
        /// Returns a <see cref="HitTestInfo"/> object that provides information
        /// about a specific point in this GridPanel element.
        /// </summary>
        /// <param name="e"> Routed event args for MouseEvent.</param>
        /// <returns>A <see cref="HitTestInfo"/> object that identifies cell at the
        /// specified index in the <see cref="GridPanel"/>'s internal cell storage.
        /// </returns>
        public HitTestInfo HitTest(RoutedEventArgs e)
        {
            // The hit-test result is computed by HitTestInfo from this panel and the event
            // arguments.
            return new HitTestInfo(this, e);
        }
        /// <summary>
        /// Sets the width of a <see cref="Column" /> to its content size.
        /// </summary>
        /// <param name="col">Index of the column to resize.</param>
        /// <param name="extra">Extra spacing to add to the column width.</param>
        /// <param name="allCells">Determines whether to take all cells into account.</param>
        /// <returns>The new column width.</returns>
        public double AutoSizeColumn(int col, double extra, bool allCells)
        {
            // The result starts at -1, so if no cell gets measured the method returns
            // Math.Ceiling(-1) = -1. Only the width is returned; no column is resized here. With
            // allCells, _viewRange is widened to the whole panel while measuring and refreshed
            // through the grid afterwards.
            var width = -1.0;

            // all cells
            if (allCells)
            {
                // get the bounds of this grid panel
                _viewRange = new CellRange(0, 0, Rows.Count - 1, Columns.Count - 1);

                // loop through rows
                if (Grid.ActualAllowMerging != AllowMerging.None)
                {
                    // With merging, each visible row's merged range decides the height available
                    // for measuring, and the measured width is split across the columns the range
                    // covers. Example: a cell merged over 2 columns that measures 180 with extra 4
                    // adds a candidate of 94.
                    for (var i = 0; i < Rows.Count; i++)
                    {
                        var rowHeight = Rows[i].ActualHeight;

                        // only measure height-rows
                        if (rowHeight > 0)
                        {
                            // measure this row
                            var rng = _grid.GetMergedRange(this, new CellRange(i, col));
                            if (rng.RowSpan > 1)
                            {
                                // A range merged down several rows is measured against the sum of
                                // their heights instead of one row's height.
                                rowHeight = 0;
                                for (var r = rng.Row; r <= rng.Row2; r++)
                                {
                                    rowHeight += Rows[r].ActualHeight;
                                }
                            }
                            var size = MeasureCell(i, col, double.PositiveInfinity, rowHeight);

                            // update max size
                            width = Math.Max(width, size.Width / rng.ColumnSpan + extra);
                        }
                    }
                }
                else
                {
                    // Fast path for custom-render factories that do not need layout: only
                    // formatted text is measured in a temporary TextBlock, and a full cell measure
                    // is done just once, for the widest row found.
                    var cr = _grid.CellFactory as ICustomCellRender;
                    if (cr != null && !cr.RequireMeasureByLayout())
                    {
                        // measure each row
                        var c = _grid.Columns[col];
                        var maxLen = 0;
                        var targetRow = -1;
                        var text = new TextBlock();
                        // The TextBlock is attached to the grid's cell panel only for the scan and
                        // removed right after it.
                        _grid.Cells.Children.Add(text);
                        for (var i = 0; i < Rows.Count; i++)
                        {
                            if (Rows[i].ActualHeight > 0)
                            {
                                var cell = Rows[i].GetDataFormatted(c);
                                // Rows whose text is more than 25 characters shorter than the
                                // longest seen so far are skipped. Example: with maxLen 40, a
                                // 10-character value (10 + 25 = 35 < 40) is not measured.
                                if (cell.Length + 25 >= maxLen)
                                {
                                    maxLen = Math.Max(maxLen, cell.Length);
                                    text.Text = cell;
                                    text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                                    var size = text.DesiredSize;
                                    if (size.Width > width)
                                    {
                                        size = text.DesiredSize;
                                        width = size.Width;
                                        targetRow = i;
                                    }
                                }
                            }
                        }
                        _grid.Cells.Children.Remove(text);
                        // targetRow stays -1 when no row has a positive height; width then stays
                        // -1.
                        if (targetRow > -1)
                        {
                            // The final measure uses this panel's Rows and the grid's cell factory
                            // for targetRow, which was found by scanning this panel's Rows.
                            var size = MeasureCell(targetRow, col, double.PositiveInfinity, Rows[targetRow].ActualHeight);
                            width = size.Width + extra;
                        }
                    }
                    else
                    {

                        // Default path: every row with a positive height is measured through a
                        // throw-away element from the cell factory, and the largest width plus
                        // extra wins.
                        var len = 0d;
                        // measure each row
                        for (var row = 0; row < Rows.Count; row++)
                        {
                            var rowHeight = Rows[row].ActualHeight;

                            // only measure height-rows
                            if (rowHeight > 0)
                            {
                                // measure this row
                                var size = MeasureCell(row, col, double.PositiveInfinity, rowHeight);

                                // update max size
                                len = size.Width + extra;
                                if (len > width)
                                {
                                    width = len;
                                }
                            }
                        }
                    }
                }

                // restore viewrange as current
                UpdateViewRange();
            }
            // display cells only
            else
            {
                // measure actual cells
                foreach (var rng in _cells.Keys)
                {
                    // Only elements already cached are measured, and only ranges whose left column
                    // is col. GetDesiredSize clears the explicit size set during arrange so the
                    // content size is measured, with height limited to the cell's MaxHeight.
                    if (rng.Column == col)
                    {
                        var cell = _cells[rng];
                        if (cell != null)
                        {
                            // measure cell
                            var size = GetDesiredSize(cell, new Size(double.PositiveInfinity, cell.MaxHeight));

                            // update max size
                            width = Math.Max(width, size.Width / rng.ColumnSpan + extra);
                        }
                    }
                }
            }
            // Rounding up keeps the new width from clipping fractional content.
            return Math.Ceiling(width); // cut off the excessive decimals
        }
        /// <summary>
        /// Sets the height of a <see cref="Row" /> to its content size.
        /// </summary>
        /// <param name="row">Index of the row to resize.</param>
        /// <param name="extra">Extra spacing to add to the row height.</param>
        /// <param name="allCells">Determines whether to take all cells into account.</param>
        /// <returns>The new row height.</returns>
        public double AutoSizeRow(int row, double extra, bool allCells)
        {
            // Mirror of AutoSizeColumn for rows: column widths limit the measure, and the result
            // starts at -1 so a row with nothing measured returns -1.
            var height = -1.0;

            // all cells
            if (allCells)
            {
                // loop through columns
                for (var i = 0; i < Columns.Count; i++)
                {
                    var columnWidth = Columns[i].ActualWidth;

                    // only measure width-columns
                    if (columnWidth > 0)
                    {
                        // measure this column
                        var rng = _grid.GetMergedRange(this, new CellRange(row, i));
                        // A range merged across several columns is measured against the sum of
                        // their widths, and the resulting height is split across the rows it
                        // covers.
                        if (rng.ColumnSpan > 1)
                        {
                            columnWidth = 0;
                            for (var c = rng.Column; c <= rng.Column2; c++)
                            {
                                columnWidth += Columns[c].ActualWidth;
                            }
                        }
                        var size = MeasureCell(row, i, columnWidth, double.PositiveInfinity);

                        // update max size
                        height = Math.Max(height, size.Height / rng.RowSpan + extra);
                    }
                }
            }
            // display cells only
            else
            {
                // measure actual cells
                foreach (var rng in _cells.Keys)
                {
                    // For cells already displayed, the element's MaxWidth is the width limit and
                    // the height is unlimited.
                    if (rng.Row == row)
                    {
                        var cell = _cells[rng];
                        double width = cell.MaxWidth;
                        if (cell != null)
                        {
                            // measure cell
                            var size = GetDesiredSize(cell, new Size(width, double.PositiveInfinity));

                            // update max size
                            height = Math.Max(height, size.Height / rng.RowSpan + extra);
                        }
                    }
                }
            }
            return Math.Ceiling(height); // cut off the excessive decimals
        }
        /// <summary>
        /// Gets the window rectangle of the specified <see cref="CellRange" />.
        /// </summary>
        /// <param name="rng">Range of cells to inspect. </param>
        /// <returns> A rect that represents the range of elements in the grid.</returns>
        public Rect GetCellRect(CellRange rng)
        {
            // Uses the internal overload with clipToView false and honorGroups true.
            return GetCellRect(rng, false, true);
        }
        /// <summary>
        /// Gets the window rectangle of an individual cell.
        /// </summary>
        /// <param name="row">The row index of the cell to inspect.</param>
        /// <param name="col">The column index of the cell to inspect.</param>
        /// <returns>A rect that represents a single item in the grid.</returns>
        public Rect GetCellRect(int row, int col)
        {
            return GetCellRect(row, col, false, true);
        }
        /// <summary>
        /// Gets the element used to render a given cell range.
        /// </summary>
        /// <param name="rng">Range of cell to retrieve.</param>
        /// <returns>The <see cref="FrameworkElement"/> that has a the resulting row and column span.</returns>
        public FrameworkElement GetCellElement(CellRange rng)
        {
            // Returns null unless an element is cached under exactly this range; for a merged cell
            // the full merged range must be passed.
            FrameworkElement r = null;
            _cells.TryGetValue(rng, out r);
            return r;
        }
        /// <summary>
        /// Gets or sets the value stored in a cell.
        /// </summary>
        /// <param name="row">The index of the row that contains the cell.</param>
        /// <param name="col">The column that contains the cell.</param>
        public object this[int row, Column col]
        {
            // Reading and writing go through GetRow, so rows held in ExtraRows can be addressed as
            // well. The setter invalidates the cell itself only in panels that are not of type
            // Cell.
            get { return GetRow(row)[col]; }
            set
            {
                GetRow(row)[col] = value;
                if (CellType != CellType.Cell)
                {
                    Invalidate(new CellRange(row, col.Index));
                }
            }
        }
        /// <summary>
        /// This method was added to provide compatibility with VB code that
        /// accesses grid cells as Grid[i, j], where "i" and "j" are integers.
        /// </summary>
        /// <param name="row">The index of the row that contains the cell.</param>
        /// <param name="col">The index of the column that contains the cell.</param>
        public object this[int row, int col]
        {
            // Columns[col] reaches only this panel's own columns, unlike GetDataFormatted, which
            // also reaches ExtraColumns.
            get { return this[row, Columns[col]]; }
            set { this[row, Columns[col]] = value; }
        }
        /// <summary>
        /// This method was added to provide compatibility with VB code that
        /// accesses grid cells as Grid[i, j], where "i" and "j" are strings.
        /// </summary>
        /// <param name="row">The index of the row that contains the cell.</param>
        /// <param name="colName">The name of the column that contains the cell.</param>
        public object this[int row, string colName]
        {
            get { return this[row, Columns[colName]]; }
            set { this[row, Columns[colName]] = value; }
        }
        /// <summary>
        /// Gets the formatted value of a cell.
        /// </summary>
        /// <param name="row">The index of the row that contains the cell.</param>
        /// <param name="col">The index of the column that contains the cell.</param>
        /// <returns>The formatted value of the specified cell.</returns>
        public object GetDataFormatted(int row, int col)
        {
            // A column index past the own columns is looked up in ExtraColumns. Example: with one
            // own column, col 3 resolves to ExtraColumns[2].
            var column = col < Columns.Count ? Columns[col] : ExtraColumns[col - Columns.Count];
            return GetRow(row).GetDataFormatted(column);
        }

        /// <summary>
        /// Uses the same row and column lookup as GetDataFormatted and likewise returns the
        /// formatted value.
        /// </summary>
        internal object GetUnboundData(int row, int col)
        {
            var column = col < Columns.Count ? Columns[col] : ExtraColumns[col - Columns.Count];
            return GetRow(row).GetDataFormatted(column);
        }

        internal object GetDataFormatted(int row, Column column)
        {
            return GetRow(row).GetDataFormatted(column);
        }

        /// <summary>
        /// Gets the (unformatted) value of a cell.
        /// </summary>
        public object GetDataRaw(int row, int col)
        {
            // Only own rows and columns can be reached here; extra indices are not mapped.
            return Rows[row].GetDataRaw(Columns[col]);
        }
        /// <summary>
        /// Invalidates the panel so cells are recalculated.
        /// </summary>
        public void Invalidate()
        {
            // An empty range matches every cached cell in Invalidate(CellRange, GridPanelPart), so
            // all elements are dropped and rebuilt on the next arrange.
            Invalidate(CellRange.Empty);
        }
        /// <summary>
        /// Invalidates a range of the grid so cells in the range are recalculated.
        /// </summary>
        /// <param name="rng">Range of the cells that should be recalculated.</param>
        public void Invalidate(CellRange rng)
        {
            Invalidate(rng, GridPanelPart.All);
        }

        /// <summary>
        /// Flags that choose which kinds of rows an invalidation reaches; All combines the three.
        /// </summary>
        [Flags]
        internal enum GridPanelPart
        {
            BoundRows = 1,
            UnboundRows = 2,
            SymbolRows = 4,
            All = BoundRows | UnboundRows | SymbolRows
        }

        /// <summary>
        /// Removes cached elements that overlap rng so ArrangeOverride creates fresh ones. Which
        /// rows are affected depends on invalidatedParts.
        /// </summary>
        internal void Invalidate(CellRange rng, GridPanelPart invalidatedParts)
        {
            // Cells re-customized by Rebind must keep their elements, so invalidations raised
            // during a rebind are ignored.
            if (_rebinding)
            {
                return;
            }

            // Symbol-only mode applies only when SymbolRows is the single flag passed; combining
            // it with other flags turns the filter off.
            var invalidateSymbols = invalidatedParts == GridPanelPart.SymbolRows;
            var invalidateUnbound = (invalidatedParts & GridPanelPart.UnboundRows) == GridPanelPart.UnboundRows;
            // replace rows/columns of -1 with actual values            
            if (rng.Row > -1 || rng.Column > -1)
            {
                // A range with only a row or only a column given is widened across the panel.
                // Example: (5, -1) becomes row 5 over columns 0 to Columns.Count - 1. If both are
                // negative the range is left unchanged.
                if (rng.Row < 0)
                {
                    rng.Row = 0;
                    rng.Row2 = Rows.Count - 1;
                }
                if (rng.Column < 0)
                {
                    rng.Column = 0;
                    rng.Column2 = Columns.Count - 1;
                }
            }
            // A range outside the view is ignored unless its first column or row is frozen,
            // because frozen cells stay on screen whatever the scroll position.
            if (rng.IsValid && !ViewRange.Intersects(rng) && !Columns.IsFrozen(rng.LeftColumn) && !Rows.IsFrozen(rng.TopRow))
            {
                // rng is not visible (doesn't intersect view range), so ignore it
                return;
            }
            // remove cells that intersect the given range so they are refreshed
            var remove = new List<CellRange>();
            // Caches the bound state of the last row looked at, so consecutive keys on the same
            // row look it up only once.
            var lastRowIndex = -1;
            var wasRowBound = false;
            var factory = _grid.GetCellFactory();
            var simpleFactory = factory as CellFactory;
            foreach (var cr in _cells.Keys)
            {
                var isSortSymbolRow = simpleFactory != null && simpleFactory.IsSortSymbolRow(_grid, cr);
                if (invalidateSymbols && !isSortSymbolRow)
                {
                    continue;
                }
                // Without UnboundRows, cells in rows that have no data index and are not group
                // rows are skipped, except sort-symbol cells when only symbols are being
                // invalidated.
                if (!invalidateUnbound)
                {
                    // skip cells in unbound rows (group rows count as bound)
                    if (lastRowIndex != cr.Row)
                    {
                        lastRowIndex = cr.Row;
                        wasRowBound = Rows[cr.Row].DataIndex != -1 || Rows[cr.Row] is GroupRow;
                    }

                    if (!wasRowBound)
                    {
                        if (!invalidateSymbols || !isSortSymbolRow)
                        {
                            continue;
                        }
                    }
                }
                // An invalid key, or an invalid rng meaning the whole panel, always matches;
                // otherwise the ranges must overlap.
                if (!cr.IsValid || !rng.IsValid || cr.Intersects(rng))
                {
                    remove.Add(cr);
                }
            }
            // Removal happens after the scan, because _cells cannot change while its keys are
            // being enumerated.
            for (var i = 0; i < remove.Count; i++)
            {
                RemoveCell(remove[i], factory);
            }

            // make sure ArrangeOverride gets called
            if (remove.Count == 0)
            {
                // When nothing was removed, the arrange pass and view range refresh are still
                // requested so that changed values get redrawn.
                InvalidateArrange();
                UpdateViewRange();
            }
        }

        internal bool IsEmpty()
        {
            return _cells.Count == 0;
        }

        /// <summary>
        /// Builds a throw-away element for a single cell, measures it while it is attached to this
        /// panel, then detaches it and hands it back to the factory. An infinite width or height
        /// leaves that direction unconstrained.
        /// </summary>
        private Size MeasureCell(int row, int col, double colWidth, double rowHeight)
        {
            // create element
            var cellFactory = _grid.GetCellFactory();
            var element = cellFactory.CreateCell(_grid, CellType, new CellRange(row, col));

            // attach and measure it
            Children.Add(element);
            element.Measure(new Size(colWidth, rowHeight));
            var sz = element.DesiredSize;
            Children.Remove(element);

            // dispose element
            cellFactory.DisposeCell(_grid, CellType, element);

            // done
            return sz;
        }
        // view range caching

        internal CellRange ViewRange
        {
            get
            {
                return _viewRange;
            }
        }
        /// <summary>
        /// Asks the grid to recompute the view range and always returns true.
        /// </summary>
        internal bool UpdateViewRange()
        {
            _grid.UpdateViewRange();
            return true;
        }
        /// <summary>
        /// Returns true only when the range actually changed; the running content phases are then
        /// stopped and arrange is requested so elements are added or removed for the new view.
        /// </summary>
        internal bool UpdateViewRange(CellRange viewRange)
        {
            var oldRange = _viewRange;
            _viewRange = viewRange;
            if (!_viewRange.Equals(oldRange))
            {
                StopExecutingPhase();
                InvalidateArrange();
                return true;
            }
            return false;
        }
        // return rectangle that corresponds to given cell range
        // (multi-column or rows include merged rows, so the rectangle is not a simple sum)

        internal Rect GetCellRect(CellRange rng, bool clipToView, bool honorGroups)
        {
            // Combines the rectangles of the top-left and bottom-right cells. Example: range
            // (0,0)-(1,2) gives the union of the rectangles of (0,0) and (1,2), which covers the
            // columns and rows in between.
            var rc = GetCellRect(rng.TopRow, rng.LeftColumn, clipToView, honorGroups);
            if (!rng.IsSingleCell)
            {
                var rc2 = GetCellRect(rng.BottomRow, rng.RightColumn, clipToView, honorGroups);
                rc.Union(rc2);
            }
            return rc;
        }
        // return rectangle that corresponds to single cell
        // (does not include merged cells)
        internal Rect GetCellRect(int row, int col, bool clipToView, bool honorGroups)
        {
            // validate
            if (col < 0) col = 0;
            // Negative indices are clamped to 0; indices past the own plus extra counts give
            // Rect.Empty.
            if (row < 0) row = 0;

            if (row >= (Rows.Count + ExtraRows.Count) || col >= (Columns.Count + ExtraColumns.Count))
            {
                return Rect.Empty;
            }

            // get row (measure detail rows to obtain actual height)
            var r = GetRow(row);
            // A detail row with Height -1 takes its height from its element, which is looked up
            // under the range from the first non-frozen column to the grid's last column. If that
            // element is not yet in the visual tree, the measure waits for its Loaded event.
            if (r is DetailRow)
            {
                var i = 0;
                i += FrozenColumns;
                var fe = GetCellElement(new CellRange(row, i, row, _grid.Columns.Count - 1));
                if (fe != null && r.Height == -1)
                {
                    if (!PlatformIndependent.IsInVisualTree(fe))
                    {
                        fe.Loaded += DetailCell_Loaded;
                    }
                    else
                    {
                        // Clearing the explicit Height lets Measure report the content's natural
                        // height instead of the height set during arrange. The row height only
                        // ever grows here.
                        fe.ClearValue(HeightProperty);
                        fe.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        if (fe.DesiredSize.Height > r.Height)
                        {
                            r.Height = fe.DesiredSize.Height;
                        }
                    }
                }
            }

            // Indices at or beyond these counts belong to ExtraRows or ExtraColumns.
            var firstRow = _rows.Count;
            var firstCol = _cols.Count;

            // get left edge
            var x = 0.0;
            var width = 0.0;
            var height = 0.0;
            var y = 0.0;

            if (col >= firstCol)
            {
                // In row-header and top-left panels, extra columns are grid data columns placed
                // after the header columns. Example: one header column 40 wide and col 2 give x =
                // 40 plus the position of grid column 1, with that column's width.
                if (CellType == CellType.RowHeader || CellType == CellType.TopLeft)
                {
                    x = _cols.GetTotalSize() + _grid.Columns.GetItemPosition(col - firstCol);
                    width = _grid.Columns.GetItemSize(col - firstCol);
                }
                else
                {
                    x = _cols.GetItemPosition(col);
                    width = _cols.GetItemSize(col);
                }
            }
            else
            {
                x = _cols.GetItemPosition(col);
                width = _cols.GetItemSize(col);
            }
            // In Cell and ColumnHeader panels, x is moved left by the frozen columns' total width,
            // so the first column after the frozen ones starts at 0 while the frozen columns
            // themselves appear in the row-header and top-left panels through ExtraColumns.
            if (FrozenColumns != 0)
            {
                if (CellType == CellType.Cell)
                {
                    x -= Grid.Columns.GetFrozenSize();
                }

                else if (CellType == CellType.ColumnHeader)
                {
                    x -= Grid.Columns.GetFrozenSize();
                }
            }

            // get top edge
            if (row >= firstRow)
            {
                // In column-header and top-left panels, extra rows are grid data rows stacked
                // below the header rows, placed by the grid's own row positions and heights.
                if (CellType == CellType.ColumnHeader || CellType == CellType.TopLeft)
                {
                    y = _rows.GetTotalSize() + _grid.Rows.GetItemPosition(row - firstRow);
                    height = _grid.Rows.GetItemSize(row - firstRow);
                }
                else
                {
                    y = _rows.GetItemPosition(row);
                    height = _rows.GetItemSize(row);
                }
            }
            else
            {
                y = _rows.GetItemPosition(row);
                height = _rows.GetItemSize(row);
            }

            // In Cell and RowHeader panels, y is moved up by the frozen rows' total height,
            // matching the horizontal shift above.
            if (FrozenRows != 0)
            {
                if (CellType == CellType.Cell)
                {
                    y -= _grid.Rows.GetFrozenSize();
                }

                else if (CellType == CellType.RowHeader)
                {
                    y -= _grid.Rows.GetFrozenSize();
                }
            }
            // build cell rectangle
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Runs once per element because the handler detaches itself, and sets the row back to -1
        /// so GetCellRect measures the now-loaded element.
        /// </summary>
        private void DetailCell_Loaded(object sender, RoutedEventArgs e)
        {
            var fe = sender as FrameworkElement;
            fe.Loaded -= DetailCell_Loaded;
            var range = new CellRange(fe);
            Rows[range.Row].Height = -1;
        }

        /// <summary>
        /// Passes straight through to the column collection's Indent.
        /// </summary>
        internal double Indent
        {
            get { return _cols.Indent; }
            set { _cols.Indent = value; }
        }
        // edit support

        internal void ActivateEditor(FrameworkElement editor, CellRange rng)
        {
            // normalize cell range
            rng = _grid.GetMergedRange(this, rng);

            // remove cell at target location (if any)
            var factory = _grid.GetCellFactory();
            // The range is first widened to its merged range, so the editor replaces the whole
            // merged cell; the old element is removed and handed back to the factory.
            RemoveCell(rng, factory);

            // add visible editor to target cell
            AddCell(editor, rng);

            // Forces layout at once, so the editor is sized and placed before the caller uses it.
            UpdateLayout();
        }
        // called when rows or columns change
        private void _rowsCols_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // With frozen rows, the top-left and column-header panels show data rows through
            // ExtraRows, so a change in the data cells' rows or columns must refresh them too.
            if (Grid.FrozenRows != 0)
            {
                if (CellType == CellType.Cell)
                {
                    Grid.TopLeftCells.Invalidate();
                    Grid.ColumnHeaders.Invalidate();
                }
            }
            // New rows in a column-header panel, or new columns in a row-header panel, start
            // hidden when that kind of header is switched off. Only the first new item's type is
            // checked.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                var visibility = Grid.HeadersVisibility;
                switch (_cellType)
                {
                    case CellType.ColumnHeader:
                        if ((visibility & HeadersVisibility.Column) == 0)
                        {
                            if (e.NewItems[0] is Row)
                            {
                                var rows = e.NewItems;
                                for (int i = 0, len = rows.Count; i < len; i++)
                                {
                                    (rows[i] as Row).Visible = false;
                                }
                            }
                        }
                        break;
                    case CellType.RowHeader:
                        if ((visibility & HeadersVisibility.Row) == 0)
                        {
                            if (e.NewItems[0] is Column)
                            {
                                var cols = e.NewItems;
                                for (int i = 0, len = cols.Count; i < len; i++)
                                {
                                    (cols[i] as Column).Visible = false;
                                }
                            }
                        }
                        break;
                }
            }
            InvalidateMeasure();
            // Anything other than an add invalidates the whole panel, as does a single row or a
            // column inserted before the last visible index. Otherwise only the new row is
            // refreshed. Example: with ViewRange.Row2 20, one row added at 25 invalidates just row
            // 25 across all columns.
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add
                || ((e.NewItems != null && e.NewItems.Count == 1 && e.NewItems[0] is Row && e.NewStartingIndex < ViewRange.Row2)
                    || (e.NewItems[0] is Column && e.NewStartingIndex < ViewRange.Column2)))
            {
                Invalidate();
            }
            else
            {
                Invalidate(new CellRange(e.NewStartingIndex, -1));
            }
            UpdateViewRange();
        }
        // override to return panel size

        protected override Size MeasureOverride(Size availableSize)
        {
            // get the desired size
            var height = GetRowsTotalSize();
            // The desired size is the total size of rows and columns, whatever availableSize is.
            var width = GetColumnsTotalSize();

            // The adorner layer is restored here after the Rows or Columns setter has cleared
            // Children.
            if (!Children.Contains(_adornerLayer))
            {
                Children.Add(_adornerLayer);
            }

            // Top-left panels with any frozen area, column headers with frozen rows and row
            // headers with frozen columns get a background canvas the size of the whole panel;
            // otherwise any existing one is removed.
            if (_grid.HasFrozen && CellType == CellType.TopLeft || (FrozenRows != 0 && CellType == CellType.ColumnHeader || FrozenColumns != 0 && CellType == CellType.RowHeader))
            {
                if (_frozenContainerClip == null)
                {
                    _frozenContainerClip = new Canvas() { Background = _grid.Background };
                    Children.Add(_frozenContainerClip);
                }
                _frozenContainerClip.Width = width;
                _frozenContainerClip.Height = height;
                _frozenContainerClip.Arrange(new Rect(0, 0, width, height));
            }
            else if (_frozenContainerClip != null)
            {
                _frozenContainerClip.RemoveFromParent();
                _frozenContainerClip = null;
            }

            // Sizing the adorner layer to the panel lets adorners use panel coordinates directly.
            _adornerLayer.Width = width;
            _adornerLayer.Height = height;

            // return the desired size
            return new Size(width, height);
        }
        // tell all cells to arrange themselves on the panel

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Stopping the content phases first is needed because the set of elements is about to
            // change.
            StopExecutingPhase();

            // build a list of cells to show based on current view
            var show = new HashSet<CellRange>();
            // A HashSet of merged ranges makes a merged cell appear once, however many of its
            // cells are in view. Frozen rows start at column 0, so they are filled even when
            // scrolled horizontally.
            foreach (var row in Rows.EnumerateVisibleElements(_viewRange.TopRow, _viewRange.BottomRow))
            {
                var startCol = Rows[row].IsFrozen ? 0 : _viewRange.LeftColumn;
                foreach (var col in Columns.EnumerateVisibleElements(startCol, _viewRange.RightColumn))
                {
                    var rng = _grid.GetMergedRange(this, new CellRange(row, col));

                    show.Add(rng);
                }
            }

            // Extra indices start at the own counts, so the view range is raised to at least those
            // counts before extra rows and columns are enumerated.
            if (_grid.HasFrozen)
            {
                var topRow = Math.Max(_viewRange.TopRow, Rows.Count);
                var leftCol = Math.Max(_viewRange.LeftColumn, Columns.Count);
                // Top-left panels also show the frozen data cells where frozen rows and frozen
                // columns cross.
                if (CellType == CellType.TopLeft)
                {
                    foreach (var row in ExtraRows.EnumerateVisibleFrozenElements(topRow, _viewRange.BottomRow, Rows.Count))
                    {
                        foreach (var col in ExtraColumns.EnumerateVisibleFrozenElements(leftCol, _viewRange.RightColumn, Columns.Count))
                        {
                            var rng = _grid.GetMergedRange(this, new CellRange(row, col));

                            show.Add(rng);
                        }
                    }
                }
                // Row headers and top-left show frozen data columns next to their own rows.
                if ((CellType == CellType.TopLeft || CellType == CellType.RowHeader))
                {
                    foreach (var row in Rows.EnumerateVisibleElements(_viewRange.TopRow, _viewRange.BottomRow))
                    {
                        foreach (var col in ExtraColumns.EnumerateVisibleFrozenElements(leftCol, _viewRange.RightColumn, Columns.Count))
                        {
                            var rng = _grid.GetMergedRange(this, new CellRange(row, col));

                            show.Add(rng);
                        }
                    }
                }
                // Column headers and top-left show frozen data rows below their own header rows.
                if ((CellType == CellType.TopLeft || CellType == CellType.ColumnHeader))
                {
                    foreach (var row in ExtraRows.EnumerateVisibleFrozenElements(topRow, _viewRange.BottomRow, Rows.Count))
                    {
                        foreach (var col in Columns.EnumerateVisibleElements(_viewRange.LeftColumn, _viewRange.RightColumn))
                        {
                            var rng = _grid.GetMergedRange(this, new CellRange(row, col));
                            show.Add(rng);
                        }
                    }
                }
            }

            // When the active editor is a Border, its range is kept in the show set so its element
            // is not dropped when scrolled out of view. The range is first converted into this
            // panel's extended indices, and it is kept only when the editor's panel has the same
            // cell type as this one.
            if (_grid != null && _grid.ActiveEditor != null && _grid.ActiveEditor is Border) //check for input editor controls such as DatePicker
            {
                var editorRange = _grid.EditorRange;
                var gridPanel = _grid.GetGridPanel(editorRange);
                editorRange = gridPanel.GetSpecialCellRange(editorRange);

                if (gridPanel.CellType == CellType)
                {
                    show.Add(editorRange);
                }
            }

            // use the show list to remove out-of-view cells
            var remove = new List<CellRange>();
            // Keys are collected first, because _cells cannot change while being enumerated.
            foreach (var rng in _cells.Keys)
            {
                // save stacked list of cells to remove
                if (!show.Contains(rng))
                {
                    remove.Add(rng);
                }
            }

            var factory = _grid.GetCellFactory();

            // remove cells that are not needed now
            for (var i = 0; i < remove.Count; i++)
            {
                RemoveCell(remove[i], factory);
            }

            // create new cells for all visible ranges and update their sizes
            foreach (var rng in show)
            {
                // New elements are created for the section and range the cell really belongs to,
                // but stored under the panel-local key so later arranges find them.
                if (!_cells.ContainsKey(rng))
                {
                    var e = factory.CreateCell(_grid, GetActualCellType(rng), GetActualCellRange(rng));
                    AddCell(e, rng);
                }
            }

            // get row and column counts
            var rowCount = Rows.Count + ExtraRows.Count;
            var colCount = Columns.Count + ExtraColumns.Count;

            // During printing, positions are moved by the print rectangle along the axes each
            // section scrolls: Cell and ColumnHeader horizontally, Cell and RowHeader vertically.
            var printing = _grid.isPrinting && _grid.printRect != Rect.Empty;

            // arrange the remaining cells (same ones remain, might be others recycled)
            foreach (var pair in _cells)
            {
                var rng = pair.Key;
                var fe = pair.Value;
                if (rng.Row < 0 || rng.Row >= rowCount || rng.Column < 0 || rng.Column >= colCount)
                {
                    fe.Visibility = Visibility.Collapsed;
                }
                else
                {
                    var rc = GetCellRect(rng);

                    // The element is given an explicit size equal to its rectangle; GetDesiredSize
                    // clears it for a moment when autosizing.
                    fe.Width = rc.Width;
                    fe.Height = rc.Height;

                    if (printing)
                    {
                        if (CellType == CellType.Cell || CellType == CellType.ColumnHeader)
                        {
                            rc.X -= _grid.printRect.X;
                        }
                        if (CellType == CellType.Cell || CellType == CellType.RowHeader)
                        {
                            rc.Y -= _grid.printRect.Y;
                        }
                    }

                    fe.Measure(new Size(rc.Width, rc.Height));
                    fe.Arrange(rc);
                }
            }

            // Phased content updates start only after every element has its final position.
            AfterArrange();

            // and return the finalSize
            return new Size(GetColumnsTotalSize(), GetRowsTotalSize());
        }

        /// <summary>
        /// Does nothing unless the grid supplies a phase-zero callback. The live list is rebuilt in
        /// _cells order, reusing the existing args for ranges that are still shown so their phase
        /// progress carries over; new ranges start at phase 0. Any running phase is cancelled,
        /// phase 0 runs at once, and the timer starts if any cell still has work.
        /// </summary>
        private void AfterArrange()
        {
            var phaseZeroCallback = Grid.GetPhaseZeroCallback();
            if (phaseZeroCallback != null)
            {
                _currentPhase = 0;

                var oldLiveCells = _liveCellsList;

                if (_cancellationSource != null)
                {
                    _cancellationSource.Cancel();
                }

                _liveCellsList = new List<CellContentChangingEventArgs>(_cells.Count);
                foreach (var pair in _cells)
                {
                    // Linear search for each cell, so the rebuild takes time proportional to the
                    // square of the cell count.
                    var found = oldLiveCells.FirstOrDefault(i => i.Range.Equals(pair.Key));
                    _liveCellsList.Add(found ?? new CellContentChangingEventArgs(0, Grid, pair.Key, pair.Value, _liveCellsList, phaseZeroCallback));
                }

                // Not awaited: the phase 0 path of ExecutePhase contains no await, so it finishes
                // before the call returns.
                ExecutePhase(0, CancellationToken.None);
                BeginNextPhaseIfNecessary();
            }
        }

        private async Task ExecutePhase(int phase, CancellationToken cancellationToken)
        {
            // A snapshot array keeps the loop valid even when RemoveCell takes args out of
            // _liveCellsList while the phase runs.
            var phaseCells = _liveCellsList.Where(c => c.Phase == phase).ToArray();
            // We execute phase 0 immediately because the value might be needed by
            // a rendering phase that immediately follows.
            if (phase == 0)
            {
                foreach (var c in phaseCells)
                {
                    if (c.NeedsExecuting())
                    {
                        c.Execute(phase);
                    }
                }
                return;
            }
            // Later phases run by row in ascending order, pausing before each row; cancellation is
            // checked before and after each cell, so at most one cell runs after cancel is
            // requested.
            var groups = phaseCells.GroupBy(c => c.Range.Row).OrderBy(g => g.Key);
            foreach (var g in groups)
            {
                // Before each group, delay 1ms to allow the UI to update.
                await Task.Delay(1);
                foreach (var c in g)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    if (c.NeedsExecuting())
                    {
                        c.Execute(phase);
                    }
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
        }

        private void BeginNextPhaseIfNecessary()
        {
            // If any args still need work, the phase advances and the timer restarts; stopping
            // before starting restarts the full interval.
            if (_liveCellsList.Where(c => c.NeedsExecuting()).Count() > 0)
            {
                _currentPhase += 1;
                _timer.Stop();
                _timer.Start();
            }
        }

        private void StopExecutingPhase()
        {
            // Stops both the timer and any phase running after a tick.
            _timer.Stop();
            if (_cancellationSource != null)
            {
                _cancellationSource.Cancel();
            }
        }

        // Timer tick executes the next phase
        private async void OnCellContentChangingTimerTick(object sender, object e)
        {
            // The timer is stopped first, so each tick runs a single phase. A new token source
            // covers this phase only, and the next phase is scheduled only when this one was not
            // cancelled.
            StopExecutingPhase();
            if (_currentPhase > 0)
            {
                _cancellationSource = new CancellationTokenSource();
                var cancellationToken = _cancellationSource.Token;
                await ExecutePhase(_currentPhase, cancellationToken);
                _cancellationSource = null;
                if (!cancellationToken.IsCancellationRequested)
                {
                    BeginNextPhaseIfNecessary();
                }
            }
        }

        /// <summary>
        /// Explicit Width and Height are set to NaN (auto) while measuring, so DesiredSize reflects
        /// the content, and are restored afterwards. Example: a cell arranged 80 wide whose text
        /// needs 120 reports 120 against an unlimited width.
        /// </summary>
        private static Size GetDesiredSize(FrameworkElement cell, Size maxSize)
        {
            var w = cell.Width;
            var h = cell.Height;
            cell.Width = double.NaN;
            cell.Height = double.NaN;
            cell.Measure(maxSize);
            var sz = cell.DesiredSize;
            cell.Width = w;
            cell.Height = h;
            return sz;
        }

        /// <summary>
        /// The range is stored on the element in Grid row, column and span attached properties;
        /// absolute values keep the spans positive. Assigning through the indexer replaces any
        /// entry with the same key.
        /// </summary>
        private void AddCell(FrameworkElement cell, CellRange rng)
        {
            cell.SetValue(Windows.UI.Xaml.Controls.Grid.RowProperty, rng.TopRow);
            cell.SetValue(Windows.UI.Xaml.Controls.Grid.ColumnProperty, rng.LeftColumn);
            cell.SetValue(Windows.UI.Xaml.Controls.Grid.RowSpanProperty, Math.Abs(rng.RowSpan));
            cell.SetValue(Windows.UI.Xaml.Controls.Grid.ColumnSpanProperty, Math.Abs(rng.ColumnSpan));
            Children.Add(cell);
            _cells[rng] = cell;
        }

        /// <summary>
        /// The factory receives the panel's own cell type, not the actual type computed for frozen
        /// ranges. The matching content-phase args are removed even when no element was cached, so
        /// later phases skip this range.
        /// </summary>
        private void RemoveCell(CellRange rng, ICellFactory cf)
        {
            FrameworkElement c;
            if (_cells.TryGetValue(rng, out c))
            {
                // Remove the cell
                _cells.Remove(rng);
                Children.Remove(c);
                cf.DisposeCell(_grid, _cellType, c);
            }
            // Also remove its CellContenChangingEventArgs if any.
            var args = _liveCellsList.FirstOrDefault(i => i.Range.Equals(rng));
            if (args != null)
            {
                _liveCellsList.Remove(args);
            }
        }

        /// <summary>
        /// Re-applies factory customization to existing Border cells that overlap range, without
        /// creating new elements, and leaves the active editor's range alone. It does nothing
        /// unless the factory is a CellFactory. The flag is cleared in finally, so invalidation
        /// works again even if a customization throws.
        /// </summary>
        internal void Rebind(CellRange range)
        {
            try
            {
                _rebinding = true;
                if (_grid.GetCellFactory() is CellFactory factory)
                {
                    foreach (var cr in _cells)
                    {
                        var rng = cr.Key;
                        if (rng.Intersects(range))
                        {
                            if (cr.Value is Border b)
                            {
                                if (_grid.EditorRange != rng)
                                {
                                    factory.CustomizeSellaRex(_grid, _cellType, rng, b, false);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                _rebinding = false;
            }
        }
    }
}
