/*
 * Backs the Export page with a class whose ExecuteAsync writes nothing, so the page adds no markup
 * of its own. Its helper properties are marked for injection by the Razor page runtime. The typed
 * ViewData and Model accessors expose the page's ExportModel. Model reads through ViewData, and
 * ViewData reads through PageContext, so both work only after the framework has set the page
 * context.
 */
#pragma checksum "4ee32fadd754c3ac4c2ee2d49ed4b679b3d8869b" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "/Pages/Export.cshtml"
#pragma checksum "1b90b5ed82dfff385e27a35e83c9cb70ab9188a6" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "/Pages/_ViewImports.cshtml"
#pragma warning disable 1591
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewComponents;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Html;
using System.Linq.Expressions;
using C1.DataEngine.Workbench;
using C1.DataEngine.Workbench.Pages;
namespace C1.DataEngine.Workbench.Pages
{
#nullable restore
#nullable disable
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"4ee32fadd754c3ac4c2ee2d49ed4b679b3d8869b", @"/Pages/Export.cshtml")]
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1b90b5ed82dfff385e27a35e83c9cb70ab9188a6", @"/Pages/_ViewImports.cshtml")]
    public class Pages_Export : global::Microsoft.AspNetCore.Mvc.RazorPages.Page
    {
        #pragma warning disable 1998
        /// <summary>
        /// The body is empty, so rendering emits nothing. Warning 1998 is suppressed because the
        /// method is async without any await.
        /// </summary>
        public override async Task ExecuteAsync()
        {
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<ExportModel> Html { get; private set; }
        /// <summary>
        /// The cast assumes the context's ViewData is typed for ExportModel. The null-conditional
        /// yields null when PageContext is unset.
        /// </summary>
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<ExportModel> ViewData => (global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<ExportModel>)PageContext?.ViewData;
        /// <summary>
        /// There is no null check on ViewData, so reading Model throws NullReferenceException when
        /// PageContext is null.
        /// </summary>
        public ExportModel Model => ViewData.Model;
    }
}
#pragma warning restore 1591
