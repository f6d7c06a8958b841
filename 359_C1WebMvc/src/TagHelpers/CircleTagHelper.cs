using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Defines a circular annotation for a chart.
    /// </summary>
    [HtmlTargetElement("c1-annotation-circle")]
    public class CircleTagHelper : ShapeTagHelper<Circle>
    {

        #region ** services, C1 parent

        /// <summary>
        /// Name of appropriate FlexChart collection.
        /// </summary>
        /// <value>Value of "Items".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Circles are added to the annotation layer's "Items" collection.
        /// </summary>
        private string _collectionName = "Items";

        #endregion

        /// <summary>
        /// Gets or sets the radius in pixels.
        /// Setting this property ensures that the circle stays fixed on the screen when zooming or panning the chart.
        /// Default value is 0, which causes <see cref="Circle"/> to fit into FlexChart content rect.
        /// </summary>
        public float Radius
        {
            get
            {
                // 0 when unset, which makes the circle fit the chart content area instead of using
                // a fixed pixel size.
                return InnerHelper.GetPropertyValue<float>(nameof(Radius));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Radius), value);
            }
        }
    }
}
