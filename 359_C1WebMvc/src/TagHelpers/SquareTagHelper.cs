/*
 * Binds the c1-annotation-square element to a square shape annotation in the Items collection,
 * with one float Length attribute whose default argument is 0f.
 */
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-annotation-square")]
    public class SquareTagHelper : ShapeTagHelper<Square>
    {
        private string _collectionName = "Items";
        protected override string CollectionName => _collectionName;

        public float Length
        {
            get { return InnerHelper.GetPropertyValue<float>("Length", 0f); }
            set { InnerHelper.SetPropertyValue("Length", value); }
        }
    }
}
