using C1.UWP.Core;
using System;
using System.Linq.Expressions;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Shapes;

namespace C1.UWP.Chart.Interaction
{
    /// <summary>
    /// Line marker is a graphical tool which can be used to highlight an interesting area of the FlexChart.
    /// </summary>
    /// <remarks>Unlike a <see cref="DataMarker"/>, the <see cref="C1LineMarker"/> can be moved by user.</remarks>
    [TemplatePart(Name = RootElementName, Type = typeof(Canvas))]
    [TemplatePart(Name = VerticalLinesElementName, Type = typeof(Line))]
    [TemplatePart(Name = HorizontalLinesElementName, Type = typeof(Line))]
    [TemplatePart(Name = ContentElementName, Type = typeof(Border))]
    public partial class C1LineMarker : Control, IDependencyObject, IChartLayer
    {
        // Visual Part
        internal const string RootElementName = "Root";
        internal const string VerticalLinesElementName = "VerticalLine";
        internal const string HorizontalLinesElementName = "HorizontalLine";
        internal const string ContentElementName = "Content";
        internal Line _elementVerticalLine;
        internal Line _elementHorizontalLine;
        internal Border _elementContent;

        // Commands, Variables...
        private Point _currentPosition;
        private Point _currentDataPoint;
        private C1DragHelper _dragHelper;
        private C1DragHelper _contentDragHelper;
        private DragElement _dragElement;
        private LineMarkerAlignment _actualAlignment;
        private bool _startDrag;
        private bool _isLoaded;
        private FlexChart _parentChart;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LineMarker"/> class.
        /// </summary>
        public C1LineMarker()
            : base()
        {
            // The default line styles are a theme-colored stroke 1 pixel wide. SetLinesPosition
            // reads these styles without null checks.
            DefaultStyleKey = typeof(C1LineMarker);
            VerticalLineStyle = new ChartStyle { StrokeThickness = 1, Stroke = ColorEx.ThemeForegroundColor };
            HorizontalLineStyle = new ChartStyle { StrokeThickness = 1, Stroke = ColorEx.ThemeForegroundColor };
        }

        #region Internal

        /// <summary>
        /// A drag proceeds only in Drag mode with a target chosen by hovering: either the lines or
        /// the content.
        /// </summary>
        private bool DoDrag
        {
            get
            {
                return Interaction == LineMarkerInteraction.Drag
                    && _dragElement != DragElement.None;
            }
        }

        private double FixedVerticalPosition
        {
            get
            {
                // Maps the 0..1 relative position onto plot pixels. When there is no parent chart
                // it falls back to 0. Values outside 0..1 are not clamped, so they place the line
                // outside the plot.
                return ParentChart != null ? ParentChart.PlotRect.Y + ParentChart.PlotRect.Height * VerticalPosition : 0;
            }
        }

        private double FixedHorizontalPosition
        {
            get
            {
                // Same mapping for X. For example, with PlotRect.X = 50, Width = 300 and
                // HorizontalPosition = 0.25, X becomes 50 + 75 = 125.
                return ParentChart != null ? ParentChart.PlotRect.X + ParentChart.PlotRect.Width * HorizontalPosition : 0;
            }
        }
        #endregion Internal

        #region Public

        /// <summary>
        /// Gets the x-value of the line marker.
        /// </summary>
        public double X { get { return _currentDataPoint.X; } }

        /// <summary>
        /// Gets the y-value of the line marker.
        /// </summary>
        public double Y { get { return _currentDataPoint.Y; } }

        /// <summary>
        /// Identifies the <see cref="X"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty XProperty =
            DependencyPropertyEx.Register<C1LineMarker, double>(p => p.X, 0, null, null);

        /// <summary>
        /// Identifies the <see cref="Y"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty YProperty =
            DependencyPropertyEx.Register<C1LineMarker, double>(p => p.Y, 0, null, null);

