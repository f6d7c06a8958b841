/*
 * Binds the c1-annotation-polygon element to a polygon annotation in the Items collection;
 * c1-data-point is the only child tag allowed.
 */
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-annotation-polygon")]
    [RestrictChildren("c1-data-point", new string[] { })]
    public class PolygonTagHelper : ShapeTagHelper<Polygon>
    {
        private string _collectionName = "Items";
        protected override string CollectionName => _collectionName;
    }
}
