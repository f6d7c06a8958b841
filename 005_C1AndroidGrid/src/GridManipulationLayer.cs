/*
 * Draws a non-interactive overlay above the grid that shows the frozen-area separators, the line
 * marking a column or row being resized, and the visuals of row and column drag-and-drop. A drag
 * begins with StartDraggingColumn or StartDraggingRow, which record the dragged index, add a
 * background cover and a floating copy of the dragged line, and subscribe OnRendering to the
 * render thread. Each SwapColumns or SwapRows call rebuilds a map from original index to
 * displacement count. Measurement then creates or recycles displaced views for the mapped indices,
 * and Layout gives each one a target offset that OnRendering eases toward frame by frame.
 * DropColumnAsync or DropRowAsync animates the floating copy into its slot, and StopDragging
 * removes everything and resets the shared drag state.
 */
#pragma warning disable 108 // new keyword hiding

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using static C1.Android.Core.ViewEx;

namespace C1.Android.Grid
{
    /// <summary>
    /// Works in unzoomed grid units: measure and layout divide pixel sizes by ZoomScale, and
    /// UpdateZoom applies that scale back as a render transform on the whole layer.
    /// </summary>
    internal class GridManipulationLayer : ViewGroup
    {
        /// <summary>
        /// Converted once from 15 dips to pixels; used as the peak elevation of the floating
        /// dragged view, which is what draws its shadow.
        /// </summary>
        private static double DRAGGING_SHADOW_BLUR_RADIUS = ContextEx.ConvertDipsToPixels(Application.Context, 15f);
        private const double DRAGGING_SHADOW_OPACITY = 0.7f;
        private const double DRAGGING_OPACITY = 0.6;
        /// <summary>
        /// Each frame covers one sixth of the remaining distance, so motion slows as it nears the
        /// target. For example, a 60-unit gap moves 10, then 8.33, and so on, until the gap is 1 or
        /// less and the value snaps.
        /// </summary>
        private const double DISPLACED_DECELERATION = 6;
        /// <summary>
        /// Stacking order from bottom to top: removed, displaced, displaced-frozen, separators,
        /// resize line, dragged view. The literal 4 and 5 used in InitializeUI match the separator
        /// and resize-line values.
        /// </summary>
        private const int REMOVED_ZINDEX = 1;
        private const int DISPLACED_ZINDEX = 2;
        private const int DISPLACED_FROZEN_ZINDEX = 3;
        private const int FREEZING_SEPARATOR_ZINDEX = 4;
        private const int RESIZE_LINE_ZINDEX = 5;
        private const int DRAGGING_ZINDEX = 6;

        public GridManipulationLayer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Must run before any other member, because it assigns Grid and creates every child view.
        /// The resizing line, cover and dragged view are only created here; they become children
        /// later, through ShowResizingLine and AddDraggingElements.
        /// </summary>
        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;
            // A pivot at the origin makes the render scale from UpdateZoom grow from the top-left
            // corner, so scaled positions line up with grid coordinates.
            PivotX = 0;
            PivotY = 0;

            HorizontalFreezingSeparator = new GridFreezingSeparator(Context)
            {
                IsVertical = false
            };
            VerticalFreezingSeparator = new GridFreezingSeparator(Context)
            {
                IsVertical = true
                
            };
            // Zero-sized parameters are placeholders only; the real bounds of the separators come
            // from Arrange in Layout.
            VerticalFreezingSeparator.LayoutParameters = new FrameLayout.LayoutParams(0, 0);
            HorizontalFreezingSeparator.LayoutParameters = new FrameLayout.LayoutParams(0, 0);

            // Turns off user interaction for the overlay, so it only draws.
            this.SetUserInteractionEnabled(false);

            VerticalFreezingSeparator.SetZIndex(4);
            HorizontalFreezingSeparator.SetZIndex(4);
            this.AddChild(VerticalFreezingSeparator);
            this.AddChild(HorizontalFreezingSeparator);
            UpdateFreezingColors();

            ResizingLine = new C1Border(Context);
            ResizingLine.SetZIndex(5);
            UpdateResizingLineColor();

