/*
 * Binds the c1-split-layout element to a split layout stored under SplitLayouts, with an
 * Orientation attribute whose default argument is Horizontal.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-split-layout")]
    public class SplitLayoutTagHelper : LayoutBaseTagHelper<SplitLayout>
    {
        protected override string CollectionName => _collectionName;
        private string _collectionName = "SplitLayouts";

        public LayoutOrientation Orientation
        {
            get { return InnerHelper.GetPropertyValue<LayoutOrientation>("Orientation", LayoutOrientation.Horizontal); }
            set { InnerHelper.SetPropertyValue("Orientation", value); }
        }
    }
}
