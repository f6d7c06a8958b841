using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the StepOptions class.
    /// </summary>
    [HtmlTargetElement("c1-step-options")]
    public class StepOptionsTagHelper : SettingTagHelper<StepOptions>
    {
        /// <summary>
        /// The collection name is kept as written, with the doubled s.
        /// </summary>
        private string _collectionName = "StepOptionss";
        /// <summary>
        /// Gets the name of collection property.
        /// </summary>
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets a value that indicates where to add additional elements with respect to the step header content.
        /// </summary>
        /// <value>
        /// A value that indicates where to add additional elements with respect to the step header content.
        /// </value>
        public StepPosition Position
        {
            // Reads as Start when unset.
            get { return InnerHelper.GetPropertyValue<StepPosition>("Position", StepPosition.Start); }
            set { InnerHelper.SetPropertyValue("Position", value); }
        }

        /// <summary>
        /// Gets the name of the c1 Property.
        /// </summary>
        /// <value>
        /// The name of the c1 Property.
        /// </value>
        public override string C1Property => "Step";
    }
}
