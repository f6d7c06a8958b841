using System;
using System.Windows;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;
using System.ComponentModel;

namespace C1.Xamarin.Forms.Chart
{
    // The three enums below repeat ChartTickMarkType.cs, AxisLabelAlignment.cs and ChartOverlappingLabels.cs (with a
    // converter that stands in no part); the build takes those.
#if REPEATED_ENUMS
    /// <summary>
    /// Specifies position of axis tick marks.
    /// </summary>
    [TypeConverter(typeof(StringAccessEnumConverter))]
    public enum ChartTickMarkType
    {
        /// <summary>
        /// No tick marks.
        /// </summary>
        None,
        /// <summary>
        /// Outside the axis.
        /// </summary>
        Outside,
        /// <summary>
        /// Inside the axis.
        /// </summary>
        Inside,
        /// <summary>
        /// Cross the axis.
        /// </summary>
        Cross
    }

    /// <summary>
    /// Possible alignments of the axis labels.
    /// </summary>
    [TypeConverter(typeof(StringAccessEnumConverter))]
    public enum AxisLabelAlignment
    {
        /// <summary>
        /// Labels are aligned at the axis start.
        /// </summary>
        Near,
        /// <summary>
        /// Labels are aligned at the center.
        /// </summary>
        Center,
        /// <summary>
        /// Labels are aligned at the axis end.
        /// </summary>
        Far
    }

    /// <summary>
    /// Specifies how to position labels when they are too long and overlap each other.
    /// </summary>
    [TypeConverter(typeof(StringAccessEnumConverter))]
    public enum ChartOverlappingLabels
    {
        /// <summary>
        /// The chart automatically allocates labels in different lines when necessary.
        /// </summary>
        Auto,
        /// <summary>
        /// All labels are allocated within a single line. This only makes sense when you use it in conjunction with <see cref="ChartAxis.Reversed"/> set to <see langword="true"/>.
        /// </summary>
        Stacked
    }
#endif

    /// <summary>
    /// Provides data for the <see cref="ChartAxis.LabelLoading"/> event.
    /// </summary>
    public class AxisLabelLoadingEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Only this assembly creates these args. Value and Rect are settable so a handler can
        /// change the label's value and bounds. Label starts null and is set only when a handler
        /// supplies a custom view.
        /// </summary>
        internal AxisLabelLoadingEventArgs(IRenderEngine engine, double val, string labelString, Rectangle rect, ChartAxis axis, int index)
            : base(engine)
        {
            Value = val;
            LabelString = labelString;
            Rect = rect;
            Axis = axis;
            Index = index;
        }

        /// <summary>
        /// Gets or sets the value of the label.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets the formatted text of the label.
        /// </summary>
        public string LabelString { get; private set; }

        /// <summary>
        /// Gets the axis the label belongs to.
        /// </summary>
        public ChartAxis Axis { get; private set; }

        /// <summary>
        /// Gets the index of the label.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets or sets the bounds of the label.
        /// </summary>
        public Rectangle Rect { get; set; }

