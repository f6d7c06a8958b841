using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Razor.Hosting;
using C1.DataEngine.Workbench.Pages;

// What the Razor build writes beside compiled pages: each page's registration under its .cshtml path, and the
// factory that lets an application find the pages in this assembly (AddApplicationPart).
[assembly: ProvideApplicationPartFactory("Microsoft.AspNetCore.Mvc.ApplicationParts.ConsolidatedAssemblyApplicationPartFactory, Microsoft.AspNetCore.Mvc.Razor")]
[assembly: RazorCompiledItem(typeof(Pages_Index), "mvc.1.0.razor-page", "/Pages/Index.cshtml")]
[assembly: RazorCompiledItem(typeof(Pages_Export), "mvc.1.0.razor-page", "/Pages/Export.cshtml")]
[assembly: RazorCompiledItem(typeof(Pages_Layout), "mvc.1.0.razor-page", "/Pages/Layout.cshtml")]
[assembly: RazorCompiledItem(typeof(Pages_Manifest), "mvc.1.0.razor-page", "/Pages/Manifest.cshtml")]
[assembly: RazorCompiledItem(typeof(Pages_Metadata), "mvc.1.0.razor-page", "/Pages/Metadata.cshtml")]

namespace C1.DataEngine.Workbench
{
    // The page models that the compiled pages are typed for (their @model); the pages call none of their members.
    public class IndexModel : PageModel { }
    public class ExportModel : PageModel { }
    public class LayoutModel : PageModel { }
    public class ManifestModel : PageModel { }
    public class MetadataModel : PageModel { }
}
