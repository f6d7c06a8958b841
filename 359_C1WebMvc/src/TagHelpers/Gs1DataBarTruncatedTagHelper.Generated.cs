using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarTruncated"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1-data-bar-truncated")]
    public partial class Gs1DataBarTruncatedTagHelper : Gs1DataBarBaseTagHelper<Gs1DataBarTruncated>
    {
    }
}
