/*
 * Draws the temporary overlays the grid shows while a column or row boundary is resized, or while
 * a column or row is dragged to a new position. Setting ResizingColumn or ResizingRow adds a thin
 * line, which Layout places at that boundary. A drag runs StartDraggingColumn or StartDraggingRow,
 * then offset updates and SwapColumnsAsync or SwapRowsAsync as the drop target changes, then
 * DropColumnAsync or DropRowAsync, and finally StopDragging. Three pairs of read-only cell panels
 * share the drag state: the dragged cells, the cells already shifted aside, and the cells shifting
 * in the latest step. UpdateViewport scrolls their content and Layout places them, both in
 * unzoomed units.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using System.Threading.Tasks;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// A transparent view layered over the grid that owns the resize line, the drag cover and the
    /// six drag panels.
    /// </summary>
    internal class GridManipulationLayer : C1TransparentView
    {
        public GridManipulationLayer():base()
        {
        }

        /// <summary>
        /// Must run before any other member is used, because it creates the line, the cover and all
        /// six panels and sets Grid, which almost every member reads.
        /// </summary>
        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;

            ResizingLine = new C1Border();
            // Placed after ResizingLine is created because the color method writes to that
            // instance.
            UpdateResizingLineColor();

            DragCoverView = new C1Border();
            DraggingPanel= new GridCellsPanel(Grid);
            DraggingHeaderPanel = new GridCellsPanel(Grid);
            DisplacedPanel = new GridCellsPanel(Grid);
            DisplacedHeaderPanel = new GridCellsPanel(Grid);
            MovingPanel = new GridCellsPanel(Grid);
            MovingHeaderPanel = new GridCellsPanel(Grid);

            // The panels only mirror grid cells during a drag, so editing is turned off on every
            // one.
            DraggingPanel.IsReadOnly = true;
            DraggingHeaderPanel.IsReadOnly = true;
            DisplacedPanel.IsReadOnly = true;
            DisplacedHeaderPanel.IsReadOnly = true;
            MovingPanel.IsReadOnly = true;
            MovingHeaderPanel.IsReadOnly = true;

            // None of the overlay views take touches.
            DragCoverView.SetUserInteractionEnabled(false);
            DraggingPanel.SetUserInteractionEnabled(false);
            DraggingHeaderPanel.SetUserInteractionEnabled(false);
            DisplacedPanel.SetUserInteractionEnabled(false);
            DisplacedHeaderPanel.SetUserInteractionEnabled(false);
            MovingPanel.SetUserInteractionEnabled(false);
            MovingHeaderPanel.SetUserInteractionEnabled(false);

            // The dragged pair is drawn at 60% opacity, so the cells it passes over stay partly
            // visible.
            DraggingPanel.SetAlpha(0.6);
            DraggingHeaderPanel.SetAlpha(0.6);

            UpdateDragCoverViewColor();
        }

        public GridBase Grid { get; private set; }

        /// <summary>
        /// Layout and viewport math divide the grid's zoomed scroll and viewport values by this
        /// scale to work in unzoomed units.
        /// </summary>
        double ZoomScale
        {
            get { return Grid.ZoomScale; }
        }

        double GridLinesWidth
        {
            get { return Grid.ActualGridLinesWidth; }
        }

        GridCellFactoryBase CellFactory
        {
            get { return Grid.CellFactory; }
        }

        int? _resizingColumn;
        /// <summary>
        /// Only a real change shows or hides the line and schedules a new layout; a null value
        /// removes the line from the layer.
        /// </summary>
        public int? ResizingColumn{
            get
            {
                return _resizingColumn;
            }
            set
            {
                if (_resizingColumn != value)
                {
                    _resizingColumn = value;
                    ShowResizingLine(_resizingColumn != null);
                    this.InvalidateArrange();
                }
            }
        }

        int? _resizingRow;
        /// <summary>
        /// Mirrors ResizingColumn for a row boundary; both setters share the same ResizingLine
        /// view.
        /// </summary>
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
                    ShowResizingLine(_resizingRow != null);
                    this.InvalidateArrange();
                }
            }
        }
               
        internal C1Border ResizingLine
        {
            get;
            private set;
        }

        internal C1Border DragCoverView
        {
            get;
            private set;
        }

        /// <summary>
        /// Shows the dragged column or row cells; it moves by render translation, not by layout
        /// position.
        /// </summary>
        internal GridCellsPanel DraggingPanel { get; set; }

        internal GridCellsPanel DraggingHeaderPanel { get; set; }

        /// <summary>
        /// Shows the cells already shifted aside to make room for the dragged cells.
        /// </summary>
        internal GridCellsPanel DisplacedPanel { get; set; }

        internal GridCellsPanel DisplacedHeaderPanel { get; set; }

        /// <summary>
        /// Shows the cells shifted by the most recent drop target change; the swap animations slide
        /// this pair.
        /// </summary>
        internal GridCellsPanel MovingPanel { get; set; }

        internal GridCellsPanel MovingHeaderPanel { get; set; }

        /// <summary>
        /// At most one of these is set by the Start methods, and it marks the drag axis; both null
        /// means no drag is active.
        /// </summary>
        int? _draggingColumn;
        int? _draggingRow;

        /// <summary>
        /// The target from the previous swap; each Start method sets it to the dragged index, so
        /// the first swap measures from there.
        /// </summary>
        int _dropTargetColumn;
        int _dropTargetRow;

        /// <summary>
        /// _draggingForward is true when the target lies past the dragged index. _movingForward is
        /// true when the latest step kept going in that direction, away from the origin.
        /// </summary>
        bool _draggingForward;
        bool _movingForward;

        /// <summary>
        /// Named wrapper that schedules a new arrange pass, which runs Layout via LayoutSubviews.
        /// </summary>
        internal void InvalidateLayer()
        {
            this.InvalidateArrange();
        }

        public override void LayoutSubviews()
        {
            if(_draggingColumn != null || _draggingRow != null)
            {
                var s1 = DraggingPanel.IntrinsicContentSize;
                var s2 = DraggingHeaderPanel.IntrinsicContentSize;
                var s3 = DisplacedPanel.IntrinsicContentSize;
                var s4 = DisplacedHeaderPanel.IntrinsicContentSize;
                var s5 = MovingPanel.IntrinsicContentSize;
                var s6 = MovingHeaderPanel.IntrinsicContentSize;
            }

            // Passes the full frame size; Layout converts it to unzoomed units itself.
            Layout(Frame.Size);
        }

        void Layout(CGSize finalSize) 
        {
            // The layer is scaled by the zoom factor and the size is divided by it, so every rect
            // below is in unzoomed grid units; an 800-point frame at zoom 2 becomes 400.
            this.SetRenderScale(ZoomScale);
            finalSize = new CGSize(finalSize.Width / ZoomScale, finalSize.Height / ZoomScale);

            if (ResizingColumn != null)
            {
                var x = CellFactory.GetColumnOffset(ResizingColumn.Value + 1) - GridLinesWidth - Grid.HorizontalOffset / Grid.ZoomScale;
                Arrange(ResizingLine, new CGRect(x, 0, GridLinesWidth, finalSize.Height));
                // The resize line spans the whole layer, so any clip left from a drag is cleared.
                this.SetClipToRect(null);
            }
            else if (ResizingRow != null)
            {
                var y = CellFactory.GetRowOffset(ResizingRow.Value + 1) - GridLinesWidth - Grid.VerticalOffset / Grid.ZoomScale;
                Arrange(ResizingLine, new CGRect(0, y, finalSize.Width, GridLinesWidth));
                this.SetClipToRect(null);
            }
            else if (_draggingColumn != null)
            {
                // Size of the top-left header block: its width is the row-header width and its
                // height the column-header height.
                var headerSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

                // Each measure is the panel's range in full-grid coordinates before scrolling; the
                // scroll offsets are subtracted below.
                var draggingRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, DraggingPanel.DisplayRange);
                var displacedRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedPanel.DisplayRange);
                var displacedHeaderRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedHeaderPanel.DisplayRange);
                var movingRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, MovingPanel.DisplayRange);
                var movingHeaderRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, MovingHeaderPanel.DisplayRange);

                // Displaced cells slide by the dragged width toward the gap: with a dragged width
                // of 80, a forward drag gives -80 and a backward drag +80.
                var dir = _draggingForward ? -1 : 1;
                var srcDelta = dir * draggingRectMeasure.Width;
                // The moving pair gets the layout shift only when the step moved away from the
                // origin; otherwise it stays at its measured place.
                var dstDelta = _movingForward ? srcDelta : 0;

                var vOffset = Grid.VerticalOffset / Grid.ZoomScale;
                var hOffset = Grid.HorizontalOffset / Grid.ZoomScale;

                // The cover hides the original cells across the dragged, displaced and moving
                // spans. Going backward it starts left of the dragged column: X 200, displaced 160
                // and moving 0 give 40, with a width of 240 minus one grid line.
                var dragCoverRect = new CGRect((_draggingForward ? draggingRectMeasure.X : draggingRectMeasure.X - (displacedRectMeasure.Width + movingRectMeasure.Width)) - hOffset, 0, Math.Max(0, draggingRectMeasure.Width + displacedRectMeasure.Width + movingRectMeasure.Width - GridLinesWidth), finalSize.Height);

                // The dragged rect sits at X 0 because its horizontal place comes from the render
                // translation set by UpdateColumnDraggingOffset and DropColumnAsync; it follows
                // vertical scrolling only.
                var draggingRect = new CGRect(0, draggingRectMeasure.Y - vOffset, draggingRectMeasure.Width, draggingRectMeasure.Height);
                // The dragged header stays at the top and is as tall as the column headers.
                var draggingHeaderRect = new CGRect(0, 0, draggingRectMeasure.Width, headerSize.Height);

                var displacedRect = new CGRect(displacedRectMeasure.X + srcDelta - hOffset, displacedRectMeasure.Y - vOffset, displacedRectMeasure.Width, displacedRectMeasure.Height);
                // Header rects keep the unscrolled Y, since column headers do not scroll
                // vertically.
                var displacedHeaderRect = new CGRect(displacedHeaderRectMeasure.X + srcDelta - hOffset, displacedHeaderRectMeasure.Y, displacedHeaderRectMeasure.Width, displacedHeaderRectMeasure.Height);
                var movingRect = new CGRect(movingRectMeasure.X + dstDelta - hOffset,  movingRectMeasure.Y - vOffset, movingRectMeasure.Width, movingRectMeasure.Height);
                var movingHeaderRect = new CGRect(movingHeaderRectMeasure.X + dstDelta - hOffset, movingHeaderRectMeasure.Y, movingHeaderRectMeasure.Width, movingHeaderRectMeasure.Height);

                Arrange(DragCoverView, dragCoverRect);
                Arrange(DisplacedPanel, displacedRect);
                Arrange(DisplacedHeaderPanel, displacedHeaderRect);
                Arrange(MovingPanel, movingRect);
                Arrange(MovingHeaderPanel, movingHeaderRect);
                Arrange(DraggingHeaderPanel, draggingHeaderRect);
                Arrange(DraggingPanel, draggingRect);

                // The layer clip starts after the row-header width, so shifted cells never draw
                // over the row headers.
                this.SetClipToRect(new CGRect(headerSize.Width, 0, Math.Max(finalSize.Width - headerSize.Width, 0), finalSize.Height));
                // Each panel is clipped to its own width and to the vertical span of its viewport.
                DraggingPanel.SetClipToRect(new CGRect(0, DraggingPanel.Viewport.Y, draggingRect.Width, DraggingPanel.Viewport.Height));
                DraggingHeaderPanel.SetClipToRect(new CGRect(0, 0, draggingHeaderRect.Width, draggingHeaderRect.Height));
                MovingPanel.SetClipToRect(new CGRect(0, MovingPanel.Viewport.Y, movingRect.Width, MovingPanel.Viewport.Height));
                MovingHeaderPanel.SetClipToRect(new CGRect(0, 0, movingHeaderRect.Width, movingHeaderRect.Height));
                DisplacedPanel.SetClipToRect(new CGRect(0, DisplacedPanel.Viewport.Y, displacedRect.Width, DisplacedPanel.Viewport.Height));
                DisplacedHeaderPanel.SetClipToRect(new CGRect(0, 0, displacedHeaderRect.Width, displacedHeaderRect.Height));
            }
            else if (_draggingRow != null)
            {
                // Row branch: the same steps as the column branch with the axes swapped.
                var headerSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

                var draggingRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, DraggingPanel.DisplayRange);
                var displacedRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedPanel.DisplayRange);
                var displacedHeaderRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedHeaderPanel.DisplayRange);
                var movingRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, MovingPanel.DisplayRange);
                var movingHeaderRectMeasure = CellFactory.GetCellPosition(CellFactory.FullRange, MovingHeaderPanel.DisplayRange);

                var dir = _draggingForward ? -1 : 1;
                var srcDelta = dir * draggingRectMeasure.Height;
                var dstDelta = _movingForward ? srcDelta : 0;

                var vOffset = Grid.VerticalOffset / Grid.ZoomScale;
                var hOffset = Grid.HorizontalOffset / Grid.ZoomScale;
                
                // The cover spans the full width and the combined height of the dragged, displaced
                // and moving rows, starting above the dragged row when the drag goes backward.
                var dragCoverRect = new CGRect(0,(_draggingForward ? draggingRectMeasure.Y : draggingRectMeasure.Y - (displacedRectMeasure.Height + movingRectMeasure.Height)) - vOffset, finalSize.Width, Math.Max(0, draggingRectMeasure.Height + displacedRectMeasure.Height + movingRectMeasure.Height - GridLinesWidth));

                // The dragged rect sits at Y 0 because its vertical place comes from the render
                // translation; it follows horizontal scrolling only.
                var draggingRect = new CGRect(draggingRectMeasure.X - hOffset, 0, draggingRectMeasure.Width, draggingRectMeasure.Height);
                var draggingHeaderRect = new CGRect(0, 0, headerSize.Width, draggingRectMeasure.Height);

                var displacedRect = new CGRect(displacedRectMeasure.X - hOffset, displacedRectMeasure.Y + srcDelta - vOffset, displacedRectMeasure.Width, displacedRectMeasure.Height);
                // Row-header rects keep the unscrolled X, since row headers do not scroll
                // horizontally.
                var displacedHeaderRect = new CGRect(displacedHeaderRectMeasure.X, displacedHeaderRectMeasure.Y + srcDelta - vOffset, displacedHeaderRectMeasure.Width, displacedHeaderRectMeasure.Height);
                var movingRect = new CGRect(movingRectMeasure.X - hOffset, movingRectMeasure.Y + dstDelta - vOffset, movingRectMeasure.Width, movingRectMeasure.Height);
                var movingHeaderRect = new CGRect(movingHeaderRectMeasure.X, movingHeaderRectMeasure.Y + dstDelta - vOffset, movingHeaderRectMeasure.Width, movingHeaderRectMeasure.Height);

                Arrange(DragCoverView, dragCoverRect);
                Arrange(DisplacedPanel, displacedRect);
                Arrange(DisplacedHeaderPanel, displacedHeaderRect);
                Arrange(MovingPanel, movingRect);
                Arrange(MovingHeaderPanel, movingHeaderRect);

                Arrange(DraggingHeaderPanel, draggingHeaderRect);
                Arrange(DraggingPanel, draggingRect);

                // The layer clip starts below the column-header height, so shifted rows never draw
                // over the column headers.
                this.SetClipToRect(new CGRect(0, headerSize.Height, finalSize.Width, Math.Max(finalSize.Height - headerSize.Height, 0)));
                DraggingPanel.SetClipToRect(new CGRect(DraggingPanel.Viewport.X, 0, DraggingPanel.Viewport.Width, draggingRect.Height));
                DraggingHeaderPanel.SetClipToRect(new CGRect(0, 0, draggingHeaderRect.Width, draggingHeaderRect.Height));
                MovingPanel.SetClipToRect(new CGRect(MovingPanel.Viewport.X, 0, MovingPanel.Viewport.Width, movingRect.Height));
                MovingHeaderPanel.SetClipToRect(new CGRect(0, 0, movingHeaderRect.Width, movingHeaderRect.Height));
                DisplacedPanel.SetClipToRect(new CGRect(DisplacedPanel.Viewport.X, 0, DisplacedPanel.Viewport.Width, displacedRect.Height));
                DisplacedHeaderPanel.SetClipToRect(new CGRect(0, 0, displacedHeaderRect.Width, displacedHeaderRect.Height));
            }

        }

        /// <summary>
        /// Sets Bounds and Center instead of Frame, which UIKit leaves undefined for a view with a
        /// non-identity transform.
        /// </summary>
        public void Arrange(UIView view, CGRect rect)
        {
            view.Bounds = new CGRect(new CGPoint(), rect.Size);
            view.Center = new CGPoint(rect.GetMidX(), rect.GetMidY());
        }

        void ShowResizingLine(bool visible)
        {
            // Adding the line also schedules a layout so the line gets placed at its boundary.
            if (visible)
            {
                this.AddChild(ResizingLine);
                this.InvalidateArrange();
            }
            else
                this.RemoveChild(ResizingLine);
        }

        internal void UpdateResizingLineColor()
        {
            ResizingLine.BackgroundColor = Grid.SelectionAdornerBorderColor;
        }

        /// <summary>
        /// True while a column or row drag is active, between a Start call and StopDragging.
        /// </summary>
        bool IsDragging {
            get
            {
                return _draggingColumn != null || _draggingRow != null;
            }
        }

        /// <summary>
        /// Add order sets the stacking: cover first, then the shifted panels, and the dragged pair
        /// last so it draws above them.
        /// </summary>
        void AddDraggingElements()
        {
            this.AddChild(DragCoverView);

            this.AddChild(DisplacedPanel);
            this.AddChild(DisplacedHeaderPanel);

            this.AddChild(MovingPanel);
            this.AddChild(MovingHeaderPanel);

            this.AddChild(DraggingHeaderPanel);
            this.AddChild(DraggingPanel);
        }

        void RemoveDraggingElements()
        {
            // Takes down everything AddDraggingElements put up.
            this.RemoveChild(DragCoverView);

            this.RemoveChild(DraggingPanel);
            this.RemoveChild(DraggingHeaderPanel);

            this.RemoveChild(DisplacedPanel);
            this.RemoveChild(DisplacedHeaderPanel);

            this.RemoveChild(MovingPanel);
            this.RemoveChild(MovingHeaderPanel);
        }

        internal void UpdateDragCoverViewColor()
        {
            // Falls back to the theme background when the grid uses the default color, so the
            // covered area looks like empty grid.
            DragCoverView.BackgroundColor = Grid.BackgroundColor.IsDefaultColor() ? ColorEx.ThemeBackgroundColor : Grid.BackgroundColor;
        }

        /// <summary>
        /// Has no effect when no drag is active; otherwise it recomputes the viewports and
        /// relayouts.
        /// </summary>
        internal void InvalidateViewport()
        {
            if (this.IsDragging)
            {
                UpdateViewport();
                this.InvalidateLayer();
            }
        }

        internal void UpdateViewport() 
        {
            // Runs only when there is a scroll viewer and a drag is active.
            if(Grid.ScrollViewer != null && IsDragging)
            {
                var headerSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

                // Viewport sizes exclude the header and never go below zero: ViewportWidth 600 at
                // zoom 1.5 gives 400, and a 50 header width leaves 350.
                var viewportW = Grid.ViewportWidth / ZoomScale; 
                var viewportWidth = Math.Max(0, viewportW - headerSize.Width);

                var viewportH = Grid.ViewportHeight / ZoomScale; 
                var viewportHeight = Math.Max(0, viewportH - headerSize.Height);

                var vOffset = Grid.VerticalOffset / ZoomScale;
                var hOffset = Grid.HorizontalOffset / ZoomScale;

                if (_draggingColumn != null)
                {
                    var draggingWidth = CellFactory.GetExtentWidth(DraggingPanel.DisplayRange);

                    // The dragged panel's viewport X is 0 because it moves by translation; its Y
                    // follows vertical scrolling.
                    DraggingPanel.Viewport = new CGRect(0, vOffset, viewportWidth, viewportHeight);
                    DraggingHeaderPanel.Viewport = new CGRect(0, 0, viewportWidth, viewportHeight);

                    // Offset between the grid's first shown content column and the displaced
                    // range's first column. Example: hOffset 100, offset 300, forward drag with
                    // width 80 gives displacedX = 100 - 300 + 80 = -120.
                    var displacedOffset = CellFactory.GetColumnOffset(Grid.ContentPanel.DisplayRange.Column, DisplacedPanel.DisplayRange.Column);
                    var displacedX = hOffset - displacedOffset + (_draggingForward ? draggingWidth : 0);
                    DisplacedPanel.Viewport = new CGRect(displacedX, vOffset, viewportWidth, viewportHeight);
                    DisplacedHeaderPanel.Viewport = new CGRect(displacedX, 0, viewportWidth, viewportHeight);

                    var movingOffset = CellFactory.GetColumnOffset(Grid.ContentPanel.DisplayRange.Column, MovingPanel.DisplayRange.Column);
                    // The moving pair adds the dragged width unless exactly one of the direction
                    // flags is true.
                    var movingX = hOffset - movingOffset + (_draggingForward^_movingForward ? 0 : draggingWidth);
                    MovingPanel.Viewport = new CGRect(movingX, vOffset, viewportWidth, viewportHeight);
                    MovingHeaderPanel.Viewport = new CGRect(movingX, 0, viewportWidth, viewportHeight);
                }
                else
                {
                    // Row branch: mirrors the column branch on the vertical axis, with X following
                    // horizontal scrolling.
                    var draggingHeight = CellFactory.GetExtentHeight(DraggingPanel.DisplayRange);

                    DraggingPanel.Viewport = new CGRect(hOffset, 0, viewportWidth, viewportHeight);
                    DraggingHeaderPanel.Viewport = new CGRect(0, 0, viewportWidth, viewportHeight);

                    var displacedOffset = CellFactory.GetRowOffset(Grid.ContentPanel.DisplayRange.Row, DisplacedPanel.DisplayRange.Row);
                    var displacedY = vOffset - displacedOffset + (_draggingForward ? draggingHeight : 0);
                    DisplacedPanel.Viewport = new CGRect(hOffset, displacedY, viewportWidth, viewportHeight);
                    DisplacedHeaderPanel.Viewport = new CGRect(0, displacedY, viewportWidth, viewportHeight);

                    var movingOffset = CellFactory.GetRowOffset(Grid.ContentPanel.DisplayRange.Row, MovingPanel.DisplayRange.Row);
                    var movingY = vOffset - movingOffset + (_draggingForward^_movingForward ? 0 : draggingHeight);
                    MovingPanel.Viewport = new CGRect(hOffset, movingY, viewportWidth, viewportHeight);
                    MovingHeaderPanel.Viewport = new CGRect(0, movingY, viewportWidth, viewportHeight);
                }
            }
        }

        /// <summary>
        /// Must be called before any swap or drop, since those read _draggingColumn.Value.
        /// </summary>
        public void StartDraggingColumn(int col)
        {
            this._draggingColumn = col;
            this._dropTargetColumn = col;

            // The elements go up before the ranges are set, so the first layout pass already
            // includes them.
            AddDraggingElements();

            var headerRows = Grid.TopLeftHeaderPanel.DisplayRange.RowsCount;
            var rows = Grid.ContentPanel.DisplayRange.RowsCount;

            // The dragged pair spans all header rows and content rows of the one column. Example:
            // 1 header row and 50 content rows give header (0, col, 1, 1) and content (1, col, 50,
            // 1).
            DraggingHeaderPanel.DisplayRange = new GridCellsPanelRange(0, col, headerRows, 1);
            DraggingPanel.DisplayRange = new GridCellsPanelRange(headerRows, col, rows, 1);

            // The displaced and moving ranges start with zero columns, so they show nothing until
            // the first swap.
            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(0, col, headerRows, 0);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(headerRows, col, rows, 0);

            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(0, col, headerRows, 0);
            MovingPanel.DisplayRange = new GridCellsPanelRange(headerRows, col, rows, 0);

            // Clipping ranges follow what the grid currently shows in its top header and content
            // panels.
            DraggingHeaderPanel.ClippingRange = Grid.TopHeaderPanel.DisplayRange;
            DraggingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            DisplacedHeaderPanel.ClippingRange = Grid.TopHeaderPanel.DisplayRange;
            DisplacedPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            MovingHeaderPanel.ClippingRange = Grid.TopHeaderPanel.DisplayRange;
            MovingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            // The viewport is computed from the new ranges, then layout runs before borders are
            // restyled on the laid-out cells.
            UpdateViewport();
            this.LayoutIfNeeded();

            UpdateCellsBorder(DraggingPanel, DraggingPanel.DisplayRange);
            UpdateCellsBorder(DraggingHeaderPanel, DraggingHeaderPanel.DisplayRange);
        }

        /// <summary>
        /// Row version of StartDraggingColumn; the ranges span all header and content columns of
        /// the one row.
        /// </summary>
        public void StartDraggingRow(int row)
        {
            this._draggingRow = row;
            this._dropTargetRow = row;

            AddDraggingElements();

            var headerColumns = Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount;
            var columns = Grid.ContentPanel.DisplayRange.ColumnsCount;

            DraggingHeaderPanel.DisplayRange = new GridCellsPanelRange(row, 0, 1, headerColumns);
            DraggingPanel.DisplayRange = new GridCellsPanelRange(row, headerColumns, 1, columns);

            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(row, 0, 0, headerColumns);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(row, headerColumns, 0, columns);

            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(row, 0, 0, headerColumns);
            MovingPanel.DisplayRange = new GridCellsPanelRange(row, headerColumns, 0, columns);

            DraggingHeaderPanel.ClippingRange = Grid.LeftHeaderPanel.DisplayRange;
            DraggingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            DisplacedHeaderPanel.ClippingRange = Grid.LeftHeaderPanel.DisplayRange;
            DisplacedPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            MovingHeaderPanel.ClippingRange = Grid.LeftHeaderPanel.DisplayRange;
            MovingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            UpdateViewport();
            this.LayoutIfNeeded();

            UpdateCellsBorder(DraggingPanel, DraggingPanel.DisplayRange);
            UpdateCellsBorder(DraggingHeaderPanel, DraggingHeaderPanel.DisplayRange);
        }

        internal void UpdateColumnDraggingOffset(double offset)
        {            
            // The panels sit under the layer's zoom scale, so a 60-point finger offset at zoom 2
            // becomes a 30-unit translation.
            DraggingHeaderPanel.SetRenderTranslateX(offset / ZoomScale);
            DraggingPanel.SetRenderTranslateX(offset / ZoomScale);
        }

        internal void UpdateRowDraggingOffset(double offset)
        {
            DraggingPanel.SetRenderTranslateY(offset / ZoomScale);
            DraggingHeaderPanel.SetRenderTranslateY(offset / ZoomScale);
        }

        /// <summary>
        /// Recomputes the ranges, lays them out, then animates the moving pair into place over 200
        /// ms; the returned task ends with the animation.
        /// </summary>
        internal Task SwapColumnsAsync(int targetCol)
        {
            SwapColumns(targetCol);
  
            this.LayoutIfNeeded();

            // Borders on the moving pair are restyled in every case except when both direction
            // flags are true.
            if (_draggingForward == false || (_draggingForward == true && _movingForward == false))
            {
                UpdateCellsBorder(MovingPanel, MovingPanel.DisplayRange);
                UpdateCellsBorder(MovingHeaderPanel, MovingHeaderPanel.DisplayRange);
            }

            var width = CellFactory.GetExtentWidth(DraggingPanel.DisplayRange);
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, (double p) =>
            {
                // The translation eases to 0. With width 80, exactly one flag set starts it at
                // -80; otherwise it starts at +80.
                var delta = ((_draggingForward ^ _movingForward)?(p-1):(1-p)) * width;
                MovingPanel.SetRenderTranslateX(delta);
                MovingHeaderPanel.SetRenderTranslateX(delta);
            });
        }

        /// <summary>
        /// Row version of SwapColumnsAsync, animating on Y.
        /// </summary>
        internal Task SwapRowsAsync(int targetRow)
        {
            SwapRows(targetRow);

            this.LayoutIfNeeded();

            if (_draggingForward == false || (_draggingForward == true && _movingForward == false))
            {
                UpdateCellsBorder(MovingPanel, MovingPanel.DisplayRange);
                UpdateCellsBorder(MovingHeaderPanel, MovingHeaderPanel.DisplayRange);
            }

            var height = CellFactory.GetExtentHeight(DraggingPanel.DisplayRange);
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, (double p) =>
            {
                var delta = ((_draggingForward ^ _movingForward) ? (p - 1) : (1 - p)) * height;
                MovingPanel.SetRenderTranslateY(delta);
                MovingHeaderPanel.SetRenderTranslateY(delta);
            });
        }

        /// <summary>
        /// The displaced range covers the columns already shifted between the dragged column and
        /// the previous target. The moving range covers the columns shifted by this step. Example:
        /// drag 2, previous 2, target 4 gives displaced empty and moving 3..4. Then target 5 gives
        /// displaced 3..4 and moving 5. Going back to target 4 instead gives displaced 3..4 and
        /// moving 5, which now returns.
        /// </summary>
        internal void SwapColumns(int targetCol)
        {
            var col = _draggingColumn.Value;
            var dropTargetCol = _dropTargetColumn;

            _dropTargetColumn = targetCol;
            // When the target equals the origin, the previous target decides, so a step back onto
            // the origin from the right still counts as forward.
            _draggingForward = (targetCol > col) || (col == targetCol && dropTargetCol > col);
            _movingForward = _draggingForward ? (targetCol >= dropTargetCol) : (targetCol <= dropTargetCol);

            var startCol = _draggingForward? col + 1: (_movingForward ? dropTargetCol : targetCol);
            // Math.Max keeps the counts at zero or above.
            var dispCol = Math.Max(0, _draggingForward? (_movingForward ? dropTargetCol - col : targetCol - col) : (_movingForward ? col - dropTargetCol : col - targetCol));

            var start2Col = _draggingForward == true? (_movingForward ? dropTargetCol + 1: targetCol + 1) : (_movingForward ? targetCol : dropTargetCol);
            var disp2Col = Math.Max(0, _draggingForward == true ? (_movingForward ? targetCol - dropTargetCol : dropTargetCol - targetCol) : (_movingForward ? dropTargetCol - targetCol : targetCol - dropTargetCol));

            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(0, startCol, Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, dispCol);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, startCol, Grid.ContentPanel.DisplayRange.RowsCount, dispCol);
            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(0, start2Col, Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, disp2Col);
            MovingPanel.DisplayRange = new GridCellsPanelRange(Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, start2Col, Grid.ContentPanel.DisplayRange.RowsCount, disp2Col);

            // Recomputes the viewports for the new ranges and schedules a layout, but only while a
            // drag is active.
            InvalidateViewport();
        }

        /// <summary>
        /// Row version of SwapColumns with the same direction rules and range math.
        /// </summary>
        void SwapRows(int targetRow)
        {
            var row = _draggingRow.Value;
            var dropTargetRow = _dropTargetRow;

            _dropTargetRow = targetRow;
            _draggingForward = (targetRow > row) || (row == targetRow && dropTargetRow > row);
            _movingForward = _draggingForward ? (targetRow >= dropTargetRow) : (targetRow <= dropTargetRow);

            var startRow = _draggingForward ? row + 1 : (_movingForward ? dropTargetRow : targetRow);
            var dispRow = Math.Max(0, _draggingForward ? (_movingForward ? dropTargetRow - row : targetRow - row) : (_movingForward ? row - dropTargetRow : row - targetRow));

            var start2Row = _draggingForward == true ? (_movingForward ? dropTargetRow + 1 : targetRow + 1) : (_movingForward ? targetRow : dropTargetRow);
            var disp2Row = Math.Max(0, _draggingForward == true ? (_movingForward ? targetRow - dropTargetRow : dropTargetRow - targetRow) : (_movingForward ? dropTargetRow - targetRow : targetRow - dropTargetRow));

            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(startRow, 0, dispRow, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(startRow, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount, dispRow, Grid.ContentPanel.DisplayRange.ColumnsCount);
            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(start2Row, 0, disp2Row, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount);
            MovingPanel.DisplayRange = new GridCellsPanelRange(start2Row, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount, disp2Row, Grid.ContentPanel.DisplayRange.ColumnsCount);

            InvalidateViewport();
        }

        /// <summary>
        /// Going forward, the dragged column lands with its right edge on the target's right edge:
        /// next offset 400 minus width 80 gives 320. Going backward it lands on the target's left
        /// edge. Both results are shifted by the scroll offset.
        /// </summary>
        public Task DropColumnAsync() 
        {
            double targetX;
            if (_draggingForward)
            {
                targetX = CellFactory.GetColumnOffset(_dropTargetColumn + 1) - CellFactory.GetColumnInfo(_draggingColumn.Value).GetRenderWidth();
            }
            else
            {
                targetX = CellFactory.GetColumnOffset(_dropTargetColumn);
            }
            targetX -= Grid.HorizontalOffset / Grid.ZoomScale;

            // The animation runs from the current translation to the target over 200 ms, moving
            // the panel and its header together.
            var currentX = DraggingPanel.GetRenderTranslateX();
            var delta = targetX - currentX;
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, (double p) =>
            {
                var finalDelta = currentX + p * delta;
                DraggingPanel.SetRenderTranslateX(finalDelta);
                DraggingHeaderPanel.SetRenderTranslateX(finalDelta);
            });
        }

        /// <summary>
        /// Row version of DropColumnAsync, using row offsets, render height and the vertical scroll
        /// offset.
        /// </summary>
        public Task DropRowAsync()
        {
            double targetY;
            if (_draggingForward)
            {
                targetY = CellFactory.GetRowOffset(_dropTargetRow + 1) - CellFactory.GetRowInfo(_draggingRow.Value).GetRenderHeight();
            }
            else
            {
                targetY = CellFactory.GetRowOffset(_dropTargetRow);
            }
            targetY -= Grid.VerticalOffset/Grid.ZoomScale;

            var currentY = DraggingPanel.GetRenderTranslateY();
            var delta = targetY - currentY;
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, (double p) =>
            {
                var finalDelta = currentY + p * delta;
                DraggingPanel.SetRenderTranslateY(finalDelta);
                DraggingHeaderPanel.SetRenderTranslateY(finalDelta);
            });
        }

        public void StopDragging()
        {
            // Clearing the drag state first makes IsDragging false, so Refresh and
            // InvalidateViewport do nothing from here on.
            _draggingRow = _draggingColumn = null;

            // Resets the translation so the next drag starts from zero.
            DraggingPanel.SetRenderTranslate(0, 0);
            DraggingHeaderPanel.SetRenderTranslate(0, 0);

            RemoveDraggingElements();

            DraggingHeaderPanel.Refresh();
            DraggingPanel.Refresh();

            DisplacedHeaderPanel.Refresh();
            DisplacedPanel.Refresh();

            MovingHeaderPanel.Refresh();
            MovingPanel.Refresh();
        }

        /// <summary>
        /// Restyles the borders of the panel's cells that intersect rng, based on each cell's type
        /// and the grid's line settings.
        /// </summary>
        internal void UpdateCellsBorder(GridCellsPanel panel, GridCellsPanelRange rng)
        {
            // Brings the panel's layout up to date first, so Children holds the cells for the
            // current range.
            panel.UpdateLayout();
            // A column drag produces a one-column range, while a row drag range spans many columns
            // and takes the other branch.
            var isOneColumn = rng.ColumnsCount == 1;

            foreach (GridCellView cell in panel.Children())
            {
                var rng1 = cell.Range;

                if (rng.Intersects(rng1))
                {
                    var tuple = CellFactory.ConvertToPanelRange(rng1);
                    // Cells whose type cannot be resolved keep their current border.
                    if (tuple.Item1.HasValue)
                    {
                        if (tuple.Item1.Value == GridCellType.Cell)
                        {
                            if(isOneColumn)
                            {
                                // For a single column, the vertical line setting controls two
                                // sides and the horizontal setting controls one.
                                cell.BorderThickness = ThicknessEx.Create(Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, 0, Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                            }
                            else
                            {
                                // For several columns, the horizontal line setting controls two
                                // sides and the vertical setting controls one.
                                cell.BorderThickness = ThicknessEx.Create(0, Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                            }
                        }
                        else if (tuple.Item1.Value == GridCellType.ColumnHeader)
                        {
                            // Column-header and row-header cells get the same thickness, driven by
                            // the header grid line settings.
                            cell.BorderThickness = ThicknessEx.Create(Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                        }
                        else if (tuple.Item1.Value == GridCellType.RowHeader)
                        {
                            cell.BorderThickness = ThicknessEx.Create(Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0, Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the drag panels' cells that fall in range while a drag is active; a null range
        /// means the whole grid.
        /// </summary>
        internal void Refresh(GridCellsPanelRange range = null)
        {
            if (IsDragging)
            {
                range = range != null ? range : CellFactory.FullRange;

                if (DraggingPanel != null)
                {
                    // Intersection is null when the panel shows none of the range, so that panel
                    // is skipped.
                    var rng = range.Intersection(DraggingPanel.DisplayRange);
                    if (rng != null)
                    {
                        DraggingPanel.Refresh(rng);
                    }
                }

                if (DraggingHeaderPanel != null)
                {
                    var rng = range.Intersection(DraggingHeaderPanel.DisplayRange);
                    if (rng != null)
                    {
                        DraggingHeaderPanel.Refresh(rng);
                    }
                }

                if (DisplacedPanel != null)
                {
                    var rng = range.Intersection(DisplacedPanel.DisplayRange);
                    if (rng != null)
                    {
                        DisplacedPanel.Refresh(rng);
                    }
                }

                if (DisplacedHeaderPanel != null)
                {
                    var rng = range.Intersection(DisplacedHeaderPanel.DisplayRange);
                    if (rng != null)
                    {
                        DisplacedHeaderPanel.Refresh(rng);
                    }
                }

                if (MovingPanel != null)
                {
                    var rng = range.Intersection(MovingPanel.DisplayRange);
                    if (rng != null)
                    {
                        MovingPanel.Refresh(rng);
                    }
                }

                if (MovingHeaderPanel != null)
                {
                    var rng = range.Intersection(MovingHeaderPanel.DisplayRange);
                    if (rng != null)
                    {
                        MovingHeaderPanel.Refresh(rng);
                    }
                }
            }
        }
    }
}
