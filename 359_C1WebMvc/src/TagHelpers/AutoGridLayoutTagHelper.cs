/*
 * Binds the c1-auto-grid-layout element to an AutoGridLayout, letting only c1-auto-grid-group
 * elements nest directly inside it.
 */
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-auto-grid-layout")]
    [RestrictChildren("c1-auto-grid-group")]
    public class AutoGridLayoutTagHelper : GridLayoutTagHelper<AutoGridLayout>
    {
        /// <summary>
        /// Returned as CollectionName; this class never reassigns it.
        /// </summary>
        private string _collectionName = "AutoGridLayouts";
        /// <summary>
        /// Gets a string.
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
