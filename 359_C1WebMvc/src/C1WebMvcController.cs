using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Routes as C1WebMvc/WebResources?r=key; this route must match the names used in
    /// C1WebMvcControllerHelper to build resource URLs.
    /// </summary>
    [RouteAttribute("C1WebMvc")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1WebMvcController : Controller
    {
        /// <summary>
        /// Returns web resources by specified resources key.
        /// </summary>
        /// <param name="r">web resources key.</param>
        /// <returns>IActionResult that contains software and style sheets defined in resources key.</returns>
        [HttpGetAttribute]
        [RouteAttribute("WebResources")]
        public IActionResult WebResources(string r)
        {
            // An unreadable key decodes to no ids and yields an empty result.
            return C1WebMvcControllerHelper.GetActionResult(C1WebMvcControllerHelper.IntsFromResourcesKey(r), HttpContext.Request);
        }
    }
}
