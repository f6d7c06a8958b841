/*
 * Holds the resource-name prefixes for this assembly's embedded client files and a lazily built
 * list of its script-owner types. Each prefix ends in a dot, so a bare file name can be appended,
 * as Definitions does with WijmoJs + "wijmo.chart.finance".
 */
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Finance
{
    internal static class FinanceWebResourcesHelper
    {
        private const string FolderSeparator = ".";

        public const string BaseRoot = "C1.Web.Mvc.Finance";
        public const string Root = "C1.Web.Mvc.Finance.ClientRelease.";

        public const string Shared = "C1.Web.Mvc.Finance.ClientRelease.Shared.";
        public const string Mvc = "C1.Web.Mvc.Finance.ClientRelease.Mvc.";

        public const string Wijmo = "C1.Web.Mvc.Finance.ClientRelease.Wijmo.";
        public const string WijmoJs = "C1.Web.Mvc.Finance.ClientRelease.Wijmo.controls.";

        /// <summary>
        /// The assembly scan runs once, on the first read of Value, and later reads reuse that
        /// result.
        /// </summary>
        public static readonly Lazy<IEnumerable<Type>> AllScriptOwnerTypes = new Lazy<IEnumerable<Type>>(
            () => C1.Web.Mvc.WebResources.WebResourcesHelper.GetAssemblyResTypes<C1.Web.Mvc.WebResources.AssemblyScriptsAttribute>(typeof(FinanceWebResourcesHelper).Assembly));
    }
}
