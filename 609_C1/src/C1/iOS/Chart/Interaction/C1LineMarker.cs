/*
 * Draws a vertical and/or horizontal marker line across a FlexChart's plot area, with a content
 * view beside their crossing point, and reports the data coordinates under that point. Setting
 * ParentChart, directly or through IChartLayer.Chart, hooks the chart's Rendered and
 * RenderingLineMarker events, a drag helper and a pan recognizer. Those handlers feed view points
 * into Move, which accepts only plot-area points, pins any fixed axis through GetActualPosition,
 * stores _currentPosition and calls OnPositionChanged. That method converts the point to data
 * space, raises PositionChanged, then rebuilds the content, moves the lines and places the content
 * according to Alignment. Line is the child view that paints one stroke using the marker's style.
 */
using System;
using System.Linq.Expressions;
using UIKit;
using CoreGraphics;
using C1.iOS.Core;

namespace C1.iOS.Chart.Interaction
{
    public class C1LineMarker: UIView, IDependencyObject, IChartLayer
    {

        /// <summary>
        /// Last accepted marker position in chart view coordinates; new points are compared against
        /// it so an unchanged position does not re-run the layout or re-raise events.
        /// </summary>
        private CGPoint _currentPosition;
        /// <summary>
        /// The marker position converted through PointToData in OnPositionChanged; this is what X
        /// and Y return, and it stays (0,0) until the first position change.
        /// </summary>
        private CGPoint _currentDataPoint;
        /// <summary>
        /// Created in AttachEvent for the current chart and released in DetachEvent.
        /// </summary>
        private C1DragHelper _dragHelper;
        private C1DragHelper _contentDragHelper;
        /// <summary>
        /// Which part of the marker the current gesture grabbed; None means drag actions do
        /// nothing. It is cleared when a pan ends and when a helper drag completes.
        /// </summary>
        private DragElement _dragElement = DragElement.None;
        /// <summary>
        /// Alignment resolved for the current position; it is recomputed only when
        /// SetContentPosition receives reset true, otherwise the previous choice is reused.
        /// </summary>
        private LineMarkerAlignment _actualAlignment;
        /// <summary>
        /// Set while a helper drag is under way in Drag mode; OnChartPointerMove ignores pointer
        /// moves while it is set.
        /// </summary>
        private bool _startDrag = false;
        /// <summary>
        /// Set at the end of InitializeUI; property callbacks and OnChartLoaded return early before
        /// that.
        /// </summary>
        private bool _isLoaded = false;

        internal const string RootElementName = "Root";
        internal const string VerticalLinesElementName = "VerticalLine";
        internal const string HorizontalLinesElementName = "HorizontalLine";
        internal const string ContentElementName = "Content";

        /// <summary>
        /// Child views created in InitializeUI; each Line holds its endpoints in fields that
        /// SetLinesPosition and the drag hit tests read.
        /// </summary>
        internal Line _elementVerticalLine;
        internal Line _elementHorizontalLine;
        internal UIView _elementContent;

        /// <summary>
        /// Builds the child views, then gives both lines a default style of a 1-point stroke in the
        /// theme foreground color.
        /// </summary>
        public C1LineMarker()
        {
            this.InitializeUI();
            this.VerticalLineStyle = new ChartStyle 
            { 
                StrokeThickness = 1, 
                Stroke = ColorEx.ThemeForegroundColor 
            };
            this.HorizontalLineStyle = new ChartStyle
            {
                StrokeThickness = 1,
                Stroke = ColorEx.ThemeForegroundColor
            };
        }

        /// <summary>
        /// True only in Drag mode once a gesture has grabbed either the lines or the content.
        /// </summary>
        bool DoDrag
        {
            get { return this.Interaction == LineMarkerInteraction.Drag && _dragElement != DragElement.None; }
        }

        /// <summary>
        /// Maps VerticalPosition, a fraction of the plot height, to a view Y. Example: PlotRect.Y
        /// 20, Height 200, VerticalPosition 0.25 gives 20 + 50 = 70. Without a chart it returns 0.
        /// </summary>
        double FixedVerticalPosition
        {
            get
            {
                if (ParentChart != null)
                {
                    return ParentChart.PlotRect.Y + ParentChart.PlotRect.Height * this.VerticalPosition;
                }

                return 0;
            }
        }

