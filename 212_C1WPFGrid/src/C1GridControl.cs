/*
 * Hosts a grid control that splits its cells across four GridControlPanel instances according to
 * the adapter's frozen row and column counts, and places those panels in the content and header
 * slots of a C1ScrollViewer. The GridControlAdapter supplies counts, sizes and offsets, and it
 * raises a changing notification before each row or column mutation and a changed notification
 * after it. The control answers each pair by refreshing, freezing or shifting cell views,
 * adjusting the cursor and the selected ranges, and queueing expand, collapse or move animations
 * that run after the next layout pass. Scroll and zoom changes reach UpdateViewport, which
 * recomputes every panel's viewport in unzoomed units, while tap, drag and hover helpers drive
 * edge resizing, row and column dragging with auto-scroll, and selection extension. The
 * constructor runs InitializeModel, OnApplyTemplate runs InitializeUI, and FinalizeUI and
 * FinalizeModel undo them on template reapply and on Dispose.
 */
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using System.Threading;

namespace C1.WPF.Grid
{
    [C1Control]
    public class C1GridControl : C1View, IComponent
    {
        #region object model
        /// <summary>
        /// Template parts and cell panels stay null until InitializeUI runs. FinalizeUI sets the
        /// panels and both layers back to null, which is why most members below guard them with
        /// null checks.
        /// </summary>
        internal C1ScrollViewer ScrollViewer { get; set; }
        internal GridSelectionLayer SelectionLayer { get; set; }
        internal GridManipulationLayer ManipulationLayer { get; set; }
        /// <summary>
        /// The four panels partition the cells as follows. ContentPanel holds unfrozen rows by
        /// unfrozen columns, TopPanel holds frozen rows by unfrozen columns, LeftPanel holds
        /// unfrozen rows by frozen columns, and TopLeftPanel holds the frozen corner (see
        /// UpdateDisplayRanges).
        /// </summary>
        internal GridControlPanel ContentPanel { get; set; }
        internal GridControlPanel TopPanel { get; set; }
        internal GridControlPanel TopLeftPanel { get; set; }
        internal GridControlPanel LeftPanel { get; set; }

        private GridControlAdapter _adapter;
        /// <summary>
        /// Replacing the adapter first detaches the old one and then attaches the new one. Every
        /// assignment ends with a non-null adapter whose four notification handlers point at this
        /// control.
        /// </summary>
        public GridControlAdapter Adapter
        {
            get
            {
                return _adapter;
            }
            set
            {
                if (_adapter != null)
                {
                    // Refresh runs while the old adapter is still attached, so it uses the old
                    // adapter's FullRange to refresh the cell views that are showing its data.
                    Refresh();
                    _adapter.RowsChanging -= OnAdapterRowsChanging;
                    _adapter.RowsChanged -= OnAdapterRowsChanged;
                    _adapter.ColumnsChanging -= OnAdapterColumnsChanging;
                    _adapter.ColumnsChanged -= OnAdapterColumnsChanged;
                    _adapter.Grid = null;
                }
                // A null value falls back to a new default GridControlAdapter, so no assignment
                // can leave the control without an adapter.
                _adapter = value ?? new GridControlAdapter();
                _adapter.Grid = this;
                _adapter.RowsChanging += OnAdapterRowsChanging;
                _adapter.RowsChanged += OnAdapterRowsChanged;
                _adapter.ColumnsChanging += OnAdapterColumnsChanging;
                _adapter.ColumnsChanged += OnAdapterColumnsChanged;
                // Display ranges depend on the new adapter's row, column and frozen counts, so
                // they are recomputed after the switch. Panels that do not exist yet are skipped.
                UpdateDisplayRanges();
            }
        }

        private GridControlKeyboardHandler _keyboardHandler;
        /// <summary>
        /// Uses the same detach and attach pattern as Adapter. The previous handler loses its Grid
        /// back-reference, and a null value is replaced by a default keyboard handler.
        /// </summary>
        internal GridControlKeyboardHandler KeyboardHandler
        {
            get
            {
                return _keyboardHandler;
            }
            set
            {
                if (_keyboardHandler != null)
                {
                    _keyboardHandler.Grid = null;
                }
                _keyboardHandler = value ?? new GridControlKeyboardHandler();
                _keyboardHandler.Grid = this;
            }
        }

        /// <summary>
        /// Both handlers are created in InitializeModel and set to null in FinalizeModel. The
        /// members that forward to them (selection, cursor and editing) expect the control not to
        /// be disposed.
        /// </summary>
        private GridControlEditHandler _editHandler;
        private GridControlSelectionHandler _selectionHandler;

        /// <summary>
        /// Supplies the progress callback that RunAnimationsAsync uses to interpolate cell
        /// transforms. InitializeModel creates it with a 500 ms duration and a CircleOut easing.
        /// </summary>
        public GridUpdateAnimation UpdateAnimation { get; private set; }

        #endregion

        #region events
        public event EventHandler ScrollPositionChanged;
        /// <summary>
        /// These are empty virtual hooks for derived grids. Within this class, only the resize
        /// hooks are called: OnResizingColumn and OnResizingRow from OnDragDelta, and
        /// OnResizedColumn and OnResizedRow from OnDragCompleted.
        /// </summary>
        protected internal virtual void OnBeginningEdit(GridControlEditEventArgs e) { }
        protected internal virtual void OnPrepareCellForEdit(GridControlEditEventArgs e) { }
        protected internal virtual void OnCellEditEnding(GridControlEditEventArgs e) { }
        protected internal virtual void OnCellEditEnded(GridControlEditEventArgs e) { }
        protected internal virtual void OnResizingColumn(GridControlRangeEventArgs e) { }
        protected internal virtual void OnResizingRow(GridControlRangeEventArgs e) { }
        protected internal virtual void OnResizedColumn(GridControlRangeEventArgs e) { }
        protected internal virtual void OnResizedRow(GridControlRangeEventArgs e) { }
        protected internal virtual void OnSelectionChanging(GridControlSelectionEventArgs e) { }
        protected internal virtual void OnSelectionChanged(GridControlSelectionEventArgs e) { }
        /// <summary>
        /// UpdateViewport raises this on every recomputation, including size and dimension changes
        /// where the offsets stay the same.
        /// </summary>
        protected internal virtual void OnScrollPositionChanged(EventArgs e)
        {
            ScrollPositionChanged?.Invoke(this, new EventArgs());
        }
        #endregion

        #region scrolling
        /// <summary>
        /// Asks the adapter which cells of ContentPanel's display range fall inside Viewport.
        /// Frozen rows and columns are outside that display range.
        /// </summary>
        public GridControlRange ViewRange
        {
            get
            {
                return Adapter.GetCellsInViewport(ContentPanel.DisplayRange, Viewport);
            }
        }

        /// <summary>
        /// Returns the visible part of the scrolling cells in unzoomed units. The width is the
        /// viewport divided by ZoomScale, minus the frozen extent, clamped at 0. Example:
        /// ViewportWidth 800, ZoomScale 2 and frozen columns 100 wide give renderWidth 400 and
        /// width 300. A HorizontalOffset of 600 puts the left edge at 300.
        /// </summary>
        public Rect Viewport
        {
            get
            {
                // The top-left display range spans exactly the frozen rows and columns, so its
                // extent is the size of the frozen header. Before a template exists an empty range
                // is measured, and nothing is subtracted.
                var size = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                var renderWidth = ViewportWidth / ZoomScale;
                var visibleWidth = Math.Max(0, renderWidth - size.Width);

                var renderHeight = ViewportHeight / ZoomScale;
                var visibleHeight = Math.Max(0, renderHeight - size.Height);
                
                var offsetTop = VerticalOffset / ZoomScale;
                var offsetLeft = HorizontalOffset / ZoomScale;

                return new Rect(offsetLeft, offsetTop, visibleWidth, visibleHeight);
            }
        }

        /// <summary>
        /// Getting it reads the raw zoomed offsets. Setting it scrolls immediately without
        /// animation and keeps the current zoom, because ChangeView receives a null zoom.
        /// </summary>
        public Point ScrollPosition
        {
            get
            {
                return new Point(HorizontalOffset, VerticalOffset);
            }
            set
            {
                ChangeView(value.X, value.Y, null, true);
            }
        }

        /// <summary>
        /// Before a template supplies a scroll viewer this returns 0, which collapses Viewport and
        /// the panel viewports to zero size.
        /// </summary>
        internal double ViewportWidth
        {
            get
            {
                return ScrollViewer?.ViewportWidth ?? 0;
            }
        }

        internal double ViewportHeight
        {
            get
            {
                return ScrollViewer?.ViewportHeight ?? 0;
            }
        }

        /// <summary>
        /// These are zoomed pixel offsets copied from the scroll viewer by UpdateViewport. Divide
        /// them by ZoomScale to get the model coordinates that the adapter uses.
        /// </summary>
        internal double HorizontalOffset { get; set; }
        internal double VerticalOffset { get; set; }

        /// <summary>
        /// InitializeModel and FinalizeUI set this to 1.0, and scroll-viewer view changes update
        /// it. Many conversions divide by it, and ChangeView and MinZoomFactor keep requested zooms
        /// at 1 or more.
        /// </summary>
        internal double ZoomScale { get; private set; }

        /// <summary>
        /// Gives the screen x at which scrolling columns begin: the offset just past the frozen
        /// columns, scaled by zoom. Drag code compares pointer positions against it to tell frozen
        /// columns from scrolling ones.
        /// </summary>
        internal double ScrollingLeft
        {
            get
            {
                return Adapter.GetColumnOffset(TopLeftPanel.DisplayRange.Column + TopLeftPanel.DisplayRange.ColumnsCount) * ZoomScale;
            }
        }

        /// <summary>
        /// Vertical counterpart of ScrollingLeft: the zoomed offset just past the last frozen row.
        /// </summary>
        internal double ScrollingTop
        {
            get
            {
                return Adapter.GetRowOffset(TopLeftPanel.DisplayRange.Row + TopLeftPanel.DisplayRange.RowsCount) * ZoomScale;
            }
        }

        /// <summary>
        /// Gives the full zoomed width of all columns, taken as the offset just past the last
        /// column.
        /// </summary>
        internal double ExtentWidth
        {
            get
            {
                return Adapter.GetColumnOffset(Adapter.ColumnsCount) * ZoomScale;
            }
        }

        internal double ExtentHeight
        {
            get
            {
                return Adapter.GetRowOffset(Adapter.RowsCount) * ZoomScale;
            }
        }

        /// <summary>
        /// The result is negative when every column fits inside the viewport.
        /// </summary>
        internal double ScrollableWidth
        {
            get
            {
                return ExtentWidth - ViewportWidth;
            }
        }

        internal double ScrollableHeight
        {
            get
            {
                return ExtentHeight - ViewportHeight;
            }
        }

        /// <summary>
        /// Forwards the request to the scroll viewer and does nothing before the template is
        /// applied. A requested zoom is clamped to at least 1 (0.5 becomes 1), and null arguments
        /// are passed through as null.
        /// </summary>
        public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomScale = null, bool disableAnimation = false)
        {
            if (ScrollViewer != null)
            {
                float? zoomFactor = zoomScale.HasValue ? (float)Math.Max(1, zoomScale.Value) : (float?)null;

                ScrollViewer.ChangeView(horizontalOffset, verticalOffset, zoomFactor, disableAnimation);
            }
        }

