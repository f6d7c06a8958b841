using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-pager&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-pager")]
    public class PagerTagHelper : ControlTagHelper<Pager>
    {
        /// <summary>
        /// Gets or sets the attribute's value with the FlexGrid control's id.
        /// </summary>
        public string Owner
        {
            get
            {
                // The owner is the id of the grid the pager drives, passed to the control as text.
                return TObject.Owner;
            }
            set
            {
                TObject.Owner = value;
            }
        }
    }
}
