using C1.UWP.Chart.Interaction;
using C1.UWP.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Represents an axis on a chart.
    /// </summary>
    public class ChartAxis : DependencyObject, IChartAxis, IStyleProvider
    {
        /// <summary>
        /// This helper owns the computed state: actual limits, the axis rect, the label list and
        /// custom conversions. ChartAxis mostly forwards to it.
        /// </summary>
        private ChartAxisRenderer _axrend;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.UWP.Chart.ChartAxis"/> class.
        /// </summary>
        public ChartAxis()
        {
            // The constructor gives Style, MajorGridStyle and TitleStyle non-null values because
            // GetStyle calls ToStyle on these three without a null check. MinorGridStyle is the
            // only one GetStyle tests for null.
            Style = new ChartStyle();
            MajorGridStyle = new ChartStyle();
            // Only the major grid starts with a set thickness of 0.25. The other styles keep the
            // ChartStyle defaults.
            MajorGridStyle.StrokeThickness = 0.25;
            MinorGridStyle = new ChartStyle();
            TitleStyle = new ChartStyle();
            // The renderer is created last and receives this axis. Layout, rendering, conversion,
            // scrolling and the actual limits all go through it, so it has to exist before any
            // IChartAxis member is called.
            _axrend = new ChartAxisRenderer(this);
        }

        #region DP
        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
          DependencyPropertyEx.Register<ChartAxis, string>(p => p.Title, null, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Labels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelsProperty =
          DependencyPropertyEx.Register<ChartAxis, bool>(p => p.Labels, true, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
          DependencyPropertyEx.Register<ChartAxis, ChartPositionType>(p => p.Position, ChartPositionType.Auto, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Origin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OriginProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.Origin, double.NaN, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Scale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.Scale, 1.0, null, (s, o, n) => s.OnScalePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="DisplayedRange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayedRangeProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.DisplayedRange, double.NaN, null, (s, o, n) => s.OnDisPlayedRangePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="ScrollPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollPositionProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.ScrollPosition, double.NaN, null, (s, o, n) => s.OnScrollPositionPropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="Reversed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReversedProperty =
          DependencyPropertyEx.Register<ChartAxis, bool>(p => p.Reversed, false, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="LabelAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelAngleProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.LabelAngle, 0.0, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Format"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty =
          DependencyPropertyEx.Register<ChartAxis, string>(p => p.Format, string.Empty, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="MajorTickMarks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorTickMarksProperty =
          DependencyPropertyEx.Register<ChartAxis, ChartTickMarkType>(p => p.MajorTickMarks, ChartTickMarkType.Outside, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="MajorGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridProperty =
          DependencyPropertyEx.Register<ChartAxis, bool>(p => p.MajorGrid, false);
        /// <summary>
        /// Identifies the <see cref="MajorUnit"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorUnitProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.MajorUnit, double.NaN, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="MinorTickMarks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorTickMarksProperty =
          DependencyPropertyEx.Register<ChartAxis, ChartTickMarkType>(p => p.MinorTickMarks, ChartTickMarkType.None, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="MinorGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridProperty =
          DependencyPropertyEx.Register<ChartAxis, bool>(p => p.MinorGrid, false, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="MinorUnit"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorUnitProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.MinorUnit, double.NaN);
        /// <summary>
        /// Identifies the <see cref="AxisLine"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisLineProperty =
          DependencyPropertyEx.Register<ChartAxis, bool>(p => p.AxisLine, true, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Min"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.Min, double.NaN, null, (s, o, n) => s.OnMinPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Max"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.Max, double.NaN, null, (s, o, n) => s.OnMaxPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="LogBase"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LogBaseProperty =
          DependencyPropertyEx.Register<ChartAxis, double>(p => p.LogBase, double.NaN, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="LabelAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelAlignmentProperty =
          DependencyPropertyEx.Register<ChartAxis, AxisLabelAlignment>(p => p.LabelAlignment, AxisLabelAlignment.Center, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
         DependencyPropertyEx.Register<ChartAxis, ChartStyle>(p => p.Style, null);
        /// <summary>
        /// Identifies the <see cref="TitleStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty =
         DependencyPropertyEx.Register<ChartAxis, ChartStyle>(p => p.TitleStyle, new ChartStyle(), null);
        /// <summary>
        /// Identifies the <see cref="MajorGridStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MajorGridStyleProperty =
         DependencyPropertyEx.Register<ChartAxis, ChartStyle>(p => p.MajorGridStyle, null);
        /// <summary>
        /// Identifies the <see cref="MinorGridStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinorGridStyleProperty =
         DependencyPropertyEx.Register<ChartAxis, ChartStyle>(p => p.MinorGridStyle, null);
        /// <summary>
        /// Identifies the <see cref="OverlappingLabels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OverlappingLabelsProperty =
          DependencyPropertyEx.Register<ChartAxis, ChartOverlappingLabels>(p => p.OverlappingLabels, ChartOverlappingLabels.Auto, null, (s, o, n) => s.OnPropertyChanged());
        /// <summary>
        /// Identifies the <see cref="Scrollbar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollbarProperty =
          DependencyPropertyEx.Register<ChartAxis, C1AxisScrollbar>(p => p.Scrollbar, null, null, (s, o, n) => s.OnScrollbarChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="AxisType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisTypeProperty =
          DependencyPropertyEx.Register<ChartAxis, AxisType>(p => p.AxisType, AxisType.X, null, (s, o, n) => s.OnPropertyChanged());

        #endregion DP

        #region properties

        /// <summary>
        /// Gets or sets the axis title.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value determining whether the labels of the axis are visible.
        /// </summary>
        public bool Labels
        {
            get { return (bool)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value determining whether the axis is drawn Left, Right, Bottom, Top or Auto(depends on AxisType).
        /// </summary>
        public ChartPositionType Position
        {
            get { return (ChartPositionType)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines where the axis crosses the other axis.
        /// </summary>
        public double Origin
        {
            get { return (double)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }


        /// <summary>
        /// Gets or sets the axis scale in the chart plot area.
        /// </summary>
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the displayed range(scale) of the axis in the chart plot area.
        ///A value that is less than 100% indicates that it is out of the displayed range; 
        ///the axis will be scrolled until the DisplayedRange is reached. 
        ///The scrollbar will display only when the axis scale is larger than 100%.
        /// </summary>
        public double DisplayedRange
        {
            get { return (double)GetValue(DisplayedRangeProperty); }
            set { SetValue(DisplayedRangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the scroll position of the axis. Value range from 0 to 1.
        /// </summary>
        public double ScrollPosition
        {
            get { return (double)GetValue(ScrollPositionProperty); }
            set { SetValue(ScrollPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis is reversed.
        /// </summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the axis label angle in degrees.
        /// </summary>
        public double LabelAngle
        {
            get { return (double)GetValue(LabelAngleProperty); }
            set { SetValue(LabelAngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets axis  labels format string.
        /// Format string for string or number axis should be a string of following form: 
        /// '{Content:Format}', for example '{Content:P0}' percent axis format.
        /// There are two spesial formats: 'G' - to extract specific culture settings,
        /// and 'R' - to extract general culture culture settings and ignore specific.
        /// For example string '{Content:G}' will retain specific number format while 
        /// '{Content:R}" will ignore it.
        /// Format for DateTime axis should be a string only for example 'Y' to display year
        /// on the axis lables.
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value determining the appearance of the major tick marks.
        /// </summary>
        public ChartTickMarkType MajorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MajorTickMarksProperty); }
            set { SetValue(MajorTickMarksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis has major gridlines.
        /// </summary>
        public bool MajorGrid
        {
            get { return (bool)GetValue(MajorGridProperty); }
            set { SetValue(MajorGridProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between axis values on the axis major grid.
        /// If this value is set to NaN than this property uses default value.
        /// If this proporty get NaN value than the major units are calculated dynamically.
        /// If this is a date/time axis then the value should be set to double representation
        /// of TimeSpan structure. 
        /// </summary>
        public double MajorUnit
        {
            get { return (double)GetValue(MajorUnitProperty); }
            set { SetValue(MajorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value determining the appearance of the minor tick marks.
        /// </summary>
        public ChartTickMarkType MinorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MinorTickMarksProperty); }
            set { SetValue(MinorTickMarksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis has minor gridlines.
        /// </summary>
        public bool MinorGrid
        {
            get { return (bool)GetValue(MinorGridProperty); }
            set { SetValue(MinorGridProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between axis values on the axis minor grid.
        /// If this value is set to NaN than this property uses default value.
        /// If this proporty get NaN value than the minor units are calculated dynamically.
        /// If this is a date/time axis then the value should be set to double representation
        /// of TimeSpan structure. 
        /// </summary>
        public double MinorUnit
        {
            get { return (double)GetValue(MinorUnitProperty); }
            set { SetValue(MinorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis main line is visible.
        /// </summary>
        public bool AxisLine
        {
            get { return (bool)GetValue(AxisLineProperty); }
            set { SetValue(AxisLineProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum value on the axis.
        /// If this value is set to NaN than this property uses default value.
        /// If this is a date/time axis then the value should be set to a double 
        /// representation of the DateTime structure. For example: 
        /// 
        ///     DateTime MinDate = new DateTime(2009, 1, 1);
        ///     ca.Min = MinDate.ToOADate();
        ///  
        /// </summary>
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        /// <summary>
        /// While this is true, a change to Min or Max keeps the cached InitMin/InitMax. Code that
        /// moves the range itself can set it so the first range is not forgotten. It must be reset
        /// afterwards, or later user edits to Min/Max will not clear the cache either.
        /// </summary>
        internal bool InnerUpdating { get; set; }

        private double _actualMin = double.NaN;
        internal double actualMin
        {
            get { return _actualMin; }
            set
            {
                // The first assignment while the field is NaN and any later differing value both
                // end with the field equal to value. A NaN value can be stored too, which restarts
                // the first-assignment path.
                if (double.IsNaN(_actualMin))
                {
                    _actualMin = value;
                    return;
                }

                if (_actualMin != value)
                {
                    _actualMin = value;
                }
            }
        }

        private double _actualMax = double.NaN;
        internal double actualMax
        {
            get { return _actualMax; }
            set
            {
                if (double.IsNaN(_actualMax))
                {
                    _actualMax = value;
                    return;
                }

                if (_actualMax != value)
                {
                    _actualMax = value;
                }
            }
        }

        internal double _actualDataMin;
        internal double _actualDataMax;

        internal bool IsGesture;
        internal bool isLabelHidenInDynamic = false;
        internal bool IsNative = true;

        internal double BackUpMin = double.NaN;
        internal double BackUpMax = double.NaN;

        /// <summary>
        /// NaN means "not cached yet". InitMin/InitMax fill these from the renderer on first read.
        /// </summary>
        internal double _initMin = double.NaN;
        internal double _initMax = double.NaN;
        internal double InitMin
        {
            get
            {
                if (double.IsNaN(_initMin))
                {
                    // The cache is filled lazily from the renderer's actual minimum, not from the
                    // Min property. When it is read after a reset and before the renderer has
                    // recomputed its limits, it captures whatever the renderer holds at that
                    // moment.
                    _initMin = (this as IChartAxis).GetMin();
                }


                return _initMin;
            }
        }

        internal double InitMax
        {
            get
            {
                if (double.IsNaN(_initMax))
                {
                    // Same lazy rule as InitMin, using the renderer's actual maximum.
                    _initMax = (this as IChartAxis).GetMax();
                }


                return _initMax;
            }
        }

        /// <summary>
        /// Specifies the maximum value on the axis.
        /// If this value is set to NaN than this property uses default value.
        /// If this is a date/time axis then the value should be set to a double 
        /// representation of the DateTime structure. For example: 
        /// 
        ///     DateTime MaxDate = new DateTime(2009, 1, 1);
        ///     ca.Max = MaxDate.ToOADate();
        ///  
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        /// <summary>
        /// Specifies the logarithm base of a logarithmic axis(only available for number axis).
        /// If this value is set to NaN than the axis is linear.
        /// </summary>
        public double LogBase
        {
            get { return (double)GetValue(LogBaseProperty); }
            set { SetValue(LogBaseProperty, value); }
        }

        /// <summary>
        /// Specifies the alignment of the axis label.
        /// </summary>
        public AxisLabelAlignment LabelAlignment
        {
            get { return (AxisLabelAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }

        /// <summary>
        /// Specifies the style of the axis.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Specifies the style of the axis title.
        /// </summary>
        public ChartStyle TitleStyle 
        {
            get { return (ChartStyle)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        /// <summary>
        /// Specifies the style of the major gridline.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get { return (ChartStyle)GetValue(MajorGridStyleProperty); }
            set { SetValue(MajorGridStyleProperty, value); }
        }

        /// <summary>
        /// Specifies the style of the minor gridline.
        /// </summary>
        public ChartStyle MinorGridStyle
        {
            get { return (ChartStyle)GetValue(MinorGridStyleProperty); }
            set { SetValue(MinorGridStyleProperty, value); }
        }

        /// <summary>
        /// Specifies the way labels that do not fit are rendered on the axis.
        /// </summary>
        public ChartOverlappingLabels OverlappingLabels
        {
            get { return (ChartOverlappingLabels)GetValue(OverlappingLabelsProperty); }
            set { SetValue(OverlappingLabelsProperty, value); }
        }

        /// <summary>
        /// Specifies the scrollbar associated with the axis.
        /// </summary>
        public C1AxisScrollbar Scrollbar
        {
            get { return (C1AxisScrollbar)GetValue(ScrollbarProperty); }
            set { SetValue(ScrollbarProperty, value); }
        }


        #region conversion

        /// <summary>
        /// Converts the specified axis value to logical(double) value.
        /// </summary>
        /// <param name="val">Value to convert.</param>
        /// <returns>Axis value as double.</returns>
        public double Convert(double val)
        {
            // The result depends on the renderer's current limits and any custom conversion set
            // through SetCustomConversion.
            return _axrend.Convert(val);
        }

        /// <summary>
        /// Converts the specified logical(double) value to the axis value.
        /// </summary>
        /// <param name="val">Value to convert.</param>
        /// <returns>Logical(double) value.</returns>
        public double ConvertBack(double val)
        {
            return _axrend.ConvertBack(val);
        }

        /// <summary>
        /// Scroll in order to make it locate in the specified dataValue position.
        /// </summary>
        /// <param name="dataValue">The value of the data.</param>
        /// <param name="axisScrollPosition">The alignment of the position of dataValue displayed on the chart after scrolling.</param>
        public void ScrollTo(double dataValue, AxisScrollPosition axisScrollPosition)
        {
            // Scrolling is done entirely by the renderer, which decides how ScrollPosition and
            // DisplayedRange are updated.
            _axrend.ScrollTo(dataValue, axisScrollPosition);
        }

        /// <summary>
        /// Condition to make: DateTime.Ticks / AxisRange.
        /// </summary>
        /// <param name="dateTime">The time point of the axis.</param>
        /// <param name="axisScrollPosition">The position of the time point is displayed.</param>
        public void ScrollTo(DateTime dateTime, AxisScrollPosition axisScrollPosition)
        {
            _axrend.ScrollTo(dateTime, axisScrollPosition);
        }

        #endregion

        #region data
        /// <summary>
        /// Type of current Axis.
        /// </summary>
        public AxisType AxisType
        {
            get
            {
                return (AxisType)GetValue(AxisTypeProperty);
            }

            internal set
            {
                SetValue(AxisTypeProperty, value);
            }
        }
        #endregion


        #endregion properties

        internal bool IsXFCustom;



        #region events
        /// <summary>
        /// Occurs when axis need to render labels.
        /// </summary>
        public event EventHandler<RenderLabelLoadingEventArgs> LabelLoading;
        /// <summary>
        /// Raised only from the Scale, DisplayedRange and ScrollPosition callbacks, and only when
        /// the value changed.
        /// </summary>
        internal event EventHandler<EventArgs> NAxisPropertyChanging;
        #endregion

        #region private

        /// <summary>
        /// Gets or sets the Chart object to which this axis is attached to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IChart Chart { get; set; }

        /// <summary>
        /// Redraws happen only when the attached chart is a FlexChart. With no chart or another
        /// IChart, a property change has no visible effect until something else redraws.
        /// </summary>
        private void OnPropertyChanged()
        {
            FlexChart chart = Chart as FlexChart;
            if (chart != null)
                chart.Invalidate();
        }

        private void OnMinPropertyChanged()
        {
            if(!InnerUpdating)
            {
                // A user-driven change drops the cached initial minimum, so the next InitMin read
                // takes the new range as its baseline.
                _initMin = double.NaN;
            }

            // actualMin follows Min even when Min is NaN, the default meaning "automatic".
            this.actualMin = this.Min;
            OnPropertyChanged();
        }

        private void OnMaxPropertyChanged()
        {
            if (!InnerUpdating)
            {
                // Mirrors OnMinPropertyChanged for the maximum.
                _initMax = double.NaN;
            }

            // actualMax follows Max, including NaN.
            this.actualMax = this.Max;
            OnPropertyChanged();
        }

        private void OnScalePropertyChanged(double oldValue, double newValue)
        {
            // Handlers and the redraw run only when the value actually differs, so setting the
            // same scale again raises no NAxisPropertyChanging and triggers no redraw.
            if (oldValue != newValue)
            {
                // An open ToolTip on the chart is closed whenever the scale changes, so it is not
                // left showing over a plot that is redrawn at a new scale. Other tooltip types are
                // left untouched.
                if (this.Chart as FlexChart != null && (this.Chart as FlexChart).ToolTip is Windows.UI.Xaml.Controls.ToolTip)
                {
                    ((this.Chart as FlexChart).ToolTip as Windows.UI.Xaml.Controls.ToolTip).IsOpen = false;
                }

                // Listeners are told before the chart is invalidated, so they can react before the
                // next redraw is requested.
                if (NAxisPropertyChanging != null)
                {
                    NAxisPropertyChanging(this, new EventArgs());
                }

                FlexChart chart = Chart as FlexChart;
                if (chart != null)
                    chart.Invalidate();
            }
        }

        private void OnDisPlayedRangePropertyChanged(double oldValue, double newValue)
        {
            // Same guard as Scale: an unchanged DisplayedRange raises nothing.
            if (oldValue != newValue)
            {
                if (NAxisPropertyChanging != null)
                {
                    NAxisPropertyChanging(this, new EventArgs());
                }

                FlexChart chart = Chart as FlexChart;
                if (chart != null)
                    chart.Invalidate();
            }
        }

        private void OnScrollPositionPropertyChanged(double oldValue, double newValue)
        {
            // Same guard: an unchanged ScrollPosition raises nothing and causes no redraw.
            if (oldValue != newValue)
            {
                if (NAxisPropertyChanging != null)
                {
                    NAxisPropertyChanging(this, new EventArgs());
                }

                FlexChart chart = Chart as FlexChart;
                if (chart != null)
                    chart.Invalidate();
            }
        }

        /// <summary>
        /// Returns true only when at least one handler is attached and has run, and false when
        /// there are no subscribers. This lets the caller tell whether handlers had a chance to
        /// change the label through e.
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

        #endregion

        /// <summary>
        /// The new scrollbar is pointed back at this axis. The old one is removed from the chart
        /// only when a FlexChart is attached. The redraw happens even when both values are null.
        /// </summary>
        void OnScrollbarChanged(object oldVal, object newVal)
        {
            var cfe = this.Chart as FlexChart;

            if (Scrollbar != null)
            {
                // The value is read back through the property instead of newVal, which gives the
                // same new value inside the change callback.
                Scrollbar.ParentAxis = this;
                
            }

            if (oldVal is C1AxisScrollbar && cfe != null)
            {
                cfe.RemoveScrollbar(oldVal as C1AxisScrollbar);



            }

            OnPropertyChanged();
        }

        static void PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ChartAxis chartAxis = (ChartAxis)obj;

            if (args.Property == ChartAxis.MinProperty)
            {
                if (!chartAxis.InnerUpdating)
                {
                    chartAxis._initMin = double.NaN;
                }
            }

            if (args.Property == ChartAxis.MaxProperty)
            {
                if (!chartAxis.InnerUpdating)
                {
                    chartAxis._initMax = double.NaN;
                }
            }

            FlexChart chart = chartAxis.Chart as FlexChart;
            if (args.Property == ChartAxis.ScrollbarProperty)
            {

                if (chartAxis.Scrollbar != null)
                {
                    chartAxis.Scrollbar.ParentAxis = chartAxis;
                }

                if (((args.OldValue as C1AxisScrollbar) as C1AxisScrollbar) != null && chart != null)
                {
                    chart.RemoveScrollbar((args.OldValue as C1AxisScrollbar) as C1AxisScrollbar);



                }
            }

            if (chart != null)
                chart.Invalidate();
        }

        #region IChartAxis implementation

        double IChartAxis.GetMin()
        {
            // Returns the limit the renderer last computed from the data and settings, not the Min
            // property, which may be NaN.
            return _axrend.ActualMin;
        }

        double IChartAxis.GetMax()
        {
            // Returns the renderer's computed maximum, which can differ from the Max property.
            return _axrend.ActualMax;
        }

        string IChartAxis.FormatValue(double value)
        {
            return _axrend.FormatValue(value);
        }

        bool IChartAxis.HasOrigin { get; set; }
        _Size IChartAxis.DesiredSize { get; set; }

        /// <summary>
        /// The height reported for layout includes the scrollbar's thickness. An X axis adds the
        /// scrollbar's height; any other axis type adds its width, since the bar runs along a
        /// vertical axis. For example, label space of 24 with a horizontal scrollbar 16 high gives
        /// 40.
        /// </summary>
        double IChartAxis.GetHeight(C1.UWP.Core.IRenderEngine engine, double maxWidth)
        {
            // Stays 0 when no scrollbar is linked, so the result is just the renderer's height.
            double scroll_height = 0;
            if (this.Scrollbar != null)
                switch (this.AxisType)
                {
                    case AxisType.X:
                        scroll_height = this.Scrollbar.DesiredSize.Height;
                        break;
                    default:
                        scroll_height = this.Scrollbar.DesiredSize.Width;
                        break;
                }

            // The scrollbar's DesiredSize is read as it stands, so it reflects the scrollbar's
            // last measure pass.
            return _axrend.GetHeight(engine, maxWidth) + scroll_height;
        }

        _Size IChartAxis.AnnoSize
        {
            get { return _axrend.AnnoSize; }
            set { _axrend.AnnoSize = value; }
        }

        void IChartAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            _axrend.Layout(axisRect, plotRect);
        }

        void IChartAxis.Render(C1.UWP.Core.IRenderEngine engine)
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

        /// <summary>
        /// The conversion functions are stored by the renderer and used by Convert and ConvertBack
        /// from then on.
        /// </summary>
        void IChartAxis.SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _axrend.SetCustomConversion(convert, convertBack);
        }

        void IChartAxis.RenderPolar(C1.UWP.Core.IRenderEngine engine, IRadarChart radarChart)
        {
            _axrend.RenderPolar(engine,radarChart);
        }

        

        List<double> IChartAxis.GetValues()
        {
            return _axrend.GetValues();
        }

        


        #endregion

        internal List<string> GetXValues()
        {
            // Returns the renderer's own label list instance, not a copy, so changes made through
            // it show up in the renderer.
            return _axrend._lbls;
        }

        


        #region IStyleProvider

        /// <summary>
        /// Each style is layered from the most specific part to the chart's general style. The
        /// chart must implement IStyleProvider, because its GetStyle(null) result is the last layer
        /// in every case.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            var s_style = this.Style.ToStyle();

            switch (name)
            {
                case "MajorGrid":

                    // The major grid is layered in this order: grid style, then the axis Style,
                    // then the chart style; a null MajorGridStyle falls back as the minor grid does.
                    return (this.MajorGridStyle != null ? this.MajorGridStyle.ToStyle().Combine(s_style) : s_style).Combine((this.Chart as IStyleProvider).GetStyle(null));

                case "MinorGrid":

                    // When MinorGridStyle is null, the minor grid falls back to the axis Style
                    // layered over the chart style.
                    return (this.MinorGridStyle != null ? this.MinorGridStyle.ToStyle().Combine(s_style) : s_style).Combine((this.Chart as IStyleProvider).GetStyle(null));

                case "Title":

                    // The title skips the axis Style and layers only TitleStyle over the chart
                    // style, so axis line settings do not reach the title.
                    return this.TitleStyle.ToStyle().Combine((this.Chart as IStyleProvider).GetStyle(null));

                default:

                    // Any name other than the three known ones, including null, resolves to the
                    // axis Style layered over the chart style.
                    return ChartStyle.Combine(s_style, (this.Chart as IStyleProvider).GetStyle(null));
            }
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style is passed through as null instead of being wrapped, so it clears the
            // target property.
            ChartStyle s_style = style != null ? new ChartStyle(style) : null ;

            switch (name)
            {
                case "MajorGrid":

                    // Assigning null here leaves MajorGridStyle null, which GetStyle("MajorGrid")
                    // then dereferences.
                    this.MajorGridStyle = s_style;
                    break;

                case "MinorGrid":

                    // MinorGridStyle may be null; GetStyle handles that case by using the axis
                    // Style.
                    this.MinorGridStyle =s_style;
                    break;

                case "Title":

                    // Assigning null here leaves TitleStyle null, which GetStyle("Title") then
                    // dereferences.
                    this.TitleStyle = s_style;
                    break;

                default:

                    // Unknown names, including null, write to the axis Style. This matches the
                    // default branch of GetStyle.
                    this.Style = s_style;
                    break;
            }
        }

        #endregion
    }
}
