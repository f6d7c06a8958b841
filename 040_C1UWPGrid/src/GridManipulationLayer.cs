/*
 * Draws the temporary overlay a grid shows while a column or row is resized or reordered by
 * dragging. For resizing it shows one line at the trailing edge of the column or row. For dragging
 * it adds a cover in the grid's background color and six read-only cell panels: the dragged cells,
 * the displaced cells that have already made room, and the moving cells that slide in the latest
 * step, each with a header counterpart. A drag runs StartDraggingColumn or StartDraggingRow, then
 * offset updates and swaps as the pointer moves, then a drop animation and StopDragging. These
 * calls share state through the dragging, target and direction fields, and ArrangeOverride turns
 * that state into positions and clips.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using C1.UWP.Core;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;


namespace C1.UWP.Grid
{
    /// <summary>
    /// Canvas that sits over the grid's cells. InitializeUI must run before any other member,
    /// because almost every member dereferences Grid or the panels it creates.
    /// </summary>
    internal class GridManipulationLayer : Canvas
    {
        /// <summary>
        /// Index of the column being resized, or null. It is only set through ResizingColumn, whose
        /// setter also adds or removes the line.
        /// </summary>
        private int? _resizingColumn;
        private int? _resizingRow;
        /// <summary>
        /// Index of the column the user picked up. Only one of this and _draggingRow is set during
        /// a drag, and both are cleared by StopDragging.
        /// </summary>
        private int? _draggingColumn;
        private int? _draggingRow;
        /// <summary>
        /// Last target index handed to SwapColumns. It starts equal to the dragged column, and
        /// SwapColumns reads the old value before storing the new one.
        /// </summary>
        private int _dropTargetColumn;
        private int _dropTargetRow;
        /// <summary>
        /// True when the current target lies after the drag origin. It decides which side the
        /// displaced and moving panels are computed on, and whether the drop lands on the target's
        /// trailing or leading edge.
        /// </summary>
        private bool _draggingForward;
        /// <summary>
        /// True when the latest swap moved the target further from the origin, or left it the same.
        /// False when the target stepped back toward the origin, so the moving cells slide back
        /// into their own places.
        /// </summary>
        private bool _movingForward;

        /// <summary>
        /// The layer gets a CompositeTransform here. Layout sets its render scale from the grid
        /// zoom, so the children can be placed in unzoomed units.
        /// </summary>
        public GridManipulationLayer()
        {
            RenderTransform = new CompositeTransform();
        }

        /// <summary>
        /// Builds all overlay elements once for the given grid. They stay detached from the canvas
        /// until a resize or drag adds them.
        /// </summary>
        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;
            ResizingLine = new C1Border();
            UpdateResizingLineColor();
            DragCoverView = new C1Border();
            DraggingPanel = new GridCellsPanel(Grid);
            DraggingHeaderPanel = new GridCellsPanel(Grid);
            DisplacedPanel = new GridCellsPanel(Grid);
            DisplacedHeaderPanel = new GridCellsPanel(Grid);
            MovingPanel = new GridCellsPanel(Grid);
            MovingHeaderPanel = new GridCellsPanel(Grid);
            // Only the dragging and moving panels get their own CompositeTransform, because they
            // are the only ones later moved with render translates. The displaced panels are
            // placed only through Canvas position.
            DraggingPanel.RenderTransform = new CompositeTransform();
            DraggingHeaderPanel.RenderTransform = new CompositeTransform();
            MovingPanel.RenderTransform = new CompositeTransform();
            MovingHeaderPanel.RenderTransform = new CompositeTransform();
            // Read-only with interaction disabled, so the overlay copies only display cells and
            // never take input away from the grid underneath.
            DraggingPanel.IsReadOnly = true;
            DraggingHeaderPanel.IsReadOnly = true;
            DisplacedPanel.IsReadOnly = true;
            DisplacedHeaderPanel.IsReadOnly = true;
            MovingPanel.IsReadOnly = true;
            MovingHeaderPanel.IsReadOnly = true;
            DragCoverView.SetUserInteractionEnabled(false);
            DraggingPanel.SetUserInteractionEnabled(false);
            DraggingHeaderPanel.SetUserInteractionEnabled(false);
            DisplacedPanel.SetUserInteractionEnabled(false);
            DisplacedHeaderPanel.SetUserInteractionEnabled(false);
            MovingPanel.SetUserInteractionEnabled(false);
            MovingHeaderPanel.SetUserInteractionEnabled(false);
            // Partial opacity on the dragged column or row lets the cells it passes over show
            // through.
            DraggingPanel.SetAlpha(0.6); 
            DraggingHeaderPanel.SetAlpha(0.6);            
            UpdateDragCoverViewColor();
        }


        public GridBase Grid { get; private set; }

        /// <summary>
        /// The zoom factor divides every pixel value taken from the grid, such as scroll offsets,
        /// viewport sizes and pointer offsets, before it is used inside this scaled layer.
        /// </summary>
        private double ZoomScale => Grid.ZoomScale;
        private double GridLinesWidth => Grid.ActualGridLinesWidth;
        private GridCellFactoryBase CellFactory => Grid.CellFactory;
        public int? ResizingColumn 
        { 
            get => _resizingColumn;
            set
            {
                // Assigning the same value again does nothing. A change adds the resizing line
                // when the value is non-null and removes it when null, then asks for a new
                // arrange.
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
            get => _resizingRow;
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
        internal C1Border ResizingLine { get; private set; }
        internal C1Border DragCoverView { get; private set; }
        internal GridCellsPanel DraggingPanel { get; set; }
        internal GridCellsPanel DraggingHeaderPanel { get; set; }
        internal GridCellsPanel DisplacedPanel { get; set; }
        internal GridCellsPanel DisplacedHeaderPanel { get; set; }
        internal GridCellsPanel MovingPanel { get; set; }
        internal GridCellsPanel MovingHeaderPanel { get; set; }

        internal void InvalidateLayer()
        {
            InvalidateArrange();
        }


        /// <summary>
        /// Each arrange pass repositions every overlay element from the current state, so callers
        /// only need InvalidateLayer after changing ranges, offsets or flags.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Layout(finalSize);
            base.ArrangeOverride(finalSize);
            return finalSize;
        }

        /// <summary>
        /// Handles only one mode per pass, in this order: column resize, row resize, column drag,
        /// row drag. Each branch returns before the next, so a resize hides any drag adornment.
        /// </summary>
        private void Layout(Size finalSize)
        {
            this.SetRenderScale(ZoomScale);
            // Converts the arrange size into unzoomed units to match the scale just applied. For
            // example, 800x600 at zoom 2 becomes 400x300.
            finalSize = new Size(finalSize.Width / ZoomScale, finalSize.Height / ZoomScale);

            // adornment for resizing
            if (ResizingColumn.HasValue)
            {
                // The line sits just inside the far edge of the resized column: the start offset
                // of the next column, minus one grid line width, minus the scaled horizontal
                // scroll. For example, a next column at 300, a line width of 1 and a scroll of 40
                // at zoom 1 give 259.
                double offset = CellFactory.GetColumnOffset(ResizingColumn.Value + 1) - GridLinesWidth - (Grid.HorizontalOffset / Grid.ZoomScale);

                Arrange(ResizingLine, new Rect(offset, 0, GridLinesWidth, finalSize.Height));
                // A resize shows only the line, so any clip left from an earlier drag is removed.
                this.SetClipToRect(null);
                return;
            }

            if (ResizingRow.HasValue)
            {
                // Same as the column case, on the vertical axis.
                double offset = CellFactory.GetRowOffset(ResizingRow.Value + 1) - GridLinesWidth - (Grid.VerticalOffset / Grid.ZoomScale);

                Arrange(ResizingLine, new Rect(0, offset, finalSize.Width, GridLinesWidth));
                this.SetClipToRect(null);
                return;
            }
            // Column drag. Each panel's unscrolled rectangle comes from its DisplayRange within
            // the full range and is then shifted by the scroll offsets.
            if (_draggingColumn.HasValue)
            {

                // The size of the top-left header block. It sets the height of the header panels
                // and the left edge of the clip.
                var topLeftHeaderSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
                var draggingRect = CellFactory.GetCellPosition(CellFactory.FullRange, DraggingPanel.DisplayRange);
                var displacedRect = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedPanel.DisplayRange);
                var displacedHeaderRect = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedHeaderPanel.DisplayRange);
                var movingRect = CellFactory.GetCellPosition(CellFactory.FullRange, MovingPanel.DisplayRange);
                var movingHeaderRect = CellFactory.GetCellPosition(CellFactory.FullRange, MovingHeaderPanel.DisplayRange);
                // Displaced columns move by the dragged column's width: left when dragging
                // forward, right when dragging back. For example, a width of 100 dragged forward
                // gives -100.
                var displacedOffset = ((_draggingForward ? -1 : 1) * draggingRect.Width);
                // The moving columns share that shift only while the target keeps moving away.
                // When it steps back they are laid out in their own places, and the slide
                // animation supplies the rest.
                var movingOffset = _movingForward ? displacedOffset : 0;

                var verticalOffset = Grid.VerticalOffset / Grid.ZoomScale;
                var horizontalOffset = Grid.HorizontalOffset / Grid.ZoomScale;

                // The cover hides the real cells across the whole affected span: dragged column
                // plus displaced and moving columns. It starts at the dragged column when dragging
                // forward, and that many columns earlier when dragging back. Its width leaves out
                // one grid line and is clamped at zero. For example, widths of 100, 50 and 80 with
                // a line of 1 give 229.
                var dragCoverViewRect = new Rect(
                                 (_draggingForward
                                 ? draggingRect.X
                                 : draggingRect.X - (displacedRect.Width + movingRect.Width)) - horizontalOffset,
                                  0,
                                  Math.Max(0, draggingRect.Width + displacedRect.Width + movingRect.Width - GridLinesWidth),
                                  finalSize.Height);
                // The dragged panel is placed at X 0. Its horizontal position comes entirely from
                // the render translate set by UpdateColumnDraggingOffset and DropColumnAsync.
                var draggingRowRect = new Rect(0, draggingRect.Y - verticalOffset, draggingRect.Width, draggingRect.Height); ;
                var draggingHeaderColumnRect = new Rect(0, 0, draggingRect.Width, topLeftHeaderSize.Height);
                // Content panels are shifted by both scroll offsets. The header rectangle on the
                // next line keeps its unscrolled Y, because column headers do not scroll
                // vertically.
                var displacedRowRect = new Rect(displacedRect.X + displacedOffset - horizontalOffset, displacedRect.Y - verticalOffset, displacedRect.Width, displacedRect.Height);
                var displacedHeaderColumnRect = new Rect(displacedHeaderRect.X + displacedOffset - horizontalOffset, displacedHeaderRect.Y, displacedHeaderRect.Width, displacedHeaderRect.Height);
                var movingRowRect = new Rect(movingRect.X + movingOffset - horizontalOffset, movingRect.Y - verticalOffset, movingRect.Width, movingRect.Height);
                var movingHeaderColumnRect = new Rect(movingHeaderRect.X + movingOffset - horizontalOffset, movingHeaderRect.Y, movingHeaderRect.Width, movingHeaderRect.Height);

                // Arrange order follows the child order from AddDraggingElements, with the dragged
                // panels arranged last.
                Arrange(DragCoverView, dragCoverViewRect);
                Arrange(DisplacedPanel, displacedRowRect);
                Arrange(DisplacedHeaderPanel, displacedHeaderColumnRect);
                Arrange(MovingPanel, movingRowRect);
                Arrange(MovingHeaderPanel, movingHeaderColumnRect);
                Arrange(DraggingHeaderPanel, draggingHeaderColumnRect);
                Arrange(DraggingPanel, draggingRowRect);

                // Clips the whole layer to the area right of the top-left header, so panels
                // sliding left do not paint over the frozen header columns.
                var rightRect = new Rect(topLeftHeaderSize.Width, 0, Math.Max(finalSize.Width - topLeftHeaderSize.Width, 0), finalSize.Height);
                this.SetClipToRect(rightRect);

                // Each panel is clipped to its own width and to the vertical part of its viewport,
                // so rows scrolled out of view are not drawn.
                var clipRect = new Rect(0, DraggingPanel.Viewport.Y, draggingRowRect.Width, DraggingPanel.Viewport.Height);
                DraggingPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, 0, draggingHeaderColumnRect.Width, draggingHeaderColumnRect.Height);
                DraggingHeaderPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, MovingPanel.Viewport.Y, movingRowRect.Width, MovingPanel.Viewport.Height);
                MovingPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, 0, movingHeaderColumnRect.Width, movingHeaderColumnRect.Height);
                MovingHeaderPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, DisplacedPanel.Viewport.Y, displacedRowRect.Width, DisplacedPanel.Viewport.Height);
                DisplacedPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, 0, displacedHeaderColumnRect.Width, displacedHeaderColumnRect.Height);
                DisplacedHeaderPanel.SetClipToRect(clipRect);
                return;
            }
            // Row drag mirrors the column branch, with the axes swapped.
            if (_draggingRow.HasValue)
            {
                var topLeftHeaderSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
                var draggingRect = CellFactory.GetCellPosition(CellFactory.FullRange, DraggingPanel.DisplayRange);
                var displacedRect = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedPanel.DisplayRange);
                var displacedHeaderRect = CellFactory.GetCellPosition(CellFactory.FullRange, DisplacedHeaderPanel.DisplayRange);
                var movingRect = CellFactory.GetCellPosition(CellFactory.FullRange, MovingPanel.DisplayRange);
                var movingHeaderRect = CellFactory.GetCellPosition(CellFactory.FullRange, MovingHeaderPanel.DisplayRange);
                var displacedOffset = ((_draggingForward ? -1 : 1) * draggingRect.Height);
                var movingOffset = _movingForward ? displacedOffset : 0;

                var verticalOffset = Grid.VerticalOffset / Grid.ZoomScale;
                var horizontalOffset = Grid.HorizontalOffset / Grid.ZoomScale;

                // The cover spans the dragged, displaced and moving rows across the full width. It
                // starts at the dragged row when dragging forward and above the displaced and
                // moving rows when dragging back.
                var dragCoverViewRect = new Rect(0,
                                  (_draggingForward
                                  ? draggingRect.Y
                                  : draggingRect.Y - (displacedRect.Height + movingRect.Height)) - verticalOffset,
                                  finalSize.Width,
                                  Math.Max(0, draggingRect.Height + displacedRect.Height + movingRect.Height - GridLinesWidth));
                // Y is 0 because the dragged row's vertical position comes only from render
                // translates. X still follows the horizontal scroll.
                var draggingRowRect = new Rect(draggingRect.X - horizontalOffset, 0, draggingRect.Width, draggingRect.Height); ;
                var draggingHeaderColumnRect = new Rect(0, 0, topLeftHeaderSize.Width, draggingRect.Height);
                var displacedRowRect = new Rect(displacedRect.X - horizontalOffset, displacedRect.Y + displacedOffset - verticalOffset, displacedRect.Width, displacedRect.Height);
                // Row header panels keep their unscrolled X, because row headers do not scroll
                // horizontally.
                var displacedHeaderColumnRect = new Rect(displacedHeaderRect.X, displacedHeaderRect.Y + displacedOffset - verticalOffset, displacedHeaderRect.Width, displacedHeaderRect.Height);
                var movingRowRect = new Rect(movingRect.X - horizontalOffset, movingRect.Y + movingOffset - verticalOffset, movingRect.Width, movingRect.Height);
                var movingHeaderColumnRect = new Rect(movingHeaderRect.X, movingHeaderRect.Y + movingOffset - verticalOffset, movingHeaderRect.Width, movingHeaderRect.Height);

                Arrange(DragCoverView, dragCoverViewRect);
                Arrange(DisplacedPanel, displacedRowRect);
                Arrange(DisplacedHeaderPanel, displacedHeaderColumnRect);
                Arrange(MovingPanel, movingRowRect);
                Arrange(MovingHeaderPanel, movingHeaderColumnRect);
                Arrange(DraggingHeaderPanel, draggingHeaderColumnRect);
                Arrange(DraggingPanel, draggingRowRect);

                // Clips the layer below the top-left header, so rows sliding up stay under the
                // frozen header rows.
                var bottomRect = new Rect(0, topLeftHeaderSize.Height, finalSize.Width, Math.Max(finalSize.Height - topLeftHeaderSize.Height, 0));
                this.SetClipToRect(bottomRect);

                var clipRect = new Rect(DraggingPanel.Viewport.X, 0, DraggingPanel.Viewport.Width, draggingRowRect.Height);
                DraggingPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, 0, draggingHeaderColumnRect.Width, draggingHeaderColumnRect.Height);
                DraggingHeaderPanel.SetClipToRect(clipRect);

                clipRect = new Rect(MovingPanel.Viewport.X, 0, MovingPanel.Viewport.Width, movingRowRect.Height);
                MovingPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, 0, movingHeaderColumnRect.Width, movingHeaderColumnRect.Height);
                MovingHeaderPanel.SetClipToRect(clipRect);

                clipRect = new Rect(DisplacedPanel.Viewport.X, 0, DisplacedPanel.Viewport.Width, displacedRowRect.Height);
                DisplacedPanel.SetClipToRect(clipRect);

                clipRect = new Rect(0, 0, displacedHeaderColumnRect.Width, displacedHeaderColumnRect.Height);
                DisplacedHeaderPanel.SetClipToRect(clipRect);
            }
        }

        /// <summary>
        /// Sizes the element through MinWidth and MinHeight rather than Width and Height, and
        /// places it with Canvas attached left and top values in the layer's unzoomed units.
        /// </summary>
        public void Arrange(FrameworkElement view, Rect rect)
        {
            view.MinWidth = rect.Width;
            view.MinHeight = rect.Height;
            Canvas.SetLeft(view, rect.Left);
            Canvas.SetTop(view, rect.Top);
        }

        #region ** Resizing ** 

        /// <summary>
        /// The line is removed on hide and added on show. After adding, an arrange is requested so
        /// the line is positioned before it is drawn.
        /// </summary>
        private void ShowResizingLine(bool visible)
        {
            if (visible)
            {
                this.AddChild(ResizingLine);
                InvalidateArrange();
            }
            else
                this.RemoveChild(ResizingLine);
        }

        /// <summary>
        /// The resizing line takes the grid's selection border brush, so this must be called again
        /// if that brush changes.
        /// </summary>
        internal void UpdateResizingLineColor()
        {
            ResizingLine.Background = Grid.SelectionAdornerBorderBrush;
        }

        #endregion

        #region ** Dragging **
        /// <summary>
        /// True from a StartDragging call until StopDragging, whether a column or a row is being
        /// dragged.
        /// </summary>
        private bool IsDragging => _draggingColumn.HasValue || _draggingRow.HasValue;
        /// <summary>
        /// Children added later are drawn on top. The cover goes first so it lies under all the
        /// copies, and the dragged panels go last so they stay above the cells they pass over.
        /// </summary>
        private void AddDraggingElements()
        {
            this.AddChild(DragCoverView);
            this.AddChild(DisplacedPanel);
            this.AddChild(DisplacedHeaderPanel);
            this.AddChild(MovingPanel);
            this.AddChild(MovingHeaderPanel);
            this.AddChild(DraggingHeaderPanel);
            this.AddChild(DraggingPanel);
        }

        /// <summary>
        /// Removal order does not matter. Every element added by AddDraggingElements is taken off
        /// the canvas.
        /// </summary>
        private void RemoveDraggingElements()
        {
            this.RemoveChild(DragCoverView);
            this.RemoveChild(DraggingPanel);
            this.RemoveChild(DraggingHeaderPanel);
            this.RemoveChild(DisplacedPanel);
            this.RemoveChild(DisplacedHeaderPanel);
            this.RemoveChild(MovingPanel);
            this.RemoveChild(MovingHeaderPanel);
        }

        /// <summary>
        /// The cover uses the grid's own background, so the hidden cells look like empty grid.
        /// </summary>
        internal void UpdateDragCoverViewColor()
        {
            DragCoverView.Background = Grid.Background;
        }

        /// <summary>
        /// Does nothing outside a drag. During a drag it recomputes every panel viewport and then
        /// schedules a new arrange.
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
        /// Sets each panel's Viewport in unzoomed units from the grid's scroll and viewport size.
        /// Nothing happens without a ScrollViewer or outside a drag.
        /// </summary>
        internal void UpdateViewport()
        {
            if (Grid.ScrollViewer != null && IsDragging)
            {
                var topLeftHeaderSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
                // Viewport size is unzoomed and reduced by the header block, clamped at zero. For
                // example, a width of 800 at zoom 2 with a 50-wide header gives 350.
                var viewportWidth = Grid.ViewportWidth / ZoomScale;
                var viewportWidthMinusHeader = Math.Max(0, viewportWidth - topLeftHeaderSize.Width);
                var viewportHeight = Grid.ViewportHeight / ZoomScale;
                var viewportHeightMinusHeader = Math.Max(0, viewportHeight - topLeftHeaderSize.Height);
                var verticalOffset = Grid.VerticalOffset / ZoomScale;
                var horizontalOffset = Grid.HorizontalOffset / ZoomScale;

                if (_draggingColumn.HasValue)
                {
                    // The dragged column's width is the one-slot shift that the displaced and
                    // moving viewports may need.
                    var width = CellFactory.GetExtentWidth(DraggingPanel.DisplayRange);
                    // The dragged column follows only the vertical scroll. Its horizontal motion
                    // comes from render translates.
                    DraggingPanel.Viewport = new Rect(0,
                        verticalOffset,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                    DraggingHeaderPanel.Viewport = new Rect(0,
                        0,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);

                    // Uses the offset CellFactory gives between the content panel's first column
                    // and the displaced panel's first column. Combined with the horizontal scroll,
                    // this places the displaced cells in the same frame as the content panel.
                    var displacedColOffset = CellFactory.GetColumnOffset(Grid.ContentPanel.DisplayRange.Column, DisplacedPanel.DisplayRange.Column);
                    // When dragging forward the displaced viewport is shifted by the dragged
                    // width, mirroring the one-slot shift Layout gives this panel.
                    var dispLeft = horizontalOffset - displacedColOffset + (_draggingForward ? width : 0);
                    DisplacedPanel.Viewport = new Rect(dispLeft,
                        verticalOffset,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                    DisplacedHeaderPanel.Viewport = new Rect(dispLeft,
                        0,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);

                    var movingColOffset = CellFactory.GetColumnOffset(Grid.ContentPanel.DisplayRange.Column, MovingPanel.DisplayRange.Column);
                    // The extra width is added only when both direction flags are equal, matching
                    // the cases where Layout shifts the moving panel.
                    var movingLeft = horizontalOffset - movingColOffset + (_draggingForward ^ _movingForward? 0 : width);
                    MovingPanel.Viewport = new Rect(movingLeft,
                        verticalOffset,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                    MovingHeaderPanel.Viewport = new Rect(movingLeft,
                        0,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                }
                else
                {
                    // Row branch: the dragged row follows only the horizontal scroll, and its
                    // vertical motion comes from render translates.
                    var height = CellFactory.GetExtentHeight(DraggingPanel.DisplayRange);
                    DraggingPanel.Viewport = new Rect(horizontalOffset,
                        0,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                    DraggingHeaderPanel.Viewport = new Rect(0,
                        0,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);

                    // Same calculation as for columns, using the row offset between the content
                    // panel's first row and the displaced panel's first row.
                    var displacedRowOffset = CellFactory.GetRowOffset(Grid.ContentPanel.DisplayRange.Row, DisplacedPanel.DisplayRange.Row);
                    var displacedTop = verticalOffset - displacedRowOffset + (_draggingForward ? height : 0);
                    DisplacedPanel.Viewport = new Rect(horizontalOffset,
                        displacedTop,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                    DisplacedHeaderPanel.Viewport = new Rect(0,
                        displacedTop,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);

                    var movingRowOffset = CellFactory.GetRowOffset(Grid.ContentPanel.DisplayRange.Row, MovingPanel.DisplayRange.Row);
                    var movingTop = verticalOffset - movingRowOffset + (_draggingForward ^ _movingForward ? 0 : height);
                    MovingPanel.Viewport = new Rect(horizontalOffset,
                        movingTop,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                    MovingHeaderPanel.Viewport = new Rect(0,
                        movingTop,
                        viewportWidthMinusHeader,
                        viewportHeightMinusHeader);
                }
            }
        }

        /// <summary>
        /// Starts a column drag. The target is the column itself, so the first swap compares
        /// against the origin.
        /// </summary>
        public void StartDraggingColumn(int col)
        {
            _draggingColumn = col;

            // The target starts at the origin, so the first SwapColumns call computes its
            // direction from the origin.
            _dropTargetColumn = col;
            AddDraggingElements();
            var topHeaderRows = Grid.TopLeftHeaderPanel.DisplayRange.RowsCount;
            var contentRows = Grid.ContentPanel.DisplayRange.RowsCount;

            // Range arguments are start row, start column, row count and column count. The dragged
            // panels hold one column, split into header rows and content rows, and the displaced
            // and moving panels start empty with zero columns.
            DraggingHeaderPanel.DisplayRange = new GridCellsPanelRange(0, col, topHeaderRows, 1);
            DraggingPanel.DisplayRange = new GridCellsPanelRange(topHeaderRows, col, contentRows, 1);
            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(0, col, topHeaderRows, 0);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(topHeaderRows, col, contentRows, 0);
            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(0, col, topHeaderRows, 0);
            MovingPanel.DisplayRange = new GridCellsPanelRange(topHeaderRows, col, contentRows, 0);

            // Clipping ranges come from the grid's matching header and content panels, so the
            // copies cover the same rows the grid shows.
            DraggingHeaderPanel.ClippingRange = Grid.TopHeaderPanel.DisplayRange;
            DraggingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;
            DisplacedHeaderPanel.ClippingRange = Grid.TopHeaderPanel.DisplayRange;
            DisplacedPanel.ClippingRange = Grid.ContentPanel.DisplayRange;
            MovingHeaderPanel.ClippingRange = Grid.TopHeaderPanel.DisplayRange;
            MovingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            // Viewports must be set before the layout pass. UpdateCellsBorder then walks the
            // realized cells, which exist only after layout.
            UpdateViewport();
            UpdateLayout();
            UpdateCellsBorder(DraggingPanel, DraggingPanel.DisplayRange);
            UpdateCellsBorder(DraggingHeaderPanel, DraggingHeaderPanel.DisplayRange);
        }

        /// <summary>
        /// Row counterpart of StartDraggingColumn. Ranges hold one row split into header columns
        /// and content columns.
        /// </summary>
        public void StartDraggingRow(int row)
        {
            _draggingRow = row;
            _dropTargetRow = row;
            AddDraggingElements();
            var topHeaderCols = Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount;
            var contentCols = Grid.ContentPanel.DisplayRange.ColumnsCount;

            DraggingHeaderPanel.DisplayRange = new GridCellsPanelRange(row, 0, 1, topHeaderCols);
            DraggingPanel.DisplayRange = new GridCellsPanelRange(row, topHeaderCols, 1, contentCols);
            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(row, 0, 0, topHeaderCols);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(row, topHeaderCols, 0, contentCols);
            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(row, 0, 0, topHeaderCols);
            MovingPanel.DisplayRange = new GridCellsPanelRange(row, topHeaderCols, 0, contentCols);

            DraggingHeaderPanel.ClippingRange = Grid.LeftHeaderPanel.DisplayRange;
            DraggingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;
            DisplacedHeaderPanel.ClippingRange = Grid.LeftHeaderPanel.DisplayRange;
            DisplacedPanel.ClippingRange = Grid.ContentPanel.DisplayRange;
            MovingHeaderPanel.ClippingRange = Grid.LeftHeaderPanel.DisplayRange;
            MovingPanel.ClippingRange = Grid.ContentPanel.DisplayRange;

            UpdateViewport();
            UpdateLayout();
            UpdateCellsBorder(DraggingPanel, DraggingPanel.DisplayRange);
            UpdateCellsBorder(DraggingHeaderPanel, DraggingHeaderPanel.DisplayRange);
        }

        /// <summary>
        /// The offset arrives in screen pixels and is divided by the zoom to fit this scaled layer.
        /// The header and content copies move together.
        /// </summary>
        internal void UpdateColumnDraggingOffset(double offset)
        {
            DraggingHeaderPanel.SetRenderTranslateX(offset / ZoomScale);
            DraggingPanel.SetRenderTranslateX(offset / ZoomScale);
        }

        internal void UpdateRowDraggingOffset(double offset)
        {
            DraggingPanel.SetRenderTranslateY(offset / ZoomScale);
            DraggingHeaderPanel.SetRenderTranslateY(offset / ZoomScale);

        }

        /// <summary>
        /// Recomputes the displaced and moving ranges for the new target and slides the moving
        /// columns by one dragged-column width over 200 ms. The returned task completes when the
        /// slide ends.
        /// </summary>
        internal Task SwapColumnsAsync(int targetCol)
        {
            SwapColumns(targetCol);
            UpdateLayout();
            // Borders on the moving panels are refreshed in every case except when both flags are
            // true.
            if (!_draggingForward || (_draggingForward && !_movingForward))
            {
                UpdateCellsBorder(MovingPanel, MovingPanel.DisplayRange);
                UpdateCellsBorder(MovingHeaderPanel, MovingHeaderPanel.DisplayRange);
            }
            var width = CellFactory.GetExtentWidth(DraggingPanel.DisplayRange);
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, p =>
            {
                // The translate runs from +width to 0 when the flags are equal, and from -width to
                // 0 when they differ. Combined with the layout shift, the moving columns start
                // where they were shown and end one slot over.
                double offset = ((_draggingForward ^ _movingForward)
                                ? -1 + p
                                : 1 - (p)) * width;
                MovingPanel.SetRenderTranslateX(offset);
                MovingHeaderPanel.SetRenderTranslateX(offset);
            });
        }

        /// <summary>
        /// Row version of SwapColumnsAsync, sliding the moving rows by the dragged row's height.
        /// </summary>
        internal Task SwapRowsAsync(int targetRow)
        {
            SwapRows(targetRow);
            UpdateLayout();
            if (!_draggingForward || (_draggingForward && !_movingForward))
            {
                UpdateCellsBorder(MovingPanel, MovingPanel.DisplayRange);
                UpdateCellsBorder(MovingHeaderPanel, MovingHeaderPanel.DisplayRange);
            }
            var height = CellFactory.GetExtentHeight(DraggingPanel.DisplayRange);
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, p =>
            {
                double offset = ((_draggingForward ^ _movingForward)
                    ? -1 + p
                    : 1 - (p)) * height;
                MovingPanel.SetRenderTranslateY(offset);
                MovingHeaderPanel.SetRenderTranslateY(offset);
            });
        }

        /// <summary>
        /// Splits the columns between the origin and the targets into displaced and moving ranges.
        /// Requires an active column drag, because _draggingColumn.Value throws when it is null.
        /// </summary>
        internal void SwapColumns(int targetCol)
        {
            var draggingColumn = _draggingColumn.Value;
            var oldTargetColumn = _dropTargetColumn;
            var newTargetColumn = targetCol;
            // Forward when the new target is after the origin. When the new target equals the
            // origin, the step counts as forward if the old target was after it, so those columns
            // slide back correctly.
            _draggingForward = (newTargetColumn > draggingColumn) ||
                ((draggingColumn == newTargetColumn) && (oldTargetColumn > draggingColumn));
            _movingForward = _draggingForward
                ? newTargetColumn >= oldTargetColumn
                : newTargetColumn <= oldTargetColumn;
            // Example: origin 2, old target 2, new target 4 gives forward and moving. Displaced
            // starts at 3 with count 0, and moving starts at 3 with count 2. Then new target 2
            // with old target 3 gives forward, not moving, and column 3 moves back.
            var disColStart = _draggingForward
                ? draggingColumn + 1
                : _movingForward
                    ? oldTargetColumn
                    : newTargetColumn;
            // Counts are clamped at zero, so an empty range results instead of a negative count.
            var disColCount = Math.Max(0, _draggingForward
                ? (_movingForward ? oldTargetColumn - draggingColumn : newTargetColumn - draggingColumn)
                : (_movingForward ? draggingColumn - oldTargetColumn : draggingColumn - newTargetColumn));

            // Moving columns lie strictly between the old and new targets, on the side away from
            // the origin when the target moved further. Going backward from origin 5, old 5 and
            // new 3 gives moving columns 3 and 4.
            var movColStart = _draggingForward
                ? _movingForward ? oldTargetColumn + 1 : newTargetColumn + 1
                : _movingForward ? newTargetColumn : oldTargetColumn;
            var movColCount = Math.Max(0, _draggingForward
                ? (_movingForward ? newTargetColumn - oldTargetColumn : oldTargetColumn - newTargetColumn)
                : (_movingForward ? oldTargetColumn - newTargetColumn : newTargetColumn - oldTargetColumn));

            // Header and content ranges share the same columns. They split the rows at the
            // top-left header's row count, as in StartDraggingColumn.
            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(0, disColStart,
                 Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, disColCount);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, disColStart,
                 Grid.ContentPanel.DisplayRange.RowsCount, disColCount);
            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(0, movColStart,
                 Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, movColCount);
            MovingPanel.DisplayRange = new GridCellsPanelRange(Grid.TopLeftHeaderPanel.DisplayRange.RowsCount, movColStart,
                 Grid.ContentPanel.DisplayRange.RowsCount, movColCount);

            // Viewports use the new direction flags. The target is stored only after that, so the
            // next call sees this one as the old target.
            InvalidateViewport();
            _dropTargetColumn = targetCol;
        }

        /// <summary>
        /// Row version of SwapColumns, with the same direction rules and range arithmetic. It
        /// requires an active row drag.
        /// </summary>
        private void SwapRows(int targetRow)
        {
            var draggingRow = _draggingRow.Value;
            var oldTargetRow = _dropTargetRow;
            var newTargetRow = targetRow;
            _draggingForward = (newTargetRow > draggingRow) ||
                ((draggingRow == newTargetRow) && (oldTargetRow > draggingRow));
            _movingForward = _draggingForward
                ? newTargetRow >= oldTargetRow
                : newTargetRow <= oldTargetRow;

            var disRowStart = _draggingForward
                ? draggingRow + 1
                : _movingForward
                    ? oldTargetRow
                    : newTargetRow;
            var disRowCount = Math.Max(0, _draggingForward
                ? (_movingForward ? oldTargetRow - draggingRow : newTargetRow - draggingRow)
                : (_movingForward ? draggingRow - oldTargetRow : draggingRow - newTargetRow));

            var movRowStart = _draggingForward
                ? _movingForward ? oldTargetRow + 1 : newTargetRow + 1
                : _movingForward ? newTargetRow : oldTargetRow;
            var movRowCount = Math.Max(0, _draggingForward
                ? (_movingForward ? newTargetRow - oldTargetRow : oldTargetRow - newTargetRow)
                : (_movingForward ? oldTargetRow - newTargetRow : newTargetRow - oldTargetRow));

            DisplacedHeaderPanel.DisplayRange = new GridCellsPanelRange(
                 disRowStart, 0, disRowCount, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount);
            DisplacedPanel.DisplayRange = new GridCellsPanelRange(
                 disRowStart, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount, disRowCount, Grid.ContentPanel.DisplayRange.ColumnsCount);
            MovingHeaderPanel.DisplayRange = new GridCellsPanelRange(
                 movRowStart, 0, movRowCount, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount);
            MovingPanel.DisplayRange = new GridCellsPanelRange(
                 movRowStart, Grid.TopLeftHeaderPanel.DisplayRange.ColumnsCount, movRowCount, Grid.ContentPanel.DisplayRange.ColumnsCount);

            InvalidateViewport();
            _dropTargetRow = targetRow;
        }

        /// <summary>
        /// Animates the dragged column from its current translate to its final slot over 200 ms.
        /// </summary>
        public Task DropColumnAsync()
        {
            double col1X;
            if (_draggingForward)
            {
                // Dragging forward, the column lands so that its right edge meets the target's
                // right edge, because the columns before it have shifted left. For example, a
                // next-column offset of 500 and a width of 100 give 400.
                col1X = CellFactory.GetColumnOffset(_dropTargetColumn + 1)
                - CellFactory.GetColumnInfo(_draggingColumn.Value).GetRenderWidth();
            }
            else
            {
                // Dragging back, it lands on the target column's left edge.
                col1X = CellFactory.GetColumnOffset(_dropTargetColumn);
            }
            var currentX = DraggingPanel.GetRenderTranslateX();
            // Converted to the viewport's frame. With a scroll of 40 at zoom 1, 400 becomes 360,
            // and from a current translate of 300 the animation covers 60.
            col1X -= (Grid.HorizontalOffset / Grid.ZoomScale);
            var delta = col1X - currentX;
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, p =>
            {
                double offset = currentX + (p * delta);
                DraggingPanel.SetRenderTranslateX(offset);

                DraggingHeaderPanel.SetRenderTranslateX(offset);
            });
        }

        /// <summary>
        /// Row version of DropColumnAsync, using row offsets, the dragged row's render height and
        /// the vertical scroll.
        /// </summary>
        public Task DropRowAsync()
        {
            double row1Y;
            if (_draggingForward)
            {
                row1Y = CellFactory.GetRowOffset(_dropTargetRow + 1)
                - CellFactory.GetRowInfo(_draggingRow.Value).GetRenderHeight();
            }
            else
            {
                row1Y = CellFactory.GetRowOffset(_dropTargetRow);
            }
            row1Y -= (Grid.VerticalOffset / Grid.ZoomScale);
            var currentY = DraggingPanel.GetRenderTranslateY();
            var delta = row1Y - currentY;
            return C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(200), TimeSpan.Zero, C1Easing.CircleOut, p =>
            {
                var offset = currentY + (p * delta);

                DraggingPanel.SetRenderTranslateY(offset);
                DraggingHeaderPanel.SetRenderTranslateY(offset);
            });
        }

        /// <summary>
        /// Ends any drag. It clears both dragging indices, puts the dragged copies back at zero
        /// translate, detaches all overlay elements and refreshes each panel with a null range.
        /// </summary>
        public void StopDragging()
        {
            _draggingRow = _draggingColumn = null;
            DraggingPanel.SetRenderTranslate(0, 0);
            DraggingHeaderPanel.SetRenderTranslate(0, 0);

            // Elements are taken off the canvas before their panels are refreshed.
            RemoveDraggingElements();
            DraggingHeaderPanel.Refresh(null);
            DraggingPanel.Refresh(null);
            DisplacedHeaderPanel.Refresh(null);
            DisplacedPanel.Refresh(null);
            MovingHeaderPanel.Refresh(null);
            MovingPanel.Refresh(null);
        }

        /// <summary>
        /// Sets grid-line border thicknesses on the top-left, column header and row header cells in
        /// the panel that intersect the range. Other cells are left untouched. The layout pass
        /// first makes sure the cells exist.
        /// </summary>
        internal void UpdateCellsBorder(GridCellsPanel panel, GridCellsPanelRange rng)
        {
            panel.UpdateLayout();
            // True for any one-column range: the dragged panels in a column drag, and a row drag's
            // header panel when there is a single header column.
            var rowHeader = rng.ColumnsCount == 1;
            foreach (GridCellView cell in panel.Children())
            {
                var cellRng = cell.Range;
                if (rng.Intersects(cellRng))
                {
                    var convRng = CellFactory.ConvertToPanelRange(cellRng);

                    if (convRng.Item1.HasValue)
                    {
                        if (convRng.Item1.Value == GridCellType.TopLeft
                            || convRng.Item1.Value == GridCellType.ColumnHeader
                            || convRng.Item1.Value == GridCellType.RowHeader)
                        {
                            var view = cell;
                            if (convRng.Item1.Value == GridCellType.TopLeft)
                            {
                                // One-column ranges give top-left cells left, right and bottom
                                // lines. Other ranges give top, right and bottom lines. Each line
                                // is present only if the matching grid-line setting is on.
                                if (rowHeader)
                                    view.BorderThickness = ThicknessEx.Create(Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                                        0,
                                        Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                                        Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                                else
                                    view.BorderThickness = ThicknessEx.Create(0,
                                        Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0,
                                        Grid.ShowVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                                        Grid.ShowHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                            }
                            else if (convRng.Item1.Value == GridCellType.ColumnHeader)
                            {
                                // Column and row header cells get the same four-sided border,
                                // controlled by the header grid-line settings.
                                view.BorderThickness = ThicknessEx.Create(Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                                    Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0,
                                    Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                                    Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                            }
                            else if (convRng.Item1.Value == GridCellType.RowHeader)
                            {
                                view.BorderThickness = ThicknessEx.Create(Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                                    Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0,
                                    Grid.ShowHeadersVerticalGridLines ? Grid.ActualGridLinesWidth : 0,
                                    Grid.ShowHeadersHorizontalGridLines ? Grid.ActualGridLinesWidth : 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the overlay copies after grid cells change, and only while dragging. Each
        /// panel refreshes just the part of the range it displays and is skipped when there is no
        /// overlap.
        /// </summary>
        internal void Refresh(GridCellsPanelRange range = null)
        {
            if (IsDragging)
            {
                // A null range means the whole grid.
                range = range ?? CellFactory.FullRange;
                if (DraggingPanel != null)
                {
                    var intersection = range.Intersection(DraggingPanel.DisplayRange);
                    if (intersection != null)
                        DraggingPanel.Refresh(intersection);
                }
                if (DraggingHeaderPanel != null)
                {
                    var intersection = range.Intersection(DraggingHeaderPanel.DisplayRange);
                    if (intersection != null)
                        DraggingHeaderPanel.Refresh(intersection);
                }
                if (DisplacedPanel != null)
                {
                    var intersection = range.Intersection(DisplacedPanel.DisplayRange);
                    if (intersection != null)
                        DisplacedPanel.Refresh(intersection);
                }
                if (DisplacedHeaderPanel != null)
                {
                    var intersection = range.Intersection(DisplacedHeaderPanel.DisplayRange);
                    if (intersection != null)
                        DisplacedHeaderPanel.Refresh(intersection);
                }
                if (MovingPanel != null)
                {
                    var intersection = range.Intersection(MovingPanel.DisplayRange);
                    if (intersection != null)
                        MovingPanel.Refresh(intersection);
                }
                if (MovingHeaderPanel != null)
                {
                    var intersection = range.Intersection(MovingHeaderPanel.DisplayRange);
                    if (intersection != null)
                        MovingHeaderPanel.Refresh(intersection);
                }
            }
        }
        #endregion
    }
}
