/*
 * Emits every script held by the request's deferred-scripts manager at the point where this
 * component renders its startup script, and does nothing when deferral is off.
 */
using System.IO;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// internal class.
    /// </summary>
    internal class DeferredScripts : Component
    {
        public DeferredScripts(IHtmlHelper helper)
            : base(helper)
        {
        }

        /// <summary>
        /// False keeps this component itself out of deferral; Flush drops such components instead
        /// of rendering them.
        /// </summary>
        internal override bool SupportDeferredScripts
        {
            get
            {
                return false;
            }
        }

        protected override void RegisterStartupScript(TextWriter writer)
        {
            DeferredScriptsManager manager = HttpContext.GetDeferredScriptsManager();
            if (manager == null)
            {
                return;
            }
            manager.Flush(writer);
        }
    }
}
