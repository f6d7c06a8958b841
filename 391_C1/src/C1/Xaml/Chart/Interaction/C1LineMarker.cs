/*
 * Draws a crosshair of one or two lines plus a content box as a layer over a C1FlexChart's plot
 * area, and tracks the point they mark in both pixel and data coordinates. Pointer moves (Move
 * mode) or drags of a line or the content box (Drag mode) produce a pixel point; Move clamps and
 * hit-tests it, OnPositionChanged converts it to data values through the first series' axes (or
 * the chart's own axes), then rebuilds the content and repositions lines and box. When the chart
 * re-renders with a different plot rectangle or axis range, the stored data point is converted
 * back to pixels so the marker stays on the same data value. The chart arrives through
 * IChartLayer.Chart, and chart-driven handlers do nothing until OnApplyTemplate has set _isLoaded.
 */
using System;
using System.Text;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using C1.Util.Licensing;
using DorviRo;
using System.Runtime.InteropServices.WindowsRuntime;


namespace C1.Xaml.Chart.Interaction
{
    /// <summary>
    /// Represents vertical and horizontal lines that can be used to help determine position of specific data points.
    /// </summary>
    [TemplatePart(Name = RootElementName, Type = typeof(Canvas))]
    [TemplatePart(Name = VerticalLinesElementName, Type = typeof(Line))]
    [TemplatePart(Name = HorizontalLinesElementName, Type = typeof(Line))]
    [TemplatePart(Name = ContentElementName, Type = typeof(Border))]
    public partial class C1LineMarker : Control, IChartLayer
    {
        /// <summary>
        /// Template part names; they match the TemplatePart attributes and are looked up in
        /// OnApplyTemplate.
        /// </summary>
        internal const string RootElementName = "Root";
        internal const string VerticalLinesElementName = "VerticalLine";
        internal const string HorizontalLinesElementName = "HorizontalLine";
        internal const string ContentElementName = "Content";

        /// <summary>
        /// Template parts; the lines and the box are positioned by setting their coordinates and
        /// Canvas offsets directly.
        /// </summary>
        internal Line _elementVerticalLine;
        internal Line _elementHorizontalLine;
        internal Border _elementContent;

        /// <summary>
        /// Changing Alignment re-resolves the box placement at once, through
        /// OnOnAlignmentPropertyChanged with reset set to true.
        /// </summary>
        public static readonly DependencyProperty AlignmentProperty = DependencyProperty.Register(
            "Alignment", typeof(LineMarkerAlignment), typeof(C1LineMarker), new PropertyMetadata(LineMarkerAlignment.Auto, OnAlignmentPropertyChanged));
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(C1LineMarker), new PropertyMetadata(null));
        /// <summary>
        /// DragContent and DragLines only matter when Interaction is Drag; they decide which hover
        /// can arm a drag target.
        /// </summary>
        public static readonly DependencyProperty DragContentProperty = DependencyProperty.Register(
            "DragContent", typeof(bool), typeof(C1LineMarker), new PropertyMetadata(false));
        public static readonly DependencyProperty DragLinesProperty = DependencyProperty.Register(
           "DragLines", typeof(bool), typeof(C1LineMarker), new PropertyMetadata(false));
        /// <summary>
        /// Half-width, in pixels, of the band around each visible line in which hovering arms a
        /// line drag; the default of 15 gives a 30-pixel band.
        /// </summary>
        public static readonly DependencyProperty DragThresholdProperty = DependencyProperty.Register(
            "DragThreshold", typeof(double), typeof(C1LineMarker), new PropertyMetadata(15d));
        public static readonly DependencyProperty InteractionProperty = DependencyProperty.Register(
           "Interaction", typeof(LineMarkerInteraction), typeof(C1LineMarker), new PropertyMetadata(LineMarkerInteraction.Move, OnInteractionPropertyChanged));
        public static readonly DependencyProperty LinesProperty = DependencyProperty.Register(
            "Lines", typeof(LineMarkerLines), typeof(C1LineMarker), new PropertyMetadata(LineMarkerLines.Vertical, OnLinesPropertyChanged));
        /// <summary>
        /// NaN (the default) lets the marker follow the pointer along that axis; any other value
        /// pins that coordinate to a fraction of the plot rectangle, see FixedHorizontalPosition
        /// and FixedVerticalPosition.
        /// </summary>
        public static readonly DependencyProperty HorizontalPositionProperty = DependencyProperty.Register(
            "HorizontalPosition", typeof(double), typeof(C1LineMarker), new PropertyMetadata(Double.NaN, OnPositionPropertyChanged));
        public static readonly DependencyProperty VerticalPositionProperty = DependencyProperty.Register(
            "VerticalPosition", typeof(double), typeof(C1LineMarker), new PropertyMetadata(Double.NaN, OnPositionPropertyChanged));
        public static readonly DependencyProperty LineWidthProperty = DependencyProperty.Register(
           "LineWidth", typeof(double), typeof(C1LineMarker), new PropertyMetadata(1d));
        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register(
            "LineBrush", typeof(Brush), typeof(C1LineMarker), new PropertyMetadata(new SolidColorBrush(Windows.UI.Colors.Black)));

