/*
 * Abstract base for annotation shapes held in the Items collection. It adds only a string Content
 * attribute, with null as the default argument, which Polygon, Rectangle and Square inherit.
 */
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    public abstract class ShapeTagHelper<TControl> : AnnotationBaseTagHelper<TControl> where TControl : Shape
    {
        private string _collectionName = "Items";
        protected override string CollectionName => _collectionName;

        public string Content
        {
            get { return InnerHelper.GetPropertyValue<string>("Content", null); }
            set { InnerHelper.SetPropertyValue("Content", value); }
        }
    }
}
