/*
 * Serves web resources through one MVC action: the r query value is converted to integer keys,
 * which GetActionResult turns into the response.
 */
using System.Web.Mvc;
using System.Web.Routing;
using C1.Web.Mvc;
using C1.Web.Mvc.Finance;
using System.ComponentModel;

namespace C1.Web.Mvc.Finance
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1WebMvcFinanceController : Controller
    {
        public ActionResult WebResources(string r)
        {
            var intKeys = Utils.C1WebMvcControllerHelper.IntsFromResourcesKey(r);
            // The current request and FinanceWebResourcesManager's type go along with the keys.
            return WebResourcesManager.GetActionResult(intKeys, HttpContext.Request, typeof(FinanceWebResourcesManager));
        }
    }
}
