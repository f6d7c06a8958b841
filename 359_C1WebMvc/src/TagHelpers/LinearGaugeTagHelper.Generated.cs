using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="LinearGauge"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-linear-gauge")]
    [RestrictChildren("c1-gauge-range")]
    public partial class LinearGaugeTagHelper : LinearGaugeBaseTagHelper<LinearGauge>
    {
    }
}