        /// <summary>
        /// Marker point in pixels relative to the chart; every move, drag and render path writes it
        /// before repositioning the visuals.
        /// </summary>
        private Point _currentPosition;
        /// <summary>
        /// Same point in axis data units; X and Y return it, and OnChartRendered converts it back
        /// to pixels after layout changes.
        /// </summary>
        private Point _currentDataPoint;
        private C1DragHelper _dragHelper;
        private C1DragHelper _contentDragHelper;
        /// <summary>
        /// Element armed for dragging by the last hover: Lines, Content or None; DoDrag needs it to
        /// be something other than None.
        /// </summary>
        private DragElement _dragElement;
        /// <summary>
        /// Alignment actually in use; it differs from Alignment only when Alignment is Auto, and is
        /// recomputed only when SetContentPosition gets reset set to true.
        /// </summary>
        private LineMarkerAlignment _actualAlignment;
        private C1FlexChart _parentChart;
        /// <summary>
        /// True between a drag start accepted by DoDrag and its completion; it stops pointer-move
        /// hover logic from changing the drag target mid-drag.
        /// </summary>
        private bool _startDrag;
        private bool _isLoaded;
        /// <summary>
        /// Plot rectangle and axis ranges seen at the last render; OnChartRendered compares against
        /// them to detect layout changes, and SetLinesPosition and SetContentPosition use _plotRect
        /// for range checks.
        /// </summary>
        private Rect _plotRect;
        private Rect _axistRect;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LineMarker"/> class.
        /// </summary>
        public C1LineMarker()
        {
            DefaultStyleKey = typeof(C1LineMarker);
            LicenseHelper.License(typeof(C1LineMarker), this);
        }

        /// <summary>
        /// A drag is only honoured in Drag mode and when a prior hover armed a line or the content
        /// box.
        /// </summary>
        private bool DoDrag
        {
            get { return Interaction == LineMarkerInteraction.Drag && _dragElement != DragElement.None; }
        }

        /// <summary>
        /// Pins the vertical coordinate as a fraction of plot height; with PlotRect.Y 50, Height
        /// 200 and VerticalPosition 0.25 it gives 50 + 200 * 0.25 = 100.
        /// </summary>
        private double FixedVerticalPosition
        {
            get { return ParentChart.PlotRect.Y + ParentChart.PlotRect.Height * VerticalPosition; }
        }

        /// <summary>
        /// Same mapping along X: PlotRect.X 40, Width 400 and HorizontalPosition 0.5 give 240.
        /// </summary>
        private double FixedHorizontalPosition
        {
            get { return ParentChart.PlotRect.X + ParentChart.PlotRect.Width * HorizontalPosition; }
        }

        /// <summary>
        /// Gets the X coordinate of the data point.
        /// </summary>
        public double X
        {
            // Data-unit value of the last position, in the units of the axis chosen in
            // OnPositionChanged.
            get
            {
                return _currentDataPoint.X;
            }
        }
        /// <summary>
        /// Gets the Y coordinate of the data point.
        /// </summary>
        public double Y
        {
            get
            {
                return _currentDataPoint.Y;
            }
        }

