/*
 * Draws the overlay used while resizing or drag-reordering grid rows and columns: two freezing
 * separators, a resizing guideline, a cover over the span the drag disturbs, a floating proxy of
 * the dragged item, and pooled views of the items it pushes aside. A drag starts with
 * StartDraggingColumn or StartDraggingRow, which set the shared index fields and hook OnRendering.
 * Each SwapColumns or SwapRows call rebuilds the index-to-displacement map, and MeasureInternal
 * and Layout turn that map into views and target offsets. OnRendering then eases every displaced
 * view and the frozen separator toward its target on each frame. DropColumnAsync or DropRowAsync
 * animates the proxy into its slot, and StopDragging then unhooks the frame handler and clears the
 * drag state. Sizes and offsets are divided by ZoomScale because UpdateZoom scales the whole layer
 * back up.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Threading.Tasks;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    public class GridManipulationLayer : Panel, IDisposable
    {
        #region data

        /// <summary>
        /// The blur radius of the drop shadow effect applied to a dragged row/column.
        /// </summary>
        const double DRAGGING_SHADOW_BLUR_RADIUS = 9d;

        /// <summary>
        /// The opacity of the drop shadow effect applied to a dragged row/column.
        /// </summary>
        const double DRAGGING_SHADOW_OPACITY = 0.7f;

        /// <summary>
        /// The speed of animating displaced cells & headers.
        /// </summary>
        const double DISPLACED_DECELERATION = 6;

        /// <summary>
        /// The Z-index of a displaced cell/header block.
        /// </summary>
        const int DISPLACED_ZINDEX = 2;

        /// <summary>
        /// The Z-index of a displaced frozen cell/header block.
        /// </summary>
        const int DISPLACED_FROZEN_ZINDEX = 3;

        /// <summary>
        /// The Z-index of a freezing separator.
        /// </summary>
        const int FREEZING_SEPARATOR_ZINDEX = 4;

        /// <summary>
        /// The Z-index of a resizing line.
        /// </summary>
        const int RESIZE_LINE_ZINDEX = 5;

        /// <summary>
        /// The Z-index of a dragged row or column.
        /// </summary>
        const int DRAGGING_ZINDEX = 6;

        /// <summary>
        /// Stays -1 while no drag runs; StopDragging resets it, and Layout skips all drag
        /// arrangement while it is negative. A drag start sets both bounds to the dragged index,
        /// and swaps only ever widen the range, so it covers every slot the drag has passed.
        /// </summary>
        private int _minDisplacedRowColumn = -1;     // For Column Dragging, this is the index of the left-most column that will be displaced by the dragging's drop target column.
        private int _maxDisplacedRowColumn = -1;     // For Column Dragging, this is the index of the right-most column that will be displaced by the dragging's drop target column.

        /// <summary>
        /// Pool of displaced views hidden with alpha 0 after leaving the viewport. They remain
        /// children of the panel, and GetOrCreateView dequeues them before creating new views.
        /// RemoveDraggingElements empties the pool when the drag ends.
        /// </summary>
        private Queue<GridDisplacedRowColumnView> _recycledRowColViews = new Queue<GridDisplacedRowColumnView>();
        /// <summary>
        /// Maps an original row or column index to how many slots it is shifted. The dragged index
        /// gets the full signed distance to the drop target, indexes in between get -1 or +1, and
        /// the rest of the touched range gets 0. It is rebuilt from scratch on every swap.
        /// </summary>
        private Dictionary<int, int> _displacedRowsAndColumns = new Dictionary<int, int>();

        /// <summary>
        /// Layout checks the column first, so while both are set only the column guideline is
        /// positioned.
        /// </summary>
        private int? _resizingColumn;
        private int? _resizingRow;

        /// <summary>
        /// Set by StartDraggingColumn or StartDraggingRow and read by measure, layout and
        /// OnRendering to choose column or row geometry; it keeps its last value after
        /// StopDragging.
        /// </summary>
        private bool _isAnimatingColumns; // Indicates whether column or row are being animated. true for Column Drag. false for Row Drag.
        /// <summary>
        /// Original index of the dragged item, or null when no drag runs. IsDragging tests this
        /// field, and most update and forwarding calls do nothing while it is null.
        /// </summary>
        private int? _draggingRowColumn;
        /// <summary>
        /// Slot the dragged item would land in right now; the drop methods sum sizes up to this
        /// slot to find the landing offset.
        /// </summary>
        private int _dropTargetRowColumn;
        /// <summary>
        /// Width or height of the dragged item in unscaled units. A displaced view moves by its
        /// displacement count times this length, because pushing a neighbour aside shifts it by
        /// exactly the dragged item's size.
        /// </summary>
        private double _displacementLength;
        #endregion

        #region ctor

        /// <summary>
        /// Must run before any other member, since nearly every method reads Grid, Adapter or the
        /// child views created here. The separators become children now and stay children for the
        /// layer's lifetime. The resizing line, the cover and the proxy are only created here; they
        /// are added as children later, while resizing or dragging.
        /// </summary>
        internal void InitializeUI(C1GridControl grid)
        {
            Grid = grid;
            HorizontalFreezingSeparator = new GridFreezingSeparator { IsVertical = false };
            VerticalFreezingSeparator = new GridFreezingSeparator { IsVertical = true };
            this.SetUserInteractionEnabled(false);

            // Z-indexes stack the overlay from bottom to top: displaced blocks (2), displaced
            // frozen blocks (3), separators (4), resizing line (5) and dragged proxy (6). The
            // proxy therefore draws over everything it passes.
            this.VerticalFreezingSeparator.SetZIndex(FREEZING_SEPARATOR_ZINDEX);
            this.HorizontalFreezingSeparator.SetZIndex(FREEZING_SEPARATOR_ZINDEX);
            (VerticalFreezingSeparator).RenderTransform = new TranslateTransform();
            (HorizontalFreezingSeparator).RenderTransform = new TranslateTransform();

            this.AddChild(VerticalFreezingSeparator);
            this.AddChild(HorizontalFreezingSeparator);

            // Separator brush, visibility and position are set before the first drag; the position
            // call works here because the drag fields still hold their idle values.
            UpdateFreezingLinesBrushes();
            UpdateFreezingLinesVisibility();
            UpdateFreezingLinesPosition();

            ResizingLine = new C1Border();
            ResizingLine.SetZIndex(RESIZE_LINE_ZINDEX);

            UpdateResizingLineColor();

            DragCoverView = new C1Border();
            DraggingRowColumnView = new GridRowColumnView();

            // ScaleTransform starts at identity, and UpdateZoom later sets it to the grid's zoom.
            RenderTransform = new ScaleTransform();

            DraggingRowColumnView.InitializeUI(Grid);

            // The shadow colour follows the theme foreground, which must be a SolidColorBrush for
            // this cast. Zero depth and direction give a halo around the proxy instead of an
            // offset shadow.
            DraggingRowColumnView.Effect = new DropShadowEffect
            {
                Color = (Grid.Theme.ForegroundBrush as SolidColorBrush).Color,
                Opacity = DRAGGING_SHADOW_OPACITY,
                Direction = 0,
                ShadowDepth = 0,
            };

            // The radius is set to full here; each drag start animates it up from zero, and the
            // drop animations shrink it toward zero.
            SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS);

            DraggingRowColumnView.SetZIndex(DRAGGING_ZINDEX);

            // Cover and proxy both take the grid background, so the cover hides what lies under it
            // and the proxy is opaque.
            UpdateDragCoverViewColor();
        }

        #endregion

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The frame handler is unhooked in both branches, so a layer disposed mid-drag stops
        /// animating. The disposing branch disposes the owned child views and drops them together
        /// with Grid. After that, any member that reads Grid, Adapter, the child views or the
        /// displacement map hits a null reference.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            IsDisposed = true;
            C1RenderThread.Rendering -= OnRendering;

            if (disposing)
            {
                ResizingLine?.Dispose();
                DragCoverView?.Dispose();
                DraggingRowColumnView?.Dispose();

                Grid = null;
                ResizingLine = null;
                DragCoverView = null;
                DraggingRowColumnView = null;

                HorizontalFreezingSeparator?.Dispose();
                VerticalFreezingSeparator?.Dispose();
                HorizontalFreezingSeparator = null;
                VerticalFreezingSeparator = null;

                _displacedRowsAndColumns?.Clear();
                _displacedRowsAndColumns = null;
            }
        }

        #region Properties

        /// <summary>
        /// Gets the parent <see cref="C1GridControl"/> control.
        /// </summary>
        public C1GridControl Grid { get; private set; }

        /// <summary>
        /// These read through Grid at each use, so they reflect the current zoom and grid state.
        /// </summary>
        private double ZoomScale => Grid.ZoomScale;
        private double GridLinesWidth => Grid.GridLinesWidth;
        private GridControlAdapter Adapter => Grid.Adapter;

        /// <summary>
        /// Gets or sets index of resized column.
        /// When this property is set, the grid shows a guideline for resizing a column.
        /// </summary>
        public int? ResizingColumn
        {
            get { return _resizingColumn; }
            set
            {
                // Assigning the same value does nothing. Otherwise the guideline is added when a
                // value is set and removed when it is cleared, and arrange is queued so Layout can
                // place it on the column's right edge.
                if (_resizingColumn != value)
                {
                    _resizingColumn = value;
                    ShowResizingLine(_resizingColumn.HasValue);
                    InvalidateArrange();
                }
            }
        }
        /// <summary>
        /// Gets or sets the row part of the row and column indices that specifies the cell resizing adorner location.
        /// </summary>
        public int? ResizingRow
        {
            get { return _resizingRow; }
            set
            {
                if (_resizingRow != value)
                {
                    // Shares the single resizing line with ResizingColumn; Layout places it on the
                    // row's bottom edge.
                    _resizingRow = value;
                    ShowResizingLine(_resizingRow.HasValue);
                    InvalidateArrange();
                }
            }
        }

        internal GridFreezingSeparator VerticalFreezingSeparator
        {
            get;
            set;
        }
        internal GridFreezingSeparator HorizontalFreezingSeparator
        {
            get;
            set;
        }
        internal C1Border ResizingLine
        {
            get;
            private set;
        }
        /// <summary>
        /// Filled with the grid background and arranged over the span from the first to the last
        /// slot the drag has touched. Whatever lies under that span is hidden while the displaced
        /// views show the items in their new order.
        /// </summary>
        internal C1Border DragCoverView
        {
            get;
            private set;
        }
        /// <summary>
        /// During a drag the proxy is moved only by render translation, through the offset update
        /// methods and the drop animations; Layout always arranges it at the origin.
        /// </summary>
        internal GridRowColumnView DraggingRowColumnView
        {
            get;
            set;
        }
        internal void InvalidateLayer()
        {
            InvalidateMeasure();
        }
        #endregion

        #region Zooming
        /// <summary>
        /// Update the zooming of this drag layer's render transformation.
        /// </summary>
        public void UpdateZoom()
        {
            // Scales the whole layer by the grid's zoom. Child sizes and offsets are kept in
            // unscaled units, which is why layout code and the offset methods divide by ZoomScale.
            this.SetRenderScale(ZoomScale);
        }
        #endregion

        #region Freezing Lines
        public void UpdateFreezingLinesPosition()
        {
            // While a drag runs, OnRendering animates the separators, so this method returns early
            // to avoid snapping them.
            if(IsDragging)
            {
                return;
            }
            var linesWidth = Grid.GridLinesWidth;
            var totalSize = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);

            // Half a grid line is subtracted so each separator centres on the line after the last
            // frozen item. For example, two frozen columns of 80 and 60 with a 1-pixel grid line
            // give 140 - 0.5 = 139.5.
            double frozenHeight = GetDisplacedFrozenHeight() - linesWidth / 2;

            double frozenWidth = GetDisplacedFrozenWidth() - linesWidth / 2;

            VerticalFreezingSeparator.Offset = frozenWidth;
            HorizontalFreezingSeparator.Offset = frozenHeight;
        }

        public void UpdateFreezingLinesVisibility()
        {
            // Whether each separator shows is decided entirely by the adapter.
            HorizontalFreezingSeparator.SetVisible(Adapter.IsHorizontalFreezingSeparatorVisible());
            VerticalFreezingSeparator.SetVisible(Adapter.IsVerticalFreezingSeparatorVisible());
        }

        #endregion

        #region Measure/Arrange

        /// <summary>
        /// The layer asks for no space of its own, so it never enlarges its host; its children are
        /// still measured against the available size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            MeasureInternal(availableSize);
            return new Size();
        }

        /// <summary>
        /// Children are placed against the final size, and that size is reported back unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Layout(finalSize);

            return finalSize;
        }

        private Size MeasureInternal(Size availableSize)
        {
            // Converts the size back to unscaled units; for example, 800 wide at zoom 2 measures
            // children against 400.
            availableSize = new Size(availableSize.Width / ZoomScale, availableSize.Height / ZoomScale);

            var totalSize = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
            // Along-axis values follow the drag direction: horizontal for column drags and
            // vertical for row drags. The "vertical" values below always take the cross axis.
            var viewport = (_isAnimatingColumns ? Grid.ViewportWidth : Grid.ViewportHeight) / ZoomScale;
            var viewportStart = (_isAnimatingColumns ? Grid.HorizontalOffset : Grid.VerticalOffset) / ZoomScale;
            var viewportEnd = viewportStart + viewport;

            var verticalViewport = (_isAnimatingColumns ? Grid.ViewportHeight : Grid.ViewportWidth) / ZoomScale;
            // Cross-axis room left after the top-left panel's extent, never negative; a 500-high
            // viewport with a 30-high top-left panel gives 470 for a column drag.
            var verticalOverflow = Math.Max(0, verticalViewport - (_isAnimatingColumns ? totalSize.Height : totalSize.Width));

            var verticalOffset = (_isAnimatingColumns ? Grid.VerticalOffset : Grid.HorizontalOffset) / ZoomScale;

            var allDisplacements = string.Join(",", _displacedRowsAndColumns.Select(p => "(" + p.Key + "," + p.Value + ")").ToArray());

            // Views that have left the viewport are pooled before the loop, so GetOrCreateView can
            // reuse them in this same pass.
            RecycleUnusedColumnsAndRows(viewportStart, viewportEnd);

            Measure(DragCoverView, availableSize);
            Measure(HorizontalFreezingSeparator, availableSize);
            Measure(VerticalFreezingSeparator, availableSize);

            // The proxy is a child only during a drag, so it is measured only then.
            if (IsDragging)
            {
                Measure(DraggingRowColumnView, availableSize);
            }

            // A view is kept for every visible entry in the map, including entries with zero
            // displacement, so the whole touched span is drawn above the drag cover.
            foreach (var p in _displacedRowsAndColumns)
            {
                var index = p.Key;
                var displacement = p.Value;

                // The dragged column is only measured apart as DraggingRowColumnView
                if (index == _draggingRowColumn)
                {
                    continue;
                }

                if (!IsInViewport(index, displacement, viewportStart, viewportEnd))
                {
                    continue;
                }

                var view = GetOrCreateView(_isAnimatingColumns, index);

                // The count times the dragged item's length gives the shift: a column with
                // displacement -1, while a 120-wide column is dragged, moves 120 to the left.
                view.DisplacementCount = displacement;
                view.DisplacementOffset = displacement * _displacementLength;

                if (_isAnimatingColumns)
                {
                    var width = Adapter.GetColumnRenderWidth(index);
                    // The cell panel is shifted by the cross-axis scroll and limited to the room
                    // left after the top-left panel. The header panel spans the full cross
                    // viewport without scrolling.
                    view.CellsPanel.Viewport = new Rect(0, verticalOffset, width, verticalOverflow);
                    view.HeadersPanel.Viewport = new Rect(0, 0, width, verticalViewport);
                }
                else
                {
                    var height = Adapter.GetRowRenderHeight(index);
                    // Same arrangement turned sideways for row drags, with x carrying the
                    // horizontal scroll.
                    view.CellsPanel.Viewport = new Rect(verticalOffset, 0, verticalOverflow, height);
                    view.HeadersPanel.Viewport = new Rect(0, 0, verticalViewport, height);
                }

                Measure(view, availableSize);
            }

            // Infinite dimensions are reported as zero, so the result is always finite.
            return new Size(
                DoubleEx.IsFinite(availableSize.Width) ? availableSize.Width : 0,
                DoubleEx.IsFinite(availableSize.Height) ? availableSize.Height : 0);
        }

        private void Measure(FrameworkElement view, Size availableSize)
        {
        }

        /// <summary>
        /// Recycles all displaced cell/header groups not within the viewport.
        /// </summary>
        private void RecycleUnusedColumnsAndRows(double viewportStart, double viewportEnd)
        {
            int displacement;

            // A view is pooled when its index has no entry in the map, or when its shifted
            // position lies outside the viewport. Views that are already pooled are visited again
            // as well.
            foreach (var rowColView in this.Children().OfType<GridDisplacedRowColumnView>())
            {
                if (_displacedRowsAndColumns.TryGetValue(rowColView.Index, out displacement)
                    && IsInViewport(rowColView.Index, displacement, viewportStart, viewportEnd))
                {
                    continue;
                }

                RecycleUnusedColumnRow(rowColView);
            }
        }

        /// <summary>
        /// Determines whether a displaced cells or header block is within the viewport.
        /// </summary>
        private bool IsInViewport(int originalIndex, int displacementCount, double viewportStart, double viewportEnd)
        {
            // Do not consider frozen cells/headers
            if (originalIndex + displacementCount < (_isAnimatingColumns ? Adapter.GetFrozenColumns() : Adapter.GetFrozenRows()))
            {
                // An item whose new slot falls among the frozen ones stays on screen at any scroll
                // position, so it is never pooled.
                return true;
            }

            // Calculate its current coordinates
            var displacement = displacementCount * _displacementLength;
            double offset, size;
            if (_isAnimatingColumns)
            {
                offset = Adapter.GetColumnOffset(originalIndex);
                size = Adapter.GetColumnRenderWidth(originalIndex);
            }
            else
            {
                offset = Adapter.GetRowOffset(originalIndex);
                size = Adapter.GetRowRenderHeight(originalIndex);
            }

            // For example, offset 300 and width 100 with displacement +1 of 100 gives 400..500,
            // which is visible in a viewport of 350..450.
            var current = offset + displacement;

            // The comparisons are strict, so an item that only touches a viewport edge counts as
            // outside.
            return current + size > viewportStart && current < viewportEnd;

        }
        private void RecycleUnusedColumnRow(GridDisplacedRowColumnView rowColView)
        {
            // This flag stops a view from being queued twice, since pooled views stay children and
            // are visited again on every measure.
            if (!rowColView.IsRecycled)
            {
                rowColView.SetAlpha(0);
                rowColView.IsRecycled = true;
                _recycledRowColViews.Enqueue(rowColView);
            }
        }

        /// <summary>
        /// Prefers a live view already bound to this index, then a pooled view, then a new child. A
        /// reused view has its current offset cleared, so Layout restarts it at the item's
        /// undisplaced offset and OnRendering animates it from there.
        /// </summary>
        private GridDisplacedRowColumnView GetOrCreateView(bool isColumn, int index)
        {
            // Find recyclable views
            var view = this.Children().OfType<GridDisplacedRowColumnView>().FirstOrDefault(child => child.Index == index && !child.IsRecycled);
            if (view == null)
            {
                if (_recycledRowColViews.Count > 0)
                {
                    // Reuse old view
                    view = _recycledRowColViews.Dequeue();
                    view.IsRecycled = false;
                    view.CurrentAbsoluteOffset = null;
                    view.SetAlpha(1);
                }
                else
                {
                    // Or create a new one
                    view = new GridDisplacedRowColumnView();
                    view.InitializeUI(Grid);
                    // A new view starts clipped to a zero-size rect; OnRendering sets its clip on
                    // every frame.
                    view.SetClipToRect(new Rect());
                    this.AddChild(view);
                }
            }

            // Binding happens on every measure, including views that were found already bound to
            // this index.
            view.SetData(isColumn, index, 1);

            return view;
        }

        /// <summary>
        /// For content arrangement.
        /// </summary>
        private void Layout(Size finalSize)
        {
            // Same unscaling as in MeasureInternal.
            finalSize = new Size(finalSize.Width / ZoomScale, finalSize.Height / ZoomScale);

            var frozenColumns = Adapter.GetFrozenColumns();
            var frozenRows = Adapter.GetFrozenRows();
            var linesWidth = Grid.GridLinesWidth;

            // Separators are arranged as full-length lines at the origin; their placement along
            // the axis comes from the Offset set elsewhere.
            Arrange(HorizontalFreezingSeparator, new Rect(0, 0, finalSize.Width, linesWidth));
            Arrange(VerticalFreezingSeparator, new Rect(0, 0, linesWidth, finalSize.Height));

            // Scroll offsets in unscaled units, used to turn content offsets of unfrozen items
            // into on-screen positions.
            var rowViewMin = Grid.VerticalOffset / ZoomScale;
            var columnViewMin = Grid.HorizontalOffset / ZoomScale;

            if (ResizingColumn.HasValue)
            {
                bool isFrozen = ResizingColumn.Value < Adapter.GetFrozenColumns();
                // The line is centred on the boundary after the resized column, which is the next
                // column's offset, and frozen columns ignore scrolling. For example, column 3 with
                // column 4 at 400, 1-pixel lines and 150 scrolled gives 400 - 0.5 - 150 = 249.5.
                double offset = Adapter.GetColumnOffset(ResizingColumn.Value + 1) - GridLinesWidth / 2 - (isFrozen ? 0 : columnViewMin);
                Arrange(ResizingLine, new Rect(offset, 0, GridLinesWidth, finalSize.Height));
            }
            else if (ResizingRow.HasValue)
            {
                bool isFrozen = ResizingRow.Value < Adapter.GetFrozenRows();
                // Row version of the same placement, on the boundary below the resized row.
                double offset = Adapter.GetRowOffset(ResizingRow.Value + 1) - GridLinesWidth / 2 - (isFrozen ? 0 : rowViewMin);
                Arrange(ResizingLine, new Rect(0, offset, finalSize.Width, GridLinesWidth));
            }

            // A negative minimum means no drag, so only the separators and the resizing line are
            // arranged.
            if (_minDisplacedRowColumn >= 0)
            {
                GridDisplacedRowColumnView[] displacedViews = this.Children().OfType<GridDisplacedRowColumnView>().ToArray();

                var totalCellSize = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);

                // Where the main grid would display the dragging column normally.
                // Note that we can get this Offset because UpdateLayout is called just right before this function by StartDragging
                // and the columns being dragged from position (0, 0)
                Rect dragCover;
                Rect proxyRect = new Rect(new Point(
                    Adapter.GetColumnOffset(DraggingRowColumnView.CellsPanel.DisplayRange.Column),
                    Adapter.GetRowOffset(DraggingRowColumnView.CellsPanel.DisplayRange.Row)),
                    Adapter.GetExtentSize(DraggingRowColumnView.CellsPanel.DisplayRange));

                if (_isAnimatingColumns)
                {
                    // Drag cover from left-most displacement of the dragging column to its right-most (for column dragging)
                    double left = Adapter.GetColumnOffset(Math.Min(_minDisplacedRowColumn, frozenColumns));
                    // The cover runs from the first touched slot to the end of the last one. Each
                    // end is shifted by the scroll only when it lies past the frozen columns, and
                    // the start is clamped to the left bound. For example, with one frozen 80-wide
                    // column, a first touched column at 300 and 250 scrolled, 50 is clamped to 80,
                    // so the cover never reaches into the frozen area.
                    double dcMin = Adapter.GetColumnOffset(_minDisplacedRowColumn);
                    double dcMax = dcMin + Adapter.GetColumnOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1); // How far to the right the dragging column(s) would extend if nothing was displaced
                    if (_minDisplacedRowColumn >= frozenColumns)
                    {
                        dcMin -= columnViewMin;
                    }
                    if (_maxDisplacedRowColumn >= frozenColumns)
                    {
                        dcMax -= columnViewMin;
                    }
                    dcMin = Math.Max(left, dcMin);

                    // The width is floored at zero for the case where the clamp pushes the start
                    // past the end.
                    dragCover = new Rect(dcMin, 0, Math.Max(0, dcMax - dcMin), finalSize.Height);

                    proxyRect = new Rect(0, proxyRect.Top - rowViewMin, proxyRect.Width, proxyRect.Height);
                }
                else
                {
                    // Drag cover from top-most displacement of the dragging row to its bottom-most (for row dragging)
                    double top = Adapter.GetRowOffset(Math.Min(_minDisplacedRowColumn, frozenRows));
                    // Row version of the cover span, with scroll and frozen bound taken
                    // vertically.
                    double dcMin = Adapter.GetRowOffset(_minDisplacedRowColumn);
                    double dcMax = dcMin + Adapter.GetRowOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1); // How far to the bottom the dragging row(s) would extend if nothing was displaced

                    if (_minDisplacedRowColumn >= frozenRows)
                    {
                        dcMin -= rowViewMin;
                    }
                    if (_maxDisplacedRowColumn >= frozenRows)
                    {
                        dcMax -= rowViewMin;
                    }
                    dcMin = Math.Max(top, dcMin);
                    dragCover = new Rect(0, dcMin, finalSize.Width, Math.Max(0, dcMax - dcMin));

                    proxyRect = new Rect(proxyRect.Left - columnViewMin, 0, proxyRect.Width, proxyRect.Height);
                }

                Arrange(DragCoverView, dragCover);

                // Actual dragging column and around it the border
                if (_isAnimatingColumns)
                {
                    // The proxy is arranged at the origin, spanning the dragged extent along the
                    // axis and the whole layer across it. Where it appears is set only by its
                    // render translation.
                    Arrange(DraggingRowColumnView, new Rect(0, 0, proxyRect.Width, finalSize.Height));
                }
                else
                {
                    Arrange(DraggingRowColumnView, new Rect(0, 0, finalSize.Width, proxyRect.Height));
                }

                // Each displaced view is also arranged at the origin. Its visible position comes
                // from Offset, which OnRendering animates from CurrentAbsoluteOffset toward
                // TargetAbsoluteOffset.
                foreach (var displaced in displacedViews)
                {
                    Rect displacedRect;
                    double targetAbsoluteOffset;

                    if (_isAnimatingColumns)
                    {
                        displacedRect = new Rect(new Point(), new Size(Adapter.GetColumnRenderWidth(displaced.Index), finalSize.Height));
                        targetAbsoluteOffset = Grid.Adapter.GetColumnOffset(displaced.Index);
                    }
                    else
                    {
                        displacedRect = new Rect(new Point(), new Size(finalSize.Width, Adapter.GetRowRenderHeight(displaced.Index)));
                        targetAbsoluteOffset = Grid.Adapter.GetRowOffset(displaced.Index);
                    }
                    Arrange(displaced, displacedRect);

                    // The target is the item's content offset plus its shift. For example, a
                    // column at 300 with shift -1, while a 120-wide column is dragged, aims for
                    // 180.
                    displaced.TargetAbsoluteOffset = targetAbsoluteOffset + displaced.DisplacementOffset;
                    displaced.CrossOffset = _isAnimatingColumns ? rowViewMin : columnViewMin;
                    // Views flagged TargetFrozen get the higher z-index, so they draw over
                    // unfrozen displaced views.
                    displaced.SetZIndex(displaced.TargetFrozen ? DISPLACED_FROZEN_ZINDEX : DISPLACED_ZINDEX);

                    // A view new to this drag, or just taken from the pool, starts at its
                    // undisplaced offset, so its first frames animate the shift instead of
                    // jumping.
                    if (!displaced.CurrentAbsoluteOffset.HasValue)
                    {
                        displaced.CurrentAbsoluteOffset = targetAbsoluteOffset;
                    }
                }
            }
        }

        private static void Arrange(FrameworkElement view, Rect rect)
        {
            view.Arrange(rect);
        }

        #endregion

        #region Animation

        /// <summary>
        /// Runs once per render frame, from a drag start until StopDragging or Dispose. Each frame
        /// moves a value one sixth of the remaining distance toward its target and snaps to the
        /// target once within one unit. For example, going from 0 to 120 runs 20, 36.7, 50.6 and so
        /// on.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            // Animate freezing lines
            var lineTarget = _isAnimatingColumns ? GetDisplacedFrozenWidth() : GetDisplacedFrozenHeight();
            // The separator on the drag axis follows the frozen size under the current reordering,
            // so it slides when frozen items of different sizes trade places. A separator without
            // an offset yet starts at its target.
            var currentLine = _isAnimatingColumns ? VerticalFreezingSeparator.Offset ?? lineTarget : HorizontalFreezingSeparator.Offset ?? lineTarget;

            var deltaLine = lineTarget - currentLine;

            var line  = Math.Abs(deltaLine) > 1 ? currentLine + deltaLine / DISPLACED_DECELERATION : lineTarget;

            if (_isAnimatingColumns)
            {
                VerticalFreezingSeparator.Offset = line;
            }
            else
            {
                HorizontalFreezingSeparator.Offset = line;
            }

            // Animate displaced cells & headers
            foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
            {
                double current = displaced.CurrentAbsoluteOffset ?? displaced.TargetAbsoluteOffset;
                double target = displaced.TargetAbsoluteOffset;

                var delta = target - current;

                var value = Math.Abs(delta) > 1 ? current + delta / DISPLACED_DECELERATION : target;
                displaced.CurrentAbsoluteOffset = value;

                // Unfrozen views are shifted back by the unscaled scroll offset, while frozen ones
                // keep their content offset.
                var offset = value + (_isAnimatingColumns ?
                    -(displaced.TargetFrozen ? 0 : Grid.HorizontalOffset / ZoomScale) :
                    -(displaced.TargetFrozen ? 0 : Grid.VerticalOffset / ZoomScale));
                displaced.Offset = offset;

                // When an unfrozen view slides before the separator on a scrolled grid, the part
                // under the frozen area is clipped away. For example, with the separator at 140
                // and a 120-wide view at 100, the clip keeps x 40..120 of the view.
                if (!displaced.TargetFrozen && offset < line
                    && (_isAnimatingColumns ? Grid.HorizontalOffset > 0 : Grid.VerticalOffset > 0))
                {
                    var clipOffset = line - offset;
                    var clipRect = _isAnimatingColumns ? new Rect(clipOffset, 0, Math.Max(0, displaced.GetActualWidth() - clipOffset), displaced.GetActualHeight()) :
                                                       new Rect(0, clipOffset, displaced.GetActualWidth(), Math.Max(0, displaced.GetActualHeight() - clipOffset));
                    displaced.SetClipToRect(clipRect);
                }
                else
                {
                    // Otherwise the clip is removed, which also clears the zero-size clip a new
                    // view starts with.
                    displaced.SetClipToRect(null);
                }
            }
        }
        #endregion

        #region Internal components

        /// <summary>
        /// Sums the widths of whatever occupies each frozen slot under the current displacement
        /// map; with an empty map this is the plain frozen width.
        /// </summary>
        private double GetDisplacedFrozenWidth()
        {
            var frozenColumns = Adapter.GetFrozenColumns();

            double displacedFrozen = 0;

            for (int i = 0; i < frozenColumns; i++)
            {
                var col = GetDisplacedRowColumnAtIndex(i);   // If the dragged column is frozen, the displaced and dragged columns are switched
                displacedFrozen += Adapter.GetColumnRenderWidth(col);
            }

            return displacedFrozen;
        }

        private double GetDisplacedFrozenHeight()
        {
            var frozenRows = Adapter.GetFrozenRows();

            double displacedFrozen = 0;

            for (int i = 0; i < frozenRows; i++)
            {
                var row = GetDisplacedRowColumnAtIndex(i);
                displacedFrozen += Adapter.GetRowRenderHeight(row);
            }

            return displacedFrozen;
        }
        /// <summary>
        /// Gets the lowest row/column index that may have displacement.
        /// </summary>
        internal int GetMinDisplacedRowColumn()
        {
            return _minDisplacedRowColumn;
        }
        /// <summary>
        /// Returns the index of the row/column whose displacement would shift it to the specified index in the list of Rows/Columns.
        /// </summary>
        internal int GetDisplacedRowColumnAtIndex(int index)
        {
            // Scans the touched range for the item whose original index plus shift equals the
            // slot; any slot without such an item, including every slot outside the range, maps to
            // itself. For example, dragging 2 to 4 gives 2→+2, 3→-1 and 4→-1, so slot 4 returns 2
            // and slot 2 returns 3.
            for (int i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                int displacement;
                if (_displacedRowsAndColumns.TryGetValue(i, out displacement) && i + displacement == index)
                {
                    return i;
                }
            }

            return index;
        }

        #endregion

        #region Resizing Line
        internal void UpdateResizingLineColor()
        {
            // Uses the selection adorner brush when one is set, otherwise the theme accent.
            ResizingLine.Background = Grid.SelectionAdornerBorderBrush ?? Grid.Theme.AccentBackground;
        }
        private void ShowResizingLine(bool visible)
        {
            if (visible)
            {
                // The line is a child only while a resize index is set, and Layout decides where
                // it goes.
                this.AddChild(ResizingLine);
                InvalidateArrange();
            }
            else
            {
                this.RemoveChild(ResizingLine);
            }
        }
        #endregion

        #region Column/Row Dragging

        private bool IsDragging => _draggingRowColumn != null;

        public bool IsRemoving { get; private set; }

        /// <summary>
        /// Cover and proxy are children only from a drag start until StopDragging.
        /// </summary>
        private void AddDraggingElements()
        {
            this.AddChild(DragCoverView);
            this.AddChild(DraggingRowColumnView);
        }

        private void RemoveDraggingElements()
        {
            this.RemoveChild(DragCoverView);
            this.RemoveChild(DraggingRowColumnView);

            // The pool is dropped together with every displaced view, so the next drag builds
            // fresh views.
            _recycledRowColViews.Clear();

            foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>().ToArray())
            {
                this.RemoveChild(child);
            }
        }

        internal void UpdateDragCoverViewColor()
        {
            DragCoverView.Background = Grid.Background;
            DraggingRowColumnView.Background = Grid.Background;
        }

        internal void InvalidateViewport()
        {
            // Outside a drag the proxy and displaced views are not shown, so nothing is
            // recomputed.
            if(IsDragging)
            {
                UpdateViewport();
                InvalidateLayer();
            }
        }

        internal void UpdateViewport()
        {
            // Recomputes the cell and header viewports of the proxy and every displaced view from
            // the current scroll and size. Here horizontalOverflow is the full width and
            // horizontalViewport is the width left after the top-left panel. For example, 1000
            // wide at zoom 2 with a 50-wide top-left panel gives 500 and 450.
            if(Grid.ScrollViewer != null && IsDragging)
            {
                var totalSize = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
                var horizontalOverflow = Grid.ViewportWidth / ZoomScale;
                var horizontalViewport = Math.Max(0, horizontalOverflow - totalSize.Width);
                var verticalOverflow = Grid.ViewportHeight / ZoomScale;
                var verticalViewport = Math.Max(0, verticalOverflow - totalSize.Height);
                var rowOffset = Grid.VerticalOffset / ZoomScale;
                var columnOffset = Grid.HorizontalOffset / ZoomScale;

                if(_isAnimatingColumns)
                {
                    // When a column is being dragged, it could be that it's got a wider width than an original column
                    // Therefore we draw it with the total cell area's size as bounds. 

                    var width = Adapter.GetExtentWidth(DraggingRowColumnView.CellsPanel.DisplayRange);
                    // Cells get the vertical scroll and the height left after the top-left panel,
                    // while headers get the full height without scrolling. Every displaced view
                    // receives the dragged range's width too.
                    DraggingRowColumnView.CellsPanel.Viewport = new Rect(0, rowOffset, width, verticalViewport);
                    DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, width, verticalOverflow);
                    DraggingRowColumnView.CrossOffset = rowOffset;

                    foreach(var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
                    {
                        displaced.CellsPanel.Viewport = new Rect(0, rowOffset, width, verticalViewport);
                        displaced.HeadersPanel.Viewport = new Rect(0, 0, width, verticalOverflow);
                        displaced.CrossOffset = rowOffset;
                    }
                }
                else
                {
                    // Although only one row being dragged, its cells may overflow to the right. To make sure they are displayed,
                    // either we resize the grid's composition size (Wpf) or we resize the layer's viewport size (UWP does not resize grid on measure).
                    var height = Adapter.GetExtentHeight(DraggingRowColumnView.CellsPanel.DisplayRange);

                    // Same for rows with the axes swapped: cells scroll horizontally and use the
                    // dragged range's extent height.
                    DraggingRowColumnView.CellsPanel.Viewport = new Rect(columnOffset, 0, horizontalViewport, height);
                    DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, horizontalOverflow, height);
                    DraggingRowColumnView.CrossOffset = columnOffset;

                    foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
                    {
                        displaced.CellsPanel.Viewport = new Rect(columnOffset, 0, horizontalViewport, height);
                        displaced.HeadersPanel.Viewport = new Rect(0, 0, horizontalOverflow, height);
                        displaced.CrossOffset = columnOffset;
                    }
                }
            }
        }

        /// <summary>
        /// While a drag runs, this and the forwarding methods below pass grid changes to the proxy
        /// and every displaced view, pooled ones included, so their copies match the grid. Outside
        /// a drag they do nothing.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            if(IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.UpdateDisplayRanges();

                foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    displaced.UpdateDisplayRanges();
                }
            }
        }

        internal void Refresh(GridControlRange range = null)
        {
            if(IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.Refresh(range);

                foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    displaced.Refresh(range);
                }
            }
        }

        internal void MoveRows(GridControlRange range, int count)
        {
            if (IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.MoveRows(range, count);

                foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    displaced.MoveRows(range, count);
                }
            }
        }

        internal void MoveColumns(GridControlRange range, int count)
        {
            if (IsDragging)
            {
                InvalidateMeasure();

                DraggingRowColumnView.MoveColumns(range, count);

                foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    displaced.MoveColumns(range, count);
                }
            }
        }

        internal void Freeze(GridControlRange range)
        {
            if (IsDragging)
            {
                // Unlike the others, Freeze forwards without invalidating measure.
                DraggingRowColumnView.Freeze(range);

                foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    displaced.Freeze(range);
                }
            }
        }

        internal void Unfreeze()
        {
            // Unfreeze forwards even when no drag is running.
            DraggingRowColumnView.Unfreeze();

            foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
            {
                displaced.Unfreeze();
            }
        }

        /// <summary>
        /// Yields the proxy's cells first and then each displaced view's cells, pooled views
        /// included. The sequence is empty outside a drag.
        /// </summary>
        internal IEnumerable<FrameworkElement> GetAllCells()
        {
            if (!IsDragging)
            {
                yield break;
            }

            foreach (var cell in DraggingRowColumnView.GetAllCells())
            {
                yield return cell;
            }

            foreach (var displaced in this.Children().OfType<GridDisplacedRowColumnView>())
            {
                foreach (var cell in displaced.GetAllCells())
                {
                    yield return cell;
                }
            }
        }

        /// <summary>
        /// Prepares a column for dragging, displaying a floating image of the column being dragged.
        /// </summary>
        /// <param name="col">Index of the column to drag.</param>
        public void StartDraggingColumn(int col)
        {
            // Must be paired with StopDragging: each start adds the dragging children and the
            // frame handler, and only StopDragging or Dispose removes the handler.
            _isAnimatingColumns = true;

            // All four indices start on the dragged column, so the touched range is just this
            // column and the map stays empty until the first swap.
            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = col;
            AddDraggingElements();

            DraggingRowColumnView.SetData(true, col, 1);

            // UpdateViewport needs IsDragging, so it has to come after the index assignment.
            // UpdateLayout then measures and arranges at once, so Layout reads the new state
            // before the first frame.
            UpdateViewport();

            UpdateLayout();
            InvalidateLayer();

            C1RenderThread.Rendering += OnRendering;

            // Grows the shadow from zero to the full radius over 300 ms with an ease-in curve; the
            // returned task is not awaited.
            C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleIn, (p) =>
            {
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)p);
            });
        }

        /// <summary>
        /// Prepares a row for dragging, displaying a floating image of the row being dragged.
        /// </summary>
        /// <param name="row">Index of the row to drag.</param>
        public void StartDraggingRow(int row)
        {
            // Row counterpart of StartDraggingColumn, with the same order of steps.
            _isAnimatingColumns = false;

            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = row;
            AddDraggingElements();

            DraggingRowColumnView.SetData(false, row, 1);

            UpdateViewport();

            UpdateLayout();
            InvalidateLayer();

            C1RenderThread.Rendering += OnRendering;

            C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleIn, (p) =>
            {
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)p);
            });
        }

        internal void UpdateColumnDraggingOffset(double offset)
        {
            // The caller's offset is in screen units and is scaled down, because the layer's
            // transform scales it back up.
            DraggingRowColumnView.SetRenderTranslateX(offset / ZoomScale);
        }

        internal void UpdateRowDraggingOffset(double offset)
        {
            DraggingRowColumnView.SetRenderTranslateY(offset / ZoomScale);
        }

        /// <summary>
        /// Performs swapping for the dragging column with the specified target column's displacement.
        /// </summary>
        internal void SwapColumns(int targetCol)
        {
            // Needs a running drag: Value throws when no column is being dragged. The whole map is
            // recomputed for the drop at targetCol, and the touched range only grows, so items
            // passed earlier keep an entry of 0 and animate back. For example, dragging 2 to 5
            // gives 2→+3 and 3..5→-1; going back to 3 gives 2→+1, 3→-1, and 4 and 5→0.
            int draggingCol = _draggingRowColumn.Value, newTarget = _dropTargetRowColumn;

            if (targetCol < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetCol;
            }

            if (targetCol > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetCol;
            }

            _displacedRowsAndColumns.Clear();

            // Neighbours move by the dragged column's width, read fresh on every swap.
            _displacementLength = Adapter.GetColumnRenderWidth(draggingCol);

            var proxyDisplacement = targetCol - draggingCol;
            // Items between the two positions shift one slot against the drag direction. Sign
            // gives 0 when the target is the dragged column, which leaves everything in place.
            var collateralDisplacement = Math.Sign(-proxyDisplacement);
            var min = Math.Min(targetCol, draggingCol);
            var max = Math.Max(targetCol, draggingCol);

            for (int i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                _displacedRowsAndColumns[i] = i == draggingCol ? proxyDisplacement :
                                              i < min || i > max ? 0 : collateralDisplacement;
            }

            var allDisplacements = string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}"));

            _dropTargetRowColumn = targetCol;

            // Recomputes viewports and remeasures so the new targets reach Layout.
            InvalidateViewport();
        }

        /// <summary>
        /// Performs swapping for the dragging row with the specified target row's displacement.
        /// </summary>
        internal void SwapRows(int targetRow)
        {
            // Row counterpart of SwapColumns, using row heights as the displacement length.
            int draggingRow = _draggingRowColumn.Value, newTarget = _dropTargetRowColumn;

            if (targetRow < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetRow;
            }

            if (targetRow > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetRow;
            }

            _displacedRowsAndColumns.Clear();

            _displacementLength = Adapter.GetRowRenderHeight(draggingRow);

            var proxyDisplacement = targetRow - draggingRow;
            var collateralDisplacement = Math.Sign(-proxyDisplacement);
            var min = Math.Min(targetRow, draggingRow);
            var max = Math.Max(targetRow, draggingRow);

            for (int i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                _displacedRowsAndColumns[i] = i == draggingRow ? proxyDisplacement :
                                              i < min || i > max ? 0 : collateralDisplacement;
            }

            var allDisplacements = string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}"));

            _dropTargetRowColumn = targetRow;

            InvalidateViewport();
        }

        /// <summary>
        /// Moves the dragging column to its target position and awaits the animation.
        /// </summary>
        /// <returns>A task that completes when the dropping animation is finished.</returns>
        public Task DropColumnAsync()
        {
            // The landing x is the first touched column's offset plus the widths of the items now
            // in the slots before the drop target. For example, a range starting at 2 (offset 200)
            // with target 4, where slots 2 and 3 now hold widths 80 and 100, gives 380.
            double targetOffset = Adapter.GetColumnOffset(_minDisplacedRowColumn) + Enumerable.Range(_minDisplacedRowColumn, _dropTargetRowColumn - _minDisplacedRowColumn).Sum(index => Adapter.GetColumnRenderWidth(GetDisplacedRowColumnAtIndex(index)));

            var currentX = DraggingRowColumnView.GetRenderTranslateX();

            // Adjust offset according to whether moving through frozen headers or not
            if (_dropTargetRowColumn >= Adapter.GetFrozenColumns())
            {
                // An unfrozen target is turned into a screen position by removing the scroll,
                // while a frozen target stays put.
                targetOffset -= Grid.HorizontalOffset / ZoomScale;
            }

            // Over 300 ms the proxy moves by delta from its current translation and its shadow
            // shrinks from its current radius to zero. The task completes when the animation ends,
            // and the layer is not reset here; StopDragging does that.
            double delta = targetOffset - currentX;
            //animation
            double curentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut, (p) =>
            {
                double offset = currentX + p * delta;
                DraggingRowColumnView.SetRenderTranslateX(offset);
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, curentShadow * (1 - (float)p));
            });
        }
        
        /// <summary>
        /// Moves the dragging row to its target position and awaits the animation.
        /// </summary>
        /// <returns>A task that completes when the dropping animation is finished.</returns>
        public Task DropRowAsync()
        {
            // Row counterpart: the landing y comes from the heights now in the slots before the
            // target.
            var targetOffset = Adapter.GetRowOffset(_minDisplacedRowColumn) + Enumerable.Range(_minDisplacedRowColumn, _dropTargetRowColumn - _minDisplacedRowColumn).Sum(index => Adapter.GetRowRenderHeight(GetDisplacedRowColumnAtIndex(index)));

            var currentY = DraggingRowColumnView.GetRenderTranslateY();

            // Adjust offset according to whether moving through frozen headers or not
            if (_dropTargetRowColumn >= Adapter.GetFrozenRows())
            {
                targetOffset -= Grid.VerticalOffset / ZoomScale;
            }

            var delta = targetOffset - currentY;
            //animation
            double curentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut, (p) =>
            {
                var value = currentY + p * delta;
                DraggingRowColumnView.SetRenderTranslateY(value);
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, curentShadow * (1 - (float)p));
            });
        }

        /// <summary>
        /// Stops the drag-n-drop operation.
        /// </summary>
        public void StopDragging()
        {
            // The frame handler is removed before the views it animates, and the separators keep
            // their last animated offsets until UpdateFreezingLinesPosition, which is no longer
            // skipped, runs again.
            C1RenderThread.Rendering -= OnRendering;

            _draggingRowColumn = null;
            _displacedRowsAndColumns.Clear();
            // With -1, Layout skips the drag part and GetDisplacedRowColumnAtIndex maps every slot
            // to itself.
            _minDisplacedRowColumn = _maxDisplacedRowColumn = -1;

            DraggingRowColumnView.SetRenderTranslate(0, 0);

            RemoveDraggingElements();
            DraggingRowColumnView.CellsPanel.Refresh();
            DraggingRowColumnView.HeadersPanel.Refresh();
        }

        private double GetDraggingRowColumnShadowRadius(FrameworkElement view)
        {
            var effect = view.Effect as DropShadowEffect;
            // Falls back to the full radius when the view has no drop shadow.
            return effect?.BlurRadius ?? DRAGGING_SHADOW_BLUR_RADIUS;
        }

        private void SetDraggingRowColumnShadowRadius(FrameworkElement view, double blurRadius)
        {
            var effect = view.Effect as DropShadowEffect;
            // Needs a DropShadowEffect on the view; InitializeUI sets one on the proxy.
            effect.BlurRadius = blurRadius;
        }

        #endregion

        #region Frozen Divider
        internal void UpdateFreezingLinesBrushes()
        {
            // Frozen lines use their own brush when one is set, otherwise the normal grid line
            // brush.
            VerticalFreezingSeparator.Background = Grid.FrozenLinesBrush ?? Grid.GridLinesBrush;
            HorizontalFreezingSeparator.Background = Grid.FrozenLinesBrush ?? Grid.GridLinesBrush;
        }
        #endregion
    }
}
