/*
 * Draws a marquee around the current selection, or around the cursor cell in Cell mode, plus two
 * round handles at its ends for the range selection modes. InitializeUI must run first to create
 * these elements and link the grid. InvalidateLayer asks for an arrange when something is visible,
 * and ArrangeOverride then calls Layout. Layout computes the range bounds from CellFactory offsets
 * and maps them through zoom and scroll, keeping the frozen area fixed, with
 * ConvertToAdornerLayerPoint. The marquee then eases toward its new rectangle through a per-frame
 * rendering callback. Hidden elements stay in the canvas and are only made fully transparent.
 */
using System;
using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Layer to draw selection and marquee.
    /// </summary>
    internal class GridSelectionLayer : Canvas
    {
        /// <summary>
        /// Adorners start hidden. The marquee is enabled locally but is shown only when
        /// Grid.ShowMarquee is also true.
        /// </summary>
        private bool _showAdorners = false;
        private bool _showMarquee = true;
        /// <summary>
        /// The current rectangle is where the marquee was last arranged. The desired rectangle is
        /// non-null exactly while OnRendering is subscribed.
        /// </summary>
        private Rect? _currentMarqueeLocation;
        private Rect? _desiredMarqueeLocation;

        public GridBase Grid { get; private set; }

        internal FrameworkElement TopAdorner { get; set; }
        internal FrameworkElement BottomAdorner { get; set; }

        /// <summary>
        /// Whether to show adorners that indicate selection.
        /// </summary>
        internal bool ShowAdorners
        {
            get { return _showAdorners; }
            set
            {
                // Only an actual change triggers a relayout.
                if(_showAdorners != value)
                {
                    _showAdorners = value;
                    InvalidateLayer();
                }
            }
        }

        /// <summary>
        /// Whether to show the marquee.
        /// </summary>
        private bool ActualShowMarquee
        {
            get
            {
                return _showMarquee && Grid.ShowMarquee;
            }
        }

        /// <summary>
        /// Unlike ShowAdorners, this invalidates even when the value does not change.
        /// </summary>
        internal void ShowMarquee(bool showMarquee)
        {
            _showMarquee = showMarquee;
            InvalidateLayer();
        }

        internal C1Border Marquee { get; private set; }

        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;

            // Each handle is a 40-unit square with a transparent background, so the whole square
            // accepts input, and a 16-unit circle is centered in it.
            var adornerSize = 40;
            var adornerEllipseSize = 16;
            var adornerBorderThickness = 2;

            TopAdorner = new System.Windows.Controls.Grid() { Background = new SolidColorBrush(Colors.Transparent), 
                Width = adornerSize, Height = adornerSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top,
                Children = { new Ellipse() {
                    Width = adornerEllipseSize, Height = adornerEllipseSize,
                    HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                    StrokeThickness = adornerBorderThickness
                }
            }};
            BottomAdorner = new System.Windows.Controls.Grid() { Background = new SolidColorBrush(Colors.Transparent),
                Width = adornerSize, Height = adornerSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top,
                Children = { new Ellipse() {
                    Width = adornerEllipseSize, Height = adornerEllipseSize,
                    HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                    StrokeThickness = adornerBorderThickness
                }
            }};

            Marquee = new C1Border()
            {
                BorderAlignment = BorderAlignment.Outside
            };
            // The marquee does not take input, so pointer actions reach the cells beneath it.
            Marquee.SetUserInteractionEnabled(false);
            Marquee.BorderThickness = ThicknessEx.Create(adornerBorderThickness);
            // Without clipping, the outside-aligned marquee border can draw past the layer edges.
            this.SetClipToBounds(false);
            this.AddChild(Marquee);
            this.AddChild(TopAdorner);
            this.AddChild(BottomAdorner);
            // Colors are applied once here; then everything stays hidden until the first Layout.
            UpdateSelectionAdornersColors();
            HideMarquee();
            HideAdorners();
        }

        /// <summary>
        /// Update color according to <see cref="GridBase.SelectionAdornerBrush"/> and <see cref="GridBase.SelectionAdornerBorderBrush"/>.
        /// </summary>
        internal void UpdateSelectionAdornersColors()
        {
            // Relies on each handle's first child being the ellipse built in InitializeUI.
            var topEllipse = (TopAdorner as System.Windows.Controls.Grid)?.Children[0] as Ellipse;
            var bottomEllipse = (BottomAdorner as System.Windows.Controls.Grid)?.Children[0] as Ellipse;
            topEllipse.Stroke = Grid.SelectionAdornerBorderBrush;
            topEllipse.Fill = Grid.SelectionAdornerBrush;
            bottomEllipse.Stroke = Grid.SelectionAdornerBorderBrush;
            bottomEllipse.Fill = Grid.SelectionAdornerBrush;
            Marquee.BorderBrush = Grid.SelectionAdornerBorderBrush;
        }

        /// <summary>
        /// When nothing is to be shown, elements are hidden at once instead of waiting for an
        /// arrange pass.
        /// </summary>
        internal void InvalidateLayer()
        {
            if (ShowAdorners || ActualShowMarquee)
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
            // Positions are recomputed on every arrange, so scrolling or zooming that triggers
            // arrange moves the marquee and handles.
            Layout(finalSize);

            return base.ArrangeOverride(finalSize);
        }

        #region Layout

        private GridSelectionMode SelectionMode => Grid.SelectionMode;
        private GridCellFactoryBase CellFactory => Grid.CellFactory;
        private GridCellRange Selection => Grid.Selection;
        private GridCellRange CursorRange => Grid.CursorRange;
        private FrameworkElement ActiveEditor => Grid.ActiveEditor;
        private double GridLinesWidth => Grid.ActualGridLinesWidth;
        private double ZoomScale => Grid.ZoomScale;

        private void Layout(Size finalSize)
        {
            // select layout range
            GridCellRange layoutRange = SelectionMode == GridSelectionMode.Cell
                ? CursorRange : Selection;
            // With no cursor or selection, everything is hidden.
            if (layoutRange == null)
            {
                HideAdorners();
                HideMarquee();
                return;
            }

            // layout range bounds
            if (SelectionMode == GridSelectionMode.Cell)
            {
                // special method for calculating layout ranges of cells
                // (with selection, is not merged)
                if (layoutRange.Column == -1 && layoutRange.Row == -1)
                {
                    // The corner cell (-1, -1) is replaced by the merged top-left range, which is
                    // then stored as negative indices counted back from -1. Example: merged
                    // columns 0 to 1 and row 0 give Column -2, Column2 -1, Row -1 and Row2 -1.
                    layoutRange = Grid.MergeManager.GetMergedRange(GridCellType.TopLeft, new GridCellRange(0, 0));

                    layoutRange.Column = -(layoutRange.Column2 - layoutRange.Column + 1);
                    layoutRange.Column2 = -1;
                    layoutRange.Row = -(layoutRange.Row2 - layoutRange.Row + 1);
                    layoutRange.Row2 = -1;
                }
                else
                {
                    // Expanding to the merged range lets the marquee surround the whole merged
                    // cell.
                    layoutRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, layoutRange);
                }
            }

            // convert to global range and get bounds
            GridCellsPanelRange globalRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, layoutRange);

            double top = CellFactory.GetRowOffset(globalRange.Row);
            // Bottom and right use the offset of the first index past the range, so the last row
            // and column are included at full size.
            double bottom = CellFactory.GetRowOffset(globalRange.Row + globalRange.RowsCount);
            double left = CellFactory.GetColumnOffset(globalRange.Column);
            double right = CellFactory.GetColumnOffset(globalRange.Column + globalRange.ColumnsCount);

            // transform to adorner layer point
            var topLeftAdorner = ConvertToAdornerLayerPoint(new Point(left, top));
            var bottomRightAdorner = ConvertToAdornerLayerPoint(new Point(right, bottom));

            // Show adorners only for range selection modes while no editor is active.
            if (ShowAdorners && 
                ActiveEditor == null && (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange || SelectionMode == GridSelectionMode.ColumnRange))
            {
                DisplayAdorners();

                switch (SelectionMode)
                {
                    case GridSelectionMode.CellRange:
                        SetPositionWithBorderDetection(TopAdorner, topLeftAdorner.X, topLeftAdorner.Y);
                        SetPositionWithBorderDetection(BottomAdorner, bottomRightAdorner.X, bottomRightAdorner.Y);
                        break;
                    case GridSelectionMode.RowRange:
                        // In RowRange mode both handles share one X, the middle of the band from
                        // the end of the row-header columns to the smaller of the layer width and
                        // the zoomed grid width. Example: start 50, end 1000, width 600 gives 50 +
                        // (600 - 50) / 2 = 325.
                        var startColumnOffset = CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount) * ZoomScale;
                        var endColumnOffset = CellFactory.GetColumnOffset(CellFactory.ColumnsCount) * ZoomScale;
                        var adornerX = startColumnOffset + (Math.Min(finalSize.Width, endColumnOffset) - startColumnOffset) / 2;
                        SetPositionWithBorderDetection(TopAdorner, adornerX, topLeftAdorner.Y);
                        SetPositionWithBorderDetection(BottomAdorner, adornerX, bottomRightAdorner.Y);
                        break;
                    case GridSelectionMode.ColumnRange:
                        // The ColumnRange mirror: both handles share one Y, centered in the
                        // visible data-row band.
                        var startRowOffset = CellFactory.GetRowOffset(CellFactory.ColumnHeaderRowsCount) * ZoomScale;
                        var endRowOffset = CellFactory.GetRowOffset(CellFactory.RowsCount) * ZoomScale;
                        var adornerY = startRowOffset + (Math.Min(finalSize.Height, endRowOffset) - startRowOffset) / 2;
                        SetPositionWithBorderDetection(TopAdorner, topLeftAdorner.X, adornerY);
                        SetPositionWithBorderDetection(BottomAdorner, bottomRightAdorner.X, adornerY);
                        break;
                }
            }
            else
            {
                HideAdorners();
            }

            // layout marquee
            if (!ActualShowMarquee || layoutRange == null)
            {
               HideMarquee();
            }
            else
            {
                var width = bottomRightAdorner.X - topLeftAdorner.X;
                var height = bottomRightAdorner.Y - topLeftAdorner.Y;
                var left1 = topLeftAdorner.X;
                var top1 = topLeftAdorner.Y;

                // A range scrolled fully out of view clamps both corners to the same edge, which
                // gives zero width or height, so the marquee is hidden.
                if (width <= 0 || height <= 0)
                {
                    HideMarquee();
                }
                else
                {
                    // The alpha is restored here because HideMarquee may have cleared it on an
                    // earlier pass.
                    Marquee.SetAlpha(1);

                    MoveMarqueLocation(new Rect(left1, top1, width, height));
                }
            }
        }

        /// <summary>
        /// The first call snaps the current rectangle to the target, so the marquee appears in
        /// place instead of flying in. The rendering handler is subscribed only when no animation
        /// is running; a later call just retargets it.
        /// </summary>
        private void MoveMarqueLocation(Rect location)
        {
            if (_currentMarqueeLocation == null)
            {
                _currentMarqueeLocation = location;
            }

            if (_desiredMarqueeLocation == null)
            {
                C1RenderThread.Rendering += OnRendering;
            }
            _desiredMarqueeLocation = location;
        }

        /// <summary>
        /// Each frame moves every edge halfway toward the target. Example: left going from 0 to 100
        /// passes 50, 75, 87.5 and so on until it is approximately equal; then it snaps to the
        /// target and unsubscribes.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            var _smoothingCoef = 0.5;

            var rect = new Rect(
            /*Left*/ Interpolate(_currentMarqueeLocation.Value.Left, _desiredMarqueeLocation.Value.Left, _smoothingCoef),
            /*Top*/ Interpolate(_currentMarqueeLocation.Value.Top, _desiredMarqueeLocation.Value.Top, _smoothingCoef),
           /*Width*/ Interpolate(_currentMarqueeLocation.Value.Width, _desiredMarqueeLocation.Value.Width, _smoothingCoef),
          /*Height*/ Interpolate(_currentMarqueeLocation.Value.Height, _desiredMarqueeLocation.Value.Height, _smoothingCoef));

            if (ApproximateEquals(rect, _desiredMarqueeLocation.Value))
            {
                rect = _desiredMarqueeLocation.Value;

                C1RenderThread.Rendering -= OnRendering;
                _desiredMarqueeLocation = null;
            }

            Marquee.ArrangeInCanvas(rect);
            _currentMarqueeLocation = rect;
        }

        /// <summary>
        /// All four components must match within DoubleEx tolerance.
        /// </summary>
        private bool ApproximateEquals(Rect rect1, Rect rect2)
        {
            return DoubleEx.ApproximateEquals(rect1.Left, rect2.Left) &&
                DoubleEx.ApproximateEquals(rect1.Top, rect2.Top) &&
                DoubleEx.ApproximateEquals(rect1.Width, rect2.Width) &&
                DoubleEx.ApproximateEquals(rect1.Height, rect2.Height);
        }

        /// <summary>
        /// Linear interpolation: coef 0 yields x and coef 1 yields y.
        /// </summary>
        public double Interpolate(double x, double y, double coef)
        {
            return x + ((y - x) * coef);
        }

        private void HideMarquee()
        {
            Marquee.SetAlpha(0);
        }

        /// <summary>
        /// Input is disabled together with visibility so that invisible handles do not capture
        /// pointer events.
        /// </summary>
        private void HideAdorners()
        {
            TopAdorner.SetAlpha(0);
            TopAdorner.SetUserInteractionEnabled(false);
            BottomAdorner.SetAlpha(0);
            BottomAdorner.SetUserInteractionEnabled(false);
        }

        private void DisplayAdorners()
        {
            TopAdorner.SetAlpha(1);
            TopAdorner.SetUserInteractionEnabled(true);
            BottomAdorner.SetAlpha(1);
            BottomAdorner.SetUserInteractionEnabled(true);
        }

        /// <summary>
        /// Centers the element on the point and then clamps it inside the layer. Example: layer
        /// width 300, handle 40 and left 290 gives min(260, 270) = 260.
        /// </summary>
        private void SetPositionWithBorderDetection(FrameworkElement element, double left, double top)
        {
            SetPosition(element,
                Math.Max(0, Math.Min(this.GetActualWidth() - element.GetActualWidth(), left - element.GetActualWidth() / 2)),
                Math.Max(0, Math.Min(this.GetActualHeight() - TopAdorner.GetActualHeight(), top - TopAdorner.GetActualHeight() / 2))
            );
        }

        private void SetSize(FrameworkElement element, double width, double height)
        {
            element.Width = width;
            element.Height = height;
        }

        private void SetPosition(FrameworkElement element, double left, double top)
        {
            Canvas.SetTop(element, top);
            Canvas.SetLeft(element, left);
        }

        #endregion

        #region Coordinate transforms

        /// <summary>
        /// Translates a point from grid coordinate system grid to the adorner layer coordinates.
        /// </summary>
        internal Point ConvertToAdornerLayerPoint(Point point)
        {
            // Points within the frozen extent are only zoomed. Beyond it they are zoomed, shifted
            // by the scroll offset, and clamped between the zoomed frozen edge and the viewport
            // size, so scrolled content never maps over the frozen area. Example: frozen width
            // 100, zoom 1, offset 300 and X 350 gives 50, raised to 100.
            var zoomScale = ZoomScale;
            var frozenSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

            double x = point.X > frozenSize.Width
                ? Math.Max(frozenSize.Width * zoomScale, Math.Min(Grid.ViewportWidth, point.X * zoomScale - Grid.HorizontalOffset))
                : point.X * zoomScale;

            double y = point.Y > frozenSize.Height
                ? Math.Max(frozenSize.Height * zoomScale, Math.Min(Grid.ViewportHeight, point.Y * zoomScale - Grid.VerticalOffset))
                : point.Y * zoomScale;

            return new Point(x, y);
        }

        /// <summary>
        /// Gets the bounds for a cell range in adorner layer coordinates.
        /// </summary>
        internal Rect GetRangePositionRect(GridCellRange range)
        {
            // The same bounds computation as Layout, but without expanding to merged cells.
            GridCellsPanelRange globalRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);

            double top = CellFactory.GetRowOffset(globalRange.Row);
            double bottom = CellFactory.GetRowOffset(globalRange.Row + globalRange.RowsCount);
            double left = CellFactory.GetColumnOffset(globalRange.Column);
            double right = CellFactory.GetColumnOffset(globalRange.Column + globalRange.ColumnsCount);

            var topLeft = ConvertToAdornerLayerPoint(new Point(left, top));
            var bottomRight = ConvertToAdornerLayerPoint(new Point(right, bottom));

            return new Rect(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
        }

        /// <summary>
        /// Translates a point from adorner layer coordinates to grid coordinates.
        /// </summary>
        internal Point ConvertFromAdornerLayerPoint(Point point)
        {
            // The inverse mapping, with the threshold taken in zoomed units and no clamping.
            // Example: zoom 2 and frozen width 100 give a threshold of 200, and X 250 with offset
            // 300 maps to 275.
            double zoomScale = ZoomScale;

            var frozenSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

            double x = point.X > frozenSize.Width * zoomScale
                ? (point.X + Grid.HorizontalOffset) / zoomScale
                : point.X / zoomScale;
            double y = point.Y > frozenSize.Height * zoomScale
                ? (point.Y + Grid.VerticalOffset) / zoomScale
                : point.Y / zoomScale;

            return new Point(x, y);
        }

        #endregion
    }
}
