/*
 * Binds the c1-annotation-text element to a text annotation in the Items collection. Its string
 * Content attribute matches the one on shapes, though this helper derives from the annotation base
 * and not from the shape helper.
 */
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-annotation-text")]
    public class TextTagHelper : AnnotationBaseTagHelper<Text>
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
