/*
 * Maps the c1-flex-chart-williams-r Razor element to a WilliamsR indicator over untyped object
 * data, with Period inherited from the base helper.
 */
using C1.Web.Mvc;
using C1.Web.Mvc.TagHelpers;

using Microsoft.AspNetCore.Razor.Runtime.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Finance.TagHelpers
{
    /// <summary>
    /// Tag helper for adding financials to the FlexChart.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart-williams-r")]
    public class WilliamsRTagHelper : SingleOverlayIndicatorBaseTagHelper<object, WilliamsR<object>>
    {
        private string _collectionName = "Series";
        /// <summary>
        /// Returns "Series", the same name the base class already reports.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
    }
}
