using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Shared label settings for chart data labels. DataLabelTagHelper derives from it and
    /// overrides CollectionName.
    /// </summary>
    public class DataLabelBaseTagHelper<TControl> : SettingTagHelper<TControl>
        where TControl : DataLabelBase
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        private string _collectionName = "DataLabelBases";

        /// <summary>
        /// Gets or sets the text to display in the data label.
        /// </summary>
        public string Content
        {
            get { return this.InnerHelper.GetPropertyValue<string>(@"Content", null); }
            set { this.InnerHelper.SetPropertyValue(@"Content", value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the data label that border are visible.
        /// </summary>
        public bool Border
        {
            get { return this.InnerHelper.GetPropertyValue<bool>(@"Border", false); }
            set { this.InnerHelper.SetPropertyValue(@"Border", value); }
        }
        /// <summary>
        /// Gets or sets the name of a JavaScript function to be called prior to each data label rendering.
        /// </summary>
        public string Rendering
        {
            // The helper property is Rendering, but the value is stored under the
            // OnClientRendering key. Renaming the property must keep that key.
            get { return this.InnerHelper.GetPropertyValue<string>(@"OnClientRendering", null); }
            set { this.InnerHelper.SetPropertyValue(@"OnClientRendering", value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether a connecting line is needed between labels and points.
        /// </summary>
        /// <remarks>
        /// This property can be used for connecting line between labels and points.
        /// It works only if <see cref="LabelPosition"/> is not <c>C1.Web.Mvc.Chart.LabelPosition.Center</c>.
        /// </remarks>
        public bool ConnectingLine
        {
            get { return this.InnerHelper.GetPropertyValue<bool>(@"ConnectingLine", false); }
            set { this.InnerHelper.SetPropertyValue(@"ConnectingLine", value); }
        }
        /// <summary>
        /// Gets or sets the distance from the bounding box edge to the text in the data label.
        /// </summary>
        public double Offset
        {
            // Zero is the fallback when no offset attribute is given.
            get { return this.InnerHelper.GetPropertyValue<double>(@"Offset", 0); }
            set { this.InnerHelper.SetPropertyValue(@"Offset", value); }
        }
    }
}
