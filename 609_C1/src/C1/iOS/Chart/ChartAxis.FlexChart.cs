using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CoreGraphics;
using Foundation;
using UIKit;

using C1.iOS.Core;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Represents a chart axis. 
    /// </summary>
    public class ChartAxis : IDependencyObject, IChartAxis, IStyleProvider
    {
        #region Fields

        /// <summary>
        /// Every conversion, layout, render, limit and scroll call below is passed straight to this
        /// renderer, which is built once in the constructor and never replaced.
        /// </summary>
        private ChartAxisRenderer _axrend;
        internal bool IsXFCustom = false;

        /// <summary>
        /// NaN means not captured yet; InitMin fills it lazily from the renderer's actual minimum
        /// on first read.
        /// </summary>
        internal double _initMin = double.NaN;
        internal double _initMax = double.NaN;
        internal double _actualDataMin;
        internal double _actualDataMax;
        internal bool IsGesture = false;
        internal bool IsNative = true;

        /// <summary>
        /// NaN marks that no Min has been set yet; it is filled from the Min property each time Min
        /// changes.
        /// </summary>
        private double _actualMin = double.NaN;
        private double _actualMax = double.NaN;

        internal double BackUpMin = double.NaN;
        internal double BackUpMax = double.NaN;

        internal bool isLabelHidenInDynamic = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAxis"/> class.
        /// </summary>
        public ChartAxis()
        {
            // Default Styles
            Style = new ChartStyle();
            // The major grid defaults to a thin 0.25 stroke; the other styles start empty and take
            // their values from the axis and chart styles when combined in GetStyle.
            MajorGridStyle = new ChartStyle { StrokeThickness = 0.25 };
            MinorGridStyle = new ChartStyle ();
            TitleStyle = new ChartStyle();

            _axrend = new ChartAxisRenderer(this);
        }
        #endregion

        /// <summary>
        /// The third argument is passed as true on every write from this class, so all property
        /// writes go through the same registered change callbacks.
        /// </summary>
        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }
        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #region Properties

        /// <summary>
        /// Both branches assign the same value, so the setter always stores the new value,
        /// including NaN; the NaN check only separates a first assignment from a later change.
        /// </summary>
        internal double actualMin
        {
            get
            {
                return _actualMin;
            }

            set
            {
                if (double.IsNaN(_actualMin))
                    _actualMin = value;
                else if (_actualMin != value)
                {
                    _actualMin = value;
                }
            }
        }

        /// <summary>
        /// Same rule as actualMin: the new value is always stored, and a NaN first value needs no
        /// comparison.
        /// </summary>
        internal double actualMax
        {
            get
            {
                return _actualMax;
            }

            set
            {
                if (double.IsNaN(_actualMax))
                {
                    _actualMax = value;
                }
                else if (_actualMax != value)
                {
                    _actualMax = value;
                }
            }
        }

        /// <summary>
        /// While true, changes to Min or Max keep the captured initial limits instead of clearing
        /// them, so updates made internally do not reset the baseline that InitMin and InitMax
        /// report.
        /// </summary>
        internal bool InnerUpdating { get; set; } = false;
        /// <summary>
        /// Captured once from the renderer's actual minimum and then cached; only a Min change made
        /// while InnerUpdating is false clears it back to NaN so that it is read again.
        /// </summary>
        internal double InitMin
        {
            get
            {
                if (double.IsNaN(_initMin))
                {
                    _initMin = ((IChartAxis)this).GetMin();
                }
                return _initMin;
            }
        }
        /// <summary>
        /// Mirrors InitMin for the maximum: cached after the first read and cleared by an outside
        /// Max change.
        /// </summary>
        internal double InitMax
        {
            get
            {
                if (double.IsNaN(_initMax))
                {
                    _initMax = ((IChartAxis)this).GetMax();
                }
                return _initMax;
            }
        }
        /// <summary>
        /// Gets or sets the text of the axis title.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the axis labels are visible or hidden.
        /// </summary>
        public bool Labels
        {
            get { return (bool)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position for an axis.
        /// </summary>
        public ChartPositionType Position
        {
            get { return (ChartPositionType)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
        /// <summary>
        /// Gets or sets the value in user coordinates where the axis crosses another axis.
        /// </summary>
        public double Origin
        {
            get { return (double)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the current scaling of the axis, changed by the user performing the pinch gesture
        /// </summary>
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating the current zoom level of the axis.
        /// </summary>
        public double DisplayedRange
        {
            get { return (double)GetValue(DisplayedRangeProperty); }
            set { SetValue(DisplayedRangeProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating the distance between the beginning of the visible data and the beginning of the axis.
        /// </summary>
        public double ScrollPosition
        {
            get { return (double)GetValue(ScrollPositionProperty); }
            set { SetValue(ScrollPositionProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the axis displays values in reverse order.
        /// </summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }
        /// <summary>
        /// Gets or sets the angle at which to rotate the axis labels in degrees. Valid values are from -90 to 90.
        /// </summary>
        public double LabelAngle
        {
            get { return (double)GetValue(LabelAngleProperty); }
            set { SetValue(LabelAngleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the format string of the axis labels.
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the major tick marks.
        /// </summary>
        public ChartTickMarkType MajorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MajorTickMarksProperty); }
            set { SetValue(MajorTickMarksProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to display major grid or not.
        /// </summary>
        public bool MajorGrid
        {
            get { return (bool)GetValue(MajorGridProperty); }
            set { SetValue(MajorGridProperty, value); }
        }
        /// <summary>
        /// Gets or sets major unit.
        /// </summary>
        public double MajorUnit
        {
            get { return (double)GetValue(MajorUnitProperty); }
            set { SetValue(MajorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the minor tick marks.
        /// </summary>
        public ChartTickMarkType MinorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MinorTickMarksProperty); }
            set { SetValue(MinorTickMarksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display minor grid or not.
        /// </summary>
        public bool MinorGrid
        {
            get { return (bool)GetValue(MinorGridProperty); }
            set { SetValue(MinorGridProperty, value); }
        }

        /// <summary>
        /// Gets or sets minor unit.
        /// </summary>
        public double MinorUnit
        {
            get { return (double)GetValue(MinorUnitProperty); }
            set { SetValue(MinorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display axis line or not.
        /// </summary>
        public bool AxisLine
        {
            get { return (bool)GetValue(AxisLineProperty); }
            set { SetValue(AxisLineProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum for the axis.
        /// </summary>
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }
        /// <summary>
        /// Gets or sets the maximum for the axis.
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating the logarithmic base for this axis.
        /// </summary>
        public double LogBase
        {
            get { return (double)GetValue(LogBaseProperty); }
            set { SetValue(LogBaseProperty, value); }
        }
        /// <summary>
        /// Gets or sets how the labels are aligned relative to each other in an axis.
        /// </summary>
        public AxisLabelAlignment LabelAlignment
        {
            get { return (AxisLabelAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the axis visual style.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets axis's title visual style.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get { return (ChartStyle)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets axis's major grid lines visual style.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get { return (ChartStyle)GetValue(MajorGridStyleProperty); }
            set { SetValue(MajorGridStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets axis's minor grid lines visual style.
        /// </summary>
        public ChartStyle MinorGridStyle
        {
            get { return (ChartStyle)GetValue(MinorGridStyleProperty); }
            set { SetValue(MinorGridStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the axis labels overlapping behavior.
        /// </summary>
        public ChartOverlappingLabels OverlappingLabels
        {
            get { return (ChartOverlappingLabels)GetValue(OverlappingLabelsProperty); }
            set { SetValue(OverlappingLabelsProperty, value); }
        }
        /// <summary>
        /// Converts the given value from data coordinate system into axis coordinate system ([0..1] as min and max values accordingly)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public double Convert(double val)
        {
            return _axrend.Convert(val);
        }
        /// <summary>
        /// Converts the given value from axis coordinate system ([0..1] as min and max values accordingly)into data coordinate system.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public double ConvertBack(double val)
        {
            return _axrend.ConvertBack(val);
        }

        /// <summary>
        /// Scrolls the <see cref="ChartAxis" /> to <see cref="ChartDataSeries" />.
        /// </summary>
        /// <param name="dataValue">The data value.</param>
        /// <param name="axisScrollPosition">The axis scroll position.</param>
        public void ScrollTo(double dataValue, AxisScrollPosition axisScrollPosition)
        {
            _axrend.ScrollTo(dataValue, axisScrollPosition);
        }

        /// <summary>
        /// Scrolls the <see cref="ChartAxis" /> to the given date.
        /// </summary>
        /// <param name="dateTime">The date value.</param>
        /// <param name="axisScrollPosition">The axis scroll position.</param>
        public void ScrollTo(DateTime dateTime, AxisScrollPosition axisScrollPosition)
        {
            _axrend.ScrollTo(dateTime, axisScrollPosition);
        }
        #endregion

        #region Attached properties

        /// <summary>
        /// Gets a value indicating the axis type.
        /// </summary>
        public AxisType AxisType
        {
            get { return (AxisType)GetValue(AxisTypeProperty); }
            internal set { SetValue(AxisTypeProperty, value); }
        }
        /// <summary>
        /// Set by the owning chart; a null or non-FlexChart value means property changes do not
        /// invalidate anything, and GetStyle casts it to IStyleProvider without a null check.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IChart Chart { get; set; }
        #endregion

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyPropertyEx.Register<ChartAxis, string>(
            p => p.Title, null, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="Labels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelsProperty =
            DependencyPropertyEx.Register<ChartAxis, bool>(
            p => p.Labels, true, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartPositionType>(
            p => p.Position, ChartPositionType.Auto, null, (s, o, n) => s.OnPropertyChanged()
            );


        /// <summary>
        /// Identifies the <see cref="Origin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OriginProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.Origin, double.NaN, null, (s, o, n) => s.OnPropertyChanged()
            );
        /// <summary>
        /// Identifies the <see cref="Scale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.Scale, 1.0, null, (s, o, n) => s.OnScalePropertyChanged(o, n)
            );
        /// <summary>
        /// Identifies the <see cref="DisplayedRange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayedRangeProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.DisplayedRange, double.NaN, null, (s, o, n) => s.OnDisPlayedRangePropertyChanged(o, n)
            );
        /// <summary>
        /// Identifies the <see cref="ScrollPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollPositionProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.ScrollPosition, double.NaN, null, (s, o, n) => s.OnScrollPositionPropertyChanged(o, n)
            );
        /// <summary>
        /// Identifies the <see cref="Reversed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReversedProperty =
            DependencyPropertyEx.Register<ChartAxis, bool>(
            p => p.Reversed, false, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="LabelAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelAngleProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.LabelAngle, 0.0, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="Format"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty =
            DependencyPropertyEx.Register<ChartAxis, string>(
            p => p.Format, string.Empty, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="MajorTickMarks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorTickMarksProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartTickMarkType>(
            p => p.MajorTickMarks, ChartTickMarkType.Outside, null, (s, o, n) => s.OnPropertyChanged()
            );
        /// <summary>
        /// Identifies the <see cref="MajorGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridProperty =
            DependencyPropertyEx.Register<ChartAxis, bool>(
            p => p.MajorGrid, false
            );
        /// <summary>
        /// Identifies the <see cref="MajorUnit"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorUnitProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.MajorUnit, double.NaN,
            null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="MinorTickMarks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorTickMarksProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartTickMarkType>(
            p => p.MinorTickMarks, ChartTickMarkType.None, null, (s, o, n) => s.OnPropertyChanged()
            );
        /// <summary>
        /// Identifies the <see cref="MinorGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridProperty =
            DependencyPropertyEx.Register<ChartAxis, bool>(
            p => p.MinorGrid, false, null, (s, o, n) => s.OnPropertyChanged()
            );
        /// <summary>
        /// Identifies the <see cref="MinorUnit"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorUnitProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.MinorUnit, double.NaN
            );

        /// <summary>
        /// Identifies the <see cref="AxisLine"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisLineProperty =
            DependencyPropertyEx.Register<ChartAxis, bool>(
            p => p.AxisLine, true, null, (s, o, n) => s.OnPropertyChanged()
            );


        /// <summary>
        /// Identifies the <see cref="Min" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.Min, double.NaN, null,
            (s, o, n) => s.OnMinPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="Max" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.Max, double.NaN, null,
            (s, o, n) => s.OnMaxPropertyChanged()
            );
        /// <summary>
        /// Identifies the <see cref="LogBase"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LogBaseProperty =
            DependencyPropertyEx.Register<ChartAxis, double>(
            p => p.LogBase, double.NaN, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="LabelAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelAlignmentProperty =
            DependencyPropertyEx.Register<ChartAxis, AxisLabelAlignment>(
            p => p.LabelAlignment, AxisLabelAlignment.Center, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartStyle>(
            p => p.Style, null
            );
        /// <summary>
        /// Identifies the <see cref="TitleStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartStyle>(
            p => p.TitleStyle, new ChartStyle()
            );
        /// <summary>
        /// Identifies the <see cref="MajorGridStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridStyleProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartStyle>(
            p => p.MajorGridStyle, null
            );
        /// <summary>
        /// Identifies the <see cref="MinorGridStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridStyleProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartStyle>(
            p => p.MinorGridStyle, null
            );

        /// <summary>
        /// Identifies the <see cref="OverlappingLabels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OverlappingLabelsProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartOverlappingLabels>(
            p => p.OverlappingLabels, ChartOverlappingLabels.Auto, null, (s, o, n) => s.OnPropertyChanged()
            );

        /// <summary>
        /// Identifies the <see cref="AxisType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisTypeProperty =
            DependencyPropertyEx.Register<ChartAxis, AxisType>(
            p => p.AxisType, AxisType.X, null, (s, o, n) => s.OnPropertyChanged()
            );
        #endregion

        #region Events & Event-handling
        /// <summary>
        /// Occurs when the axis is loading its label.
        /// </summary>
        public event EventHandler<RenderLabelLoadingEventArgs> LabelLoading;
        /// <summary>
        /// Raised only when Scale, DisplayedRange or ScrollPosition actually changes, and before
        /// the chart is invalidated, so listeners see the new value before the redraw.
        /// </summary>
        internal event EventHandler<EventArgs> NAxisPropertyChanging;
        /// <summary>
        /// Redraws only when the owning chart is a FlexChart; any other chart type is left as it
        /// is.
        /// </summary>
        private void OnPropertyChanged()
        {
            var fc = Chart as FlexChart;
            if (fc != null) fc.Invalidate();
        }
        /// <summary>
        /// Clearing the cached initial minimum here makes the next InitMin read take the limit the
        /// renderer computes next.
        /// </summary>
        private void OnMinPropertyChanged()
        {
            if (!InnerUpdating)
            {
                _initMin = double.NaN;
            }
            // Runs even during inner updates, so actualMin always tracks the current Min value.
            actualMin = this.Min;
            OnPropertyChanged();
        }
        private void OnMaxPropertyChanged()
        {
            if (!InnerUpdating)
            {
                _initMax = double.NaN;
            }
            actualMax = this.Max;
            OnPropertyChanged();
        }
        /// <summary>
        /// The tooltip is closed before listeners run and before the redraw, so it is not left over
        /// a point that moves when the scale changes. Setting the same value again is ignored.
        /// </summary>
        private void OnScalePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                // FlexChart-specific
                if ((FlexChart)Chart != null && ((FlexChart)Chart).ToolTip != null)
                    ((FlexChart)Chart).ToolTip.IsOpen = false;
                // End of FlexChart-specific

                if (NAxisPropertyChanging != null)
                    NAxisPropertyChanging(this, new EventArgs());

                var fc = Chart as FlexChart;
                if (fc != null) fc.Invalidate();
            }
        }
        /// <summary>
        /// Equal old and new values are skipped, so setting the same range again raises no event
        /// and causes no redraw.
        /// </summary>
        private void OnDisPlayedRangePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                if (NAxisPropertyChanging != null)
                    NAxisPropertyChanging(this, new EventArgs());

                var fc = Chart as FlexChart;
                if (fc != null) fc.Invalidate();
            }
        }
        /// <summary>
        /// Equal old and new values are skipped, so setting the same position again raises no event
        /// and causes no redraw.
        /// </summary>
        private void OnScrollPositionPropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                if (NAxisPropertyChanging != null)
                    NAxisPropertyChanging(this, new EventArgs());

                var fc = Chart as FlexChart;
                if (fc != null) fc.Invalidate();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns true only when a handler is attached, so the caller can tell whether labels may
        /// have been changed by the event arguments rather than by its own formatting.
        /// </summary>
        internal bool OnAxisLabelLoading(RenderLabelLoadingEventArgs e)
        {
            if (LabelLoading != null)
            {
                LabelLoading(this, e);
                return true;
            }
            return false;
        }

        double IChartAxis.GetMin()
        {
            return _axrend.ActualMin;
        }

        double IChartAxis.GetMax()
        {
            return _axrend.ActualMax;
        }
        string IChartAxis.FormatValue(double value)
        {
            return _axrend.FormatValue(value);
        }
        bool IChartAxis.HasOrigin { get; set; }

        _Size IChartAxis.DesiredSize { get; set; }

        /// <summary>
        /// displayY is always 0 here, so the result is exactly the renderer's height.
        /// </summary>
        double IChartAxis.GetHeight(IRenderEngine engine, double maxWidth)
        {
            double displayY = 0;

            return _axrend.GetHeight(engine, maxWidth) + displayY;
        }

        _Size IChartAxis.AnnoSize
        {
            get
            {
                return _axrend.AnnoSize;
            }

            set
            {
                _axrend.AnnoSize = value;
            }
        }

        void IChartAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            _axrend.Layout(axisRect, plotRect);
        }
        void IChartAxis.Render(IRenderEngine engine)
        {
            _axrend.Render(engine);
        }

        void IChartAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            _axrend.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);
        }
        Dictionary<double, string> IChartAxis.CustomLabels { get; set; }

        _Rect IChartAxis.Rect
        {
            get
            {
                return _axrend.AxisRect;
            }
        }

        void IChartAxis.SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _axrend.SetCustomConversion(convert, convertBack);
        }


        void IChartAxis.RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            _axrend.RenderPolar(engine, radarChart);
        }
        List<double> IChartAxis.GetValues()
        {
            return _axrend.GetValues();
        }
        /// <summary>
        /// Returns the renderer's own label list rather than a copy, so changes made by the caller
        /// reach the renderer.
        /// </summary>
        internal List<string> GetXValues()
        {
            return _axrend._lbls;
        }

        /// <summary>
        /// Precedence runs from the specific style to the axis Style to the chart style: for
        /// MajorGrid, a value set in MajorGridStyle wins over the same value in Style.
        /// MinorGridStyle and MajorGridStyle may be null and then fall back to the axis style; a
        /// null TitleStyle falls back to the chart style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            var style = Style.ToStyle();
            if (name == "MajorGrid") return (MajorGridStyle != null ? MajorGridStyle.ToStyle().Combine(style) : style).Combine(((IStyleProvider)Chart).GetStyle());
            if (name == "MinorGrid") return (MinorGridStyle != null ? MinorGridStyle.ToStyle().Combine(style) : style).Combine(((IStyleProvider)Chart).GetStyle());
            if (name == "Title") return TitleStyle != null ? TitleStyle.ToStyle().Combine(((IStyleProvider)Chart).GetStyle()) : ((IStyleProvider)Chart).GetStyle();
            return ChartStyle.Combine(style, ((IStyleProvider)Chart).GetStyle());
        }

        /// <summary>
        /// A null style clears the matching property instead of being wrapped. Any name other than
        /// the three grid and title names sets the main axis Style.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            var oStyle = style != null ? new ChartStyle(style) : null;
            if (name == "MajorGrid") MajorGridStyle = oStyle;
            else if (name == "MinorGrid") MinorGridStyle = oStyle;
            else if (name == "Title") TitleStyle = oStyle;
            else Style = oStyle;
        }
        #endregion
    }
}
