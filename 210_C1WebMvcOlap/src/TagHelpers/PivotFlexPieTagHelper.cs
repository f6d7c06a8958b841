/*
 * Handles the c1-pivot-flex-pie tag, which may contain only data label, title style, tooltip and
 * animation children. It creates a PivotFlexPie, emits no markup, and passes its object to an
 * enclosing PivotChart. The name binding, value binding, id and template properties are unbound,
 * so markup cannot set them.
 */
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Linq;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Represents the FlexPie control that displays data provided by the PivotEngine in the PivotChart.
    /// </summary>
    [RestrictChildren("c1-flex-pie-datalabel", "c1-flex-chart-title-style", "c1-flex-chart-tooltip", "dorviro-animation")]
    [HtmlTargetElement("c1-pivot-flex-pie")]
    public class PivotFlexPieTagHelper : C1.Web.Mvc.TagHelpers.FlexPieTagHelper
    {
        /// <summary>
        /// The BindingName and ItemsSourceId overrides drop attribute binding for these inherited
        /// settings.
        /// </summary>
        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string BindingName { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string Binding { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ItemsSourceId { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string Id { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsTemplate { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object TemplateBindings { get; set; }

        /// <summary>
        /// Empty override, so nothing is written for this tag itself.
        /// </summary>
        protected override void Render(TagHelperOutput output)
        {
        }

        /// <summary>
        /// Skips the base; only a PivotChart parent receives this pie, via _SetFlexPie, and other
        /// parents get nothing.
        /// </summary>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            //get the PivotChart from the parent context
            var pivotChart = parent as PivotChart;
            if (pivotChart != null)
                pivotChart._SetFlexPie(base.TObject);
        }

        /// <summary>
        /// Always builds a PivotFlexPie on the current HtmlHelper, whatever the parent.
        /// </summary>
        protected override FlexPie<object> GetObjectInstance(object parent = null)
        {
            return new PivotFlexPie(HtmlHelper);
        }
    }
}
