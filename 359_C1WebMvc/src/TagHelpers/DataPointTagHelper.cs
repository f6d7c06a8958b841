using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents a single point in chart..
    /// </summary>
    [HtmlTargetElement("c1-data-point")]
    public class DataPointTagHelper : SettingTagHelper<DataPoint>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// The parent is searched by reflection for a member named Points, so this must stay in
        /// step with it.
        /// </summary>
        private string _collectionName = "Points";

        /// <summary>
        /// Gets or sets the "x" coordinate of the point.
        /// </summary>
        public object X
        {
            // Typed object so numbers, dates or strings can be given; this helper does no
            // conversion or check on X and Y.
            get { return this.InnerHelper.GetPropertyValue<object>(@"X", null); }
            set { this.InnerHelper.SetPropertyValue(@"X", value); }
        }
        /// <summary>
        /// Gets or sets the "y" coordinate of the point.
        /// </summary>
        public object Y
        {
            get { return this.InnerHelper.GetPropertyValue<object>(@"Y", null); }
            set { this.InnerHelper.SetPropertyValue(@"Y", value); }
        }
    }
}
