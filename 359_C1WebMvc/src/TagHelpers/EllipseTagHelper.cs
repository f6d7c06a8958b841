using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents an ellipse on the chart template, specified by its center point, 
    /// width, and height.
    /// </summary>
    [HtmlTargetElement("c1-annotation-ellipse")]
    public class EllipseTagHelper: ShapeTagHelper<Ellipse>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Reflection looks for a parent member called Items.
        /// </summary>
        private string _collectionName = "Items";

        /// <summary>
        /// Gets or sets the Height of the ellipse.
        /// </summary>
        public float Height
        {
            // Zero is the fallback when no height is given. Negative sizes are not rejected here,
            // and Width behaves the same.
            get { return this.InnerHelper.GetPropertyValue<float>(@"Height", 0f); }
            set { this.InnerHelper.SetPropertyValue(@"Height", value); }
        }
        /// <summary>
        /// Gets or sets the width of the ellipse.
        /// </summary>
        public float Width
        {
            get { return this.InnerHelper.GetPropertyValue<float>(@"Width", 0f); }
            set { this.InnerHelper.SetPropertyValue(@"Width", value); }
        }
    }
}
