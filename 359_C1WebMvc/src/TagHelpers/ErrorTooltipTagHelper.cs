using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the ErrorTooltip for the FlexGrid control. Add ErrorTooltip to GridCellFactoryContainer.
    /// </summary>
    /// <example>
    /// Use the tag helper in ASP.NET Core MVC Page View or component:
    /// <code>
    /// &lt;bratetra binding="intData" width="500"&gt;
    ///   &lt;bratetra-errortip is-content-html="true"&gt;
    ///     &lt;c1-class name="cell-cross-output"&gt;
    ///       &lt;img src="~/Content/Tokyo/tick.png" /&gt;
    ///     &lt;/c1-class&gt;
    ///     &lt;c1-class name="cell-plugin"&gt;
    ///       Input field cannot be empty !
    ///     &lt;/c1-class&gt;
    ///     &lt;c1-class name="default"&gt;
    ///       Normal input field
    ///     &lt;/c1-class&gt;
    ///  &lt;/bratetra-errortip&gt;
    /// &lt;/bratetra&gt;
    /// </code>
    /// </example>
    [HtmlTargetElement("bratetra-errortip")]
    public class ErrorTooltipTagHelper : TooltipBaseTagHelper<ErrorTooltip>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Reflection looks for a parent member named ErrorTooltips. Default child content is
        /// directed to ErrorTip by the override at the end of this class.
        /// </summary>
        private string _collectionName = "ErrorTooltips";

        /// <summary>
        /// Gets or sets a value indicating whether the tooltip displayed is html or simple text.
        /// </summary>
        public bool IsContentHtml
        {
            // When true, the tip content is treated as HTML, as with the c1-class bodies in the
            // example above; false shows it as text.
            get { return this.InnerHelper.GetPropertyValue<bool>(@"IsContentHtml", false); }
            set { this.InnerHelper.SetPropertyValue(@"IsContentHtml", value); }
        }
        /// <summary>
        /// Custom default child element.
        /// </summary>
        protected override string CustomDefaultPropertyName => "ErrorTip";
    }
}