        /// <summary>
        /// Identifies the <see cref="Alignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlignmentProperty =
            DependencyPropertyEx.Register<C1LineMarker, LineMarkerAlignment>(p => p.Alignment, LineMarkerAlignment.Auto, null, (s, o, n) => s.OnAlignmentPropertyChanged(o));

        /// <summary>
        /// Gets or sets the alignment of the content relative to the point where lines are intersected.
        /// </summary>
        /// <value>
        /// One of the <see cref="LineMarkerAlignment"/> values.
        /// The default value is <b>Auto</b>.
        /// </value>
        public LineMarkerAlignment Alignment
        {
            get { return (LineMarkerAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
             DependencyPropertyEx.Register<C1LineMarker, object>(p => p.Content, null, null, null);

        /// <summary>
        /// Gets or sets the content of the line marker.
        /// </summary>
        /// <remarks>The content can be a <see cref="string"/> or the <see cref="UIElement"/>.</remarks>
        /// <value>The default value is <b>null</b>.</value>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DragContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DragContentProperty =
               DependencyPropertyEx.Register<C1LineMarker, bool>(p => p.DragContent, false, null, null);

        /// <summary>
        /// Gets or sets a value indicating whether that user can drag the marker content.
        /// </summary>
        /// <value>
        /// <b>True</b> if able to drag the marker content; otherwise, <b>false</b>.
        /// The default value is <b>false</b>.
        /// </value>
        public bool DragContent
        {
            get { return (bool)GetValue(DragContentProperty); }
            set { SetValue(DragContentProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DragLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DragLinesProperty =
               DependencyPropertyEx.Register<C1LineMarker, bool>(p => p.DragLines, false, null, null);

        /// <summary>
        /// Gets or sets a value indicating whether that user can drag the lines.
        /// </summary>
        /// <remarks>
        /// The lines can be dragged when the pointer is within <see cref="DragThreshold"/> of a visible line
        /// and the <see cref="Interaction"/> is <see cref="LineMarkerInteraction.Drag"/>.
        /// </remarks>
        /// <value>
        /// <b>True</b> if able to drag the marker lines; otherwise, <b>false</b>.
        /// The default value is <b>false</b>.
        /// </value>
        public bool DragLines
        {
            get { return (bool)GetValue(DragLinesProperty); }
            set { SetValue(DragLinesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DragThreshold"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DragThresholdProperty =
               DependencyPropertyEx.Register<C1LineMarker, double>(p => p.DragThreshold, 15, null, null);

        /// <summary>
        /// Gets or sets the drag threshold of the line.
        /// </summary>
        /// <value>
        /// The threshold value is measured in device-independent pixels. 
        /// The default value is 15.
        /// </value>
        /// <remarks>
        /// It enables a drag if the pointer hits a visible line within the specified drag threshold.
        /// 
        /// When <see cref="DragLines"/> is disabled, this value is not used.
        /// </remarks>
        public double DragThreshold
        {
            get { return (double)GetValue(DragThresholdProperty); }
            set { SetValue(DragThresholdProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Interaction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InteractionProperty =
               DependencyPropertyEx.Register<C1LineMarker, LineMarkerInteraction>(p => p.Interaction, LineMarkerInteraction.Move, null, (s, o, n) => s.OnInteractionPropertyChanged(o));

        /// <summary>
        /// Gets or sets the interaction a line marker allows.
        /// </summary>
        /// <value>One of the <see cref="LineMarkerInteraction"/> values.
        /// The default value is <b>Move</b>.
        /// </value>
        public LineMarkerInteraction Interaction
        {
            get { return (LineMarkerInteraction)GetValue(InteractionProperty); }
            set { SetValue(InteractionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Lines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LinesProperty =
               DependencyPropertyEx.Register<C1LineMarker, LineMarkerLines>(p => p.Lines, LineMarkerLines.Vertical, null, (s, o, n) => s.OnLinesPropertyChanged(o));

        /// <summary>
        /// Gets or sets the visibility of lines.
        /// </summary>
        /// <value>One of the <see cref="LineMarkerLines"/> values. 
        /// The default value is <b>Vertical</b>.
        /// </value>
        public LineMarkerLines Lines
        {
            get { return (LineMarkerLines)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HorizontalPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalPositionProperty =
               DependencyPropertyEx.Register<C1LineMarker, double>(p => p.HorizontalPosition, double.NaN, null, (s, o, n) => s.OnPositionPropertyChanged(o));

        /// <summary>
        /// Gets or sets the relative x-coordinate position of the chart plot area.
        /// </summary>
        /// <value>The default value is System.Double.NaN.</value>
        /// <copyfrom cref="C1LineMarker.VerticalPosition"/>
        public double HorizontalPosition
        {
            get { return (double)GetValue(HorizontalPositionProperty); }
            set { SetValue(HorizontalPositionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="VerticalPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalPositionProperty =
               DependencyPropertyEx.Register<C1LineMarker, double>(p => p.VerticalPosition, double.NaN, null, (s, o, n) => s.OnPositionPropertyChanged(o));

        /// <summary>
        /// Gets or sets the relative y-coordinate position of the chart plot area.
        /// </summary>
        /// <value>The default value is System.Double.NaN.</value>
        /// <remarks>
        /// Set this property to the value between 0 and 1 to indicate the relative position of the chart plot area of the parent chart.
        /// </remarks>
        /// <example>
        /// In the following example 0.5 is set as the <see cref="VerticalPosition"/> of a <see cref="C1LineMarker"/>. This places the <see cref="C1LineMarker"/> exactly half way.
        /// <code language="c#">
        /// C1LineMarker lineMarker = new C1LineMarker();
        /// lineMarker.VerticalPosition = 0.5;
        /// </code>
        /// </example>
        public double VerticalPosition
        {
            get { return (double)GetValue(VerticalPositionProperty); }
            set { SetValue(VerticalPositionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="VerticalLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalLineStyleProperty =
               DependencyPropertyEx.Register<C1LineMarker, ChartStyle>(p => p.VerticalLineStyle, null, null, null);

        /// <summary>
        /// Gets or sets a style to use for the vertical line.
        /// </summary>
        /// <value>The default value is <b>null</b>.</value>
        public ChartStyle VerticalLineStyle
        {
            get { return (ChartStyle)GetValue(VerticalLineStyleProperty); }
            set { SetValue(VerticalLineStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HorizontalLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalLineStyleProperty =
               DependencyPropertyEx.Register<C1LineMarker, ChartStyle>(p => p.HorizontalLineStyle, null, null, null);

        /// <summary>
        /// Gets or sets a style to use for the horizontal line.
        /// </summary>
        /// <value>The default value is <b>null</b>.</value>
        public ChartStyle HorizontalLineStyle
        {
            get { return (ChartStyle)GetValue(HorizontalLineStyleProperty); }
            set { SetValue(HorizontalLineStyleProperty, value); }
        }

        private void OnAlignmentPropertyChanged(LineMarkerAlignment oldValue)
        {
            SetContentPosition(_currentPosition, true);
        }

        private void OnInteractionPropertyChanged(LineMarkerInteraction oldValue)
        {
            SetIsHitTestVisible();
        }

        private void OnLinesPropertyChanged(LineMarkerLines oldValue)
        {
            // Before the template is applied the line elements do not exist. OnChartLoaded applies
            // the visibility later.
            if (!_isLoaded)
                return;
            SetLinesVisibility();
        }

        private void OnPositionPropertyChanged(double oldValue)
        {
            if (!_isLoaded)
                return;
            var pt = GetActualPosition(_currentPosition);
            // Only a changed point triggers repositioning and the PositionChanged event.
            if (pt != _currentPosition)
            {
                _currentPosition = pt;
                OnPositionChanged(true);
            }
        }

        internal FlexChart ParentChart
        {
            get
            {
                return _parentChart;
            }
            set
            {
                // Event handlers move from the old chart to the new one, so only one chart drives
                // this marker.
                var old = _parentChart;
                DetachEvent(old);

                _parentChart = value;

                AttachEvent(_parentChart);
            }
        }

        IChart IChartLayer.Chart
        {
            get
            {
                return this.ParentChart;
            }
            set
            {
                // Any chart that is not a FlexChart results in a null parent.
                this.ParentChart = value as FlexChart;
            }
        }

        /// <summary>
        /// Occurs when the position is changed.
        /// </summary>
        public event EventHandler<PositionChangedArgs> PositionChanged;

        /// <summary>
        /// Raises the <see cref="C1LineMarker.PositionChanged"/> event.
        /// </summary>
        /// <param name="reset">A boolean variable to tell whether to recalculate the alignment.</param>
        protected void OnPositionChanged(bool reset)
        {
            // PointToData dereferences ParentChart without a null check, so this method requires
            // an attached chart. The data point is cached so that a resize can map it back to
            // pixels.
            _currentDataPoint = ParentChart.PointToData(_currentPosition);
            // Handlers run after _currentDataPoint is updated, so X and Y return the
            // current values inside the handler.
            if (PositionChanged != null)
            {
                PositionChanged(this, new PositionChangedArgs(_currentPosition));
            }
            // Content is rebuilt on every position change. This lets a string label reflect values
            // updated by a PositionChanged handler.
            SetContent();
            SetLinesPosition(_currentPosition);
            SetContentPosition(_currentPosition, reset);
        }
        #endregion Public

        #region Routed event handlers

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes
        /// (such as a rebuilding layout pass) call <see cref="Control.ApplyTemplate"/>.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitializeUI();
            OnAfterApplyTemplate();
        }

        private void OnAfterApplyTemplate()
        {
            SetIsHitTestVisible();
        }
        #endregion Routed event handlers

        #region Initializations

        private void InitializeUI()
        {
            _elementHorizontalLine = GetTemplateChild(HorizontalLinesElementName) as Line;
            _elementVerticalLine = GetTemplateChild(VerticalLinesElementName) as Line;
            _elementContent = GetTemplateChild(ContentElementName) as Border;

            if (_elementContent != null)
            {
                InitializeContent();
            }
            _isLoaded = true;
        }

        private void InitializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;
        }

        private void FinializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarted -= OnDragStarted;
            dragHelper.DragDelta -= OnDragDelta;
            dragHelper.DragCompleted -= OnDragCompleted;
            // Handlers are unhooked before the helper is finalized.
            dragHelper.FinalizeHelper();
        }

        private void InitializeContent()
        {
            _elementContent.PointerMoved += OnElementContentPointerMove;
            _elementContent.PointerExited += OnElementContentPointerExited;
            // Only the content border gets a drag helper here.
            _contentDragHelper = new C1DragHelper(_elementContent);
            InitializeDragHelper(_contentDragHelper);
        }
        #endregion

        #region Private

        /// <summary>
        /// Each axis follows the supplied point while its relative position is NaN. Otherwise it is
        /// pinned to the plot rectangle. For example, with PlotRect.Y = 40, Height = 200 and
        /// VerticalPosition = 0.5, Y becomes 40 + 200 * 0.5 = 140.
        /// </summary>
        private Point GetActualPosition(Point pt)
        {
            return new Point
            {
                Y = double.IsNaN(VerticalPosition) ? pt.Y : FixedVerticalPosition,
                X = double.IsNaN(HorizontalPosition) ? pt.X : FixedHorizontalPosition
            };
        }

        private void SetCursor(CoreCursorType cursor)
        {
            // Replaces the window-wide cursor. The code here only restores it to Arrow, not to any
            // earlier cursor.
            Window.Current.CoreWindow.PointerCursor = new CoreCursor(cursor, 2);
        }

        private void SetContent()
        {
            var rect = ParentChart.PlotRect;
            if (Content is string)
            {
                var tb = new TextBlock();
                tb.Text = Content as string;
                _elementContent.Child = tb;
            }
            else if (Content is UIElement)
            {
                _elementContent.Child = Content as UIElement;
            }
            // Measured against the plot size so that DesiredSize bounds the label within the plot.
            _elementContent.Measure(new Size(rect.Width, rect.Height));
        }

        private void SetLinesSize()
        {
            var rect = ParentChart.PlotRect;
            _elementVerticalLine.Y1 = rect.Y;
            _elementVerticalLine.Y2 = rect.Bottom;
            _elementHorizontalLine.X1 = rect.X;
            _elementHorizontalLine.X2 = rect.Right;
        }

        private void SetLinesPosition(Point pt)
        {
            double value;

            if (!double.IsNaN(pt.X))
            {
                // The assignment to value is never read. Only the line coordinates matter.
                _elementVerticalLine.X1 = _elementVerticalLine.X2 = value = pt.X;
            }

            // A NaN coordinate leaves that line where it was, instead of pushing NaN into the
            // shape.
            if (!double.IsNaN(pt.Y))
            {
                _elementHorizontalLine.Y1 = _elementHorizontalLine.Y2 = value = pt.Y;
            }

            _elementHorizontalLine.Stroke = HorizontalLineStyle.Stroke;
            _elementHorizontalLine.StrokeThickness = HorizontalLineStyle.StrokeThickness;
            if (HorizontalLineStyle.StrokeDashArray != null)
            {
                _elementHorizontalLine.StrokeDashArray.Clear();
                foreach (var item in HorizontalLineStyle.StrokeDashArray)
                {
                    // Dash values from the style are divided by 5 before being appended to the
                    // shape's own dash collection. The collection is cleared first, so each
                    // call rebuilds the pattern.
                    _elementHorizontalLine.StrokeDashArray.Add(item / 5);
                }
            }

            _elementVerticalLine.Stroke = VerticalLineStyle.Stroke;
            _elementVerticalLine.StrokeThickness = VerticalLineStyle.StrokeThickness;
            if (VerticalLineStyle.StrokeDashArray != null)
            {
                _elementVerticalLine.StrokeDashArray.Clear();
                foreach (var item in VerticalLineStyle.StrokeDashArray)
                {
                    _elementVerticalLine.StrokeDashArray.Add(item / 5);
                }
            }
        }

        private void SetContentPosition(Point pt, bool reset)
        {
            if (_elementContent == null)
                return;
            // DesiredSize is only meaningful after SetContent has measured the border.
            // OnPositionChanged therefore calls SetContent before this method.
            double width = _elementContent.DesiredSize.Width;
            double height = _elementContent.DesiredSize.Height;
            // Line thicknesses are used as gaps so the label never overlaps the strokes.
            double vert = _elementVerticalLine.StrokeThickness;
            double hor = _elementHorizontalLine.StrokeThickness;
            double left = pt.X;
            double top = pt.Y;
            // Alignment is recomputed only when reset is true. Otherwise the cached
            // _actualAlignment is kept, so a resize or a drag in progress does not make the label
            // jump sides.
            if (reset)
            {
                _actualAlignment = Alignment;
                if (_actualAlignment == LineMarkerAlignment.Auto && ParentChart != null)
                {
                    var rect = ParentChart.PlotRect;

                    // For Auto, the label flips to the left when drawing it to the right would
                    // cross the plot's right edge. It flips below when drawing it above would
                    // cross the top edge. The two flags are OR-combined.
                    _actualAlignment = pt.X + width + vert > rect.Right ? LineMarkerAlignment.Left : LineMarkerAlignment.Right;

                    _actualAlignment |= pt.Y - height - hor < rect.Top ? LineMarkerAlignment.Bottom : LineMarkerAlignment.Top;
                }
            }

            switch (_actualAlignment)
            {
                case LineMarkerAlignment.Left:
                    left = pt.X - vert - width;
                    top = pt.Y + hor;
                    break;

                case LineMarkerAlignment.Top:
                    left = pt.X + vert;
                    top = pt.Y - hor - height;
                    break;

                // Right and Bottom share one offset: the label sits just past both lines, down and
                // to the right. The combination Right|Top, which Auto can produce, has no case of
                // its own and falls to default. That leaves the label exactly at the intersection
                // point.
                case LineMarkerAlignment.Right:
                case LineMarkerAlignment.Bottom:
                    left += vert;
                    top += hor;
                    break;

                case LineMarkerAlignment.Top | LineMarkerAlignment.Left:
                    left = pt.X - vert - width;
                    // This case uses the vertical line's thickness for the vertical gap, while the
                    // other cases use the horizontal line's thickness.
                    top = pt.Y - vert - height;
                    break;

                case LineMarkerAlignment.Left | LineMarkerAlignment.Bottom:
                    left = pt.X - vert - width;
                    top += hor;
                    break;
                default:
                    break;
            }
            Canvas.SetLeft(_elementContent, left);
            Canvas.SetTop(_elementContent, top);
        }

        private void SetIsHitTestVisible()
        {
            // Before the template is loaded the elements are null, so the call is skipped.
            // OnAfterApplyTemplate applies it once the elements exist.
            if (_isLoaded)
            {
                // Elements take part in hit testing only in Drag mode. In Move mode they stay
                // transparent to the pointer, so pointer moves reach the chart and the marker can
                // follow them.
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
                default:
                    break;
            }
        }

        private void Move(Point pt, bool reset)
        {
            // The move is accepted only while the point lies in the plot area and differs from the
            // current position. This keeps the marker inside the plot and skips redundant
            // PositionChanged events.
            if (ParentChart.HitTest(pt).ChartElement == ChartElement.PlotArea && _currentPosition != pt)
            {
                // The hit test is applied to the raw pointer point. The pinned-axis substitution
                // happens after it, so a pinned axis never makes a point fail the hit test.
                pt = GetActualPosition(pt);
                _currentPosition = pt;
                OnPositionChanged(reset);
            }
        }
        #endregion

        #region Global event handlers
        private void OnChartLoaded(object sender, RenderEventArgs e)
        {
            OnChartLoaded();
        }

        private void OnChartLoaded()
        {
            // Template parts are fetched in OnApplyTemplate. Until that has run, the line elements
            // are null and nothing can be laid out.
            if (!_isLoaded)
                return;
            SetLinesVisibility();
            SetLinesSize();

            // The plot's top-left corner is the starting point. Any axis without a relative
            // position therefore begins at the plot edge.
            var pt = GetActualPosition(new Point(ParentChart.PlotRect.X, ParentChart.PlotRect.Y));
            if (pt != _currentPosition)
            {
                _currentPosition = pt;
                OnPositionChanged(true);
            }
        }

        private void OnChartSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!_isLoaded)
                return;
            SetLinesSize();

            // On resize the marker keeps its data value rather than its pixel position. The cached
            // data point is converted back to pixels, and no PositionChanged event is raised.
            var pt = ParentChart.DataToPoint(_currentDataPoint);
            if (pt != _currentPosition)
            {
                _currentPosition = pt;

                SetLinesPosition(pt);

                // reset is false here, so the label keeps its side after a resize.
                SetContentPosition(pt, false);
            }
        }

        private void OnChartPointerMove(object sender, PointerRoutedEventArgs e)
        {
            // While a drag is active, hover updates are ignored so that _dragElement cannot change
            // mid-drag.
            if (_startDrag || !_isLoaded)
                return;

            var args = new C1TappedEventArgs(this, e, false, true);
            Point posChartArea = ParentChart.GetTappedPoint(args);

            if (Interaction == LineMarkerInteraction.Drag)
            {
                if (DragLines)
                {
                    double vert = _elementVerticalLine.X1;
                    double hor = _elementHorizontalLine.Y1;
                    bool vVisible = _elementVerticalLine.Visibility == Visibility.Visible;
                    bool hVisible = _elementHorizontalLine.Visibility == Visibility.Visible;

                    // The pointer must be within DragThreshold pixels of a visible line, on either
                    // axis. For example, with the vertical line at X = 200 and the threshold at
                    // 15, any X from 185 to 215 qualifies.
                    if ((posChartArea.X >= vert - DragThreshold && posChartArea.X <= vert + DragThreshold) && vVisible
                        || (posChartArea.Y >= hor - DragThreshold && posChartArea.Y <= hor + DragThreshold) && hVisible)
                    {
                        SetCursor(CoreCursorType.Hand);
                        _dragElement = DragElement.Lines;
                        // Returns early so the Lines choice is not overwritten by the reset to
                        // None below.
                        return;
                    }
                }
                // A Content target set by hovering over the label is kept here; leaving the
                // label clears it.
                if (_dragElement != DragElement.Content)
                    _dragElement = DragElement.None;
            }
            else if (Interaction == LineMarkerInteraction.Move)
            {
                // In Move mode the marker tracks the pointer directly, recomputing alignment each
                // time.
                Move(posChartArea, true);
            }
        }
        #endregion Global event handlers

        #region Drag helper event handlers
        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // _startDrag freezes the hover logic until the drag completes.
            if (DoDrag)
            {
                _startDrag = true;
            }
        }

        private void DoDragAction(Point delta, Point location)
        {
            if (DoDrag)
            {
                var pt = new Point();
                if (_dragElement == DragElement.Content)
                {
                    // Content drags add the pointer delta to the current position, so the label
                    // keeps its offset from the pointer. A line that is hidden blocks movement on
                    // its axis: with only a vertical line, Y stays fixed.
                    pt.X = _currentPosition.X + (Lines == LineMarkerLines.Horizontal ? 0 : delta.X);
                    pt.Y = _currentPosition.Y + (Lines == LineMarkerLines.Vertical ? 0 : delta.Y);
                }
                else
                {
                    // Line drags use the absolute pointer location, so the line jumps to where the
                    // pointer is. Any axis whose line is hidden (Lines set to Vertical or
                    // Horizontal) keeps its current coordinate.
                    pt = location;
                    pt.X = (Lines == LineMarkerLines.Horizontal ? _currentPosition.X : pt.X);
                    pt.Y = (Lines == LineMarkerLines.Vertical ? _currentPosition.Y : pt.Y);
                }
                // GetActualPosition runs again inside Move, so an axis pinned by
                // HorizontalPosition or VerticalPosition overrides the dragged value.
                Move(GetActualPosition(pt), true);
            }
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            DoDragAction(e.DeltaTranslation, e.GetPosition(ParentChart as FlexChart));
        }

        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (DoDrag)
            {
                // Ending the drag restores the cursor and recomputes Auto alignment at the final
                // position. Alignment stays fixed while the drag is in progress.
                _startDrag = false;
                SetCursor(CoreCursorType.Arrow);
                _dragElement = DragElement.None;
                SetContentPosition(_currentPosition, true);
            }
        }
        #endregion Drag helper event handlers

        #region Element event handlers
        private void OnElementContentPointerExited(object sender, PointerRoutedEventArgs e)
        {
            // Leaving the label drops the content target, unless a drag is under way.
            if (!_startDrag && DragContent && Interaction == LineMarkerInteraction.Drag)
            {
                _dragElement = DragElement.None;
                SetCursor(CoreCursorType.Arrow);
            }
        }

        private void OnElementContentPointerMove(object sender, PointerRoutedEventArgs e)
        {
            if (!_startDrag && DragContent && Interaction == LineMarkerInteraction.Drag)
            {
                _dragElement = DragElement.Content;
                SetCursor(CoreCursorType.Hand);
            }
        }
        #endregion Element event handlers
    }
}
