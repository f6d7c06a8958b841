/*
 * Draws a WPF overlay above the grid for three things: the frozen-area separator lines, the line
 * shown while a row or column is resized, and the animated reordering of a row or column by drag
 * and drop. A drag runs in this order: StartDraggingColumn or StartDraggingRow, then any number of
 * SwapColumns or SwapRows calls, then DropColumnAsync or DropRowAsync, then StopDragging. Each
 * swap rebuilds a map from original index to slot shift. Measure creates or reuses one displaced
 * view per visible entry, Arrange gives each view a target offset, and a per-frame handler eases
 * every view and the frozen separator toward its target. The flag _isAnimatingColumns picks the
 * main axis for all of these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal class GridManipulationLayer : Panel
    {
        /// <summary>
        /// Inclusive range of indices touched during the current drag, or -1 outside a drag. Swaps
        /// only ever widen it, so indices that were shifted earlier keep an entry and can animate
        /// back to their own slot. Layout reads a value of 0 or more as "a drag is active".
        /// </summary>
        private int _minDisplacedRowColumn = -1;
        private int _maxDisplacedRowColumn = -1;
        /// <summary>
        /// Views that are hidden (alpha 0) but still children of the panel, kept here for
        /// GetOrCreateView to reuse. The pool is emptied when the drag elements are removed.
        /// </summary>
        private Queue<GridDisplacedRowColumnView> _recycledRowColViews = new Queue<GridDisplacedRowColumnView>();
        /// <summary>
        /// Maps an original index to the number of slots it is shifted, negative toward the start.
        /// For example, dragging 2 to slot 4 gives {2:2, 3:-1, 4:-1}.
        /// </summary>
        private Dictionary<int, int> _displacedRowsAndColumns = new Dictionary<int, int>();
        private const double DRAGGING_SHADOW_BLUR_RADIUS = 9d;
        private const double DRAGGING_SHADOW_OPACITY = 0.7f;
        /// <summary>
        /// On each frame an animated offset covers one sixth of its remaining distance, so it slows
        /// down as it nears the target.
        /// </summary>
        private const double DISPLACED_DECELERATION = 6d;
        /// <summary>
        /// Stacking order from bottom to top: displaced views, frozen displaced views, freezing
        /// separators, resize line, dragged clone. Frozen views must sit above scrolled ones that
        /// slide under them.
        /// </summary>
        private const int DISPLACED_ZINDEX = 2;
        private const int DISPLACED_FROZEN_ZINDEX = 3;
        private const int FREEZING_SEPARATOR_ZINDEX = 4;
        private const int RESIZE_LINE_ZINDEX = 5;
        private const int DRAGGING_ZINDEX = 6;

        private int? _resizingColumn;
        private int? _resizingRow;
        private bool _isAnimatingColumns;

        #region Initialization

        /// <summary>
        /// Must run before any other member, because it sets Grid and creates every child view.
        /// Only the two separators become children here. The resize line is added by
        /// ShowResizingLine, and the drag cover and clone are added only while a drag is active.
        /// </summary>
        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;
            HorizontalFreezingSeparator = new GridFreezingSeparator() { IsVertical = false };
            VerticalFreezingSeparator = new GridFreezingSeparator() { IsVertical = true };
            // The overlay itself is set to take no user interaction, so the grid beneath keeps
            // handling the pointer.
            ViewEx.SetUserInteractionEnabled(this, false);
            ViewEx.SetZIndex(VerticalFreezingSeparator, FREEZING_SEPARATOR_ZINDEX);
            ViewEx.SetZIndex(HorizontalFreezingSeparator, FREEZING_SEPARATOR_ZINDEX);
            VerticalFreezingSeparator.RenderTransform = new TranslateTransform();
            HorizontalFreezingSeparator.RenderTransform = new TranslateTransform();
            ViewEx.AddChild(this, VerticalFreezingSeparator);
            ViewEx.AddChild(this, HorizontalFreezingSeparator);
            UpdateFreezingColors();

            ResizingLine = new C1.WPF.Core.C1Border();
            ViewEx.SetZIndex(ResizingLine, RESIZE_LINE_ZINDEX);
            UpdateResizingLineColor();

            DragCoverView = new C1.WPF.Core.C1Border();
            DraggingRowColumnView = new GridRowColumnView();

            RenderTransform = new ScaleTransform();

            DraggingRowColumnView.InitializeUI(Grid);
            // The shadow effect has to exist before the next call, because
            // SetDraggingRowColumnShadowRadius casts Effect to DropShadowEffect and writes to it.
            DraggingRowColumnView.Effect = new DropShadowEffect()
            {
                Color = (ThemeEx.ForegroundColor as SolidColorBrush).Color,
                Opacity = DRAGGING_SHADOW_OPACITY,
                Direction = 0,
                ShadowDepth = 0,
            };
            SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS);
            ViewEx.SetZIndex(DraggingRowColumnView, DRAGGING_ZINDEX);
            // The cover and the clone are painted with the grid background so they hide the grid's
            // own cells beneath them.
            UpdateDragCoverViewColor();
        }

        public GridBase Grid { get; private set; }

        #endregion

        #region Zooming

        private double ZoomScale => Grid.ZoomScale;

        #endregion        

        #region Resizing

        private double GridLinesWidth => Grid.ActualGridLinesWidth;

        private GridCellFactoryBase CellFactory => Grid.CellFactory;

        /// <summary>
        /// Any change shows or removes the shared resize line and requests a new arrange. Setting
        /// the value to null hides the line. If ResizingRow is also set, Layout places the line for
        /// the column.
        /// </summary>
        public int? ResizingColumn
        {
            get { return _resizingColumn; }
            set
            {
                if (_resizingColumn != value)
                {
                    _resizingColumn = value;
                    ShowResizingLine(_resizingColumn.HasValue);
                    InvalidateArrange();
                }
            }
        }

        public int? ResizingRow
        {
            get { return _resizingRow; }
            set
            {
                if (_resizingRow != value)
                {
                    _resizingRow = value;
                    ShowResizingLine(_resizingRow.HasValue);
                    InvalidateArrange();
                }
            }
        }

        #endregion

        #region Public Framework Elements

        internal GridFreezingSeparator VerticalFreezingSeparator { get; set; }
        internal GridFreezingSeparator HorizontalFreezingSeparator { get; set; }
        internal C1.WPF.Core.C1Border ResizingLine { get; private set; }

        internal C1.WPF.Core.C1Border DragCoverView { get; private set; }

        internal GridRowColumnView DraggingRowColumnView { get; set; }

        #endregion

        #region Public Members

        /// <summary>
        /// In WPF, invalidating measure also leads to a new arrange, so one call refreshes the
        /// whole layer.
        /// </summary>
        internal void InvalidateLayer() => InvalidateMeasure();

        #endregion

        #region Zooming

        /// <summary>
        /// The layer is scaled as a whole, which is why measure, arrange and drag offsets divide by
        /// ZoomScale and work in unscaled grid units.
        /// </summary>
        public void UpdateZoom() => this.SetRenderScale(ZoomScale);

        #endregion

        #region Frozen Lines

        /// <summary>
        /// Updates freezing line position when not dragging (used when working with an attached Grid view)
        /// </summary>
        public void UpdateFreezingLinesPosition()
        {
            // During a drag, OnRendering moves the separators instead, and placing them here would
            // override that animation. Each offset is the frozen extent minus half a grid line,
            // which centres the separator on the boundary. For example, frozen widths of 80 and 60
            // with 1-unit lines give 139.5.
            if (IsDragging) return;
            var gridLinesWidth = Grid.GridLinesWidth;
            Size c1Size = this.Grid.CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
            double horzOffset = GetDisplacedFrozenHeight() - gridLinesWidth / 2;
            double vertOffset = GetDisplacedFrozenWidth() - gridLinesWidth / 2;
            VerticalFreezingSeparator.Offset = vertOffset;
            HorizontalFreezingSeparator.Offset = horzOffset;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// MeasureInternal is run for its side effects: recycling and creating displaced views,
        /// setting their viewports and measuring the children. The layer itself reports a default
        /// (zero) desired size to its parent.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var size = MeasureInternal(availableSize);
            return default;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Layout(finalSize);
            return finalSize;
        }

        #endregion

        #region Internal Logic

        /// <summary>
        /// Here "main" is the drag axis and "cross" is the other axis. The cross scrollable extent
        /// is the viewport minus the top-left header extent, clamped at 0. For example, a 500-high
        /// viewport with a 30-high header gives 470 for the cells panel.
        /// </summary>
        private Size MeasureInternal(Size availableSize)
        {
            availableSize = new Size(availableSize.Width / ZoomScale, availableSize.Height / ZoomScale);
            Size c1Size = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
            var scrollableExtent = ((_isAnimatingColumns ? Grid.ViewportWidth : Grid.ViewportHeight) / ZoomScale);
            var mainOffset = (_isAnimatingColumns ? Grid.HorizontalOffset : Grid.VerticalOffset) / ZoomScale;
            var scrollableEnd = mainOffset + scrollableExtent;
            var crossExtent = (_isAnimatingColumns ? Grid.ViewportHeight : Grid.ViewportWidth) / ZoomScale;
            var crossScrollableExtent = Math.Max(0, crossExtent - (_isAnimatingColumns ? c1Size.Height : c1Size.Width));
            var crossOffset = (_isAnimatingColumns ? Grid.VerticalOffset : Grid.HorizontalOffset) / ZoomScale;
            _ = string.Join(",", _displacedRowsAndColumns.Select(p => "(" + p.Key.ToString() + "," + p.Value.ToString() + ")").ToArray());
            // Views that went off-screen or lost their entry are pooled before the loop asks for
            // views, so GetOrCreateView can reuse them at once.
            RecycleUnusedColumnsAndRows(mainOffset, scrollableEnd);
            Measure(DragCoverView, availableSize);
            Measure(HorizontalFreezingSeparator, availableSize);
            Measure(VerticalFreezingSeparator, availableSize);
            if (IsDragging) Measure(DraggingRowColumnView, availableSize);
            foreach (var added in _displacedRowsAndColumns)
            {
                var index = added.Key;
                if (index == _draggingRowColumn) continue; // don't measure the clone
                // A displaced view is created only while its shifted position overlaps the
                // viewport, so long drags over virtualized data keep the number of views small.
                if (!IsInViewport(index, added.Value, mainOffset, scrollableEnd)) continue;
                var view = GetOrCreateView(_isAnimatingColumns, index);
                view.DisplacementCount = added.Value;
                // The offset is counted in units of the dragged item's size. For example, a count
                // of -1 with a 100-wide dragged column gives -100.
                view.DisplacementOffset = added.Value * this._displacementLength;
                if (_isAnimatingColumns)
                {
                    double width = CellFactory.GetColumnInfo(index).GetRenderWidth();
                    // The cells panel starts at the cross scroll offset so the displaced column
                    // shows the same scrolled rows as the grid. The headers panel is not scrolled
                    // and gets the full cross extent.
                    view.CellsPanel.Viewport = new Rect(0, crossOffset, width, crossScrollableExtent);
                    view.HeadersPanel.Viewport = new Rect(0, 0, width, crossExtent);
                }
                else
                {
                    double height = CellFactory.GetRowInfo(index).GetRenderHeight();
                    view.CellsPanel.Viewport = new Rect(crossOffset, 0, crossScrollableExtent, height);
                    view.HeadersPanel.Viewport = new Rect(0, 0, crossExtent, height);
                }
                Measure(view, availableSize);
            }
            return new Size(
              DoubleEx.IsFinite(availableSize.Width) ? availableSize.Width : 0,
              DoubleEx.IsFinite(availableSize.Height) ? availableSize.Height : 0
            );
        }

        private void Measure(FrameworkElement view, Size availableSize)
        {
        }

        /// <summary>
        /// The arguments are the main-axis scroll offset and the end of the visible range.
        /// Recycling only hides a view and does not remove it, so iterating over the children here
        /// stays valid.
        /// </summary>
        private void RecycleUnusedColumnsAndRows(double viewportStart, double viewportEnd)
        {
            foreach (var child in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
            {
                if (!_displacedRowsAndColumns.TryGetValue(child.Index, out var dcount) ||
                  !IsInViewport(child.Index, dcount, viewportStart, viewportEnd))
                {
                    RecycleUnusedColumnRow(child);
                }
            }
        }

        /// <summary>
        /// A view whose shifted slot falls inside the frozen count never scrolls, so it counts as
        /// visible. Otherwise the shifted span is tested for overlap. For example, offset 300,
        /// count -1 and a 100-unit size give the span 200 to 300, which overlaps a viewport from
        /// 250 to 750.
        /// </summary>
        private bool IsInViewport(int originalIndex, int displacementCount, double viewportStart, double viewportEnd)
        {
            var isFrozen = originalIndex + displacementCount < (_isAnimatingColumns ? CellFactory.GetFrozenColumns() : CellFactory.GetFrozenRows());
            if (isFrozen) return true;
            double displacementOffset = displacementCount * this._displacementLength;
            double offset = _isAnimatingColumns ? CellFactory.GetColumnOffset(originalIndex) : CellFactory.GetRowOffset(originalIndex);
            double size = _isAnimatingColumns ? CellFactory.GetColumnInfo(originalIndex).GetRenderWidth() : CellFactory.GetRowInfo(originalIndex).GetRenderHeight();
            double displacedOffset = offset + displacementOffset;
            return displacedOffset + size > viewportStart && displacedOffset < viewportEnd;
        }

        private void RecycleUnusedColumnRow(GridDisplacedRowColumnView rowColView)
        {
            // The IsRecycled flag keeps the same view from being queued twice across measure
            // passes.
            if (!rowColView.IsRecycled)
            {
                rowColView.SetAlpha(0.0);
                rowColView.IsRecycled = true;
                _recycledRowColViews.Enqueue(rowColView);
            }
        }

        /// <summary>
        /// Looks first for a live view with this index, then for a pooled one, and only then
        /// creates a new one. In every case the view is re-bound to the index by SetData.
        /// </summary>
        private GridDisplacedRowColumnView GetOrCreateView(bool isColumn, int index)
        {
            var rowColView = ViewEx.Children(this).OfType<GridDisplacedRowColumnView>().FirstOrDefault(child => child.Index == index && !child.IsRecycled);
            if (rowColView == null)
            {
                if (_recycledRowColViews.Count > 0)
                {
                    rowColView = _recycledRowColViews.Dequeue();
                    rowColView.IsRecycled = false;
                    // Clearing the current offset lets Layout seed it with the natural offset, so
                    // a reused view eases from its own slot and not from wherever its previous
                    // index was.
                    rowColView.CurrentAbsoluteOffset = null;
                    rowColView.SetAlpha(1.0);
                }
                else
                {
                    rowColView = new GridDisplacedRowColumnView();
                    rowColView.InitializeUI(Grid);
                    // A new view is clipped to an empty rectangle, so nothing shows until
                    // OnRendering sets its first real clip or clears it.
                    rowColView.SetClipToRect(new Rect(0, 0, 0, 0));
                    ViewEx.AddChild(this, rowColView);
                }
            }
            rowColView.SetData(isColumn, index, 1);
            return rowColView;
        }

        private void Layout(Size finalSize)
        {
            finalSize = new Size(finalSize.Width / ZoomScale, finalSize.Height / ZoomScale);
            var fixedColumns = CellFactory.GetFrozenColumns();
            var fixedRows = CellFactory.GetFrozenRows();
            var gridLinesWidth = Grid.GridLinesWidth;
            // Each separator gets zero length unless the frozen rows or columns go beyond the
            // header rows or columns. It gets zero thickness when nothing is frozen.
            Arrange(HorizontalFreezingSeparator, new Rect(0, 0, fixedRows > CellFactory.ColumnHeaderRowsCount ? finalSize.Width : 0, fixedRows > 0 ? gridLinesWidth : 0));
            Arrange(VerticalFreezingSeparator, new Rect(0, 0, fixedColumns > CellFactory.RowHeaderColumnsCount ? gridLinesWidth : 0, fixedColumns > 0 ? finalSize.Height : 0));
            var scrollOffsetY = Grid.VerticalOffset / ZoomScale;
            var scrollOffsetX = Grid.HorizontalOffset / ZoomScale;
            if (ResizingColumn.HasValue)
            {
                var isColumnFrozen = ResizingColumn.Value < CellFactory.GetFrozenColumns();
                // The line sits on the start of the next column, which is the right edge of the
                // resized one, centred on the grid line. It is moved by the scroll offset unless
                // the column is frozen. For example, an edge at 300 with a 1-unit line and a
                // scroll of 50 gives 249.5.
                var offset = CellFactory.GetColumnOffset(ResizingColumn.Value + 1) - GridLinesWidth / 2 - (isColumnFrozen ? 0 : scrollOffsetX);
                Arrange(ResizingLine, new Rect(offset, 0, GridLinesWidth, finalSize.Height));
            }
            else if (ResizingRow.HasValue)
            {
                var isRowFrozen = ResizingRow.Value < CellFactory.GetFrozenRows();
                var offset = CellFactory.GetRowOffset(ResizingRow.Value + 1) - GridLinesWidth / 2 - (isRowFrozen ? 0 : scrollOffsetY);
                Arrange(ResizingLine, new Rect(0, offset, finalSize.Width, GridLinesWidth));
            }

            // The drag visuals are arranged only while a drag range exists.
            if (_minDisplacedRowColumn >= 0)
            {
                var arranged = ViewEx.Children(this).OfType<GridDisplacedRowColumnView>().ToArray();
                Size c1Size = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
                Rect displaySourceRect = CellFactory.GetCellPosition(CellFactory.FullRange, DraggingRowColumnView.CellsPanel.DisplayRange);
                Rect newDragCoverArrangeRect;
                Rect newDragViewArrangeRect;
                // use min/max to render whole grid in snapshot mode rendering
                if (_isAnimatingColumns)
                {
                    var minColOffset = CellFactory.GetColumnOffset(Math.Min(_minDisplacedRowColumn, fixedColumns));
                    var minColumnDisplaced = CellFactory.GetColumnOffset(_minDisplacedRowColumn);
                    var maxColumnDisplaced = minColumnDisplaced + CellFactory.GetColumnOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);
                    if (_minDisplacedRowColumn >= fixedColumns) minColumnDisplaced -= scrollOffsetX;
                    if (_maxDisplacedRowColumn >= fixedColumns) maxColumnDisplaced -= scrollOffsetX;
                    // Math.Min(_minDisplacedRowColumn, fixedColumns) is the first
                    // frozen-or-displaced column. Clamping to its offset keeps the cover's left
                    // edge from sliding over frozen columns when the grid is scrolled.
                    minColumnDisplaced = Math.Max(minColOffset, minColumnDisplaced); // frozen header panels can move only in main axis but cannot scroll
                    newDragCoverArrangeRect = new Rect(minColumnDisplaced, 0, Math.Max(0, maxColumnDisplaced - minColumnDisplaced), finalSize.Height);
                    newDragViewArrangeRect = new Rect(0, (displaySourceRect.Y - scrollOffsetY), displaySourceRect.Width, displaySourceRect.Height);
                }
                else
                {
                    var minRowOffset = CellFactory.GetRowOffset(Math.Min(_minDisplacedRowColumn, fixedRows));
                    var minRowDisplaced = CellFactory.GetRowOffset(_minDisplacedRowColumn);
                    var maxRowDisplaced = minRowDisplaced + CellFactory.GetRowOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);
                    if (_minDisplacedRowColumn >= fixedRows) minRowDisplaced -= scrollOffsetY;
                    if (_maxDisplacedRowColumn >= fixedRows) maxRowDisplaced -= scrollOffsetY;
                    minRowDisplaced = Math.Max(minRowOffset, minRowDisplaced); // frozen header panels can move only in main axis but cannot scroll
                    newDragCoverArrangeRect = new Rect(0, minRowDisplaced, finalSize.Width, Math.Max(0, maxRowDisplaced - minRowDisplaced));
                    newDragViewArrangeRect = new Rect((displaySourceRect.X - scrollOffsetX), 0, displaySourceRect.Width, displaySourceRect.Height);
                }
                // The cover spans the whole displaced range on the main axis and the full size on
                // the cross axis, hiding the grid's cells under the moving views.
                Arrange(DragCoverView, newDragCoverArrangeRect);
                if (_isAnimatingColumns) // no need to arrange thousand of cells because of fixed size
                    Arrange(DraggingRowColumnView, new Rect(0, 0, newDragViewArrangeRect.Width, finalSize.Height));
                else // RowsPanel requires content, because it is not virtualized panel as ColumnsPanel
                    Arrange(DraggingRowColumnView, new Rect(0, 0, finalSize.Width, newDragViewArrangeRect.Height));
                // Every displaced view is arranged at the origin with only its own size. Its real
                // position comes from the Offset that OnRendering sets on each frame.
                foreach (var view in arranged)
                {
                    Rect bounds;
                    double offset;
                    if (_isAnimatingColumns)
                    {
                        bounds = new Rect(new Point(), new Size(CellFactory.GetColumnInfo(view.Index).GetRenderWidth(), finalSize.Height));
                        offset = this.Grid.CellFactory.GetColumnOffset(view.Index);
                    }
                    else
                    {
                        bounds = new Rect(new Point(), new Size(finalSize.Width, CellFactory.GetRowInfo(view.Index).GetRenderHeight()));
                        offset = this.Grid.CellFactory.GetRowOffset(view.Index);
                    }
                    Arrange(view, bounds);
                    // The target is the natural offset plus the shift, in unscrolled coordinates.
                    // OnRendering subtracts the scroll when it places the view.
                    view.TargetAbsoluteOffset = offset + view.DisplacementOffset;
                    view.CrossOffset = _isAnimatingColumns ? scrollOffsetY : scrollOffsetX;
                    ViewEx.SetZIndex(view, view.TargetFrozen ? DISPLACED_FROZEN_ZINDEX : DISPLACED_ZINDEX);
                    // A fresh view starts at its natural offset, so it visibly slides to its
                    // target instead of jumping there.
                    if (view.CurrentAbsoluteOffset == null) view.CurrentAbsoluteOffset = offset;
                }
            }
        }

        private static void Arrange(FrameworkElement view, Rect rect) => view.Arrange(rect);

        #endregion

        #region Animations

        /// <summary>
        /// Runs on every render frame while a drag is active. The separator and each view move a
        /// sixth of the way toward their targets and snap once within 1 unit. For example, 100
        /// toward 160 goes to 110, then about 118.3.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            var targetFreezingLinePosition = _isAnimatingColumns ? GetDisplacedFrozenWidth() : GetDisplacedFrozenHeight();
            // A separator with no offset yet starts at the target and does not animate.
            var currentFreezingLinePosition = _isAnimatingColumns ? VerticalFreezingSeparator.Offset ?? targetFreezingLinePosition : HorizontalFreezingSeparator.Offset ?? targetFreezingLinePosition;
            var fnDelta = targetFreezingLinePosition - currentFreezingLinePosition;
            var fnShift = Math.Abs(fnDelta) > 1 ? currentFreezingLinePosition + fnDelta / DISPLACED_DECELERATION : targetFreezingLinePosition;
            if (_isAnimatingColumns) VerticalFreezingSeparator.Offset = fnShift; else HorizontalFreezingSeparator.Offset = fnShift;
            foreach (var view in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
            {
                var currentDisplacedHeaderOffset = view.CurrentAbsoluteOffset ?? view.TargetAbsoluteOffset;
                var targetDisplacedHeaderOffset = view.TargetAbsoluteOffset;
                var delta = targetDisplacedHeaderOffset - currentDisplacedHeaderOffset;
                var shift = Math.Abs(delta) > 1 ? currentDisplacedHeaderOffset + delta / DISPLACED_DECELERATION : targetDisplacedHeaderOffset;
                view.CurrentAbsoluteOffset = shift;
                var pos = shift + (_isAnimatingColumns ? (-(view.TargetFrozen ? 0 : (Grid.HorizontalOffset / ZoomScale))) : (-(view.TargetFrozen ? 0 : (Grid.VerticalOffset / ZoomScale))));
                view.Offset = pos;
                // A scrolled, non-frozen view that slides left of or above the animated frozen
                // line is clipped by the overlap. For example, a line at 140 and a view at 100
                // hide the first 40 units of the view.
                if (!view.TargetFrozen && pos < fnShift && (_isAnimatingColumns ? Grid.HorizontalOffset > 0 : Grid.VerticalOffset > 0))
                {
                    var clipDiff = fnShift - pos;
                    if (_isAnimatingColumns)
                    {
                        var rect = new Rect(clipDiff, 0, Math.Max(0, ViewEx.GetActualWidth(view) - clipDiff), ViewEx.GetActualHeight(view));
                        view.SetClipToRect(rect);
                    }
                    else
                    {
                        var rect = new Rect(0, clipDiff, ViewEx.GetActualWidth(view), Math.Max(0, ViewEx.GetActualHeight(view) - clipDiff));
                        view.SetClipToRect(rect);
                    }
                }
                else
                {
                    view.SetClipToRect(null);
                }
            }
        }

        /// <summary>
        /// Sums the widths of the columns now occupying the frozen slots after displacement. This
        /// lets the separator follow the new width when a wider or narrower column is dragged into
        /// or out of the frozen area.
        /// </summary>
        private double GetDisplacedFrozenWidth()
        {
            var ret = 0D;
            for (var i = 0; i < CellFactory.GetFrozenColumns(); i++)
            {
                var col = GetDisplacedRowColumnAtIndex(i);
                var info = CellFactory.GetColumnInfo(col);
                ret += info.GetRenderWidth();
            }
            
            return ret;
        }

        private double GetDisplacedFrozenHeight()
        {
            var ret = 0D;
            for (var i = 0; i < CellFactory.GetFrozenRows(); i++)
            {
                var row = GetDisplacedRowColumnAtIndex(i);
                var info = CellFactory.GetRowInfo(row);
                ret += info.GetRenderHeight();
            }

            return ret;
        }

        /// <summary>
        /// Inverse of the displacement map: returns the original index whose index plus shift
        /// equals the given slot. With {2:2, 3:-1, 4:-1}, slot 4 gives 2, slot 2 gives 3 and slot 3
        /// gives 4. A slot that no entry lands on returns itself unchanged.
        /// </summary>
        internal int GetDisplacedRowColumnAtIndex(int index)
        {
            // this is slow
            for (var i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                if (_displacedRowsAndColumns.TryGetValue(i, out var d))
                {
                    if (i + d == index) return i;
                }
            }

            return index;
        }

        #endregion

        #region Resizing

        internal void UpdateResizingLineColor()
        {
            // The resize line uses the same brush as the selection adorner border.
            ResizingLine.Background = Grid.SelectionAdornerBorderBrush;
        }

        private void ShowResizingLine(bool visible)
        {
            // The line is a child only while a resize is in progress.
            if (visible)
            {
                ViewEx.AddChild(this, ResizingLine);
                InvalidateArrange();
            }
            else ViewEx.RemoveChild(this, ResizingLine);
        }

        #endregion

        #region Dragging

        private bool IsDragging => _draggingRowColumn != null;

        public bool IsRemoving { get; private set; }

        private void AddDraggingElements()
        {
            ViewEx.AddChild(this, DragCoverView);
            ViewEx.AddChild(this, DraggingRowColumnView);
        }

        private void RemoveDraggingElements()
        {
            ViewEx.RemoveChild(this, DragCoverView);
            ViewEx.RemoveChild(this, DraggingRowColumnView);
            _recycledRowColViews.Clear();
            // ToArray takes a snapshot first, because removing children while enumerating them
            // directly would change the collection mid-loop.
            foreach (var view in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>().ToArray())
            {
                ViewEx.RemoveChild(this, view);
            }
        }

        internal void UpdateDragCoverViewColor()
        {
            DragCoverView.Background = Grid.Background;
            DraggingRowColumnView.Background = Grid.Background;
        }

        /// <summary>
        /// Outside a drag this does nothing, since only drag views have viewports to update.
        /// </summary>
        internal void InvalidateViewport()
        {
            if (IsDragging)
            {
                UpdateViewport();
                InvalidateLayer();
            }
        }

        /// <summary>
        /// Gives the clone and every displaced view a cross-axis viewport that matches the grid's
        /// scroll. The cells panel gets the viewport minus the frozen header extent, clamped at 0,
        /// and the headers panel gets the full viewport. MeasureInternal later narrows each
        /// displaced view's main-axis size to its own column or row.
        /// </summary>
        internal void UpdateViewport()
        {
            if (Grid.ScrollViewer != null && IsDragging)
            {
                Size c1Size = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
                var viewportWidth = Grid.ViewportWidth / ZoomScale;
                var widthDiff = Math.Max(0, viewportWidth - c1Size.Width);
                var viewportHeight = Grid.ViewportHeight / ZoomScale;
                var heightDiff = Math.Max(0, viewportHeight - c1Size.Height);
                var scrollOffsetY = Grid.VerticalOffset / ZoomScale;
                var scrollOffsetX = Grid.HorizontalOffset / ZoomScale;
                if (_isAnimatingColumns)
                {
                    var extentWidth = CellFactory.GetExtentWidth(DraggingRowColumnView.CellsPanel.DisplayRange);
                    DraggingRowColumnView.CellsPanel.Viewport = new Rect(0, scrollOffsetY, extentWidth, heightDiff);
                    DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, extentWidth, viewportHeight);
                    DraggingRowColumnView.CrossOffset = scrollOffsetY;
                    foreach (var displaced in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                    {
                        displaced.CellsPanel.Viewport = new Rect(0, scrollOffsetY, extentWidth, heightDiff);
                        displaced.HeadersPanel.Viewport = new Rect(0, 0, extentWidth, viewportHeight);
                        displaced.CrossOffset = scrollOffsetY;
                    }
                }
                else
                {
                    var extentHeight = CellFactory.GetExtentHeight(DraggingRowColumnView.CellsPanel.DisplayRange);
                    DraggingRowColumnView.CellsPanel.Viewport = new Rect(scrollOffsetX, 0, widthDiff, extentHeight);
                    DraggingRowColumnView.HeadersPanel.Viewport = new Rect(0, 0, viewportWidth, extentHeight);
                    DraggingRowColumnView.CrossOffset = scrollOffsetX;
                    foreach (var displaced in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                    {
                        displaced.CellsPanel.Viewport = new Rect(scrollOffsetX, 0, widthDiff, extentHeight);
                        displaced.HeadersPanel.Viewport = new Rect(0, 0, viewportWidth, extentHeight);
                        displaced.CrossOffset = scrollOffsetX;
                    }
                }
            }
        }

        /// <summary>
        /// This method and the ones after it forward one grid change to the clone and to every
        /// displaced view, including pooled ones, so that all drag visuals show the same data as
        /// the grid. Outside a drag they do nothing.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            if (IsDragging)
            {
                InvalidateMeasure();
                DraggingRowColumnView.UpdateDisplayRanges();
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.UpdateDisplayRanges();
                }
            }
        }

        internal void Refresh(GridCellsPanelRange range = null)
        {
            if (IsDragging)
            {
                InvalidateMeasure();
                DraggingRowColumnView.Refresh(range);
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.Refresh(range);
                }
            }
        }

        internal void Rebind(GridCellsPanelRange range = null)
        {
            if (IsDragging)
            {
                InvalidateMeasure();
                DraggingRowColumnView.Rebind(range);
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.Rebind(range);
                }
            }
        }

        internal void UpdateSelection(GridCellsPanelRange range = null)
        {
            if (IsDragging)
            {
                DraggingRowColumnView.UpdateSelection(range);
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.UpdateSelection(range);
                }
            }
        }

        /// <summary>
        /// Freezing dragging is determined by CellsPanel.DisplayRange, thus normal dragging is not affected by freezing
        /// </summary>
        internal void MoveRows(GridCellsPanelRange range, int count)
        {
            if (IsDragging)
            {
                InvalidateMeasure();
                DraggingRowColumnView.MoveRows(range, count);
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.MoveRows(range, count);
                }
            }
        }

        /// <summary>
        /// Freezing dragging is determined by CellsPanel.DisplayRange, thus normal dragging is not affected by freezing
        /// </summary>
        internal void MoveColumns(GridCellsPanelRange range, int count)
        {
            if (IsDragging)
            {
                InvalidateMeasure();
                DraggingRowColumnView.MoveColumns(range, count);
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.MoveColumns(range, count);
                }
            }
        }

        internal void Freeze(GridCellsPanelRange range)
        {
            if (IsDragging)
            {
                DraggingRowColumnView.Freeze(range);
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.Freeze(range);
                }
            }
        }

        internal void Unfreeze()
        {
            {
                DraggingRowColumnView.Unfreeze();
                foreach (var displacedRowColumnView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    displacedRowColumnView.Unfreeze();
                }
            }
        }

        /// <summary>
        /// Yields lazily: first the clone's cells, then each displaced view's cells. It yields
        /// nothing outside a drag.
        /// </summary>
        internal IEnumerable<FrameworkElement> GetAllCells()
        {
            if (IsDragging)
            {
                foreach (var cell in DraggingRowColumnView.GetAllCells())
                {
                    yield return cell;
                }
                foreach (var rowColView in ViewEx.Children(this).OfType<GridDisplacedRowColumnView>())
                {
                    foreach (var cell in rowColView.GetAllCells())
                    {
                        yield return cell;
                    }
                }
            }
        }

        /// <summary>
        /// Index of the row or column being dragged, or null when idle. IsDragging depends on this
        /// value alone.
        /// </summary>
        private int? _draggingRowColumn;
        /// <summary>
        /// Slot where the dragged item would land if dropped now. DropColumnAsync and DropRowAsync
        /// use it to compute the final position.
        /// </summary>
        private int _dropTargetRowColumn;
        /// <summary>
        /// Size of the dragged item along the main axis. It is the distance each neighbour moves
        /// per slot of shift.
        /// </summary>
        private double _displacementLength;

        public void StartDraggingColumn(int col)
        {
            _isAnimatingColumns = true;
            // The axis flag and these indices must be set before UpdateViewport and the layout
            // pass, because both read them. With no swap yet, the cover spans just the dragged
            // column, hiding its original place.
            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = col;
            AddDraggingElements();
            DraggingRowColumnView.SetData(true, col, 1);
            UpdateViewport();
            // Running layout now lets the clone's panels have viewports and sizes before the first
            // frame.
            this.UpdateLayout();
            InvalidateLayer();
            C1RenderThread.Rendering += OnRendering;
            // The animation is not awaited, so the method returns at once while the blur radius
            // grows from 0 to 9 over 300 ms.
            var task = C1.WPF.Core.C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1.WPF.Core.C1Easing.CircleIn, p =>
            {
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)p);
            }, default, default);
        }

        public void StartDraggingRow(int row)
        {
            _isAnimatingColumns = false;
            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = row;
            AddDraggingElements();
            DraggingRowColumnView.SetData(false, row, 1);
            UpdateViewport();
            this.UpdateLayout();
            InvalidateLayer();
            C1RenderThread.Rendering += OnRendering;
            var task = C1.WPF.Core.C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1.WPF.Core.C1Easing.CircleIn, p =>
            {
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)p);
            }, default, default);
        }

        internal void UpdateColumnDraggingOffset(double offset)
        {
            // The offset arrives in screen units and is divided by the zoom, because the layer is
            // scaled.
            DraggingRowColumnView.SetRenderTranslateX(offset / ZoomScale);
        }

        internal void UpdateRowDraggingOffset(double offset)
        {
            DraggingRowColumnView.SetRenderTranslateY(offset / ZoomScale);
        }

        /// <summary>
        /// Requires an active drag, because .Value on a null index throws
        /// InvalidOperationException. For example, source 2 and target 5 give {2:3, 3:-1, 4:-1,
        /// 5:-1}. Moving on to target 3 afterwards gives {2:1, 3:-1, 4:0, 5:0}, so columns 4 and 5
        /// animate back.
        /// </summary>
        internal void SwapColumns(int targetCol)
        {
            var source = _draggingRowColumn.Value;
            var oldTargetCol = _dropTargetRowColumn;
            if (targetCol < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetCol;
            }
            if (targetCol > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetCol;
            }
            _displacedRowsAndColumns.Clear();
            _displacementLength = CellFactory.GetColumnInfo(source).GetRenderWidth();
            var sourceDisplacedToTarget = targetCol - source;
            var userSideDisplace = Math.Sign(-sourceDisplacedToTarget);
            var min = Math.Min(targetCol, source);
            var max = Math.Max(targetCol, source);
            for (var i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                // The dragged item moves by the full distance, every item between it and the
                // target moves one slot the other way, and the rest of the range gets 0.
                _displacedRowsAndColumns[i] = i == source ? sourceDisplacedToTarget : (i >= min && i <= max ? userSideDisplace : 0);
            }
            _ = string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}"));
            _dropTargetRowColumn = targetCol;
            // Recomputes the viewports and remeasures, so new entries get views and Layout gives
            // them new targets.
            InvalidateViewport();
        }

        /// <summary>
        /// Same steps as SwapColumns, using row heights and vertical scroll.
        /// </summary>
        internal void SwapRows(int targetRow)
        {
            var source = _draggingRowColumn.Value;
            var oldTargetRow = _dropTargetRowColumn;
            if (targetRow < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetRow;
            }
            if (targetRow > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetRow;
            }
            _displacedRowsAndColumns.Clear();
            _displacementLength = CellFactory.GetRowInfo(source).GetRenderHeight();
            var sourceDisplacedToTarget = targetRow - source;
            var userSideDisplace = Math.Sign(-sourceDisplacedToTarget);
            var min = Math.Min(targetRow, source);
            var max = Math.Max(targetRow, source);
            for (var i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                _displacedRowsAndColumns[i] = i == source ? sourceDisplacedToTarget : (i >= min && i <= max ? userSideDisplace : 0);
            }
            _ = string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}"));
            _dropTargetRowColumn = targetRow;
            InvalidateViewport();
        }

        public Task DropColumnAsync()
        {
            // The final position is the sum of the widths of the columns now in the slots before
            // the target. For example, a target slot of 2 with widths 50 and 80 gives 130, which
            // becomes 90 after a scroll of 40, unless the target slot is frozen.
            var targetFinalOffset = Enumerable.Range(0, _dropTargetRowColumn).Sum(index => CellFactory.GetColumnInfo(GetDisplacedRowColumnAtIndex(index)).GetRenderWidth());
            var currentX = DraggingRowColumnView.GetRenderTranslateX();
            bool colFrozen = _dropTargetRowColumn < CellFactory.GetFrozenColumns();
            if (!colFrozen) targetFinalOffset -= Grid.HorizontalOffset / ZoomScale;
            var delta = targetFinalOffset - currentX;
            var curentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);
            // Over 300 ms the clone moves from where the pointer left it to its final slot, while
            // its shadow blur fades to 0. The returned task completes when the animation ends.
            return C1.WPF.Core.C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1.WPF.Core.C1Easing.CircleOut, p =>
            {
                var newX = currentX + p * delta;
                DraggingRowColumnView.SetRenderTranslateX(newX);
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, curentShadow * (1 - (float)p));
            }, default, default);
        }

        public Task DropRowAsync()
        {
            // Same calculation as DropColumnAsync, using row heights and vertical scroll.
            var targetFinalOffset = Enumerable.Range(0, _dropTargetRowColumn).Sum(index => CellFactory.GetRowInfo(GetDisplacedRowColumnAtIndex(index)).GetRenderHeight());
            var currentY = DraggingRowColumnView.GetRenderTranslateY();
            bool rowFrozen = _dropTargetRowColumn < CellFactory.GetFrozenRows();
            if (!rowFrozen) targetFinalOffset -= Grid.VerticalOffset / ZoomScale;
            var delta = targetFinalOffset - currentY;
            var curentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);
            return C1.WPF.Core.C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1.WPF.Core.C1Easing.CircleOut, p =>
            {
                var newY = currentY + p * delta;
                DraggingRowColumnView.SetRenderTranslateY(newY);
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, curentShadow * (1 - (float)p));
            }, default, default);
        }

        public void StopDragging()
        {
            // Unsubscribing first keeps a frame from running against the state cleared below.
            C1RenderThread.Rendering -= OnRendering;
            _draggingRowColumn = null;
            _displacedRowsAndColumns.Clear();
            _minDisplacedRowColumn = _maxDisplacedRowColumn = -1;
            DraggingRowColumnView.SetRenderTranslate(0, 0); // when scrolled, cells inside the dragging view would otherwise differ (render transform is different)
            RemoveDraggingElements();
            DraggingRowColumnView.CellsPanel.Refresh(null);
            DraggingRowColumnView.HeadersPanel.Refresh(null);
        }

        private double GetDraggingRowColumnShadowRadius(FrameworkElement view)
        {
            // Falls back to the default radius if the effect is not a DropShadowEffect.
            return (view.Effect as DropShadowEffect)?.BlurRadius ?? DRAGGING_SHADOW_BLUR_RADIUS;
        }

        private void SetDraggingRowColumnShadowRadius(FrameworkElement view, double blurRadius)
        {
            // Expects the view's Effect to be the DropShadowEffect that InitializeUI sets.
            DropShadowEffect effect = view.Effect as DropShadowEffect;
            effect.BlurRadius = blurRadius;
        }
        #endregion

        internal void UpdateFreezingColors()
        {
            // The dedicated frozen-line brush is used when set; otherwise the separators fall back
            // to the grid line brush.
            VerticalFreezingSeparator.SetBackground(Grid.FrozenLinesBrush ?? Grid.GridLinesBrush);
            HorizontalFreezingSeparator.SetBackground(Grid.FrozenLinesBrush ?? Grid.GridLinesBrush);
        }

    }
}
