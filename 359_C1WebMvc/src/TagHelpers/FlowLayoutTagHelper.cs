using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FlowLayoutTagHelper
    /// </summary>
    [HtmlTargetElement("c1-flow-layout")]
    [RestrictChildren("c1-flow-tile")]
    public class FlowLayoutTagHelper : LayoutBaseTagHelper<FlowLayout>
    {
        /// <summary>
        /// Layouts are filed under FlowLayouts, while their tiles use Items. Only c1-flow-tile
        /// elements may appear inside this element.
        /// </summary>
        private string _collectionName = "FlowLayouts";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets the direction that tiles in <see cref="FlowLayout"/> are
        /// arranged in. 
        /// This is a dependency property.
        /// </summary>
        public FlowDirection Direction
        {
            // LeftToRight is the direction read back when the attribute was never set.
            get { return InnerHelper.GetPropertyValue<FlowDirection>(nameof(Direction), FlowDirection.LeftToRight); }
            set { InnerHelper.SetPropertyValue(nameof(Direction), value); }
        }
    }
}
