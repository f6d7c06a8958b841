using C1.Web.Mvc.Chart;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;


namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FlexRadarSeriesTagHelper
    /// </summary>
    [HtmlTargetElement("c1-flex-radar-series")]
    [RestrictChildren("c1-flex-chart-axis", "c1-items-source", "c1-odata-source", "c1-odata-virtual-source")]
    public class FlexRadarSeriesTagHelper : ChartSeriesBaseTagHelper<object, FlexRadarSeries<object>>
    {
        /// <summary>
        /// Radar series are added to the parent's Series collection. Only axis and data-source
        /// elements may be nested inside one.
        /// </summary>
        private string _collectionName = "Series";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the type of the RadarChart.
        /// </summary>
        public RadarChartType ChartType
        {
            // Column is the chart type read back when none was set.
            get { return InnerHelper.GetPropertyValue<RadarChartType>(nameof(ChartType), RadarChartType.Column); }
            set { InnerHelper.SetPropertyValue(nameof(ChartType), value); }
        }
    }
}
