/*
 * Binds the c1-flex-chart-parameterfunction element to a parametric function series kept in the
 * Series collection, exposing its x and y functions as string attributes.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-flex-chart-parameterfunction")]
    public class ParametricFunctionSeriesTagHelper : FunctionSeriesTagHelper<object, ParametricFunctionSeries<object>>
    {
        private string _collectionName = "Series";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// XFunc and YFunc are stored as plain strings with null as the default argument, and
        /// nothing here parses or checks them.
        /// </summary>
        public string XFunc
        {
            get { return InnerHelper.GetPropertyValue<string>("XFunc", null); }
            set { InnerHelper.SetPropertyValue("XFunc", value); }
        }

        public string YFunc
        {
            get { return InnerHelper.GetPropertyValue<string>("YFunc", null); }
            set { InnerHelper.SetPropertyValue("YFunc", value); }
        }
    }
}