        /// <summary>
        /// Only the viewport size changed, so panel viewports are recomputed from the stored
        /// offsets and zoom.
        /// </summary>
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateViewport();
            ManipulationLayer?.InvalidateViewport();
        }
        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Uses the view the scroll viewer is about to show, not the current one, so panels are
        /// laid out for the target offsets during the change.
        /// </summary>
        private void OnScrollViewerViewChanging(object sender, C1ScrollViewerViewChangingEventArgs e)
        {
            var prevScale = ZoomScale;
            UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor);
            ManipulationLayer.InvalidateViewport();
            // The manipulation layer re-applies zoom only when the scale really differs, using a
            // tolerant comparison so floating-point noise does not trigger it.
            if (!DoubleEx.ApproximateEquals(prevScale, ZoomScale))
            {
                ManipulationLayer.UpdateZoom();
            }
        }

        /// <summary>
        /// Once a view change settles, the selection overlay is redrawn, the selection menu is
        /// hidden and any running animation is cancelled.
        /// </summary>
        private void OnScrollViewerViewChanged(object sender, C1ScrollViewerViewChangedEventArgs e)
        {
            SelectionLayer.InvalidateLayer();
            ShowGridSelectionMenu(false);
            StopAnimations();
        }
        
        private void UpdateViewport()
        {
            UpdateViewport(HorizontalOffset, VerticalOffset, ZoomScale);
        }

        /// <summary>
        /// Stores the offsets and zoom, then gives each panel a viewport in unzoomed units. Content
        /// scrolls on both axes, the top panel only horizontally, the left panel only vertically,
        /// and the top-left panel not at all. Example with renderWidth 400, frozen width 100 and
        /// offsetLeft 300: content and top get x 300 and width 300, while left and top-left get x 0
        /// and width 400.
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomScale = zoomScale;

            if (ScrollViewer != null)
            {
                // Gives the size of the frozen block, which is subtracted from the space available
                // to scrolling panels.
                var cellsSize = Adapter.GetExtentSize(TopLeftPanel?.DisplayRange ?? GridControlRange.Empty);
                var renderWidth = ViewportWidth / zoomScale;
                var visibleWidth = Math.Max(0, renderWidth - cellsSize.Width);
                var renderHeight = ViewportHeight / zoomScale;
                var visibleHeight = Math.Max(0, renderHeight - cellsSize.Height);

                var offsetTop = verticalOffset / zoomScale;
                var offsetLeft = horizontalOffset / zoomScale;

                if (ContentPanel != null)
                {
                    var contentViewport = new Rect(offsetLeft, offsetTop, visibleWidth, visibleHeight);

                    ContentPanel.Viewport = this.AugmentViewport(contentViewport);
                }

                if (TopLeftPanel != null)
                {
                    // The frozen corner never scrolls, so its viewport starts at the origin and
                    // covers the whole render size.
                    var topLeftViewport = new Rect(0, 0, renderWidth, renderHeight);

                    TopLeftPanel.Viewport = this.AugmentViewport(topLeftViewport);
                }

                if (TopPanel != null)
                {
                    var topViewport = new Rect(offsetLeft, 0, visibleWidth, renderHeight);

                    TopPanel.Viewport = this.AugmentViewport(topViewport);
                }

                if (LeftPanel != null)
                {
                    var leftViewport = new Rect(0, offsetTop, renderWidth, visibleHeight);

                    LeftPanel.Viewport = this.AugmentViewport(leftViewport);
                }
            }

            // The event fires even when no scroll viewer exists and no panel viewport was set.
            OnScrollPositionChanged(new EventArgs());
        }

        private Rect AugmentViewport(Rect viewport)
        {
            return viewport;
        }

        private static Rect AugmentViewport(Rect viewport, double augmentWidth, double augmentHeight)
        {
            var left = Math.Max(0, viewport.Left - augmentWidth / 2);
            var top = Math.Max(0, viewport.Top - augmentHeight / 2);
            var width = viewport.Width + augmentWidth;
            var height = viewport.Height + augmentHeight;

            return new Rect(left, top, width, height);
        }

        /// <summary>
        /// Splits rows and columns at the frozen counts, each clamped to the adapter totals.
        /// Example with 100 rows, 10 columns, 2 frozen rows and 1 frozen column: content gets rows
        /// 2..99 by columns 1..9, top gets rows 0..1 by columns 1..9, left gets rows 2..99 by
        /// column 0, and top-left gets rows 0..1 by column 0.
        /// </summary>
        internal void UpdateDisplayRanges()
        {
            // row2 and col2 mark the origin of the frozen block, and row3 and col3 mark the first
            // unfrozen row and column.
            int row2 = 0, col2 = 0;
            // Clamping keeps every count non-negative. With 5 frozen rows but only 3 rows, row3
            // becomes 3 and the content range has 0 rows.
            int row3 = Math.Min(Adapter.GetFrozenRows(), Adapter.RowsCount), col3 = Math.Min(Adapter.GetFrozenColumns(), Adapter.ColumnsCount);

            if (ContentPanel != null)
            {
                ContentPanel.DisplayRange = new GridControlRange(row3, col3, Adapter.RowsCount - row3, Adapter.ColumnsCount - col3);
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.DisplayRange = new GridControlRange(row2, col2, row3 - row2, col3 - col2);
            }
            if (TopPanel != null)
            {
                TopPanel.DisplayRange = new GridControlRange(row2, col3, row3 - row2, Adapter.ColumnsCount - col3);
            }
            if (LeftPanel != null)
            {
                LeftPanel.DisplayRange = new GridControlRange(row3, col2, Adapter.RowsCount - row3, col3 - col2);
            }
            // The manipulation layer also tracks these ranges, so it is updated before the border
            // thicknesses.
            ManipulationLayer?.UpdateDisplayRanges();

            UpdatePanelsOuterBorders();
        }

        /// <summary>
        /// Each border value is 1 or 0 depending on whether frozen columns or rows exist, so
        /// separators between frozen and scrolling panels appear only when a frozen area exists.
        /// TopLeftPanel's values do not depend on the counts.
        /// </summary>
        private void UpdatePanelsOuterBorders()
        {
            if (ContentPanel != null)
            {
                ContentPanel.OuterBorders = ThicknessEx.Create(Adapter.GetFrozenColumns() > 0 ? 1 : 0, Adapter.GetFrozenRows() > 0 ? 1 : 0, 0, 0);
            }
            if (TopLeftPanel != null)
            {
                TopLeftPanel.OuterBorders = ThicknessEx.Create(0, 0, 1, 1);
            }
            if (TopPanel != null)
            {
                TopPanel.OuterBorders = ThicknessEx.Create(Adapter.GetFrozenColumns() > 0 ? 1 : 0, 0, 0, 1);
            }
            if (LeftPanel != null)
            {
                LeftPanel.OuterBorders = ThicknessEx.Create(0, Adapter.GetFrozenRows() > 0 ? 1 : 0, 1, 0);
            }
        }

        /// <summary>
        /// Scrolls just enough on each axis to reveal the padded range. The work is done in
        /// unzoomed units, and results are multiplied by ZoomScale before ChangeView. An axis whose
        /// range starts in the frozen area gets a null offset and is left alone.
        /// </summary>
        public void ScrollIntoView(GridControlRange range, double padding = 8, bool disableAnimation = false)
        {
            if (ScrollViewer != null)
            {
                var zoomScale = ZoomScale;

                var x = HorizontalOffset / zoomScale;
                var y = VerticalOffset / zoomScale;

                // This is the frozen header's size. horzSpace and vertSpace are the unzoomed room
                // left for scrolling cells.
                var extentSize = Adapter.GetExtentSize(TopLeftPanel.DisplayRange);

                var horzSpace = ViewportWidth / zoomScale - extentSize.Width;
                var vertSpace = ViewportHeight / zoomScale - extentSize.Height;
                double? centerY = null;
                double? centerX = null;

                // Columns inside the frozen area are always on screen, so horizontal scrolling is
                // computed only for ranges starting at or after the first content column.
                if (range.Column >= ContentPanel.DisplayRange.Column)
                {
                    // Gives the distance from the first scrolling column to the range's first
                    // column, which is the scroll offset at which that column sits at the left
                    // edge.
                    var offsetLeft = Adapter.GetColumnOffset(ContentPanel.DisplayRange.Column, range.Column);
                    var width = range.Columns.Sum(col => Adapter.GetColumnRenderWidth(col));

                    // Padding widens the target on both sides. Example: a 100-wide column at
                    // offset 300 with padding 8 becomes the span 292..408.
                    offsetLeft -= padding;
                    width += padding * 2;

                    // The offset that shows the padded right edge at the viewport's end is
                    // combined with the padded left edge and the current offset x through the
                    // Between helper.
                    centerX = (offsetLeft + width - horzSpace).Between(offsetLeft, x, true);
                    // Converts back to the zoomed offset that the scroll viewer expects.
                    centerX *= zoomScale;
                }

                if (range.Row >= ContentPanel.DisplayRange.Row)
                {
                    var offsetTop = Adapter.GetRowOffset(ContentPanel.DisplayRange.Row, range.Row);
                    var height = range.Rows.Sum(row => Adapter.GetRowRenderHeight(row));

                    offsetTop -= padding;
                    height += padding * 2;

                    centerY = (offsetTop + height - vertSpace).Between(offsetTop, y, true);
                    centerY *= zoomScale;
                }

                // A null offset on either axis leaves that axis unchanged, and the zoom is kept.
                ChangeView(centerX, centerY, null, disableAnimation);
            }
        }

        /// <summary>
        /// Clips the range to each panel's display range and refreshes only the panels it overlaps.
        /// A null range means the adapter's full range. The manipulation layer, when present,
        /// receives the unclipped range.
        /// </summary>
        public void Refresh(GridControlRange range = null)
        {
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                var displayedRange = range.Intersection(ContentPanel.DisplayRange);

                if (displayedRange != null)
                {
                    ContentPanel.Refresh(displayedRange);
                }
            }

            if (TopLeftPanel != null)
            {
                var displayedRange = range.Intersection(TopLeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopLeftPanel.Refresh(displayedRange);
                }
            }

            if (TopPanel != null)
            {
                var displayedRange = range.Intersection(TopPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopPanel.Refresh(displayedRange);
                }
            }

            if (LeftPanel != null)
            {
                var displayedRange = range.Intersection(LeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    LeftPanel.Refresh(displayedRange);
                }
            }

            if (ManipulationLayer != null)
            {
                ManipulationLayer.Refresh(range);
            }
        }

        /// <summary>
        /// Uses the same per-panel clipping as Refresh. This is called in place of Refresh before
        /// animated removals and hides. Frozen cell holders are what GetAllCellsByIndex later
        /// matches as the departing (IsOld) cells of a collapse, and Unfreeze releases them from
        /// FinishAnimation.
        /// </summary>
        internal void Freeze(GridControlRange range = null)
        {
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                var displayedRange = range.Intersection(ContentPanel.DisplayRange);

                if (displayedRange != null)
                {
                    ContentPanel.Freeze(displayedRange);
                }
            }

            if (TopLeftPanel != null)
            {
                var displayedRange = range.Intersection(TopLeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopLeftPanel.Freeze(displayedRange);
                }
            }

            if (TopPanel != null)
            {
                var displayedRange = range.Intersection(TopPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopPanel.Freeze(displayedRange);
                }
            }

            if (LeftPanel != null)
            {
                var displayedRange = range.Intersection(LeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    LeftPanel.Freeze(displayedRange);
                }
            }

            if (ManipulationLayer != null)
            {
                ManipulationLayer.Freeze(range);
            }
        }

        /// <summary>
        /// Releases frozen cells in every panel and in the manipulation layer. FinishAnimation
        /// calls it once transforms are reset.
        /// </summary>
        private void Unfreeze()
        {
            ContentPanel?.Unfreeze();
            TopLeftPanel?.Unfreeze();
            TopPanel?.Unfreeze();
            LeftPanel?.Unfreeze();

            if (ManipulationLayer != null)
            {
                ManipulationLayer.Unfreeze();
            }
        }

        /// <summary>
        /// Shifts the cell views covering the range by count rows (negative moves them up) in each
        /// panel the range overlaps. The manipulation layer receives the unclipped range.
        /// </summary>
        private void MoveRows(GridControlRange range, int count)
        {
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                var displayedRange = range.Intersection(ContentPanel.DisplayRange);

                if (displayedRange != null)
                {
                    ContentPanel.MoveRows(displayedRange, count);
                }
            }

            if (TopLeftPanel != null)
            {
                var displayedRange = range.Intersection(TopLeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopLeftPanel.MoveRows(displayedRange, count);
                }
            }

            if (TopPanel != null)
            {
                var displayedRange = range.Intersection(TopPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopPanel.MoveRows(displayedRange, count);
                }
            }

            if (LeftPanel != null)
            {
                var displayedRange = range.Intersection(LeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    LeftPanel.MoveRows(displayedRange, count);
                }
            }

            if (ManipulationLayer != null)
            {
                ManipulationLayer.MoveRows(range, count);
            }
        }

        /// <summary>
        /// Column counterpart of MoveRows, shifting views by count columns.
        /// </summary>
        private void MoveColumns(GridControlRange range, int count)
        {
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                var displayedRange = range.Intersection(ContentPanel.DisplayRange);

                if (displayedRange != null)
                {
                    ContentPanel.MoveColumns(displayedRange, count);
                }
            }

            if (TopLeftPanel != null)
            {
                var displayedRange = range.Intersection(TopLeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopLeftPanel.MoveColumns(displayedRange, count);
                }
            }

            if (TopPanel != null)
            {
                var displayedRange = range.Intersection(TopPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopPanel.MoveColumns(displayedRange, count);
                }
            }

            if (LeftPanel != null)
            {
                var displayedRange = range.Intersection(LeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    LeftPanel.MoveColumns(displayedRange, count);
                }
            }

            if (ManipulationLayer != null)
            {
                ManipulationLayer.MoveColumns(range, count);
            }
        }
        
        /// <summary>
        /// Remeasures only the panels whose display range includes a changed column. It then
        /// redraws both overlays, moves the freezing lines and recomputes viewports, because frozen
        /// and scroll extents may have changed. An index of -1 is the value
        /// InvalidateAllColumnsDimensions sends.
        /// </summary>
        internal void OnColumnWidthChanged(int startingIndex, int count = 1)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                ContentPanel.InvalidateMeasure();
            }

            if (TopPanel != null && TopPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                TopPanel.InvalidateMeasure();
            }

            if (LeftPanel != null && LeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                LeftPanel.InvalidateMeasure();
            }

            if (TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsColumns(startingIndex, count))
            {
                TopLeftPanel.InvalidateMeasure();
            }

            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();

            UpdateViewport();
        }

        /// <summary>
        /// Row counterpart of OnColumnWidthChanged.
        /// </summary>
        internal void OnRowHeightChanged(int startingIndex, int count = 1)
        {
            if (ContentPanel != null && ContentPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                ContentPanel.InvalidateMeasure();
            }

            if (TopPanel != null && TopPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                TopPanel.InvalidateMeasure();
            }

            if (LeftPanel != null && LeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                LeftPanel.InvalidateMeasure();
            }

            if (TopLeftPanel != null && TopLeftPanel.DisplayRange.IntersectsRows(startingIndex, count))
            {
                TopLeftPanel.InvalidateMeasure();
            }

            // Ranges that end above the first changed row keep their screen position, so the
            // selection overlay is redrawn only when some range reaches that row or below.
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2))
            {
                SelectionLayer?.InvalidateLayer();
            }

            ManipulationLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();

            UpdateViewport();
        }

        /// <summary>
        /// Looks in ContentPanel first, then the top-left, top and left panels, and returns the
        /// first cell view found for the part of the range each panel shows. It returns null when
        /// range is null or when no panel shows it.
        /// </summary>
        internal GridControlCellView GetCellView(GridControlRange range)
        {
            if (range == null)
            {
                return null;
            }

            GridControlCellView c = null;

            if (ContentPanel != null)
            {
                var displayedRange = range.Intersection(ContentPanel.DisplayRange);

                if (displayedRange != null)
                {
                    c = ContentPanel.GetCellView(displayedRange);
                }
            }

            if (c == null && TopLeftPanel != null)
            {
                var displayedRange = range.Intersection(TopLeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    c = TopLeftPanel.GetCellView(displayedRange);
                }
            }

            if (c == null && TopPanel != null)
            {
                var displayedRange = range.Intersection(TopPanel.DisplayRange);

                if (displayedRange != null)
                {
                    c = TopPanel.GetCellView(displayedRange);
                }
            }

            if (c == null && LeftPanel != null)
            {
                var displayedRange = range.Intersection(LeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    c = LeftPanel.GetCellView(displayedRange);
                }
            }

            return c;
        }
        #endregion

        #region selection
        /// <summary>
        /// Getting it returns the last entry of SelectedRanges, or null when there is none. Setting
        /// it replaces all selected ranges with the single given value.
        /// </summary>
        public GridControlRange Selection
        {
            get
            {
                var range = SelectedRanges;

                return range?.Count > 0 ? range[range.Count - 1] : null;
            }
            set
            {
                SelectedRanges = new[] { value };
            }
        }

        /// <summary>
        /// The selection handler owns the list. Setting it goes straight to the handler's Select,
        /// without scrolling and without hiding adorners.
        /// </summary>
        public IReadOnlyList<GridControlRange> SelectedRanges
        {
            get
            {
                return _selectionHandler.SelectedRanges;
            }
            set
            {
                _selectionHandler.Select(value);
            }
        }

        /// <summary>
        /// Does nothing when the navigable range is empty. Otherwise that range becomes the only
        /// selection, with no scrolling.
        /// </summary>
        public void SelectAll()
        {
            if (!Adapter.NavigableRange.IsEmpty)
            {
                Select(Adapter.NavigableRange, false);
            }
        }
        
        /// <summary>
        /// Passes an empty array, not null, so the handler sees an explicit empty selection.
        /// </summary>
        public void UnselectAll()
        {
            Select(Array.Empty<GridControlRange>(), false);
        }
        
        /// <summary>
        /// Reports Selected whenever the handler counts at least one selected range covering the
        /// range. There is no partial state.
        /// </summary>
        public GridSelectedState GetSelectedState(GridControlRange range)
        {
            if (GetSelectedTimes(range) > 0)
            {
                return GridSelectedState.Selected;
            }
            return GridSelectedState.None;
        }

        public int GetSelectedTimes(GridControlRange range)
        {
            return _selectionHandler.GetSelectedTimes(range);
        }

        public void Select(GridControlRange range, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            Select(new[] { range }, scrollIntoView, hideSelectionAdorners);
        }

        /// <summary>
        /// Scrolls to the last range first because that is the range Selection reports. It then
        /// optionally hides the adorners and the selection menu, and finally hands the ranges to
        /// the selection handler.
        /// </summary>
        public void Select(IEnumerable<GridControlRange> ranges, bool scrollIntoView, bool hideSelectionAdorners = false)
        {
            if (scrollIntoView && ranges != null && ranges.Any())
            {
                ScrollIntoView(ranges.Last());
            }

            if (hideSelectionAdorners)
            {
                if (SelectionLayer != null)
                {
                    SelectionLayer.ShowAdorners = false;
                }
                ShowGridSelectionMenu(false);
            }
            _selectionHandler.Select(ranges);
        }

        /// <summary>
        /// Empty in this class. It is called with false on scrolls, resets and drags, and with true
        /// after a touch selection drag, so a derived grid can show or hide its menu there.
        /// </summary>
        internal virtual void ShowGridSelectionMenu(bool visible, GridControlCellView anchorCell = null)
        {
        }
        #endregion

        #region styling
        /// <summary>
        /// These read CachedValue wrappers built in InitializeModel. Each one computes its value
        /// through the matching protected Get method and keeps it until the matching Invalidate
        /// method runs.
        /// </summary>
        public Style ActualSellaRex
        {
            get { return _actualSellaRex.Value; }
        }

        public Style ActualSelectionStyle
        {
            get { return _actualSelectionStyle.Value; }
        }

        public Style ActualCursorStyle
        {
            get { return _actualCursorStyle.Value; }
        }

        /// <summary>
        /// Derived grids can override these to supply a different effective style. The cached
        /// Actual value changes only after the matching Invalidate call.
        /// </summary>
        protected virtual Style GetSellaRex()
        {
            return SellaRex;
        }
        
        protected virtual Style GetSelectionStyle()
        {
            return SelectionStyle;
        }

        protected virtual Style GetCursorStyle()
        {
            return CursorStyle;
        }

        /// <summary>
        /// Drops the cached value, so the next read of the matching Actual property calls the Get
        /// method again.
        /// </summary>
        protected void InvalidateSellaRex()
        {
            _actualSellaRex.Invalidate();
        }

        protected void InvalidateSelectionStyle()
        {
            _actualSelectionStyle.Invalidate();
        }

        protected void InvalidateCursorStyle()
        {
            _actualCursorStyle.Invalidate();
        }
        #endregion

        #region Notification
        /// <summary>
        /// Runs before the adapter mutates rows, so each Before method still sees the old counts
        /// and layout. Notifications after disposal are ignored because panels and handlers are
        /// gone. Dimension changes have no before step.
        /// </summary>
        private void OnAdapterRowsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    BeforeAddingRows(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingRows(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Runs after the mutation, so each After method sees the new counts. A Dimension
        /// notification becomes a height change of one row at NewStartingIndex.
        /// </summary>
        private void OnAdapterRowsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingRows(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingRows(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingRows(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingRows(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingRows();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingRowsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                // InvalidateAllRowsDimensions sends index -1 through this path.
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnRowHeightChanged(e.NewStartingIndex, 1);
                    break;
            }
        }

        /// <summary>
        /// Column counterpart of OnAdapterRowsChanging, with the same dispatch and the same
        /// disposal guard.
        /// </summary>
        private void OnAdapterColumnsChanging(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    BeforeAddingColumns(e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    BeforeRemovingColumns(e.OldStartingIndex, e.OldItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    BeforeReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    BeforeMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount, e.IsAnimated);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    BeforeResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    BeforeChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible, e.IsAnimated);
                    break;
            }
        }

        /// <summary>
        /// Column counterpart of OnAdapterRowsChanged. A Dimension notification here becomes a
        /// single-column width change.
        /// </summary>
        private void OnAdapterColumnsChanged(object sender, GridControlAdapterNotifyChange e)
        {
            if (IsDisposed)
                return;

            switch (e.Action)
            {
                case GridControlAdapterNotifyChangeAction.Add:
                    AfterAddingColumns(e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Remove:
                    AfterRemovingColumns(e.OldStartingIndex, e.OldItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Replace:
                    AfterReplacingColumns(e.OldStartingIndex, e.OldItemsCount, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Move:
                    AfterMovingColumns(e.OldStartingIndex, e.NewStartingIndex, e.NewItemsCount);
                    break;
                case GridControlAdapterNotifyChangeAction.Reset:
                    AfterResetingColumns();
                    break;
                case GridControlAdapterNotifyChangeAction.Visibility:
                    AfterChangingColumnsVisibility(e.NewStartingIndex, e.NewItemsCount, e.IsVisible);
                    break;
                case GridControlAdapterNotifyChangeAction.Dimension:
                    OnColumnWidthChanged(e.NewStartingIndex, 1);
                    break;
            }
        }

        /// <summary>
        /// Cancels any running animation, so its transforms are reset before indices shift. When
        /// the change is animated it then queues an expand for the new rows.
        /// </summary>
        private void BeforeAddingRows(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            if (isAnimated)
            {
                ScheduleExpandAnimation(true, startingIndex, count);
            }
        }

        /// <summary>
        /// Steps run in this order: recompute display ranges with the new count, shift hover, move
        /// existing views of rows at or after the insert point down by count, update freezing
        /// lines, and then shift the cursor and selection.
        /// </summary>
        private void AfterAddingRows(int startingIndex, int count)
        {
            UpdateDisplayRanges();

            // Example: with hover on row 5, inserting 3 rows at 4 moves hover to row 8, while
            // inserting at 6 leaves it at 5.
            if (HoveringRow != -1 && HoveringRow >= startingIndex)
            {
                HoveringRow += count;
            }

            // Built with the new RowsCount, so the range covers from the insert point to the end
            // of the grid.
            var range = new GridControlRange(startingIndex, 0, Adapter.RowsCount - startingIndex, Adapter.ColumnsCount);

            MoveRows(range, count);

            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
            
            // A cursor on or after the insert point moves down with its row. MoveCursor does this
            // without validation or cancellation.
            if (CursorRange != null && CursorRange.Row >= startingIndex)
            {
                MoveCursor(new GridControlRange(CursorRange.Row + count, CursorRange.Column));
            }

            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2))
            {
                // Ranges ending before the insert point are kept, ranges starting at or after it
                // move down, and ranges straddling it grow. Example with 2 rows inserted at 5:
                // rows 6..8 become 8..10, rows 3..6 become 3..8, and rows 1..4 stay.
                var newRanges = SelectedRanges.Select(r =>
                {
                    if (startingIndex > r.Row2)
                    {
                        return r;
                    }

                    var newRow = r.Row + (startingIndex <= r.Row ? count : 0);
                    var newRowsCount = r.RowsCount + (startingIndex <= r.Row ? 0 : count);

                    return new GridControlRange(newRow, r.Column, newRowsCount, r.ColumnsCount);
                });

                _selectionHandler.MoveSelection(newRanges.ToArray(), false);
            }
        }

        private void BeforeAddingColumns(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();
            
            if (isAnimated)
            {
                ScheduleExpandAnimation(false, startingIndex, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterAddingRows: display ranges, hover, cell views, freezing
        /// lines, cursor and straddling or following selection ranges all shift right by count.
        /// </summary>
        private void AfterAddingColumns(int startingIndex, int count)
        {
            UpdateDisplayRanges();

            if (HoveringColumn != -1 && HoveringColumn >= startingIndex)
            {
                HoveringColumn += count;
            }
            
            var range = new GridControlRange(0, startingIndex, Adapter.RowsCount, Adapter.ColumnsCount - startingIndex);

            MoveColumns(range, count);

            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
            
            if (CursorRange != null && CursorRange.Column >= startingIndex)
            {
                MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count));
            }

            // Same rule as for rows. Example with 2 columns inserted at 5: columns 6..8 become
            // 8..10, and columns 3..6 grow to 3..8.
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Column2))
            {
                var newRanges = SelectedRanges.Select(r =>
                {
                    if (startingIndex > r.Column2)
                    {
                        return r;
                    }

                    var newCol = r.Column + (startingIndex <= r.Column ? count : 0);
                    var newColumnsCount = r.ColumnsCount + (startingIndex <= r.Column ? 0 : count);

                    return new GridControlRange(r.Row, newCol, r.RowsCount, newColumnsCount);
                });

                _selectionHandler.MoveSelection(newRanges.ToArray(), false);
            }
        }

        /// <summary>
        /// Refreshes every row between source and destination, including the moved block. Example:
        /// moving 2 rows from 3 to 7 refreshes rows 3..8 (start 3, count 4 + 2).
        /// </summary>
        private void BeforeMovingRows(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            StopAnimations();

            var startingIndex = Math.Min(oldIndex, newIndex);
            var itemsCount = Math.Abs(oldIndex - newIndex) + count;
            var range = new GridControlRange(startingIndex, 0, itemsCount, Adapter.ColumnsCount);

            Refresh(range);

            if (isAnimated)
            {
                ScheduleMoveAnimation(true, oldIndex, newIndex, count);
            }
        }

        /// <summary>
        /// The row move has already happened, so the freezing lines are repositioned before the
        /// cursor and selection are remapped.
        /// </summary>
        private void AfterMovingRows(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            if (CursorRange != null)
            {
                // A cursor inside the moved block travels with it, and one between the old and new
                // positions shifts by count toward the vacated side. Example: moving 2 rows from 3
                // to 7 takes a cursor on 4 to 8 and a cursor on 6 to 4.
                if (CursorRange.Row >= oldIndex && CursorRange.Row < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row + (newIndex - oldIndex), CursorRange.Column));
                }
                else if (CursorRange.Row >= Math.Min(oldIndex, newIndex) && CursorRange.Row < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row + count * Math.Sign(oldIndex - newIndex), CursorRange.Column));
                }
            }

            if (SelectedRanges?.Count > 0)
            {
                // A range that exactly equals the moved block follows it to newIndex. On a
                // downward move, a range lying after the block shifts up by count once the
                // destination reaches it and grows when the destination lands inside it. A range
                // overlapping the old block shrinks when the destination is at or past its end.
                // Upward moves apply the mirrored rules.
                var ranges = SelectedRanges.Select(r =>
                {
                    int row = r.Row;
                    int rowsCount = r.RowsCount;

                    if (row == oldIndex && rowsCount == count)
                    {
                        row = newIndex;
                    }
                    else if (newIndex > oldIndex)
                    {
                        // Example with block rows 3..4, range rows 6..8 and newIndex 6: the range
                        // moves to 4 and, because 6 lies inside 4..6, grows to 5 rows (4..8).
                        if (oldIndex + count <= row)
                        {
                            if (newIndex >= row)
                            {
                                row -= count;

                                if (newIndex < row + rowsCount)
                                {
                                    rowsCount += count;
                                }
                            }
                        }
                        else if (oldIndex < row + rowsCount && newIndex >= row + rowsCount)
                        {
                            rowsCount -= count;
                        }
                    }
                    else
                    {
                        if (oldIndex >= row + rowsCount)
                        {
                            if (newIndex < row + rowsCount)
                            {
                                if (newIndex <= row)
                                {
                                    row += count;
                                }

                                if (newIndex > row)
                                {
                                    rowsCount += count;
                                }
                            }
                        }
                        else if (oldIndex + count > row)
                        {
                            if (newIndex < row)
                            {
                                row += count;
                            }

                            if (newIndex < row)
                            {
                                rowsCount -= count;
                            }
                        }
                    }

                    // A range reduced to zero or fewer rows is dropped by returning null in its
                    // place.
                    if (rowsCount <= 0)
                    {
                        return null;
                    }

                    return new GridControlRange(row, r.Column, rowsCount, r.ColumnsCount);
                });
                // The ranges are passed as a lazy query, so the lambda runs when the selection
                // handler enumerates it.
                _selectionHandler.MoveSelection(ranges, false);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeMovingRows, refreshing every column from the lower index
        /// through the far end of the block.
        /// </summary>
        private void BeforeMovingColumns(int oldIndex, int newIndex, int count, bool isAnimated)
        {
            StopAnimations();

            var startingIndex = Math.Min(oldIndex, newIndex);
            var itemsCount = Math.Abs(oldIndex - newIndex) + count;
            var range = new GridControlRange(0, startingIndex, Adapter.RowsCount, itemsCount);

            Refresh(range);

            if (isAnimated)
            {
                ScheduleMoveAnimation(false, oldIndex, newIndex, count);
            }
        }

        /// <summary>
        /// Column counterpart of AfterMovingRows, with the same cursor and selection remapping on
        /// the column axis.
        /// </summary>
        private void AfterMovingColumns(int oldIndex, int newIndex, int count)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();

            if (CursorRange != null)
            {
                if (CursorRange.Column >= oldIndex && CursorRange.Column < oldIndex + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + (newIndex - oldIndex)));
                }
                else if (CursorRange.Column >= Math.Min(oldIndex, newIndex) && CursorRange.Column < Math.Max(oldIndex, newIndex) + count)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column + count * Math.Sign(oldIndex - newIndex)));
                }
            }

            if (SelectedRanges?.Count > 0)
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    int col = r.Column;
                    int colsCount = r.ColumnsCount;

                    if (col == oldIndex && colsCount == count)
                    {
                        col = newIndex;
                    }
                    else if (newIndex > oldIndex)
                    {
                        if (oldIndex + count <= col)
                        {
                            if (newIndex >= col)
                            {
                                col -= count;

                                if (newIndex < col + colsCount)
                                {
                                    colsCount += count;
                                }
                            }
                        }
                        else if (oldIndex < col + colsCount && newIndex >= col + colsCount)
                        {
                            colsCount -= count;
                        }
                    }
                    else
                    {
                        if (oldIndex >= col + colsCount)
                        {
                            if (newIndex < col + colsCount)
                            {
                                if (newIndex <= col)
                                {
                                    col += count;
                                }

                                if (newIndex > col)
                                {
                                    colsCount += count;
                                }
                            }
                        }
                        else if (oldIndex + count > col)
                        {
                            if (newIndex < col)
                            {
                                col += count;
                            }

                            if (newIndex < col)
                            {
                                colsCount -= count;
                            }
                        }
                    }

                    if (colsCount <= 0)
                    {
                        return null;
                    }

                    return new GridControlRange(r.Row, col, r.RowsCount, colsCount);
                });
                _selectionHandler.MoveSelection(ranges, false);
            }
        }

        /// <summary>
        /// Runs while the rows still exist. It pulls hover back, freezes the removed rows for an
        /// animated collapse (or just refreshes them), shifts views below up by count, measures the
        /// collapse size, and cancels any edit on a removed row.
        /// </summary>
        private void BeforeRemovingRows(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            var range = new GridControlRange(startingIndex, 0, count, Adapter.ColumnsCount);
            // Covers everything after the removed block, sized with the RowsCount from before
            // removal.
            var rangeToMove = new GridControlRange(startingIndex + count, 0, Adapter.RowsCount - (startingIndex + count), Adapter.ColumnsCount);

            if (HoveringRow != -1 && HoveringRow >= startingIndex)
            {
                // Example: removing 3 rows from 5 takes hover from row 7 to 4. Removing 10 rows
                // from 5 with hover on 5 clamps the result to -1.
                HoveringRow = Math.Max(-1, HoveringRow - count);
            }

            // Freezing requires the per-change flag, the control's IsAnimated property and a
            // loaded control. In any other case the rows are simply refreshed.
            if (isAnimated && IsAnimated && IsLoaded)
            {
                Freeze(range);
            }
            else
            {
                Refresh(range);
            }

            MoveRows(rangeToMove, -count);

            // Measured now, while the rows still have sizes in the adapter. The value becomes the
            // collapse animation's Offset.
            var animationOffset = Adapter.GetRowOffset(startingIndex, startingIndex + count);

            // An edit in a removed row is finished with cancelEdits true, so its pending changes
            // are discarded.
            if (CursorRange != null && CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count)
            {
                FinishEditing(true);
            }

            if (isAnimated)
            {
                ScheduleCollapseAnimation(true, startingIndex, count, animationOffset);
            }
        }

        /// <summary>
        /// Cursor handling: a cursor below the removed block moves up by count, and one inside it
        /// is cleared. Example: removing 3 rows at 5 takes the cursor from 10 to 7 and clears a
        /// cursor on 6.
        /// </summary>
        private void AfterRemovingRows(int startingIndex, int count)
        {
            if (CursorRange != null && startingIndex <= CursorRange.Row)
            {
                if (startingIndex + count <= CursorRange.Row)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row - count, CursorRange.Column));
                }
                else
                {
                    MoveCursor(null);
                }
            }

            // Ranges ending before the block stay, and ranges starting at or after its end move up
            // by count. A range that overlaps the removed rows is dropped whole, not trimmed.
            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Row2))
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    if (startingIndex > r.Row2)
                    {
                        return r;
                    }

                    if (startingIndex + count > r.Row)
                    {
                        return null;
                    }

                    var row = r.Row - count;

                    return new GridControlRange(row, r.Column, r.RowsCount, r.ColumnsCount);
                });
                _selectionHandler.MoveSelection(ranges, false);
            }

            // Display ranges are recomputed last here, after the cursor and selection have been
            // remapped against the new indices.
            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        /// <summary>
        /// Column counterpart of BeforeRemovingRows: it adjusts hover, freezes or refreshes, shifts
        /// following views left, measures the collapse width and cancels an edit in a removed
        /// column.
        /// </summary>
        private void BeforeRemovingColumns(int startingIndex, int count, bool isAnimated)
        {
            StopAnimations();

            var range = new GridControlRange(0, startingIndex, Adapter.RowsCount, count);
            var rangeToMove = new GridControlRange(0, startingIndex + count, Adapter.RowsCount, Adapter.ColumnsCount - (startingIndex + count));

            if (HoveringColumn != -1 && HoveringColumn >= startingIndex)
            {
                HoveringColumn = Math.Max(-1, HoveringColumn - count);
            }

            if (isAnimated && IsAnimated && IsLoaded)
            {
                Freeze(range);
            }
            else
            {
                Refresh(range);
            }

            MoveColumns(rangeToMove, -count);

            var animationOffset = Adapter.GetColumnOffset(startingIndex, startingIndex + count);
            
            if (CursorRange != null && CursorRange.Column >= startingIndex && CursorRange.Column < startingIndex + count)
            {
                FinishEditing(true);
            }

            if (isAnimated)
            {
                ScheduleCollapseAnimation(false, startingIndex, count, animationOffset);
            }
        }

        /// <summary>
        /// Column counterpart of AfterRemovingRows. Example: removing 2 columns at 3 takes the
        /// cursor from column 6 to 4 and drops any range overlapping columns 3..4.
        /// </summary>
        private void AfterRemovingColumns(int startingIndex, int count)
        {
            if (CursorRange != null && startingIndex <= CursorRange.Column)
            {
                if (startingIndex + count <= CursorRange.Column)
                {
                    MoveCursor(new GridControlRange(CursorRange.Row, CursorRange.Column - count));
                }
                else
                {
                    MoveCursor(null);
                }
            }

            if (SelectedRanges != null && SelectedRanges.Any(r => startingIndex <= r.Column2))
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    if (startingIndex > r.Column2)
                    {
                        return r;
                    }

                    if (startingIndex + count > r.Column)
                    {
                        return null;
                    }

                    var col = r.Column - count;

                    return new GridControlRange(r.Row, col, r.RowsCount, r.ColumnsCount);
                });
                _selectionHandler.MoveSelection(ranges, false);
            }

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();
        }

        /// <summary>
        /// Refreshes the replaced rows. When the replacement is shorter, views after the block
        /// shift up before the change, as with removal. Growth is handled in AfterReplacingRows.
        /// </summary>
        private void BeforeReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();

            var range = new GridControlRange(startingIndex, 0, oldItemsCount, Adapter.ColumnsCount);

            Refresh(range);

            // Example: replacing 3 rows with 1 gives a shift of -2, and replacing 1 row with 3
            // gives +2.
            var shift = newItemsCount - oldItemsCount;

            if (shift < 0)
            {
                var rangeToMove = new GridControlRange(startingIndex + oldItemsCount, 0, Adapter.RowsCount - shift - (startingIndex + oldItemsCount), Adapter.ColumnsCount);

                MoveRows(rangeToMove, shift);
            }
        }

        private void AfterReplacingRows(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            var shift = newItemsCount - oldItemsCount;

            // A replacement with the same count changes no indices, so display ranges, views and
            // viewports are left as they are.
            if (shift != 0)
            {
                UpdateDisplayRanges();

                if (shift > 0)
                {
                    var rangeToMove = new GridControlRange(startingIndex + oldItemsCount, 0, Adapter.RowsCount - shift - (startingIndex + oldItemsCount), Adapter.ColumnsCount);

                    MoveRows(rangeToMove, shift);
                }

                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();

                UpdateViewport();
            }

            // Ranges touching the replaced block are dropped, ranges after it shift by the count
            // difference, and earlier ranges stay. Example with start 4, 3 old rows and 5 new
            // rows: rows 8..9 become 10..11, rows 5..5 are dropped and rows 1..2 stay.
            if (SelectedRanges?.Count > 0)
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    // shifting means the range overlaps the old block's rows. outside means the
                    // range lies wholly after that block.
                    var shifting = (r.Row < startingIndex + oldItemsCount) && !(r.Row2 < startingIndex);
                    var outside = !shifting && !(startingIndex > r.Row);

                    if (shifting)
                    {
                        return null;
                    }

                    if (outside && (shift != 0))
                    {
                        return new GridControlRange(r.Row + shift, r.Column, r.RowsCount, r.ColumnsCount);
                    }

                    return r;
                });
                _selectionHandler.MoveSelection(ranges, true);
            }

            // A count change can put different rows under the old cursor, so the cursor is
            // cleared.
            if (shift != 0)
            {
                MoveCursor(null);
            }
        }

        /// <summary>
        /// Column counterpart of BeforeReplacingRows.
        /// </summary>
        private void BeforeReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            StopAnimations();

            var range = new GridControlRange(0, startingIndex, Adapter.RowsCount, oldItemsCount);

            Refresh(range);

            var shift = newItemsCount - oldItemsCount;

            if (shift < 0)
            {
                var rangeToMove = new GridControlRange(0, startingIndex + oldItemsCount, Adapter.RowsCount, Adapter.ColumnsCount - shift - (startingIndex + oldItemsCount));

                MoveColumns(rangeToMove, shift);
            }
        }

        /// <summary>
        /// Column counterpart of AfterReplacingRows, applying the same drop and shift rules to
        /// columns.
        /// </summary>
        private void AfterReplacingColumns(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            var shift = newItemsCount - oldItemsCount;

            if (shift != 0)
            {
                UpdateDisplayRanges();

                if (shift > 0)
                {
                    var rangeToMove = new GridControlRange(0, startingIndex + oldItemsCount, Adapter.RowsCount, Adapter.ColumnsCount - shift - (startingIndex + oldItemsCount));

                    MoveColumns(rangeToMove, (newItemsCount - oldItemsCount));
                }

                UpdateViewport();
            }

            if (SelectedRanges?.Count > 0)
            {
                var ranges = SelectedRanges.Select(r =>
                {
                    var shifting = (r.Column < startingIndex + oldItemsCount) && !(r.Column2 < startingIndex);
                    var outside = !shifting && !(startingIndex > r.Column);

                    if (shifting)
                    {
                        return null;
                    }

                    if (outside && (shift != 0))
                    {
                        return new GridControlRange(r.Row, r.Column + shift, r.RowsCount, r.ColumnsCount);
                    }

                    return r;
                });
                _selectionHandler.MoveSelection(ranges, true);
            }
        }

        /// <summary>
        /// Before a reset, animations stop and every cell view is refreshed while the old data is
        /// still in place.
        /// </summary>
        private void BeforeResetingRows()
        {
            StopAnimations();

            Refresh();
        }

        /// <summary>
        /// After a reset no earlier index is meaningful. Hover, selection and cursor are cleared,
        /// display ranges and freezing lines rebuilt, and the overlay and menu reset.
        /// </summary>
        private void AfterResetingRows()
        {
            HoveringRow = -1;

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (SelectedRanges != null)
            {
                _selectionHandler.MoveSelection(null, false);
            }
            MoveCursor(null);

            InvalidateSelectionLayer();
            ShowGridSelectionMenu(false);
        }

        /// <summary>
        /// Column counterpart of BeforeResetingRows.
        /// </summary>
        private void BeforeResetingColumns()
        {
            StopAnimations();

            Refresh();
        }

        private void AfterResetingColumns()
        {
            HoveringColumn = -1;

            UpdateDisplayRanges();
            ManipulationLayer?.UpdateFreezingLinesPosition();
            ManipulationLayer?.UpdateFreezingLinesVisibility();

            if (SelectedRanges != null)
            {
                _selectionHandler.MoveSelection(null, false);
            }
            MoveCursor(null);

            InvalidateSelectionLayer();
            ShowGridSelectionMenu(false);
        }

        /// <summary>
        /// Hiding rows finishes an edit in them with cancelEdits false, so pending changes are not
        /// discarded as they are on removal. Hidden rows are then frozen or refreshed and measured
        /// for a collapse. Showing rows only queues an expand.
        /// </summary>
        private void BeforeChangingRowsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            StopAnimations();

            if (!isVisible && CursorRange != null && CursorRange.Row >= startingIndex && CursorRange.Row < startingIndex + count)
            {
                FinishEditing(false);
            }

            if (!isVisible)
            {
                var range = new GridControlRange(startingIndex, 0, count, Adapter.ColumnsCount);

                if (isAnimated && IsAnimated && IsLoaded)
                {
                    Freeze(range);
                }
                else
                {
                    Refresh(range);
                }
            }

            // The offset stays 0 when rows become visible, because the expand branch measures its
            // own size in RunAnimationsAsync.
            double animationOffset = 0;

            if (!isVisible)
            {
                animationOffset = Adapter.GetRowOffset(startingIndex, startingIndex + count);
            }

            if (isAnimated)
            {
                if (isVisible)
                {
                    ScheduleExpandAnimation(true, startingIndex, count);
                }
                else
                {
                    ScheduleCollapseAnimation(true, startingIndex, count, animationOffset);
                }
            }
        }

        /// <summary>
        /// Row indices do not change on a visibility change, so the cursor and selection are left
        /// alone and only the overlay and freezing lines are refreshed.
        /// </summary>
        private void AfterChangingRowsVisibility(int startingIndex, int count, bool isVisible)
        {
            SelectionLayer?.InvalidateLayer();
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }

        /// <summary>
        /// Column counterpart of BeforeChangingRowsVisibility.
        /// </summary>
        private void BeforeChangingColumnsVisibility(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            StopAnimations();

            if (!isVisible && CursorRange != null && CursorRange.Column >= startingIndex && CursorRange.Column < startingIndex + count)
            {
                FinishEditing(false);
            }

            if (!isVisible)
            {
                var range = new GridControlRange(0, startingIndex, Adapter.RowsCount, count);

                if (isAnimated && IsAnimated && IsLoaded)
                {
                    Freeze(range);
                }
                else
                {
                    Refresh(range);
                }
            }

            double animationOffset = 0;

            if (!isVisible)
            {
                animationOffset = Adapter.GetColumnOffset(startingIndex, startingIndex + count);
            }

            if (isAnimated)
            {
                if (isVisible)
                {
                    ScheduleExpandAnimation(false, startingIndex, count);
                }
                else
                {
                    ScheduleCollapseAnimation(false, startingIndex, count, animationOffset);
                }
            }
        }

        private void AfterChangingColumnsVisibility(int startingIndex, int count, bool isVisible)
        {
            ManipulationLayer?.UpdateFreezingLinesPosition();
        }
        
        /// <summary>
        /// Set while a dragged row or column is dropped, so the move notifications the adapter
        /// raises during the drop do not queue animations.
        /// </summary>
        private bool SuspendAnimations { get; set; }

        /// <summary>
        /// Queues an animation only when the control is loaded, IsAnimated is set and animations
        /// are not suspended. Each queued item also asks for a run after the next layout pass.
        /// </summary>
        internal void ScheduleExpandAnimation(bool isRow, int startingIndex, int count)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Expand,
                    IsRow = isRow,
                    StartingIndex = startingIndex,
                    Count = count
                });

                TriggerAnimations();
            }
        }

        /// <summary>
        /// Queues a Move animation under the same conditions as ScheduleExpandAnimation.
        /// </summary>
        internal void ScheduleMoveAnimation(bool isRow, int oldIndex, int newIndex, int count)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Move,
                    IsRow = isRow,
                    OldIndex = oldIndex,
                    NewIndex = newIndex,
                    Count = count
                });

                TriggerAnimations();
            }
        }

        /// <summary>
        /// offset is the total size of the collapsing rows or columns, measured before they
        /// disappeared.
        /// </summary>
        internal void ScheduleCollapseAnimation(bool isRow, int startingIndex, int count, double offset)
        {
            if (IsLoaded && IsAnimated && !SuspendAnimations)
            {
                _animations.Add(new FlexGridAnimation()
                {
                    Kind = FlexGridAnimation.AnimationKind.Collapse,
                    IsRow = isRow,
                    StartingIndex = startingIndex,
                    Count = count,
                    Offset = offset
                });

                TriggerAnimations();
            }
        }
        
        /// <summary>
        /// Defers the run to the next LayoutUpdated, so cells are gathered from a layout that
        /// reflects the change. Several triggers can be pending at once. The semaphore runs them
        /// one at a time, and the first one to enter takes the whole queue, so later ones find it
        /// empty.
        /// </summary>
        private void TriggerAnimations()
        {
            InvokeAfterLayout(async () =>
            {
                try
                {
                    // Holds one batch at a time, so a new batch starts only after the previous
                    // batch finished or was cancelled.
                    await _animationsSemaphore.WaitAsync();

                    if (_animations.Count > 0)
                    {
                        // A snapshot is taken and the queue cleared, so animations scheduled
                        // during this run wait for the next trigger.
                        var animations = _animations.ToList();
                        _animations.Clear();

                        // StopAnimations cancels this source. It exists only while a batch runs
                        // and is set to null in finally.
                        _animationCTS = new CancellationTokenSource();

                        await RunAnimationsAsync(animations, _animationCTS.Token);
                    }
                }
                catch { }
                finally
                {
                    _animationCTS = null;
                    _animationsSemaphore.Release();
                }
            });
        }
        
        /// <summary>
        /// Cancelling fires the registration in RunAnimationsAsync, which resets all touched cells
        /// at once. With nothing running, the call does nothing.
        /// </summary>
        private void StopAnimations()
        {
            _animationCTS?.Cancel();
        }

        /// <summary>
        /// A one-shot subscription: the handler removes itself before running the action, so the
        /// action runs on the next LayoutUpdated only.
        /// </summary>
        private void InvokeAfterLayout(Func<Task> action)
        {
            EventHandler layoutUpdated = null;

            layoutUpdated = async (sender, e) =>
            {
                LayoutUpdated -= layoutUpdated;
                await action();
            };

            LayoutUpdated += layoutUpdated;
        }

        /// <summary>
        /// Returns every live cell view, drawn from the four panels and the manipulation layer,
        /// skipping recycled holders. ManipulationLayer must be set.
        /// </summary>
        private IEnumerable<GridControlCellView> GetAllCells()
        {
            return ViewEx.Children(ContentPanel).Concat(ViewEx.Children(TopLeftPanel)).Concat(ViewEx.Children(LeftPanel)).Concat(ViewEx.Children(TopPanel)).Concat(ManipulationLayer.GetAllCells()).OfType<GridControlCellView>().Where(cell => !cell.Holder.IsRecycled);
        }

        /// <summary>
        /// frozen picks cells whose holder is frozen, which are the departing cells of a collapse.
        /// animatingRows decides whether i is matched against row or column indices.
        /// </summary>
        private IEnumerable<GridControlCellView> GetAllCellsByIndex(bool frozen, bool animatingRows, int i)
        {
            return GetAllCells().Where(c => c.Holder.IsFrozen == frozen && (animatingRows ? c.Range.Row : c.Range.Column) == i);
        }

        /// <summary>
        /// Turns queued animations into per-index change records with start and end values for
        /// translate, opacity and clip, then interpolates them by the progress p that
        /// UpdateAnimation supplies. Cells are reset at the end or on cancellation.
        /// </summary>
        private async Task RunAnimationsAsync(List<FlexGridAnimation> animations, CancellationToken cancellationToken)
        {
            var changes = new List<FlexGridAnimationChange>();
            // True when every animation in the batch targets rows. From here on it selects the
            // axis for all kinds, not only expands.
            var isRowExpand = animations.All(a => a.IsRow);
            // This is true when the batch is all rows or all columns. Mixed batches are not
            // animated.
            var hasRowAnimation = isRowExpand || animations.All(a => !a.IsRow);
            // A move animates only when it is the batch's sole entry, so a move combined with
            // anything else is finished immediately.
            var hasMoveAnimation = animations.Count > 1 && animations.Any(a => a.Kind == FlexGridAnimation.AnimationKind.Move);

            if (!hasRowAnimation || hasMoveAnimation)
            {
                FinishAnimation(changes);
                return;
            }

            foreach (var animation in animations)
            {
                // Expand: each new row fades in and is revealed over its share of progress. Rows
                // after the insertion start displaced back by the total size and slide into place.
                if (animation.Kind == FlexGridAnimation.AnimationKind.Expand)
                {
                    // Gives the total size of the new rows, taken from the adapter now that they
                    // exist.
                    animation.Offset = isRowExpand ? Adapter.GetRowOffset(animation.StartingIndex, animation.StartingIndex + animation.Count) : Adapter.GetColumnOffset(animation.StartingIndex, animation.StartingIndex + animation.Count);

                    double offset = 0;

                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        var renderDimensions = isRowExpand ? Adapter.GetRowRenderHeight(i) : Adapter.GetColumnRenderWidth(i);
                        var change = GetOrCreateChange(changes, false, isRowExpand, i);

                        if (change != null)
                        {
                            // ClipStart and ClipEnd are the row's cumulative start and end as
                            // fractions of the total. Example: new rows 20 and 30 high give 0..0.4
                            // and 0.4..1.
                            change.ClipStart = offset / animation.Offset;
                            offset += renderDimensions;

                            change.ClipEnd = offset / animation.Offset;
                            change.OpacityStart = 0;
                            change.OpacityEnd = 1;
                        }
                    }

                    // Only rows that currently have realized, non-frozen views are visited.
                    foreach (var i in EnumerateVisibleColumnOrRows(isRowExpand, animation.StartingIndex + animation.Count))
                    {
                        var change1 = GetOrCreateChange(changes, false, isRowExpand, i);
                        if (change1 != null)
                        {
                            change1.OffsetStart -= animation.Offset;
                        }

                        // An existing entry for departing cells at the same index slides forward
                        // by the same amount instead of back.
                        var change2 = changes.FirstOrDefault(c => c.IsOld && c.Index == i);
                        if (change2 != null)
                        {
                            change2.OffsetEnd += animation.Offset;
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Collapse)
                {
                    // Adds up the sizes of collapses that start before this one in the batch.
                    // Departing cells slide up by that amount, since those earlier rows vanish
                    // too.
                    var precedingOffset = animations.Where(a => a.Kind == FlexGridAnimation.AnimationKind.Collapse && a.StartingIndex < animation.StartingIndex).Sum(a => a.Offset);
                    double offset = 0;

                    for (int i = animation.StartingIndex; i < animation.StartingIndex + animation.Count; i++)
                    {
                        var change = GetOrCreateChange(changes, true, isRowExpand, i);

                        if (change != null)
                        {
                            // Departing rows are hidden from their end backwards. Example with
                            // rows 20 and 30 and Offset 50: the first row gets clip 1..0.6 and the
                            // second 0.6..0.
                            change.ClipStart = 1.0 - offset / animation.Offset;
                            // The size comes from the frozen cell holder's laid-out position, not
                            // from the adapter, which has already applied the change.
                            offset += isRowExpand ? change.Cells.First().Holder.Position.Height : change.Cells.First().Holder.Position.Width;

                            change.ClipEnd = 1.0 - offset / animation.Offset;
                            change.OpacityStart = 1;
                            change.OpacityEnd = 0;
                            change.OffsetEnd -= precedingOffset;
                        }
                    }

                    // Maps the collapse index into current indices by adding earlier expands and
                    // subtracting earlier collapses. Example: a collapse at 10 after an expand of
                    // 2 and a collapse of 1 gives 11.
                    var collapseStart = animation.StartingIndex + animations.Where(a => a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Expand).Sum(a => a.Count) - animations.Where(a => a.StartingIndex < animation.StartingIndex && a.Kind == FlexGridAnimation.AnimationKind.Collapse).Sum(a => a.Count);

                    // Following rows start displaced down by the collapsed size and slide up into
                    // place.
                    foreach (var i in EnumerateVisibleColumnOrRows(isRowExpand, collapseStart))
                    {
                        var change1 = GetOrCreateChange(changes, false, isRowExpand, i);
                        if (change1 != null)
                        {
                            change1.OffsetStart += animation.Offset;
                        }
                    }
                }
                else if (animation.Kind == FlexGridAnimation.AnimationKind.Move)
                {
                    // Measured over the old index span, using the adapter's post-move layout.
                    var offset = isRowExpand ? Adapter.GetRowOffset(animation.OldIndex, animation.OldIndex + animation.Count) : Adapter.GetColumnOffset(animation.OldIndex, animation.OldIndex + animation.Count);

                    // The short span is the set of rows the block passed over, now sitting between
                    // the old and new positions.
                    var rightWard = animation.NewIndex > animation.OldIndex;
                    var shortStart = rightWard ? animation.OldIndex : animation.NewIndex + animation.Count;
                    var shortEnd = rightWard ? animation.NewIndex : animation.OldIndex + animation.Count;
                    var shortOffset = isRowExpand ? Adapter.GetRowOffset(shortStart, shortEnd) : Adapter.GetColumnOffset(shortStart, shortEnd);
                    var longOffset = rightWard ? offset : -offset;
                    var shortDirctionOfffset = rightWard ? -shortOffset : shortOffset;

                    // The moved rows start at their former place and slide on top, ZIndex 7 over
                    // ZIndex 0. Example with uniform 20-high rows and 1 row moved from 2 to 5: row
                    // 5 starts at -60, and rows 2..4 start at +20.
                    for (int i = animation.NewIndex; i < animation.NewIndex + animation.Count; i++)
                    {
                        var change = GetOrCreateChange(changes, false, isRowExpand, i);

                        if (change != null)
                        {
                            change.OffsetStart += shortDirctionOfffset;
                            change.ZIndex = 7;
                        }
                    }

                    // The passed-over rows start shifted by the block's size and slide back
                    // underneath.
                    for (int i = shortStart; i < shortEnd; i++)
                    {
                        var change1 = GetOrCreateChange(changes, false, isRowExpand, i);
                        if (change1 != null)
                        {
                            change1.OffsetStart += longOffset;
                            change1.ZIndex = 0;
                        }
                    }
                }
            }

            // Entries with neutral values are dropped, so cells without a real change are not
            // touched during the animation.
            RemoveUnnecessaryChanges(changes);

            // Z-order is applied once before animating, so moved cells draw above the rows they
            // cross.
            foreach (var change in changes)
            {
                if (change.ZIndex.HasValue)
                {
                    foreach (var c in change.Cells)
                    {
                        c.SetZIndex(change.ZIndex.Value);
                    }
                }
            }

            // Cancellation resets all cells right away through FinishAnimation. The normal path
            // calls it below only when not cancelled.
            var cancellationRegistration = cancellationToken.Register(() => FinishAnimation(changes));

            // Each frame interpolates linearly between start and end values with progress p from 0
            // to 1.
            await UpdateAnimation.AnimateAsync(p =>
            {
                foreach (var change in changes)
                {
                    foreach (var c in change.Cells)
                    {
                        // Translation runs along the animated axis only, and only when a start or
                        // end offset is set.
                        if (change.OffsetStart != 0 || change.OffsetEnd != 0)
                        {
                            if (change.IsRow)
                            {
                                c.SetRenderTranslateY(change.OffsetStart + (change.OffsetEnd - change.OffsetStart) * p);
                            }
                            else
                            {
                                c.SetRenderTranslateX(change.OffsetStart + (change.OffsetEnd - change.OffsetStart) * p);
                            }
                        }

                        // Opacity is written only for entries that fade. Other cells keep their
                        // current alpha.
                        if (change.OpacityStart != 1 || change.OpacityEnd != 1)
                        {
                            c.SetAlpha(change.OpacityStart + (change.OpacityEnd - change.OpacityStart) * p);
                        }

                        // Maps p onto the entry's clip window. Example: window 0.4..1 at p 0.7
                        // gives 0.5, so half the row is shown. Values at 0 or below hide the cell,
                        // and values at 1 or above remove the clip. Reversed windows such as
                        // 1..0.6 count down instead, which hides a departing row.
                        var clip = (p - change.ClipStart) / (change.ClipEnd - change.ClipStart);

                        if (clip <= 0)
                        {
                            c.SetClipToRect(new Rect(0, 0, 0, 0));
                        }
                        else if (clip < 1)
                        {
                            c.SetClipToRect(new Rect(0, 0, c.GetActualWidth() * (change.IsRow ? 1 : clip), c.GetActualHeight() * (change.IsRow ? clip : 1)));
                        }
                        else
                        {
                            c.SetClipToRect(null);
                        }
                    }
                }
            }, cancellationToken);

            // The registration is disposed before the completion check, so a later StopAnimations
            // no longer resets these cells.
            cancellationRegistration.Dispose();

            if (!cancellationToken.IsCancellationRequested)
            {
                FinishAnimation(changes);
            }
        }

        /// <summary>
        /// Restores every touched cell: recycled holders stay invisible at alpha 0, others become
        /// fully opaque, and all translations and clips are cleared. It then releases frozen cells
        /// everywhere.
        /// </summary>
        private void FinishAnimation(List<FlexGridAnimationChange> changes)
        {
            foreach (var change in changes)
            {
                foreach (var c in change.Cells)
                {
                    c.SetAlpha(c.Holder.IsRecycled ? 0 : 1);
                    c.SetRenderTranslate(0, 0);
                    c.SetClipToRect(null);
                }
            }

            Unfreeze();
        }

        /// <summary>
        /// Removes entries in place. The index advances only past entries that are kept, so no
        /// element is skipped after a removal.
        /// </summary>
        private static void RemoveUnnecessaryChanges(List<FlexGridAnimationChange> changes)
        {
            int i = 0;

            while (i < changes.Count)
            {
                if (changes[i].HasChanges)
                {
                    i++;
                }
                else
                {
                    changes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns the existing entry for the same departing flag, axis and index. Otherwise it
        /// creates one only when live cells exist there, so indices without realized views (for
        /// example scrolled-away rows) return null and callers skip them.
        /// </summary>
        private FlexGridAnimationChange GetOrCreateChange(List<FlexGridAnimationChange> changes, bool isOld, bool isRow, int index)
        {
            var change = changes.FirstOrDefault(c => c.IsOld == isOld && c.Index == index && c.IsRow == isRow);

            if (change == null)
            {
                var cells = GetAllCellsByIndex(isOld, isRow, index).ToList();

                if (cells.Count > 0)
                {
                    change = new FlexGridAnimationChange()
                    {
                        IsOld = isOld,
                        Index = index,
                        IsRow = isRow,
                        Cells = cells
                    };
                    changes.Add(change);
                }
            }

            return change;
        }

        /// <summary>
        /// Returns distinct ascending row or column indices, at or after fromIndex, of non-frozen
        /// live cells, meaning indices that currently have realized views.
        /// </summary>
        private IEnumerable<int> EnumerateVisibleColumnOrRows(bool animatingRows, int fromIndex)
        {
            return GetAllCells().Where(c => !c.Holder.IsFrozen).Select(c => animatingRows ? c.Range.Row : c.Range.Column).Where(index => index >= fromIndex).Distinct().OrderBy(index => index);
        }

        /// <summary>
        /// A single queued animation. Expand and Collapse use StartingIndex and Count, and Move
        /// uses OldIndex, NewIndex and Count. Offset is the pre-removal size for a collapse and is
        /// filled in by RunAnimationsAsync for an expand.
        /// </summary>
        private class FlexGridAnimation
        {
            public enum AnimationKind
            {
                Expand,
                Collapse,
                Move
            }

            public AnimationKind Kind { get; set; }
            public int StartingIndex { get; set; }
            public int Count { get; set; }
            public double Offset { get; set; }
            public int OldIndex { get; internal set; }
            public int NewIndex { get; internal set; }
            public bool IsRow { get; internal set; }
        }

        /// <summary>
        /// Start and end values for all cells of one row or column. IsOld marks frozen departing
        /// cells. The defaults are neutral (offsets 0, opacity 1, clip 0..0, no z-index), which is
        /// what HasChanges tests against.
        /// </summary>
        private class FlexGridAnimationChange
        {
            public bool IsRow = true;
            public bool IsOld;
            public int Index;
            public List<GridControlCellView> Cells;

            public double OffsetStart;
            public double OffsetEnd;

            public double OpacityStart = 1.0;
            public double OpacityEnd = 1.0;

            /// <summary>
            /// Fractions of progress over which the cell is revealed or hidden. They are mapped to
            /// a partial clip in RunAnimationsAsync.
            /// </summary>
            public double ClipStart;
            public double ClipEnd;

            public bool HasChanges
            {
                get
                {
                    return OffsetStart != 0 || OffsetEnd != 0 || OpacityStart != 1 || OpacityEnd != 1 || ClipStart != 0 || ClipEnd != 0 || ZIndex.HasValue;
                }
            }

            /// <summary>
            /// Null leaves the cells' z-order untouched, and a value is applied to every cell of
            /// the entry before animating.
            /// </summary>
            public int? ZIndex;

            /// <summary>
            /// Lists only the non-neutral properties, separated by commas.
            /// </summary>
            public override string ToString()
            {
                var sb = new StringBuilder();

                if (OffsetStart != 0 || OffsetEnd != 0)
                {
                    sb.Append($"Offset({OffsetStart}=>{OffsetEnd})");
                }

                if (OpacityStart != 1 || OpacityEnd != 1)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append($"Opacity({OpacityStart}=>{OpacityEnd})");
                }

                if (ClipStart != 0 || ClipEnd != 0)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append($"Clip({ClipStart}=>{ClipEnd})");
                }

                if (ZIndex.HasValue)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append($"Z-Index({ZIndex.Value}");
                }

                return sb.ToString();
            }
        }
        #endregion
        
        #region editing
        private GridControlRange _cursorRange;

        /// <summary>
        /// Read-only from outside. SetCursor changes it with validation and cancellation, and
        /// MoveCursor changes it without either.
        /// </summary>
        public GridControlRange CursorRange
        {
            get
            {
                return _cursorRange;
            }
        }

        /// <summary>
        /// Uses a cancellable change for a single cell.
        /// </summary>
        internal bool SetCursor(int row, int column)
        {
            return SetCursor(new GridControlRange(row, column), true);
        }

        /// <summary>
        /// Returns false for an invalid, null or non-navigable range. After clipping, an unchanged
        /// cursor returns true with no side effects. Otherwise any edit must finish first and may
        /// veto when cancellable, and the adapter may cancel through OnCursorChanging. Only then is
        /// the cursor stored and the old and new cells refreshed.
        /// </summary>
        public bool SetCursor(GridControlRange range, bool cancellable)
        {
            if (range != null && !Adapter.IsValidRange(range))
            {
                return false;
            }

            // A null range reaches this check and fails it, because the null-conditional result is
            // not true.
            if (range?.Intersects(Adapter.NavigableRange) != true)
            {
                return false;
            }

            // Clipping lets a range overlapping the navigable area's edge land on its navigable
            // part.
            range = range.Intersection(Adapter.NavigableRange);

            // The comparison happens after clipping, so a range that clips to the current cursor
            // does nothing.
            if (range == CursorRange)
            {
                return true;
            }

            // Passing cancellable through lets editor validation refuse the move, which leaves the
            // cursor where it was.
            if (!FinishEditing(false, cancellable))
            {
                return false;
            }

            var cancelArgs = new GridControlRangeEventArgs(cancellable, range);

            // The adapter sees the change first and can cancel it through the args.
            Adapter.OnCursorChanging(cancelArgs);

            if (cancelArgs.Cancel)
            {
                return false;
            }

            // The previous cell is refreshed too, so it can drop its cursor appearance.
            var previousRange = CursorRange;

            _cursorRange = range;

            if (previousRange != null)
            {
                Refresh(previousRange);
            }

            if (CursorRange != null)
            {
                Refresh(CursorRange);
            }

            SelectionLayer?.InvalidateLayer();

            // The changed notification carries non-cancellable args.
            Adapter.OnCursorChanged(new GridControlRangeEventArgs(false, range));

            return true;
        }

        /// <summary>
        /// Unlike SetCursor, this does no validation, finishes no edit and cannot be cancelled. It
        /// raises the control's own virtual hooks rather than the adapter's, accepts null, and
        /// moves the edit handler's range with the cursor. Structural changes use it to shift or
        /// clear the cursor.
        /// </summary>
        internal void MoveCursor(GridControlRange range)
        {
            var e = new GridControlRangeEventArgs(false, range);

            this.OnCursorChanging(e);

            _cursorRange = range;

            this.OnCursorChanged(e);

            // Keeps an open editor attached to the same cell after rows or columns shift around
            // it.
            _editHandler.MoveRange(range);
        }
        
        protected internal virtual void OnCursorChanging(GridControlRangeEventArgs e) { }
        protected internal virtual void OnCursorChanged(GridControlRangeEventArgs e) { }

        public FrameworkElement ActiveEditor
        {
            get
            {
                return _editHandler.ActiveEditor;
            }
        }

        public GridControlRange EditorRange
        {
            get
            {
                return _editHandler.EditorRange;
            }
        }

        public bool FullEdit
        {
            get
            {
                return _editHandler.FullEdit;
            }
        }

        /// <summary>
        /// range must not be null, and only its first row and column are passed to the edit
        /// handler.
        /// </summary>
        public virtual bool StartEditing(GridControlRange range, bool fullEdit = true, bool focus = true)
        {
            return _editHandler.StartEditing(range.Row, range.Column, fullEdit, focus);
        }

        /// <summary>
        /// This overload's finish cannot be cancelled by the edit handler.
        /// </summary>
        public bool FinishEditing(bool cancelEdits = false)
        {
            return FinishEditing(cancelEdits, false);
        }

        public bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            return _editHandler.FinishEditing(cancelEdits, cancellable);
        }
        #endregion

        #region styling

        /// <summary>
        /// Requires both template layers. Colours are applied only once loaded, and the adorner
        /// brush callbacks call UpdateSelectionAdornersColors again when those brushes change.
        /// </summary>
        private void CreateAdorners()
        {
            ManipulationLayer.InitializeUI(this);
            SelectionLayer.InitializeUI(this);

            UpdateSelectionAdornersColors();
        }

        /// <summary>
        /// Skipped until the control is loaded.
        /// </summary>
        private void UpdateSelectionAdornersColors()
        {
            if (!IsLoaded)
                return;

            SelectionLayer?.UpdateSelectionAdornersColors();
            ManipulationLayer?.UpdateResizingLineColor();
        }

        /// <summary>
        /// Skipped until the control is loaded, so changes made before that do not redraw the
        /// overlay.
        /// </summary>
        internal void InvalidateSelectionLayer()
        {
            if (!IsLoaded)
                return;

            SelectionLayer?.InvalidateLayer();
        }

        /// <summary>
        /// Ignored until the control is loaded. InitializeUI computes display ranges itself when
        /// the template is applied.
        /// </summary>
        internal void OnFrozenRowsChanged()
        {
            if (IsLoaded)
            {
                UpdateDisplayRanges();
                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();
            }
        }

        internal void OnFrozenColumnsChanged()
        {
            if (IsLoaded)
            {
                UpdateDisplayRanges();
                ManipulationLayer?.UpdateFreezingLinesPosition();
                ManipulationLayer?.UpdateFreezingLinesVisibility();
            }
        }
        #endregion

        #region user interaction

        private C1TapHelper tapHelper;
        private C1DragHelper dragHelper;
        private C1HoverHelper hoverHelper;

        /// <summary>
        /// An edge found at manipulation start is recorded here and makes OnTapped ignore the
        /// gesture. It becomes a resize only once a drag starts.
        /// </summary>
        private int? _manipulatingColumnEdge { get; set; }
        private int? _manipulatingRowEdge { get; set; }

        /// <summary>
        /// Set for the duration of a resize drag. The sizes below hold the starting size that
        /// OnDragDelta adds cumulative translation to.
        /// </summary>
        private int? _resizingColumn { get; set; }
        private int? _resizingRow { get; set; }

        private double _resizingColumnWidth { get; set; }
        private double _resizingRowHeight { get; set; }

        /// <summary>
        /// Set while a column or row is being dragged to a new position. _dropIndex is the slot it
        /// would currently drop into.
        /// </summary>
        private int? _draggingColumn { get; set; }
        private int? _draggingRow { get; set; }

        private int _dropIndex { get; set; }

        internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range)
        {
            return TryHitCell(e, out range, out _);
        }

        /// <summary>
        /// Hit-tests at the current zoom for a cell view and accepts it only when its range is
        /// valid for the adapter. An ArgumentException from the hit test counts as no hit.
        /// </summary>
        internal bool TryHitCell(GaldaZoEventArgs e, out GridControlRange range, out GridControlCellView cell)
        {
            try
            {
                // Passing ZoomScale lets the hit test account for the scroll viewer's zoom.
                cell = e.HitTest<GridControlCellView>(ZoomScale);

                if (cell != null)
                {
                    range = cell.Range;

                    if (range != null && Adapter.IsValidRange(range))
                    {
                        return true;
                    }
                }
            }
            catch (ArgumentException)
            {
                cell = null;
            }

            range = null;

            return false;
        }

        /// <summary>
        /// Maps the pointer through the selection layer into the coordinate space that the
        /// adapter's position lookups use.
        /// </summary>
        private Point GetPointerPositionInModelCoordinates(GaldaZoEventArgs e)
        {
            return SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer));
        }

        /// <summary>
        /// Returns the single cell under the pointer, looked up by position over the full range.
        /// </summary>
        internal GridControlRange GetRangeAtPosition(GaldaZoEventArgs e)
        {
            var pos = GetPointerPositionInModelCoordinates(e);
            var row = Adapter.GetRowAtPosition(Adapter.FullRange, pos.Y);
            var col = Adapter.GetColumnAtPosition(Adapter.FullRange, pos.X);

            return new GridControlRange(row, col);
        }

        /// <summary>
        /// Same as the overload above, but for a point already in model coordinates.
        /// </summary>
        internal GridControlRange GetRangeAtPosition(Point pt)
        {
            var row = Adapter.GetRowAtPosition(Adapter.FullRange, pt.Y);
            var col = Adapter.GetColumnAtPosition(Adapter.FullRange, pt.X);

            return new GridControlRange(row, col);
        }

        /// <summary>
        /// Taps are ignored while an edge manipulation is active.
        /// </summary>
        internal void OnTapped(object sender, C1TappedEventArgs e)
        {
            if (_manipulatingColumnEdge.HasValue || _manipulatingRowEdge.HasValue)
            {
                return;
            }

            if (!TryHitCell(e, out var cellRange, out var cell))
            {
                return;
            }

            // Mouse, and pen with the barrel button held, count as direct devices that act on
            // pointer down. Other devices act on release.
            var isDirectManipulationDevice = e.PointerDeviceType == C1PointerDeviceType.Mouse || (e.PointerDeviceType == C1PointerDeviceType.Pen && GaldaZoEventArgs.GetIsBarrelButtonDown(e.OriginalEventArgs));

            // On a cell that can start a row or column drag, a mouse also waits for release, so
            // pressing can begin a drag without changing the cursor first.
            isDirectManipulationDevice &= !Adapter.CanDragColumn(cellRange.Row, cellRange.Column) && !Adapter.CanDragRow(cellRange.Row, cellRange.Column);

            // Example: a touch tap acts when IsDown is false, and a mouse click on a plain cell
            // acts when IsDown is true.
            if (!isDirectManipulationDevice && !e.IsDown || isDirectManipulationDevice && e.IsDown)
            {
                var cancelArgs = new GridControlTapEventArgs(true, cellRange, e);

                Adapter.OnCellTapped(cancelArgs);

                // Selection handles are shown only for touch.
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;

                // Focus moves to the grid only when no editor is open.
                if (EditorRange == null)
                {
                    var focusedElement = System.Windows.Input.Keyboard.FocusedElement as FrameworkElement;

                    if (focusedElement != this)
                    {
                        // An element already focused inside the tapped cell keeps focus.
                        if (focusedElement == null || !focusedElement.GetParents(true).Any(p => p == cell))
                        {
                            Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A double tap near a resizable column edge sets that column's width to double.NaN. Column
        /// edges are checked before row edges. Otherwise a double tap on a cell goes to the adapter
        /// and is marked handled.
        /// </summary>
        internal void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            var pos = GetPointerPositionInModelCoordinates(e);
            int row, col;

            // The edge search radius depends on the pointer device type.
            col = GetClosestColumnEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (col >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, pos.Y);

                if (Adapter.CanSetColumnWidth(row, col))
                {
                    Adapter.SetColumnWidth(col, double.NaN);

                    return;
                }
            }

            row = GetClosestRowEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (row >= 0)
            {
                col = Adapter.GetColumnAtPosition(Adapter.FullRange, pos.X);

                if (Adapter.CanSetRowHeight(row, col))
                {
                    Adapter.SetRowHeight(row, double.NaN);

                    return;
                }
            }

            // Edge double taps return before this point, so they never reach the cell double-tap
            // handling.
            if (!TryHitCell(e, out var cellRange))
            {
                return;
            }

            Adapter.OnCellDoubleTapped(new GridControlTapEventArgs(true, cellRange, e));

            e.Handled = true;
        }

        /// <summary>
        /// A long press on a valid cell goes to the adapter. Presses outside cells are ignored.
        /// </summary>
        internal void OnHolding(object sender, C1TappedEventArgs e)
        {
            if (!TryHitCell(e, out var cellRange))
            {
                return;
            }

            Adapter.OnCellLongPressed(new GridControlTapEventArgs(true, cellRange, e));
        }
        
        /// <summary>
        /// Records the column edge, or failing that the row edge, under the pointer. With touch the
        /// manipulation layer shows its resizing line at once, and with other devices only once
        /// dragging starts.
        /// </summary>
        private void OnManipulationStarted(object sender, GaldaZoEventArgs e)
        {
            var pos = GetPointerPositionInModelCoordinates(e);
            int row, col;

            col = GetClosestColumnEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (col >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, pos.Y);

                if (Adapter.CanSetColumnWidth(row, col))
                {
                    _manipulatingColumnEdge = col;

                    ManipulationLayer.ResizingColumn = e.PointerDeviceType == C1PointerDeviceType.Touch ? _manipulatingColumnEdge : null;

                    return;
                }
            }

            row = GetClosestRowEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (row >= 0)
            {
                col = Adapter.GetColumnAtPosition(Adapter.FullRange, pos.X);

                if (Adapter.CanSetRowHeight(row, col))
                {
                    _manipulatingRowEdge = row;

                    ManipulationLayer.ResizingRow = e.PointerDeviceType == C1PointerDeviceType.Touch ? _manipulatingRowEdge : null;

                    return;
                }
            }
        }

        /// <summary>
        /// Clears any recorded edge and its resizing line, so the next tap is handled normally.
        /// </summary>
        private void OnManipulationCompleted(object sender, GaldaZoEventArgs e)
        {
            if (_manipulatingColumnEdge.HasValue)
            {
                _manipulatingColumnEdge = null;
                ManipulationLayer.ResizingColumn = null;
            }

            if (_manipulatingRowEdge.HasValue)
            {
                _manipulatingRowEdge = null;
                ManipulationLayer.ResizingRow = null;
            }

            EnableScrollViewerInteraction();
        }

        /// <summary>
        /// Decides how a press may turn into a drag. A selection adorner captures with zero
        /// threshold. A resizable edge captures and starts without holding. A draggable row or
        /// column cell requires a hold for touch. Otherwise the drag is cancelled only while a row
        /// or column drag is still in progress.
        /// </summary>
        internal void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            // Pressing inside the grid takes keyboard focus before any drag logic runs.
            if (!IsFocused)
            {
                Focus();
            }

            // Checks whether the hit element is, or lies within, the top or bottom selection
            // adorner.
            _draggingSelectionAdorner = e.HitTest<FrameworkElement>(ZoomScale).GetParents(true).FirstOrDefault(uie => uie == SelectionLayer.TopAdorner || uie == SelectionLayer.BottomAdorner);

            if (_draggingSelectionAdorner != null)
            {
                e.CaptureElementOnPointerPressed = true;
                e.InitialThreshold = 0;

                return;
            }

            var pos = GetPointerPositionInModelCoordinates(e);
            int row, col;

            // Edge checks use the same thresholds and the same column-first order as
            // OnManipulationStarted, so preview and start agree on which edge was hit.
            col = GetClosestColumnEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (col >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, pos.Y);

                if (Adapter.CanSetColumnWidth(row, col))
                {
                    e.CaptureElementOnPointerPressed = true;
                    e.StartByHolding = false;

                    DisableScrollViewerInteraction(sender as FrameworkElement);

                    return;
                }
            }

            row = GetClosestRowEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (row >= 0)
            {
                col = Adapter.GetColumnAtPosition(Adapter.FullRange, pos.X);

                if (Adapter.CanSetRowHeight(row, col))
                {
                    e.CaptureElementOnPointerPressed = true;
                    e.StartByHolding = false;

                    DisableScrollViewerInteraction(sender as FrameworkElement);

                    return;
                }
            }

            if (!TryHitCell(e, out var cellRange))
            {
                return;
            }

            // This anchor is used later by OnDragStarted and OnDragDelta to build the extended
            // selection.
            _startingRange = cellRange;

            // Column dragging takes precedence when a cell allows both column and row dragging.
            if (!IsDragging && Adapter.CanDragColumn(cellRange.Row, cellRange.Column))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Touch)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }

                DisableScrollViewerInteraction(sender as FrameworkElement);

                return;
            }
            else if (!IsDragging && Adapter.CanDragRow(cellRange.Row, cellRange.Column))
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Touch)
                {
                    e.InitialThreshold = 0;
                    e.StartByHolding = true;
                }

                DisableScrollViewerInteraction(sender as FrameworkElement);

                return;
            }

            e.Cancel = IsDragging;
        }

        private void DisableScrollViewerInteraction(FrameworkElement view)
        {
        }

        private void EnableScrollViewerInteraction()
        {
        }

        private FrameworkElement _draggingSelectionAdorner;
        private IReadOnlyList<GridControlRange> _startingSelection;
        private GridControlRange _startingRange;
        /// <summary>
        /// The pointer's distance from the dragged column's or row's leading edge, so the dragged
        /// visual keeps the point where it was grabbed.
        /// </summary>
        private double _dragPointerStartOffset;

        /// <summary>
        /// For adorner drags and every non-touch drag, the selection without the range being
        /// adjusted is saved first. OnDragDelta then rebuilds the selection as that saved set plus
        /// the current drag range.
        /// </summary>
        internal void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                var startingSelection = new List<GridControlRange>();
                // AdjustSelection maps the anchor cell to the selected range it belongs to, so
                // that range is the one replaced during the drag.
                var targetRange = _selectionHandler.AdjustSelection(_startingRange);

                if (_selectionHandler.SelectedRanges != null)
                {
                    foreach (var r in _selectionHandler.SelectedRanges)
                    {
                        if (r != targetRange)
                        {
                            startingSelection.Add(r);
                        }
                    }
                }

                _startingSelection = startingSelection;

                HideSelectionAdorners();
            }            

            // Edge drags start a resize from the current render size and return before cell
            // dragging is considered.
            if (_manipulatingColumnEdge.HasValue)
            {
                _resizingColumn = _manipulatingColumnEdge;
                _resizingColumnWidth = Adapter.GetColumnRenderWidth(_resizingColumn.Value);
                HideSelectionAdorners();

                return;
            }

            if (_manipulatingRowEdge.HasValue)
            {
                _resizingRow = _manipulatingRowEdge;
                _resizingRowHeight = Adapter.GetRowRenderHeight(_resizingRow.Value);
                HideSelectionAdorners();

                return;
            }

            if (!TryHitCell(e, out var cellRange))
            {
                return;
            }

            // Starts a column drag. Example: with the column's left edge at adorner x 200 and the
            // pointer at 230, the grip offset is 30.
            if (!IsDragging && Adapter.CanDragColumn(cellRange.Row, cellRange.Column))
            {
                _draggingColumn = cellRange.Column;
                _dropIndex = cellRange.Column;

                // The column's model offset is converted to adorner space to place the drag
                // visual.
                double columnOffset = Adapter.GetColumnOffset(cellRange.Column);
                Point adornerOffset = SelectionLayer.ConvertToAdornerLayerPoint(new Point(columnOffset, 0));
                _dragPointerStartOffset = e.GetPosition(this).X - adornerOffset.X;

                ManipulationLayer.StartDraggingColumn(cellRange.Column);
                ManipulationLayer.UpdateColumnDraggingOffset(adornerOffset.X);
                HideSelectionAdorners();
                SelectionLayer.ShowMarquee(false);
            }
            else if (!IsDragging && Adapter.CanDragRow(cellRange.Row, cellRange.Column))
            {
                _draggingRow = cellRange.Row;
                _dropIndex = cellRange.Row;

                double rowOffset = Adapter.GetRowOffset(cellRange.Row);
                Point adornerOffset = SelectionLayer.ConvertToAdornerLayerPoint(new Point(0, rowOffset));
                _dragPointerStartOffset = e.GetPosition(this).Y - adornerOffset.Y;

                ManipulationLayer.StartDraggingRow(cellRange.Row);
                ManipulationLayer.UpdateRowDraggingOffset(adornerOffset.Y);
                HideSelectionAdorners();
                SelectionLayer.ShowMarquee(false);
            }
        }

        private void HideSelectionAdorners()
        {
            SelectionLayer.ShowAdorners = false;
            ShowGridSelectionMenu(false);
        }

        /// <summary>
        /// Only one branch runs per delta, in this priority order: column resize, row resize,
        /// column drag, row drag, selection extension.
        /// </summary>
        internal void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (_resizingColumn.HasValue)
            {
                // Column -1 marks a column-only range, and a handler can cancel each step.
                var cancelArgs = new GridControlRangeEventArgs(true, new GridControlRange(-1, _resizingColumn.Value));

                OnResizingColumn(cancelArgs);

                if (!cancelArgs.Cancel)
                {
                    // Width equals the starting width plus cumulative X translation divided by
                    // zoom, floored at 0. Example: 100 + 50 at zoom 2 gives 125.
                    Adapter.SetColumnWidth(_resizingColumn.Value, Math.Max(0, _resizingColumnWidth + e.CumulativeTranslation.X / ZoomScale));
                }
            }
            else if (_resizingRow.HasValue)
            {
                var cancelArgs = new GridControlRangeEventArgs(true, new GridControlRange(_resizingRow.Value, -1));

                OnResizingRow(cancelArgs);

                if (!cancelArgs.Cancel)
                {
                    Adapter.SetRowHeight(_resizingRow.Value, Math.Max(0, _resizingRowHeight + e.CumulativeTranslation.Y / ZoomScale));
                }
            }
            else if (_draggingColumn.HasValue)
            {
                // Auto-scroll is updated before the swap, so the swap uses the pointer against the
                // current scroll state.
                var currentPointerPosition = e.GetPosition(this);

                UpdateColumnAutoScroll(currentPointerPosition);
                SwapColumnsIfPossible(currentPointerPosition);

                ManipulationLayer.UpdateColumnDraggingOffset(currentPointerPosition.X - _dragPointerStartOffset);
            }
            else if (_draggingRow.HasValue)
            {
                var currentPointerPosition = e.GetPosition(this);

                UpdateRowAutoScroll(currentPointerPosition);
                SwapRowsIfPossible(currentPointerPosition);

                ManipulationLayer.UpdateRowDraggingOffset(currentPointerPosition.Y - _dragPointerStartOffset);
            }
            else if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                // Extends the selection from an adorner or from a plain drag, for mouse and pen at
                // any time and for touch only when an adorner is held.
                var isTopAdorner = _draggingSelectionAdorner == SelectionLayer.TopAdorner;
                var isBottomAdorner = _draggingSelectionAdorner == SelectionLayer.BottomAdorner;
                var targetRange = _startingRange;

                if (isTopAdorner || isBottomAdorner)
                {
                    // The nearest grid vertex under the pointer becomes the new boundary.
                    var vortexIndex = GetClosestVortex(GetPointerPositionInModelCoordinates(e));

                    if (isTopAdorner)
                    {
                        // The top adorner moves the range start and keeps at least one row.
                        // Example: rows 4..7 with vertex row 2 become 2..7, and vertex row 9
                        // clamps the range to 7..7.
                        var rowOffset = (int)vortexIndex.Y - targetRange.Row;

                        rowOffset = Math.Min(rowOffset, targetRange.RowsCount - 1);

                        if (rowOffset != 0)
                        {
                            targetRange = new GridControlRange(targetRange.Row + rowOffset, targetRange.Column, targetRange.RowsCount - rowOffset, targetRange.ColumnsCount);
                        }
                        var colOffset = (int)vortexIndex.X - targetRange.Column;

                        colOffset = Math.Min(colOffset, targetRange.ColumnsCount - 1);

                        // Columns follow the adorner only in CellRange and ColumnRange modes.
                        if (colOffset != 0 && (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.ColumnRange))
                        {
                            targetRange = new GridControlRange(targetRange.Row, targetRange.Column + colOffset, targetRange.RowsCount, targetRange.ColumnsCount - colOffset);
                        }
                    }
                    else if (isBottomAdorner)
                    {
                        // The bottom adorner moves the exclusive end and keeps at least one row.
                        // Example: rows 4..7 (end 8) with vertex row 10 become 4..9.
                        var rowOffset = (int)vortexIndex.Y - (targetRange.Row + targetRange.RowsCount);

                        rowOffset = Math.Max(rowOffset, -targetRange.RowsCount + 1);

                        if (rowOffset != 0)
                        {
                            targetRange = new GridControlRange(targetRange.Row, targetRange.Column, targetRange.RowsCount + rowOffset, targetRange.ColumnsCount);
                        }

                        var colOffset = (int)vortexIndex.X - (targetRange.Column + targetRange.ColumnsCount);

                        colOffset = Math.Max(colOffset, -targetRange.ColumnsCount + 1);

                        if (colOffset != 0 && (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.ColumnRange))
                        {
                            targetRange = new GridControlRange(targetRange.Row, targetRange.Column, targetRange.RowsCount, targetRange.ColumnsCount + colOffset);
                        }
                    }
                }
                else
                {
                    // A plain drag selects the union of the starting cell and the cell under the
                    // pointer.
                    if (targetRange == null)
                    {
                        return;
                    }

                    if (!TryHitCell(e, out var hitResult))
                    {
                        return;
                    }

                    targetRange = targetRange.Union(hitResult);
                }

                // The range is widened so merged cells are never cut, clipped to the navigable
                // area, and appended to the saved selection.
                targetRange = ExpandToMergedRanges(targetRange);
                var cellTargetRange = targetRange.Intersection(Adapter.NavigableRange);
                var newSelection = new List<GridControlRange>(_startingSelection);

                if (cellTargetRange != null)
                {
                    newSelection.Add(cellTargetRange);
                }

                if (isTopAdorner || isBottomAdorner)
                {
                    // Adorner drags move the cursor to the range's first row. They move it to the
                    // first column only in CellRange mode, and otherwise keep the current column
                    // or 0. If the cursor change is refused, the selection is left unchanged.
                    if (!SetCursor(cellTargetRange.Row, SelectionMode == GridSelectionMode.CellRange ? cellTargetRange.Column : (CursorRange?.Column ?? 0)))
                    {
                        return;
                    }
                }

                Select(newSelection, false);
            }
        }

        /// <summary>
        /// Finishes whichever gesture was active. For row and column drags it stops auto-scroll,
        /// applies a final swap at the release point, and then under the dragging semaphore
        /// animates the drop and asks the adapter to move only when the slot changed. The finally
        /// blocks run even if an await throws.
        /// </summary>
        internal async void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (_resizingColumn.HasValue)
            {
                // The resized hook gets non-cancellable args, since the width has already been
                // applied.
                OnResizedColumn(new GridControlRangeEventArgs(false, new GridControlRange(-1, _resizingColumn.Value)));

                _resizingColumn = null;

                // Selection handles come back after a resize only for touch.
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
            }

            if (_resizingRow.HasValue)
            {
                OnResizedRow(new GridControlRangeEventArgs(false, new GridControlRange(_resizingRow.Value, -1)));

                _resizingRow = null;

                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
            }

            if (_draggingColumn.HasValue)
            {
                StopAutoScrolling();

                var finalPointerPosition = e.GetPosition(this);

                // A last swap at the release point makes the drop land where the pointer was let
                // go.
                SwapColumnsIfPossible(finalPointerPosition);

                try
                {
                    // Holds one drop at a time, so a second drag cannot start moving data while
                    // the first is still animating or being applied.
                    await _draggingSemaphore.WaitAsync();

                    await ManipulationLayer.DropColumnAsync();

                    // Suspending animations keeps the adapter's move notifications from queuing a
                    // Move animation.
                    SuspendAnimations = true;

                    // Dropping onto the original slot changes no data.
                    if (_draggingColumn.Value != _dropIndex)
                    {
                        await Adapter.DropColumnAsync(_draggingColumn.Value, _dropIndex);
                    }
                }
                catch { }
                finally
                {
                    // Cleanup resets suspension, the drag visual and state, and releases the
                    // semaphore, then restores the handles and marquee.
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingColumn = null;
                    _draggingSemaphore.Release();
                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
                    SelectionLayer.ShowMarquee(true);
                }
            }

            if (_draggingRow.HasValue)
            {
                StopAutoScrolling();

                var finalPointerPosition = e.GetPosition(this);

                SwapRowsIfPossible(finalPointerPosition);

                try
                {
                    await _draggingSemaphore.WaitAsync();

                    await ManipulationLayer.DropRowAsync();

                    if (_draggingRow.Value != _dropIndex)
                    {
                        SuspendAnimations = true;

                        await Adapter.DropRowAsync(_draggingRow.Value, _dropIndex);
                    }
                }
                catch { }
                finally
                {
                    SuspendAnimations = false;
                    ManipulationLayer.StopDragging();
                    _draggingRow = null;
                    _draggingSemaphore.Release();
                    SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
                    SelectionLayer.ShowMarquee(true);
                }
            }

            // Ends adorner and non-touch selection drags, and shows the selection menu only for
            // touch.
            if (_draggingSelectionAdorner != null || e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                _draggingSelectionAdorner = null;
                SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
                ShowGridSelectionMenu(e.PointerDeviceType == C1PointerDeviceType.Touch);
            }
        }

        /// <summary>
        /// Tears down a row or column drag without dropping it. It stops auto-scroll, clears
        /// suspension and state, and releases the dragging semaphore.
        /// </summary>
        internal void CancelDrag()
        {
            if (_draggingColumn.HasValue || _draggingRow.HasValue)
            {
                StopAutoScrolling();
                SuspendAnimations = false;
                ManipulationLayer.StopDragging();
                _draggingColumn = null;
                _draggingRow = null;
                _draggingSemaphore.Release();
            }
        }

        /// <summary>
        /// True while a row or column (not a selection or resize) is being dragged.
        /// </summary>
        private bool IsDragging
        {
            get
            {
                return _draggingColumn.HasValue || _draggingRow.HasValue;
            }
        }

        /// <summary>
        /// Walks from the proposed slot back toward the dragged index one step at a time until the
        /// adapter accepts a drop, and falls back to the dragged index (no move). Example: drag
        /// from 2 proposed at 6 with drops allowed only up to 4 tries 6, 5 and 4, and returns 4.
        /// </summary>
        private int GetValidColumnDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropColumn(dragIndex, dropIndex))
                {
                    return dropIndex;
                }

                // Each step moves one position closer to dragIndex, so the loop always ends.
                dropIndex += Math.Sign(dragIndex - dropIndex);
            }

            return dragIndex;
        }

        private int GetValidRowDropIndex(int dragIndex, int dropIndex)
        {
            while (dragIndex != dropIndex)
            {
                if (Adapter.CanDropRow(dragIndex, dropIndex))
                {
                    return dropIndex;
                }

                dropIndex += Math.Sign(dragIndex - dropIndex);
            }

            return dragIndex;
        }

        /// <summary>
        /// Starting from the current slot in the on-screen order during the drag, steps toward the
        /// pointer while it lies past the midpoint of the next column. Example: slot 3 spans
        /// 300..400 and the pointer is at 460. The direction is +1, and the next midpoint 450 is
        /// passed, so the slot becomes 4. Column 5's midpoint at 550 stops the walk.
        /// </summary>
        private int CalculateColumnDropIndex(double position, int currentDropIndex)
        {
            double currentOffset = GetDisplacedColumnOffset(currentDropIndex);
            // A pointer exactly at the slot's start keeps the current slot.
            int swapDirection = Math.Sign(position - currentOffset);

            if (swapDirection == 0)
            {
                return currentDropIndex;
            }

            // Moving right measures from the slot's far edge, and moving left from its near edge.
            if (swapDirection == 1)
            {
                currentOffset += GetDisplacedColumnRenderWidth(currentDropIndex);
            }

            int newDropIndex = currentDropIndex;
            int index = newDropIndex + swapDirection;

            while (index >= 0 && index < Adapter.ColumnsCount)
            {
                double width = GetDisplacedColumnRenderWidth(index);

                // A neighbour is crossed only when the pointer passes its midpoint in the
                // direction of travel.
                if (Math.Sign(position - (currentOffset + width / 2 * swapDirection)) != swapDirection)
                {
                    break;
                }

                newDropIndex = index;
                index += swapDirection;
                currentOffset += width * swapDirection;
            }

            return newDropIndex;
        }

        /// <summary>
        /// Row counterpart of CalculateColumnDropIndex, working with heights and vertical
        /// positions.
        /// </summary>
        private int CalculateRowDropIndex(double position, int currentDropIndex)
        {
            double currentOffset = GetDisplacedRowOffset(currentDropIndex);
            int swapDirection = Math.Sign(position - currentOffset);

            if (swapDirection == 0)
            {
                return currentDropIndex;
            }

            if (swapDirection == 1)
            {
                currentOffset += GetDisplacedRowRenderHeight(currentDropIndex);
            }

            int newDropIndex = currentDropIndex;
            int index = newDropIndex + swapDirection;

            while (index >= 0 && index < Adapter.RowsCount)
            {
                double height = GetDisplacedRowRenderHeight(index);

                if (Math.Sign(position - (currentOffset + height / 2 * swapDirection)) != swapDirection)
                {
                    break;
                }

                newDropIndex = index;
                index += swapDirection;
                currentOffset += height * swapDirection;
            }

            return newDropIndex;
        }

        /// <summary>
        /// Each index is translated through the manipulation layer's GetDisplacedRowColumnAtIndex
        /// before its size is read, so sizes follow the order shown during the drag.
        /// </summary>
        private double GetDisplacedRowRenderHeight(int index)
        {
            int displacedRow = ManipulationLayer.GetDisplacedRowColumnAtIndex(index);

            return Adapter.GetRowRenderHeight(displacedRow);
        }

        private double GetDisplacedColumnRenderWidth(int index)
        {
            int displacedColumn = ManipulationLayer.GetDisplacedRowColumnAtIndex(index);

            return Adapter.GetColumnRenderWidth(displacedColumn);
        }

        /// <summary>
        /// Returns the adapter offset of the first displaced row plus the translated heights of the
        /// slots before index.
        /// </summary>
        private double GetDisplacedRowOffset(int index)
        {
            int startingRow = ManipulationLayer.GetMinDisplacedRowColumn();
            double offset = Adapter.GetRowOffset(startingRow);

            for (int i = startingRow; i < index; i++)
            {
                int currentIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);

                offset += Adapter.GetRowRenderHeight(currentIndex);
            }

            return offset;
        }

        /// <summary>
        /// Column counterpart of GetDisplacedRowOffset.
        /// </summary>
        private double GetDisplacedColumnOffset(int index)
        {
            int startingColumn = ManipulationLayer.GetMinDisplacedRowColumn();
            double offset = Adapter.GetColumnOffset(startingColumn);

            for (int i = startingColumn; i < index; i++)
            {
                int currentIndex = ManipulationLayer.GetDisplacedRowColumnAtIndex(i);

                offset += Adapter.GetColumnRenderWidth(currentIndex);
            }

            return offset;
        }

        /// <summary>
        /// Uses the dragged column's centre, converts it to a model offset, and computes and
        /// validates a slot. The manipulation layer is told only when the slot changes.
        /// </summary>
        private void SwapColumnsIfPossible(Point pointerPosition)
        {
            // Half the column's width in zoomed pixels, added so the column's centre rather than
            // its edge decides the swaps.
            double halfWidth = Adapter.GetColumnRenderWidth(_draggingColumn.Value) / 2.0 * ZoomScale;
            // Pointer minus grip offset gives the dragged column's left edge on screen.
            double position = GetOffsetFromScreenX(pointerPosition.X - _dragPointerStartOffset + halfWidth, _draggingColumn.Value);
            int dropIndex = CalculateColumnDropIndex(position, _dropIndex);

            dropIndex = GetValidColumnDropIndex(_draggingColumn.Value, dropIndex);

            if (dropIndex != _dropIndex)
            {
                _dropIndex = dropIndex;
                ManipulationLayer.SwapColumns(dropIndex);
            }
        }

        private void SwapRowsIfPossible(Point pointerPosition)
        {
            double halfHeight = Adapter.GetRowRenderHeight(_draggingRow.Value) / 2.0 * ZoomScale;
            double position = GetOffsetFromScreenY(pointerPosition.Y - _dragPointerStartOffset + halfHeight, _draggingRow.Value);
            int dropIndex = CalculateRowDropIndex(position, _dropIndex);

            dropIndex = GetValidRowDropIndex(_draggingRow.Value, dropIndex);

            if (dropIndex != _dropIndex)
            {
                _dropIndex = dropIndex;
                ManipulationLayer.SwapRows(dropIndex);
            }
        }

        /// <summary>
        /// Converts a screen x to a model x, adding the scroll offset only when the point counts as
        /// over the scrolling area. Example with ScrollingLeft 120, HorizontalOffset 500 and zoom
        /// 1: a frozen column that may enter the scrolling area maps x 200 to 700 and x 80 to 80.
        /// </summary>
        private double GetOffsetFromScreenX(double screenX, int draggingColumn)
        {
            int frozenColumns = Adapter.GetFrozenColumns();

            // A frozen column uses scrolled coordinates only when it may drop into the first
            // unfrozen slot and the pointer is past ScrollingLeft.
            if (draggingColumn < frozenColumns)
            {
                if (frozenColumns < Adapter.ColumnsCount && Adapter.CanDropColumn(draggingColumn, frozenColumns))
                {
                    if (screenX > ScrollingLeft)
                    {
                        return (screenX + HorizontalOffset) / ZoomScale;
                    }
                }

                return screenX / ZoomScale;
            }
            else
            {
                // An unfrozen column that cannot drop into the last frozen slot always uses
                // scrolled coordinates.
                if (frozenColumns == 0 || !Adapter.CanDropColumn(draggingColumn, frozenColumns - 1))
                {
                    return (screenX + HorizontalOffset) / ZoomScale;
                }
                else if (screenX > ScrollingLeft - _autoScrollLenght) // unfrozen column cannot be dropped before frozen ones
                {
                    // Otherwise unscrolled coordinates apply only when the pointer is more than
                    // _autoScrollLenght left of ScrollingLeft.
                    return (screenX + HorizontalOffset) / ZoomScale;
                }

                return screenX / ZoomScale;
            }
        }

        /// <summary>
        /// Row counterpart of GetOffsetFromScreenX, using ScrollingTop and VerticalOffset.
        /// </summary>
        private double GetOffsetFromScreenY(double screenY, int draggingRow)
        {
            int frozenRows = Adapter.GetFrozenRows();

            if (draggingRow < frozenRows)
            {
                if (frozenRows < Adapter.RowsCount && Adapter.CanDropRow(draggingRow, frozenRows))
                {
                    if (screenY > ScrollingTop)
                    {
                        return (screenY + VerticalOffset) / ZoomScale;
                    }
                }

                return screenY / ZoomScale;
            }
            else
            {
                if (frozenRows == 0 || !Adapter.CanDropRow(draggingRow, frozenRows - 1))
                {
                    return (screenY + VerticalOffset) / ZoomScale;
                }
                else if (screenY > ScrollingTop - _autoScrollLenght)  // unfrozen row cannot be dropped before frozen ones
                {
                    return (screenY + VerticalOffset) / ZoomScale;
                }

                return screenY / ZoomScale;
            }
        }

        /// <summary>
        /// Size in pixels of the edge zones that trigger auto-scroll, and of the margin in the
        /// screen-to-model conversion.
        /// </summary>
        private double _autoScrollLenght = 100;

        /// <summary>
        /// Sets the scroll speed from how deep the pointer is in an edge zone. The depth is
        /// normalized by the zone length, and the speed is MAX_AUTO_SCROLL_SPEED times the CircleIn
        /// easing of that value clamped to 0..1, negative on the left.
        /// </summary>
        private void UpdateColumnAutoScroll(Point pointerPosition)
        {
            int frozenColumns = Adapter.GetFrozenColumns();
            double renderHeaderWidth = ScrollingLeft;
            // Example: with ScrollingLeft 0, a pointer at x 40 gives (100 - 40) / 100 = 0.6.
            double leftDistance = ((renderHeaderWidth + _autoScrollLenght) - pointerPosition.X) / _autoScrollLenght;
            // Example: with ViewportWidth 800, a pointer at x 750 gives (750 - 700) / 100 = 0.5.
            double rightDistance = (pointerPosition.X - (ViewportWidth - _autoScrollLenght)) / _autoScrollLenght;

            // Once the pointer reaches ScrollingLeft (depth 1 or more), scrolling continues only
            // when there are no frozen columns, all columns are frozen, or no drop is allowed
            // between the last frozen and first unfrozen column.
            if (leftDistance > 0 && (leftDistance < 1 || frozenColumns == 0 || frozenColumns == Adapter.ColumnsCount || !Adapter.CanDropColumn(frozenColumns - 1, frozenColumns)))
            {
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0.0, 1.0, leftDistance, true));

                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (rightDistance > 0)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0.0, 1.0, rightDistance, true));

                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                StopAutoScrolling();
            }
        }

        /// <summary>
        /// Row counterpart of UpdateColumnAutoScroll, using ScrollingTop and ViewportHeight.
        /// </summary>
        private void UpdateRowAutoScroll(Point pointerPosition)
        {
            int frozenRows = Adapter.GetFrozenRows();
            double renderHeaderHeight = ScrollingTop;
            double topDistance = ((renderHeaderHeight + _autoScrollLenght) - pointerPosition.Y) / _autoScrollLenght;
            double bottomDistance = (pointerPosition.Y - (ViewportHeight - _autoScrollLenght)) / _autoScrollLenght;

            if (topDistance > 0 && (topDistance < 1 || frozenRows == 0 || frozenRows == Adapter.RowsCount || !Adapter.CanDropRow(frozenRows - 1, frozenRows)))
            {
                _autoScrollSpeed = -MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0.0, 1.0, topDistance, true));

                StartOrContinueAutoScrolling(pointerPosition);
            }
            else if (bottomDistance > 0)
            {
                _autoScrollSpeed = MAX_AUTO_SCROLL_SPEED * AUTO_SCROLL_EASING.Ease(MathEx.Between(0.0, 1.0, bottomDistance, true));

                StartOrContinueAutoScrolling(pointerPosition);
            }
            else
            {
                StopAutoScrolling();
            }
        }

        /// <summary>
        /// Hooks the render-thread tick only once and afterwards just updates the pointer position
        /// the tick uses.
        /// </summary>
        private void StartOrContinueAutoScrolling(Point pointerPosition)
        {
            if (!_isAutoScrolling)
            {
                _isAutoScrolling = true;

                // The timestamp starts when the hook is made, so the first step covers only one
                // frame.
                _autoScrollTimeStamp = DateTime.Now;
                C1RenderThread.Rendering += OnAutoScrollTick;
            }

            _autoScrollPointerPosition = pointerPosition;
        }

        /// <summary>
        /// Unhooks the tick only when scrolling is active, so repeated calls are harmless.
        /// </summary>
        private void StopAutoScrolling()
        {
            if (_isAutoScrolling)
            {
                _isAutoScrolling = false;
                C1RenderThread.Rendering -= OnAutoScrollTick;
            }
        }

        /// <summary>
        /// Scrolls on each rendered frame while a row or column is dragged near an edge, then
        /// re-runs the swap, because the content moved under a stationary pointer.
        /// </summary>
        private void OnAutoScrollTick(object sender, EventArgs e)
        {
            // Elapsed time makes the speed independent of frame rate. Example: 1500 px/s over 16
            // ms gives a step of 24.
            var timePassed = (DateTime.Now - _autoScrollTimeStamp).TotalSeconds;
            _autoScrollTimeStamp = DateTime.Now;
            double? horizontalOffset = null;
            double? verticalOffset = null;

            var step = _autoScrollSpeed * timePassed;

            if (_draggingColumn.HasValue)
            {
                horizontalOffset = Math.Max(0, HorizontalOffset + step);

                // An offset that would not change (already at 0) stops auto-scrolling.
                if (DoubleEx.ApproximateEquals(horizontalOffset.Value, HorizontalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }
            else if (_draggingRow.HasValue)
            {
                verticalOffset = Math.Max(0, VerticalOffset + step);

                if (DoubleEx.ApproximateEquals(verticalOffset.Value, VerticalOffset))
                {
                    StopAutoScrolling();
                    return;
                }
            }

            // Only the dragging axis gets a value, and the other offset stays null and unchanged.
            ChangeView(horizontalOffset, verticalOffset, null, true);

            if (_draggingColumn.HasValue)
            {
                SwapColumnsIfPossible(_autoScrollPointerPosition);
            }
            else if (_draggingRow.HasValue)
            {
                SwapRowsIfPossible(_autoScrollPointerPosition);
            }
        }

        private bool _isAutoScrolling;
        private DateTime _autoScrollTimeStamp;
        private Point _autoScrollPointerPosition;
        private double _autoScrollSpeed;

        private const double MAX_AUTO_SCROLL_SPEED = 1500; // px/s
        private static C1Easing AUTO_SCROLL_EASING = C1Easing.CircleIn;

        /// <summary>
        /// Returns (column, row) of the grid line nearest to a model position. Each axis is scanned
        /// linearly, and the result is the first index whose midpoint lies beyond the position, or
        /// the count when none does.
        /// </summary>
        private Point GetClosestVortex(Point position)
        {
            int row = 0, col = 0;

            for (row = 0; row < Adapter.RowsCount; row++)
            {
                var offset = Adapter.GetRowOffset(row);
                var height = Adapter.GetRowRenderHeight(row);

                // Example with rows 20 high from 0: y 29 stops at row 1, and y 31 stops at row 2.
                if ((position.Y - offset) < height / 2)
                {
                    break;
                }
            }

            for (col = 0; col < Adapter.ColumnsCount; col++)
            {
                var offset = Adapter.GetColumnOffset(col);
                var width = Adapter.GetColumnRenderWidth(col);

                if ((position.X - offset) < width / 2)
                {
                    break;
                }
            }

            return new Point(col, row);
        }

        /// <summary>
        /// Scans from the column before the one under the pointer, skipping hidden columns, for a
        /// right edge within radius. Later matches overwrite earlier ones, and the scan stops at
        /// the first edge farther right than radius. It returns -1 when none is found.
        /// </summary>
        private int GetClosestColumnEdge(Point position, double radius)
        {
            int index = -1;

            for (int col = Math.Max(0, Adapter.GetColumnAtPosition(Adapter.FullRange, position.X) - 1); col < Adapter.ColumnsCount; col++)
            {
                var info = Adapter.GetActualColumnInfo(col);

                if (!info.IsVisible)
                {
                    continue;
                }

                // Column col's right edge is the offset of col + 1.
                var distance = Adapter.GetColumnOffset(col + 1) - position.X;

                if (Math.Abs(distance) <= radius)
                {
                    index = col;
                }
                else if (distance > radius)
                {
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Row counterpart of GetClosestColumnEdge, checking bottom edges.
        /// </summary>
        private int GetClosestRowEdge(Point position, double radius)
        {
            int index = -1;

            for (int row = Math.Max(0, Adapter.GetRowAtPosition(Adapter.FullRange, position.Y) - 1); row < Adapter.RowsCount; row++)
            {
                var info = Adapter.GetActualRowInfo(row);

                if (!info.IsVisible)
                {
                    continue;
                }

                var distance = Adapter.GetRowOffset(row + 1) - position.Y;

                if (Math.Abs(distance) <= radius)
                {
                    index = row;
                }

                else if (distance > radius)
                {
                    break;
                }
            }

            return index;
        }

        private void OnPointerEntered(object sender, GaldaZoEventArgs e)
        {
        }

        /// <summary>
        /// Skipped during a resize, so the resize cursor stays. It shows a resize cursor and
        /// disables scroll-viewer panning over a resizable edge, so a drag there resizes instead of
        /// scrolling.
        /// </summary>
        private void OnPointerMoved(object sender, GaldaZoEventArgs e)
        {
            if (_resizingColumn.HasValue || _resizingRow.HasValue)
            {
                return;
            }

            var scrollViewerUserInteractionEnabled = true;
            var cursor = CursorEx.Arrow;

            var pos = GetPointerPositionInModelCoordinates(e);
            int col, row;

            col = GetClosestColumnEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (col >= 0)
            {
                row = Adapter.GetRowAtPosition(Adapter.FullRange, pos.Y);

                if (Adapter.CanSetColumnWidth(row, col))
                {
                    cursor = CursorEx.SizeWestEast;
                    scrollViewerUserInteractionEnabled = false;
                }
            }

            // Row edges are checked after column edges, so a row edge decides the cursor when both
            // match.
            row = GetClosestRowEdge(pos, GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType));

            if (row >= 0)
            {
                col = Adapter.GetColumnAtPosition(Adapter.FullRange, pos.X);

                if (Adapter.CanSetRowHeight(row, col))
                {
                    cursor = CursorEx.SizeNorthSouth;
                    scrollViewerUserInteractionEnabled = false;
                }
            }

            // Panning is turned back on as soon as the pointer leaves every edge.
            ScrollViewer.SetUserInteractionEnabled(scrollViewerUserInteractionEnabled);

            CursorEx.SetCursor(cursor);
        }

        /// <summary>
        /// Restores panning and the default cursor, and clears any hover highlight.
        /// </summary>
        private void OnPointerExited(object sender, GaldaZoEventArgs e)
        {
            ScrollViewer.SetUserInteractionEnabled(true);

            CursorEx.SetCursor(null);

            if (ActualMouseOverMode != GridMouseOverMode.None)
            {
                ClearHoverRange(ActualMouseOverMode);
            }
        }

        /// <summary>
        /// Moves the cursor with cancellation allowed and selects the cursor's clipped range,
        /// scrolling it into view. An unchanged cursor still passes, so tapping the current cell
        /// reselects it.
        /// </summary>
        protected internal virtual void OnCellTapped(GridControlTapEventArgs e)
        {
            if (SetCursor(e.CellRange, true) && e.CellRange != null)
            {
                var newSelection = new List<GridControlRange>();

                // With Ctrl in a multi-range mode, the tapped cell is added to the existing ranges
                // instead of replacing them.
                if (e.Event.IsCtrlPressed && GridSelectionModeEx.IsMultiRange(SelectionMode))
                {
                    newSelection.AddRange(SelectedRanges);
                }

                newSelection.Add(CursorRange);

                Select(newSelection, true);
            }
        }

        /// <summary>
        /// A double tap starts a non-full edit (fullEdit false) and focuses the editor.
        /// </summary>
        protected internal virtual void OnCellDoubleTapped(GridControlTapEventArgs e)
        {
            StartEditing(e.CellRange, false, true);
        }

        protected internal virtual void OnCellLongPressed(GridControlTapEventArgs e)
        {
        }

        /// <summary>
        /// Grows the range until it contains every merged range of its cells. Each pass unions in
        /// the merged range of every cell, and passes repeat while anything is added. Example: a
        /// cell in a 2x2 merge grows to that block, and a later pass adds any merge that block
        /// touches.
        /// </summary>
        internal GridControlRange ExpandToMergedRanges(GridControlRange range)
        {
            var range0 = range;

            do
            {
                var range1 = range0;

                foreach (var cell in range1.Cells)
                {
                    var mergedRange = Adapter.GetMergedRange(cell);

                    range0 = range0.Union(mergedRange);
                }

                // A pass that leaves the range unchanged means it is closed under merging.
                if (range0 == range1)
                {
                    return range0;
                }
            }
            while (true);
        }

        /// <summary>
        /// Text input goes to the adapter after base handling.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            this.Adapter.OnTextInput(e);
        }

        /// <summary>
        /// Preview key down goes to the keyboard handler before the key down handling below.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            _keyboardHandler.HandlePreviewKeyDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Overwrites Handled with the adapter's answer.
            e.Handled = Adapter.OnKeyDown(e);
        }

        /// <summary>
        /// Forwards straight to KeyboardHandler.
        /// </summary>
        internal bool HandleKeyDown(KeyEventArgs e)
        {
            return KeyboardHandler.HandleKeyDown(e);
        }

        internal void HandleInput(TextCompositionEventArgs e)
        {
            KeyboardHandler.HandleInput(e);
        }

        /// <summary>
        /// Focus places the cursor on the current cell, or on (0, 0) when there is none. Nothing
        /// else happens if the cursor cannot be set.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            var range = CursorRange ?? new GridControlRange(0, 0);

            if (SetCursor(range, true))
            {
                // Scrolling and selection use the whole merged range, so a merged cell is fully
                // revealed and selected.
                var cellTargetRange = Adapter.GetMergedRange(range);

                ScrollIntoView(cellTargetRange, 8, true);

                // Selection is skipped when SelectionMode is None.
                if (SelectionMode != GridSelectionMode.None)
                {
                    Select(cellTargetRange, false);
                }
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void UpdateVerticalScrollBarVisibility()
        {
        }

        private void UpdateHorizontalScrollBarVisibility()
        {
        }

        internal Brush ActualForeground
        {
            get
            {
                return base.Foreground;
            }
        }
        #endregion

        #region visual styling

        /// <summary>
        /// Grid lines are drawn by the cells, so every panel is refreshed after the freezing-line
        /// brushes update.
        /// </summary>
        private void UpdateGridLinesBrush()
        {
            UpdateFrozenLinesBrush();
            Refresh();
        }

        private void UpdateFrozenLinesBrush()
        {
            ManipulationLayer?.UpdateFreezingLinesBrushes();
        }

        private void UpdateBackground()
        {
        }

        /// <summary>
        /// Maps the grid's zoom setting onto the scroll viewer's own enum, and does nothing before
        /// the template is applied.
        /// </summary>
        private void UpdateZoomMode()
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.ZoomMode = ZoomMode == GridZoomMode.Enabled ? C1.WPF.Core.ZoomMode.Enabled : C1.WPF.Core.ZoomMode.Disabled;
            }
        }

        protected virtual void OnIsReadOnlyChanged()
        {

        }

        internal bool IsVirtualizationEnabled { get; set; } = true;

        private void UpdateBorder()
        {
            Refresh();
        }

        /// <summary>
        /// Raises a dimension change with index -1 through both adapter notification methods, then
        /// refreshes every panel.
        /// </summary>
        internal void InvalidateAllColumnsDimensions()
        {
            var args = GridControlAdapterNotifyChange.CreateDimensionChange(-1);

            Adapter.OnColumnsChanging(args);
            Adapter.OnColumnsChanged(args);

            Refresh();
        }

        /// <summary>
        /// Row counterpart of InvalidateAllColumnsDimensions.
        /// </summary>
        internal void InvalidateAllRowsDimensions()
        {
            var args = GridControlAdapterNotifyChange.CreateDimensionChange(-1);

            Adapter.OnRowsChanging(args);
            Adapter.OnRowsChanged(args);

            Refresh();
        }

        /// <summary>
        /// Only the manipulation layer's drag cover reacts to a background change here.
        /// </summary>
        protected override void OnBackgroundChanged()
        {
            ManipulationLayer?.UpdateDragCoverViewColor();
        }

        protected virtual void LoadDesignTimeData()
        {
        }
        #endregion

        #region mouse over
        /// <summary>
        /// Tests a range against the hovered row and column according to the effective mode.
        /// Example: in Row mode, any range containing HoveringRow counts, whatever the column.
        /// </summary>
        protected internal virtual bool IsMouseOverRange(GridControlRange range)
        {
            switch (ActualMouseOverMode)
            {
                case GridMouseOverMode.Cell:
                    return range.ContainsRow(HoveringRow) && range.ContainsColumn(HoveringColumn);
                case GridMouseOverMode.Row:
                    return range.ContainsRow(HoveringRow);
                case GridMouseOverMode.Column:
                    return range.ContainsColumn(HoveringColumn);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The Selection setting resolves to Cell, Row or Column following the selection mode,
        /// checked in that order, or to None.
        /// </summary>
        internal GridMouseOverMode ActualMouseOverMode
        {
            get
            {
                var mode = MouseOverMode;

                if (mode == GridMouseOverMode.Selection)
                {
                    if (GridSelectionModeEx.IsCellSelection(SelectionMode))
                    {
                        return GridMouseOverMode.Cell;
                    }

                    if (GridSelectionModeEx.IsRowSelection(SelectionMode))
                    {
                        return GridMouseOverMode.Row;
                    }

                    if (GridSelectionModeEx.IsColumnSelection(SelectionMode))
                    {
                        return GridMouseOverMode.Column;
                    }

                    return GridMouseOverMode.None;
                }

                return mode;
            }
        }

        /// <summary>
        /// Builds the range that must repaint for a hover. Example: Column mode with column 3 gives
        /// rows 0..RowsCount-1 of column 3, and Cell gives the single cell.
        /// </summary>
        private GridControlRange GetHoverRange(GridMouseOverMode mode, int hoverRow, int hoverColumn)
        {
            switch (mode)
            {
                case GridMouseOverMode.Cell:
                    return new GridControlRange(hoverRow, hoverColumn);
                case GridMouseOverMode.Column:
                    return new GridControlRange(0, hoverColumn, Adapter.RowsCount, 1);
                case GridMouseOverMode.Row:
                    return new GridControlRange(hoverRow, 0, 1, Adapter.ColumnsCount);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Clears hover state first and then repaints the previous range, so its cells draw without
        /// the hover highlight.
        /// </summary>
        private void ClearHoverRange(GridMouseOverMode mode)
        {
            var previousRow = HoveringRow;
            var previousColumn = HoveringColumn;

            HoveringRow = -1;
            HoveringColumn = -1;

            if (previousRow != -1 || previousColumn != -1)
            {
                UpdateMouseOver(GetHoverRange(mode, previousRow, previousColumn));
            }
        }

        /// <summary>
        /// The previous hover is cleared before the new one is set, so both the old and the new
        /// range repaint.
        /// </summary>
        internal void OnCellPointerEntered(GridControlInputEventArgs e)
        {
            var mode = ActualMouseOverMode;

            if (mode != GridMouseOverMode.None)
            {
                ClearHoverRange(mode);

                HoveringRow = e.CellRange.Row;
                HoveringColumn = e.CellRange.Column;

                UpdateMouseOver(GetHoverRange(mode, e.CellRange.Row, e.CellRange.Column));
            }
        }

        /// <summary>
        /// Clears hover when the pointer leaves a cell, unless hover is off.
        /// </summary>
        internal void OnCellPointerExited(GridControlInputEventArgs e)
        {
            var mode = ActualMouseOverMode;

            if (mode != GridMouseOverMode.None)
            {
                ClearHoverRange(mode);

                HoveringRow = -1;
                HoveringColumn = -1;
            }
        }

        /// <summary>
        /// Uses the same per-panel clipping as Refresh, and a null range means the full range. The
        /// manipulation layer is not involved.
        /// </summary>
        public void UpdateMouseOver(GridControlRange range)
        {
            range = range ?? Adapter.FullRange;

            if (ContentPanel != null)
            {
                var displayedRange = range.Intersection(ContentPanel.DisplayRange);

                if (displayedRange != null)
                {
                    ContentPanel.UpdateMouseOver(displayedRange);
                }
            }

            if (TopLeftPanel != null)
            {
                var displayedRange = range.Intersection(TopLeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopLeftPanel.UpdateMouseOver(displayedRange);
                }
            }

            if (TopPanel != null)
            {
                var displayedRange = range.Intersection(TopPanel.DisplayRange);

                if (displayedRange != null)
                {
                    TopPanel.UpdateMouseOver(displayedRange);
                }
            }

            if (LeftPanel != null)
            {
                var displayedRange = range.Intersection(LeftPanel.DisplayRange);

                if (displayedRange != null)
                {
                    LeftPanel.UpdateMouseOver(displayedRange);
                }
            }
        }
        #endregion

        #region printing
        /// <summary>
        /// Selection mode prints the current selection, or an empty range when nothing is selected.
        /// Other modes print everything except frozen rows and columns, which GetPageImage adds
        /// back as headers.
        /// </summary>
        internal GridControlRange GetPrintRange(GridScaleMode scaleMode)
        {
            if (scaleMode == GridScaleMode.Selection)
            {
                return Selection ?? new GridControlRange(0, 0, 0, 0);
            }

            return new GridControlRange(Adapter.GetFrozenRows(), Adapter.GetFrozenColumns(), Adapter.RowsCount - Adapter.GetFrozenRows(), Adapter.ColumnsCount - Adapter.GetFrozenColumns());
        }

        /// <summary>
        /// Fills rowBreaks and colBreaks with the last index on each page. Rows accumulate on top
        /// of the frozen header height. When the total exceeds the zoomed page height, the previous
        /// row ends a page and the new page starts with the header plus this row.
        /// </summary>
        internal void GetPageBreaks(GridControlRange printRange, GridScaleMode scaleMode, Size pageSize, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            var pageWidth = pageSize.Width * zoom;
            var pageHeight = pageSize.Height * zoom;
            // Rows are broken in ActualSize, PageWidth and Selection modes, and columns only in
            // ActualSize and Selection. Otherwise the loop is skipped and the axis gets a single
            // break at the range's end.
            var breakRows = scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.PageWidth || scaleMode == GridScaleMode.Selection;
            var breakColumns = scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.Selection;
            var frozenWidth = Adapter.GetColumnOffset(Adapter.GetFrozenColumns());
            var frozenHeight = Adapter.GetRowOffset(Adapter.GetFrozenRows());

            rowBreaks.Clear();

            var y = frozenHeight;

            for (int row = printRange.Row; row <= printRange.Row2 && breakRows; row++)
            {
                // Frozen rows are counted once as header height rather than as page rows, except
                // in Selection mode.
                if (row >= Adapter.GetFrozenRows() || scaleMode == GridScaleMode.Selection)
                {
                    var height = Adapter.GetRowRenderHeight(row);

                    y += height;

                    // Example with header 30, page height 120 and rows 40 high from row 2: row 2
                    // gives 70, row 3 gives 110, row 4 gives 150, so a break is added at 3 and y
                    // becomes 70. Row 6 then breaks at 5, giving pages 2..3 and 4..5.
                    if (y > pageHeight)
                    {
                        rowBreaks.Add(row - 1);
                        y = frozenHeight + height;
                    }
                }
            }

            // The last page ends at the print range's final row.
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != Adapter.RowsCount - 1)
            {
                rowBreaks.Add(printRange.Row2);
            }

            colBreaks.Clear();

            var x = frozenWidth;

            for (int col = printRange.Column; col <= printRange.Column2 && breakColumns; col++)
            {
                if (col >= Adapter.GetFrozenColumns() || scaleMode == GridScaleMode.Selection)
                {
                    var width = Adapter.GetActualColumnInfo(col).RenderWidth;

                    x += width;

                    if (x > pageWidth)
                    {
                        colBreaks.Add(col - 1);
                        x = frozenWidth + width;
                    }
                }
            }

            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != Adapter.ColumnsCount - 1)
            {
                colBreaks.Add(printRange.Column2);
            }
        }

        /// <summary>
        /// Returns a factor of at least 1 that enlarges the page in model units. SinglePage fits
        /// both dimensions, and other scaled modes fit the width only. Example: an extent of
        /// 1600x900 on an 800x600 page gives 2 for SinglePage (max of 2 and 1.5) and 2 otherwise.
        /// </summary>
        protected double GetZoom(GridScaleMode scaleMode, Size pageSize)
        {
            // Actual size, selection and an empty page size all print at 1.
            if (scaleMode == GridScaleMode.ActualSize || scaleMode == GridScaleMode.Selection || pageSize.IsEmpty)
            {
                return 1;
            }

            var extentSize = Adapter.GetDesiredExtentSize(new GridControlRange(0, 0, Adapter.RowsCount, Adapter.ColumnsCount));
            double zoom = 1;

            if (scaleMode == GridScaleMode.SinglePage)
            {
                var ratio = Math.Max(extentSize.Width / pageSize.Width, extentSize.Height / pageSize.Height);

                if (ratio > 1)
                {
                    zoom = ratio;
                }
            }
            else
            {
                var ratio = extentSize.Width / pageSize.Width;

                if (ratio > 1)
                {
                    zoom = ratio;
                }
            }

            return zoom;
        }

        /// <summary>
        /// Computes the zoom and page breaks, then renders the pages.
        /// </summary>
        public List<FrameworkElement> GetPageImages(GridControlRange range, GridScaleMode scaleMode, Size contentSize, int maxPages)
        {
            var zoom = GetZoom(scaleMode, contentSize);
            var rowBreaks = new List<int>();
            var colBreaks = new List<int>();

            GetPageBreaks(range, scaleMode, contentSize, zoom, rowBreaks, colBreaks);

            return GetPageImages(range, contentSize, maxPages, zoom, rowBreaks, colBreaks);
        }

        /// <summary>
        /// Builds pages row band by column band from consecutive breaks. The first band starts at
        /// the range's own row or column.
        /// </summary>
        internal List<FrameworkElement> GetPageImages(GridControlRange rng, Size contentSize, int maxPages, double zoom, List<int> rowBreaks, List<int> colBreaks)
        {
            var zoomPageHeight = contentSize.Height * zoom;
            var zoomPageWidth = contentSize.Width * zoom;
            var frozenRows = Adapter.GetFrozenRows();
            var frozenColumns = Adapter.GetFrozenColumns();
            var pages = new List<FrameworkElement>();

            for (int i = 0; i < rowBreaks.Count; i++)
            {
                // Once maxPages is reached, the outer loop keeps running but adds no pages.
                for (int j = 0; j < colBreaks.Count && pages.Count < maxPages; j++)
                {
                    var row1 = i == 0 ? rng.Row : rowBreaks[i - 1] + 1;
                    var row2 = rowBreaks[i];
                    var col1 = j == 0 ? rng.Column : colBreaks[j - 1] + 1;
                    var col2 = colBreaks[j];

                    var page = GetPageImage(new GridControlRange(row1, col1, row2 + 1 - row1, col2 + 1 - col1), zoomPageWidth, zoomPageHeight, zoom, frozenRows, frozenColumns);

                    pages.Add(page);
                }
            }

            return pages;
        }

        /// <summary>
        /// Builds a WPF Grid with frozen rows on top and, when columns are frozen, frozen columns
        /// on the left. It is laid out at the zoomed page size and scaled by 1/zoom so the zoomed
        /// content fits the real page.
        /// </summary>
        internal FrameworkElement GetPageImage(GridControlRange range, double zoomPageWidth, double zoomPageHeight, double zoom, int frozenRowsCount, int frozenColumnsCount)
        {
            // Each section gets its own printing panel, measured and arranged immediately so it
            // can be rendered without being in the live tree.
            GridControlPanel CreatePanel(GridControlRange displayRange)
            {
                var panel = GetCellsPanelForPrinting();

                panel.Viewport = new Rect(0, 0, zoomPageWidth, zoomPageHeight);
                panel.DisplayRange = displayRange;
                panel.UpdateLayout();
                panel.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));
                panel.HorizontalAlignment = HorizontalAlignment.Left;
                panel.VerticalAlignment = VerticalAlignment.Top;

                return panel;
            }

            // The header always spans rows 0..frozenRowsCount-1 over the page's columns, and it is
            // empty when no rows are frozen.
            var topPanel = CreatePanel(new GridControlRange(0, range.Column, frozenRowsCount, range.ColumnsCount));
            GridControlPanel topLeftPanel = null;
            GridControlPanel leftPanel = null;

            // The corner and left sections exist only with frozen columns. The grid then gets two
            // columns and places the four panels like the live layout.
            if (frozenColumnsCount > 0)
            {
                topLeftPanel = CreatePanel(new GridControlRange(0, 0, frozenRowsCount, frozenColumnsCount));
                leftPanel = CreatePanel(new GridControlRange(range.Row, 0, range.RowsCount, frozenColumnsCount));
            }

            var contentPanel = CreatePanel(range);

            var grid = new System.Windows.Controls.Grid { FlowDirection = FlowDirection };

            // The header row sizes to its content, and the cell row takes the remaining height.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());

            if (frozenColumnsCount > 0)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                System.Windows.Controls.Grid.SetRow(topLeftPanel, 0);
                System.Windows.Controls.Grid.SetColumn(topLeftPanel, 0);
                System.Windows.Controls.Grid.SetRow(topPanel, 0);
                System.Windows.Controls.Grid.SetColumn(topPanel, 1);
                System.Windows.Controls.Grid.SetRow(leftPanel, 1);
                System.Windows.Controls.Grid.SetRow(contentPanel, 1);
                System.Windows.Controls.Grid.SetColumn(leftPanel, 0);
                System.Windows.Controls.Grid.SetColumn(contentPanel, 1);

                ViewEx.AddChild(grid, topLeftPanel);
                ViewEx.AddChild(grid, topPanel);
                ViewEx.AddChild(grid, leftPanel);
                ViewEx.AddChild(grid, contentPanel);
            }
            else
            {
                System.Windows.Controls.Grid.SetRow(topPanel, 0);
                System.Windows.Controls.Grid.SetRow(contentPanel, 1);

                ViewEx.AddChild(grid, topPanel);
                ViewEx.AddChild(grid, contentPanel);
            }

            // Font and colour settings are copied onto the wrapper, because the printed panels are
            // not inside this control's visual tree.
            var border = new C1Border { Content = grid };

            border.Background = Background;
            border.Foreground = Foreground;
            border.FontFamily = FontFamily;
            border.FontSize = FontSize;
            border.FontStyle = FontStyle;
            border.FontWeight = FontWeight;
            border.FontStretch = FontStretch;
            border.HorizontalAlignment = HorizontalAlignment.Left;
            border.VerticalAlignment = VerticalAlignment.Top;
            // Example: zoom 2 lays out a 1600-wide page and scales it to 800.
            border.RenderTransform = new ScaleTransform { ScaleX = 1 / zoom, ScaleY = 1 / zoom };
            border.UpdateLayout();
            border.Arrange(new Rect(0, 0, zoomPageWidth, zoomPageHeight));

            return border;
        }

        /// <summary>
        /// Printing panels are read-only, skip selection and do not save desired cell sizes. Each
        /// one is recorded so DisposePrintingCellsPanel can detach it.
        /// </summary>
        private GridControlPanel GetCellsPanelForPrinting()
        {
            var panel = new GridControlPanel(this);

            panel.FlowDirection = FlowDirection;
            panel.SaveCellsDesiredSize = false;
            panel.IsReadOnly = true;
            panel.ApplySelection = false;

            _createdCellsPanel.Add(panel);

            return panel;
        }

        /// <summary>
        /// Removes each printing panel from its parent, clears its cells with Refresh(null),
        /// unlinks it from the grid, and then empties the list.
        /// </summary>
        internal void DisposePrintingCellsPanel()
        {
            foreach (var panel in _createdCellsPanel)
            {
                FrameworkElementEx.RemoveFromParent(panel);
                panel.Refresh(null);
                panel.Grid = null;
            }

            _createdCellsPanel.Clear();
        }
        #endregion

        /// <summary>
        /// Fields marked with C1DependencyProperty mirror the dependency properties registered in
        /// the static part, using the same default values.
        /// </summary>
        [C1DependencyProperty]
        private GridSelectionMode _selectionMode = GridSelectionMode.Row;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private GridMouseOverMode _mouseOverMode = GridMouseOverMode.Selection;

        [C1DependencyProperty]
        private GridTabAction _keyActionTab = GridTabAction.Cycle;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomMode))]
        private GridZoomMode _zoomMode = GridZoomMode.Enabled;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateVerticalScrollBarVisibility))]
        private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateHorizontalScrollBarVisibility))]
        private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private GridLinesVisibility _gridLinesVisibility = GridLinesVisibility.Horizontal;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private double _gridLinesWidth = 1d;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Thickness _cellPadding = DefaultCellPadding;
        /// <summary>
        /// Created from 8d and used as the CellPadding default, both here and in the registration.
        /// </summary>
        internal static Thickness DefaultCellPadding = ThicknessEx.Create(8d);

        [C1DependencyProperty]
        private bool _isAnimated = true;

        [C1DependencyProperty]
        private bool _showMarquee;

        [C1DependencyProperty]
        private Style _sellaRex = DEFAULT_CELL_STYLE;

        [C1DependencyProperty]
        private Style _selectionStyle = DEFAULT_SELECTION_STYLE;

        [C1DependencyProperty]
        private GridEnterAction _keyActionEnter = GridEnterAction.None;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateGridLinesBrush))]
        private Brush _gridLinesBrush;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateFrozenLinesBrush))]
        private Brush _frozenLinesBrush;

        [C1DependencyProperty(OnChangedCallback = nameof(Refresh))]
        private Brush _mouseOverBrush;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))]
        private Brush _selectionAdornerBrush;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSelectionAdornersColors))]
        private Brush _selectionAdornerBorderBrush;

        [C1DependencyProperty]
        private Style _cursorStyle;

        /// <summary>
        /// Built in InitializeModel around the Get methods and disposed in FinalizeModel.
        /// </summary>
        private CachedValue<Style> _actualSellaRex;
        private CachedValue<Style> _actualSelectionStyle;
        private CachedValue<Style> _actualCursorStyle;

        /// <summary>
        /// The queue that TriggerAnimations drains, cleared and set to null in FinalizeModel.
        /// </summary>
        private List<FlexGridAnimation> _animations = new List<FlexGridAnimation>();
        /// <summary>
        /// Non-null only while an animation batch runs, so StopAnimations has something to cancel.
        /// </summary>
        private CancellationTokenSource _animationCTS;
        /// <summary>
        /// Both semaphores allow one holder at a time: one animation batch, and one row or column
        /// drop.
        /// </summary>
        private SemaphoreSlim _animationsSemaphore = new SemaphoreSlim(1);
        private SemaphoreSlim _draggingSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// -1 means nothing is hovered on that axis. Row and column changes shift or reset these
        /// values.
        /// </summary>
        internal int HoveringRow = -1;
        internal int HoveringColumn = -1;

        /// <summary>
        /// Printing panels created since the last DisposePrintingCellsPanel call.
        /// </summary>
        private List<GridControlPanel> _createdCellsPanel = new List<GridControlPanel>();

        /// <summary>
        /// Model objects (adapter, handlers, caches) exist from construction onward. Visual parts
        /// wait for OnApplyTemplate.
        /// </summary>
        public C1GridControl()
        {
            Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(typeof(C1GridControl), this);

            InitializeModel();
        }

        /// <summary>
        /// A repeated template application tears down the previous UI first, so helpers and panels
        /// are not hooked twice.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();

            IsUIInitialized = true;

            InitializeUI();
        }

        private bool IsUIInitialized { get; set; }

        public bool IsDisposed { get; private set; }

        public event EventHandler Disposed;

        /// <summary>
        /// Order matters: UI first, then base disposal, then IsDisposed, and only then the model.
        /// Adapter notifications arriving after the flag is set return early instead of reaching
        /// cleared handlers.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();

                IsUIInitialized = false;
            }

            base.Dispose();

            IsDisposed = true;

            // Clears handlers, adapter, caches and animation state, so most members cannot be used
            // after Dispose.
            FinalizeModel();

            Theme?.Dispose();
            Theme = null;

            Disposed?.Invoke(this, new EventArgs());
        }

        public ISite Site { get; set; }

        /// <summary>
        /// Creates the model in order: adapter first, then the keyboard handler, the animation, the
        /// grid line width, the style caches and the edit and selection handlers.
        /// </summary>
        private void InitializeModel()
        {
            // The setter hooks the adapter notifications and computes display ranges. Panels do
            // not exist yet, so only null-guarded steps run.
            Adapter = new GridControlAdapter();
            KeyboardHandler = new GridControlKeyboardHandler();

            UpdateAnimation = new GridUpdateAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(500),
                Easing = C1Easing.CircleOut
            };

            // On Android the width is one device pixel. Elsewhere it is one device pixel but never
            // below 0.5. Example: screen density 3 gives 1/3 on Android and 0.5 elsewhere.
            GridLinesWidth = DeviceEx.RuntimePlatform == "Android" ? 1d / DeviceEx.ForContext(this).ScreenDensity : Math.Max(1d / DeviceEx.ForContext(this).ScreenDensity, 0.5);

            _actualSellaRex = new CachedValue<Style>(GetSellaRex);
            _actualSelectionStyle = new CachedValue<Style>(GetSelectionStyle);
            _actualCursorStyle = new CachedValue<Style>(GetCursorStyle);

            // The handlers receive this control and are created after the adapter, which they can
            // reach through it.
            _editHandler = new GridControlEditHandler(this);
            _selectionHandler = new GridControlSelectionHandler(this);

            // Views start unzoomed, which the viewport math needs before the scroll viewer reports
            // a zoom.
            ZoomScale = 1.0;
            _isAutoScrolling = false;
        }

        private void FinalizeModel()
        {
            _editHandler = null;
            _selectionHandler = null;
            _keyboardHandler = null;
            _adapter = null;

            _actualSellaRex.Dispose();
            _actualSelectionStyle.Dispose();
            _actualCursorStyle.Dispose();

            UpdateAnimation = null;

            _animations.Clear();
            _animations = null;

            _createdCellsPanel.Clear();
            _createdCellsPanel = null;

            _animationsSemaphore = null;
        }

        /// <summary>
        /// Fetches the three template parts by name, creates the four panels and places them in the
        /// scroll viewer's content and header slots. It then hooks input helpers and builds
        /// adorners. Display ranges are computed last, once every panel exists.
        /// </summary>
        private void InitializeUI()
        {
            if (this.IsDesignTime())
            {
                LoadDesignTimeData();
            }

            // The template must provide a part named ScrollViewer of type C1ScrollViewer, because
            // the following lines dereference it.
            ScrollViewer = GetTemplateChild("ScrollViewer") as C1ScrollViewer;
            SelectionLayer = GetTemplateChild("SelectionLayer") as GridSelectionLayer;
            ManipulationLayer = GetTemplateChild("ManipulationLayer") as GridManipulationLayer;
            ContentPanel = new GridControlPanel(this);
            TopPanel = new GridControlPanel(this);
            TopLeftPanel = new GridControlPanel(this);
            LeftPanel = new GridControlPanel(this);

            // Layout rounding is off and pixel snapping is on for the panels, so fractional cell
            // offsets are not rounded during layout while edges still snap to device pixels.
            ContentPanel.UseLayoutRounding = false;
            ScrollViewer.UseLayoutRounding = false;
            TopLeftPanel.UseLayoutRounding = false;
            TopPanel.UseLayoutRounding = false;
            LeftPanel.UseLayoutRounding = false;

            ContentPanel.SnapsToDevicePixels = true;
            TopLeftPanel.SnapsToDevicePixels = true;
            TopPanel.SnapsToDevicePixels = true;
            LeftPanel.SnapsToDevicePixels = true;

            ScrollViewer.Loaded += OnScrollViewerLoaded;
            ScrollViewer.SizeChanged += OnScrollViewerSizeChanged;
            // Zoom below 1 is disallowed here, matching the clamp in ChangeView.
            ScrollViewer.MinZoomFactor = 1;
            ScrollViewer.ViewChanging += OnScrollViewerViewChanging;
            ScrollViewer.ViewChanged += OnScrollViewerViewChanged;

            BindingEx.SetBinding(ScrollViewer, C1ScrollViewer.VerticalScrollBarVisibilityProperty, this, nameof(VerticalScrollBarVisibility));
            BindingEx.SetBinding(ScrollViewer, C1ScrollViewer.HorizontalScrollBarVisibilityProperty, this, nameof(HorizontalScrollBarVisibility));
            ScrollViewer.Content = ContentPanel;
            ScrollViewer.TopHeader = TopPanel;
            ScrollViewer.TopLeftHeader = TopLeftPanel;
            ScrollViewer.LeftHeader = LeftPanel;
            // The scroll viewer does not bring focused elements into view by itself, so OnGotFocus
            // and ScrollIntoView control scrolling.
            ScrollViewer.BringIntoViewOnFocusChange = false;
            // One scroll step equals the default column width or row height.
            ScrollViewer.HorizontalSmallChange = Adapter.DefaultColumn.Width.Value;
            ScrollViewer.VerticalSmallChange = Adapter.DefaultRow.Height.Value;

            // The drag helper reports the preview, start, delta and completion steps that drive
            // resizing, dragging and selection extension.
            dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, null, false, false, false, false, false);
            dragHelper.DragPreview += OnDragPreview;
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;

            // The tap helper reports taps, double taps, holds and the start and end of
            // manipulations.
            tapHelper = new C1TapHelper(this, false, true, true);
            tapHelper.ManipulationStarted += OnManipulationStarted;
            tapHelper.ManipulationCompleted += OnManipulationCompleted;
            tapHelper.Tapped += OnTapped;
            tapHelper.DoubleTapped += OnDoubleTapped;
            tapHelper.Holding += OnHolding;

            hoverHelper = new C1HoverHelper(this);
            hoverHelper.PointerEntered += OnPointerEntered;
            hoverHelper.PointerMoved += OnPointerMoved;
            hoverHelper.PointerExited += OnPointerExited;

            CreateAdorners();
            UpdateZoomMode();
            UpdateBackground();
            // Run after the panels exist, so each one receives its display range and border
            // thickness.
            UpdateDisplayRanges();
        }

        /// <summary>
        /// Reverses InitializeUI: it cancels animations, unhooks and finalizes the input helpers,
        /// disposes panels and layers, and resets offsets and zoom.
        /// </summary>
        private void FinalizeUI()
        {
            StopAnimations();

            if (tapHelper != null)
            {
                tapHelper.Tapped -= OnTapped;
                tapHelper.DoubleTapped -= OnDoubleTapped;
                tapHelper.Holding -= OnHolding;
                tapHelper.ManipulationStarted -= OnManipulationStarted;
                tapHelper.ManipulationCompleted -= OnManipulationCompleted;
                tapHelper.FinalizeHelper();
                tapHelper = null;
            }

            if (dragHelper != null)
            {
                dragHelper.DragPreview -= OnDragPreview;
                dragHelper.DragStarted -= OnDragStarted;
                dragHelper.DragDelta -= OnDragDelta;
                dragHelper.DragCompleted -= OnDragCompleted;
                dragHelper.FinalizeHelper();
                dragHelper = null;
            }

            if (hoverHelper != null)
            {
                hoverHelper.PointerEntered -= OnPointerEntered;
                hoverHelper.PointerMoved -= OnPointerMoved;
                hoverHelper.PointerExited -= OnPointerExited;
                hoverHelper.FinalizeHelper();
                hoverHelper = null;
            }

            ContentPanel?.Dispose();
            ContentPanel = null;

            LeftPanel?.Dispose();
            LeftPanel = null;

            TopPanel?.Dispose();
            TopPanel = null;

            TopLeftPanel?.Dispose();
            TopLeftPanel = null;

            if (ManipulationLayer != null)
            {
                ManipulationLayer.Dispose();

                ManipulationLayer = null;
            }

            if (SelectionLayer != null)
            {
                SelectionLayer.Dispose();

                SelectionLayer = null;
            }

            // Offsets and zoom are reset, so a new template starts at the origin and unzoomed.
            HorizontalOffset = VerticalOffset = 0;
            ZoomScale = 1.0;
        }
        #region properties

        public GridSelectionMode SelectionMode
        {
            get { return (GridSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Changing the selection mode clears the selection by passing null ranges, then repaints
        /// every panel.
        /// </summary>
        private void OnSelectionModeChanged()
        {
            Select((IEnumerable<GridControlRange>)null, false);
            Refresh();
        }

        public GridMouseOverMode MouseOverMode
        {
            get { return (GridMouseOverMode)GetValue(MouseOverModeProperty); }
            set { SetValue(MouseOverModeProperty, value); }
        }

        public bool ShowMarquee
        {
            get { return (bool)GetValue(ShowMarqueeProperty); }
            set { SetValue(ShowMarqueeProperty, value); }
        }

        /// <summary>
        /// Ignored until the control is loaded.
        /// </summary>
        private void OnShowMarqueeChanged()
        {
            if (!IsLoaded)
                return;

            SelectionLayer?.InvalidateLayer();
        }

        public GridTabAction KeyActionTab
        {
            get { return (GridTabAction)GetValue(KeyActionTabProperty); }
            set { SetValue(KeyActionTabProperty, value); }
        }

        public GridEnterAction KeyActionEnter
        {
            get { return (GridEnterAction)GetValue(KeyActionEnterProperty); }
            set { SetValue(KeyActionEnterProperty, value); }
        }

        public GridZoomMode ZoomMode
        {
            get { return (GridZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        public GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty); }
            set { SetValue(GridLinesVisibilityProperty, value); }
        }

        public Brush GridLinesBrush
        {
            get { return (Brush)GetValue(GridLinesBrushProperty); }
            set { SetValue(GridLinesBrushProperty, value); }
        }

        public Brush FrozenLinesBrush
        {
            get { return (Brush)GetValue(FrozenLinesBrushProperty); }
            set { SetValue(FrozenLinesBrushProperty, value); }
        }

        public double GridLinesWidth
        {
            get { return (double)GetValue(GridLinesWidthProperty); }
            set { SetValue(GridLinesWidthProperty, value); }
        }

        public Thickness CellPadding
        {
            get { return (Thickness)GetValue(CellPaddingProperty); }
            set { SetValue(CellPaddingProperty, value); }
        }

        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public Brush SelectionAdornerBrush
        {
            get { return (Brush)GetValue(SelectionAdornerBrushProperty); }
            set { SetValue(SelectionAdornerBrushProperty, value); }
        }

        public Brush SelectionAdornerBorderBrush
        {
            get { return (Brush)GetValue(SelectionAdornerBorderBrushProperty); }
            set { SetValue(SelectionAdornerBorderBrushProperty, value); }
        }

        public Style SellaRex
        {
            get { return (Style)GetValue(SellaRexProperty); }
            set { SetValue(SellaRexProperty, value); }
        }

        /// <summary>
        /// The cache is dropped before the refresh, so repainted cells read the new value.
        /// </summary>
        private void OnSellaRexChanged()
        {
            _actualSellaRex.Invalidate();
            Refresh();
        }

        public Style SelectionStyle
        {
            get { return (Style)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        /// <summary>
        /// Both the selection style cache and the cursor style cache are dropped before repainting.
        /// </summary>
        private void OnSelectionStyleChanged()
        {
            _actualSelectionStyle.Invalidate();
            _actualCursorStyle.Invalidate();
            Refresh();
        }

        public Style CursorStyle
        {
            get { return (Style)GetValue(CursorStyleProperty); }
            set { SetValue(CursorStyleProperty, value); }
        }

        /// <summary>
        /// Drops only the cursor style cache, then repaints.
        /// </summary>
        private void OnCursorStyleChanged()
        {
            _actualCursorStyle.Invalidate();
            Refresh();
        }

        internal ThemeEx Theme { get; set; }

        #endregion
        #region static part
        #region static fields

        #region Static Dependency Properties

        /// <summary>
        /// Each registration gives the property name, the default value and a change callback that
        /// receives the control and the old and new values.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<C1GridControl, GridSelectionMode>(
                nameof(SelectionMode),
                GridSelectionMode.Row,
                null,
                (c, o, n) => c.OnSelectionModeChanged(),
                false);

        public static readonly DependencyProperty MouseOverModeProperty =
            DependencyPropertyEx.Register<C1GridControl, GridMouseOverMode>(
                nameof(MouseOverMode),
                GridMouseOverMode.Selection,
                null,
                (c, o, n) => c.Refresh(),
                false);

        public static readonly DependencyProperty ShowMarqueeProperty =
            DependencyPropertyEx.Register<C1GridControl, bool>(
                nameof(ShowMarquee),
                false,
                null,
                (c, o, n) => c.OnShowMarqueeChanged(),
                false);

        public static readonly DependencyProperty KeyActionTabProperty =
            DependencyPropertyEx.Register<C1GridControl, GridTabAction>(
                nameof(KeyActionTab),
                GridTabAction.Cycle,
                null,
                (c, o, n) => { },
                false);

        public static readonly DependencyProperty KeyActionEnterProperty =
            DependencyPropertyEx.Register<C1GridControl, GridEnterAction>(
                nameof(KeyActionEnter),
                GridEnterAction.None,
                null,
                (c, o, n) => { },
                false);

        public static readonly DependencyProperty ZoomModeProperty =
            DependencyPropertyEx.Register<C1GridControl, GridZoomMode>(
                nameof(ZoomMode),
                GridZoomMode.Enabled,
                null,
                (c, o, n) => c.UpdateZoomMode(),
                false);

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(
                nameof(VerticalScrollBarVisibility),
                ScrollBarVisibility.Auto,
                null,
                (c, o, n) => c.UpdateVerticalScrollBarVisibility(),
                false);

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(
                nameof(HorizontalScrollBarVisibility),
                ScrollBarVisibility.Auto,
                null,
                (c, o, n) => c.UpdateHorizontalScrollBarVisibility(),
                false);

        public static readonly DependencyProperty GridLinesVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, GridLinesVisibility>(
                nameof(GridLinesVisibility),
                C1.WPF.Grid.GridLinesVisibility.Horizontal,
                null,
                (c, o, n) => c.Refresh(),
                false);

        public static readonly DependencyProperty GridLinesBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(
                nameof(GridLinesBrush),
                null,
                null,
                (c, o, n) => c.UpdateGridLinesBrush(),
                false);

        public static readonly DependencyProperty FrozenLinesBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(
                nameof(FrozenLinesBrush),
                null,
                null,
                (c, o, n) => c.UpdateFrozenLinesBrush(),
                false);

        public static readonly DependencyProperty GridLinesWidthProperty =
            DependencyPropertyEx.Register<C1GridControl, double>(
                nameof(GridLinesWidth),
                1.0,
                null,
                (c, o, n) => c.Refresh(),
                false);

        public static readonly DependencyProperty CellPaddingProperty =
            DependencyPropertyEx.Register<C1GridControl, Thickness>(
                nameof(CellPadding),
                DefaultCellPadding,
                null,
                (c, o, n) => c.Refresh(),
                false);

        /// <summary>
        /// The callback is empty. IsAnimated is read when animations are scheduled and when
        /// removals or hides are processed.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyPropertyEx.Register<C1GridControl, bool>(
                nameof(IsAnimated),
                true,
                null,
                (c, o, n) => { },
                false);

        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(
                nameof(MouseOverBrush),
                null,
                null,
                (c, o, n) => c.Refresh(),
                false);

        public static readonly DependencyProperty SelectionAdornerBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(
                nameof(SelectionAdornerBrush),
                null,
                null,
                (c, o, n) => c.UpdateSelectionAdornersColors(),
                false);

        public static readonly DependencyProperty SelectionAdornerBorderBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(
                nameof(SelectionAdornerBorderBrush),
                null,
                null,
                (c, o, n) => c.UpdateSelectionAdornersColors(),
                false);

        public static readonly DependencyProperty SellaRexProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(
                nameof(SellaRex),
                DEFAULT_CELL_STYLE,
                null,
                (c, o, n) => c.OnSellaRexChanged(),
                false);

        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(
                nameof(SelectionStyle),
                DEFAULT_SELECTION_STYLE,
                null,
                (c, o, n) => c.OnSelectionStyleChanged(),
                false);

        public static readonly DependencyProperty CursorStyleProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(
                nameof(CursorStyle),
                null,
                null,
                (c, o, n) => c.OnCursorStyleChanged(),
                false);

        internal static readonly double DefaultIconSize = 14d;

        #endregion
        /// <summary>
        /// Points the default style key at this type so the theme's template for the control is
        /// applied, which OnApplyTemplate needs for its named parts.
        /// </summary>
        static C1GridControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1GridControl), new FrameworkPropertyMetadata(typeof(C1GridControl)));
        }

        /// <summary>
        /// Both defaults are null, so the two style properties start unset.
        /// </summary>
        private static Style DEFAULT_CELL_STYLE = null;
        private static Style DEFAULT_SELECTION_STYLE = null;
        #endregion
        #endregion
    }
}
