// The bundles this assembly lists (all the financial chart's scripts and styles): its resource helper's AllScriptOwnerTypes,
// read by ScriptsBuilder's extension and the bundle tag, asks the assembly for them, and nothing declared them.
using C1.Web.Mvc.WebResources;

[assembly: AssemblyScripts(typeof(C1.Web.Mvc.Finance.WebResources.Definitions.All))]
[assembly: AssemblyStyles(typeof(C1.Web.Mvc.Finance.WebResources.Definitions.All))]
