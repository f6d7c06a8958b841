/*
 * A touch-driven overlay for a FlexChart that draws a vertical line, a horizontal line and a
 * content box beside their crossing point, and reports that point in data coordinates. Assigning a
 * chart through ParentChart or IChartLayer.Chart subscribes to the chart's Touch and Rendered
 * events and creates a drag helper on it. Rendered sizes the lines to the plot rectangle and
 * resets the position. Touch either moves the marker at once (Move) or picks a drag target that
 * the drag handlers then move (Drag). Position changes end in OnPositionChanged, which converts
 * the pixel point to data, raises PositionChanged, rebuilds the content and places the lines and
 * content. The nested Line view paints one segment using the marker's line styles.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Chart.Interaction
{
    /// <summary>
    /// Provides an argument for the event fired when the <see cref="C1LineMarker"/> position is changed.
    /// </summary>
    public class PositionChangedArgs : EventArgs
	{
		/// <summary>
		/// Screen point passed to the constructor; Position only returns it.
		/// </summary>
		C1Point _pt;

		/// <summary>
		/// Gets the current screen coordinates position.
		/// </summary>
		public C1Point Position { get { return _pt; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionChangedArgs"/> class.
		/// </summary>
		/// <param name="pt">Specifies the <see cref="C1Point"/>.</param>
		public PositionChangedArgs(C1Point pt)
		{
			_pt = pt;
		}
	}

    /// <summary>
    /// Represents a line marker interactions.
    /// </summary>
    public class C1LineMarker : FrameLayout, IDependencyObject, IChartLayer
    {
        #region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1LineMarker"/> class.
		/// </summary>
		/// <param name="context">The Android context.</param>
        public C1LineMarker(Context context) : base(context)
        {
            // InitializeUI creates the child views and sets _isLoaded. Property callbacks that
            // check _isLoaded therefore act only after this call. The default styles are set here
            // because SetContentPosition and Line.OnDraw dereference both styles, so a null style
            // makes them throw.
            InitializeUI();
			VerticalLineStyle = new ChartStyle()
			{
				StrokeThickness = 1,
				Stroke = ThemeEx.ForegroundColor
			};
			HorizontalLineStyle = new ChartStyle()
			{
				StrokeThickness = 1,
				Stroke = ThemeEx.ForegroundColor
			};
        }
        #endregion Constructor

        #region Static Fields
        /// <summary>
        /// Identifies the <see cref="IsVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyPropertyEx.Register<C1LineMarker, bool>(p => p.IsVisible, true,
            null, (s, o, n) => { s.OnIsVisibleChanged(); });

        /// <summary>
        /// Identifies the <see cref="X"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty XProperty =
            DependencyPropertyEx.Register<C1LineMarker, double>("X", 0);

        /// <summary>
        /// Identifies the <see cref="Y"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty YProperty =
            DependencyPropertyEx.Register<C1LineMarker, double>("Y", 0);

        /// <summary>
        /// Identifies the <see cref="Alignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlignmentProperty =
            DependencyPropertyEx.Register<C1LineMarker, LineMarkerAlignment>("Alignment", LineMarkerAlignment.Auto,
            null, (s, o, n) => { s.OnAlignmentPropertyChanged(o); });

        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyPropertyEx.Register<C1LineMarker, object>("Content", null, null, null);

        /// <summary>
        /// Identifies the <see cref="DragContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DragContentProperty =
            DependencyPropertyEx.Register<C1LineMarker, bool>("DragContent", false, null, null);

        /// <summary>
        /// Identifies the <see cref="DragLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DragLinesProperty =
            DependencyPropertyEx.Register<C1LineMarker, bool>("DragLines", false, null, null);

        /// <summary>
        /// Identifies the <see cref="DragThreshold"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DragThresholdProperty =
            DependencyPropertyEx.Register<C1LineMarker, double>("DragThreshold", 15d, null, null);

        /// <summary>
        /// Identifies the <see cref="Interaction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InteractionProperty =
            DependencyPropertyEx.Register<C1LineMarker, LineMarkerInteraction>("Interaction", LineMarkerInteraction.Move,
            null, (s, o, n) => { s.OnInteractionPropertyChanged(o); });

        /// <summary>
        /// Identifies the <see cref="Lines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LinesProperty =
            DependencyPropertyEx.Register<C1LineMarker, LineMarkerLines>("Lines", LineMarkerLines.Vertical,
            null, (s, o, n) => { s.OnLinesPropertyChanged(o); });

        /// <summary>
        /// Identifies the <see cref="HorizontalPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalPositionProperty =
            DependencyPropertyEx.Register<C1LineMarker, double>("HorizontalPosition", double.NaN,
            null, (s, o, n) => { s.OnPositionPropertyChanged(o); });

        /// <summary>
        /// Identifies the <see cref="VerticalPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalPositionProperty =
            DependencyPropertyEx.Register<C1LineMarker, double>("VerticalPosition", double.NaN,
            null, (s, o, n) => { s.OnPositionPropertyChanged(o); });

        /// <summary>
        /// Identifies the <see cref="VerticalLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalLineStyleProperty =
            DependencyPropertyEx.Register<C1LineMarker, ChartStyle>("VerticalLineStyle");

        /// <summary>
        /// Identifies the <see cref="HorizontalLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalLineStyleProperty =
            DependencyPropertyEx.Register<C1LineMarker, ChartStyle>("HorizontalLineStyle");
        #endregion Static Fields

        #region Constants
        internal const string RootElementName = "Root";
        internal const string VerticalLinesElementName = "VerticalLine";
        internal const string HorizontalLinesElementName = "HorizontalLine";
        internal const string ContentElementName = "Content";
        #endregion Constants

        #region Fields
        /// <summary>
        /// Child views created in InitializeUI. They are internal so the Line views and the marker
        /// logic share their endpoint fields.
        /// </summary>
        internal Line _elementVerticalLine;
        internal Line _elementHorizontalLine;
        internal FrameLayout _elementContent;
        /// <summary>
        /// Marker crossing point in chart pixel coordinates, already adjusted by GetActualPosition.
        /// Every change to it is followed by OnPositionChanged.
        /// </summary>
        C1Point _currentPosition;
        /// <summary>
        /// Data-space equivalent of _currentPosition, computed by ParentChart.PointToData in
        /// OnPositionChanged. X and Y read it, so they change only when the position changes, not
        /// when the axes change.
        /// </summary>
        C1Point _currentDataPoint;
        /// <summary>
        /// Drag helper on the parent chart. It is created in AttachEvent and finalized in
        /// DetachEvent when the chart is replaced.
        /// </summary>
        C1DragHelper _dragHelper;
        /// <summary>
        /// Drag helper on the content container. It is created once in InitializeContent and shares
        /// the same three handlers as _dragHelper.
        /// </summary>
        C1DragHelper _contentDragHelper;
        /// <summary>
        /// Part that the next drag moves. Touch handlers set it before a drag starts, and
        /// OnDragCompleted clears it.
        /// </summary>
        DragElement _dragElement;
        /// <summary>
        /// Alignment actually used to place the content. SetContentPosition re-resolves it from
        /// Alignment only when called with reset true. Otherwise the previous result is reused.
        /// </summary>
        LineMarkerAlignment _actualAlignment;
        /// <summary>
        /// Set between DragStarted and DragCompleted when DoDrag holds. While it is true, touch
        /// handlers stop changing _dragElement.
        /// </summary>
        bool _startDrag;
        /// <summary>
        /// Set at the end of InitializeUI. Lines and position callbacks and chart events do nothing
        /// before then.
        /// </summary>
        bool _isLoaded;
        FlexChart _parentChart;
        #endregion Fields

        #region Properties
        /// <summary>
        /// A drag moves the marker only in Drag interaction mode and only after a touch handler has
        /// chosen a target.
        /// </summary>
        bool DoDrag
        {
            get
            {
                return (Interaction == LineMarkerInteraction.Drag && _dragElement != DragElement.None);
            }
        }

        /// <summary>
        /// Converts the 0–1 VerticalPosition fraction into a pixel Y inside the plot area. For
        /// example, PlotRect.Y 40, Height 200 and VerticalPosition 0.25 give 40 + 50 = 90. Without
        /// a chart it returns 0.
        /// </summary>
        double FixedVerticalPosition
        {
            get
            {
                if (ParentChart != null)
                {
                    return ParentChart.PlotRect.Y + ParentChart.PlotRect.Height * VerticalPosition;
                }

                return 0;
            }
        }

        /// <summary>
        /// Same conversion along X. For example, PlotRect.X 30, Width 400 and HorizontalPosition
        /// 0.5 give 30 + 200 = 230.
        /// </summary>
        double FixedHorizontalPosition
        {
            get
            {
                if (ParentChart != null)
                {
                    return ParentChart.PlotRect.X + ParentChart.PlotRect.Width * HorizontalPosition;
                }

                return 0;
            }
        }

        /// <summary>
        /// Private wrappers that route every property accessor below through the registered
        /// DependencyProperty objects.
        /// </summary>
        void SetValue(DependencyProperty dp, object value)
		{
            dp.SetValue(this, value, true);
		}

        object GetValue(DependencyProperty dp)
		{
            return dp.GetValue(this);
		}

        /// <summary>
        /// Determines whether the line maker is visible or not.
        /// </summary>
        public bool IsVisible
        {
            // Setting this runs OnIsVisibleChanged through the registered change callback.
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// Gets the chart logical X position.
        /// </summary>
        public double X
        {
            get
            {
                // Data X from the last OnPositionChanged; the registered XProperty is not read
                // here.
                return _currentDataPoint.X;
            }
        }

        /// <summary>
        /// Gets the chart logical Y position.
        /// </summary>
        public double Y
        {
            get
            {
                return _currentDataPoint.Y;
            }
        }

        /// <summary>
        /// Specifies the how the content aligns based on the position.
        /// </summary>
        public LineMarkerAlignment Alignment
        {
            // A change re-places the content with reset true, so Auto is resolved again at the
            // current point.
            get { return (LineMarkerAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets object to be displayed in the line marker. The object can be a view or object for which a View can be generated.
        /// </summary>
        public object Content
        {
            // SetContent shows only a string (wrapped in a TextView) or a View; any other object
            // leaves the box empty. No change callback is registered, so a new value appears only
            // at the next position change.
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Specifies whether the content can be dragged.
        /// </summary>
        public bool DragContent
        {
            get { return (bool)GetValue(DragContentProperty); }
            set { SetValue(DragContentProperty, value); }
        }

        /// <summary>
        /// Specifies whether the lines can be dragged.
        /// </summary>
        public bool DragLines
        {
            get { return (bool)GetValue(DragLinesProperty); }
            set { SetValue(DragLinesProperty, value); }
        }

        /// <summary>
        /// Distance from the lines within which the mouse may be dragged and still affect the lines.
        /// </summary>
        public double DragThreshold
        {
            // Half-width, in chart pixel units, of the band around each visible line that
            // OnChartPointerMove treats as a hit on that line. The default is 15.
            get { return (double)GetValue(DragThresholdProperty); }
            set { SetValue(DragThresholdProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value determining the behavior of the line marker responds to the mouse.
        /// </summary>
        public LineMarkerInteraction Interaction
        {
            // Move follows every touch on the chart. Drag moves the marker only after a line or
            // the content is grabbed.
            get { return (LineMarkerInteraction)GetValue(InteractionProperty); }
            set { SetValue(InteractionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value that determines whether the vertical and/or horizontal line is updated as the position changes.
        /// </summary>
        public LineMarkerLines Lines
        {
            // Besides visibility, this locks the drag axis in DoDragAction. Vertical keeps Y
            // fixed, and Horizontal keeps X fixed.
            get { return (LineMarkerLines)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a number, between 0 and 1, that represents the fixed horizontal position of the marker.
        /// </summary>
        public double HorizontalPosition
        {
            // NaN (the default) lets X follow input. A number pins the vertical line at that
            // fraction of the plot width through FixedHorizontalPosition.
            get { return (double)GetValue(HorizontalPositionProperty); }
            set { SetValue(HorizontalPositionProperty, value); }
        }

        /// <summary>
        /// Gets a number, between 0 and 1, that represents the fixed vertical position of the marker.
        /// </summary>
        public double VerticalPosition
        {
            // NaN (the default) lets Y follow input. A number pins the horizontal line at that
            // fraction of the plot height.
            get { return (double)GetValue(VerticalPositionProperty); }
            set { SetValue(VerticalPositionProperty, value); }
        }

        /// <summary>
        /// Gets the line style of the Vertical Line.
        /// </summary>
        public ChartStyle VerticalLineStyle
        {
            // Read on every Line.OnDraw and used for StrokeThickness offsets in
            // SetContentPosition.
            get { return (ChartStyle)GetValue(VerticalLineStyleProperty); }
            set { SetValue(VerticalLineStyleProperty, value); }
        }

        /// <summary>
        /// Gets the line style of the Horizontal Line.
        /// </summary>
        public ChartStyle HorizontalLineStyle
        {
            get { return (ChartStyle)GetValue(HorizontalLineStyleProperty); }
            set { SetValue(HorizontalLineStyleProperty, value); }
        }

        void OnAlignmentPropertyChanged(LineMarkerAlignment oldValue)
        {
            SetContentPosition(_currentPosition, true);
        }

        /// <summary>
        /// No immediate work is needed because the touch handlers read Interaction on each event.
        /// </summary>
        void OnInteractionPropertyChanged(LineMarkerInteraction oldValue)
        {
        }

        void OnLinesPropertyChanged(LineMarkerLines oldValue)
        {
            // Before InitializeUI the line views do not exist.
            if (!_isLoaded)
            {
                return;
            }

            SetLinesVisibility();
        }

        /// <summary>
        /// Re-applies the fixed fractions to the current point and moves only if the result
        /// differs. Setting a fraction back to NaN keeps the current coordinate, so the marker
        /// stays put until the next move.
        /// </summary>
        void OnPositionPropertyChanged(double oldValue)
        {
            if (!_isLoaded)
            {
                return;
            }

            C1Point pt = GetActualPosition(_currentPosition);
            if (pt != _currentPosition)
            {
                _currentPosition = pt;
                OnPositionChanged(true);
            }
        }

        void OnIsVisibleChanged()
        {
            if (IsVisible)
            {
                this.SetVisible(true);
            } 
            else
            {
                this.SetVisible(false);
            }
        }
        #endregion Properties

        #region IChartLayer Interface
        /// <summary>
        /// Detaching the old chart before attaching the new one keeps one set of subscriptions and
        /// one chart drag helper. Assigning null only detaches.
        /// </summary>
        internal FlexChart ParentChart
        {
            get { return _parentChart; }
            set
            {
                FlexChart oldValue = _parentChart;
                DetachEvent(oldValue);
                _parentChart = value;
                AttachEvent(_parentChart);
            }
        }

        IChart IChartLayer.Chart
        {
            get { return ParentChart; }
            // Any IChart that is not a FlexChart becomes null, which detaches the marker.
            set { ParentChart = value as FlexChart; }
        }

        #endregion IChartLayer Interface

		#region Event
		/// <summary>
		/// Occurs when the <see cref="C1LineMarker"/> position changes.
		/// </summary>
		public event EventHandler<PositionChangedArgs> PositionChanged;

        /// <summary>
        /// Raises the PositionChanged event.
        /// </summary>
        /// <param name="reset">if true, reset the default</param>
        protected void OnPositionChanged(bool reset)
        {
            // This needs a non-null ParentChart, so a position change before the layer is attached
            // to a chart throws. Handlers run after the data point is updated, so X and Y return
            // the current values inside the handler.
            _currentDataPoint = ParentChart.PointToData(_currentPosition);
            // PositionChanged is raised before the views are updated, so handlers see the new X
            // and Y but the lines at their old place.
            if (PositionChanged != null)
            {
                PositionChanged(this, new PositionChangedArgs(_currentPosition));
            }
            // SetContentPosition reads _elementContent.Width and Height. Android updates these
            // only during layout, so the size used is the one from the last layout pass.
            SetContent();
            SetLinesPosition(_currentPosition);
            SetContentPosition(_currentPosition, reset);
        }
		#endregion Event

		#region Methods

        #region Initialize Element
        /// <summary>
        /// Children are added as horizontal line, vertical line, then content. FrameLayout draws
        /// later children on top, so the content box covers the lines. The lines get FrameLayout's
        /// default match-parent layout, so their coordinates are the marker's own.
        /// </summary>
        void InitializeUI()
        {
            _elementHorizontalLine = new Line(this, false);
            _elementVerticalLine = new Line(this, true);
            _elementContent = new FrameLayout(Context);

            AddView(_elementHorizontalLine);
            AddView(_elementVerticalLine);
            FrameLayout.LayoutParams p = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            AddView(_elementContent, p);

            if (_elementContent != null)
            {
                InitializeContent();
            }

            _isLoaded = true;
        }

        /// <summary>
        /// Both drag helpers share these handlers, so the handlers cannot tell which helper fired.
        /// _dragElement records which part is being dragged.
        /// </summary>
        void InitializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;
        }

        /// <summary>
        /// Unsubscribes the same three handlers and then releases the helper. It is used when a
        /// chart is detached.
        /// </summary>
        void FinializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarted -= OnDragStarted;
            dragHelper.DragDelta -= OnDragDelta;
            dragHelper.DragCompleted -= OnDragCompleted;
            dragHelper.FinalizeHelper();
        }

        /// <summary>
        /// Touching the content only marks it as a drag target. Its own Translate-mode helper then
        /// feeds the shared drag handlers.
        /// </summary>
        void InitializeContent()
        {
            _elementContent.Touch += OnElementContentPointerMove;
            _contentDragHelper = new C1DragHelper(_elementContent, C1DragHelperMode.Translate);
            InitializeDragHelper(_contentDragHelper);
        }
        #endregion Initialize Element

        /// <summary>
        /// Replaces each axis that has a fixed fraction with the fixed pixel value. For example,
        /// with HorizontalPosition 0.5, VerticalPosition NaN, PlotRect.X 30 and Width 400, (100,
        /// 70) becomes (230, 70).
        /// </summary>
        C1Point GetActualPosition(C1Point pt)
        {
            C1Point pos = new C1Point();

            pos.Y = double.IsNaN(VerticalPosition) ? pt.Y : FixedVerticalPosition;
            pos.X = double.IsNaN(HorizontalPosition) ? pt.X : FixedHorizontalPosition;

            return pos;
        }

        /// <summary>
        /// Rebuilds the content on every position change. A string gets a new TextView each time. A
        /// View Content is removed by RemoveAllViews and then added back to the same container.
        /// </summary>
        void SetContent()
        {
            View view = null;

            if (Content is string)
            {
                view = new TextView(Context) { Text = (string)Content };
            }
            else if (Content is View)
            {
                view = (View)Content;
            } 

            _elementContent.RemoveAllViews();
            FrameLayout.LayoutParams p = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            if (view != null)
            {
                _elementContent.AddView(view, p);
            }
        }

        /// <summary>
        /// Spans the vertical line over the plot's height and the horizontal line over its width.
        /// Their positions on the other axis are set by SetLinesPosition.
        /// </summary>
        void SetLinesSize()
        {
            C1Rect plotRect = ParentChart.PlotRect;

            _elementVerticalLine.Y1 = plotRect.Y;
            _elementVerticalLine.Y2 = plotRect.Bottom;

            _elementHorizontalLine.X1 = plotRect.X;
            _elementHorizontalLine.X2 = plotRect.Right;
        }

        /// <summary>
        /// A NaN coordinate keeps that line where it was. Both lines are invalidated so Line.OnDraw
        /// repaints them with the new endpoints.
        /// </summary>
        void SetLinesPosition(C1Point pt)
        {
            if (!double.IsNaN(pt.X))
            {
                _elementVerticalLine.X1 = _elementVerticalLine.X2 = pt.X;
            }

            if (!double.IsNaN(pt.Y))
            {
                _elementHorizontalLine.Y1 = _elementHorizontalLine.Y2 = pt.Y;
            }

            _elementVerticalLine.Invalidate();
            _elementHorizontalLine.Invalidate();
        }

        /// <summary>
        /// Places the content's top-left corner around pt and offsets it by the line thickness so
        /// the box does not overlap the lines.
        /// </summary>
        void SetContentPosition(C1Point pt, bool reset)
        {
            if (_elementContent == null)
            {
                return;
            }

            double w = _elementContent.Width;
            double h = _elementContent.Height;

            double sw = VerticalLineStyle.StrokeThickness;
            double sh = HorizontalLineStyle.StrokeThickness;

            double x = pt.X;
            double y = pt.Y;

            // Auto picks the side with room. Suppose PlotRect.Right is 500, pt.X is 420, w is 100
            // and sw is 1. Then 521 > 500 gives Left. Suppose also pt.Y is 60, h is 50, sh is 1
            // and Top is 40. Then 9 < 40 adds Bottom. The Left|Bottom case gives x = 420 − 1 − 100
            // = 319 and y = 61.
            if (reset)
            {
                _actualAlignment = Alignment;
                if (_actualAlignment == LineMarkerAlignment.Auto && ParentChart != null)
                {
                    C1Rect r = ParentChart.PlotRect;

                    if (pt.X + w + sw > r.Right)
                    {
                        _actualAlignment = LineMarkerAlignment.Left;
                    }
                    else
                    {
                        _actualAlignment = LineMarkerAlignment.Right;
                    }

                    if (pt.Y - h - sh < r.Top)
                    {
                        _actualAlignment |= LineMarkerAlignment.Bottom;
                    }
                    else
                    {
                        _actualAlignment |= LineMarkerAlignment.Top;
                    }
                }
            }

            // Any value that matches none of these cases leaves the content's top-left corner
            // exactly at pt.
            switch (_actualAlignment)
            {
                case LineMarkerAlignment.Left:
                    x = pt.X - sw - w;
                    y = pt.Y + sh;
                    break;

                case LineMarkerAlignment.Top:
                    x = pt.X + sw;
                    y = pt.Y - sh - h;
                    break;

                case LineMarkerAlignment.Right:
                case LineMarkerAlignment.Bottom:
                    x += sw;
                    y += sh;
                    break;

                case LineMarkerAlignment.Left | LineMarkerAlignment.Top:
                    x = pt.X - sw - w;
                    y = pt.Y - sh - h;
                    break;

                case LineMarkerAlignment.Left | LineMarkerAlignment.Bottom:
                    x = pt.X - sw - w;
                    y += sh;
                    break;
            }

            // Coordinates are truncated to whole pixels.
            this._elementContent.SetX((int)x);
            this._elementContent.SetY((int)y);
        }

        /// <summary>
        /// Invisible hides a line but keeps it in the layout. A Lines value outside these four
        /// cases leaves visibility unchanged.
        /// </summary>
        void SetLinesVisibility()
        {
            switch (Lines)
            {
                case LineMarkerLines.None:
                    _elementHorizontalLine.Visibility = ViewStates.Invisible;
                    _elementVerticalLine.Visibility = ViewStates.Invisible;
                    break;

                case LineMarkerLines.Both:
                    _elementHorizontalLine.Visibility = ViewStates.Visible;
                    _elementVerticalLine.Visibility = ViewStates.Visible;
                    break;

                case LineMarkerLines.Vertical:
                    _elementHorizontalLine.Visibility = ViewStates.Invisible;
                    _elementVerticalLine.Visibility = ViewStates.Visible;
                    break;

                case LineMarkerLines.Horizontal:
                    _elementHorizontalLine.Visibility = ViewStates.Visible;
                    _elementVerticalLine.Visibility = ViewStates.Invisible;
                    break;
            }
        }

        /// <summary>
        /// Chart touches move or arm the marker, and each chart render resizes and repositions it.
        /// </summary>
        void AttachEvent(FlexChart chart)
        {
            if (chart == null)
            {
                return;
            }

            _dragHelper = new C1DragHelper(chart, C1DragHelperMode.Translate);
            InitializeDragHelper(_dragHelper);
            chart.Touch += Chart_Touch;
            chart.Rendered += Chart_Rendered;
        }

        void DetachEvent(FlexChart chart)
        {
            if (chart == null)
            {
                return;
            }

            if (_dragHelper != null)
            {
                FinializeDragHelper(_dragHelper);
                _dragHelper = null;
            }
            chart.Touch -= Chart_Touch;
            chart.Rendered -= Chart_Rendered;
        }

        /// <summary>
        /// The hit test runs on the raw point, so a touch over a chart element (ChartElement not
        /// None) moves nothing. The fixed fractions are applied only after that check.
        /// </summary>
        void Move(C1Point pt, bool reset)
        {
            // prevent the Layer from moving in the Element
            ChartHitTestInfo hitTestInfo = ParentChart.HitTest(pt);
            if (hitTestInfo.ChartElement == ChartElementType.None && _currentPosition != pt)
            {
                pt = GetActualPosition(pt);
                _currentPosition = pt;
                OnPositionChanged(reset);
            }
        }

        #region Events Handler
        void Chart_Touch(object sender, View.TouchEventArgs e)
        {
            OnChartPointerMove(sender, e.Event);
        }

        /// <summary>
        /// Runs on every chart render, so the lines follow plot-rectangle changes.
        /// </summary>
        void Chart_Rendered(object sender, RenderEventArgs e)
        {
            OnChartLoaded();
        }

        /// <summary>
        /// Resets the point to the plot's top-left corner, adjusted by any fixed fractions. Each
        /// render therefore moves a marker placed by touch back to that point on any axis whose
        /// fraction is NaN.
        /// </summary>
        void OnChartLoaded()
        {
            if (!_isLoaded)
            {
                return;
            }

            SetLinesVisibility();
            SetLinesSize();

            C1Point pt = GetActualPosition(new C1Point(ParentChart.PlotRect.X, ParentChart.PlotRect.Y));

            if (pt != _currentPosition)
            {
                _currentPosition = pt;
                OnPositionChanged(true);
            }
        }

        /// <summary>
        /// Ignored while a drag is in progress. The raw MotionEvent is wrapped so the chart can map
        /// it to a chart point.
        /// </summary>
        void OnChartPointerMove(object sender, MotionEvent e)
        {
            if (_startDrag || !_isLoaded)
            {
                return;
            }

            View.TouchEventArgs eventArgs = new View.TouchEventArgs(false, e);
            C1TappedEventArgs args = new C1TappedEventArgs(this, eventArgs, false, true);
            C1Point pt = ParentChart.GetTappedPoint(args);

            if (Interaction == LineMarkerInteraction.Drag)
            {
                if (DragLines)
                {
                    double vX = _elementVerticalLine.X1;
                    double hY = _elementHorizontalLine.Y1;

                    bool isVVisibility = _elementVerticalLine.Visibility == ViewStates.Visible;
                    bool isHVisibility = _elementHorizontalLine.Visibility == ViewStates.Visible;

                    // A hit counts only on a visible line. For example, with vX 200 and
                    // DragThreshold 15, any pt.X from 185 to 215 grabs the vertical line.
                    if (((pt.X >= vX - DragThreshold && pt.X <= vX + DragThreshold) && isVVisibility) ||
                        ((pt.Y >= hY - DragThreshold && pt.Y <= hY + DragThreshold) && isHVisibility))
                    {
                        _dragElement = DragElement.Lines;
                        return;
                    }
                }

                // Without a line hit, the target is cleared so a drag starting on empty chart
                // space does nothing.
                _dragElement = DragElement.None;

            } else if(Interaction == LineMarkerInteraction.Move)
            {
                 // Move mode repositions on every touch event, with reset true so Auto alignment
                 // is re-resolved.
                 Move(pt, true);
            }
        }

        /// <summary>
        /// The drag is armed only if a target was chosen by a touch before the helper reported the
        /// start.
        /// </summary>
        void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (DoDrag)
            {
                _startDrag = true;
            }
        }

        /// <summary>
        /// Content drags shift the point by the delta. Line drags jump to the finger location. The
        /// Lines setting locks one axis in both cases. For example, a current point (200, 100),
        /// delta (5, −3) and Lines Vertical give (205, 100). GetActualPosition here and again
        /// inside Move applies the fixed fractions, which give the same result both times.
        /// </summary>
        void DoDragAction(C1Point delta, C1Point location)
        {
            if (DoDrag)
            {
                C1Point pt = new C1Point();

                if (_dragElement == DragElement.Content)
                {
                    pt.X = _currentPosition.X + (Lines == LineMarkerLines.Horizontal ? 0 : delta.X);
                    pt.Y = _currentPosition.Y + (Lines == LineMarkerLines.Vertical ? 0 : delta.Y);
                }
                else
                {
                    pt = location;
                    pt.X = Lines == LineMarkerLines.Horizontal ? _currentPosition.X : pt.X;
                    pt.Y = Lines == LineMarkerLines.Vertical ? _currentPosition.Y : pt.Y;
                }


                Move(GetActualPosition(pt), true);
            }
        }

        void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // The location is taken relative to the parent chart, so both helpers give coordinates
            // in the same space as _currentPosition.
            DoDragAction(e.DeltaTranslation, e.GetPosition(ParentChart));
        }

        void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            // Clears the drag state and re-resolves the alignment at the final point.
            if (DoDrag) 
            {
                _startDrag = false;
                _dragElement = DragElement.None;
                SetContentPosition(_currentPosition, true);
            }
        }

        void OnElementContentPointerMove(object sender, View.TouchEventArgs e)
        {
            if (!_startDrag)
            {
                // Content becomes the target only when dragging content is allowed in Drag mode
                // and no drag is already running.
                if (DragContent && Interaction == LineMarkerInteraction.Drag)
                {
                    _dragElement = DragElement.Content;
                }
            }
        }
        #endregion Events Handler

        #endregion Methods

    }

    /// <summary>
    /// Child view that paints one segment from (X1, Y1) to (X2, Y2) with the marker's vertical or
    /// horizontal style.
    /// </summary>
    class Line : View
    {
        /// <summary>
        /// The marker writes these fields directly. A vertical line takes its Y span from the plot
        /// rectangle and its X from the position, and a horizontal line the reverse.
        /// </summary>
        public double X1, X2, Y1, Y2;
        private C1LineMarker lineMarker;
        private RenderEngine engine;
        private bool isVertical;

        public Line(C1LineMarker lineMarker, bool isVertical) : base(lineMarker.Context)
        {
            // Clearing the will-not-draw flag keeps Android calling OnDraw for this view.
            SetWillNotDraw(false);
            this.lineMarker = lineMarker;
            this.isVertical = isVertical;
            this.lineMarker = lineMarker;
            this.isVertical = isVertical;
            engine = new RenderEngine(false);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // The style is read on every draw, so a style change appears at the next invalidation.
            // A style without a Stroke falls back to the theme foreground color.
            var style = isVertical == true ? lineMarker.VerticalLineStyle : lineMarker.HorizontalLineStyle;

            engine.SetGraphicCanvas(canvas);
            engine.SetFill(style.Fill);
            if (!style.Stroke.HasValue)
                engine.SetStroke(ThemeEx.ForegroundColor);
            else
                engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokeDashArray);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.DrawLine(X1, Y1, X2, Y2);
        }
    }
}
