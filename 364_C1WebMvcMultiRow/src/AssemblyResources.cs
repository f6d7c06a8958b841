// The bundles this assembly lists (all the MultiRow grid's scripts and styles): its resource helper's AllScriptOwnerTypes,
// read by ScriptsBuilder's extension and the bundle tag, asks the assembly for them, and nothing declared them.
using C1.Web.Mvc.WebResources;

[assembly: AssemblyScripts(typeof(C1.Web.Mvc.MultiRow.WebResources.Definitions.All))]
[assembly: AssemblyStyles(typeof(C1.Web.Mvc.MultiRow.WebResources.Definitions.All))]