            DragCoverView = new C1Border(Context);
            DraggingRowColumnView = new GridRowColumnView(Context);
            DraggingRowColumnView.InitializeUI(Grid);
            // On Lollipop and later, a bounds outline gives the elevation shadow the rectangular
            // shape of the dragged row or column.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                DraggingRowColumnView.OutlineProvider = ViewOutlineProvider.Bounds;
            }
            // Starts at full elevation. Each drag start animates the elevation again from zero up
            // to this value.
            global::Android.Support.V4.View.ViewCompat.SetElevation(DraggingRowColumnView, (float)DRAGGING_SHADOW_BLUR_RADIUS);
            UpdateDragCoverViewColor();
        }

        /// <summary>
        /// Unsubscribes first, so the render thread stops calling OnRendering before Grid, which
        /// that handler dereferences, is set to null below.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            C1RenderThread.Rendering -= OnRendering;
            base.Dispose(disposing);
            Grid = null;
            if (ResizingLine != null)
            {
                ResizingLine.Dispose();
                ResizingLine = null;
            }
            if (DragCoverView != null)
            {
                DragCoverView.Dispose();
                DragCoverView = null;
            }
            if (DraggingRowColumnView != null)
            {
                DraggingRowColumnView.Dispose();
                DraggingRowColumnView = null;
            }
        }

        public GridBase Grid { get; private set; }

        /// <summary>
        /// These forwarders read Grid, so calling them before InitializeUI or after Dispose throws
        /// a NullReferenceException.
        /// </summary>
        private double ZoomScale => Grid.ZoomScale;
        private double GridLinesWidth => Grid.ActualGridLinesWidth;
        private GridCellFactoryBase CellFactory => Grid.CellFactory;

        #region Layer properties

        private int? _resizingColumn;
        private int? _resizingRow;
        /// <summary>
        /// Selects the axis for all drag state: true while a column is dragged, false for a row.
        /// Only the StartDragging methods set it.
        /// </summary>
        private bool _isAnimatingColumns;

        /// <summary>
        /// A non-null value shows the resizing line at the right edge of that column; null hides
        /// it. When both this and ResizingRow are set, Layout uses the column.
        /// </summary>
        public int? ResizingColumn
        {
            get
            {
                return _resizingColumn;
            }
            set
            {
                // The change check keeps a repeated assignment of the same value from adding or
                // removing the line a second time.
                if (_resizingColumn != value)
                {
                    _resizingColumn = value;
                    ShowResizingLine(_resizingColumn.HasValue);
                    this.InvalidateArrange();
                }
            }
        }

        public int? ResizingRow
        {
            get
            {
                return _resizingRow;
            }
            set
            {
                if (_resizingRow != value)
                {
                    _resizingRow = value;
                    ShowResizingLine(_resizingRow.HasValue);
                    this.InvalidateArrange();
                }
            }
        }

        internal GridFreezingSeparator VerticalFreezingSeparator { get; set; }
        internal GridFreezingSeparator HorizontalFreezingSeparator { get; set; }
        internal C1Border ResizingLine { get; private set; }
        internal C1Border DragCoverView { get; private set; }

        #endregion

        #region Update UI

        /// <summary>
        /// A new measure pass recycles displaced views that left the viewport and creates views for
        /// those that entered it.
        /// </summary>
        internal void InvalidateLayer()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// For Lying Layer update
        /// </summary>
        public void UpdateZoom()
        {
            this.SetRenderScale(ZoomScale);
        }

        /// <summary>
        /// For Lying Layer update
        /// </summary>
        public void UpdateFreezingLinesPosition()
        {
            // While dragging, OnRendering eases the separator offset; setting it directly here
            // would make it jump.
            if (IsDragging)
            {
                // Drag and Drop
                return;
            }

            var gridLinesWidth = Grid.GridLinesWidth;
            var extentSize = Grid.CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
            // Centers each separator on the frozen boundary, counting displaced content. For
            // example, a frozen width of 120 with 1-unit grid lines gives an offset of 119.5.
            var finalHeightSeparator = GetDisplacedFrozenHeight() - gridLinesWidth / 2;
            var finalWidthSeparator = GetDisplacedFrozenWidth() - gridLinesWidth / 2;
            VerticalFreezingSeparator.Offset = finalWidthSeparator;
            HorizontalFreezingSeparator.Offset = finalHeightSeparator;
        }

        #endregion

        #region Measurement

        /// <summary>
        /// Uses the parent's size on an axis with EXACTLY mode. Otherwise it uses MeasureInternal's
        /// result, which is the available size divided by ZoomScale, or 0 on an unbounded axis.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            var suggestedWidth = MeasureSpec.GetSize(widthMeasureSpec);
            var suggestedHeight = MeasureSpec.GetSize(heightMeasureSpec);

            var size = MeasureInternal(new C1Size(
                widthMeasureSpec.DoubleFromMeasureSpec(),
                heightMeasureSpec.DoubleFromMeasureSpec()));

            SetMeasuredDimension(
                (int)widthMode == (int)MeasureSpecMode.Exactly ? suggestedWidth : (int)size.Width,
                (int)heightMode == (int)MeasureSpecMode.Exactly ? suggestedHeight : (int)size.Height);
        }

        /// <summary>
        /// Passes the pixel size to Layout, which converts it to grid units.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            Layout(new C1Size(r - l, b - t));
        }

        /// <summary>
        /// Splits the viewport into the main axis, along which lines are dragged, and the cross
        /// axis. For example, when dragging columns at zoom 2 with an 800 px viewport scrolled 200
        /// px, the main range is 100 to 500 grid units.
        /// </summary>
        private C1Size MeasureInternal(C1Size availableSize)
        {
            availableSize = new C1Size(availableSize.Width / ZoomScale, availableSize.Height / ZoomScale);

            var extentSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

            var viewportLength = (_isAnimatingColumns ? Grid.ViewportWidth : Grid.ViewportHeight)
                / ZoomScale;
            var viewportStart = (_isAnimatingColumns ? Grid.HorizontalOffset : Grid.VerticalOffset)
                / ZoomScale;
            var viewportEnd = viewportStart + viewportLength;

            var crossLength = (_isAnimatingColumns ? Grid.ViewportHeight : Grid.ViewportWidth)
                / ZoomScale;
            // Cross space left for cells after the fixed header extent, clamped at 0. For example,
            // a 400-unit height minus 40 units of column headers leaves 360.
            var crossAvailableLength = Math.Max(0, crossLength - (_isAnimatingColumns ? extentSize.Height : extentSize.Width));

            var crossStart = (_isAnimatingColumns ? Grid.VerticalOffset : Grid.HorizontalOffset)
                / ZoomScale;

            DebugEx.WriteLine($"_displacedRowsAndColumns={string.Join(",", _displacedRowsAndColumns.Select(p => $"({p.Key},{p.Value})").ToArray())}");

            // Recycling runs before any views are created, so GetOrCreateView can reuse the freed
            // views in the same pass.
            RecycleUnusedColumnsAndRows(viewportStart, viewportEnd);

            // Measure dragging elements
            Measure(DragCoverView, availableSize);
            Measure(HorizontalFreezingSeparator, availableSize);
            Measure(VerticalFreezingSeparator, availableSize);
            Measure(DraggingRowColumnView, availableSize);

            // Measure displacements
            foreach (var pair in _displacedRowsAndColumns)
            {
                var index = pair.Key;
                // The dragged index is skipped because DraggingRowColumnView shows its content.
                if (index != _draggingRowColumn &&
                   (IsInViewport(index, pair.Value, viewportStart, viewportEnd)))
                {
                    var child = GetOrCreateView(_isAnimatingColumns, index);
                    child.DisplacementCount = pair.Value;
                    // Converts a count of slots into a distance. For example, a count of -1 with
                    // an 80-unit dragged column gives -80.
                    child.DisplacementOffset = pair.Value * _displacementLength;
                    if (_isAnimatingColumns)
                    {
                        var childWidth = CellFactory.GetColumnInfo(index).GetRenderWidth();
                        // The cells panel scrolls with crossStart and gets the space left after
                        // the headers; the headers panel always spans the full cross length
                        // starting at 0.
                        child.CellsPanel.Viewport = new C1Rect(0, crossStart, childWidth, crossAvailableLength);
                        child.HeadersPanel.Viewport = new C1Rect(0, 0, childWidth, crossLength);
                    }
                    else
                    {
                        var childHeight = CellFactory.GetRowInfo(index).GetRenderHeight();
                        child.CellsPanel.Viewport = new C1Rect(crossStart, 0, crossAvailableLength, childHeight);
                        child.HeadersPanel.Viewport = new C1Rect(0, 0, crossLength, childHeight);
                    }
                    Measure(child, availableSize);
                }
            }
            // An unbounded, infinite available size is reported as 0.
            return new C1Size(
                DoubleEx.IsFinite(availableSize.Width) ? availableSize.Width : 0,
                DoubleEx.IsFinite(availableSize.Height) ? availableSize.Height : 0);
        }

        private void Measure(View view, C1Size availableSize)
        {
            view.GetMeasureSize(availableSize);
        }

        /// <summary>
        /// A displaced view is recycled when its index is no longer in the displacement map or its
        /// displaced position is outside the viewport.
        /// </summary>
        private void RecycleUnusedColumnsAndRows(double viewportStart, double viewportEnd)
        {
            // Recycle rows/columns that are outside the viewport
            int displacementCount;
            foreach (var child in this.Children()
                .OfType<GridDisplacedRowColumnView>())
            {
                if (!_displacedRowsAndColumns.TryGetValue(child.Index, out displacementCount) ||
                    !IsInViewport(child.Index, displacementCount, viewportStart, viewportEnd))
                {
                    RecycleUnusedColumnRow(child);
                }
            }
        }

        /// <summary>
        /// A line whose destination slot is frozen always counts as visible. Otherwise the test
        /// checks whether its displaced span overlaps the viewport. For example, offset 300 with
        /// displacement -80 spans 220 to 300 for an 80-unit width, which is inside a 100 to 500
        /// viewport.
        /// </summary>
        private bool IsInViewport(int originalIndex, int displacementCount, double viewportStart, double viewportEnd)
        {
            if (originalIndex + displacementCount < (_isAnimatingColumns ? CellFactory.GetFrozenColumns() : CellFactory.GetFrozenRows()))
            {
                return true;
            }
            var displacementOffset = displacementCount * _displacementLength;
            var childOffset = (_isAnimatingColumns ? CellFactory.GetColumnOffset(originalIndex) : CellFactory.GetRowOffset(originalIndex)) + displacementOffset;
            var childLength = _isAnimatingColumns ? CellFactory.GetColumnInfo(originalIndex).GetRenderWidth() : CellFactory.GetRowInfo(originalIndex).GetRenderHeight();
            return childOffset + childLength > viewportStart && childOffset < viewportEnd;
        }

        /// <summary>
        /// Recycled views stay children and are only hidden with zero alpha, so loops over the
        /// children still visit them. The IsRecycled check keeps a view from being queued twice.
        /// </summary>
        private void RecycleUnusedColumnRow(GridDisplacedRowColumnView rowColView)
        {
            if (!rowColView.IsRecycled)
            {
                rowColView.SetAlpha(0);
                rowColView.IsRecycled = true;
                _recycledRowColViews.Enqueue(rowColView);
            }
        }

        /// <summary>
        /// Hidden views waiting for reuse. The queue is cleared when RemoveDraggingElements removes
        /// the views themselves.
        /// </summary>
        private Queue<GridDisplacedRowColumnView> _recycledRowColViews = new Queue<GridDisplacedRowColumnView>();
        /// <summary>
        /// Maps an original index to how many slots it moves, in units of the dragged line's
        /// length; negative values move toward the start. Each Swap call rebuilds it.
        /// </summary>
        private Dictionary<int, int> _displacedRowsAndColumns = new Dictionary<int, int>();

        /// <summary>
        /// Prefers a live view already showing this index, then a recycled view, then a new one.
        /// Clearing CurrentAbsoluteOffset makes Layout seed it with the line's undisplaced offset,
        /// so the slide starts from the line's own position and not from the one the view showed
        /// before.
        /// </summary>
        private GridDisplacedRowColumnView GetOrCreateView(bool isColumn, int index)
        {
            var displacedRowCol = this.Children().OfType<GridDisplacedRowColumnView>()
                .FirstOrDefault(child => child.Index == index && !child.IsRecycled);
            if (displacedRowCol == null)
            {
                if (_recycledRowColViews.Count > 0)
                {
                    displacedRowCol = _recycledRowColViews.Dequeue();
                    displacedRowCol.IsRecycled = false;
                    displacedRowCol.CurrentAbsoluteOffset = null;
                    displacedRowCol.SetAlpha(1);
                }
                else
                {
                    displacedRowCol = new GridDisplacedRowColumnView(Context);
                    displacedRowCol.InitializeUI(Grid);
                    // New views start fully clipped; OnRendering sets or clears the clip on every
                    // frame.
                    displacedRowCol.SetClipToRect(new C1Rect(0, 0, 0, 0));
                    this.AddChild(displacedRowCol);
                }
            }
            displacedRowCol.SetData(isColumn, index, 1);
            return displacedRowCol;
        }

        #endregion

        #region Arrangement

        /// <summary>
        /// Arranges in grid units, because the layer itself is render-scaled by ZoomScale.
        /// </summary>
        private void Layout(C1Size finalSize)
        {
            finalSize = new C1Size(finalSize.Width / ZoomScale, finalSize.Height / ZoomScale);

            // Arrange freezing separators

            var frozenColumns = CellFactory.GetFrozenColumns();
            var frozenRows = CellFactory.GetFrozenRows();
            var gridLinesWidth = Grid.GridLinesWidth;

            // The horizontal separator gets full width only when frozen rows go beyond the
            // column-header rows, and a height of one grid line only when any rows are frozen. The
            // vertical separator follows the same rules for columns.
            Arrange(HorizontalFreezingSeparator, new C1Rect(
                0, 0,
                (frozenRows > CellFactory.ColumnHeaderRowsCount)
                    ? finalSize.Width : 0.0,
                (frozenRows > 0) ? gridLinesWidth : 0.0));
            Arrange(VerticalFreezingSeparator, new C1Rect(
                0, 0,
                (frozenColumns > CellFactory.RowHeaderColumnsCount)
                    ? gridLinesWidth : 0.0,
                (frozenColumns > 0) ? finalSize.Height : 0.0));

            // Arrange resizing line

            var viewportTop = Grid.VerticalOffset / ZoomScale;
            var viewportLeft = Grid.HorizontalOffset / ZoomScale;
            // The line sits on the left edge of the next column, centered on the grid line, and
            // only scrolled columns shift by the scroll offset. For example, an edge at 300 with
            // 1-unit lines and a scroll of 50 gives x = 249.5.
            if (ResizingColumn.HasValue)
            {
                var isFrozen = ResizingColumn.Value < CellFactory.GetFrozenColumns();
                var x = CellFactory.GetColumnOffset(ResizingColumn.Value + 1) - GridLinesWidth / 2
                    - (isFrozen ? 0 : viewportLeft);
                Arrange(ResizingLine, new C1Rect(x, 0, GridLinesWidth, finalSize.Height));
            }
            else if (ResizingRow.HasValue)
            {
                var isFrozen = ResizingRow.Value < CellFactory.GetFrozenRows();
                var y = CellFactory.GetRowOffset(ResizingRow.Value + 1) - GridLinesWidth / 2
                    - (isFrozen ? 0 : viewportTop);
                Arrange(ResizingLine, new C1Rect(0, y, finalSize.Width, GridLinesWidth));
            }

            // Dragging in progress
            if (_minDisplacedRowColumn >= 0)
            {
                var displacedCells = this.Children().OfType<GridDisplacedRowColumnView>().ToArray();
                var size = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
                var draggingCellsRange = CellFactory.GetCellPosition(
                    CellFactory.FullRange,
                    DraggingRowColumnView.CellsPanel.DisplayRange);
                C1Rect dragCoverRect, dragLineRect;
                if (_isAnimatingColumns)
                {
                    // The cover spans the displaced columns from the lowest to the highest index.
                    // Only scrolled endpoints shift by the scroll, and the start is clamped to the
                    // frozen boundary. For example, with a 50-unit frozen column, a span at 200 to
                    // 350 and a scroll of 180, the cover runs from 50 to 170.
                    var frozenStart = CellFactory.GetColumnOffset(Math.Min(_minDisplacedRowColumn, frozenColumns));
                    var start = CellFactory.GetColumnOffset(_minDisplacedRowColumn);
                    var end = start + CellFactory.GetColumnOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);
                    if (_minDisplacedRowColumn >= frozenColumns)
                    {
                        start -= viewportLeft;
                    }
                    if (_maxDisplacedRowColumn >= frozenColumns)
                    {
                        end -= viewportLeft;
                    }
                    start = Math.Max(frozenStart, start);
                    // The width is clamped at 0 when scrolling pushes the end before the start.
                    dragCoverRect = new C1Rect(start, 0, Math.Max(0, end - start), finalSize.Height);
                    dragLineRect = new C1Rect(
                        0, draggingCellsRange.Y - viewportTop,
                        draggingCellsRange.Width, draggingCellsRange.Height);
                }
                else
                {
                    var frozenStart = CellFactory.GetRowOffset(Math.Min(_minDisplacedRowColumn, frozenRows));
                    var start = CellFactory.GetRowOffset(_minDisplacedRowColumn);
                    var end = start + CellFactory.GetRowOffset(_minDisplacedRowColumn, _maxDisplacedRowColumn + 1);
                    if (_minDisplacedRowColumn >= frozenRows)
                    {
                        start -= viewportTop;
                    }
                    if (_maxDisplacedRowColumn >= frozenRows)
                    {
                        end -= viewportTop;
                    }
                    start = Math.Max(frozenStart, start);
                    dragCoverRect = new C1Rect(0, start, finalSize.Width, Math.Max(0, end - start));
                    dragLineRect = new C1Rect(
                        draggingCellsRange.X - viewportLeft, 0,
                        draggingCellsRange.Width, draggingCellsRange.Height);
                }

                Arrange(DragCoverView, dragCoverRect);

                // The dragged view is arranged at the origin and sized along the drag axis by its
                // cells' extent. Its on-screen position comes only from the render translation set
                // by the offset updaters and the drop animation.
                if (_isAnimatingColumns)
                {
                    Arrange(DraggingRowColumnView, new C1Rect(
                        0, 0, dragLineRect.Width, finalSize.Height));
                }
                else
                {
                    Arrange(DraggingRowColumnView, new C1Rect(
                        0, 0, finalSize.Width, dragLineRect.Height));
                }

                // Each displaced view is arranged at the origin and positioned through Offset in
                // OnRendering. Its target is the undisplaced offset plus its displacement. A null
                // current offset is seeded with the undisplaced offset, so the view slides from
                // its original place.
                foreach (var displacedCell in displacedCells)
                {
                    C1Rect rect;
                    double offset;
                    if (_isAnimatingColumns)
                    {
                        rect = new C1Rect(new C1Point(),
                            new C1Size(CellFactory.GetColumnInfo(displacedCell.Index).GetRenderWidth(), finalSize.Height));
                        offset = Grid.CellFactory.GetColumnOffset(displacedCell.Index);
                    }
                    else
                    {
                        rect = new C1Rect(new C1Point(),
                            new C1Size(finalSize.Width, CellFactory.GetRowInfo(displacedCell.Index).GetRenderHeight()));
                        offset = Grid.CellFactory.GetRowOffset(displacedCell.Index);
                    }
                    Arrange(displacedCell, rect);
                    displacedCell.TargetAbsoluteOffset = offset + displacedCell.DisplacementOffset;
                    displacedCell.CrossOffset = _isAnimatingColumns ? viewportTop : viewportLeft;
                    // Views whose target is frozen stack above scrolling ones, so scrolling
                    // content slides underneath the frozen area.
                    displacedCell.SetZIndex(displacedCell.TargetFrozen ? DISPLACED_FROZEN_ZINDEX : DISPLACED_ZINDEX);
                    if (!displacedCell.CurrentAbsoluteOffset.HasValue)
                    {
                        displacedCell.CurrentAbsoluteOffset = offset;
                    }
                }
            }
        }

        private static void Arrange(View view, C1Rect rect)
        {
            view.Arrange(rect);
        }

        /// <summary>
        /// Trims a rectangle so its right and bottom edges stay within the size. For example, left
        /// 10 and width 100 with a size width of 80 gives a width of 70.
        /// </summary>
        private void ConstraintToSize(ref C1Rect rect, C1Size size)
        {
            rect.Width = Math.Min(size.Width, rect.Right) - rect.Left;
            rect.Height = Math.Min(size.Height, rect.Bottom) - rect.Top;
        }

        #endregion

        #region Update and Animation

        /// <summary>
        /// Runs on every render frame between a drag start and StopDragging. It eases the frozen
        /// separator and each displaced view toward their targets. For example, a current offset of
        /// 100 and a target of 180 becomes 113.33. A missing current value is taken as the target,
        /// so it appears there at once.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            // Calculate freezing separator position
            var targetOffset = _isAnimatingColumns
                ? GetDisplacedFrozenWidth()
                : GetDisplacedFrozenHeight();
            var currentOffset = (_isAnimatingColumns ? VerticalFreezingSeparator.Offset : HorizontalFreezingSeparator.Offset) ?? targetOffset;
            var delta = targetOffset - currentOffset;
            var newOffset = Math.Abs(delta) > 1
                ? currentOffset + delta / DISPLACED_DECELERATION
                : targetOffset;
            if (_isAnimatingColumns)
            {
                VerticalFreezingSeparator.Offset = newOffset;
            }
            else
            {
                HorizontalFreezingSeparator.Offset = newOffset;
            }

            foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
            {
                var currentAbsoluteOffset = child.CurrentAbsoluteOffset ?? child.TargetAbsoluteOffset;
                var targetAbsoluteOffset = child.TargetAbsoluteOffset;
                var deltaAbsolute = targetAbsoluteOffset - currentAbsoluteOffset;
                var newAbsoluteOffset = Math.Abs(deltaAbsolute) > 1
                    ? currentAbsoluteOffset + deltaAbsolute / DISPLACED_DECELERATION
                    : targetAbsoluteOffset;
                child.CurrentAbsoluteOffset = newAbsoluteOffset;
                // Views with a frozen target ignore scrolling; the others shift back by the scroll
                // offset in grid units.
                var currentViewportOffset = _isAnimatingColumns
                    ? -(child.TargetFrozen ? 0 : Grid.HorizontalOffset / ZoomScale)
                    : -(child.TargetFrozen ? 0 : Grid.VerticalOffset / ZoomScale);
                var newOffset2 = newAbsoluteOffset + currentViewportOffset;
                child.Offset = newOffset2;

                // Techical: unlike the WinRT version we will not animate the offscreen portion of the cell off the screen.
                // That would mean we would need to know the total available size inside the grid layer.
                // We use border clipping rects for the partially visible row columns instead.

                if (!child.TargetFrozen && newOffset2 < newOffset)
                {
                    if (_isAnimatingColumns
                        ? Grid.HorizontalOffset > 0
                        : Grid.VerticalOffset > 0)
                    {
                        var clip = newOffset - newOffset2;
                        if (_isAnimatingColumns)
                        {
                            var clipRect = new C1Rect(clip, 0, Math.Max(0, child.GetActualWidth() - clip), child.GetActualHeight());
                            child.SetClipToRect(clipRect);
                        }
                        else
                        {
                            var clipRect = new C1Rect(0, clip, child.GetActualWidth(), Math.Max(0, child.GetActualHeight() - clip));
                            child.SetClipToRect(clipRect);
                        }
                    }
                    else
                    {
                        child.SetClipToRect(null);
                    }
                }
                else
                {
                    child.SetClipToRect(null);
                }
            }
        }

        /// <summary>
        /// Adds up the widths of the columns that currently fill the frozen slots after
        /// displacement, so the separator moves when a line of a different width enters or leaves
        /// the frozen area. For example, with 2 frozen columns of widths 50, 100 and 80, dragging
        /// column 2 to 0 fills the slots with columns 2 and 0, giving 130.
        /// </summary>
        private double GetDisplacedFrozenWidth()
        {
            double width = 0;
            for (var col = 0; col < CellFactory.GetFrozenColumns(); col++)
            {
                var displacedCol = GetDisplacedRowColumnAtIndex(col);
                var columnInfo = CellFactory.GetColumnInfo(displacedCol);
                width += columnInfo.GetRenderWidth();
            }
            return width;
        }

        private double GetDisplacedFrozenHeight()
        {
            double height = 0;
            for (var row = 0; row < CellFactory.GetFrozenRows(); row++)
            {
                var displacedRow = GetDisplacedRowColumnAtIndex(row);
                var rowInfo = CellFactory.GetRowInfo(displacedRow);
                height += rowInfo.GetRenderHeight();
            }
            return height;
        }

        /// <summary>
        /// Reverse lookup: returns the original index whose displaced position equals the given
        /// index by scanning the touched range. If no mapped line lands there, the index itself is
        /// returned.
        /// </summary>
        internal int GetDisplacedRowColumnAtIndex(int index)
        {
            for (var i = _minDisplacedRowColumn; i <= _maxDisplacedRowColumn; i++)
            {
                int displacementCount;
                if (_displacedRowsAndColumns.TryGetValue(i, out displacementCount) &&
                    i + displacementCount == index)
                {
                    return i;
                }
            }
            return index;
        }

        /// <summary>
        /// Adds the line on demand and removes it when hidden, so it exists only while a resize is
        /// in progress.
        /// </summary>
        private void ShowResizingLine(bool visible)
        {
            if (visible)
            {
                this.AddChild(ResizingLine);
                this.InvalidateArrange();
            }
            else
            {
                this.RemoveChild(ResizingLine);
            }
        }

        internal void UpdateResizingLineColor()
        {
            ResizingLine.BackgroundColor = Grid.SelectionAdornerBorderColor;
        }

        #endregion

        #region Drag and Drop

        /// <summary>
        /// Floating copy of the dragged row or column; it moves by render translation and rises by
        /// elevation.
        /// </summary>
        internal GridRowColumnView DraggingRowColumnView { get; set; }

        /// <summary>
        /// Original index of the dragged line; null means no drag is active.
        /// </summary>
        int? _draggingRowColumn;
        /// <summary>
        /// Slot passed to the most recent swap, used by the drop animation.
        /// </summary>
        int _dropTargetRowColumn;
        /// <summary>
        /// Length of the dragged line, which converts displacement counts into distances.
        /// </summary>
        double _displacementLength;

        /// <summary>
        /// Range of indices touched during the current drag, or -1 when idle. Within a drag it only
        /// widens, so lines passed over earlier keep a map entry of 0 and slide back home.
        /// </summary>
        int _minDisplacedRowColumn = -1;
        int _maxDisplacedRowColumn = -1;
        private bool IsDragging => _draggingRowColumn.HasValue;
        public bool IsRemoving { get; private set; }

        private void AddDraggingElements()
        {
            this.AddChild(DragCoverView);
            this.AddChild(DraggingRowColumnView);
        }

        /// <summary>
        /// Takes a snapshot of the children with ToArray because removing children while
        /// enumerating them directly would change the collection being read.
        /// </summary>
        private void RemoveDraggingElements()
        {
            this.RemoveChild(DragCoverView);
            this.RemoveChild(DraggingRowColumnView);

            _recycledRowColViews.Clear();
            foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>().ToArray())
            {
                this.RemoveChild(child);
            }
        }

        internal void UpdateDragCoverViewColor()
        {
            // Cascades from the grid background to the theme background, so the cover paints the
            // displaced span with the background color.
            DragCoverView.BackgroundColor = ColorEx.Cascade(
                () => Grid.BackgroundColor,
                () => ThemeEx.BackgroundColor);
        }

        internal void InvalidateViewport()
        {
            if (IsDragging)
            {
                UpdateViewport();
                InvalidateLayer();
            }
        }

        /// <summary>
        /// Recomputes, from the current scroll and zoom, the panel viewports of the dragged view
        /// and of every displaced view. The header extent is removed from the cells panel's cross
        /// length, and the cells panel is offset by the cross-axis scroll.
        /// </summary>
        internal void UpdateViewport()
        {
            if (Grid.ScrollViewer != null)
            {
                if (IsDragging)
                {
                    var extentSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
                    var viewportWidth = Grid.ViewportWidth / ZoomScale;
                    var crossWidth = Math.Max(0, viewportWidth - extentSize.Width);
                    var viewportHeight = Grid.ViewportHeight / ZoomScale;
                    var crossHeight = Math.Max(0, viewportHeight - extentSize.Height);
                    var viewportTop = Grid.VerticalOffset / ZoomScale;
                    var viewportLeft = Grid.HorizontalOffset / ZoomScale;

                    if (_isAnimatingColumns)
                    {
                        // Every displaced column reuses the dragged column's extent width.
                        var width = CellFactory.GetExtentWidth(DraggingRowColumnView.CellsPanel.DisplayRange);
                        DraggingRowColumnView.CellsPanel.Viewport = new C1Rect(0, viewportTop, width, crossHeight);
                        DraggingRowColumnView.HeadersPanel.Viewport = new C1Rect(0, 0, width, viewportHeight);
                        DraggingRowColumnView.CrossOffset = viewportTop;
                        foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                        {
                            child.CellsPanel.Viewport = new C1Rect(0, viewportTop, width, crossHeight);
                            child.HeadersPanel.Viewport = new C1Rect(0, 0, width, viewportHeight);
                            child.CrossOffset = viewportTop;
                        }
                    }
                    else
                    {
                        var height = CellFactory.GetExtentHeight(DraggingRowColumnView.CellsPanel.DisplayRange);
                        DraggingRowColumnView.CellsPanel.Viewport = new C1Rect(viewportLeft, 0, crossWidth, height);
                        DraggingRowColumnView.HeadersPanel.Viewport = new C1Rect(0, 0, viewportWidth, height);
                        DraggingRowColumnView.CrossOffset = viewportLeft;
                        foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                        {
                            child.CellsPanel.Viewport = new C1Rect(viewportLeft, 0, crossWidth, height);
                            child.HeadersPanel.Viewport = new C1Rect(0, 0, viewportWidth, height);
                            child.CrossOffset = viewportLeft;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These forwarders act only during a drag. They pass grid content changes to the dragged
        /// view and to every displaced view, and most of them request a new measure so displaced
        /// views are rebuilt.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            if (IsDragging)
            {
                this.InvalidateMeasure();
                DraggingRowColumnView.UpdateDisplayRanges();
                foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    child.UpdateDisplayRanges();
                }
            }
        }

        internal void Refresh(GridCellsPanelRange range = null)
        {
            if (IsDragging)
            {
                this.InvalidateMeasure();
                DraggingRowColumnView.Refresh(range);
                foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    child.Refresh(range);
                }
            }
        }

        internal void Rebind(GridCellsPanelRange range = null)
        {
            if (IsDragging)
            {
                this.InvalidateMeasure();
                DraggingRowColumnView.Rebind(range);
                foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    child.Rebind(range);
                }
            }
        }

        internal void MoveRows(GridCellsPanelRange range, int count)
        {
            if (IsDragging)
            {
                this.InvalidateMeasure();
                DraggingRowColumnView.MoveRows(range, count);
                foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    child.MoveRows(range, count);
                }
            }
        }

        internal void MoveColumns(GridCellsPanelRange range, int count)
        {
            if (IsDragging)
            {
                this.InvalidateMeasure();
                DraggingRowColumnView.MoveColumns(range, count);
                foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    child.MoveColumns(range, count);
                }
            }
        }

        internal void Freeze(GridCellsPanelRange range)
        {
            if (IsDragging)
            {
                DraggingRowColumnView.Freeze(range);
                foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
                {
                    child.Freeze(range);
                }
            }
        }

        /// <summary>
        /// Forwards to the dragged view and every displaced view whether or not a drag is active.
        /// </summary>
        internal void Unfreeze()
        {
            DraggingRowColumnView.Unfreeze();
            foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
            {
                child.Unfreeze();
            }
        }

        /// <summary>
        /// A lazy sequence that is empty when no drag is active. It also yields cells of hidden,
        /// recycled views, because they remain children.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<View> GetAllCells()
        {
            if (!IsDragging)
            {
                yield break;
            }
            foreach (var cell in DraggingRowColumnView.GetAllCells())
            {
                yield return cell;
            }
            foreach (var child in this.Children().OfType<GridDisplacedRowColumnView>())
            {
                foreach (var cell in child.GetAllCells())
                {
                    yield return cell;
                }
            }
        }

        /// <summary>
        /// The dragged index must be set before UpdateViewport, which acts only when IsDragging is
        /// true. The range and drop target start as the dragged column alone. The elevation
        /// animation over 300 ms is not awaited, so the call returns at once.
        /// </summary>
        public void StartDraggingColumn(int col)
        {
            _isAnimatingColumns = true;
            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = col;
            AddDraggingElements();
            DraggingRowColumnView.SetData(true, col, 1);
            UpdateViewport();
            this.UpdateLayout();
            C1RenderThread.Rendering += OnRendering;

            C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), new TimeSpan(0), C1Easing.CircleIn, (p) =>
            {
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)(double)p);
            });
        }

        public void StartDraggingRow(int row)
        {
            _isAnimatingColumns = false;
            _draggingRowColumn = _minDisplacedRowColumn = _maxDisplacedRowColumn = _dropTargetRowColumn = row;
            AddDraggingElements();
            DraggingRowColumnView.SetData(false, row, 1);
            UpdateViewport();
            this.UpdateLayout();
            C1RenderThread.Rendering += OnRendering;

            C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), new TimeSpan(0), C1Easing.CircleIn, (p) =>
            {
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, DRAGGING_SHADOW_BLUR_RADIUS * (float)(double)p);
            });
        }

        /// <summary>
        /// Divided by ZoomScale because the translation applies inside the scaled layer.
        /// </summary>
        internal void UpdateColumnDraggingOffset(double offset)
        {
            DraggingRowColumnView.SetRenderTranslateX(offset / ZoomScale);
        }

        internal void UpdateRowDraggingOffset(double offset)
        {
            DraggingRowColumnView.SetRenderTranslateY(offset / ZoomScale);
        }

        /// <summary>
        /// Recomputes every displacement for a new target. For example, dragging column 2 to 5
        /// gives {2:3, 3:-1, 4:-1, 5:-1}. Moving back to 3 keeps the range 2 to 5 and gives {2:1,
        /// 3:-1, 4:0, 5:0}, so columns 4 and 5 slide back.
        /// </summary>
        internal void SwapColumns(int targetCol)
        {
            var displacedColumn = _draggingRowColumn.Value;
            if (targetCol < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetCol;
            }
            if (targetCol > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetCol;
            }
            _displacedRowsAndColumns.Clear();
            // Neighbors shift by exactly the dragged column's width.
            _displacementLength = CellFactory.GetColumnInfo(displacedColumn).GetRenderWidth();
            var totalDisplacement = targetCol - displacedColumn;
            var displacement = Math.Sign(-totalDisplacement);
            var minDragCol = Math.Min(targetCol, displacedColumn);
            var maxDragCol = Math.Max(targetCol, displacedColumn);
            for (int j = _minDisplacedRowColumn; j <= _maxDisplacedRowColumn; j++)
            {
                _displacedRowsAndColumns[j] = j == displacedColumn
                    ? totalDisplacement
                    : (j < minDragCol || j > maxDragCol) ? 0 : displacement;
            }

            DebugEx.WriteLine(string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}")));
            _dropTargetRowColumn = targetCol;
            InvalidateViewport();
        }

        internal void SwapRows(int targetRow)
        {
            var displacedRow = _draggingRowColumn.Value;
            if (targetRow < _minDisplacedRowColumn)
            {
                _minDisplacedRowColumn = targetRow;
            }
            if (targetRow > _maxDisplacedRowColumn)
            {
                _maxDisplacedRowColumn = targetRow;
            }
            _displacedRowsAndColumns.Clear();
            _displacementLength = CellFactory.GetRowInfo(displacedRow).GetRenderHeight();
            var totalDisplacement = targetRow - displacedRow;
            var displacement = Math.Sign(-totalDisplacement);
            var minDragRow = Math.Min(targetRow, displacedRow);
            var maxDragRow = Math.Max(targetRow, displacedRow);
            for (int j = _minDisplacedRowColumn; j <= _maxDisplacedRowColumn; j++)
            {
                _displacedRowsAndColumns[j] = j == displacedRow
                    ? totalDisplacement
                    : (j < minDragRow || j > maxDragRow) ? 0 : displacement;
            }
            DebugEx.WriteLine(string.Join(",", _displacedRowsAndColumns.Select(i => $"{i.Key}={i.Value}")));
            _dropTargetRowColumn = targetRow;
            InvalidateViewport();
        }

        /// <summary>
        /// The target is the sum of the widths of the lines filling the slots before the drop
        /// target, shifted by the scroll when that slot is not frozen. For example, slot 2 filled
        /// by widths 50 and 80 with a scroll of 30 gives 100. The translation and shadow then
        /// animate to it over 300 ms.
        /// </summary>
        public Task DropColumnAsync()
        {
            var targetOffset = Enumerable.Range(0, _dropTargetRowColumn).Sum(index => CellFactory.GetColumnInfo(GetDisplacedRowColumnAtIndex(index)).GetRenderWidth());
            var currentX = DraggingRowColumnView.GetRenderTranslateX();
            if (_dropTargetRowColumn >= CellFactory.GetFrozenColumns())
            {
                targetOffset -= Grid.HorizontalOffset / ZoomScale;
            }
            var delta = targetOffset - currentX;
            var curentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);

            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), new TimeSpan(0), C1Easing.CircleOut, (p) =>
            {
                var offset = currentX + (double)p * delta;
                DraggingRowColumnView.SetRenderTranslateX(offset);
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, curentShadow * (1 - (float)(double)p));
            });
        }

        public Task DropRowAsync()
        {
            // Row heights are cast to double before the sum.
            var targetOffset = Enumerable.Range(0, _dropTargetRowColumn).Sum(index => (double)CellFactory.GetRowInfo(GetDisplacedRowColumnAtIndex(index)).GetRenderHeight());
            var currentY = DraggingRowColumnView.GetRenderTranslateY();
            if (_dropTargetRowColumn >= CellFactory.GetFrozenRows())
            {
                targetOffset -= Grid.VerticalOffset / ZoomScale;
            }
            var delta = targetOffset - currentY;
            var curentShadow = GetDraggingRowColumnShadowRadius(DraggingRowColumnView);

            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), new TimeSpan(0), C1Easing.CircleOut, (p) =>
            {
                var offset = currentY + (double)p * delta;
                DraggingRowColumnView.SetRenderTranslateY(offset);
                SetDraggingRowColumnShadowRadius(DraggingRowColumnView, curentShadow * (1 - (float)(double)p));
            });
        }

        /// <summary>
        /// Unsubscribes first, so no frame runs against the cleared state. It then resets the
        /// translation, removes every drag view and refreshes the floating view's panels.
        /// _isAnimatingColumns keeps its value until the next drag starts.
        /// </summary>
        public void StopDragging()
        {
            C1RenderThread.Rendering -= OnRendering;
            _draggingRowColumn = null;
            _displacedRowsAndColumns.Clear();
            _minDisplacedRowColumn = _maxDisplacedRowColumn = -1;
            DraggingRowColumnView.SetRenderTranslate(0, 0);
            RemoveDraggingElements();
            DraggingRowColumnView.CellsPanel.Refresh(null);
            DraggingRowColumnView.HeadersPanel.Refresh(null);
        }

        /// <summary>
        /// Elevation stands in for the shadow radius; the setter below writes it back as a float.
        /// </summary>
        private double GetDraggingRowColumnShadowRadius(View view)
        {
            return global::Android.Support.V4.View.ViewCompat.GetElevation(view);
        }

        private void SetDraggingRowColumnShadowRadius(View view, double blurRadius)
        {
            global::Android.Support.V4.View.ViewCompat.SetElevation(view, (float)blurRadius);
        }

        #endregion

        internal void UpdateFreezingColors()
        {
            // Falls back to the grid line color when no frozen line color is set.
            VerticalFreezingSeparator.SetBackground(Grid.FrozenLinesColor ?? Grid.GridLinesColor);
            HorizontalFreezingSeparator.SetBackground(Grid.FrozenLinesColor ?? Grid.GridLinesColor);            
        }
    }
}
