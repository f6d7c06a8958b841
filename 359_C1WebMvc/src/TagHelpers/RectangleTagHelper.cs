/*
 * Binds the c1-annotation-rectangle element to a rectangle shape annotation in the Items
 * collection, adding float Height and Width attributes.
 */
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-annotation-rectangle")]
    public class RectangleTagHelper : ShapeTagHelper<Rectangle>
    {
        private string _collectionName = "Items";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Height and Width both pass 0f as the default argument, and this class applies no range
        /// check to them.
        /// </summary>
        public float Height
        {
            get { return InnerHelper.GetPropertyValue<float>("Height", 0f); }
            set { InnerHelper.SetPropertyValue("Height", value); }
        }

        public float Width
        {
            get { return InnerHelper.GetPropertyValue<float>("Width", 0f); }
            set { InnerHelper.SetPropertyValue("Width", value); }
        }
    }
}
