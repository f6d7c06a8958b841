/*
 * Draws selection feedback above the grid: a marquee border around the current selection or cursor
 * range, and two adorners at its ends. InitializeUI must run before anything else, since it stores
 * the grid and creates all three children. Hiding is done through alpha and user interaction
 * rather than by removing views. Changes go through InvalidateLayer, which requests a measure
 * pass. OnMeasure then calls Layout, which converts the range into this layer's coordinates via
 * ConvertToAdornerLayerPoint and places the adorners through their FrameLayout margins and the
 * marquee through ArrangeInCanvas.
 */
using System;
using Android.Content;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Grid
{
    internal class GridSelectionLayer : FrameLayout
    {
        private C1Rect? _currentMarqueeLocation = null;
        private C1Rect? _desiredMarqueeLocation = null;
        
        private bool _showAdorners;
        /// <summary>
        /// Local marquee switch, combined with the grid's own ShowMarquee setting by
        /// ActualShowMarquee.
        /// </summary>
        private bool _showMarquee = true;

        public GridSelectionLayer(Context context) : base(context)
        {
        }

        public GridBase Grid { get; private set; }
        internal GridSelectionAdornerView TopAdorner { get; set; }
        internal GridSelectionAdornerView BottomAdorner { get; set; }

        /// <summary>
        /// Only an actual change of value invalidates the layer.
        /// </summary>
        internal bool ShowAdorners
        {
            get
            {
                return _showAdorners;
            }

            set
            {
                if (_showAdorners != value)
                {
                    _showAdorners = value;
                    InvalidateLayer();
                }
            }
        }

        private bool ActualShowMarquee
        {
            get
            {
                return _showMarquee && Grid.ShowMarquee;
            }
        }

        /// <summary>
        /// Unlike ShowAdorners, this invalidates even when the value is unchanged.
        /// </summary>
        internal void ShowMarquee(bool showMarquee)
        {
            _showMarquee = showMarquee;
            InvalidateLayer();
        }

        internal C1Border Marquee { get; private set; }

        /// <summary>
        /// Sizes are given in dips, converted to pixels for the display density, then truncated to
        /// int. The adorners are 40 dip squares with a CircleWidth of 16 dip and a BorderWidth of 2
        /// dip, which is also the marquee border thickness. The marquee starts with zero layout
        /// size because Layout places it with ArrangeInCanvas, and clipping to bounds is turned off
        /// for this layer.
        /// </summary>
        internal void InitializeUI(GridBase grid)
        {
            Grid = grid;
            double circleR = 40;
            double circleBorderW = 16;
            double borderW = 2;
            Marquee = new C1Border(Context);
            TopAdorner = new GridSelectionAdornerView(Context);
            BottomAdorner = new GridSelectionAdornerView(Context);
            circleR = ContextEx.ConvertDipsToPixels(Context, (float)circleR);
            circleBorderW = ContextEx.ConvertDipsToPixels(Context, (float)circleBorderW);
            borderW = ContextEx.ConvertDipsToPixels(Context, (float)borderW);
            TopAdorner.CircleWidth = (int)circleBorderW;
            TopAdorner.BorderWidth = (int)borderW;
            BottomAdorner.CircleWidth = (int)circleBorderW;
            BottomAdorner.BorderWidth = (int)borderW;
            TopAdorner.LayoutParameters = new LayoutParams((int)circleR, (int)circleR);
            BottomAdorner.LayoutParameters = new LayoutParams((int)circleR, (int)circleR);
            Marquee.LayoutParameters = new LayoutParams(0, 0);
            Marquee.BorderAlignment = BorderAlignment.Inside;
            Marquee.SetUserInteractionEnabled(false);
            Marquee.BorderThickness = ThicknessEx.Create((int)borderW);
            this.SetClipToBounds(false);
            this.AddChild(Marquee);
            this.AddChild(TopAdorner);
            this.AddChild(BottomAdorner);
            // Colors are applied, and everything stays hidden until the first Layout decides what
            // to show.
            UpdateSelectionAdornersColors();
            HideMarquee();
            HideAdorners();
        }

        internal void UpdateSelectionAdornersColors()
        {
            TopAdorner.FillColor = Grid.SelectionAdornerColor.Value;
            TopAdorner.BorderColor = Grid.SelectionAdornerBorderColor.Value;
            BottomAdorner.FillColor = Grid.SelectionAdornerColor.Value;
            BottomAdorner.BorderColor = Grid.SelectionAdornerBorderColor.Value;
            Marquee.BorderColor = Grid.SelectionAdornerBorderColor;
        }

        /// <summary>
        /// With nothing to show, both are hidden at once without a layout pass; otherwise a measure
        /// pass is requested, which repositions them in OnMeasure.
        /// </summary>
        internal void InvalidateLayer()
        {
            if (ShowAdorners || ActualShowMarquee)
            {
                this.InvalidateMeasure();
            }
            else
            {
                HideMarquee();
                HideAdorners();
            }
        }

        /// <summary>
        /// Layout runs before base.OnMeasure, so the adorners' updated margins are in place when
        /// FrameLayout measures its children.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var width = MeasureSpec.GetSize(widthMeasureSpec);
            var height = MeasureSpec.GetSize(heightMeasureSpec);
            Layout(new C1Size(width, height));
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
        }

        private GridSelectionMode SelectionMode
        {
            get
            {
                return Grid.SelectionMode;
            }
        }

        private GridCellFactoryBase CellFactory
        {
            get
            {
                return Grid.CellFactory;
            }
        }

        private GridCellRange Selection
        {
            get
            {
                return Grid.Selection;
            }
        }

        private GridCellRange CursorRange
        {
            get
            {
                return Grid.CursorRange;
            }
        }

        private global::Android.Views.View ActiveEditor
        {
            get
            {
                return Grid.ActiveEditor;
            }
        }

        private double GridLinesWidth
        {
            get
            {
                return Grid.ActualGridLinesWidth;
            }
        }

        private double ZoomScale
        {
            get
            {
                return Grid.ZoomScale;
            }
        }

        private void Layout(C1Size finalSize)
        {
            // With no selection mode the cursor range is shown, otherwise the selection; a null
            // range hides everything.
            var range = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;

            if (range == null)
            {
                HideAdorners();
                HideMarquee();
                return;
            }

            // In Cell mode the range is replaced by its merged range. Row and column both -1 are
            // handled as the top-left header cell at (0, 0), whose merged range is re-expressed
            // with negative indices ending at -1, so a merged block two columns wide becomes
            // columns -2 to -1.
            if (SelectionMode == GridSelectionMode.Cell)
            {
                if (range.Column == -1 && range.Row == -1)
                {
                    range = Grid.MergeManager.GetMergedRange(GridCellType.TopLeft, new GridCellRange(0, 0));
                    range.Column = -(range.Column2 - range.Column + 1);
                    range.Column2 = -1;
                    range.Row = -(range.Row2 - range.Row + 1);
                    range.Row2 = -1;
                }
                else
                {
                    range = Grid.MergeManager.GetMergedRange(GridCellType.Cell, range);
                }
            }

            // Offsets at the range's first row and column, and just past its last ones, give its
            // top-left and bottom-right corners in unscaled grid coordinates.
            var actualRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
            var cellRangeRowOffset = CellFactory.GetRowOffset(actualRange.Row);
            var cellRangeExtentY = CellFactory.GetRowOffset(actualRange.Row + actualRange.RowsCount);
            var cellRangeColumnOffset = CellFactory.GetColumnOffset(actualRange.Column);
            var cellRangeExtentX = CellFactory.GetColumnOffset(actualRange.Column + actualRange.ColumnsCount);

            var adornerTopLeft = ConvertToAdornerLayerPoint(new C1Point(cellRangeColumnOffset, cellRangeRowOffset));
            var adornerBottomRight = ConvertToAdornerLayerPoint(new C1Point(cellRangeExtentX, cellRangeExtentY));

            // Adorners appear only when enabled, with no active editor, in CellRange or RowRange
            // mode; every other case hides them.
            if (ShowAdorners && ActiveEditor == null)
            {
                if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                {
                    DisplayAdorners();

                    switch (SelectionMode)
                    {
                        case GridSelectionMode.CellRange:
                            // In CellRange mode each adorner is centered on a corner of the range.
                            SetPositionWithBorderDetection(TopAdorner, adornerTopLeft.X, adornerTopLeft.Y);
                            SetPositionWithBorderDetection(BottomAdorner, adornerBottomRight.X, adornerBottomRight.Y);
                            break;
                        case GridSelectionMode.RowRange:
                            // In RowRange mode both adorners share one x, centered between the
                            // start of the first non-header column and the nearer of the layer
                            // width and the last column's end, scaled by zoom. At zoom 1, start
                            // 50, end 1000 and width 400 give a center of 225.
                            var start = CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount) * ZoomScale;
                            var end = CellFactory.GetColumnOffset(CellFactory.ColumnsCount) * ZoomScale;
                            var center = start + (Math.Min(finalSize.Width, end) - start) / 2;
                            SetPositionWithBorderDetection(TopAdorner, center, adornerTopLeft.Y);
                            SetPositionWithBorderDetection(BottomAdorner, center, adornerBottomRight.Y);
                            break;
                        default:
                            //do nothing adorners have been positioned earlier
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

            if (!ActualShowMarquee || range == null)
            {
                HideMarquee();
                return;
            }

            // The marquee spans the converted corners. A range clamped to zero width or height,
            // such as one scrolled fully under the headers, hides it.
            var height = adornerBottomRight.Y - adornerTopLeft.Y;
            var width = adornerBottomRight.X - adornerTopLeft.X;
            var left = adornerTopLeft.X;
            var top = adornerTopLeft.Y;

            if (width <= 0 || height <= 0)
            {
                HideMarquee();
                return;
            }

            // ArrangeInCanvas places the marquee directly at the computed rectangle rather than
            // through margins.
            Marquee.SetAlpha(1);
            Marquee.ArrangeInCanvas(new C1Rect(left, top, width, height));
        }

        private void MoveMarqueLocation(C1Rect location)
        {
            if (!_currentMarqueeLocation.HasValue)
            {
                _currentMarqueeLocation = location;
            }

            if (!_desiredMarqueeLocation.HasValue)
            {
                C1RenderThread.Rendering += OnRendering;
            }

            _desiredMarqueeLocation = location;
        }

        private void OnRendering(object sender, EventArgs e)
        {
            var coef = 0.5;

            var newLocation = new C1Rect(
                Interpolate(_currentMarqueeLocation.Value.Left, _desiredMarqueeLocation.Value.Left, coef),
                Interpolate(_currentMarqueeLocation.Value.Top, _desiredMarqueeLocation.Value.Top, coef),
                Interpolate(_currentMarqueeLocation.Value.Width, _desiredMarqueeLocation.Value.Width, coef),
                Interpolate(_currentMarqueeLocation.Value.Height, _desiredMarqueeLocation.Value.Height, coef));

            if (ApproximateEquals(newLocation, _desiredMarqueeLocation.Value))
            {
                newLocation = _desiredMarqueeLocation.Value;
                C1RenderThread.Rendering -= OnRendering;
                _desiredMarqueeLocation = null;
            }

            Marquee.ArrangeInCanvas(newLocation);
            Marquee.RequestLayout();
            _currentMarqueeLocation = newLocation;
        }

        private bool ApproximateEquals(C1Rect rect1, C1Rect rect2)
        {
            return DoubleEx.ApproximateEquals(rect1.Left, rect2.Left)
               && DoubleEx.ApproximateEquals(rect1.Top, rect2.Top)
               && DoubleEx.ApproximateEquals(rect1.Width, rect2.Width)
               && DoubleEx.ApproximateEquals(rect1.Height, rect2.Height);
        }

        /// <summary>
        /// Linear interpolation: coef 0 gives x and 1 gives y, while x 10, y 20 and coef 0.5 give
        /// 15.
        /// </summary>
        public double Interpolate(double x, double y, double coef)
        {
            return x + (y - x) * coef;
        }

        private void HideMarquee()
        {
            Marquee.SetAlpha(0);
        }

        /// <summary>
        /// Hidden adorners are made transparent and have user interaction disabled; DisplayAdorners
        /// reverses both.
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
        /// Centers the element on the point, then clamps it inside the layer; e.g. a 40 wide
        /// adorner at x 490 in a 500 wide layer gives 470, limited to 460. The vertical axis is
        /// clamped the same way using TopAdorner's height.
        /// </summary>
        private void SetPositionWithBorderDetection(global::Android.Views.View element, double left, double top)
        {
            SetPosition(element,
                System.Math.Max(0, System.Math.Min(this.GetActualWidth() - element.GetActualWidth(), left - element.GetActualWidth() / 2d)),
                System.Math.Max(0, System.Math.Min(this.GetActualHeight() - TopAdorner.GetActualHeight(), top - TopAdorner.GetActualHeight() / 2d)));
        }

        private void SetSize(global::Android.Views.View element, double width, double height)
        {
            var flo = element.LayoutParameters as FrameLayout.LayoutParams;
            flo.Width = (int)width;
            flo.Height = (int)height;
        }

        /// <summary>
        /// Position is stored as FrameLayout margins truncated to int, and takes effect when the
        /// layer next lays out its children.
        /// </summary>
        private void SetPosition(global::Android.Views.View element, double left, double top)
        {
            var flo = element.LayoutParameters as FrameLayout.LayoutParams;
            flo.LeftMargin = (int)left;
            flo.TopMargin = (int)top;
        }

        /// <summary>
        /// Points inside the header extent are only scaled by zoom, because headers do not scroll.
        /// Points beyond it are scaled, shifted by the scroll offset and clamped between the scaled
        /// header edge and the viewport size. E.g. with zoom 2, headers 50 wide and offset 300, x
        /// 200 maps to 100, and x 100 maps to -100, which is clamped to 100.
        /// </summary>
        internal C1Point ConvertToAdornerLayerPoint(C1Point point)
        {
            var zoomScale = ZoomScale;
            var headersSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

            var x = point.X > headersSize.Width
                ? System.Math.Max(headersSize.Width * zoomScale, System.Math.Min(Grid.ViewportWidth, point.X * zoomScale - Grid.HorizontalOffset))
                : (point.X * zoomScale);

            var y = point.Y > headersSize.Height
                ? System.Math.Max(headersSize.Height * zoomScale, System.Math.Min(Grid.ViewportHeight, point.Y * zoomScale - Grid.VerticalOffset))
                : (point.Y * zoomScale);

            return new C1Point(x, y);
        }

        /// <summary>
        /// Same corner computation as Layout but without merge expansion, giving the range's
        /// rectangle in layer coordinates; the width or height can be zero after clamping.
        /// </summary>
        internal C1Rect GetRangePositionRect(GridCellRange range)
        {
            var globalRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
            var cellRangeRowOffset = CellFactory.GetRowOffset(globalRange.Row);
            var cellRangeExtentY = CellFactory.GetRowOffset(globalRange.Row + globalRange.RowsCount);
            var cellRangeColumnOffset = CellFactory.GetColumnOffset(globalRange.Column);
            var cellRangeExtentX = CellFactory.GetColumnOffset(globalRange.Column + globalRange.ColumnsCount);

            var adornerTopLeft = ConvertToAdornerLayerPoint(new C1Point(cellRangeColumnOffset, cellRangeRowOffset));
            var adornerBottomRight = ConvertToAdornerLayerPoint(new C1Point(cellRangeExtentX, cellRangeExtentY));

            return new C1Rect(adornerTopLeft.X, adornerTopLeft.Y, adornerBottomRight.X - adornerTopLeft.X, adornerBottomRight.Y - adornerTopLeft.Y);
        }

        /// <summary>
        /// Inverse mapping without clamping; the header test uses the scaled header size. E.g. with
        /// zoom 2, headers 50 wide and offset 300, x 150 exceeds 100 and maps to (150 + 300) / 2 =
        /// 225, while x 80 maps to 40.
        /// </summary>
        internal C1Point ConvertFromAdornerLayerPoint(C1Point point)
        {
            var zoomScale = ZoomScale;
            var headersSize = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);

            var x = point.X > headersSize.Width * zoomScale
                ? (point.X + Grid.HorizontalOffset) / zoomScale
                : point.X / zoomScale;

            var y = point.Y > headersSize.Height * zoomScale
                ? (point.Y + Grid.VerticalOffset) / zoomScale
                : point.Y / zoomScale;

            return new C1Point(x, y);
        }
    }
}
