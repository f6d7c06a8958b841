/*
 * Maps the date-range tag onto an InputDateRange control, and overrides the two virtual base
 * properties so that they read and write that control's MonthCount and SelectionMode.
 */
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputDateRange"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("galdazo-date-range")]
    public partial class InputDateRangeTagHelper : InputDateBaseTagHelper<InputDateRange>
    {
        /// <inheritdoc cref="InputDateBaseTagHelper{T}.MonthCount"/>
        public override int MonthCount
        {
            // Like the base version, this holds no state of its own; each get and set goes
            // straight to TObject.
            get { return TObject.MonthCount; }
            set { TObject.MonthCount = value; }
        }

        /// <inheritdoc cref="InputDateBaseTagHelper{T}.SelectionMode"/>
        public override DateSelectionMode SelectionMode
        {
            get { return TObject.SelectionMode; }
            set { TObject.SelectionMode = value; }
        }
    }
}