        /// <summary>
        /// Gets or sets a custom view used as the label.
        /// </summary>
        public View Label { get; set; }
    }

    /// <summary>
    ///  Represents the axis display lables.
    /// </summary>
    public class ChartAxis : BindableObject, IChartAxis, IStyleProvider
    {
        /// <summary>
        /// Owned by this axis and created in the constructor. Convert, ConvertBack and the
        /// IChartAxis members all delegate to it, so it is non-null after construction.
        /// </summary>
        ChartAxisRenderer _axrend;

        public static readonly BindableProperty TitleProperty = BindablePropertyEx.Register<ChartAxis, string>("Title",
                        null,
                        delegate (ChartAxis s, string o, string n)
                        {
                            s.OnPropertyChanged();
                        });

        public static readonly BindableProperty LabelsProperty = BindablePropertyEx.Register<ChartAxis, bool>("Labels",
                        true,
                        delegate (ChartAxis s, bool o, bool n)
                        {
                            s.OnPropertyChanged();
                        });

        public static readonly BindableProperty PositionProperty = BindablePropertyEx.Register<ChartAxis, ChartPositionType>("Position",
                        ChartPositionType.Auto,
                        delegate (ChartAxis s, ChartPositionType o, ChartPositionType n)
                        {
                            s.OnPropertyChanged();
                        });

        /// <summary>
        /// NaN is the unset value for Origin, DisplayedRange, ScrollPosition, MajorUnit, MinorUnit,
        /// Min, Max and LogBase, since a double cannot be null.
        /// </summary>
        public static readonly BindableProperty OriginProperty = BindablePropertyEx.Register<ChartAxis, double>("Origin",
                       double.NaN,
                        delegate (ChartAxis s, double o, double n)
                        {
                            s.OnPropertyChanged();
                        });

        /// <summary>
        /// Defaults to 1. Changes go through OnScalePropertyChanged, which also closes tooltips.
        /// </summary>
        public static readonly BindableProperty ScaleProperty = BindablePropertyEx.Register<ChartAxis, double>("Scale",
                       1,
                        delegate (ChartAxis s, double o, double n)
                        {
                            s.OnScalePropertyChanged(o, n);
                        });

        public static readonly BindableProperty DisplayedRangeProperty = BindablePropertyEx.Register<ChartAxis, double>("DisplayedRange",
                       double.NaN,
                       delegate (ChartAxis s, double o, double n)
                       {
                           s.OnDisPlayedRangePropertyChanged(o, n);
                       });

        public static readonly BindableProperty ScrollPositionProperty = BindablePropertyEx.Register<ChartAxis, double>("ScrollPosition",
                       double.NaN,
                       delegate (ChartAxis s, double o, double n)
                       {
                           s.OnScrollPositionPropertyChanged(o, n);
                       });

        public static readonly BindableProperty ReversedProperty = BindablePropertyEx.Register<ChartAxis, bool>("Reversed",
                        false,
                        delegate (ChartAxis s, bool o, bool n)
                        {
                            s.OnPropertyChanged();
                        });

        public static readonly BindableProperty LabelAngleProperty = BindablePropertyEx.Register<ChartAxis, double>("LabelAngle",
                        0.0,
                        delegate (ChartAxis s, double o, double n)
                        {
                            s.OnPropertyChanged();
                        });

        public static readonly BindableProperty FormatProperty = BindablePropertyEx.Register<ChartAxis, string>("Format",
                        string.Empty,
                        delegate (ChartAxis s, string o, string n)
                        {
                            s.OnPropertyChanged();
                        });

        public static readonly BindableProperty MajorTickMarksProperty = BindablePropertyEx.Register<ChartAxis, ChartTickMarkType>("MajorTickMarks",
                        ChartTickMarkType.Outside,
                        delegate (ChartAxis s, ChartTickMarkType o, ChartTickMarkType n)
                        {
                            s.OnPropertyChanged();
                        });

        /// <summary>
        /// Registered without a change callback, unlike most properties here, so setting MajorGrid
        /// does not invalidate the chart by itself.
        /// </summary>
        public static readonly BindableProperty MajorGridProperty = BindablePropertyEx.Register<ChartAxis, bool>("MajorGrid",
                        false);

        public static readonly BindableProperty MajorUnitProperty = BindablePropertyEx.Register<ChartAxis, double>("MajorUnit",
                        double.NaN,
                       delegate (ChartAxis s, double o, double n)
                       {
                           s.OnPropertyChanged();
                       });

        public static readonly BindableProperty MinorTickMarksProperty = BindablePropertyEx.Register<ChartAxis, ChartTickMarkType>("MinorTickMarks",
                        ChartTickMarkType.None,
                       delegate (ChartAxis s, ChartTickMarkType o, ChartTickMarkType n)
                       {
                           s.OnPropertyChanged();
                       });

        public static readonly BindableProperty MinorGridProperty = BindablePropertyEx.Register<ChartAxis, bool>("MinorGrid",
                        false,
                        delegate (ChartAxis s, bool o, bool n)
                        {
                            s.OnPropertyChanged();
                        });

        /// <summary>
        /// No change callback, so setting MinorUnit does not invalidate the chart by itself.
        /// </summary>
        public static readonly BindableProperty MinorUnitProperty = BindablePropertyEx.Register<ChartAxis, double>("MinorUnit",
                        double.NaN);

        public static readonly BindableProperty AxisLineProperty = BindablePropertyEx.Register<ChartAxis, bool>("AxisLine",
                        true,
                       delegate (ChartAxis s, bool o, bool n)
                       {
                           s.OnPropertyChanged();
                       });

        public static readonly BindableProperty MinProperty = BindablePropertyEx.Register<ChartAxis, double>("Min",
                        double.NaN,
                       delegate (ChartAxis s, double o, double n)
                       {
                           s.OnMinPropertyChanged();
                       });

        public static readonly BindableProperty MaxProperty = BindablePropertyEx.Register<ChartAxis, double>("Max",
                        double.NaN,
                      delegate (ChartAxis s, double o, double n)
                      {
                          s.OnMaxPropertyChanged();
                      });

        public static readonly BindableProperty LogBaseProperty = BindablePropertyEx.Register<ChartAxis, double>("LogBase",
                        double.NaN,
                       delegate (ChartAxis s, double o, double n)
                       {
                           s.OnPropertyChanged();
                       });

        public static readonly BindableProperty LabelAlignmentProperty = BindablePropertyEx.Register<ChartAxis, AxisLabelAlignment>("LabelAlignment",
                        AxisLabelAlignment.Center,
                       delegate (ChartAxis s, AxisLabelAlignment o, AxisLabelAlignment n)
                       {
                           s.OnPropertyChanged();
                       });

        /// <summary>
        /// Gets or sets the style for the axis.
        /// </summary>
        public static readonly BindableProperty StyleProperty = BindablePropertyEx.Register<ChartAxis, ChartStyle>("Style", null);

        /// <summary>
        /// Gets or sets the axis title style.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty = BindablePropertyEx.Register<ChartAxis, ChartStyle>("TitleStyle",
                        new ChartStyle());

        /// <summary>
        /// Gets or sets the style of the major grid lines.
        /// </summary>
        public static readonly BindableProperty MajorGridStyleProperty = BindablePropertyEx.Register<ChartAxis, ChartStyle>("MajorGridStyle");

        /// <summary>
        /// Gets or sets the style of the minor grid lines.
        /// </summary>
        public static readonly BindableProperty MinorGridStyleProperty = BindablePropertyEx.Register<ChartAxis, ChartStyle>("MinorGridStyle");

        /// <summary>
        /// Gets or sets a value indicating how to deal with overlapping axis labels.
        /// </summary>
        public static readonly BindableProperty OverlappingLabelsProperty = BindablePropertyEx.Register<ChartAxis, ChartOverlappingLabels>("OverlappingLabels",
                        ChartOverlappingLabels.Auto,
                       delegate (ChartAxis s, ChartOverlappingLabels o, ChartOverlappingLabels n)
                       {
                           s.OnPropertyChanged();
                       });

        public static readonly BindableProperty AxisTypeProperty = BindablePropertyEx.Register<ChartAxis, AxisType>("AxisType",
                      AxisType.X,
                     delegate (ChartAxis s, AxisType o, AxisType n)
                     {
                         s.OnPropertyChanged();
                     });

        /// <summary>
        /// Every style gets its own instance here. TitleStyleProperty's registered default is one
        /// ChartStyle shared by all axes. GetStyle dereferences Style, MajorGridStyle and
        /// TitleStyle, so they need values before first use.
        /// </summary>
        public ChartAxis()
        {
            Style = new ChartStyle();
            // Major grid lines start with a 0.25 stroke thickness, while the other styles start
            // with ChartStyle defaults.
            MajorGridStyle = new ChartStyle { StrokeThickness = 0.25 };
            MinorGridStyle = new ChartStyle();
            TitleStyle = new ChartStyle();
            // Created after the styles are assigned, and it receives a reference to this axis.
            _axrend = new ChartAxisRenderer(this);
        }

        #region ** object model

        /// <summary>
        /// Gets or sets the axis title.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show axis labels.
        /// </summary>
        public bool Labels
        {
            get { return (bool)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of axis labels.
        /// </summary>
        public ChartPositionType Position
        {
            get { return (ChartPositionType)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets axis origin.
        /// </summary>
        public double Origin
        {
            get { return (double)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }

        /// <summary>
        /// Gets or sets axis scale. Represents the axis length in charting area using percentage.
        /// </summary>
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the axis range that is visible.
        /// </summary>
        public double DisplayedRange
        {
            get { return (double)GetValue(DisplayedRangeProperty); }
            set { SetValue(DisplayedRangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the axis scroll position.
        /// </summary>
        public double ScrollPosition
        {
            get { return (double)GetValue(ScrollPositionProperty); }
            set { SetValue(ScrollPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to reverse axis direction.
        /// </summary>
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the rotation angle of the axis labels.
        /// </summary>
        public double LabelAngle
        {
            get { return (double)GetValue(LabelAngleProperty); }
            set { SetValue(LabelAngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format of the axis labels.
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the ticks on the axis origin.
        /// </summary>
        public ChartTickMarkType MajorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MajorTickMarksProperty); }
            set { SetValue(MajorTickMarksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the major grid lines.
        /// </summary>
        public bool MajorGrid
        {
            get { return (bool)GetValue(MajorGridProperty); }
            set { SetValue(MajorGridProperty, value); }
        }

        /// <summary>
        /// Gets or sets the increment of values between the major grid lines.
        /// </summary>
        public double MajorUnit
        {
            get { return (double)GetValue(MajorUnitProperty); }
            set { SetValue(MajorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the ticks on the axis that fall between labels.
        /// </summary>
        public ChartTickMarkType MinorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MinorTickMarksProperty); }
            set { SetValue(MinorTickMarksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the minor grid lines.
        /// </summary>
        public bool MinorGrid
        {
            get { return (bool)GetValue(MinorGridProperty); }
            set { SetValue(MinorGridProperty, value); }
        }

        /// <summary>
        /// Gets or sets the increment of values between the minor grid lines.
        /// </summary>
        public double MinorUnit
        {
            get { return (double)GetValue(MinorUnitProperty); }
            set { SetValue(MinorUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the axis line.
        /// </summary>
        public bool AxisLine
        {
            get { return (bool)GetValue(AxisLineProperty); }
            set { SetValue(AxisLineProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum value on the axis.
        /// </summary>
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value on the axis.
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        /// <summary>
        /// Gets or sets the base value of the logarithmic scale of the axis.
        /// </summary>
        public double LogBase
        {
            get { return (double)GetValue(LogBaseProperty); }
            set { SetValue(LogBaseProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alignment of axis labels.
        /// </summary>
        public AxisLabelAlignment LabelAlignment
        {
            get { return (AxisLabelAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style for the axis.
        /// </summary>
        public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the axis title style.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get { return (ChartStyle)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the major grid lines.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get { return (ChartStyle)GetValue(MajorGridStyleProperty); }
            set { SetValue(MajorGridStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the minor grid lines.
        /// </summary>
        public ChartStyle MinorGridStyle
        {
            get { return (ChartStyle)GetValue(MinorGridStyleProperty); }
            set { SetValue(MinorGridStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating how to deal with overlapping axis labels.
        /// </summary>
        public ChartOverlappingLabels OverlappingLabels
        {
            get { return (ChartOverlappingLabels)GetValue(OverlappingLabelsProperty); }
            set { SetValue(OverlappingLabelsProperty, value); }
        }

        #endregion ** object model

        #region ** public methods - implement IChartAxis

        /// <summary>
        /// Converts a value to a double representing its ratio from 0.0 to 1.0.
        /// Returns a double number representing the given value.
        /// </summary>
        public double Convert(double val)
        {
            // The ratio comes from the renderer, using the data last passed through
            // UpdateAxisRendererData.
            return _axrend.Convert(val);
        }

        /// <summary>
        /// Converts from a double from 0.0 to 1.0 to a value.
        /// Returns the value for ratio.
        /// </summary>
        public double ConvertBack(double val)
        {
            return _axrend.ConvertBack(val);
        }

        #endregion ** public methods - implement IChartAxis

        #region ** inner properties

        internal double _actualDataMin;
        internal double _actualDataMax;
        internal bool IsGesture;

        /// <summary>
        /// Both start as NaN and go back to NaN whenever Min or Max is set while InnerUpdating is
        /// false.
        /// </summary>
        internal double _initMin = double.NaN;
        internal double _initMax = double.NaN;

        double _actualMin = double.NaN;
        double _actualMax = double.NaN;
        internal double BackUpMin = double.NaN;
        internal double BackUpMax = double.NaN;

        /// <summary>
        /// _actualMin starts as NaN, and every assignment stores the new value whether or not the
        /// field was NaN.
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

        /// <summary>
        /// Same as actualMin: it starts as NaN and takes every assigned value.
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
                    return;
                }
                if (_actualMax != value)
                {
                    _actualMax = value;
                }
            }
        }

        internal ChartAxisRenderer ChartRenderer
        {
            get
            {
                return _axrend;
            }
        }

        /// <summary>
        /// While true, changes to Min and Max leave _initMin and _initMax as they are. While false,
        /// each change resets them to NaN.
        /// </summary>
        internal bool InnerUpdating { get; set; }

        #endregion ** inner properties

        #region ** event and delegate

        /// <summary>
        /// Occurs before axis labels are rendered. Allows rendering of custom labels.
        /// </summary>
        public event EventHandler<AxisLabelLoadingEventArgs> LabelLoading;

        /// <summary>
        /// ScrollTo invokes this without a null check, so it must be assigned within this assembly
        /// before ScrollTo is called.
        /// </summary>
        internal Action<double, AxisScrollPosition> ScrollToDataAction { set; get; }

        internal Action<DateTime, AxisScrollPosition> ScrollToDateTimeAction { set; get; }

        internal ChartSeries Series;

        #endregion ** event and delegate

        #region ** internal methods

        /// <summary>
        /// Parameterless calls in the property callbacks bind here rather than to
        /// BindableObject.OnPropertyChanged(string), because C# prefers an overload that needs no
        /// default argument. PropertyChanged itself is still raised by SetValue. Only a FlexChart
        /// is invalidated. While Chart is null or another IChart, new values are stored without a
        /// redraw.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (Chart is FlexChart flexChart)
            {
                flexChart.Invalidate();
            }
        }

        /// <summary>
        /// A Min set while InnerUpdating is false clears _initMin, and one set while it is true
        /// keeps it. Only then does actualMin follow Min, including NaN.
        /// </summary>
        void OnMinPropertyChanged()
        {
            if (!InnerUpdating)
            {
                _initMin = double.NaN;
            }
            actualMin = Min;
            OnPropertyChanged();
        }

        /// <summary>
        /// Same rule as OnMinPropertyChanged, applied to Max, _initMax and actualMax.
        /// </summary>
        private void OnMaxPropertyChanged()
        {
            if (!InnerUpdating)
            {
                _initMax = double.NaN;
            }
            actualMax = Max;
            OnPropertyChanged();
        }

        /// <summary>
        /// A Scale change closes the chart ToolTip and hides the Android default tooltip before the
        /// redraw. This keeps a tooltip from staying where the old scale placed it. Equal old and
        /// new values do nothing.
        /// </summary>
        void OnScalePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                if (Chart as FlexChart != null && ((FlexChart)Chart).ToolTip != null)
                {
                    var chartTooltip = ((FlexChart)Chart).ToolTip;
                    chartTooltip.IsOpen = false;
                }
                if (Chart as FlexChart != null && ((FlexChart)Chart).XFAndroidDefaultToolTip != null)
                {
                    var chartTooltip = ((FlexChart)Chart).XFAndroidDefaultToolTip;
                    chartTooltip.IsVisible = false;
                }
                if (Chart is FlexChart flexChart)
                {
                    flexChart.Invalidate();
                }
            }
        }

        /// <summary>
        /// Equal old and new values skip the redraw.
        /// </summary>
        void OnDisPlayedRangePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                if (Chart is FlexChart flexChart)
                {
                    flexChart.Invalidate();
                }
            }
        }

        /// <summary>
        /// Unlike a Scale change, this hides only the Android default tooltip and leaves
        /// ToolTip.IsOpen untouched. Equal values do nothing.
        /// </summary>
        void OnScrollPositionPropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                if (Chart as FlexChart != null && ((FlexChart)Chart).XFAndroidDefaultToolTip != null)
                {
                    //here need to invoke the IsVisisbe for chart Tooltip as false.
                    var chartTooltip = ((FlexChart)Chart).XFAndroidDefaultToolTip;
                    chartTooltip.IsVisible = false;
                }
                if (Chart is FlexChart flexChart)
                {
                    flexChart.Invalidate();
                }
            }
        }

        internal void UpdateConvert()
        {
            _axrend.UpdateConvert();
        }

        /// <summary>
        /// Passes the range and axis rectangle to the renderer that Convert, ConvertBack and the
        /// IChartAxis members read from.
        /// </summary>
        internal void UpdateAxisRendererData(double actualMin, double actualMax, _Rect axisRect)
        {
            _axrend.UpdateData(actualMin, actualMax, axisRect);
        }

        /// <summary>
        /// Handlers run synchronously, so after a true result the caller can read back Label, Value
        /// and Rect as a handler left them. False means no handler is attached and e is untouched.
        /// </summary>
        internal bool OnAxisLabelLoading(AxisLabelLoadingEventArgs e)
        {
            if (LabelLoading != null)
            {
                LabelLoading(this, e);
                return true;
            }
            return false;
        }

        #endregion ** internal methods

        #region ** implementation of IChartAxis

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
        /// <summary>
        /// Mirrors OnAxisLabelLoading: true exactly when a LabelLoading handler is attached.
        /// </summary>
        bool IChartAxis.HasCustomLabel
        {
            get
            {
                return LabelLoading != null;
            }
        }

        /// <summary>
		/// internal interface to get the current style.
		/// </summary>
		/// <param name="name">name of the element we want the style for. "MajorGrid", "MinorGrid", "Title" or null for the axis</param>
		_Style IStyleProvider.GetStyle(string name)
        {
            // Each element style is combined with the chart's base style from GetStyle(null) last.
            // Grid styles are combined with the axis Style first, and the title style is not. A
            // null MinorGridStyle or MajorGridStyle falls back to the axis Style alone, a null
            // TitleStyle to the chart's style. Style is dereferenced without a null check.
            // Chart must be set and implement IStyleProvider, otherwise the cast fails.
            _Style style = Style.ToStyle();
            if (name == "MajorGrid")
            {
                _Style majorGridStyle = (MajorGridStyle != null) ? MajorGridStyle.ToStyle().Combine(style) : style;
                return majorGridStyle.Combine(((IStyleProvider)Chart).GetStyle(null));
            }
            else if (name == "MinorGrid")
            {
                _Style minorGridStyle = (MinorGridStyle != null) ? MinorGridStyle.ToStyle().Combine(style) : style;
                return minorGridStyle.Combine(((IStyleProvider)Chart).GetStyle(null));
            }
            else if (name == "Title")
            {
                if (TitleStyle == null) return ((IStyleProvider)Chart).GetStyle(null);
                _Style titleStyle = TitleStyle.ToStyle();
                return titleStyle.Combine(((IStyleProvider)Chart).GetStyle(null));
            }
            // Any other name, including null, yields the axis Style combined with the chart style.
            return ChartStyle.Combine(style, ((IStyleProvider)Chart).GetStyle(null));
        }

        /// <summary>
        /// The incoming _Style is wrapped in a new ChartStyle, and null stores null. Names other
        /// than "MajorGrid", "MinorGrid" and "Title" set the axis Style.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            ChartStyle cs = style != null ? new ChartStyle(style) : null;
            if (name == "MajorGrid")
            {
                MajorGridStyle = cs;
            }
            else if (name == "MinorGrid")
            {
                MinorGridStyle = cs;
            }
            else if (name == "Title")
            {
                TitleStyle = cs;
            }
            else
            {
                Style = cs;
            }
        }

        #endregion ** implementation of IChartAxis

        /// <summary>
        /// Gets or sets a value indicating whether the axis is x or y axis.
        /// </summary>
        public AxisType AxisType
        {
            get { return (AxisType)GetValue(AxisTypeProperty); }
            // The setter is internal, so only this assembly decides whether an axis is X (the
            // default) or Y. A change invalidates a FlexChart.
            internal set { SetValue(AxisTypeProperty, value); }
        }

        /// <summary>
        /// Scroll to a specific data value.
        /// </summary>
        /// <param name="dataValue">The data value to scroll to.</param>
        /// <param name="axisScrollPosition">The <see cref="AxisScrollPosition"/> to position the Value.</param>
        public void ScrollTo(double dataValue, AxisScrollPosition axisScrollPosition)
        {
            // Throws NullReferenceException if ScrollToDataAction has not been assigned.
            ScrollToDataAction(dataValue, axisScrollPosition);
        }

        /// <summary>
        /// Scroll to a specific date time.
        /// </summary>
        /// <param name="dateTime">The date time to scroll to.</param>
        /// <param name="axisScrollPosition">The <see cref="AxisScrollPosition"/> to position the Value.</param>
        public void ScrollTo(DateTime dateTime, AxisScrollPosition axisScrollPosition)
        {
            // Throws NullReferenceException if ScrollToDateTimeAction has not been assigned.
            ScrollToDateTimeAction(dateTime, axisScrollPosition);
        }

        /// <summary>
        /// Hidden from IntelliSense. While null, the property callbacks skip the redraw, but
        /// GetStyle casts it and needs it set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IChart Chart { set; get; }
    }
}
