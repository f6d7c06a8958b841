/*
 * Maps c1-ean8 markup to an Ean8 control, adding nothing beyond EanBaseTagHelper.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Razor runs this TagHelper for each c1-ean8 element.
    /// </summary>
    [HtmlTargetElement("c1-ean8")]
    public class Ean8TagHelper : EanBaseTagHelper<Ean8>
    {
    }
}
