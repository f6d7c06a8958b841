using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Android.Core;
using Android.Graphics;

using Android.Views;
namespace C1.Android.Chart
{
    //
    // Summary:
    //     Defines the width, height, and scope of the axis labels with respect to the plot
    //     area in the FlexChart and component of C1FlexChart control.
    //
    // Remarks:
    //     It is recommended that you do not use overlapping labels along the axis, since
    //     such labels can become unreadable at times. C1FlexChart automatically calculates
    //     which labels can overlap.
// A repeat of the declaration in ChartInterface.cs, which the chart engine and its callers use; out of the compile.
#if CHART_REPEAT
    public enum ChartOverlappingLabels
    {
        //
        // Summary:
        //     Automatically determines whether labels can overlap.
        Auto = 0,
        //
        // Summary:
        //     Hides labels that overlap on the axis.
        Hide = 1,
        //
        // Summary:
        //     Makes labels that overlap to appear on top of the neighboring labels on the
        //     axis.
        None = 2
    }
#endif

	//
	// Summary:
	//     Type of C1FlexChart chart tick marks.
// A repeat of the declaration in ChartInterface.cs, which the chart engine and its callers use; out of the compile.
#if CHART_REPEAT
	[Flags]
	public enum ChartTickMarkType
	{
		//
		// Summary:
		//     No tick marks.
		None = 0,
		//
		// Summary:
		//     Outside tick marks.
		Outside = 1,
		//
		// Summary:
		//     Inside tick marks.
		Inside = 2,
		//
		// Summary:
		//     Cross tick marks.
		Cross = 3
	}
#endif

    /// <summary>Event argument associated with the FlexChart.LabelLoading event.</summary>
    public class AxisLabelLoadingEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Built for each label as it is rendered. The axis keeps these in AxisLabelsArgs, and a
        /// LabelLoading handler may replace Label or change Value and Rect.
        /// </summary>
        internal AxisLabelLoadingEventArgs(IRenderEngine engine, double val, string labelString, C1Rect rect, ChartAxis axis, int index) : base(engine)
        {
            this.Value = val;
            this.LabelString = labelString;
            this.Rect = rect;
            this.Axis = axis;
            this.Index = index;
        }

        /// <summary>Gets the value of the element corresponding to the current event.</summary>
        public double Value
        {
            get; set;
        }

        /// <summary>Gets the text string associated with the current event.</summary>
        public string LabelString { get; private set; }

        /// <summary>Gets the axis associated with the current event.</summary>
        public ChartAxis Axis { get; private set; }

        /// <summary>Gets the index of the axis label associated with the current event.</summary>
        public int Index { get; private set; }

		/// <summary>Gets the position of the axis label associated with the current event.</summary>
		public C1Rect Rect {
			get;
			set;
		}

