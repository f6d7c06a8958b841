#if !GRAPECITY
using C1.Web.Mvc.Barcode;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-upc-a")]
    public class UpcATagHelper: UpcBaseTagHelper<UpcA>
    {
    }
}
#endif
