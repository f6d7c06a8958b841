/*
 * Declares the viewer's script and style bundles as attributed marker classes, and ViewerBase and
 * C1Viewer reference Viewer through their Scripts attribute.
 */
using C1.Web.Mvc.WebResources;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.Viewer.WebResources
{
	[DoNotObfuscateType]
	internal abstract class Definitions
	{
		[Scripts(typeof(Viewer))]
		[Styles(typeof(Viewer))]
        public abstract class All { }
		/// <summary>
		/// The Input and Grid definitions are listed ahead of the Wijmo viewer script and the
		/// shared and MVC viewer scripts.
		/// </summary>
		[Scripts(
			typeof(C1.Web.Mvc.WebResources.Definitions.Input),
			typeof(C1.Web.Mvc.WebResources.Definitions.Grid),
			C1.Web.Mvc.Viewer.ViewerWebResourcesHelper.WijmoJs + "wijmo.viewer",
			C1.Web.Mvc.Viewer.ViewerWebResourcesHelper.Shared + "Viewer",
			C1.Web.Mvc.Viewer.ViewerWebResourcesHelper.Mvc + "Viewer",
			C1.Web.Mvc.Viewer.ViewerWebResourcesHelper.Mvc + "Cast" + ".FlexViewer")]
        public abstract class Viewer : C1.Web.Mvc.WebResources.Definitions.Control { }
	}
}
