using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the <see cref="Range" /> class.
    /// </summary>
    [HtmlTargetElement("c1-gauge-range")]
    public class RangeTagHelper : SettingTagHelper<Range>
    {
        private string _collectionName = "Ranges";
        /// <summary>
        /// Gets the name of collection property.
        /// </summary>
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets the maximum value for this <see cref="Range" />.
        /// </summary>
        /// <value>
        /// The max value.
        /// </value>
        public double Max
        {
            // Min and Max both read as 0 when unset, so a range with neither attribute covers no
            // span.
            get { return InnerHelper.GetPropertyValue<double>("Max", 0d); }
            set { InnerHelper.SetPropertyValue("Max", value); }
        }
        /// <summary>
        /// Gets or sets the minimum value for this <see cref="Range" />.
        /// </summary>
        /// <value>
        /// The min value.
        /// </value>
        public double Min
        {
            get { return InnerHelper.GetPropertyValue<double>("Min", 0d); }
            set { InnerHelper.SetPropertyValue("Min", value); }
        }
        /// <summary>
        /// Gets or sets the name of this <see cref="Range" />.
        /// </summary>
        /// <value>
        /// The human-readable name for this <see cref="Range" />.
        /// </value>
        public string Name
        {
            get { return InnerHelper.GetPropertyValue<string>("Name", null); }
            set { InnerHelper.SetPropertyValue("Name", value); }
        }
        /// <summary>
        /// Gets or sets the thickness for a particular <see cref="Range" />.
        /// </summary>
        /// <value>
        /// A value between 0 and 1, where 1 indicates that the <see cref="Range" /> is rendered across the whole gauge.
        /// </value>
        public double Thickness
        {
            // Expected to be between 0 and 1, where 1 spans the whole gauge; the value is not
            // checked here.
            get { return InnerHelper.GetPropertyValue<double>("Thickness", 0d); }
            set { InnerHelper.SetPropertyValue("Thickness", value); }
        }
        /// <summary>
        /// Gets or sets the name of a JavaScript function that is called when a <see cref="Range" />'s properties change.
        /// </summary>
        /// <value>
        /// The name of the JavaScript function.
        /// </value>
        public string PropertyChanged
        {
            // The tag attribute is PropertyChanged, but the value is stored under
            // OnClientPropertyChanged and holds the name of a JavaScript function.
            get { return InnerHelper.GetPropertyValue<string>("OnClientPropertyChanged", null); }
            set { InnerHelper.SetPropertyValue("OnClientPropertyChanged", value); }
        }
        /// <summary>
        /// Gets or sets the color of the range (can be any valid CSS color value).
        /// </summary>
        /// <value>
        /// The color applied to range.
        /// </value>
        public string Color
        {
            // Any CSS color string is passed through without being checked.
            get { return InnerHelper.GetPropertyValue<string>("Color", null); }
            set { InnerHelper.SetPropertyValue("Color", value); }
        }
    }
}
