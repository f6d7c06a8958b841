using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarLimited"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1-data-bar-limited")]
    public partial class Gs1DataBarLimitedTagHelper : Gs1DataBarBaseTagHelper<Gs1DataBarLimited>
    {
    }
}
