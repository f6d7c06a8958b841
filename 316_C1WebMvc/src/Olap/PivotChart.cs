using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Olap;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace C1.Web.Mvc.Olap
{
    /// <summary>
    /// Represents a chart that displays the data analyzed by a pivot engine.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class PivotChart : Control, ISupportUpdater
    {
        #region ** fields

        TitleStyle _headerStyle;
        TitleStyle _footerStyle;
        FlexChart<object> _flexChart;
        FlexPie<object> _flexPie;

        #endregion

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="PivotChart"/> class.
        /// </summary>
        public PivotChart() : base()
        {
            Initialize();
        }

        #endregion

        #region ** initialize

        /// <summary>
        /// These values must match the DefaultValue attributes on the properties. A mismatch makes
        /// designers treat a default as changed, or a change as the default. ShowTotals has no
        /// attribute and stays false.
        /// </summary>
        void Initialize()
        {
            // same as native applications.
            this.ChartType = PivotChartType.Column;
            this.ShowHierarchicalAxes = true;
            this.Stacking = Stacking.None;
            this.MaxSeries = 100;
            this.MaxPoints = 100;
            this.LegendPosition = Position.Right;
            this.ShowLegend = LegendVisibility.Always;
            this.ShowTitle = true;
        }
        #endregion

        #region ** options

        /// <summary>
        /// Gets or sets a value that represents the appearance of the chart.
        /// For example, a column chart or a pie chart.
        /// </summary>
        [DefaultValue(PivotChartType.Column)]
        public PivotChartType ChartType { get; set; }

        /// <summary>
        /// Gets or sets the value that determines whether to display hierarchal axes. This option should be set to false when
        /// specifying a chart with  more than one value field.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowHierarchicalAxes { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether to display row/column totals on chart.
        /// </summary>
        public bool ShowTotals { get; set; }

        /// <summary>
        /// Gets or sets the value indicating how data series are stacked.
        /// </summary>
        [DefaultValue(Stacking.None)]
        public Stacking Stacking { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of series allowed in the chart.
        /// </summary>
        [DefaultValue(100)]
        public int MaxSeries { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of points allowed in a series.
        /// </summary>
        [DefaultValue(100)]
        public int MaxPoints { get; set; }

        /// <summary>
        /// Gets the <see cref="FlexChart{T}"/> instance.
        /// </summary>
        [C1Ignore]
        public FlexChart<object> FlexChart
        {
            get
            {
                return _GetFlexChart();
            }
        }

        /// <summary>
        /// Determines if the instance of the <see cref="FlexChart"/> should be serialzed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlexChart()
        {
            return _ShouldSerializeFlexChart();
        }

        /// <summary>
        /// Gets the <see cref="FlexPie{T}"/> instance.
        /// </summary>
        [C1Ignore]
        public FlexPie<object> FlexPie
        {
            get
            {
                return _GetFlexPie();
            }
        }

        /// <summary>
        /// Determines if the instance of the <see cref="FlexPie"/> should be serialzed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlexPie()
        {
            return _ShouldSerializeFlexPie();
        }

        /// <summary>
        /// Gets or sets the underlying OLAP control id, when <see cref="PivotChart"/> working behind a <see cref="PivotEngine"/>.
        /// </summary>
        public string ItemsSourceId { get; set; }

        /// <summary>
        /// Gets or sets the series legend position.
        /// </summary>
        [DefaultValue(Position.Right)]
        public Position LegendPosition { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicates whether or not to show a legend.
        /// </summary>
        [DefaultValue(LegendVisibility.Always)]
        public LegendVisibility ShowLegend { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether or not to show the axis header.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowTitle { get; set; }
        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// Gets the header text style.
        /// </summary>
        [C1Ignore]
        public TitleStyle HeaderStyle
        {
            get
            {
                return this._GetHeaderStyle();
            }
        }
        /// <summary>
        /// Gets or sets the footer text.
        /// </summary>
        public string Footer { get; set; }
        /// <summary>
        /// Gets the footer text style.
        /// </summary>
        [C1Ignore]
        public TitleStyle FooterStyle
        {
            get
            {
                return this._GetFooterStyle();
            }
        }
        #endregion

        #region ** object model

        // ** property access

        TitleStyle _GetHeaderStyle()
        {
            // Created on first access, so HeaderStyle and FooterStyle never return null.
            return this._headerStyle ?? (this._headerStyle = new TitleStyle());
        }

        TitleStyle _GetFooterStyle()
        {
            return this._footerStyle ?? (this._footerStyle = new TitleStyle());
        }

        /// <summary>
        /// Created on first access only when the chart type is not Pie. Under Pie, this returns
        /// whatever was assigned before, or null.
        /// </summary>
        private FlexChart<object> _GetFlexChart()
        {
            if (ChartType != PivotChartType.Pie && _flexChart == null)
            {
                _flexChart = new PivotFlexChart();
            }
            return _flexChart;
        }

        /// <summary>
        /// Assigning a chart moves a Pie chart type back to Column, so the assigned chart is
        /// returned and serialized. Any other non-Pie type is kept as it is.
        /// </summary>
        internal void _SetFlexChart(FlexChart<object> value)
        {
            if (ChartType == PivotChartType.Pie)
            {
                ChartType = PivotChartType.Column;
            }
            _flexChart = value;
        }

        /// <summary>
        /// ChartType decides which of FlexChart and FlexPie is serialized; the two checks never
        /// both return true.
        /// </summary>
        private bool _ShouldSerializeFlexChart()
        {
            return ChartType != PivotChartType.Pie;
        }
        /// <summary>
        /// Mirrors the chart getter: created on first access only under Pie, otherwise the existing
        /// instance or null.
        /// </summary>
        private FlexPie<object> _GetFlexPie()
        {
            if (ChartType == PivotChartType.Pie && _flexPie == null)
            {
                _flexPie = new PivotFlexPie();
            }
            return _flexPie;
        }

        /// <summary>
        /// Assigning a pie always switches ChartType to Pie. A previously held FlexChart is kept
        /// but is no longer serialized or returned.
        /// </summary>
        internal void _SetFlexPie(FlexPie<object> value)
        {
            ChartType = PivotChartType.Pie;
            _flexPie = value;
        }

        private bool _ShouldSerializeFlexPie()
        {
            return ChartType == PivotChartType.Pie;
        }
        #endregion

        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
