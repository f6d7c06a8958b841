/*
 * Extends the c1-scripts tag so that its only allowed child is c1-olap-scripts.
 */
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    [RestrictChildren("c1-olap-scripts")]
    [HtmlTargetElement("c1-scripts")]
    public class ScriptsTagHelper : C1.Web.Mvc.TagHelpers.ScriptsTagHelper
    {
    }
}