        /// <summary>
        /// Maps HorizontalPosition, a fraction of the plot width, to a view X. Example: PlotRect.X
        /// 40, Width 300, HorizontalPosition 0.5 gives 40 + 150 = 190.
        /// </summary>
        double FixedHorizontalPosition
        {
            get
            {
                if (ParentChart != null)
                {
                    return ParentChart.PlotRect.X + ParentChart.PlotRect.Width * this.HorizontalPosition;
                }

                return 0;
            }
        }


        /// <summary>
        /// Property storage goes through the DependencyProperty objects declared below, which carry
        /// each default and change callback.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }


        /// <summary>
        /// Data-space X of the marker, refreshed on every position change.
        /// </summary>
        public double X
        {
            get { return _currentDataPoint.X; }
        }

        public double Y
        {
            get { return _currentDataPoint.Y; }
        }

        /// <summary>
        /// Where the content sits relative to the line crossing; Auto picks a side per position in
        /// SetContentPosition.
        /// </summary>
        public LineMarkerAlignment Alignment
        {
            get { return (LineMarkerAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        public Object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// When true, a pan that starts inside the content view's frame grabs the content.
        /// </summary>
        public Boolean DragContent
        {
            get { return (bool)(GetValue(DragContentProperty)); }
            set { SetValue(DragContentProperty, value); }
        }

        /// <summary>
        /// When true, a touch within DragThreshold points of a visible line grabs the lines.
        /// </summary>
        public bool DragLines
        {
            get { return (bool)(GetValue(DragLinesProperty)); }
            set { SetValue(DragLinesProperty, value); }
        }

        /// <summary>
        /// Distance in points on either side of a line that still counts as touching it; defaults
        /// to 15.
        /// </summary>
        public double DragThreshold
        {
            get { return (double)(GetValue(DragThresholdProperty)); }
            set { SetValue(DragThresholdProperty, value); }
        }

        /// <summary>
        /// Move makes the marker follow the pointer; Drag moves it only after a gesture has grabbed
        /// lines or content.
        /// </summary>
        public LineMarkerInteraction Interaction
        {
            get { return (LineMarkerInteraction)(GetValue(InteractionProperty)); }
            set { SetValue(InteractionProperty, value); }
        }

        /// <summary>
        /// Which lines are shown; defaults to Vertical. DoDragAction also uses it to lock the axis
        /// of a line that is not shown.
        /// </summary>
        public LineMarkerLines Lines
        {
            get { return (LineMarkerLines)(GetValue(LinesProperty)); }
            set { SetValue(LinesProperty, value); }
        }

        /// <summary>
        /// NaN, the default, lets the vertical line follow the pointer; any other value is a
        /// fraction of the plot width that fixes the line's X.
        /// </summary>
        public double HorizontalPosition
        {
            get { return (double)GetValue(HorizontalPositionProperty); }
            set { SetValue(HorizontalPositionProperty, value); }
        }

        /// <summary>
        /// NaN, the default, lets the horizontal line follow the pointer; any other value is a
        /// fraction of the plot height that fixes the line's Y.
        /// </summary>
        public double VerticalPosition
        {
            get { return (double)GetValue(VerticalPositionProperty); }
            set { SetValue(VerticalPositionProperty, value); }
        }

        public ChartStyle VerticalLineStyle
        {
            get { return (ChartStyle)GetValue(VerticalLineStyleProperty); }
            set { SetValue(VerticalLineStyleProperty, value); }
        }

        public ChartStyle HorizontalLineStyle
        {
            get { return (ChartStyle)GetValue(HorizontalLineStyleProperty); }
            set { SetValue(HorizontalLineStyleProperty, value); }
        }

        public static readonly DependencyProperty XProperty = DependencyPropertyEx.Register<C1LineMarker, double>(p => p.X, 0.0);
        public static readonly DependencyProperty YProperty = DependencyPropertyEx.Register<C1LineMarker, double>(p => p.Y, 0.0);

        /// <summary>
        /// Alignment changes re-place the content at once; Lines and both position properties
        /// re-run their parts of the layout through the callbacks below.
        /// </summary>
        public static readonly DependencyProperty AlignmentProperty = DependencyPropertyEx.Register<C1LineMarker, LineMarkerAlignment>(p => p.Alignment, LineMarkerAlignment.Auto, (s, o, n) => s.OnAlignmentPropertyChanged(o));
        public static readonly DependencyProperty ContentProperty = DependencyPropertyEx.Register<C1LineMarker, object>(p => p.Content);
        public static readonly DependencyProperty DragContentProperty = DependencyPropertyEx.Register<C1LineMarker, bool>(p => p.DragContent, false);
        public static readonly DependencyProperty DragLinesProperty = DependencyPropertyEx.Register<C1LineMarker, bool>(p => p.DragLines, false);
        public static readonly DependencyProperty DragThresholdProperty = DependencyPropertyEx.Register<C1LineMarker, double>(p => p.DragThreshold, 15);
        public static readonly DependencyProperty InteractionProperty = DependencyPropertyEx.Register<C1LineMarker, LineMarkerInteraction>(p => p.Interaction, LineMarkerInteraction.Move, (s, o, n) => s.OnInteractionPropertyChanged(o));
        public static readonly DependencyProperty LinesProperty = DependencyPropertyEx.Register<C1LineMarker, LineMarkerLines>(p => p.Lines, LineMarkerLines.Vertical, (s, o, n) => s.OnLinesPropertyChanged(o));
        public static readonly DependencyProperty HorizontalPositionProperty = DependencyPropertyEx.Register<C1LineMarker, double>(p => p.HorizontalPosition, double.NaN, (s, o, n) => s.OnPositionPropertyChanged(o));
        public static readonly DependencyProperty VerticalPositionProperty = DependencyPropertyEx.Register<C1LineMarker, double>(p => p.VerticalPosition, double.NaN, (s, o, n) => s.OnPositionPropertyChanged(o));
        /// <summary>
        /// Both style defaults are null; the constructors assign real styles, and the layout code
        /// reads StrokeThickness from these styles with no null check.
        /// </summary>
        public static readonly DependencyProperty VerticalLineStyleProperty = DependencyPropertyEx.Register<C1LineMarker, ChartStyle>(p => p.VerticalLineStyle, null);
        public static readonly DependencyProperty HorizontalLineStyleProperty = DependencyPropertyEx.Register<C1LineMarker, ChartStyle>(p => p.HorizontalLineStyle, null);


        /// <summary>
        /// Re-places the content at the current position, re-resolving Auto alignment.
        /// </summary>
        private void OnAlignmentPropertyChanged(LineMarkerAlignment oldValue)
        {
            this.SetContentPosition(_currentPosition, true);
        }

        private void OnInteractionPropertyChanged(LineMarkerInteraction oldValue)
        {
            
        }

        /// <summary>
        /// Visibility is applied only once the child lines exist.
        /// </summary>
        private void OnLinesPropertyChanged(LineMarkerLines oldValue)
        {
            if (!_isLoaded)
            {
                return;
            }
            this.SetLinesVisibility();
        }

        /// <summary>
        /// Re-applies the fixed axes to the current position and runs the full position update only
        /// if the result moved.
        /// </summary>
        private void OnPositionPropertyChanged(double oldValue)
        {
            if (!_isLoaded)
            {
                return;
            }
            // Example: current (100, 50), VerticalPosition set to 0.5 with plot Y 20 and Height
            // 200; the new position is (100, 120).
            var newValue = this.GetActualPosition(_currentPosition);
            if (newValue != _currentPosition)
            {
                _currentPosition = newValue;
                this.OnPositionChanged(true);
            }
        }

        /// <summary>
        /// Raised from OnPositionChanged with the new position in view coordinates.
        /// </summary>
        public event EventHandler<PositionChangedArgs> PositionChanged;
        /// <summary>
        /// The event is raised after X and Y are recomputed, so a handler reading X or Y sees the
        /// current data point. Position is in view coordinates. Needs ParentChart to be set.
        /// </summary>
        protected void OnPositionChanged(bool reset)
        {
            this._currentDataPoint = this.ParentChart.PointToData(this._currentPosition);
            if (PositionChanged != null)
            {
                this.PositionChanged(this, new PositionChangedArgs(this._currentPosition));
            }
            // The content is replaced before it is positioned, so SetContentPosition measures the
            // new content's frame.
            this.SetContent();
            this.SetLinesPosition(this._currentPosition);
            this.SetContentPosition(this._currentPosition, reset);
        }

        FlexChart _parentChart;
        /// <summary>
        /// The setter detaches from the old chart before attaching to the new one; assigning the
        /// same chart detaches and then re-attaches it.
        /// </summary>
        internal FlexChart ParentChart
        {
            get
            {
                return _parentChart;
            }
            set
            {
                var oldChart = _parentChart;
                this.DetachEvent(oldChart);
                _parentChart = value;
                this.AttachEvent(_parentChart);
            }
        }

        /// <summary>
        /// A chart that is not a FlexChart is stored as null, which detaches the marker from any
        /// chart it had.
        /// </summary>
        IChart IChartLayer.Chart
        {
            get
            {
                return this.ParentChart;
            }
            set
            {
                this.ParentChart = value as FlexChart;
            }
        }

        /// <summary>
        /// Same setup as the parameterless constructor, with the given initial frame.
        /// </summary>
        public C1LineMarker(CGRect frame)
            : base(frame)
        {
            this.InitializeUI();
            this.VerticalLineStyle = new ChartStyle
            {
                StrokeThickness = 1,
                Stroke = ColorEx.ThemeForegroundColor
            };
            this.HorizontalLineStyle = new ChartStyle
            {
                StrokeThickness = 1,
                Stroke = ColorEx.ThemeForegroundColor
            };
        }

        #region "Initialize"

        /// <summary>
        /// Adds the horizontal line, then the vertical line, then the content container; UIKit
        /// draws later subviews on top, so the content sits above both lines.
        /// </summary>
        private void InitializeUI()
        {
            this._elementHorizontalLine = new Line(this, false);
            this._elementVerticalLine = new Line(this, true);
            this._elementContent = new UIView();
            this.Add(this._elementHorizontalLine);
            this.Add(this._elementVerticalLine);
            this.Add(this._elementContent);
            if (this._elementContent != null)
            {
                this.InitializeContent();
            }
            this._isLoaded = true;
        }

        #endregion

        #region "Drag handling"

        /// <summary>
        /// Routes the helper's drag start, delta and completion into this marker.
        /// </summary>
        private void InitializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarted += new EventHandler<C1DragStartedEventArgs>(OnDragStarted);
            dragHelper.DragDelta += new EventHandler<C1DragDeltaEventArgs>(OnDragDelta);
            dragHelper.DragCompleted += new EventHandler<C1DragCompletedEventArgs>(OnDragCompleted);
        }

        /// <summary>
        /// Removing freshly created delegates works because delegates compare equal by target and
        /// method; the helper is finalized after its handlers are removed.
        /// </summary>
        private void FinializeDragHelper(C1DragHelper dragHelper)
        {
            dragHelper.DragStarted -= new EventHandler<C1DragStartedEventArgs>(OnDragStarted);
            dragHelper.DragDelta -= new EventHandler<C1DragDeltaEventArgs>(OnDragDelta);
            dragHelper.DragCompleted -= new EventHandler<C1DragCompletedEventArgs>(OnDragCompleted);
            dragHelper.FinalizeHelper();
        }

        private void InitializeContent()
        {

        }

        /// <summary>
        /// Each axis whose position property is NaN keeps pt's coordinate; the other takes the
        /// fixed position. Example: HorizontalPosition 0.5, plot X 40, Width 300, VerticalPosition
        /// NaN, pt (80, 60) gives (190, 60).
        /// </summary>
        private CGPoint GetActualPosition(CGPoint pt)
        {
            return new CGPoint
            { 
                Y = (nfloat)(double.IsNaN(this.VerticalPosition) ? pt.Y : this.FixedVerticalPosition), 
                X = (nfloat)(double.IsNaN(this.HorizontalPosition) ? pt.X : this.FixedHorizontalPosition)
            };
        }
        #endregion

        #region "Measure/Arrange"

        /// <summary>
        /// Clears the container's subviews and inserts the view built from Content: a UILabel for a
        /// string, the view itself for a UIView, and nothing for any other value.
        /// </summary>
        private void SetContent()
        {
            var rc = this.ParentChart.PlotRect;

            UIView contentElement = null;
            if (this.Content is string)
            {
                contentElement = new UILabel();
            }
            else if (this.Content is UIView)
            {
                contentElement = (UIView)this.Content;
            }

            // remove all child elements and add contentElement
            foreach (UIView item in this._elementContent)
            {
                item.RemoveFromSuperview();
            }

            if (contentElement != null)
            {
                this._elementContent.Add(contentElement);
            }
        }

        /// <summary>
        /// Stretches the vertical line over the plot height and the horizontal line over the plot
        /// width; it runs after each chart render, so the lines follow PlotRect changes.
        /// </summary>
        private void SetLinesSize()
        {
            var rc = this.ParentChart.PlotRect;
            this._elementVerticalLine.Y1 = rc.Y;
            this._elementVerticalLine.Y2 = rc.Bottom;
            this._elementHorizontalLine.X1 = rc.X;
            this._elementHorizontalLine.X2 = rc.Right;
        }

        /// <summary>
        /// A NaN coordinate leaves that line where it was. Each frame starts at the line's stored
        /// point, runs the plot length and is as thick as its stroke. Example: horizontal line at Y
        /// 120, plot X 40 to 340, thickness 1 gives frame (40, 120, 300, 1).
        /// </summary>
        private void SetLinesPosition(CGPoint pt)
        {
            if (!nfloat.IsNaN(pt.X))
            {
                this._elementVerticalLine.X1 = this._elementVerticalLine.X2 = pt.X;
            }
            if (!nfloat.IsNaN(pt.Y))
            {
                this._elementHorizontalLine.Y1 = this._elementHorizontalLine.Y2 = pt.Y;
            }

            var style1 = HorizontalLineStyle;
            this._elementHorizontalLine.Frame = new CGRect(
                this._elementHorizontalLine.X1,
                this._elementHorizontalLine.Y1,
                this._elementHorizontalLine.X2 - this._elementHorizontalLine.X1,
                style1.StrokeThickness);

            var style2 = VerticalLineStyle;
            this._elementVerticalLine.Frame = new CGRect(
                this._elementVerticalLine.X1,
                this._elementVerticalLine.Y1,
                style2.StrokeThickness,
                this._elementVerticalLine.Y2 - this._elementVerticalLine.Y1);

            // Requests a redraw so Line.Draw repaints with the current style and frame.
            this._elementHorizontalLine.SetNeedsDisplay();
            this._elementVerticalLine.SetNeedsDisplay();
        }

        /// <summary>
        /// Content size comes from the Content view's frame when Content is a UIView, otherwise
        /// from the container's own frame; the stroke thicknesses are the gaps between content and
        /// lines.
        /// </summary>
        private void SetContentPosition(CGPoint pt, bool reset)
        {
            if (this._elementContent == null)
            {
                return;
            }
            var contentElement = this.Content as UIView;
            var contentCx = (double)(contentElement != null ? contentElement.Frame.Width : this._elementContent.Frame.Width);
            var contentCy = (double)(contentElement != null ? contentElement.Frame.Height : this._elementContent.Frame.Height);
            var threashold1 = this.VerticalLineStyle.StrokeThickness;
            var threashold2 = this.HorizontalLineStyle.StrokeThickness;
            var x = (double)pt.X;
            var y = (double)pt.Y;

            if (reset)
            {
                this._actualAlignment = this.Alignment;

                // Auto goes right of the crossing unless the content plus gap would pass the
                // plot's right edge, and above it unless it would pass the plot's top. Example:
                // Right 340, pt (300, 30), content 60 by 40, gaps 1: 361 > 340 picks Left, and 30
                // - 41 < top 20 picks Bottom.
                if (_actualAlignment == LineMarkerAlignment.Auto && ParentChart != null)
                {
                    CGRect rc;
                    rc = ParentChart.PlotRect;
                    if (pt.X + contentCx + threashold1 > rc.Right)
                    {
                        this._actualAlignment = LineMarkerAlignment.Left;
                    }
                    else
                    {
                        this._actualAlignment = LineMarkerAlignment.Right;
                    }
                    if (pt.Y - contentCy - threashold2 < rc.Top)
                    {
                        this._actualAlignment |= LineMarkerAlignment.Bottom;
                    }
                    else
                    {
                        this._actualAlignment |= LineMarkerAlignment.Top;
                    }
                }
            }

            // Any resolved value that matches none of these cases leaves x and y at the crossing
            // point itself. Continuing the example, Left with Bottom gives x = 300 - 1 - 60 = 239
            // and y = 31.
            switch (_actualAlignment)
            {
                case LineMarkerAlignment.Left:
                    x = pt.X - threashold1 - contentCx;
                    y = pt.Y + threashold2;
                    break;

                case LineMarkerAlignment.Top:
                    x = pt.X + threashold1;
                    y = pt.Y - threashold2 - contentCy;
                    break;

                // Right and Bottom both put the content's top-left corner one gap down and to the
                // right of the crossing.
                case LineMarkerAlignment.Right:
                case LineMarkerAlignment.Bottom:
                    x = x + threashold1;
                    y = y + threashold2;
                    break;

                case LineMarkerAlignment.Top | LineMarkerAlignment.Left:
                    {
                        x = pt.X - threashold1 - contentCx;
                        y = pt.Y - threashold1 - contentCy;
                        break;
                    }

                case LineMarkerAlignment.Left | LineMarkerAlignment.Bottom:
                    {
                        x = pt.X - threashold1 - contentCx;
                        y = y + threashold2;
                        break;
                    }
            }

            // Only the origin is chosen here; width and height are the measured content size.
            this._elementContent.Frame = new CGRect(x, y, contentCx, contentCy);
        }

        /// <summary>
        /// Shows and hides the two lines to match Lines; any value without a case leaves their
        /// visibility unchanged.
        /// </summary>
        private void SetLinesVisibility()
        {
            switch (Lines)
            {
                case LineMarkerLines.None:
                    this._elementHorizontalLine.Hidden = true;
                    this._elementVerticalLine.Hidden = true;
                    break;

                case LineMarkerLines.Both:
                    this._elementHorizontalLine.Hidden = false;
                    this._elementVerticalLine.Hidden = false;
                    break;

                case LineMarkerLines.Vertical:
                    this._elementHorizontalLine.Hidden = true;
                    this._elementVerticalLine.Hidden = false;
                    break;

                case LineMarkerLines.Horizontal:
                    this._elementHorizontalLine.Hidden = false;
                    this._elementVerticalLine.Hidden = true;
                    break;
            }
        }

        #endregion

        #region "Event handling"

        /// <summary>
        /// Ignores a null chart. Otherwise it creates a drag helper on the chart, lays out after
        /// each render, follows the pointer through RenderingLineMarker, and adds a pan recognizer
        /// to the chart.
        /// </summary>
        private void AttachEvent(FlexChart chart)
        {
            if (chart == null)
            {
                return;
            }

            // add drag helper
            this._dragHelper = new C1DragHelper(chart, C1DragHelperMode.TranslateXY, null, true, false, false, false);
            InitializeDragHelper(this._dragHelper);

            chart.Rendered += new EventHandler<RenderEventArgs>(Chart_Rendered);
            chart.RenderingLineMarker += new EventHandler<RenderEventArgs>(MoveLineMarker);

            UIPanGestureRecognizer panGestureRecognizer = new UIPanGestureRecognizer(Pan);
            chart.AddGestureRecognizer(panGestureRecognizer);
        }

        /// <summary>
        /// Releases the drag helper and removes both chart event handlers; it does nothing for a
        /// null chart.
        /// </summary>
        private void DetachEvent(FlexChart chart)
        {
            if (chart == null)
            {
                return;
            }

            // remove drag helper
            if (this._dragHelper != null)
            {
                FinializeDragHelper(this._dragHelper);
                this._dragHelper = null;
            }

            chart.Rendered -= new EventHandler<RenderEventArgs>(Chart_Rendered);
            chart.RenderingLineMarker -= new EventHandler<RenderEventArgs>(MoveLineMarker);
        }

        /// <summary>
        /// Only points that hit-test as PlotArea move the marker, so it never leaves the plot. The
        /// equality test uses the raw point, before GetActualPosition pins any fixed axis.
        /// </summary>
        private void Move(CGPoint pt, bool reset)
        {
            var element = this.ParentChart.HitTest(pt).ChartElement ;
            if (element == ChartElementType.PlotArea)
            {
                if (this._currentPosition != pt)
                {
                    pt = this.GetActualPosition(pt);
        
                    this._currentPosition = pt;
                    this.OnPositionChanged(reset);
                }
            }
        }
        #endregion

        #region "Common event handlers"

        /// <summary>
        /// Every chart render re-runs the marker layout through OnChartLoaded.
        /// </summary>
        private void Chart_Rendered(object sender, RenderEventArgs e)
        {
            this.OnChartLoaded();
        }

        /// <summary>
        /// Pointer tracking from the chart is used only in Move mode.
        /// </summary>
        private void MoveLineMarker(object sender, RenderEventArgs e)
        {
            if (this.Interaction == LineMarkerInteraction.Move)
            {
                this.OnChartPointerMove(this._parentChart, e.Recognizer);
            }
        }

        /// <summary>
        /// After each render, visibility and line spans are re-applied, then the position is set to
        /// the plot's top-left corner with any fixed axis replacing that corner's coordinate. If
        /// this differs from _currentPosition, for example after the pointer moved the marker, the
        /// marker goes back there.
        /// </summary>
        private void OnChartLoaded()
        {
            if (!this._isLoaded)
            {
                return;
            }
            this.SetLinesVisibility();
            this.SetLinesSize();
            var pt = this.GetActualPosition(new CGPoint
                {
                    X = this.ParentChart.PlotRect.X,
                    Y = this.ParentChart.PlotRect.Y
                });

            if (pt != this._currentPosition)
            {
                this._currentPosition = pt;
                this.OnPositionChanged(true);
            }
        }

        /// <summary>
        /// In Drag mode this only decides whether the touch grabs the lines; in Move mode it moves
        /// the marker to the touch. Example: vertical line at X 190 with threshold 15 means a touch
        /// with X from 175 to 205 grabs it.
        /// </summary>
        private void OnChartPointerMove(object sender, UIGestureRecognizer e)
        {
            if (this._startDrag || !this._isLoaded)
            {
                return;
            }

            C1TappedEventArgs args = new C1TappedEventArgs(this, e, false, true);
            var pointF = this.ParentChart.GetTappedPoint(args);

            if (this.Interaction == LineMarkerInteraction.Drag)
            {
                if (DragLines)
                {
                    var xPos = this._elementVerticalLine.X1;
                    var yPos = this._elementHorizontalLine.Y1;

                    var showVertLine = this._elementVerticalLine.Hidden == false;
                    var showHorizLine = this._elementHorizontalLine.Hidden == false;

                    var cond1 = pointF.X >= xPos - DragThreshold && pointF.X <= xPos + DragThreshold && showVertLine;
                    var cond2 = pointF.Y >= yPos - DragThreshold && pointF.Y <= yPos + DragThreshold && showHorizLine;

                    if (cond1 || cond2)
                    {
                        this._dragElement = DragElement.Lines;
                    }
                    else
                    {
                        this._dragElement = DragElement.None;
                    }
                }
                else
                {
                    this._dragElement = DragElement.None;
                }
                return;
            }
            if (this.Interaction == LineMarkerInteraction.Move)
            {
                this.Move(pointF, true);
            }
        }

        /// <summary>
        /// A drag-helper drag counts as started only if something was already grabbed in Drag mode.
        /// </summary>
        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (this.DoDrag)
            {
                this._startDrag = true;
            }
        }

        /// <summary>
        /// Previous pan location in chart coordinates, used to compute each step's delta.
        /// </summary>
        CGPoint _lastPos;
        /// <summary>
        /// Began records the start point. On Changed, a point strictly inside the content frame
        /// takes priority over a line hit; a grab is not cleared until Ended, so it holds for the
        /// rest of the pan.
        /// </summary>
        private void Pan(UIPanGestureRecognizer ges)
        {
            if (ges.State == UIGestureRecognizerState.Began)
            {
                _lastPos = ges.LocationInView(ParentChart);
            }

            if (ges.State == UIGestureRecognizerState.Changed)
            {
                var newPos = ges.LocationInView(ParentChart);

                if (DragContent &&
                    newPos.X > _elementContent.Frame.X && newPos.X < _elementContent.Frame.Right &&
                    newPos.Y > _elementContent.Frame.Y && newPos.Y < _elementContent.Frame.Bottom)
                {
                    _dragElement = DragElement.Content;
                }
                else if (DragLines)
                {
                    var xPos = this._elementVerticalLine.X1;
                    var yPos = this._elementHorizontalLine.Y1;

                    var showVertLine = this._elementVerticalLine.Hidden == false;
                    var showHorizLine = this._elementHorizontalLine.Hidden == false;

                    var cond1 = newPos.X >= xPos - DragThreshold && newPos.X <= xPos + DragThreshold && showVertLine;
                    var cond2 = newPos.Y >= yPos - DragThreshold && newPos.Y <= yPos + DragThreshold && showHorizLine;

                    if (cond1 || cond2)
                    {
                        this._dragElement = DragElement.Lines;
                    }
                }

                // In Move mode a grabbed marker jumps to the finger; otherwise the step delta goes
                // to DoDragAction, which acts only when DoDrag holds.
                if (this.Interaction == LineMarkerInteraction.Move && _dragElement != DragElement.None)
                {
                    Move(newPos, true);
                }
                else
                {
                    var old = _lastPos;
                    _lastPos = newPos;
                    var delta = new CGPoint(_lastPos.X - old.X, _lastPos.Y - old.Y);

                    DoDragAction(delta, newPos);
                }
            }

            if (ges.State == UIGestureRecognizerState.Ended)
            {
                _dragElement = DragElement.None;
            }
        }

        /// <summary>
        /// Content drags shift the current position by the delta; line drags jump to the finger.
        /// The axis of a line that is not shown stays at its current value. Example: Lines
        /// Vertical, current (190, 120), finger (210, 300) gives (210, 120).
        /// </summary>
        void DoDragAction(CGPoint delta, CGPoint location)
        {
            if (DoDrag)
            {
                var x = default(CGPoint);
                if (_dragElement == DragElement.Content)
                {
                    x.X = _currentPosition.X + (Lines == LineMarkerLines.Horizontal ? 0 : delta.X);
                    x.Y = _currentPosition.Y + (Lines == LineMarkerLines.Vertical ? 0 : delta.Y);
                }
                else
                {
                    x = location;
                    x.X = Lines == LineMarkerLines.Horizontal ? _currentPosition.X : x.X;
                    x.Y = Lines == LineMarkerLines.Vertical ? _currentPosition.Y : x.Y;
                }
                // Fixed axes are pinned again, and Move still rejects points outside the plot
                // area.
                Move(GetActualPosition(x), true);
            }
        }

        /// <summary>
        /// Helper drags use the same path as pan steps, with the helper's delta and the position in
        /// chart coordinates.
        /// </summary>
        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            DoDragAction(e.DeltaTranslation, e.GetPosition(ParentChart));
        }

