/*
 * Draws the overlays that sit on top of the grid: the frozen-area separators, the guide line shown
 * while a row or column is resized, and the moving pieces of a row or column drag. A drag begins
 * with StartDraggingRow or StartDraggingColumn, which record the dragged index and hook
 * OnRendering to the render thread. Each SwapRows or SwapColumns call rebuilds a map of how many
 * slots every touched index has shifted. MeasureInternal creates, reuses or recycles a displaced
 * view for each shifted item inside the viewport, and Layout gives each view a target offset.
 * OnRendering then eases every view and the leading separator toward its target on each frame.
 * DropRowAsync or DropColumnAsync animate the floating copy into its slot, and StopDragging
 * unhooks the frame handler and clears all drag state; _isAnimatingColumns chooses which axis
 * every step works on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using C1.WPF.Core;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace C1.WPF.Grid
{
    /// <summary>
    /// GridManipulationLayer handles resizing rows and columns and drag/drop. 
    /// </summary>
    public class GridManipulationLayer : Panel, IDisposable
    {
        #region fields

        /// <summary>
        /// Lowest index touched by the current drag, or -1 when no drag is running. Layout skips
        /// all drag arrangement while this is negative.
        /// </summary>
        int _minDisplacedRowColumn = -1;
        /// <summary>
        /// Highest index touched by the current drag. Together with the minimum it bounds the swap
        /// rebuild loop and the reverse lookup in GetDisplacedRowColumnAtIndex.
        /// </summary>
        int _maxDisplacedRowColumn = -1;
        /// <summary>
        /// Pool of displaced views that are hidden with zero alpha but stay children of the panel.
        /// GetOrCreateView takes from this pool before it creates a new view, and
        /// RemoveDraggingElements empties it.
        /// </summary>
        Queue<GridDisplacedRowColumnView> _recycledRowColViews = new Queue<GridDisplacedRowColumnView>();
        /// <summary>
        /// Maps an original row or column index to the signed number of slots it has shifted. For
        /// example, dragging column 2 to slot 4 gives {2:+2, 3:-1, 4:-1}. The whole map is rebuilt
        /// on every swap.
        /// </summary>
        Dictionary<int, int> _displacedRowsAndColumns = new Dictionary<int, int>();
        /// <summary>
        /// Index of the column whose trailing edge gets the resize guide line; null means the line
        /// is not shown.
        /// </summary>
        private int? _resizingColumn;
        /// <summary>
        /// Index of the row whose bottom edge gets the resize guide line; null means the line is
        /// not shown.
        /// </summary>
        private int? _resizingRow;
        /// <summary>
        /// True while a column is dragged and false for a row. It chooses the main axis for
        /// measuring, layout, viewport checks and per-frame easing.
        /// </summary>
        private bool _isAnimatingColumns = false;
        /// <summary>
        /// Index being dragged, or null when idle. IsDragging and the skip of the dragged item in
        /// MeasureInternal both depend on it.
        /// </summary>
        private int? _draggingRowColumn;
        /// <summary>
        /// Slot the dragged item would land in if dropped now. The drop animations sum sizes up to
        /// this slot.
        /// </summary>
        private int _dropTargetRowColumn;
        /// <summary>
        /// Width or height of the dragged item. Every displaced neighbour moves by this length per
        /// slot, not by its own size.
        /// </summary>
        private double _displacementLength;

        private const double DRAGGING_SHADOW_BLUR_RADIUS = 9;
        private const double DRAGGING_SHADOW_OPACITY = 0.7f;
        /// <summary>
        /// Divisor used by the per-frame easing, so each frame covers one sixth of the remaining
        /// distance.
        /// </summary>
        private const double DISPLACED_DECELERATION = 6;
        /// <summary>
        /// Z-order of the overlays, from lowest to highest: displaced views, displaced views
        /// landing in frozen slots, separators, the resize line, and the floating dragged copy on
        /// top.
        /// </summary>
        private const int DISPLACED_ZINDEX = 2;
        private const int DISPLACED_FROZEN_ZINDEX = 3;
        private const int FREEZING_SEPARATOR_ZINDEX = 4;
        private const int RESIZE_LINE_ZINDEX = 5;
        private const int DRAGGING_ZINDEX = 6;
        #endregion

        #region init

        /// <summary>
        /// Must run before any other member, because almost every method dereferences Grid and the
        /// child views created here. Only the three separators are added as children at this point.
        /// The resize line is added by ShowResizingLine, and the drag cover and floating copy are
        /// added only when a drag starts.
        /// </summary>
        internal void InitializeUI(C1GridControl grid)
        {
            Grid = grid;
            // create subviews

            // freezing lines
            this.TopFreezingSeparator = new GridFreezingSeparator
            {
                IsVertical = false
            };
            this.BottomFreezingSeparator = new GridFreezingSeparator
            {
                IsVertical = false
            };
            this.LeftFreezingSeparator = new GridFreezingSeparator
            {
                IsVertical = true
            };

            // User interaction is turned off on the layer as a whole.
            var view = this as FrameworkElement;
            view.SetUserInteractionEnabled(false);

            this.LeftFreezingSeparator.SetZIndex(FREEZING_SEPARATOR_ZINDEX);
            this.TopFreezingSeparator.SetZIndex(FREEZING_SEPARATOR_ZINDEX);
            this.BottomFreezingSeparator.SetZIndex(FREEZING_SEPARATOR_ZINDEX);

            // Each separator gets a TranslateTransform of its own instead of sharing one.
            this.LeftFreezingSeparator.RenderTransform = new TranslateTransform();
            this.TopFreezingSeparator.RenderTransform = new TranslateTransform();
            this.BottomFreezingSeparator.RenderTransform = new TranslateTransform();

            this.AddChild(this.LeftFreezingSeparator);
            this.AddChild(this.TopFreezingSeparator);
            this.AddChild(this.BottomFreezingSeparator);

            // Colour and visibility are set before the position. The position reads frozen sizes
            // through Adapter, so Grid must already be assigned.
            UpdateFreezingLinesBrushes();
            UpdateFreezingLinesVisibility();
            UpdateFreezingLinesPosition();

            ResizingLine = new C1Border();
            this.ResizingLine.SetZIndex(RESIZE_LINE_ZINDEX);
            UpdateResizingLineColor();

            DragCoverView = new C1Border();

            DraggingRowColumnView = new GridRowColumnView();
            // The layer's own RenderTransform is replaced with a ScaleTransform. UpdateZoom drives
            // it, which is why coordinates elsewhere are divided by ZoomScale.
            this.RenderTransform = new ScaleTransform();
            DraggingRowColumnView.InitializeUI(Grid);
            // The shadow colour comes from the theme's ForegroundBrush, so that brush must be a
            // SolidColorBrush here.
            DraggingRowColumnView.Effect = new DropShadowEffect
            {
                Color = (Grid.Theme.ForegroundBrush as SolidColorBrush).Color,
                Opacity = DRAGGING_SHADOW_OPACITY,
                Direction = 0,
                ShadowDepth = 0
            };
            // The blur starts at its full radius. Each drag start then animates it from zero back
            // up to full.
            SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS);
            DraggingRowColumnView.SetZIndex(DRAGGING_ZINDEX);
            UpdateDragCoverViewColor();
        }

        public bool IsDisposed { get; private set; }

        public void Dispose() 
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposed flag is set and OnRendering is unhooked even when disposing is false, so
        /// the render thread stops calling into this layer. Child views are disposed and references
        /// dropped only on the disposing path.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            IsDisposed = true;
            C1RenderThread.Rendering -= OnRendering;

            if (disposing)
            {
                (ResizingLine as C1View)?.Dispose();
                (DragCoverView as C1View)?.Dispose();
                DraggingRowColumnView?.Dispose();
                Grid = null;
                ResizingLine = null;
                DragCoverView = null;
                DraggingRowColumnView = null;
                (TopFreezingSeparator as C1View)?.Dispose();
                (BottomFreezingSeparator as C1View)?.Dispose();
                (LeftFreezingSeparator as C1View)?.Dispose();
                TopFreezingSeparator = null;
                BottomFreezingSeparator = null;
                LeftFreezingSeparator = null;
                _displacedRowsAndColumns?.Clear();
                _displacedRowsAndColumns = null;
            }
        }

        #endregion

        #region internal properties

        public C1GridControl Grid { get; private set; }

        /// <summary>
        /// Grid coordinates are divided by this value throughout to turn them into the layer's
        /// unscaled coordinates.
        /// </summary>
        double ZoomScale
        {
            get
            {
                return Grid.ZoomScale;
            }
        }

        double GridLinesWidth => Grid.GridLinesWidth;

        GridControlAdapter Adapter => Grid.Adapter;

        /// <summary>
        /// Setting a different value adds or removes the shared resize line and asks for a new
        /// arrange. Setting the same value does nothing, so the line is never added twice.
        /// </summary>
        internal int? ResizingColumn
        {
            get { return _resizingColumn; }
            set
            {
                if (_resizingColumn != value)
                {
                    _resizingColumn = value;
                    ShowResizingLine(_resizingColumn != null);
                    InvalidateArrange();
                }
            }
        }

        /// <summary>
        /// Works like ResizingColumn but for rows. Both properties share the same ResizingLine
        /// child, and Layout gives the column case priority.
        /// </summary>
        internal int? ResizingRow
        {
            get { return _resizingRow; }
            set
            {
                if (_resizingRow != value)
                {
                    _resizingRow = value;
                    ShowResizingLine(_resizingRow != null);
                    InvalidateArrange();
                }
            }
        }

        internal GridFreezingSeparator LeftFreezingSeparator { get; set; }
        internal GridFreezingSeparator TopFreezingSeparator { get; set; }
        internal GridFreezingSeparator BottomFreezingSeparator { get; set; }

        internal C1Border ResizingLine { get; private set; }
        internal C1Border DragCoverView { get; private set; }

        internal GridRowColumnView DraggingRowColumnView { get; set; }

        #endregion

        #region internal methods

        /// <summary>
        /// Only measure is invalidated here; WPF runs an arrange pass after any measure it
        /// invalidates.
        /// </summary>
        internal void InvalidateLayer()
        {
            InvalidateMeasure();
        }

        internal void UpdateZoom()
        {
            (this as FrameworkElement).SetRenderScale(ZoomScale);
        }

        /// <summary>
        /// Skipped during a drag, because OnRendering then animates the top or left separator
        /// itself. Each offset subtracts half a grid-line width so the line is centred on the
        /// boundary. The bottom offset is clamped so it never sits above the top one. For example,
        /// with frozen rows 60 high, a 1 px line, a 400 px viewport at zoom 1 and 40 px of bottom
        /// rows, the offsets are 59.5 and 359.5.
        /// </summary>
        internal void UpdateFreezingLinesPosition()
        {
            if (IsDragging)
            {
                return;
            }

            double w = Grid.GridLinesWidth;
            double topOffset = GetDisplacedFrozenHeight() - w / 2;
            double bottomOffset = Math.Max(topOffset, Grid.ScrollViewer.ViewportHeight / ZoomScale - GetDisplacedFrozenBottomHeight() - w / 2);
            double leftOffset = GetDisplacedFrozenWidth() - w / 2;

            LeftFreezingSeparator.Offset = leftOffset;
            TopFreezingSeparator.Offset = topOffset;
            BottomFreezingSeparator.Offset = bottomOffset;
        }

        /// <summary>
        /// Whether each separator is shown is decided entirely by the adapter.
        /// </summary>
        internal void UpdateFreezingLinesVisibility()
        {
            TopFreezingSeparator.SetVisible(Adapter.IsTopFreezingSeparatorVisible());
            BottomFreezingSeparator.SetVisible(Adapter.IsBottomFreezingSeparatorVisible());
            LeftFreezingSeparator.SetVisible(Adapter.IsLeftFreezingSeparatorVisible());
        }
        #endregion

        #region layout

        /// <summary>
        /// Asks no space from the parent panel. Children are sized from the grid viewport instead,
        /// and the size MeasureInternal returns is not used.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            MeasureInternal();
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Layout();
            return finalSize;
        }

        /// <summary>
        /// Computes everything in layer units along the drag axis. Despite its name, viewportStart
        /// holds the viewport length, viewportStartOffset holds the scroll offset, and viewportEnd
        /// is their sum. On the cross axis, crossLengthWithoutFrozen removes the top-left pane
        /// extent and is clamped at zero. For example, a column drag with a 500 px viewport height
        /// and a 30 px top-left pane gives cell panels 470 px high.
        /// </summary>
        private Size MeasureInternal()
        {
            var availableSize = new Size(Grid.ViewportWidth / ZoomScale, Grid.ViewportHeight / ZoomScale);

            Size bottomLeftPaneExtent = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);

            double viewportStart = (_isAnimatingColumns ? Grid.ViewportWidth : Grid.ViewportHeight) / ZoomScale;
            double viewportStartOffset = (_isAnimatingColumns ? Grid.HorizontalOffset : Grid.VerticalOffset) / ZoomScale;

            double viewportEnd = viewportStartOffset + viewportStart;
            double crossLength = (_isAnimatingColumns ? Grid.ViewportHeight : Grid.ViewportWidth) / ZoomScale;
            double crossLengthWithoutFrozen = Math.Max(0, crossLength - (_isAnimatingColumns ? bottomLeftPaneExtent.Height : bottomLeftPaneExtent.Width));
            double crossViewportOffet = (_isAnimatingColumns ? Grid.VerticalOffset : Grid.HorizontalOffset) / ZoomScale;

            // Recycling runs before the loop, so views that left the map or the viewport go back
            // to the pool and can be reused by GetOrCreateView in the same pass.
            RecycleUnusedColumnsAndRows(viewportStartOffset, viewportEnd);

            // measure static views
            Measure(DragCoverView, availableSize);
            Measure(this.TopFreezingSeparator, availableSize);
            Measure(this.BottomFreezingSeparator, availableSize);
            Measure(this.LeftFreezingSeparator, availableSize);

            // The floating copy is a child only while dragging, so it is measured only then.
            if (IsDragging)
            {
                Measure(DraggingRowColumnView, availableSize);
            }

            // measure rendered rows/columns
            foreach (var rowOrColumn in _displacedRowsAndColumns)
            {
                int pos = rowOrColumn.Key;
                // The dragged item has an entry in the map, but it is drawn by the floating copy,
                // not by a displaced view.
                if (pos == _draggingRowColumn)
                {
                    continue;
                }

                // Only displaced items that are visible get a view, which keeps the number of live
                // views bounded by the viewport.
                if (!IsInViewport(pos, rowOrColumn.Value, viewportStartOffset, viewportEnd))
                {
                    continue;
                }

                var rowColView = GetOrCreateView(_isAnimatingColumns, pos);

                // The pixel shift is count times the dragged item's length. For example, -1 × 80
                // gives -80, which is one slot back by the dragged item's size.
                rowColView.DisplacementCount = rowOrColumn.Value;
                rowColView.DisplacementOffset = rowOrColumn.Value * _displacementLength;

                if (_isAnimatingColumns)
                {
                    double crossSize = Adapter.GetColumnRenderWidth(pos);
                    // The cells panel starts at the cross-axis scroll offset so its cells scroll
                    // with the grid. Headers and footers start at zero and span the whole cross
                    // length.
                    rowColView.CellsPanel.Viewport = new Rect(0, crossViewportOffet, crossSize, crossLengthWithoutFrozen);
                    rowColView.HeadersPanel.Viewport = new Rect(0, 0, crossSize, crossLength);
                    rowColView.FootersPanel.Viewport = new Rect(0, 0, crossSize, crossLength);
                }
                else
                {
                    double crossSize = Adapter.GetRowRenderHeight(pos);
                    rowColView.CellsPanel.Viewport = new Rect(crossViewportOffet, 0, crossLengthWithoutFrozen, crossSize);
                    rowColView.HeadersPanel.Viewport = new Rect(0, 0, crossLength, crossSize);
                    rowColView.FootersPanel.Viewport = new Rect(0, 0, crossLength, crossSize);
                }

                Measure(rowColView, availableSize);
            }

            // Infinite sizes are reported as zero.
            return new Size(Double.IsFinite(availableSize.Width) ? availableSize.Width : 0, Double.IsFinite(availableSize.Height) ? availableSize.Height : 0);
        }

        private void Measure(FrameworkElement view, Size availableSize)
        {
            view.GetMeasureSize(availableSize, true, true);
        }

        /// <summary>
        /// Recycles a view in two cases: its index has no entry in the rebuilt map after a swap, or
        /// its displaced position has left the viewport. Views that were already recycled are
        /// visited as well; RecycleUnusedColumnRow ignores them.
        /// </summary>
        private void RecycleUnusedColumnsAndRows(double viewportStart, double viewportEnd)
        {
            var views = (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>();
            foreach (var rowColView in views)
            {
                if (!_displacedRowsAndColumns.TryGetValue(rowColView.Index, out int displacementCount))
                {
                    RecycleUnusedColumnRow(rowColView);
                }
                else if (!IsInViewport(rowColView.Index, displacementCount, viewportStart, viewportEnd))
                {
                    RecycleUnusedColumnRow(rowColView);
                }
            }
        }

        /// <summary>
        /// If the displaced slot lands in the leading frozen rows or columns, or, for rows only, in
        /// the frozen bottom rows, the item counts as visible because those panes do not scroll.
        /// Otherwise the item's original size is shifted by its displacement and tested for overlap
        /// with the viewport. For example, a row at 300 that is 20 high, with displacement -1 and
        /// length 25, spans 275 to 295.
        /// </summary>
        private bool IsInViewport(int originalIndex, int displacementCount, double viewportStart, double viewportEnd)
        {
            if (originalIndex + displacementCount < (_isAnimatingColumns ? Adapter.GetFrozenColumns() : Adapter.GetFrozenRows()) ||
               !_isAnimatingColumns && originalIndex + displacementCount >= (Adapter.RowsCount - Adapter.GetFrozenBottomRows()))
            {
                return true;
            }

            double offset = displacementCount * _displacementLength;
            double originalItemStart;
            double originalItemSize;
            
            if (_isAnimatingColumns)
            {
                originalItemStart = Adapter.GetColumnOffset(originalIndex);
                originalItemSize = Adapter.GetColumnRenderWidth(originalIndex);
            }
            else
            {
                originalItemStart = Adapter.GetRowOffset(originalIndex);
                originalItemSize = Adapter.GetRowRenderHeight(originalIndex);
            }
            var displacedItemStart = originalItemStart + offset;
            return displacedItemStart + originalItemSize > viewportStart && displacedItemStart < viewportEnd;
        }

        /// <summary>
        /// A view is hidden with zero alpha instead of being removed, so it can be reused without
        /// re-adding it. The IsRecycled guard stops a view from being queued twice and then handed
        /// out to two indexes.
        /// </summary>
        private void RecycleUnusedColumnRow(GridDisplacedRowColumnView rowColView)
        {
            if (!rowColView.IsRecycled)
            {
                (rowColView as FrameworkElement).SetAlpha(0);
                rowColView.IsRecycled = true;
                _recycledRowColViews.Enqueue(rowColView);
            }
        }

        /// <summary>
        /// First looks for a live view already showing this index. If there is none, it takes a
        /// pooled view, and otherwise creates a new one that starts clipped to an empty rectangle
        /// until OnRendering sets a real clip. SetData runs on every call, whichever path supplied
        /// the view.
        /// </summary>
        private GridDisplacedRowColumnView GetOrCreateView(bool isColumn, int index)
        {
            var result = (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>().FirstOrDefault(child => child.Index == index && !child.IsRecycled);
            if (result == null)
            {
                if (_recycledRowColViews.Count > 0)
                {
                    result = _recycledRowColViews.Dequeue();
                    result.IsRecycled = false;
                    // Clearing the current offset makes Layout seed it again from this index's
                    // original position, so a reused view eases in from there and not from where
                    // its previous index sat.
                    result.CurrentAbsoluteOffset = null;
                    (result as FrameworkElement).SetAlpha(1);
                }
                else
                {
                    result = new GridDisplacedRowColumnView();
                    result.InitializeUI(Grid);
                    (result as FrameworkElement).SetClipToRect(new Rect(0, 0, 0, 0));
                    this.AddChild(result);
                }
            }

            result.SetData(isColumn, index, 1);

            return result;
        }

        private void Layout()
        {
            var availableSize = new Size(Grid.ViewportWidth / ZoomScale, Grid.ViewportHeight / ZoomScale);

            double gridLinesWidth = Grid.GridLinesWidth;

            // layout freezing lines
            Arrange(this.TopFreezingSeparator, new Rect(0, 0, availableSize.Width, gridLinesWidth));
            Arrange(this.BottomFreezingSeparator, new Rect(0, 0, availableSize.Width, gridLinesWidth));
            Arrange(this.LeftFreezingSeparator, new Rect(0, 0, gridLinesWidth, availableSize.Height));

            double vOffset = Grid.VerticalOffset / ZoomScale;
            double hOffset = Grid.HorizontalOffset / ZoomScale;

            // The line sits on the boundary after the resized item: the offset of index + 1, minus
            // half the line width, minus the scroll offset unless the item is frozen. For example,
            // with column 3 at 240, a 1 px line and a 100 px scroll, the line is at 139.5.
            if (ResizingColumn != null)
            {
                bool frozen = ResizingColumn < Adapter.GetFrozenColumns();
                double lineOffset = Adapter.GetColumnOffset(ResizingColumn.Value + 1) - GridLinesWidth / 2 - (frozen ? 0 : hOffset);
                Arrange(ResizingLine, new Rect(lineOffset, 0, GridLinesWidth, availableSize.Height));
            }
            else if (ResizingRow != null)
            {
                bool frozen = ResizingRow < Adapter.GetFrozenRows();
                double lineOffset = Adapter.GetRowOffset(ResizingRow.Value + 1)  - GridLinesWidth / 2 - (frozen ? 0 : vOffset);
                Arrange(ResizingLine, new Rect(0, lineOffset, availableSize.Width, GridLinesWidth));
            }


            // layout dragging row/column and displaced rows/columns
            if (_minDisplacedRowColumn >= 0)
            {
                var rowColViews = (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>().ToArray();

                // Rectangle of the dragged item in content coordinates, taken from its cells
                // display range.
                Rect draggingRect = new Rect(new Point(Adapter.GetColumnOffset(DraggingRowColumnView.CellsPanel.DisplayRange.Column), Adapter.GetRowOffset(DraggingRowColumnView.CellsPanel.DisplayRange.Row)), Adapter.GetExtentSize(DraggingRowColumnView.CellsPanel.DisplayRange));

                Rect backgroundRect;
                Rect dragViewRect;

                if (_isAnimatingColumns)
                {
                    // The cover spans the screen positions of the touched range min..max, clamped
                    // to zero length. Because it takes the grid's background, the original cells
                    // under the moving views are hidden.
                    double nonFrozenOffset = Adapter.GetColumnOffset(_minDisplacedRowColumn);
                    double nonFrozenEnd = nonFrozenOffset + Adapter.GetColumnOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);

                    double nonFrozenScreenOffset = Grid.ConvertToScreenOffsetX(nonFrozenOffset, true) / Grid.ZoomScale;
                    double nonFrozenScreenEnd = Grid.ConvertToScreenOffsetX(nonFrozenEnd, true) / Grid.ZoomScale;

                    backgroundRect = new Rect(nonFrozenScreenOffset, 0, Math.Max(0, nonFrozenScreenEnd - nonFrozenScreenOffset), availableSize.Height);
                    // Only the size of this rectangle is used below. The floating copy's position
                    // along the drag axis comes from its render translate.
                    dragViewRect = new Rect(0, draggingRect.Y - vOffset, draggingRect.Width, draggingRect.Height);
                }
                else
                {
                    double nonFrozenOffset = Adapter.GetRowOffset(_minDisplacedRowColumn);
                    double nonFrozenEnd = nonFrozenOffset + Adapter.GetRowOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);

                    double nonFrozenScreenOffset = Grid.ConvertToScreenOffsetY(nonFrozenOffset, true) / Grid.ZoomScale;
                    double nonFrozenScreenEnd = Grid.ConvertToScreenOffsetY(nonFrozenEnd, true) / Grid.ZoomScale;

                    backgroundRect = new Rect(0, nonFrozenScreenOffset, availableSize.Width, Math.Max(0, nonFrozenScreenEnd - nonFrozenScreenOffset));
                    dragViewRect = new Rect(draggingRect.X - hOffset, 0, draggingRect.Width, draggingRect.Height);
                }

                Arrange(DragCoverView, backgroundRect);
                
                if (_isAnimatingColumns)
                {
                    // The floating copy is arranged at the origin with full cross length;
                    // UpdateColumnDraggingOffset and UpdateRowDraggingOffset then move it.
                    Arrange(DraggingRowColumnView, new Rect(0, 0, dragViewRect.Width, availableSize.Height));
                }
                else
                {
                    Arrange(DraggingRowColumnView, new Rect(0, 0, availableSize.Width, dragViewRect.Height));
                }

                // Each displaced view is arranged at the origin at its own item size. Its real
                // position is applied per frame in OnRendering through Offset.
                foreach (var rowColView in rowColViews)
                {
                    Rect rect;
                    double rowOffset;
                    
                    if (_isAnimatingColumns)
                    {
                        rect = new Rect(new Point(), new Size(Adapter.GetColumnRenderWidth(rowColView.Index), availableSize.Height));
                        rowOffset = Grid.Adapter.GetColumnOffset(rowColView.Index);
                    }
                    else
                    {
                        rect = new Rect(new Point(), new Size(availableSize.Width, Adapter.GetRowRenderHeight(rowColView.Index)));
                        rowOffset = Grid.Adapter.GetRowOffset(rowColView.Index);
                    }

                    Arrange(rowColView, rect);
                    // The target is the original content offset plus the displacement in pixels;
                    // OnRendering eases CurrentAbsoluteOffset toward it.
                    rowColView.TargetAbsoluteOffset = rowOffset + rowColView.DisplacementOffset;
                    rowColView.CrossOffset = _isAnimatingColumns ? vOffset : hOffset;
                    (rowColView as FrameworkElement).SetZIndex(rowColView.TargetFrozen ? DISPLACED_FROZEN_ZINDEX : DISPLACED_ZINDEX);
                    // A view with no current offset starts at its original slot, so it visibly
                    // slides to its new slot instead of jumping there.
                    if (rowColView.CurrentAbsoluteOffset == null)
                    {
                        rowColView.CurrentAbsoluteOffset = rowOffset;
                    }
                }
            }
        }

        private static void Arrange(FrameworkElement view, Rect rect)
        {
            view.Arrange(rect);
        }

        /// <summary>
        /// Runs once per rendered frame while a drag is active. It first eases the leading
        /// separator toward the summed size of whatever items now occupy the frozen slots, so the
        /// separator slides when a frozen item is swapped for one of a different size. It then
        /// eases every displaced view the same way and sets its clip.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            double freezeSize = _isAnimatingColumns ? GetDisplacedFrozenWidth() : GetDisplacedFrozenHeight();
            double offset = (_isAnimatingColumns ? LeftFreezingSeparator.Offset : TopFreezingSeparator.Offset) ?? freezeSize;
            double delta = freezeSize - offset;
            // Each frame moves one sixth of the remaining gap and snaps once within one unit. For
            // example, going from 0 toward 60 gives 10, then 18.3, and so on, until it snaps to
            // 60.
            var newOffset = Math.Abs(delta) > 1 ? offset + (delta / DISPLACED_DECELERATION) : freezeSize;
            if (_isAnimatingColumns)
            {
                LeftFreezingSeparator.Offset = newOffset;
            }
            else
            {
                TopFreezingSeparator.Offset = newOffset;
            }

            var rowColViews = (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>();

            foreach (var rowColView in rowColViews)
            {
                // A missing current offset counts as already at the target, so there is no jump.
                double currentAbsoluteOffset = rowColView.CurrentAbsoluteOffset ?? rowColView.TargetAbsoluteOffset;
                double targetAbsolutOffset = rowColView.TargetAbsoluteOffset;
                delta = targetAbsolutOffset - currentAbsoluteOffset;
                double newOffsetX = Math.Abs(delta) > 1 ? currentAbsoluteOffset + (delta / DISPLACED_DECELERATION) : targetAbsolutOffset;
                rowColView.CurrentAbsoluteOffset = newOffsetX;

                // The eased content offset is converted to a screen offset with the flag set to
                // false and scaled into layer units.
                double screenOffset = _isAnimatingColumns ? Grid.ConvertToScreenOffsetX(newOffsetX, false) / Grid.ZoomScale : Grid.ConvertToScreenOffsetY(newOffsetX, false) / Grid.ZoomScale;
                rowColView.Offset = screenOffset;

                // set cliprect
                if (!rowColView.TargetFrozen)
                {
                    if (_isAnimatingColumns)
                    {
                        double x = Grid.ConvertToScreenOffsetX(newOffsetX, true) / Grid.ZoomScale - rowColView.Offset;
                        double width = Grid.ConvertToScreenOffsetX(newOffsetX + (rowColView as FrameworkElement).GetActualWidth(), true) / Grid.ZoomScale - rowColView.Offset;
                        (rowColView as FrameworkElement)
                            .SetClipToRect(new Rect(x, 0, Math.Max(0, width - x), (rowColView as FrameworkElement).GetActualHeight()));
                    }
                    else
                    {
                        double y = Grid.ConvertToScreenOffsetY(newOffsetX, true) / Grid.ZoomScale - rowColView.Offset;
                        double height = Grid.ConvertToScreenOffsetY(newOffsetX + (rowColView as FrameworkElement).GetActualHeight(), true) / Grid.ZoomScale - rowColView.Offset;
                        (rowColView as FrameworkElement)
                            .SetClipToRect(new Rect(0, y, (rowColView as FrameworkElement).GetActualWidth(), Math.Max(0, height - y)));
                    }
                }
                else
                {
                    (rowColView as FrameworkElement)
                        .SetClipToRect(null);
                }
            }
        }

        /// <summary>
        /// Sums the widths of the columns that currently occupy each frozen slot. For example, with
        /// one frozen column and column 3 dragged to slot 0, slot 0 maps back to column 3, so
        /// column 3's width is used.
        /// </summary>
        private double GetDisplacedFrozenWidth()
        {
            double result = 0;

            for (int i = 0; i < Adapter.GetFrozenColumns(); i++)
            {
                int displacedColumn = GetDisplacedRowColumnAtIndex(i);
                result += Adapter.GetColumnRenderWidth(displacedColumn);
            }

            return result;
        }

        /// <summary>
        /// Same as the width version, for the leading frozen rows.
        /// </summary>
        private double GetDisplacedFrozenHeight()
        {
            double result = 0;

            for (int i = 0; i < Adapter.GetFrozenRows(); i++)
            {
                int displacedRow = GetDisplacedRowColumnAtIndex(i);
                result += Adapter.GetRowRenderHeight(displacedRow);
            }

            return result;
        }

        /// <summary>
        /// Walks the frozen bottom slots from RowsCount - 1 upward and sums the heights of the rows
        /// now in them.
        /// </summary>
        private double GetDisplacedFrozenBottomHeight()
        {
            double result = 0;

            for (int i = 1; i <= Adapter.GetFrozenBottomRows(); i++)
            {
                int displacedRow = GetDisplacedRowColumnAtIndex(Adapter.RowsCount - i);
                result += Adapter.GetRowRenderHeight(displacedRow);
            }

            return result;
        }

        internal int GetMinDisplacedRowColumn()
        {
            return _minDisplacedRowColumn;
        }

        /// <summary>
        /// Reverse of the displacement map: returns the original index whose shifted slot equals
        /// index. When no entry matches, including when no drag is active and the range is -1..-1,
        /// it returns index unchanged.
        /// </summary>
        internal int GetDisplacedRowColumnAtIndex(int index)
        {
            for (int i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                if (_displacedRowsAndColumns.TryGetValue(i, out int displacement) && i + displacement == index)
                {
                    return i;
                }
            }
            return index;
        }
        #endregion

        #region resizing

        internal void UpdateResizingLineColor()
        {
            // Uses the selection adorner brush when set, otherwise the theme accent.
            ResizingLine.Background = Grid.SelectionAdornerBorderBrush ?? Grid.Theme.AccentBackground;
        }

        /// <summary>
        /// Rows and columns share this one line, so it is added or removed as a child and not
        /// recreated.
        /// </summary>
        void ShowResizingLine(bool visible)
        {
            if (visible)
            {
                this.AddChild(this.ResizingLine);
                InvalidateArrange();
            }
            else
            {
                this.RemoveChild(this.ResizingLine);
            }
        }
        #endregion

        #region dragging

        bool IsDragging => _draggingRowColumn != null;

        /// <summary>
        /// The cover and the floating copy are children only while a drag is in progress.
        /// </summary>
        private void AddDraggingElements()
        {
            this.AddChild(DragCoverView);
            this.AddChild(DraggingRowColumnView);
        }

        /// <summary>
        /// Empties the pool and removes every displaced view, so the next drag starts with fresh
        /// views. The list is copied with ToArray before removal so the collection is not changed
        /// while it is read.
        /// </summary>
        private void RemoveDraggingElements()
        {
            this.RemoveChild(DragCoverView);
            this.RemoveChild(DraggingRowColumnView);
            _recycledRowColViews.Clear();
            foreach (var child in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>().ToArray())
            {
                this.RemoveChild(child);
            }
        }

        /// <summary>
        /// Both take the grid background, so the cover hides cells under the moving views and the
        /// floating copy is opaque.
        /// </summary>
        internal void UpdateDragCoverViewColor()
        {
            DragCoverView.Background = Grid.Background;
            DraggingRowColumnView.Background = Grid.Background;
        }

        /// <summary>
        /// During a drag, the drag views' panel viewports are updated before measure is requested.
        /// Otherwise the separators are repositioned directly, which during a drag is left to
        /// OnRendering.
        /// </summary>
        internal void InvalidateViewport()
        {
            if (IsDragging)
            {
                UpdateViewport();
                InvalidateLayer();
            }
            else
            {
                InvalidateLayer();
                UpdateFreezingLinesPosition();
            }
        }

        /// <summary>
        /// Gives the floating copy and every displaced view the same panel viewports. The cells
        /// panel is offset by the cross-axis scroll and sized to the non-frozen cross area, with
        /// both top-left and bottom-left extents removed. Headers and footers span the full cross
        /// length, and the main-axis size is the dragged range's full extent. MeasureInternal later
        /// replaces these with each item's own size for the displaced views it measures.
        /// </summary>
        internal void UpdateViewport()
        {
            if (Grid.ScrollViewer != null && IsDragging)
            {
                Size topLeftExtent = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
                Size bottomLeftExtent = Adapter.GetExtentSize(Grid.BottomLeftPanel.DisplayRange);

                double availableWidth = Grid.ViewportWidth / ZoomScale;
                double nonFrozenWidth = Math.Max(0, availableWidth - topLeftExtent.Width);

                double availableHeight = Grid.ViewportHeight / ZoomScale;
                double nonFrozenHeight = Math.Max(0, availableHeight - topLeftExtent.Height - bottomLeftExtent.Height);

                double vOffset = Grid.VerticalOffset / ZoomScale;
                double hOffset = Grid.HorizontalOffset / ZoomScale;

                if (_isAnimatingColumns)
                {
                    double totalWidth = Adapter.GetExtentWidth(DraggingRowColumnView.CellsPanel.DisplayRange);
                    DraggingRowColumnView.CellsPanel.Viewport = new Rect(0, vOffset, totalWidth, nonFrozenHeight);
                    DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, totalWidth, availableHeight);
                    DraggingRowColumnView.FootersPanel.Viewport = new Rect(0, 0, totalWidth, availableHeight);
                    DraggingRowColumnView.CrossOffset = vOffset;

                    foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                    {
                        rowColView.CellsPanel.Viewport = new Rect(0, vOffset, totalWidth, nonFrozenHeight);
                        rowColView.HeadersPanel.Viewport = new Rect(0, 0, totalWidth, availableHeight);
                        rowColView.FootersPanel.Viewport = new Rect(0, 0, totalWidth, availableHeight);
                        rowColView.CrossOffset = vOffset;
                    }
                }
                else
                {
                    double totalHeight = Adapter.GetExtentHeight(DraggingRowColumnView.CellsPanel.DisplayRange);
                    DraggingRowColumnView.CellsPanel.Viewport = new Rect(hOffset, 0, nonFrozenWidth, totalHeight);
                    DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, availableWidth, totalHeight);
                    DraggingRowColumnView.FootersPanel.Viewport = new Rect(0, 0, availableWidth, totalHeight);
                    DraggingRowColumnView.CrossOffset = hOffset;

                    foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                    {
                        rowColView.CellsPanel.Viewport = new Rect(hOffset, 0, nonFrozenWidth, totalHeight);
                        rowColView.HeadersPanel.Viewport = new Rect(0, 0, availableWidth, totalHeight);
                        rowColView.FootersPanel.Viewport = new Rect(0, 0, availableWidth, totalHeight);
                        rowColView.CrossOffset = hOffset;
                    }
                }
            }
        }

        /// <summary>
        /// This method and the ones after it forward a grid change to the floating copy and the
        /// displaced views only while dragging, and request a new measure first so layout picks up
        /// the change.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            if (IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.UpdateDisplayRanges();
                foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                {
                    rowColView.UpdateDisplayRanges();
                }
            }
        }

        internal void Refresh(GridControlRange range = null, bool recycleCells = true)
        {
            if (IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.Refresh(range, recycleCells);
                foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                {
                    rowColView.Refresh(range, recycleCells);
                }
            }
        }

        internal void MoveRows(GridControlRange range, int count)
        {
            if (IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.MoveRows(range, count);
                foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                {
                    rowColView.MoveRows(range, count);
                }
            }
        }

        internal void MoveColumns(GridControlRange range, int count)
        {
            if (IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.MoveColumns(range, count);
                foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                {
                    rowColView.MoveColumns(range, count);
                }
            }
        }

        internal void Freeze(GridControlRange range)
        {
            if (IsDragging)
            {
                DraggingRowColumnView.Freeze(range);

                foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                {
                    rowColView.Freeze(range);
                }
            }
        }

        /// <summary>
        /// Unlike Freeze, this has no dragging check and always reaches the floating copy, which
        /// exists from InitializeUI on.
        /// </summary>
        internal void Unfreeze()
        {
            DraggingRowColumnView.Unfreeze();
            foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
            {
                rowColView.Unfreeze();
            }
        }

        /// <summary>
        /// A lazy iterator: IsDragging is checked when enumeration starts, and nothing is yielded
        /// outside a drag.
        /// </summary>
        internal IEnumerable<FrameworkElement> GetAllCells()
        {
            if (IsDragging)
            {
                foreach (var cell in DraggingRowColumnView.GetAllCells())
                {
                    yield return cell;
                }
                foreach (var rowColView in (this as FrameworkElement).Children().OfType<GridDisplacedRowColumnView>())
                {
                    foreach (var cell in rowColView.GetAllCells())
                    {
                        yield return cell;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the axis, then collapses the range and the drop target onto the dragged column, so
        /// nothing is displaced until the first swap. Elements are added before SetData and
        /// UpdateViewport configure them. UpdateLayout then forces a synchronous layout pass before
        /// the frame handler is hooked. The shadow animation's task is not awaited, so this method
        /// returns while the blur grows over 300 ms.
        /// </summary>
        internal void StartDraggingColumn(int col)
        {
            _isAnimatingColumns = true;
            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = col;

            AddDraggingElements();

            DraggingRowColumnView.SetData(true, col, 1);

            UpdateViewport();

            UpdateLayout();
            InvalidateLayer();

            C1RenderThread.Rendering += OnRendering;

            C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleIn,
                p =>
                {
                    SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)p);
                }
            );
        }

        /// <summary>
        /// Row counterpart of StartDraggingColumn, with the same order of steps.
        /// </summary>
        internal void StartDraggingRow(int row)
        {
            _isAnimatingColumns = false;
            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = row;

            AddDraggingElements();

            DraggingRowColumnView.SetData(false, row, 1);

            UpdateViewport();

            UpdateLayout();
            InvalidateLayer();

            C1RenderThread.Rendering += OnRendering;

            C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleIn,
                p =>
                {
                    SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)p);
                }
            );
        }

        /// <summary>
        /// The offset arrives in zoomed grid units and is divided by ZoomScale before it is applied
        /// as an X translate on the floating copy.
        /// </summary>
        internal void UpdateColumnDraggingOffset(double offset)
        {
            (DraggingRowColumnView as FrameworkElement).SetRenderTranslateX(offset / ZoomScale);
        }

        internal void UpdateRowDraggingOffset(double offset)
        {
            (DraggingRowColumnView as FrameworkElement).SetRenderTranslateY(offset / ZoomScale);
        }

        /// <summary>
        /// Requires an active drag, since it reads _draggingRowColumn.Value. The min..max range
        /// only grows during a drag, so items touched earlier but now back in place get a 0 entry
        /// and their views ease home. For example, after going from column 5 to 7 and then to 3,
        /// the map is {3:+1, 4:+1, 5:-2, 6:0, 7:0}. Because the target always extends the range,
        /// the drop target never falls below the minimum.
        /// </summary>
        internal void SwapColumns(int targetCol)
        {
            int movedCol = _draggingRowColumn.Value;

            if (targetCol < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetCol;
            }
            if (targetCol > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetCol;
            }

            _displacedRowsAndColumns.Clear();
            _displacementLength = Adapter.GetColumnRenderWidth(movedCol);

            int movedByCells = targetCol - movedCol;
            int otherCellsOffset = -Math.Sign(movedByCells);

            int minIndex = Math.Min(targetCol, movedCol);
            int maxIndex = Math.Max(targetCol, movedCol);

            for (int i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                _displacedRowsAndColumns[i] = i == movedCol ? movedByCells : (i < minIndex || i > maxIndex) ? 0 : otherCellsOffset;
            }
            _dropTargetRowColumn = targetCol;
            InvalidateViewport();
        }

        /// <summary>
        /// Row counterpart of SwapColumns: the same map rebuild, with the dragged row's height as
        /// the slot length.
        /// </summary>
        internal void SwapRows(int targetRow)
        {
            int movedRow = _draggingRowColumn.Value;

            if (targetRow < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetRow;
            }
            if (targetRow > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetRow;
            }

            _displacedRowsAndColumns.Clear();
            _displacementLength = Adapter.GetRowRenderHeight(movedRow);

            int movedByCells = targetRow - movedRow;
            int otherCellsOffset = -Math.Sign(movedByCells);

            int minIndex = Math.Min(targetRow, movedRow);
            int maxIndex = Math.Max(targetRow, movedRow);

            for (int i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                _displacedRowsAndColumns[i] = i == movedRow ? movedByCells : (i < minIndex || i > maxIndex) ? 0 : otherCellsOffset;
            }
            _dropTargetRowColumn = targetRow;
            InvalidateViewport();
        }

        /// <summary>
        /// The landing x is the offset of the range start plus the widths of the columns now in
        /// slots min up to the drop target minus one. For example, with min 2, drop 4 and columns 3
        /// and 4 (widths 80 and 60) moved into slots 2 and 3, it is offset(2) + 140. The translate
        /// then animates there over 300 ms while the shadow fades to zero.
        /// </summary>
        internal Task DropColumnAsync()
        {
            double nextHeaderOffset = Adapter.GetColumnOffset(_minDisplacedRowColumn) + Enumerable.Range(_minDisplacedRowColumn, _dropTargetRowColumn - _minDisplacedRowColumn).Sum(index =>
            {
                int rowIndex = GetDisplacedRowColumnAtIndex(index);
                return Adapter.GetColumnRenderWidth(rowIndex);
            });
            double currentX = (DraggingRowColumnView as FrameworkElement).GetRenderTranslateX();

            // Frozen slots do not scroll, so the scroll offset is subtracted only for a non-frozen
            // landing slot.
            if (_dropTargetRowColumn >= Adapter.GetFrozenColumns())
            {
                nextHeaderOffset -= Grid.HorizontalOffset / ZoomScale;
            }

            // need to scale the offset BEFORE making the diff!
            double delta = nextHeaderOffset - currentX;

            var currentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);

            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut,
                p =>
                {
                    var newOffset = currentX + p * delta;
                    (DraggingRowColumnView as FrameworkElement).SetRenderTranslateX(newOffset);
                    SetDraggingRowColumnShadowRadius(DraggingRowColumnView, currentShadow * (1f - (float)p));
                });
        }

        /// <summary>
        /// Same landing computation as for columns, but the content offset is converted with
        /// ConvertToScreenOffsetY(..., true) instead of subtracting the scroll offset directly.
        /// </summary>
        internal Task DropRowAsync()
        {
            double nextHeaderOffset = Adapter.GetRowOffset(_minDisplacedRowColumn) + Enumerable.Range(_minDisplacedRowColumn, _dropTargetRowColumn - _minDisplacedRowColumn).Sum(index =>
            {
                int rowIndex = GetDisplacedRowColumnAtIndex(index);
                return Adapter.GetRowRenderHeight(rowIndex);
            });
            double currentY = (DraggingRowColumnView as FrameworkElement).GetRenderTranslateY();
            var screenOffset = Grid.ConvertToScreenOffsetY(nextHeaderOffset, true) / ZoomScale;

            // need to scale the offset BEFORE making the diff!
            double delta = screenOffset - currentY;

            var currentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);

            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut,
                p =>
                {
                    var newOffset = currentY + p * delta;
                    (DraggingRowColumnView as FrameworkElement).SetRenderTranslateY(newOffset);
                    SetDraggingRowColumnShadowRadius(DraggingRowColumnView, currentShadow * (1f - (float)p));
                });
        }

        /// <summary>
        /// OnRendering is unhooked first, so no frame runs against the cleared state. Resetting the
        /// range to -1 makes Layout skip drag arrangement. The floating copy's translate is reset
        /// to zero, the drag children are removed, and the floating copy's cells and headers panels
        /// are refreshed.
        /// </summary>
        internal void StopDragging()
        {
            C1RenderThread.Rendering -= OnRendering;

            _draggingRowColumn = null;
            _displacedRowsAndColumns.Clear();
            _minDisplacedRowColumn = _maxDisplacedRowColumn = -1;

            (DraggingRowColumnView as FrameworkElement).SetRenderTranslate(0, 0);

            RemoveDraggingElements();

            DraggingRowColumnView.CellsPanel.Refresh(null, true);
            DraggingRowColumnView.HeadersPanel.Refresh(null, true);
        }

        private double GetDraggingRowColumnShadowRadius(FrameworkElement view)
        {
            // Falls back to the full radius when the effect is not a DropShadowEffect.
            return (view as FrameworkElement).Effect is DropShadowEffect effect ? effect.BlurRadius : DRAGGING_SHADOW_BLUR_RADIUS;
        }

        /// <summary>
        /// Depends on the DropShadowEffect set in InitializeUI still being in place.
        /// </summary>
        private void SetDraggingRowColumnShadowRadius(FrameworkElement view, double blurRadius)
        {
            ((view as FrameworkElement).Effect as DropShadowEffect).BlurRadius = blurRadius;
        }

        /// <summary>
        /// All three separators use the frozen-lines brush when it is set, otherwise the ordinary
        /// grid-lines brush.
        /// </summary>
        internal void UpdateFreezingLinesBrushes()
        {
            LeftFreezingSeparator.Background = Grid.FrozenLinesBrush ?? Grid.GridLinesBrush;
            TopFreezingSeparator.Background = Grid.FrozenLinesBrush ?? Grid.GridLinesBrush;
            BottomFreezingSeparator.Background = Grid.FrozenLinesBrush ?? Grid.GridLinesBrush;
        }

        #endregion
    }
}