        /// <summary>
        /// Gets or sets the position of the content box relative to the vertical and horizontal lines (<see cref="LineMarkerAlignment.Auto"/> means that the position will be adjusted). 
        /// </summary>
        public LineMarkerAlignment Alignment
        {
            get { return (LineMarkerAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="C1LineMarker"/>.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the <see cref="C1LineMarker"/> will be dragable via its content.
        /// </summary>
        public bool DragContent
        {
            get { return (bool)GetValue(DragContentProperty); }
            set { SetValue(DragContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the lines of the <see cref="C1LineMarker"/> will be dragable. 
        /// </summary>
        public bool DragLines
        {
            get { return (bool)GetValue(DragLinesProperty); }
            set { SetValue(DragLinesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum distance between the position of the mouse and the vertical or horizontal line in pixels. 
        /// </summary>
        public double DragThreshold
        {
            get { return (double)GetValue(DragThresholdProperty); }
            set { SetValue(DragThresholdProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the way user interacts with <see cref="C1LineMarker"/>.
        /// </summary>
        public LineMarkerInteraction Interaction
        {
            get { return (LineMarkerInteraction)GetValue(InteractionProperty); }
            set { SetValue(InteractionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the style of the <see cref="C1LineMarker"/>'s lines.
        /// </summary>
        public LineMarkerLines Lines
        {
            get { return (LineMarkerLines)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the horizontal position of the <see cref="C1LineMarker"/> inside the bounds of the chart's <see cref="C1FlexChart.PlotRect"/>. 
        /// </summary>
        public double HorizontalPosition
        {
            get { return (double)GetValue(HorizontalPositionProperty); }
            set { SetValue(HorizontalPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the vertical position of the <see cref="C1LineMarker"/> inside the bounds of the chart's <see cref="C1FlexChart.PlotRect"/>. 
        /// </summary>
        public double VerticalPosition
        {
            get { return (double)GetValue(VerticalPositionProperty); }
            set { SetValue(VerticalPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the lines in points.
        /// </summary>
        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush to be used for drawing box content borders.
        /// </summary>
        public Brush LineBrush
        {
            get { return (Brush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        /// <summary>
        /// Event is raised when the position property has been changed.
        /// </summary>
        public event EventHandler<PositionChangedArgs> PositionChanged;

        /// <summary>
        /// Order matters here: PositionChanged fires before _currentDataPoint is recomputed, so
        /// handlers reading X or Y during the event see the values from the previous position. The
        /// content must be rebuilt and measured before SetContentPosition, which relies on the
        /// box's DesiredSize.
        /// </summary>
        protected void OnPositionChanged(bool reset)
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, new PositionChangedArgs(_currentPosition));
            }

            // Converts with the first series' own axes when it defines them, falling back to the
            // chart axes; OnChartRendered uses the same choice so the two conversions stay inverse
            // to each other.
            Series series = ParentChart.Series.Count > 0 ? ParentChart.Series[0] : null;
            Axis axisX = series != null && series.AxisX != null ? series.AxisX : ParentChart.AxisX;
            Axis axisY = series != null && series.AxisY != null ? series.AxisY : ParentChart.AxisY;
            _currentDataPoint = new Point(axisX.ConvertBack(_currentPosition.X), axisY.ConvertBack(_currentPosition.Y));

            SetContent();
            SetLinesPosition(_currentPosition);
            SetContentPosition(_currentPosition, reset);
        }

        /// <summary>
        /// Build control template visual tree.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // The content box is wired for hover and dragging only when the template supplies it;
            // _isLoaded is set afterwards, which unblocks the chart and property handlers that
            // check it.
            base.OnApplyTemplate();

            _elementHorizontalLine = GetTemplateChild(HorizontalLinesElementName) as Line;
            _elementVerticalLine = GetTemplateChild(VerticalLinesElementName) as Line;
            _elementContent = GetTemplateChild(ContentElementName) as Border;
            if (_elementContent != null)
            {
                InitializeContent();
            }
            _isLoaded = true;
            OnAfterApplyTemplate();
        }

        /// <summary>
        /// Applies the current Interaction to hit testing now that the parts exist, since property
        /// changes before this point are ignored.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            SetIsHitTestVisible();
        }

        /// <summary>
        /// Content and line drags share these three handlers; which element moves is decided by
        /// _dragElement, not by the helper that raised the event.
        /// </summary>
        private void InitializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarting += OnDragStarting;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;
        }
        /// <summary>
        /// Unsubscribes the same three handlers before asking the helper to finalize itself.
        /// </summary>
        private void FinializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarting -= OnDragStarting;
            dragHelper.DragDelta -= OnDragDelta;
            dragHelper.DragCompleted -= OnDragCompleted;

            dragHelper.FinalizeHelper();
        }

        /// <summary>
        /// Pointer hover on the box arms or disarms a content drag, and a drag helper in Drag mode
        /// reports the actual drag gestures for it.
        /// </summary>
        private void InitializeContent()
        {
            _elementContent.PointerMoved += OnElementContentPointerMove;
            _elementContent.PointerExited += OnElementContentPointerExited;
            _contentDragHelper = new C1DragHelper(_elementContent, C1DragHelperMode.Drag);
            InitializeDragHelper(_contentDragHelper);
        }

        /// <summary>
        /// Replaces each coordinate with its pinned value when the matching position property is
        /// not NaN, keeping the incoming coordinate otherwise.
        /// </summary>
        private Point GetActualPosition(Point pt)
        {
            pt.Y = (Double.IsNaN(VerticalPosition)) ? pt.Y : FixedVerticalPosition;
            pt.X = (Double.IsNaN(HorizontalPosition)) ? pt.X : FixedHorizontalPosition;
            return pt;
        }

        /// <summary>
        /// Sets the cursor on the current window.
        /// </summary>
        private void SetCursor(Windows.UI.Core.CoreCursorType cursor)
        {
            Window.Current.CoreWindow.PointerCursor = new Windows.UI.Core.CoreCursor(cursor, 2);
        }

        /// <summary>
        /// A string Content is a format template filled from a hit test at the current pixel point,
        /// for example with the data under the marker; a UIElement is shown as is. When the hit
        /// test returns null, the method leaves before measuring and the previous child stays.
        /// Measuring against the plot size fills DesiredSize for the placement logic.
        /// </summary>
        private void SetContent()
        {
            Rect plotRect = ParentChart.PlotRect;
            if (Content is string)
            {
                HitTestInfo hti = ParentChart.HitTest(_currentPosition, false);
                if (hti == null)
                {
                    return;
                }
                string txt = hti.Format(Content.ToString());
                TextBlock t = new TextBlock() { Text = txt };
                _elementContent.Child = t;
            }
            else if (Content is UIElement)
            {
                _elementContent.Child = Content as UIElement;
            }
            _elementContent.Measure(new Size(plotRect.Width, plotRect.Height));
        }
        
        /// <summary>
        /// Stretches the vertical line over the full plot height and the horizontal line over the
        /// full plot width; only the other coordinate moves afterwards.
        /// </summary>
        private void SetLinesSize()
        {
            var rect = ParentChart.PlotRect;
            _elementVerticalLine.Y1 = rect.Y;
            _elementVerticalLine.Y2 = rect.Bottom;
            _elementHorizontalLine.X1 = rect.X;
            _elementHorizontalLine.X2 = rect.Right;
        }

        /// <summary>
        /// Each line moves only along its own axis, setting both end points to the same value. A
        /// coordinate outside the cached plot rectangle is replaced with -10000 rather than being
        /// drawn over the axes or margins.
        /// </summary>
        private void SetLinesPosition(Point pt)
        {
            double value;
            if (DataUtils.IsValid(pt.X))
            {
                if (pt.X < _plotRect.Left || pt.X > _plotRect.Right)
                {
                    pt.X = -10000;
                }
                _elementVerticalLine.X2 = _elementVerticalLine.X1 = value = pt.X;
            }
            if (DataUtils.IsValid(pt.Y))
            {
                if (pt.Y < _plotRect.Top || pt.Y > _plotRect.Bottom)
                {
                    pt.Y = -10000;
                }
                _elementHorizontalLine.Y2 = _elementHorizontalLine.Y1 = value = pt.Y;
            }
        }

        /// <summary>
        /// Places the box beside the crossing point. It stays visible while either coordinate lies
        /// inside the plot; only when both are out of range is it collapsed.
        /// </summary>
        private void SetContentPosition(Point pt, bool reset)
        {
            if (_elementContent == null)
            {
                return;
            }

            bool inRangeX = pt.X >= _plotRect.Left && pt.X <= _plotRect.Right;
            bool inRangeY = pt.Y >= _plotRect.Top && pt.Y <= _plotRect.Bottom;

            _elementContent.Visibility = inRangeX || inRangeY ? Visibility.Visible : Visibility.Collapsed;

            // Uses the size measured in SetContent, and half of each line's stroke so the box sits
            // next to the line rather than over it.
            double width = _elementContent.DesiredSize.Width;
            double height = _elementContent.DesiredSize.Height;

            double strokeWidth = _elementVerticalLine.StrokeThickness / 2;
            double strokeHeight = _elementHorizontalLine.StrokeThickness / 2;

            double x = pt.X, y = pt.Y;

            // Clamps the point into the plot rectangle; these clamped values are used by the cases
            // that add to x and y, while the Left and Top cases start again from the raw point.
            if (y < _plotRect.Top)
            {
                y = _plotRect.Top;
            }
            else if (y > _plotRect.Bottom)
            {
                y = _plotRect.Bottom;
            }

            if (x < _plotRect.Left)
            {
                x = _plotRect.Left;
            }
            else if (x > _plotRect.Right)
            {
                x = _plotRect.Right;
            }

            // With reset and Auto, the side is chosen from room in the plot: pt.X 480, width 60,
            // half stroke 0.5 and Right 500 give 540.5 > 500, so Left; pt.Y 60, height 30 and Top
            // 50 give 29.5 < 50, so Bottom. Left|Bottom then yields x = 480 - 0.5 - 60 = 419.5 and
            // y = 60 + 0.5 = 60.5.
            if (reset)
            {
                _actualAlignment = Alignment;
                if (_actualAlignment == LineMarkerAlignment.Auto)
                {
                    var rect = ParentChart.PlotRect;
                    if (pt.X + width + strokeWidth > rect.Right)
                    {
                        _actualAlignment = LineMarkerAlignment.Left;
                    }
                    else
                    {
                        _actualAlignment = LineMarkerAlignment.Right;
                    }
                    if (pt.Y - height - strokeHeight < rect.Top)
                    {
                        _actualAlignment = _actualAlignment | LineMarkerAlignment.Bottom;
                    }
                    else
                    {
                        _actualAlignment = _actualAlignment | LineMarkerAlignment.Top;
                    }
                }
            }

            // Without reset the previously resolved alignment is reused, so the box keeps its side
            // while content is being dragged.
            switch (_actualAlignment)
            {
                case LineMarkerAlignment.Left:
                    x = pt.X - strokeWidth - width;
                    y = pt.Y + strokeHeight;
                    break;
                case LineMarkerAlignment.Top:
                    x = pt.X + strokeWidth;
                    y = pt.Y - strokeHeight - height;
                    break;
                case LineMarkerAlignment.Right:
                case LineMarkerAlignment.Bottom:
                    x += strokeWidth;
                    y += strokeHeight;
                    break;
                case LineMarkerAlignment.Left | LineMarkerAlignment.Top:
                    x = pt.X - strokeWidth - width;
                    y = pt.Y - strokeWidth - height;
                    break;
                case LineMarkerAlignment.Left | LineMarkerAlignment.Bottom:
                    x = pt.X - strokeWidth - width;
                    y += strokeHeight;
                    break;
            }

            Canvas.SetLeft(_elementContent, x);
            Canvas.SetTop(_elementContent, y);
        }

        /// <summary>
        /// Only Drag mode lets the box and the lines receive pointer input; in Move mode pointer
        /// input goes past them. Before the template is applied the call does nothing.
        /// </summary>
        private void SetIsHitTestVisible()
        {
            if (_isLoaded)
            {
                if (Interaction == LineMarkerInteraction.Drag)
                {
                    _elementContent.IsHitTestVisible = true;
                    _elementHorizontalLine.IsHitTestVisible = true;
                    _elementVerticalLine.IsHitTestVisible = true;
                }
                else
                {
                    _elementContent.IsHitTestVisible = false;
                    _elementHorizontalLine.IsHitTestVisible = false;
                    _elementVerticalLine.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Shows only the lines selected by Lines; a hidden line also stops counting for the drag
        /// threshold test in OnChartPointerMove.
        /// </summary>
        private void SetLinesVisibility()
        {
            switch (Lines)
            {
                case LineMarkerLines.None:
                    _elementHorizontalLine.Visibility = Visibility.Collapsed;
                    _elementVerticalLine.Visibility = Visibility.Collapsed;
                    break;
                case LineMarkerLines.Both:
                    _elementHorizontalLine.Visibility = Visibility.Visible;
                    _elementVerticalLine.Visibility = Visibility.Visible;
                    break;
                case LineMarkerLines.Vertical:
                    _elementHorizontalLine.Visibility = Visibility.Collapsed;
                    _elementVerticalLine.Visibility = Visibility.Visible;
                    break;
                case LineMarkerLines.Horizontal:
                    _elementHorizontalLine.Visibility = Visibility.Visible;
                    _elementVerticalLine.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Clamps X into the plot rectangle but leaves Y as is, then accepts the point only when
        /// the hit test places it in the plot or chart area. An unchanged point is skipped, so
        /// PositionChanged fires only for real movement.
        /// </summary>
        private void Move(Point pt, bool reset)
        {
            if (pt.X > ParentChart.PlotRect.Right)
            {
                pt.X = ParentChart.PlotRect.Right;
            }
            if (pt.X < ParentChart.PlotRect.Left)
            {
                pt.X = ParentChart.PlotRect.Left;
            }

            HitTestInfo hti = ParentChart.HitTest(pt, false);
            if (hti.ChartElement == ChartElement.PlotArea || hti.ChartElement == ChartElement.ChartArea)
            {
                if (_currentPosition != pt)
                {
                    _currentPosition = pt;
                    OnPositionChanged(reset);
                }
            }
        }

        /// <summary>
        /// Once the chart has loaded, lays out the lines and starts the marker at the plot's
        /// top-left corner, or at the pinned coordinates, re-resolving alignment.
        /// </summary>
        private void OnChartLoaded(object sender, RoutedEventArgs e)
        {
            if (!_isLoaded)
            {
                return;
            }
            SetLinesVisibility();
            SetLinesSize();
            // The comparison against _currentPosition keeps a repeated load at the same point from
            // raising PositionChanged again.
            Point pt = GetActualPosition(new Point(ParentChart.PlotRect.X, ParentChart.PlotRect.Y));
            if (pt != _currentPosition)
            {
                _currentPosition = pt;
                OnPositionChanged(true);
            }
        }

        /// <summary>
        /// Keeps the marker on its data value across re-layouts: when the plot rectangle or the
        /// visible axis range differs from the cached one, the cache is refreshed and the stored
        /// data point is converted back to pixels.
        /// </summary>
        private void OnChartRendered(object sender, EventArgs e)
        {
            if (!_isLoaded)
            {
                return;
            }

            Series series = ParentChart.Series.Count > 0 ? ParentChart.Series[0] : null;
            Axis axisX = series != null && series.AxisX != null ? series.AxisX : ParentChart.AxisX;
            Axis axisY = series != null && series.AxisY != null ? series.AxisY : ParentChart.AxisY;

            // Rectangle in data units built from the axis minima and maxima, used only to detect
            // zoom or range changes.
            Rect actualRect = new Rect(axisX.GetMin(), axisY.GetMin(), axisX.GetMax() - axisX.GetMin(), axisY.GetMax() - axisY.GetMin());

            if (_plotRect != ParentChart.PlotRect || _axistRect != actualRect)
            {
                _plotRect = ParentChart.PlotRect;
                _axistRect = actualRect;

                SetLinesSize();
                Point pt = new Point(axisX.Convert(_currentDataPoint.X), axisY.Convert(_currentDataPoint.Y));

                // Repositions the lines and box directly, without OnPositionChanged, so no event
                // fires, the content is not rebuilt and the resolved alignment is kept.
                if (pt != _currentPosition)
                {
                    _currentPosition = pt;
                    SetLinesPosition(pt);
                    SetContentPosition(pt, false);
                }
            }
        }

        /// <summary>
        /// In Drag mode this only arms a target. A pointer within DragThreshold of a visible line
        /// arms Lines, so with the vertical line at X 200 and threshold 15 any X from 185 to 215
        /// counts. A box hover already armed by the content handler is kept, otherwise the target
        /// is cleared. In Move mode the marker follows the pointer. Nothing changes while a drag is
        /// in progress.
        /// </summary>
        private void OnChartPointerMove(object sender, PointerRoutedEventArgs e)
        {
            if (_startDrag || !_isLoaded)
            {
                return;
            }

            Point currentPos = e.GetCurrentPoint(this).Position;
            if (Interaction == LineMarkerInteraction.Drag)
            {
                if (DragLines)
                {
                    double vLinePos = _elementVerticalLine.X1;
                    double hLinePos = _elementHorizontalLine.Y1;
                    if ((currentPos.X >= (vLinePos - DragThreshold) && currentPos.X <= (vLinePos + DragThreshold) && _elementVerticalLine.Visibility == Visibility.Visible)
                        || (currentPos.Y >= (hLinePos - DragThreshold) && currentPos.Y <= (hLinePos + DragThreshold) && _elementHorizontalLine.Visibility == Visibility.Visible))
                    {
                        SetCursor(Windows.UI.Core.CoreCursorType.Hand);
                        _dragElement = DragElement.Lines;
                        return;
                    }
                }
                if (DragContent && _dragElement == DragElement.Content)
                {
                    return;
                }
                _dragElement = DragElement.None;
            }
            else if (Interaction == LineMarkerInteraction.Move)
            {
                currentPos = e.GetCurrentPoint(this).Position;
                Move(currentPos, true);
            }
        }

        /// <summary>
        /// A drag begins only if a hover armed a target first; otherwise _startDrag stays false and
        /// the later delta and completion events are ignored.
        /// </summary>
        private void OnDragStarting(object sender, C1DragStartingEventArgs e)
        {
            if (DoDrag)
            {
                _startDrag = true;
            }
        }

        /// <summary>
        /// A content drag moves the point by the drag delta, while a line drag jumps to the pointer
        /// position relative to the chart. In both cases a coordinate locked by Lines is held:
        /// Horizontal keeps X, Vertical keeps Y.
        /// </summary>
        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (!_startDrag)
            {
                return;
            }

            if (DoDrag)
            {
                Point pt = new Point();
                if (_dragElement == DragElement.Content)
                {
                    pt.X = _currentPosition.X + (Lines == LineMarkerLines.Horizontal ? 0 : e.DeltaTranslation.X);
                    pt.Y = _currentPosition.Y + (Lines == LineMarkerLines.Vertical ? 0 : e.DeltaTranslation.Y);
                }
                else
                {
                    pt = e.GetPosition(ParentChart);
                    pt.X = Lines == LineMarkerLines.Horizontal ? _currentPosition.X : pt.X;
                    pt.Y = Lines == LineMarkerLines.Vertical ? _currentPosition.Y : pt.Y;
                }
                // Alignment is re-resolved only for line drags, so a dragged box keeps its side
                // until OnDragCompleted.
                Move(pt, _dragElement == DragElement.Lines);
            }
        }

        /// <summary>
        /// Ends the drag, restores the arrow cursor, disarms the target and re-resolves the box
        /// side for the final position.
        /// </summary>
        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (!_startDrag)
            {
                return;
            }
            if (DoDrag)
            {
                _startDrag = false;
                SetCursor(Windows.UI.Core.CoreCursorType.Arrow);
                _dragElement = DragElement.None;
                SetContentPosition(_currentPosition, true);
            }
        }

        /// <summary>
        /// Leaving the box disarms a content drag only when no drag is running, so a fast drag that
        /// slips off the box is not cut short.
        /// </summary>
        private void OnElementContentPointerExited(object sender, PointerRoutedEventArgs e)
        {
            if (!_startDrag && DragContent && Interaction == LineMarkerInteraction.Drag)
            {
                _dragElement = DragElement.None;
                SetCursor(Windows.UI.Core.CoreCursorType.Arrow);
            }
        }

        /// <summary>
        /// Hovering the box in Drag mode with DragContent on arms a content drag;
        /// OnChartPointerMove leaves this choice in place.
        /// </summary>
        private void OnElementContentPointerMove(object sender, PointerRoutedEventArgs e)
        {
            if (!_startDrag && DragContent && Interaction == LineMarkerInteraction.Drag)
            {
                _dragElement = DragElement.Content;
                SetCursor(Windows.UI.Core.CoreCursorType.Hand);
            }
        }

        #region Static event handlers

        /// <summary>
        /// Dependency property callbacks: each casts the sender to C1LineMarker and forwards the
        /// old value to the matching instance handler.
        /// </summary>
        private static void OnAlignmentPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            C1LineMarker marker = obj as C1LineMarker;
            if (marker != null)
            {
                marker.OnOnAlignmentPropertyChanged((LineMarkerAlignment)e.OldValue);
            }
        }

        private static void OnInteractionPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            C1LineMarker marker = obj as C1LineMarker;
            if (marker != null)
            {
                marker.OnInteractionPropertyChanged((LineMarkerInteraction)e.OldValue);
            }
        }

        private static void OnLinesPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            C1LineMarker marker = obj as C1LineMarker;
            if (marker != null)
            {
                marker.OnLinesPropertyChanged((LineMarkerLines)e.OldValue);
            }
        }

        private static void OnPositionPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            C1LineMarker marker = obj as C1LineMarker;
            if (marker != null)
            {
                marker.OnPositionPropertyChanged((double)e.OldValue);
            }
        }

        #endregion

        #region Instance method handlers

        /// <summary>
        /// Re-places the box with the new Alignment, resolving Auto again.
        /// </summary>
        private void OnOnAlignmentPropertyChanged(LineMarkerAlignment oldValue)
        {
            SetContentPosition(_currentPosition, true);
        }

        private void OnInteractionPropertyChanged(LineMarkerInteraction oldValue)
        {
            SetIsHitTestVisible();
        }

        /// <summary>
        /// Before the template is applied there are no lines to update; OnChartLoaded applies the
        /// visibility later.
        /// </summary>
        private void OnLinesPropertyChanged(LineMarkerLines oldValue)
        {
            if (!_isLoaded)
            {
                return;
            }
            SetLinesVisibility();
        }

        /// <summary>
        /// Applies pinned coordinates to the current point; a coordinate whose property is NaN
        /// keeps its current value, and an unchanged point raises nothing.
        /// </summary>
        private void OnPositionPropertyChanged(double oldValue)
        {
            if (!_isLoaded)
            {
                return;
            }

            Point pt = GetActualPosition(_currentPosition);
            if (pt != _currentPosition)
            {
                _currentPosition = pt;
                OnPositionChanged(true);
            }
        }

        /// <summary>
        /// The setter passes the previous chart to DetachEvent before storing the new one and
        /// passing it to AttachEvent.
        /// </summary>
        private C1FlexChart ParentChart
        {
            get
            {
                return _parentChart;
            }
            set
            {
                C1FlexChart oldValue = _parentChart;
                DetachEvent(oldValue);

                _parentChart = value;

                AttachEvent(_parentChart);
            }
        }

        #endregion

        #region Explicit properties implementation

        /// <summary>
        /// The layer's chart as seen by the chart; a value that is not a C1FlexChart is stored as
        /// null.
        /// </summary>
        DorviRo.IChart IChartLayer.Chart
        {
            get
            {
                return ParentChart;
            }
            set
            {
                ParentChart = value as C1FlexChart;
            }
        }
        #endregion

        #region Other
        
        /// <summary>
        /// True when any other C1LineMarker among the parent chart's layers is currently able to
        /// drag, meaning it is in Drag mode with an armed target; this marker itself is skipped,
        /// and with no parent chart the result is false.
        /// </summary>
        private bool IsActiveMarker()
        {
            if (ParentChart != null)
            {
                foreach (IChartLayer layer in ParentChart.Layers)
                {
                    if (layer != this)
                    {
                        C1LineMarker marker = layer as C1LineMarker;
                        if (marker != null && marker.DoDrag)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
