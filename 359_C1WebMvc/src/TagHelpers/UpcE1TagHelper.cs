#if !GRAPECITY
using C1.Web.Mvc.Barcode;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-upc-e1")]
    public class UpcE1TagHelper: UpcBaseTagHelper<UpcE1>
    {
    }
}
#endif
