using System;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using ClientChartType = C1.Web.Mvc.Chart.ChartType;

namespace C1.Web.Mvc
{
    #region TrendLineBase<T>

    /// <summary>
    /// Contains options of <see cref="TrendLine{T}"/>, <see cref="MovingAverage{T}"/>, <see cref="YFunctionSeries{T}"/> and <see cref="ParametricFunctionSeries{T}"/>.
    /// </summary>
    public abstract class TrendLineBase<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Create a new instance of <see cref="TrendLineBase{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public TrendLineBase(FlexChartCore<T> owner) : base(owner)
        {
            // Initialize runs once at each level of the hierarchy. Subclass defaults are set after
            // SampleCount = 100.
            Initialize();
        }

        internal TrendLineBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            // This must match DefaultValue(100), otherwise an untouched series would look changed.
            SampleCount = 100;
        }

        /// <summary>
        /// Gets or sets the number of element whose type is T for a trend line to be calculated.
        /// </summary>
        [DefaultValue(100)]
        [C1Description("TrendLineBase_SampleCount")]
        public int SampleCount { get; set; }
    }

    #endregion// TrendLineBase<T>

    #region TrendLine<T>

    /// <summary>
    /// Contains information about trend line.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-trendline")]
    public class TrendLine<T> : TrendLineBase<T>
    {

        /// <summary>
        /// Create a new instance of <see cref="TrendLine{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public TrendLine(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// This is the client series type name that generators use for this extra series.
        /// </summary>
        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get
            {
                return "TrendLine";
            }
        }

        internal TrendLine()
        {
            Initialize();
        }

        private void Initialize()
        {
            // This must match DefaultValue(2). The value is serialized under the JSON name
            // "order".
            TrendLineOrder = 2;
        }

        /// <summary>
        /// Gets or sets the type to fit the trend line.
        /// </summary>
        [C1Description("TrendLine_FitType")]
        public TrendLineFitType FitType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the order of the polynomial to used to calculate a trend line.
        /// </summary>
        [Json("order")]
        [DefaultValue(2)]
        [C1Description("TrendLine_TrendLineOrder")]
        public int TrendLineOrder { get; set; }

        /// <summary>
        /// This tells the generator which series kind to emit.
        /// </summary>
        [C1Ignore]
        public override ChartSeriesType SeriesType
        {
            get { return ChartSeriesType.TrendLine; }
        }

		/// <summary>
		/// This hidden, ignored property is not read anywhere in these files.
		/// </summary>
		[C1Ignore]
		[Browsable(false)]
		public object AddTrendLine { get; set; }
    }

    #endregion  //TrendLine<T>

    #region MovingAverage<T>

    /// <summary>
    /// Contains options of moving average line.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-movingaverage")]
    public class MovingAverage<T> : TrendLineBase<T>
    {
        /// <summary>
        /// Create a new instance of <see cref="MovingAverage{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public MovingAverage(FlexChartCore<T> owner)
            : base(owner)
        {
            Initialize();
        }
        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get
            {
                return "MovingAverage";
            }
        }

        internal MovingAverage()
        {
            Initialize();
        }

        private void Initialize()
        {
            // This must match DefaultValue(2). A period of 2 averages each point with the one
            // before it.
            Period = 2;
        }

        /// <summary>
        /// Gets or sets the type of moving average to calculate.
        /// </summary>
        [C1Description("MovingAverage_Type")]
        public MovingAverageType Type { get; set; }

        /// <summary>
        /// Gets or sets a value determining the number of periods to include in the calculation of the moving average.
        /// </summary>
        [DefaultValue(2)]
        [C1Description("MovingAverage_Period")]
        public int Period { get; set; }

        /// <summary>
        /// Moving averages report their own series type, so they are generated separately from
        /// plain series.
        /// </summary>
        [C1Ignore]
        public override ChartSeriesType SeriesType
        {
            get { return ChartSeriesType.MovingAverage; }
        }

		[C1Ignore]
		[Browsable(false)]
		public object AddMovingAverage { get; set; }

    }

    #endregion //MovingAverage<T>

    #region FunctionSeries<T>

    /// <summary>
    /// Contains information about function series.
    /// </summary>
    public class FunctionSeries<T> : TrendLineBase<T>
    {

        /// <summary>
        /// Create a new instance of <see cref="FunctionSeries{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public FunctionSeries(FlexChartCore<T> owner)
            : base(owner)
        {
            Initialize();
        }

        internal FunctionSeries()
        {
            Initialize();
        }
        private void Initialize()
        {
            // The plotted range defaults to [0, 1]. These values must match the DefaultValue
            // attributes so that untouched bounds are not emitted.
            Min = 0;
            Max = 1;
        }

        /// <summary>
        /// Gets or sets the minimum X value for which the function series will be plotted.
        /// </summary>
        [DefaultValue(0d)]
        [C1Description("FunctionSeries_Min")]
        public double? Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum X value for which the function series will be plotted.
        /// </summary>
        [DefaultValue(1d)]
        [C1Description("FunctionSeries_Max")]
        public double? Max { get; set; }
    }

    #endregion //FunctionSeries<T>

    #region YFunctionSeries<T>

    /// <summary>
    /// Plots a custom function of one variable like "y = fun(x)".
    /// </summary>
    [C1TagHelperName("c1-flex-chart-yfunction")]
    public class YFunctionSeries<T> : FunctionSeries<T>
    {

        /// <summary>
        /// Create a new instance of <see cref="YFunctionSeries{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public YFunctionSeries(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get
            {
                // This name is also the class of the generated series. Changing it changes the
                // generated markup.
                return "YFunctionSeries";
            }
        }

        internal YFunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the function to evaluate.
        /// </summary>
        [C1HtmlHelperConverter(typeof(ChartFunctionConverter), "values")]
        [C1TagHelperConverter(typeof(ChartFunctionConverter), "values")]
        [Browsable(false)]
        [C1Description("YFunctionSeries_Func")]
        public string Func { get; set; }

        /// <summary>
        /// Function series report their own series type, separate from trend lines.
        /// </summary>
        [C1Ignore]
        public override ChartSeriesType SeriesType
        {
            get { return ChartSeriesType.YFunctionSeries; }
        }

		[C1Ignore]
		[Browsable(false)]
		public object AddYFunctionSeries { get; set; }
    }

    #endregion //YFunctionSeries<T>

    #region ParametricFunctionSeries<T>

    /// <summary>
    /// Plots a parametric function of one variable like "P(t) = fun(t)", t goes through [min, max] interval.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-parameterfunction")]
    public class ParametricFunctionSeries<T> : FunctionSeries<T>
    {

        /// <summary>
        /// Create a new instance of <see cref="ParametricFunctionSeries{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ParametricFunctionSeries(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get
            {
                // This name is also used in the generated markup, so changing it changes the
                // output.
                return "ParametricFunctionSeries";
            }
        }

        internal ParametricFunctionSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the function to evaluate to produce x values.
        /// Function should produce an array of numbers with the same length as x range.
        /// </summary>
        [C1HtmlHelperConverter(typeof(ChartFunctionConverter), "values")]
        [C1TagHelperConverter(typeof(ChartFunctionConverter), "values")]
        [Browsable(false)]
        [C1Description("ParametricFunctionSeries_XFunc")]
        public string XFunc { get; set; }

        /// <summary>
        /// Gets or sets the function to evaluate to produce y values.
        /// Function should produce an array of numbers with the same length as x range.
        /// </summary>
        [C1HtmlHelperConverter(typeof(ChartFunctionConverter), "values")]
        [C1TagHelperConverter(typeof(ChartFunctionConverter), "values")]
        [Browsable(false)]
        [C1Description("ParametricFunctionSeries_YFunc")]
        public string YFunc { get; set; }

        [C1Ignore]
        public override ChartSeriesType SeriesType
        {
            get { return ChartSeriesType.ParametricFunctionSeries; }
        }

		[C1Ignore]
		[Browsable(false)]
		public object AddParametricFunctionSeries { get; set; }
    }

    #endregion //ParametricFunction<T>

    #region WaterfallSeries

    /// <summary>
    /// Contains information about WaterfallSeries so that you can add to <see cref="FlexChart{T}"/> or <see cref="FlexPie{T}"/>.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-waterfall")]
    public class Waterfall<T> : ExtraSeries<T>, ISupportUpdater
    {
        /// <summary>
        /// The Styles field stays null until first read, and the getter then creates a default
        /// WaterfallStyles.
        /// </summary>
        private WaterfallStyles _style;

        /// <summary>
        /// Create a new instance of <see cref="Waterfall{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public Waterfall(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// Gets the new series' type name(camelized).
        /// </summary>
        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get { return "Waterfall"; }
        }

        private WaterfallStyles _GetStyles()
        {
            return _style ?? (_style = new WaterfallStyles());
        }

        private void _SetStyles(WaterfallStyles value)
        {
            _style = value;
        }

        internal Waterfall()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Data points are relative by default, which matches DefaultValue(true). Turning this
            // off treats each value as absolute.
            RelativeData = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether series should display connector lines.
        /// </summary>
        [C1Description("Waterfall_ConnectorLines")]
        public bool ConnectorLines { get; set; }

        /// <summary>
        /// Gets or sets the values to display at intermediate and final total points.
        /// The first total value is used at the intermediate points and the last one is used at the final one.
        /// </summary>
        [C1HtmlHelperConverter(typeof(StringArrayHtmlHelperConverter))]
        [C1TagHelperConverter(typeof(StringArrayTagHelperConverter), "labels")]
        [C1Description("Waterfall_IntermediateTotalLabels")]
        public string[] IntermediateTotalLabels { get; set; }

        /// <summary>
        /// Gets or sets the index of points to be displayed as intermediate totals.
        /// </summary>
        [C1HtmlHelperConverter(typeof(StringArrayHtmlHelperConverter))]
        [C1TagHelperConverter(typeof(StringArrayTagHelperConverter), "positions")]
        [C1Description("Waterfall_IntermediateTotalPositions")]
        public int[] IntermediateTotalPositions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether series data points are relative to previous ones or absolute.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("Waterfall_RelativeData")]
        public bool RelativeData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether series should display
        /// intermediate total values.
        /// </summary>
        [C1Description("Waterfall_ShowIntermediateTotal")]
        public bool ShowIntermediateTotal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether series should display the total value at the end.
        /// </summary>
        [C1Description("Waterfall_ShowTotal")]
        public bool ShowTotal { get; set; }

        /// <summary>
        /// Gets or sets the start value, if not set it will start from 0.
        /// </summary>
        [C1Description("Waterfall_Start")]
        public int? Start { get; set; }

        /// <summary>
        /// Gets or sets the starting label for bars, if not set it will be the x value of the first point.
        /// </summary>
        [C1Description("Waterfall_StartLabel")]
        public string StartLabel { get; set; }

        /// <summary>
        /// Gets or sets the styles applied to connector lines, bars and points.
        /// </summary>
        [C1TagHelperConverter(typeof(ComplexAsAttributeTagHelperConverter), "WaterfallStyles")]
        [C1Description("Waterfall_Styles")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public WaterfallStyles Styles
        {
            get { return _GetStyles(); }
            // Unlike most style properties in these files, this setter is public. Passing null
            // gets replaced with fresh default styles on the next read.
            set { _SetStyles(value); }
        }

        /// <summary>
        /// Gets or sets the value to display as the total value at the end.
        /// </summary>
        [C1Description("Waterfall_TotalLabel")]
        public string TotalLabel { get; set; }

		[C1Ignore]
		public override ChartSeriesType SeriesType
		{
			get { return ChartSeriesType.WaterfallSeries; }
		}

		[C1Ignore]
		[Browsable(false)]
		public object AddWaterfall { get; set; }

    	/// <summary>
    	/// This holds an MVCControl parsed for this waterfall. It is hidden from the designer and
    	/// ignored in output.
    	/// </summary>
    	[C1Ignore]
		[Browsable(false)]
		public MVCControl ParsedSetting { get; set; }
    }

    #endregion //waterfallSeries

    #region BoxWhiskerSeries<T>

    /// <summary>
    /// Contains information about BoxWhiskerSeries.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-boxwhisker")]
    public class BoxWhisker<T> : ExtraSeries<T>
    {
        private SVGStyle _meanLineStyle;
        private SVGStyle _meanMarkerStyle;

        /// <summary>
        /// Create a new instance of <see cref="BoxWhisker{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public BoxWhisker(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        private SVGStyle _GetMeanLineStyle()
        {
            return _meanLineStyle ?? (_meanLineStyle = new SVGStyle());
        }

        private void _SetMeanLineStyle(SVGStyle style)
        {
            _meanLineStyle = style;
        }

        private bool _ShouldSerializeMeanLineStyle()
        {
            // Unlike ChartSeriesBase, this check reads the field directly. An unread mean line
            // style is skipped without being allocated.
            return _meanLineStyle != null && !_meanLineStyle.IsDefault;
        }

        private SVGStyle _GetMeanMarkerStyle()
        {
            return _meanMarkerStyle ?? (_meanMarkerStyle = new SVGStyle());
        }

        private void _SetMeanMarkerStyle(SVGStyle style)
        {
            _meanMarkerStyle = style;
        }

        private bool _ShouldSerializeMeanMarkerStyle()
        {
            // This follows the same null-then-default check as the mean line style, so reading it
            // causes no allocation.
            return _meanMarkerStyle != null && !_meanMarkerStyle.IsDefault;
        }

        /// <summary>
        /// Gets the new series' type name(camelized).
        /// </summary>
        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get { return "BoxWhisker"; }
        }

        internal BoxWhisker()
        {
            Initialize();
        }

        private void Initialize()
        {
            // These values must match DefaultValue(0.1f) and DefaultValue(0.8f). They are
            // fractions, so 0.8 means 80% of the available space.
            GapWidth = 0.1f;
            GroupWidth = 0.8f;
        }

        /// <summary>
        /// Gets or sets the gap between groups of bars, specified as a percentage of the bar width.
        /// </summary>
        [DefaultValue(0.1f)]
        [C1Description("BoxWhisker_GapWidth")]
        public float GapWidth { get; set; }

        /// <summary>
        /// Gets or sets the width of a group as a percentage of the available space.
        /// </summary>
        [DefaultValue(0.8f)]
        [C1Description("BoxWhisker_GroupWidth")]
        public float GroupWidth { get; set; }

        /// <summary>
        /// Gets the style of the mean line if <see cref="ShowMeanLine"/> is true
        /// and <see cref="BoxWhiskerSeries{T}.Type"/> is Quartile.
        /// </summary>
        [C1TagHelperConverter(typeof(ComplexAsAttributeTagHelperConverter), "MeanLineStyle")]
        [C1Description("BoxWhisker_MeanLineStyle")]
        public SVGStyle MeanLineStyle
        {
            get { return _GetMeanLineStyle(); }
            internal set { _SetMeanLineStyle(value); }
        }

        /// <summary>
        /// Determines if the <see cref="MeanLineStyle" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="MeanLineStyle" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMeanLineStyle()
        {
            return _ShouldSerializeMeanLineStyle();
        }

        /// <summary>
        /// Gets the style of the mean marker if <see cref="ShowMeanMarker"/> is true
        /// and <see cref="BoxWhiskerSeries{T}.Type"/> is Exclusive or Inclusive.
        /// </summary>
        [C1TagHelperConverter(typeof(ComplexAsAttributeTagHelperConverter), "MeanMarkerStyle")]
        [C1Description("BoxWhisker_MeanMarkerStyle")]
        public SVGStyle MeanMarkerStyle
        {
            get { return _GetMeanMarkerStyle(); }
            internal set { _SetMeanMarkerStyle(value); }
        }

        /// <summary>
        /// Determines if the <see cref="MeanMarkerStyle" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="MeanMarkerStyle" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMeanMarkerStyle()
        {
            return _ShouldSerializeMeanMarkerStyle();
        }

        /// <summary>
        /// Gets or sets the value indicating what calculation method should be used for first and third quartile.
        /// Be used when <see cref="BoxWhiskerSeries{T}.Type"/> is Quartile.
        /// </summary>
        [C1Description("BoxWhisker_QuartileCalculation")]
        public QuartileCalculation QuartileCalculation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether series should display box whisker's inner points.
        /// </summary>
        [C1Description("BoxWhisker_ShowInnerPoints")]
        public bool ShowInnerPoints { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether series should display mean line.
        /// Be used when <see cref="BoxWhiskerSeries{T}.Type"/> is Quartile.
        /// </summary>
        [C1Description("BoxWhisker_ShowMeanLine")]
        public bool ShowMeanLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether series should display mean marker.
        /// Used only when <see cref="BoxWhiskerSeries{T}.Type"/> is Exclusive or Inclusive.
        /// </summary>
        [C1Description("BoxWhisker_ShowMeanMarker")]
        public bool ShowMeanMarker { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether series should display box whisker's outer points.
        /// </summary>
        [C1Description("BoxWhisker_ShowOutliers")]
        public bool ShowOutliers { get; set; }

        [C1Ignore]
        public override ChartSeriesType SeriesType
        {
            get { return ChartSeriesType.BoxWhiskerSeries; }
        }

		[C1Ignore]
		[Browsable(false)]
		public object AddBoxWhisker { get; set; }
    }

    #endregion //BoxWhiskerSeries

    #region ErrorBar<T>

    /// <summary>
    /// Contains information about error bar series.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-error-bar")]
    public class ErrorBar<T> : ExtraSeries<T>
    {
        private SVGStyle _errorBarStyle;

        /// <summary>
        /// Create a new instance of <see cref="ErrorBar{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ErrorBar(FlexChartCore<T> owner)
            : base(owner)
        {
            Initialize();
        }

        private SVGStyle _GetErrorBarStyle()
        {
            return _errorBarStyle ?? (_errorBarStyle = new SVGStyle());
        }

        private void _SetErrorBarStyle(SVGStyle style)
        {
            _errorBarStyle = style;
        }

        private bool _ShouldSerializeErrorBarStyle()
        {
            // Skipping a null field avoids creating an error bar style just to test whether it is
            // default.
            return _errorBarStyle != null && !_errorBarStyle.IsDefault;
        }

        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get
            {
                return "ErrorBar";
            }
        }

        internal ErrorBar()
        {
            Initialize();
        }

        private void Initialize()
        {

        }
        /// <summary>
        /// Gets or sets the direction of the error bar.
        /// </summary>
        [C1Description("ErrorBar_Direction")]
        public ErrorBarDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets the error type.
        /// </summary>
        [C1Description("ErrorBar_ErrorAmount")]
        public ErrorAmount ErrorAmount { get; set; }

        /// <summary>
        /// Gets the error bar style.
        /// </summary>
        [C1TagHelperConverter(typeof(ComplexAsAttributeTagHelperConverter), "ErrorBarStyle")]
        [C1Description("ErrorBar_ErrorBarStyle")]
        public SVGStyle ErrorBarStyle
        {
            get { return _GetErrorBarStyle(); }
            internal set { _SetErrorBarStyle(value); }
        }

        /// <summary>
        /// Determines if the <see cref="ErrorBarStyle" /> property should be serialized.
        /// </summary>
        /// <returns>true if <see cref="ErrorBarStyle" /> should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeErrorBarStyle()
        {
            return _ShouldSerializeErrorBarStyle();
        }

        /// <summary>
        /// Gets or sets the error value used in error bar calculation.
        /// </summary>
        [C1Description("ErrorBar_Value")]
		[TypeConverter(typeof(StringConverter))]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the style of line at the end of error bar series.
        /// </summary>
        [C1Description("ErrorBar_EndStyle")]
        public ErrorBarEndStyle EndStyle { get; set; }

        /// <summary>
        /// Error bars report Normal, unlike the other extra series, so this class does not produce
        /// a distinct series type.
        /// </summary>
        [C1Ignore]
        public override ChartSeriesType SeriesType
        {
            get { return ChartSeriesType.Normal; }
        }

		[C1Ignore]
		[Browsable(false)]
		public object AddErrorBar { get; set; }
    }

    #endregion //ErrorBar<T>

    #region BreakEven<T>

    /// <summary>
    /// Contains information about breakeven series.
    /// </summary>
    [C1TagHelperName("c1-flex-chart-breakeven")]
    public class BreakEven<T> : ExtraSeries<T>
    {
        /// <summary>
        /// The styles are created lazily on first read. The public setter accepts null, and the
        /// next read then creates fresh defaults.
        /// </summary>
        private BreakEvenStyles _style;

        /// <summary>
        /// Create a new instance of <see cref="BreakEven{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public BreakEven(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        [C1Ignore]
        public override string ExtraSeriesTypeName
        {
            get
            {
                return "BreakEven";
            }
        }

        private BreakEvenStyles _GetStyles()
        {
            return _style ?? (_style = new BreakEvenStyles());
        }

        private void _SetStyles(BreakEvenStyles value)
        {
            _style = value;
        }

        internal BreakEven()
        {
            Initialize();
        }

        /// <summary>
        /// BreakEven sets no extra defaults. The cost and price values start at 0.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the fixed costs in dollars.
        /// </summary>
        [C1Ignore]
        public int FixedCost { get; set; }

        /// <summary>
        /// Gets or sets the variable costs in dollars.
        /// </summary>
        [C1Ignore]
        public int VariableCost { get; set; }

        /// <summary>
        /// Gets or sets the product sales price in dollars.
        /// </summary>
        [C1Ignore]
        public int SalesPrice { get; set; }

        /// <summary>
        /// Gets or sets the styles of the series, area, line and marker.
        /// </summary>
        [C1TagHelperConverter(typeof(ComplexAsAttributeTagHelperConverter), "BreakEvenStyles")]
        [C1Description("BreakEven_Styles")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BreakEvenStyles Styles
        {
            get { return _GetStyles(); }
            set { _SetStyles(value); }
        }

    }

    #endregion //BreakEven<T>
}
