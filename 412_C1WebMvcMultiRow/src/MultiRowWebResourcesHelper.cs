/*
 * Builds the embedded-resource name prefixes for this assembly's client files by joining
 * dot-separated segments; for example, WijmoJs becomes
 * C1.Web.Mvc.MultiRow.ClientRelease.Wijmo.controls.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Web;
using C1.Util;
using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.MultiRow {
	internal static class MultiRowWebResourcesHelper {
		private const string FOLDER_SEPARATOR = ".";
		public const string BASE_ROOT = "C1.Web.Mvc.MultiRow";
		public const string ROOT = BASE_ROOT + ".ClientRelease" + FOLDER_SEPARATOR;

		public const string Shared = ROOT + "Shared" + FOLDER_SEPARATOR;


		public const string Mvc = ROOT + "Mvc" + FOLDER_SEPARATOR;

		public const string Wijmo = ROOT + "Wijmo" + FOLDER_SEPARATOR;
		public const string WijmoJs = Wijmo + "controls" + FOLDER_SEPARATOR;
		/// <summary>
		/// A Lazy built from a factory defaults to thread-safe single initialization, so concurrent
		/// first uses run the assembly scan only once.
		/// </summary>
		public static readonly Lazy<IEnumerable<Type>> AllScriptOwnerTypes = new Lazy<IEnumerable<Type>>(() => WebResourcesHelper.GetAssemblyResTypes<AssemblyScriptsAttribute>(typeof(MultiRowWebResourcesHelper).Assembly));

	}
}
