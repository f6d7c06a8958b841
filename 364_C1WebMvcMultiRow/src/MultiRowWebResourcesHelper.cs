/*
 * Builds dotted resource-name prefixes for the MultiRow client files and lazily gets this
 * assembly's script owner types from WebResourcesHelper, which the scripts builder extension and
 * the scripts tag helper both read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.MultiRow
{
    internal static class MultiRowWebResourcesHelper
    {
        private const string FOLDER_SEPARATOR = ".";
        public const string BASE_ROOT = "C1.AspNetCore.Mvc.MultiRow";
        public const string ROOT = BASE_ROOT + FOLDER_SEPARATOR + "ClientRelease" + FOLDER_SEPARATOR;
        /// <summary>
        /// Each prefix ends with the separator, so Shared is
        /// C1.AspNetCore.Mvc.MultiRow.ClientRelease.Shared. plus a file name.
        /// </summary>
        public const string Shared = ROOT + "Shared" + FOLDER_SEPARATOR;
        public const string Mvc = ROOT + "Mvc" + FOLDER_SEPARATOR;
        public const string Wijmo = ROOT + "Wijmo" + FOLDER_SEPARATOR;
        public const string WijmoJs = Wijmo + "controls" + FOLDER_SEPARATOR;

        /// <summary>
        /// The assembly scan runs on the first Value read, and its result is reused after that.
        /// </summary>
        public static readonly Lazy<IEnumerable<Type>> AllScriptOwnerTypes = new Lazy<IEnumerable<Type>>(() => WebResourcesHelper.GetAssemblyResTypes<AssemblyScriptsAttribute>(typeof(MultiRowWebResourcesHelper).GetTypeInfo().Assembly));
   }
}
