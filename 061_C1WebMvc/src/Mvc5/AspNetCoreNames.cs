// The few ASP.NET Core names that 359_C1WebMvc's copies of this assembly's classes use where MVC 5 has its own:
// the view's HTML helper (and its static helpers) is MVC 5's HtmlHelper, its URL helper MVC 5's UrlHelper, and the Core namespaces those files import hold
// nothing here.
// This lets each class build once from 359's copy for both hosts; a file that needs more of ASP.NET Core stays out.
global using IHtmlHelper = System.Web.Mvc.HtmlHelper;
global using HtmlHelper = System.Web.Mvc.HtmlHelper;
global using IUrlHelper = System.Web.Mvc.UrlHelper;

namespace Microsoft.AspNetCore.Html { }
namespace Microsoft.AspNetCore.Mvc { }
namespace Microsoft.AspNetCore.Mvc.Rendering { }
namespace Microsoft.AspNetCore.Mvc.ViewFeatures { }
