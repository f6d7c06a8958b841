using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarOmnidirectional"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1-data-bar-omnidirectional")]
    public partial class Gs1DataBarOmnidirectionalTagHelper : Gs1DataBarBaseTagHelper<Gs1DataBarOmnidirectional>
    {
    }
}
