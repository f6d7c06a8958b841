using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc.WebResources
{
    /// <summary>
    /// Finds the controls' script and style resources; written from its callers. Only the member that the
    /// resource locations and the extension assemblies use are here: the members that list, key and serve resources (GetResKey, GetOwnerTypeKeys,
    /// GetTypeResources, ...) are named by WebResourcesManagerBase, ScriptsBuilder and C1WebMvcControllerHelper, which
    /// stay out of the build with them (README), as the scripts they serve stand in no part.
    /// </summary>
    internal static class WebResourcesHelper
    {
        /// <summary>
        /// Gets the assembly that holds the resources by default.
        /// </summary>
        public static Assembly Assembly
        {
            get { return typeof(WebResourcesHelper).Assembly; }
        }

        /// <summary>
        /// Gets the types whose resources an assembly lists (its AssemblyScripts or AssemblyStyles attributes).
        /// </summary>
        public static IEnumerable<Type> GetAssemblyResTypes<TAttribute>(Assembly assembly) where TAttribute : AssemblyResAttribute
        {
            return assembly.GetCustomAttributes<TAttribute>().SelectMany(a => a.Dependencies).ToList();
        }
    }
}
