using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DorviRo;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Chart.Interaction;
using System.ComponentModel;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents an axis of FlexChart, FlexPie or FlexRadar.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Axis : DorviRo.IAxis, IStyleProvider
    {
        #region ** fields

        // styles
        private double _labelAngle;
        private bool _reversed;
        private bool _majorGrid;
        private bool _minorGrid;
        private AxisLabelAlignment _labelAlignment;
        private TickMark _minorTickMarks;
        private AxisType _axisType;
        private OverlappingLabels _overlappingLabels;
        private ChartStyle _style, _groupStyle, _majorGridStyle, _minorGridStyle, _tstyle;
        private AxisRenderer _axrend;
        private object _dataSource;
        private string _plotAreaName;
        private AxisScrollbar _scrollbar;
        private double _dataMin;
        private double _dataMax;
        private string _groupNames;
        private string _itemsPath;
        private AxisGroupSeparator _groupSeparator;
        private IAxisGroupProvider _groupProvider;
        private AxisLabelAlignment _groupTitleAlignment;
        
        #endregion

        #region Lifecycle

        /// <summary>
        /// Initializes a new instance of the <see cref="Axis"/> class.
        /// </summary>
        public Axis()
        {
            _style = new ChartStyle();
            _groupStyle = new ChartStyle();
            // Each style's changes redraw the chart, so callers never need to invalidate after
            // editing a style.
            _style.PropertyChanged += (s, e) => { Invalidate(); };
            _majorGridStyle = new ChartStyle("Font");
            _majorGridStyle.PropertyChanged += (s, e) => { Invalidate(); };
            _minorGridStyle = new ChartStyle("Font");
            _minorGridStyle.PropertyChanged += (s, e) => { Invalidate(); };
            _tstyle = new ChartStyle();
            _tstyle.PropertyChanged += (s, e) => { Invalidate(); };
            // The renderer gets a reference to this axis. Conversion, layout, limits and drawing
            // all go through it, so it must exist before any of those members are called.
            _axrend = new AxisRenderer(this);
        }

        #endregion

        #region ** Public API
        /// <summary>
        /// Converts axis value to canvas coordinate.
        /// </summary>
        /// <param name="val">Value.</param>
        /// <returns>Coordinate in pixels.</returns>
        public double Convert(double val)
        {
            // The pixel result depends on the limits and layout last given to the renderer.
            return _axrend.Convert(val);
        }

        /// <summary>
        /// Converts canvas coordinate to axis value.
        /// </summary>
        /// <param name="val">Value measured in pixels.</param>
        /// <returns>Value in axis units.</returns>
        public double ConvertBack(double val)
        {
            // This maps pixels back to axis units using the same renderer state as Convert.
            return _axrend.ConvertBack(val);
        }

        /// <summary>
        /// Position of the axis.
        /// </summary>
        [DefaultValue(Position.Auto)]
        public Position Position
        {
            get { return _position; }
            set
            {
                // Unchanged values are skipped, so repeated assignment does not cause redundant
                // redraws.
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The stored default is Position.Auto, matching the value named in the DefaultValue
        /// attribute.
        /// </summary>
        Position _position = Position.Auto;

        /// <summary>
        /// Gets axis type.
        /// </summary>
        public AxisType AxisType { get { return _axisType; } internal set { _axisType = value; } }

        /// <summary>
        /// Gets or sets axis line origin Axis's value.
        /// </summary>
        [DefaultValue(Double.NaN)] // default value is NaN
        public double Origin
        {
            get { return _origin; }
            set
            {
                // When the value is NaN, NaN != NaN is true. Setting NaN again therefore still
                // redraws, while any other repeated value is skipped.
                if (_origin != value)
                {
                    _origin = value;
                    Invalidate();
                }
            }
        }
        double _origin = Double.NaN;

        /// <summary>
        /// Gets or sets whether the axis values run in reverse.
        /// </summary>
        [DefaultValue(false)]
        public bool Reversed
        {
            get { return _reversed; }
            set
            {
                if (_reversed != value)
                {
                    _reversed = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether axis labels should be shown.  
        /// </summary>
        [DefaultValue(true)]
        public bool Labels
        {
            get { return _labels; }
            set
            {
                if (_labels != value)
                {
                    _labels = value;
                    Invalidate();
                }
            }
        }
        bool _labels = true;

        /// <summary>
        /// Gets or sets Axis labels text angle (in degrees).
        /// </summary>
        [DefaultValue(0d)]
        public double LabelAngle
        {
            get { return _labelAngle; }
            set
            {
                if (_labelAngle != value)
                {
                    _labelAngle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets format specification for axis labels.
        /// </summary>
        [DefaultValue("")]
        public string Format
        {
            get { return _format; }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    Invalidate();
                }
            }
        }
        string _format = "";

        /// <summary>
        /// Gets or sets axis title.
        /// </summary>
        [DefaultValue("")]
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    Invalidate();
                }
            }
        }
        string _title = "";

        /// <summary>
        /// Gets axis title style.
        /// </summary>
        public ChartStyle TitleStyle
        {
            get { return _tstyle; }
        }
        
        /// <summary>
        /// Gets or sets a value defining the tick mark drawn at major interval on axis.
        /// </summary>
        [DefaultValue(TickMark.Outside)]
        public TickMark MajorTickMarks
        {
            get { return _majorTickMarks; }
            set
            {
                if (_majorTickMarks != value)
                {
                    _majorTickMarks = value;
                    Invalidate();
                }
            }
        }
        TickMark _majorTickMarks = TickMark.Outside;

        /// <summary>
        /// Gets or sets whether major grid lines should be shown.
        /// </summary>
        [DefaultValue(false)]
        public bool MajorGrid
        {
            get { return _majorGrid; }
            set
            {
                if (_majorGrid != value)
                {
                    _majorGrid = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets style of major grid lines.
        /// </summary>
        public ChartStyle MajorGridStyle
        {
            get { return _majorGridStyle; }
        }

        /// <summary>
        /// Gets or sets axis's major unit value.
        /// </summary>
        [DefaultValue(Double.NaN)]
        public double MajorUnit
        {
            get { return _majorUnit; }
            set
            {
                if (_majorUnit != value)
                {
                    _majorUnit = value;
                    Invalidate();
                }
            }
        }
        double _majorUnit = Double.NaN;  

        /// <summary>
        /// Gets or sets a value defining the tick mark drawn at minor interval on the axis.
        /// </summary>
        [DefaultValue(TickMark.None)]
        public TickMark MinorTickMarks
        {
            get { return _minorTickMarks; }
            set
            {
                if (_minorTickMarks != value)
                {
                    _minorTickMarks = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether minor grid lines should be shown.
        /// </summary>
        [DefaultValue(false)]
        public bool MinorGrid
        {
            get { return _minorGrid; }
            set
            {
                if (_minorGrid != value)
                {
                    _minorGrid = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets style of minor grid lines.
        /// </summary>
        public ChartStyle MinorGridStyle
        {
            get { return _minorGridStyle; }
        }

        /// <summary>
        /// Gets or sets axis's minor unit value.
        /// </summary>
        [DefaultValue(Double.NaN)]
        public double MinorUnit
        {
            get { return _minorUnit; }
            set
            {
                if (_minorUnit != value)
                {
                    _minorUnit = value;
                    Invalidate();
                }
            }
        }
        double _minorUnit = Double.NaN;  

        /// <summary>
        /// Gets or sets the log base used when AxisType set to <see cref="AxisType.Log"/>.
        /// </summary>
        [DefaultValue(Double.NaN)]
        public double LogBase
        {
            get { return _logBase; }
            set
            {
                if (_logBase != value)
                {
                    _logBase = value;
                    Invalidate();
                }
            }
        }
        double _logBase = Double.NaN;

        /// <summary>
        /// Gets or sets whether axis line should be shown.
        /// </summary>
        [DefaultValue(true)]
        public bool AxisLine
        {
            get { return _axisLine; }
            set
            {
                if (_axisLine != value)
                {
                    _axisLine = value;
                    Invalidate();
                }
            }
        }
        bool _axisLine = true;

        /// <summary>
        /// Gets or sets axes label text alignment relative to tick marks.
        /// </summary>
        [DefaultValue(AxisLabelAlignment.Center)]
        public AxisLabelAlignment LabelAlignment
        {
            get { return _labelAlignment; }
            set
            {
                if (_labelAlignment != value)
                {
                    _labelAlignment = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets minimum scale value. 
        /// </summary>
        [DefaultValue(Double.NaN)]
        public double Min
        {
            get { return _min; }
            set
            {
                // As with Origin, assigning NaN always counts as a change and triggers a redraw.
                // NaN is the default, unset value.
                if (_min != value)
                {
                    _min = value;
                    Invalidate();
                }
            }
        }
        double _min = Double.NaN;

        /// <summary>
        /// Gets or sets maximum scale value. 
        /// </summary>
        [DefaultValue(Double.NaN)]
        public double Max
        {
            get { return _max; }
            set
            {
                if (_max != value)
                {
                    _max = value;
                    Invalidate();
                }
            }
        }
        double _max = Double.NaN;

        /// <summary>
        /// Gets or sets number of lines used for labels text.
        /// </summary>
        [DefaultValue(1)]
        public int StaggeredLines
        {
            get { return _staggeredLines; }
            set
            {
                if (_staggeredLines != value)
                {
                    _staggeredLines = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// No range check is made, so any int, including 0 or a negative value, is stored and
        /// passed on.
        /// </summary>
        int _staggeredLines = 1;

        /// <summary>
        /// Gets a <see cref="ChartStyle"/> used for styling the axis.
        /// </summary>
        public ChartStyle Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Gets a <see cref="ChartStyle"/> used for styling the group labels.
        /// </summary>
        public ChartStyle GroupStyle
        {
            get { return _groupStyle; }
        }
        
        /// <summary>
        /// Gets minimum of the axis scale that really used for presentation of values.
        /// </summary>
        /// <remarks>If axis scale is not enough to present all the values, the scale will be enlarged automatically. </remarks>
        public double ActualMin
        {
            get { return _axrend.ActualMin; }
        }

        /// <summary>
        /// Gets maximum of the axis scale that really used for presentation of values.
        /// </summary>
        /// <remarks>If axis scale is not enough to present all the values, the scale will be enlarged automatically. </remarks>
        public double ActualMax
        {
            get { return _axrend.ActualMax; }
        }

        /// <summary>
        /// Gets or sets the action to do if axis labels overlap.
        /// </summary>
        [DefaultValue(OverlappingLabels.Auto)]
        public OverlappingLabels OverlappingLabels
        {
            get { return _overlappingLabels; }
            set
            {
                if (_overlappingLabels != value)
                {
                    _overlappingLabels = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <b>DataSource</b> of axis that the axis labels will take. 
        /// </summary>
        /// <remarks>If the value that is set is not an instance of IEnumerable that threat it as a single value.</remarks>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                // This is a reference comparison. Mutating the same collection in place does not
                // redraw.
                if (_dataSource != value)
                {
                    _dataSource = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets property's names separated by commas to use as values and texts for axis labels.
        /// </summary>
        [ DefaultValue("Value,Text")]
        public string Binding
        {
            get { return _binding; }
            set
            {
                if (_binding != value)
                {
                    _binding = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The first comma-separated name supplies label values and the second supplies label text.
        /// </summary>
        private string _binding = "Value,Text";

        /// <summary>
        /// Gets or sets the binding of PlotArea to this Axis.
        /// </summary>
        public string PlotAreaName
        {
            get { return _plotAreaName; }
            set
            {
                if (_plotAreaName != value)
                {
                    _plotAreaName = value;
                    Invalidate();
                }
            }
        }

        internal AxisScrollbar Scrollbar
        {
            get { return _scrollbar; }
            set
            {
                // Null is ignored, so once a scrollbar is assigned it cannot be cleared through
                // this setter.
                if (value != null && value != _scrollbar)
                {
                    _scrollbar = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// These hold the values from the last UpdateActualLimits call and stay 0 until the first
        /// one.
        /// </summary>
        internal double DataMin { get { return _dataMin; } }
        internal double DataMax { get { return _dataMax; } }

        #endregion ** Public API

        #region ** IAxis
        /// <summary>
        /// This returns the renderer's actual limits, not the Min property, which may be NaN.
        /// </summary>
        double IAxis.GetMin()
        {
            return _axrend.ActualMin;
        }
        double IAxis.GetMax()
        {
            return _axrend.ActualMax;
        }

        /// <summary>
        /// Only a FlexChart gets redrawn. With no Chart, or any other IChart, a property change
        /// only updates the stored value.
        /// </summary>
        void Invalidate()
        { 
            var fc = Chart as FlexChart;
            if (fc != null)
                fc.Redraw();
        }

        /// <summary>
        /// This is plain storage for the chart engine. The axis itself never reads it.
        /// </summary>
        bool IAxis.HasOrigin { get; set; }

        int IAxis.GroupVisibilityLevel { get; set; }

        int IAxis.TickLength { get; set; }

        bool IAxis.LabelMin { get; set; }

        bool IAxis.LabelMax { get; set; }

        TimeUnits IAxis.TimeUnit { get; set; }

        /// <summary>
        /// Gets or sets a desired axis size, in pizels.
        /// </summary>
        [Browsable(false)]
        _Size IAxis.DesiredSize { get; set; }

        internal List<IEnumerable<DoubleRange>> AxisGroupedLabels
        {
            get
            {
                if (_axrend != null)
                {
                    return _axrend.AxisGroupedLabels;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // A redraw happens only when a different list instance is assigned.
                if (_axrend != null && _axrend.AxisGroupedLabels != value)
                {
                    _axrend.AxisGroupedLabels = value;
                    Invalidate();
                }
            }
        }

        double IAxis.GetHeight(IRenderEngine engine, double maxWidth)
        {
            return _axrend.GetHeight(engine, maxWidth);
        }

        [Browsable(false)]
        _Size IAxis.AnnoSize
        {
            get
            {
                return _axrend.AnnoSize;
            }
            // This is passed straight to the renderer without a redraw.
            set
            {
                _axrend.AnnoSize = value;
            }
        }

        void IAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            _axrend.Layout(axisRect, plotRect);
        }

        void IAxis.Render(IRenderEngine engine)
        {
            _axrend.Render(engine);
        }

        void IAxis.RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            _axrend.RenderPolar(engine, radarChart);
        }

        /// <summary>
        /// The raw data range is cached here before the renderer widens it into
        /// ActualMin/ActualMax. DataMin/DataMax report data extents, not the visible scale.
        /// </summary>
        void IAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            _dataMin = dataMin;
            _dataMax = dataMax;
            _axrend.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IChart Chart { get; set; }

        _Rect IAxis.Rect
        {
            get { return _axrend.AxisRect; }
        }

        string IAxis.FormatValue(double value)
        {
            return _axrend.FormatValue(value);
        }

        void IAxis.SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            _axrend.SetCustomConversion(convert, convertBack);
        }

        Dictionary<double, string> IAxis.CustomLabels
        {
            get { return _axrend.CustomLabels; }
            // Assigning custom labels does not redraw by itself.
            set { _axrend.CustomLabels = value; }
        }

        IEnumerable IAxis.ItemsSource
        {
            // A DataSource that is not IEnumerable yields null here.
            get { return DataSource as IEnumerable; }
        }

        List<double> IAxis.GetValues()
        {
            return _axrend.GetValues();
        }
        string IAxis.PlotAreaName
        {
            get { return PlotAreaName; }
        }

        #endregion

        #region IStyleProvider
        _Style IStyleProvider.GetStyle(string name)
        {
            _Style s = null;
            // Names starting with "_" return this axis's own style alone, with nothing merged from
            // the chart. An unknown "_" name returns null.
            if (name != null && name.StartsWith("_"))
            {
                if (name == "_MajorGrid")
                {
                    s = MajorGridStyle.ToStyle();
                }
                else if (name == "_MinorGrid")
                {
                    s = MinorGridStyle.ToStyle();
                }
                else if (name == "_Title")
                {
                    s = TitleStyle.ToStyle();
                }
                else if (name == "_")
                {
                    s = Style.ToStyle();
                }
            }
            else
            {
                // Unprefixed names return the axis style merged with the chart's base style. Chart
                // must therefore be set and implement IStyleProvider, or the cast fails.
                var z = ((IStyleProvider)Chart).GetStyle(null);
                s = Style.ToStyle();
                if (name == "MajorGrid")
                {
                    var ss = MajorGridStyle.ToStyle().Combine(s);
                    // Only when neither the major grid style nor the axis style sets a stroke, and
                    // the chart's stroke is an ARGB int, is a grid colour made up. It keeps the
                    // chart's RGB and forces alpha to 64, so the grid is drawn as a faint copy of
                    // the chart stroke. For example, chart stroke 0xFF000000 gives grid stroke
                    // 0x40000000.
                    if (ss.Stroke == null && s.Stroke == null && z.Stroke is int)
                    {
                        var mc = Color.FromArgb((int)z.Stroke);
                        ss.Stroke = Color.FromArgb(64, mc).ToArgb();
                    }
                    // The chart's base style is layered in last, after the grid-specific and axis
                    // layers.
                    s = ss.Combine(z);
                }
                else if (name == "MinorGrid")
                {
                    // The order is minor grid style, then axis style, then chart base style. No
                    // stroke is made up here, unlike the major grid.
                    s = MinorGridStyle.ToStyle().Combine(s).Combine(((IStyleProvider)Chart).GetStyle(null));
                }
                else if (name == "Title")
                {
                    s = TitleStyle.ToStyle().Combine(s).Combine(((IStyleProvider)Chart).GetStyle(null));
                }
                else if (name == null)
                {
                    // Any other unprefixed name that is not matched above returns the axis style
                    // alone, unmerged with the chart.
                    s = s.Combine(((IStyleProvider)Chart).GetStyle(null));
                }
            }
            return s;
        }

        /// <summary>
        /// Only "_" names are written back. Unprefixed names and unknown "_" names are ignored
        /// without error.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            if (name != null && name.StartsWith("_"))
            {
                // A null style is replaced by an empty one, so FromStyle always receives an
                // instance.
                if (style == null) { style = new _Style(); }
                if (name == "_MajorGrid")
                {
                    MajorGridStyle.FromStyle(style); return;
                }
                else if (name == "_MinorGrid")
                {
                    MinorGridStyle.FromStyle(style); return;
                }
                else if (name == "_Title")
                {
                    TitleStyle.FromStyle(style); return;
                }
                else if (name == "_")
                {
                    Style.FromStyle(style); return;
                }
            }
        }

        _Style IAxis.GetGroupStyle()
        {
            // GroupStyle is created in the constructor, so a style is always returned here.
            if (GroupStyle != null)
            {
                return GroupStyle.ToStyle();
            }
            return null;
        }

        void IAxis.SetGroupStyle(_Style style)
        {
            // A group style assigned here is written into the existing GroupStyle instance, not
            // swapped for a new one.
            GroupStyle.FromStyle(style);
        }
        #endregion

        #region Grouped axis
        /// <summary>
        /// Comma-delimited list of group names (headers).  
        /// </summary>
        [Category("Data")]
        [DefaultValue(null)]
        public string GroupNames 
        {
            get { return _groupNames; }
            set
            {
                // There is no equality check: every assignment drops the renderer's grouped labels
                // so they are rebuilt, and then redraws.
                _groupNames = value;
                if (_axrend != null) { _axrend.AxisGroupedLabels = null; }
                Invalidate();
            }
        }

        /// <summary>
        /// Property name used to get a collection of items of each group object.
        /// </summary>
        [Category("Data")]
        [DefaultValue(null)]
        public string GroupItemsPath 
        {
            get { return _itemsPath; }
            set
            {
                // As with GroupNames, every assignment clears the grouped label cache and redraws,
                // even if the value is unchanged.
                _itemsPath = value;
                if (_axrend != null) { _axrend.AxisGroupedLabels = null; }
                Invalidate();
            }
        }

        internal ChartType? ChartType
        {
            get
            {
                if (_axrend != null)
                {
                    return _axrend.ChartType;
                }
                return null;
            }
            // Changing the chart type here does not redraw. The new type takes effect the next
            // time the renderer computes limits.
            set
            {
                if (_axrend != null && _axrend.ChartType != value)
                {
                    _axrend.ChartType = value;
                }
            }
        }

        /// <summary>
        /// Sets the ChartType to use for axis limits calculation. 
        /// </summary>
        /// <param name="type">Chart type to set.</param>
        /// <remarks>By default it is set to the chart's current chart type by chart's renderer.</remarks>
        public void SetChartType(ChartType? type)
        {
            // Unlike the ChartType setter, the type is assigned with no comparison and no redraw.
            if (_axrend != null)
            {
                _axrend.ChartType = type;
            }
        }

        /// <summary>
        /// Gets or sets group separator.
        /// </summary>
        public AxisGroupSeparator GroupSeparator 
        {
            get { return _groupSeparator; }
            set
            {
                if (_groupSeparator != value)
                {
                    _groupSeparator = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets grouping provider.
        /// </summary>
        public IAxisGroupProvider GroupProvider
        {
            get { return _groupProvider; }
            set
            {
                if (_groupProvider != value)
                {
                    _groupProvider = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the group name.
        /// </summary>
        public AxisLabelAlignment GroupTitleAlignment 
        {
            get { return _groupTitleAlignment; }
            set
            {
                if (_groupTitleAlignment != value)
                {
                    _groupTitleAlignment = value;
                    Invalidate();
                }
            }
        }
        #endregion
    }
}
