/*
 * Backs the Manifest page with a class whose ExecuteAsync has an empty body, so the page writes
 * nothing on its own. The helper properties are injected by the Razor page runtime, as their
 * RazorInjectAttribute marks. The typed accessors expose ViewData and its ManifestModel. Because
 * Model goes through ViewData and ViewData goes through PageContext, both need the page context to
 * be set first.
 */
#pragma checksum "d7332b79465b8f500a6cebbdea61bf9078bb9f83" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "/Pages/Manifest.cshtml"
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
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"d7332b79465b8f500a6cebbdea61bf9078bb9f83", @"/Pages/Manifest.cshtml")]
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1b90b5ed82dfff385e27a35e83c9cb70ab9188a6", @"/Pages/_ViewImports.cshtml")]
    public class Pages_Manifest : global::Microsoft.AspNetCore.Mvc.RazorPages.Page
    {
        #pragma warning disable 1998
        /// <summary>
        /// The empty body means no output is produced. Warning 1998 is silenced because the method
        /// is async with no await.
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
        public IHtmlHelper<ManifestModel> Html { get; private set; }
        /// <summary>
        /// Evaluates to null when PageContext is null. The cast only succeeds if the context's
        /// ViewData is typed for ManifestModel.
        /// </summary>
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<ManifestModel> ViewData => (global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<ManifestModel>)PageContext?.ViewData;
        /// <summary>
        /// Reads Model from ViewData without a null check, so it throws NullReferenceException
        /// whenever ViewData is null.
        /// </summary>
        public ManifestModel Model => ViewData.Model;
    }
}
#pragma warning restore 1591
