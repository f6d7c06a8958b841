// The few MVC 5 names that 062's copies of the FlexSheet's sheet and filter classes (linked here) use where ASP.NET Core
// has its own: the view's HTML helper and the writer of the startup scripts; the MVC 5 namespaces they import hold
// nothing here (as 061's Mvc5/AspNetCoreNames.cs maps the other way). C1.JsonNet.Serialization, which they import
// too, holds nothing in either host.
global using HtmlHelper = Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper;
global using HtmlTextWriter = System.IO.TextWriter;

namespace System.Web.Mvc { }
namespace System.Web.UI { }
namespace System.Web.UI.WebControls { }
namespace C1.JsonNet.Serialization { }
