// The bundles this assembly lists (all its controls' scripts and styles): the Styles component and the extension
// assemblies read them through WebResourcesHelper.GetAssemblyResTypes, and nothing declared them.
using C1.Web.Mvc.WebResources;

[assembly: AssemblyScripts(typeof(Definitions.All))]
[assembly: AssemblyStyles(typeof(Definitions.All))]
