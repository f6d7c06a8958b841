/*
 * Lets a controller or Razor page switch deferred scripts on or off for the current request. Both
 * extensions pass the request's HttpContext and the flag to DeferredScriptsHelper. Because enable
 * defaults to true, calling without an argument turns the feature on.
 */
using C1.Web.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;

namespace Microsoft.AspNetCore.Mvc
{
    public static class ControllerExtension
    {
        public static void C1EnableDeferredScripts(this Controller controller, bool enable = true)
        {
            DeferredScriptsHelper.SetEnableDeferredScripts(controller.ControllerContext.HttpContext, enable);
        }
    }

    public static class RazorPageExtensions
    {
        public static void C1EnableDeferredScripts(this IRazorPage viewPage, bool enable = true)
        {
            DeferredScriptsHelper.SetEnableDeferredScripts(viewPage.ViewContext.HttpContext, enable);
        }
    }
}
