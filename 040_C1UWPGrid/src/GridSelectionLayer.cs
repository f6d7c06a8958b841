/*
 * Draws a grid's selection as an overlay: a rectangular marquee and two touch-sized circle
 * adorners, placed from the grid's cursor range or selection. InitializeUI must run first, because
 * it stores the grid and builds the three children that every later member reads or moves. On each
 * arrange pass, Layout turns the current range into cell-factory pixel offsets. It then maps those
 * offsets through ConvertToAdornerLayerPoint for zoom, scrolling and fixed headers. The adorners
 * are placed at once, while the marquee glides toward its target over several render ticks.
 * ConvertFromAdornerLayerPoint maps layer points back into unzoomed, unscrolled grid space.
 */
using C1.UWP.Core;
using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.UWP.Grid
{
    internal class GridSelectionLayer : Canvas
    {
        /// <summary>
        /// Set only in InitializeUI, and every private forwarding property below reads through it,
        /// so none of them work before that call.
        /// </summary>
        public GridBase Grid { get; private set; }

        internal FrameworkElement TopAdorner { get; set; }
        internal FrameworkElement BottomAdorner { get; set; }

        bool _showAdorners;
        internal bool ShowAdorners
        {
            get { return _showAdorners; }
            set
            {
                // Invalidating only on a real change keeps repeated assignments of the same value
                // from forcing layout passes.
                if (_showAdorners != value)
                {
                    _showAdorners = value;
                    InvalidateLayer();
                }
            }
        }

        /// <summary>
        /// Hit testing is off, so pointer input passes through the marquee to the cells beneath it.
        /// </summary>
        internal Border Marquee { get; private set; }

        internal void InitializeUI(GridBase grid)
        {
            this.Grid = grid;
            // The 40-pixel transparent Grid is the touch target and the 16-pixel ellipse is the
            // visible dot; a transparent brush, unlike a null one, makes the whole square
            // hit-testable.
            int adornerTouchFriendlySize = 40;
            int adornerSize = 16;
            int adornerStrokeThickness = 2;

            var topAdorner = new Windows.UI.Xaml.Controls.Grid
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Width = adornerTouchFriendlySize,
                Height = adornerTouchFriendlySize,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Children = 
                { 
                    new Ellipse()
                    {
                        // The ellipse sits in the container's bottom-right corner. Once the
                        // container is centered on a point, the dot spans from 4 to 20 pixels
                        // right of and below that point, unless border clamping moves it.
                        Width = adornerSize,
                        Height = adornerSize,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        StrokeThickness = adornerStrokeThickness
                    }
                }
            };
            // Built the same way as the top adorner; UpdateSelectionAdornersColors depends on each
            // adorner being a Grid whose first child is the Ellipse.
            var bottomAdorner = new Windows.UI.Xaml.Controls.Grid
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Width = adornerTouchFriendlySize,
                Height = adornerTouchFriendlySize,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Children = 
                { 
                    new Ellipse()
                    {
                        Width = adornerSize,
                        Height = adornerSize,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        StrokeThickness = adornerStrokeThickness
                    }
                }
            };
            TopAdorner = topAdorner;
            BottomAdorner = bottomAdorner;

            Marquee = new Border { IsHitTestVisible = false, BorderThickness = new Thickness(adornerStrokeThickness) };

            // The marquee is added first, so the adorners, added later, draw above it.
            Children.Add(Marquee);
            Children.Add(TopAdorner);
            Children.Add(BottomAdorner);

            // Colors are applied once, and all three elements start hidden until a layout finds a
            // range to show.
            UpdateSelectionAdornersColors();
            HideMarquee();
            HideAdorners();
        }

        /// <summary>
        /// Re-reads both brushes from the grid, so call it again whenever they change; the casts
        /// rely on the structure InitializeUI built.
        /// </summary>
        internal void UpdateSelectionAdornersColors()
        {
            Marquee.BorderBrush = this.Grid.SelectionAdornerBorderBrush;
            var topAdornerEllipse = (TopAdorner as Windows.UI.Xaml.Controls.Grid).Children[0] as Ellipse;
            var bottomAdornerEllipse = (BottomAdorner as Windows.UI.Xaml.Controls.Grid).Children[0] as Ellipse;
            topAdornerEllipse.Stroke = this.Grid.SelectionAdornerBorderBrush;
            topAdornerEllipse.Fill = this.Grid.SelectionAdornerBrush;
            bottomAdornerEllipse.Stroke = this.Grid.SelectionAdornerBorderBrush;
            bottomAdornerEllipse.Fill = this.Grid.SelectionAdornerBrush;
        }

        internal void InvalidateLayer()
        {
            // When either overlay is wanted, the arrange pass reaches Layout through
            // ArrangeOverride; otherwise both are hidden at once without waiting for layout.
            if (ShowAdorners || ShowMarquee)
            {
                InvalidateArrange();
            }
            else
            {
                HideMarquee();
                HideAdorners();
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Layout sets Canvas.Left/Top and sizes before the base arrange, so the base pass
            // places the children at their new positions.
            Layout(finalSize);
            return base.ArrangeOverride(finalSize);
        }

        private GridSelectionMode SelectionMode
        {
            get { return this.Grid.SelectionMode; }
        }

        private GridCellFactoryBase CellFactory
        {
            get { return this.Grid.CellFactory; }
        }

        private GridCellRange Selection
        {
            get { return this.Grid.Selection; }
        }

        private GridCellRange CursorRange
        {
            get { return this.Grid.CursorRange; }
        }

        private FrameworkElement ActiveEditor
        {
            get { return this.Grid.ActiveEditor; }
        }

        private bool ShowMarquee
        {
            get { return this.Grid.ShowMarquee; }
        }

        private double GridLinesWidth
        {
            get { return this.Grid.ActualGridLinesWidth; }
        }

        private double ZoomScale
        {
            get { return this.Grid.ZoomScale; }
        }

        private void Layout(Size finalSize)
        {
            // Cell mode follows the single cursor range; the other modes outline the whole
            // selection.
            var range = SelectionMode == GridSelectionMode.Cell ? CursorRange : Selection;

            if (range == null)
            {
                HideAdorners();
                HideMarquee();
                return;
            }

            if (SelectionMode == GridSelectionMode.Cell)
            {
                // Row and column both -1 select the top-left header. Its merged block is
                // re-expressed as indices ending at -1; a block covering columns 0..1 gives Column
                // = -(1-0+1) = -2 and Column2 = -1.
                if (range.Column == -1 && range.Row == -1)
                {
                    range = this.Grid.MergeManager.GetMergedRange(GridCellType.TopLeft, new GridCellRange(0, 0));
                    range.Column = -(range.Column2 - range.Column + 1);
                    range.Column2 = -1;
                    range.Row = -(range.Row2 - range.Row + 1);
                    range.Row2 = -1;
                }
                else
                {
                    // Expands the cursor cell to its whole merged block, so the marquee outlines
                    // the full merged cell.
                    range = this.Grid.MergeManager.GetMergedRange(GridCellType.Cell, range);
                }
            }

            // An end offset at index + count is the leading edge of the next row or column, which
            // makes it the far edge of the range.
            var panelRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);

            var rowStart = CellFactory.GetRowOffset(panelRange.Row);
            var rowEnd = CellFactory.GetRowOffset(panelRange.Row + panelRange.RowsCount);
            var colStart = CellFactory.GetColumnOffset(panelRange.Column);
            var colEnd = CellFactory.GetColumnOffset(panelRange.Column + panelRange.ColumnsCount);

            var topLeft = ConvertToAdornerLayerPoint(new Point(colStart, rowStart));
            var bottomRight = ConvertToAdornerLayerPoint(new Point(colEnd, rowEnd));
            // Half a scaled grid line: width 1 at zoom 2 gives 1 pixel, which moves shapes onto
            // the middle of the grid line.
            var gridLineOffset = GridLinesWidth * ZoomScale / 2;

            // Adorners show only while no editor is active, and only in CellRange or RowRange
            // mode.
            if (ShowAdorners && ActiveEditor == null)
            {
                if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                {
                    DisplayAdorners();
                    var topX = topLeft.X - gridLineOffset;
                    var topY = topLeft.Y - gridLineOffset;
                    var bottomX = bottomRight.X - gridLineOffset;
                    var bottomY = bottomRight.Y - gridLineOffset;
                    
                    switch (SelectionMode)
                    {
                        // CellRange puts one adorner on the top-left corner and one on the
                        // bottom-right corner.
                        case GridSelectionMode.CellRange:
                            SetPositionWithBorderDetection(TopAdorner, topX, topY);
                            SetPositionWithBorderDetection(BottomAdorner, bottomX, bottomY);
                            break;
                        case GridSelectionMode.RowRange:
                            // RowRange centers both adorners between the row header's right edge
                            // and the nearer of the layer width and the columns' total width. With
                            // header 40, columns 600, zoom 1 and width 400, that gives 40 +
                            // (400-40)/2 = 220.
                            var rowHeaderWidth = CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount) * ZoomScale;
                            var columnsWidth = CellFactory.GetColumnOffset(CellFactory.ColumnsCount) * ZoomScale;
                            // assume (RowHeaderWidth != MaxWidth)
                            var adornersX = rowHeaderWidth + (Math.Min(finalSize.Width, columnsWidth) - rowHeaderWidth) / 2;
                            SetPositionWithBorderDetection(TopAdorner, adornersX, topY);
                            SetPositionWithBorderDetection(BottomAdorner, adornersX, bottomY);
                            break;
                    }
                }
                else
                {
                    HideAdorners();
                }
            }
            else
            {
                HideAdorners();
            }

            if (!ShowMarquee || range == null)
            {
                HideMarquee();
                return;
            }

            var width = bottomRight.X - topLeft.X;
            var height = bottomRight.Y - topLeft.Y;
            var marqueeLeft = topLeft.X - gridLineOffset;
            var marqueeTop = topLeft.Y - gridLineOffset;

            // A negative extent hides the marquee instead of giving the border a negative size.
            if (width < 0 || height < 0)
            {
                HideMarquee();
                return;
            }

            ViewEx.SetAlpha(Marquee, 1d);
            MoveMarqueLocation(new Rect(marqueeLeft, marqueeTop, width, height));
        }

        /// <summary>
        /// Current is the rectangle last applied. Desired is the target while a glide is running; a
        /// null desired value means OnRendering is not subscribed.
        /// </summary>
        Rect? _currentMarqueeLocation;
        Rect? _desiredMarqueeLocation;

        private void MoveMarqueLocation(Rect location)
        {
            // The first move snaps the start point to the target, so the marquee does not fly in
            // from nowhere.
            if (!_currentMarqueeLocation.HasValue)
            {
                _currentMarqueeLocation = location;
            }

            // It subscribes only when no glide is running, which prevents double subscription; a
            // later call during a glide just retargets it.
            if (!_desiredMarqueeLocation.HasValue)
            {
                C1RenderThread.Rendering += OnRendering;
            }
            _desiredMarqueeLocation = location;
        }
        
        private void OnRendering(object sender, EventArgs e)
        {
            // Each frame covers half the remaining distance: a Left of 0 heading to 100 goes 50,
            // 75, 87.5 and so on, until ApproximateEquals holds. The rectangle then snaps to the
            // target and the handler unsubscribes.
            var coef = 0.5d;
            Rect nextLocation = new Rect(
                Interpolate(_currentMarqueeLocation.Value.Left, _desiredMarqueeLocation.Value.Left, coef),
                Interpolate(_currentMarqueeLocation.Value.Top, _desiredMarqueeLocation.Value.Top, coef),
                Interpolate(_currentMarqueeLocation.Value.Width, _desiredMarqueeLocation.Value.Width, coef),
                Interpolate(_currentMarqueeLocation.Value.Height, _desiredMarqueeLocation.Value.Height, coef));
            if (ApproximateEquals(nextLocation, _desiredMarqueeLocation.Value))
            {
                nextLocation = _desiredMarqueeLocation.Value;
                C1RenderThread.Rendering -= OnRendering;
                _desiredMarqueeLocation = null;
            }
            SetPosition(Marquee, nextLocation.Left, nextLocation.Top);
            SetSize(Marquee, nextLocation.Width, nextLocation.Height);
            _currentMarqueeLocation = nextLocation;
        }

        private bool ApproximateEquals(Rect rect1, Rect rect2)
        {
            // Compares the four components separately, each with the double ApproximateEquals
            // extension's tolerance.
            return rect1.Left.ApproximateEquals(rect2.Left) &&
                rect1.Top.ApproximateEquals(rect2.Top) &&
                rect1.Width.ApproximateEquals(rect2.Width) &&
                rect1.Height.ApproximateEquals(rect2.Height);
        }

        /// <summary>
        /// Interpolate using a coef where 0 is x and 1 is y
        /// </summary>
        public double Interpolate(double x, double y, double coef)
        {
            return x + ((y - x) * coef);
        }

        private void HideMarquee()
        {
            // Hiding only sets alpha, so the marquee keeps its last position and size in the
            // canvas.
            ViewEx.SetAlpha(Marquee, 0);
        }

        private void HideAdorners()
        {
            // Interaction is turned off together with alpha for each adorner, not just visibility.
            ViewEx.SetAlpha(TopAdorner, 0);
            ViewEx.SetUserInteractionEnabled(TopAdorner, false);

            ViewEx.SetAlpha(BottomAdorner, 0);
            ViewEx.SetUserInteractionEnabled(BottomAdorner, false);
        }

        private void DisplayAdorners()
        {
            ViewEx.SetAlpha(TopAdorner, 1);
            ViewEx.SetUserInteractionEnabled(TopAdorner, true);

            ViewEx.SetAlpha(BottomAdorner, 1);
            ViewEx.SetUserInteractionEnabled(BottomAdorner, true);
        }

        private void SetPositionWithBorderDetection(FrameworkElement element, double left, double top)
        {
            // Centers the element on the point, then clamps it inside the layer. With a layer
            // width of 300, an element width of 40 and a left of 290, min(260, 270) gives 260. The
            // vertical clamp uses TopAdorner's height, and both adorners are built the same size.
            SetPosition(element,
                Math.Max(0, Math.Min(ViewEx.GetActualWidth(this) - ViewEx.GetActualWidth(element), left - ViewEx.GetActualWidth(element) / 2)),
                Math.Max(0, Math.Min(ViewEx.GetActualHeight(this) - ViewEx.GetActualHeight(TopAdorner), top - ViewEx.GetActualHeight(TopAdorner) / 2)));
        }
        
        private void SetSize(FrameworkElement element, double width, double height)
        {
            element.Width = width;
            element.Height = height;
        }

        private void SetPosition(FrameworkElement element, double left, double top)
        {
            // Canvas attached properties, which the base Canvas arrange reads.
            Canvas.SetTop(element, top);
            Canvas.SetLeft(element, left);
        }

        internal Point ConvertToAdornerLayerPoint(Point point)
        {
            double zoom = ZoomScale;
            
            // calculate header size
            Size headerSize = CellFactory.GetExtentSize(this.Grid.TopLeftHeaderPanel.DisplayRange);

            // Points past the unscaled header extent are scaled, shifted by the scroll offset, and
            // clamped between the scaled header edge and the viewport. Header points are only
            // scaled, because headers do not scroll. With header width 50, zoom 1, offset 200 and
            // x 220, the result is max(50, min(viewport, 20)) = 50, pinned at the header edge.
            double x = point.X > headerSize.Width ? Math.Max(headerSize.Width * zoom, Math.Min(this.Grid.ViewportWidth, point.X * zoom - this.Grid.HorizontalOffset)) : point.X * zoom;
            double y = point.Y > headerSize.Height ? Math.Max(headerSize.Height * zoom, Math.Min(this.Grid.ViewportHeight, point.Y * zoom - this.Grid.VerticalOffset)) : point.Y * zoom;
            return new Point(x, y);
        }

        internal Rect GetRangePositionRect(GridCellRange range)
        {
            // Same mapping as Layout, but with no merged-range expansion and no grid-line offset.
            var panelRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);

            var rowStart = CellFactory.GetRowOffset(panelRange.Row);
            var rowEnd = CellFactory.GetRowOffset(panelRange.Row + panelRange.RowsCount);
            var colStart = CellFactory.GetColumnOffset(panelRange.Column);
            var colEnd = CellFactory.GetColumnOffset(panelRange.Column + panelRange.ColumnsCount);

            var lt = ConvertToAdornerLayerPoint(new Point(colStart, rowStart));
            var rb = ConvertToAdornerLayerPoint(new Point(colEnd, rowEnd));

            return new Rect(lt.X, lt.Y, rb.X - lt.X, rb.Y - lt.Y);
        }
        internal Point ConvertFromAdornerLayerPoint(Point point)
        {
            double zoom = ZoomScale;

            // calculate header size
            Size headerSize = CellFactory.GetExtentSize(this.Grid.TopLeftHeaderPanel.DisplayRange);

            // Unlike the forward mapping, this compares against the scaled header size and does
            // not clamp. For x 150, offset 200 and zoom 2, the result is (150+200)/2 = 175.
            double x = point.X > headerSize.Width * zoom ? (point.X + this.Grid.HorizontalOffset) / zoom : point.X / zoom;
            double y = point.Y > headerSize.Height * zoom ? (point.Y + this.Grid.VerticalOffset) / zoom : point.Y / zoom;
            return new Point(x, y);
        }
    }
}
