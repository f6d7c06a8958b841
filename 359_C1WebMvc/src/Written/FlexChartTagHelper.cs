// Written from its callers (the series, axis, plot area, trend line, annotation and extender tags nest in it; Olap's
// PivotFlexChartTagHelper derives from it and makes its chart in GetObjectInstance): the <c1-flex-chart> tag of the
// FlexChart, as FlexRadarTagHelper is the FlexRadar's, with the chart's own attributes.
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Renders a <see cref="FlexChart{T}"/>.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart")]
    [RestrictChildren(
        "c1-flex-chart-axis",
        "c1-flex-chart-datalabel",
        "c1-items-source",
        "c1-odata-source",
        "c1-odata-virtual-source",
        "c1-flex-chart-title-style",
        "c1-flex-chart-series",
        "c1-flex-chart-tooltip",
        "c1-flex-chart-movingaverage",
        "c1-flex-chart-parameterfunction",
        "c1-flex-chart-boxwhisker",
        "c1-flex-chart-breakeven",
        "c1-flex-chart-error-bar",
        "c1-plot-area",
        "c1-annotation-layer",
        "c1-range-selector",
        "dorviro-animation",
        "dorviro-gestures",
        "dorviro-legend",
        "dorviro-options"
        )]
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
