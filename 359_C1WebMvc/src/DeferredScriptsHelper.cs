using Microsoft.AspNetCore.Http;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides extension technology for <see cref="HttpContext"/> used to add context item.
    /// </summary>
    internal static class DeferredScriptsHelper
    {
        /// <summary>
        /// Set <paramref name="context"/> whether enable deferred scripts.
        /// </summary>
        /// <param name="context">The specified <see cref="HttpContext"/>.</param>
        /// <param name="enable">If true, enable; otherwise, disable.</param>
        public static void SetEnableDeferredScripts(this HttpContext context, bool enable)
        {
            // The per-request setting overrides the global DeferredScriptsManager.Global value.
            context.SetContextItem(DeferredScriptsManager.GlobalKey, enable);
        }

        /// <summary>
        /// Indicates whether <paramref name="context"/> has enabled deferred scripts.
        /// </summary>
        /// <param name="context">The specified <see cref="HttpContext"/>.</param>
        /// <returns>True if the specified <paramref name="context"/> has enabled deferred scripts; otherwise, false.</returns>
        public static bool GetEnableDeferredScripts(this HttpContext context)
        {
            // A stored value that is not a bool is ignored and the global setting applies.
            if (context.ContainsContextItem(DeferredScriptsManager.GlobalKey))
            {
                var enable = context.GetContextItem(DeferredScriptsManager.GlobalKey);
                if (enable is bool)
                {
                    return (bool)enable;
                }
            }
            
            return DeferredScriptsManager.Global;
        }

        /// <summary>
        /// Gets the <see cref="DeferredScriptsManager"/> object for the specified <paramref name="context"/>.
        /// </summary>
        /// <param name="context">The specified <see cref="HttpContext"/>.</param>
        /// <returns>A <see cref="DeferredScriptsManager"/> object.</returns>
        public static DeferredScriptsManager GetDeferredScriptsManager(this HttpContext context)
        {
            // Creates and stores a manager for the request on first call; returns null when
            // deferral is off.
            return DeferredScriptsManager.Get(context);
        }
    }
}
