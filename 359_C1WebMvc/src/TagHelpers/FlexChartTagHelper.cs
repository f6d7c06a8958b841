// Written from its callers (the series, axis, plot area, trend line, annotation and extender tags nest in it; Olap's
// PivotFlexChartTagHelper derives from it and makes its chart in GetObjectInstance): the <c1-flex-chart> tag of the
// FlexChart, as FlexRadarTagHelper is the FlexRadar's, with the chart's own attributes; it restricts no children (the
// series and indicators of other assemblies, such as the finance <c1-flex-chart-williams-r>, nest in it).
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Renders a <see cref="FlexChart{T}"/>.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart")]
    public class FlexChartTagHelper : FlexChartCoreTagHelper<object, FlexChart<object>>
    {
        /// <summary>
        /// Gets or sets the type of the chart's series.
        /// </summary>
        public C1.Web.Mvc.Chart.ChartType ChartType
        {
            get { return TObject.ChartType; }
            set { TObject.ChartType = value; }
        }

        /// <summary>
        /// Gets or sets whether the X and Y axes are swapped.
        /// </summary>
        public bool Rotated
        {
            get { return TObject.Rotated; }
            set { TObject.Rotated = value; }
        }

        /// <summary>
        /// Gets or sets how the series are stacked.
        /// </summary>
        public C1.Web.Mvc.Chart.Stacking Stacking
        {
            get { return TObject.Stacking; }
            set { TObject.Stacking = value; }
        }
    }
}
