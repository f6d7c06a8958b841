/*
 * Handles the c1-pivot-flex-chart tag, which may contain only data label, title style, tooltip and
 * animation children. It creates a PivotFlexChart instead of a plain FlexChart and writes no
 * markup of its own. While attributes are processed, it hands that object to an enclosing
 * PivotChart. Chart type, data binding, id and template properties are redeclared with
 * HtmlAttributeNotBound, so Razor does not bind them from attributes on this tag.
 */
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Represents the FlexChart control that displays data provided by the PivotEngine in the PivotChart.
    /// </summary>
    [RestrictChildren("c1-flex-chart-datalabel", "c1-flex-chart-title-style", "c1-flex-chart-tooltip", "dorviro-animation")]
    [HtmlTargetElement("c1-pivot-flex-chart")]
    public class PivotFlexChartTagHelper : C1.Web.Mvc.TagHelpers.FlexChartTagHelper
    {
        /// <summary>
        /// Chart type, rotation, bubble sizes, X binding, symbol size and selection index are all
        /// unbound here, so they cannot be set from markup.
        /// </summary>
        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ChartType ChartType { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Rotated { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int BubbleMaxSize { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int BubbleMinSize { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string BindingX { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public float SymbolSize { get; set; }

        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int? SelectionIndex { get; set; }

        /// <summary>
        /// The data source, id and template settings are unbound in the same way.
        /// </summary>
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
        /// Empty override, so this tag emits nothing; its object only reaches the parent through
        /// ProcessAttributes.
        /// </summary>
        protected override void Render(TagHelperOutput output)
        {
        }

        /// <summary>
        /// Does not call the base implementation. When the parent object is a PivotChart, that
        /// chart's FlexChart is replaced with this tag's object; for any other parent, or none, the
        /// cast gives null and nothing is attached.
        /// </summary>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            //get the PivotChart from the parent context
            var pivotChart = parent as PivotChart;
            if (pivotChart != null)
                pivotChart._SetFlexChart(this.TObject);
        }

        /// <summary>
        /// Ignores parent and always builds a PivotFlexChart on the current HtmlHelper.
        /// </summary>
        protected override FlexChart<object> GetObjectInstance(object parent = null)
        {
            return new PivotFlexChart(HtmlHelper);
        }
    }
}