        /// <summary>Gets or sets a custom label to be displayed.</summary>
        public View Label { get; set; }
    }

    /// <summary>
    /// A chart axis whose properties are dependency properties. Most changes invalidate the owning
    /// FlexChart, and the layout, conversion and drawing are passed on to a ChartAxisRenderer.
    /// </summary>
    public class ChartAxis : IDependencyObject, IChartAxis, IStyleProvider
    {
        public static readonly DependencyProperty TitleProperty = DependencyPropertyEx.Register<ChartAxis, string>("Title", null, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty LabelsProperty = DependencyPropertyEx.Register<ChartAxis, bool>("Labels", true, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty PositionProperty = DependencyPropertyEx.Register<ChartAxis, ChartPositionType>("Position", ChartPositionType.Auto, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        /// <summary>
        /// NaN means no origin has been set.
        /// </summary>
        public static readonly DependencyProperty OriginProperty = DependencyPropertyEx.Register<ChartAxis, double>("Origin", double.NaN, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        /// <summary>
        /// Scale, DisplayedRange and ScrollPosition have their own handlers so that
        /// NAxisPropertyChanging is raised before the chart redraws.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyPropertyEx.Register<ChartAxis, double>("Scale", 1.0, null, (s, o, n) =>
        {
            s.OnScalePropertyChanged(o, n);
        });

        /// <summary>
        /// NaN is the default for the displayed range and the scroll position, meaning no value has
        /// been set.
        /// </summary>
        public static readonly DependencyProperty DisplayedRangeProperty = DependencyPropertyEx.Register<ChartAxis, double>("DisplayedRange", double.NaN, null, (s, o, n) =>
        {
            s.OnDisPlayedRangePropertyChanged(o, n);
        });
        public static readonly DependencyProperty ScrollPositionProperty = DependencyPropertyEx.Register<ChartAxis, double>("ScrollPosition", double.NaN, null, (s, o, n) =>
        {
            s.OnScrollPositionPropertyChanged(o, n);
        });

        public static readonly DependencyProperty ReversedProperty = DependencyPropertyEx.Register<ChartAxis, bool>("Reversed", false, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty LabelAngleProperty = DependencyPropertyEx.Register<ChartAxis, double>("LabelAngle", 0.0, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
		public static readonly DependencyProperty FormatProperty = DependencyPropertyEx.Register<ChartAxis, string>("Format", string.Empty, null, (s, o, n) =>
		{
			s.OnPropertyChanged();
		});

        public static readonly DependencyProperty MajorTickMarksProperty = DependencyPropertyEx.Register<ChartAxis, ChartTickMarkType>("MajorTickMarks", ChartTickMarkType.Outside, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        /// <summary>
        /// Changing MajorGrid or MinorUnit registers no callback, so the chart is not invalidated
        /// until some other change redraws it.
        /// </summary>
        public static readonly DependencyProperty MajorGridProperty = DependencyPropertyEx.Register<ChartAxis, bool>("MajorGrid", false, null, null);
        public static readonly DependencyProperty MajorUnitProperty = DependencyPropertyEx.Register<ChartAxis, double>("MajorUnit", double.NaN, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty MinorTickMarksProperty = DependencyPropertyEx.Register<ChartAxis, ChartTickMarkType>("MinorTickMarks", ChartTickMarkType.None, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty MinorGridProperty = DependencyPropertyEx.Register<ChartAxis, bool>("MinorGrid", false, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty MinorUnitProperty =
            DependencyPropertyEx.Register<ChartAxis, double>("MinorUnit", double.NaN, null, null);
        public static readonly DependencyProperty AxisLineProperty = DependencyPropertyEx.Register<ChartAxis, bool>("AxisLine", true, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty MinProperty = DependencyPropertyEx.Register<ChartAxis, double>("Min", double.NaN, null, (s, o, n) =>
        {
            s.OnMinPropertyChanged();
        });
        public static readonly DependencyProperty MaxProperty = DependencyPropertyEx.Register<ChartAxis, double>("Max", double.NaN, null, (s, o, n) =>
        {
            s.OnMaxPropertyChanged();
        });
        public static readonly DependencyProperty LogBaseProperty = DependencyPropertyEx.Register<ChartAxis, double>("LogBase", double.NaN, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty LabelAlignmentProperty = DependencyPropertyEx.Register<ChartAxis, AxisLabelAlignment>("LabelAlignment", AxisLabelAlignment.Center, null, (s, o, n) =>
        {
            s.OnPropertyChanged();
        });
        public static readonly DependencyProperty StyleProperty = DependencyPropertyEx.Register<ChartAxis, ChartStyle>("Style", null, null, null);
        /// <summary>
        /// This default instance belongs to the property registration and is shared by every axis
        /// until the constructor gives each axis its own TitleStyle.
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty = DependencyPropertyEx.Register<ChartAxis, ChartStyle>("TitleStyle", new ChartStyle(), null, null);
        public static readonly DependencyProperty MajorGridStyleProperty = DependencyPropertyEx.Register<ChartAxis, ChartStyle>("MajorGridStyle", null, null, null);
        public static readonly DependencyProperty MinorGridStyleProperty = DependencyPropertyEx.Register<ChartAxis, ChartStyle>("MinorGridStyle", null, null, null);

        public static readonly DependencyProperty OverlappingLabelsProperty =
            DependencyPropertyEx.Register<ChartAxis, ChartOverlappingLabels>("OverlappingLabels", ChartOverlappingLabels.Auto,
            null, (s, o, n) =>
            {
                s.OnPropertyChanged();
            });

        public static readonly DependencyProperty AxisTypeProperty = DependencyPropertyEx.Register<ChartAxis, AxisType>("AxisType", AxisType.X, null, (s, o, n) => {
            s.OnPropertyChanged();
        });

        private ChartAxisRenderer _axrend;
        internal double _actualDataMin;
        internal double _actualDataMax;
        /// <summary>
        /// Each axis gets separate style instances so that editing one axis's style does not change
        /// another's. The major grid defaults to a thin 0.25 stroke.
        /// </summary>
        public ChartAxis()
        {
            Style = new ChartStyle();
            MajorGridStyle = new ChartStyle() { StrokeThickness = 0.25 };
            MinorGridStyle = new ChartStyle();
            TitleStyle = new ChartStyle();
            _axrend = new ChartAxisRenderer(this);
            AxisLabelsArgs = new List<AxisLabelLoadingEventArgs>();
        }

        

        /// <summary>
        /// Every public setter goes through this, passing true as the third argument to SetValue.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private double _actualMin = double.NaN;
        private double _actualMax = double.NaN;
        /// <summary>
        /// Both branches store the value, so the setter always assigns it. A NaN value is stored as
        /// well.
        /// </summary>
        internal double actualMin
        {
            get { return _actualMin; }
            set
            {
                if (double.IsNaN(_actualMin))
                {
                    _actualMin = value;
                }
                else if (_actualMin != value)
                {
                    _actualMin = value;
                }
            }
        }

        internal double actualMax
        {
            get { return _actualMax; }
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

        internal ChartAxisRenderer ChartRenderer
        {
            get { return _axrend; }
        }

        internal bool InnerUpdating { get; set; }

        internal void UpdateConvert()
        {
            _axrend.UpdateConvert();
        }

        internal void UpdateAxisRendererData(double actualMin, double actualMax, _Rect axisRect)
        {
            _axrend.UpdateData(actualMin, actualMax, axisRect);
        }

        internal double _initMin = double.NaN;
        /// <summary>
        /// The first range the renderer computed, kept after the first read and cleared when Min is
        /// set from outside. This lets later code return to the starting range.
        /// </summary>
        internal double InitMin
        {
            get
            {
                // NaN marks the value as not read yet. If the renderer also returns NaN, it is
                // read again next time.
                if (double.IsNaN(_initMin))
                {
                    _initMin = ((IChartAxis)this).GetMin();
                }
                return _initMin;
            }
        }

        internal double _initMax = double.NaN;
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

		public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

		public bool Labels
        {
            get { return (bool)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }
		public ChartPositionType Position
        {
            get { return (ChartPositionType)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
		public double Origin
        {
            get { return (double)GetValue(OriginProperty); }
            set { SetValue(OriginProperty, value); }
        }
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        private void OnScalePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                // Changing the scale closes any open tooltip, because the point it refers to may
                // move or leave the view.
                if ((FlexChart)this.Chart != null && ((FlexChart)this.Chart).ToolTip != null) ((FlexChart)this.Chart).ToolTip.IsOpen = false;
                // Listeners are told before the redraw is requested, so they can react to the
                // change first.
                if (NAxisPropertyChanging != null)
                {
                    NAxisPropertyChanging(this, new EventArgs());
                }
                FlexChart fx = this.Chart as FlexChart;
                if (fx != null) fx.Invalidate();
            }
            
        }
        public double DisplayedRange
        {
            get { return (double)GetValue(DisplayedRangeProperty); }
            set { SetValue(DisplayedRangeProperty, value); }
        }
        public double ScrollPosition
        {
            get { return (double)GetValue(ScrollPositionProperty); }
            set { SetValue(ScrollPositionProperty, value); }
        }

        private void OnDisPlayedRangePropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                if (NAxisPropertyChanging != null)
                {
                    NAxisPropertyChanging(this, new EventArgs());
                }
                FlexChart fx = this.Chart as FlexChart;
                if (fx != null) fx.Invalidate();
            }
            
        }

        private void OnScrollPositionPropertyChanged(double oldValue, double newValue)
        {
            if (oldValue != newValue)
            {
                if (NAxisPropertyChanging != null)
                {
                    NAxisPropertyChanging(this, new EventArgs());
                }
                FlexChart fx = this.Chart as FlexChart;
                if (fx != null) fx.Invalidate();
            }
        }
        public bool Reversed
        {
            get { return (bool)GetValue(ReversedProperty); }
            set { SetValue(ReversedProperty, value); }
        }

        public double LabelAngle
        {
            get { return (double)GetValue(LabelAngleProperty); }
            set { SetValue(LabelAngleProperty, value); }
        }

        public string Format
		{
			get { return (string)GetValue(FormatProperty); }
			set { SetValue(FormatProperty, value); }
		}

        public ChartTickMarkType MajorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MajorTickMarksProperty); }
            set { SetValue(MajorTickMarksProperty, value); }
        }
		public bool MajorGrid
        {
            get { return (bool)GetValue(MajorGridProperty); }
            set { SetValue(MajorGridProperty, value); }
        }
		public double MajorUnit
        {
            get { return (double)GetValue(MajorUnitProperty); }
            set { SetValue(MajorUnitProperty, value); }
        }
		public ChartTickMarkType MinorTickMarks
        {
            get { return (ChartTickMarkType)GetValue(MinorTickMarksProperty); }
            set { SetValue(MinorTickMarksProperty, value); }
        }
		public bool MinorGrid
        {
            get { return (bool)GetValue(MinorGridProperty); }
            set { SetValue(MinorGridProperty, value); }
        }

		public double MinorUnit
        {
            get { return (double)GetValue(MinorUnitProperty); }
            set { SetValue(MinorUnitProperty, value); }
        }
        public bool AxisLine
        {
            get { return (bool)GetValue(AxisLineProperty); }
            set { SetValue(AxisLineProperty, value); }
        }
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }
        /// <summary>
        /// A change made while InnerUpdating is set, such as from a gesture, keeps the saved
        /// initial minimum. Any other change clears it, so the next InitMin read takes the new
        /// range.
        /// </summary>
        private void OnMinPropertyChanged()
        {
            if (!InnerUpdating)
            {
                _initMin = double.NaN;
            }
            // The actual limit follows the requested value right away, and NaN resets it to
            // automatic.
            actualMin = Min;

            OnPropertyChanged();
        }
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        /// <summary>
        /// Works the same way as OnMinPropertyChanged, for the maximum.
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
        public double LogBase
        {
            get { return (double)GetValue(LogBaseProperty); }
            set { SetValue(LogBaseProperty, value); }
        }
        public AxisLabelAlignment LabelAlignment
        {
            get { return (AxisLabelAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }
		public ChartStyle Style
        {
            get { return (ChartStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }
        public ChartStyle TitleStyle
        {
            get { return (ChartStyle)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }
        public ChartStyle MajorGridStyle
        {
            get { return (ChartStyle)GetValue(MajorGridStyleProperty); }
            set { SetValue(MajorGridStyleProperty, value); }
        }
        public ChartStyle MinorGridStyle
        {
            get { return (ChartStyle)GetValue(MinorGridStyleProperty); }
            set { SetValue(MinorGridStyleProperty, value); }
        }
		public ChartOverlappingLabels OverlappingLabels
        {
            get { return (ChartOverlappingLabels)GetValue(OverlappingLabelsProperty); }
            set { SetValue(OverlappingLabelsProperty, value); }
        }
        /// <summary>
        /// Converts between data values and pixel coordinates using the renderer's latest layout.
        /// The result is only meaningful after a layout has been done.
        /// </summary>
        public double Convert(double val)
        {
            return _axrend.Convert(val);
        }
        public double ConvertBack(double val)
        {
            return _axrend.ConvertBack(val);
        }

        internal event EventHandler<EventArgs> NAxisPropertyChanging;

        /// <summary>
        /// The scroll is handed to the renderer, which may set ScrollPosition and so raise the
        /// change handlers above.
        /// </summary>
        public void ScrollTo(double dataValue, AxisScrollPosition axisScrollPosition)
        {
            _axrend.ScrollTo(dataValue, axisScrollPosition);
        }

        public void ScrollTo(DateTime dateTime, AxisScrollPosition axisScrollPosition)
        {
            _axrend.ScrollTo(dateTime, axisScrollPosition);
        }

        public AxisType AxisType
        {
            get { return (AxisType)GetValue(AxisTypeProperty); }
            internal set { SetValue(AxisTypeProperty, value); }
        }
        /// <summary>
        /// Occurs when an axis label is loading.
        /// </summary>
        public event EventHandler<AxisLabelLoadingEventArgs> LabelLoading;

        /// <summary>
        /// Asks the chart to redraw. This does nothing until the axis is attached to a FlexChart
        /// through Chart.
        /// </summary>
        private void OnPropertyChanged()
        {
            FlexChart fx = this.Chart as FlexChart;
            if (fx != null) fx.Invalidate();
        }

        /// <summary>
        /// Returns true only if a handler was attached and run, so callers can tell a custom label
        /// apart from the default one.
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
        #region IChartAxis
        /// <summary>
        /// These are the renderer's computed limits, not the Min and Max properties, which can be
        /// NaN.
        /// </summary>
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
        bool IChartAxis.HasCustomLabel
        {
            get { return LabelLoading != null; }
        }
        bool IChartAxis.HasOrigin
        {
            get;
            set;
        }
        _Size IChartAxis.DesiredSize
        {
            get;
            set;
        }
        double IChartAxis.GetHeight(IRenderEngine engine, double maxWidth)
        {
            // Always adds 0, so the height is exactly what the renderer reports.
            double th = 0;

            return _axrend.GetHeight(engine, maxWidth) + th;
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

        internal bool isLabelHidenInDynamic = false;

        void IChartAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            _axrend.Layout(axisRect, plotRect);
        }

        internal List<AxisLabelLoadingEventArgs> AxisLabelsArgs = new List<AxisLabelLoadingEventArgs>();

        void IChartAxis.Render(IRenderEngine engine)
        {
            _axrend.Render(engine);
        }

        void IChartAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            _axrend.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);
        }
        Dictionary<double, string> IChartAxis.CustomLabels
        {
            get;set;
        }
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
        internal List<string> GetXValues()
        {
            return _axrend._lbls;
        }
        internal void HandleCustomAxisLabels(IRenderEngine engine)
        {
            _axrend.HandleCustomAxesLabels(engine);
        }
        /// <summary>
        /// Grid styles are merged over the axis style and then over the chart style. The title
        /// merges only its own style with the chart's and ignores the axis Style. Any other name
        /// gives the axis style over the chart style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {

            _Style style = Style.ToStyle();
            if (name == "MajorGrid")
            {
                // A null MajorGridStyle falls back to the axis style, as MinorGridStyle does.
                _Style baseStyle = MajorGridStyle != null ? MajorGridStyle.ToStyle().Combine(style) : style;
                return baseStyle.Combine(Chart.GetStyle(null));
            }
            else if (name == "MinorGrid")
            {
                _Style baseStyle = MinorGridStyle != null ? MinorGridStyle.ToStyle().Combine(style) : style;
                return baseStyle.Combine(Chart.GetStyle(null));
            }
            else if (name == "Title")
            {
                if (TitleStyle == null) return Chart.GetStyle(null);
                _Style baseStyle = TitleStyle.ToStyle();
                return baseStyle.Combine(Chart.GetStyle(null));
            }
            else
            {
                return ChartStyle.Combine(style, Chart.GetStyle(null));
            }
        }
        /// <summary>
        /// Stores a copy of the given style under its name, and any name that is not recognised
        /// replaces the main axis Style. A null style clears that slot.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            ChartStyle customStyle = style != null ? new ChartStyle(style) : null;
            if (name == "MajorGrid")
            {
                MajorGridStyle = customStyle;
            }
            else if (name == "MinorGrid")
            {
                MinorGridStyle = customStyle;
            }
            else if (name == "Title")
            {
                TitleStyle = customStyle;
            }
            else
            {
                Style = customStyle;
            }
        }
        internal double BackUpMin = double.NaN;
        internal double BackUpMax = double.NaN;
        internal bool IsGesture = false;
        internal ChartSeries Series;
        #endregion
        /// <summary>
        /// Set by the owning chart. The style lookup and the change handlers depend on it being
        /// set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IChart Chart { get; set; }
	}

	/// <summary>
	/// Defines the position of the C1FlexChart chart axis relative to the plot area.
	/// </summary>
// A repeat of the declaration in ChartInterface.cs, which the chart engine and its callers use; out of the compile.
#if CHART_REPEAT
	public enum ChartPositionType
    {
        //
        // Summary:
        //     The position is determined automatically depending on the chart data type
        //     and axis type.
        Auto = 0,
        //
        // Summary:
        //     The axis is hidden and does not occupy space in the layout.
        None = 1,
        //
        // Summary:
        //     The axis appears on the left side of the chart.
        Left = 2,
        //
        // Summary:
        //     If the axis is vertical (<see cref="ChartAxis.AxisType" />
        //     is Y), the axis appears on the right side of the chart.
        //
        //
        // Summary:
        //     If the axis is horizontal (<see cref="ChartAxis.AxisType" />
        //     is X), the axis appears at the bottom of the chart.
        Right = 3,
        //
        // Summary:
        //     The axis appears on the top of the chart.
        Top = 4,
        //
        // Summary:
        //     The axis appears at the bottom of the chart.
        Bottom = 5,
        //
        // Summary:
        //     If <see cref="ChartAxis.Reversed" /> is true, then the axis appears on the left; otherwise,
        //     the axis appears on the right side of the control.
        TopLeft = 6,
        //
        // Summary:
        //     If <see cref="ChartAxis.Reversed" /> is false, then the axis appears at the bottom; otherwise,
        //     the axis appears at the top of the chart.
        BottomLeft = 7
    }
#endif

    /// <summary>
    /// The contract the chart engine uses for layout, range, formatting and drawing of an axis.
    /// </summary>
// A repeat of the declaration in ChartInterface.cs, which the chart engine and its callers use; out of the compile.
#if CHART_REPEAT
    public interface IChartAxis
    {
        /// <summary>
        /// Gets the <see cref="_Rect"/> actual area of the axis.
        /// </summary>
        _Rect Rect { get; }

        /// <summary>
        /// Gets actual minimum of range.
        /// </summary>
        /// <returns>Actual minimum of range</returns>
        double GetMin();
        /// <summary>
        /// Gets actual maximum of range.
        /// </summary>
        /// <returns>Actual maximum of range</returns>
        double GetMax();

        string FormatValue(double value);

        bool HasCustomLabel { get; }

        bool HasOrigin { get; set; }

        _Size DesiredSize { get; set; }

        double GetHeight(IRenderEngine engine, double maxWidth);

        _Size AnnoSize { get; set; }

        void Layout(_Rect axisRect, _Rect plotRect);

        void Render(IRenderEngine engine);

        /// <summary>
        /// Recalculates the axis range from the data limits, together with category labels and
        /// values when they are given.
        /// </summary>
        void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values);

        Dictionary<double, string> CustomLabels { get; set; }
        /// <summary>
        /// Replaces the standard value-to-pixel mapping, with a matching function for the reverse
        /// direction.
        /// </summary>
        void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack);
        void RenderPolar(IRenderEngine engine, IRadarChart radarChart);

        /// <summary>
        /// Gets the value set.
        /// </summary>
        List<double> GetValues();
    }
#endif
}
