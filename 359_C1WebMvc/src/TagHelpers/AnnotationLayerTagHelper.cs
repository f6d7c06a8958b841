using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// RestrictChildren limits the layer's body to the listed annotation tags, so Razor rejects any
    /// other child element at compile time.
    /// </summary>
    [HtmlTargetElement("c1-annotation-layer")]
    [RestrictChildren("c1-annotation-text", "c1-annotation-rectangle", "c1-annotation-circle", "c1-annotation-square",
        "c1-annotation-line", "c1-annotation-ellipse", "c1-annotation-image", "c1-annotation-polygon")]
    public class AnnotationLayerTagHelper : ExtenderTagHelper<AnnotationLayer<object>>
    {
        /// <summary>
        /// The layer is registered in the parent chart's "Extenders" collection, not as a normal
        /// child setting.
        /// </summary>
        private string _collectionName = "Extenders";
        /// <summary>
        /// Gets a string containing the name of the collection that contains the child extenders associated with the chart.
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