        /// <summary>
        /// Clears the drag state and re-resolves the content alignment at the final position.
        /// </summary>
        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (this.DoDrag)
            {
                this._startDrag = false;
                this._dragElement = DragElement.None;
                this.SetContentPosition(_currentPosition, true);
            }
        }
        #endregion
    }



    /// <summary>
    /// Transparent child view that paints one marker line through its centre, using the owning
    /// marker's vertical or horizontal style.
    /// </summary>
    internal class Line: UIView
    {
        /// <summary>
        /// Endpoints in chart view coordinates, written by the marker and read for frames and drag
        /// hit tests; Draw itself works only from the view's bounds.
        /// </summary>
        public Double X1;
        public Double X2;
        public Double Y1;
        public Double Y2;

        private C1LineMarker lineMarker;
        private RenderEngine engine;

        bool isVertical;
        public Line(C1LineMarker lineMarker, bool isVertical)
        {
            this.lineMarker = lineMarker;
            this.isVertical = isVertical;
            engine = new RenderEngine();
            this.BackgroundColor = ColorEx.FromARGB(0, 0, 0, 0);
        }

        /// <summary>
        /// The style is read at draw time, so style changes show on the next redraw. A null Stroke
        /// falls back to the theme foreground color, and the line runs lengthwise through the
        /// middle of the view.
        /// </summary>
        public override void Draw(CGRect rect)
        {
            base.Draw(rect);

            ChartStyle style = isVertical ? lineMarker.VerticalLineStyle : lineMarker.HorizontalLineStyle;

            engine.SetFill(style.Fill);
            if (style.Stroke == null)
            {
                engine.SetStroke(ColorEx.ThemeForegroundColor);
            }
            else
            {
                engine.SetStroke(style.Stroke);
            }
            engine.SetStrokePattern(style.StrokeDashArray);
            engine.SetStrokeThickness(style.StrokeThickness);

            if (isVertical)
            {
                engine.DrawLine(rect.Width / 2, 0, rect.Width / 2, rect.Height);
            }
            else
            {
                engine.DrawLine(0, rect.Height / 2, rect.Width, rect.Height / 2);
            }
        }

    }
}
