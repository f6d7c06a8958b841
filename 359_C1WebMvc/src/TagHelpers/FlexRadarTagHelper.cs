using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the <see cref="FlexRadar{T}"/> control.
    /// </summary>
    [HtmlTargetElement("c1-flex-radar")]
    [RestrictChildren(
        "c1-flex-chart-axis",
        "c1-flex-chart-datalabel",
        "c1-items-source",
        "c1-odata-source",
        "c1-odata-virtual-source",
        "c1-flex-chart-title-style",
        "c1-flex-radar-series",
        "c1-flex-chart-tooltip",
        "dorviro-animation",
        "dorviro-gestures",
        "dorviro-legend"
        )]
    public class FlexRadarTagHelper : FlexChartCoreTagHelper<object, FlexRadar<object>>
    {
        #region ** options

        /// <summary>
        /// Gets or sets a value that determines how the series are to be rendered
        /// </summary>
        public C1.Web.Mvc.Chart.RadarChartType ChartType
        {
            // Chooses how the radar series are drawn. It works together with Stacking for stacked
            // types.
            get { return TObject.ChartType; }
            set { TObject.ChartType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the angle direction is reversed.
        /// </summary>
        public bool Reversed
        {
            get { return TObject.Reversed; }
            set { TObject.Reversed = value; }
        }


        /// <summary>
        /// Gets or sets a value that determines how to stack series when the chart type is stacked.
        /// </summary>
        public C1.Web.Mvc.Chart.Stacking Stacking
        {
            // Matters only when ChartType is a stacked type.
            get { return TObject.Stacking; }
            set { TObject.Stacking = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating the angle of the first data point.
        /// </summary>
        public int StartAngle
        {
            // An integer angle for the first data point.
            get { return TObject.StartAngle; }
            set { TObject.StartAngle = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating the total angle range. Trigger chart re-initializing layout.
        /// </summary>
        public int TotalAngle
        {
            // An integer angle range. Changing it makes the chart lay itself out again.
            get { return TObject.TotalAngle; }
            set { TObject.TotalAngle = value; }
        }
        #endregion
    }
}
