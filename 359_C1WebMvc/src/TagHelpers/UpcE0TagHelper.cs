#if !GRAPECITY
using C1.Web.Mvc.Barcode;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-upc-e0")]
    public class UpcE0TagHelper: UpcBaseTagHelper<UpcE0>
    {
    }
}
#endif
