/*
 * Builds dotted name prefixes for the viewer's embedded client resources and lazily collects this
 * assembly's script owner types once. ScriptsBuilderExtension.FlexViewer adds those types to a
 * scripts builder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Web.Mvc.WebResources;
using System.Web.Mvc;

namespace C1.Web.Mvc.Viewer
{
    internal static class ViewerWebResourcesHelper
    {
        private const string FOLDER_SEPARATOR = ".";

        public const string BASE_ROOT = "C1.Web.Mvc.Viewer";
        public const string ROOT = BASE_ROOT + ".ClientRelease" + FOLDER_SEPARATOR;
        public const string Shared = ROOT + "Shared" + FOLDER_SEPARATOR;
        public const string Mvc = ROOT + "Mvc" + FOLDER_SEPARATOR;
        public const string Wijmo = ROOT + "Wijmo" + FOLDER_SEPARATOR;
        /// <summary>
        /// Each prefix ends with the separator, so WijmoJs is
        /// "C1.Web.Mvc.Viewer.ClientRelease.Wijmo.controls." and callers append only a resource
        /// name.
        /// </summary>
        public const string WijmoJs = Wijmo + "controls" + FOLDER_SEPARATOR;

		public static readonly Lazy<IEnumerable<Type>> AllScriptOwnerTypes = new Lazy<IEnumerable<Type>>(() => WebResourcesHelper.GetAssemblyResTypes<AssemblyScriptsAttribute>(typeof(ViewerWebResourcesHelper).GetTypeInfo().Assembly));
    }
}
