// The bundles this assembly lists (all the OLAP controls' scripts and styles): its resource helper's AllScriptOwnerTypes,
// read by the <c1-olap-scripts> bundle tag, asks the assembly for them, and nothing declared them.
using C1.Web.Mvc.WebResources;

[assembly: AssemblyScripts(typeof(C1.Web.Mvc.Olap.WebResources.Definitions.All))]
[assembly: AssemblyStyles(typeof(C1.Web.Mvc.Olap.WebResources.Definitions.All))]
