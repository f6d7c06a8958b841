/*
 * Backs the Metadata page with a class whose ExecuteAsync does nothing, so the page contributes no
 * markup itself. Its helper properties carry RazorInjectAttribute and are filled by the page
 * runtime's injection. ViewData and Model are typed accessors over the page's MetadataModel. Model
 * goes through ViewData, which goes through PageContext, so both are valid only once the framework
 * assigns the page context.
 */
#pragma checksum "edd121c87892998a0e4b22edfab87d7362cdbaf7" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "/Pages/Metadata.cshtml"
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
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"edd121c87892998a0e4b22edfab87d7362cdbaf7", @"/Pages/Metadata.cshtml")]
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1b90b5ed82dfff385e27a35e83c9cb70ab9188a6", @"/Pages/_ViewImports.cshtml")]
    public class Pages_Metadata : global::Microsoft.AspNetCore.Mvc.RazorPages.Page
    {
        #pragma warning disable 1998
        /// <summary>
        /// Rendering writes nothing because the body is empty. The 1998 suppression is there
        /// because async is used without await.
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
        public IHtmlHelper<MetadataModel> Html { get; private set; }
        /// <summary>
        /// Null when PageContext is unset, and the cast expects ViewData typed for MetadataModel.
        /// </summary>
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<MetadataModel> ViewData => (global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<MetadataModel>)PageContext?.ViewData;
        /// <summary>
        /// Throws NullReferenceException when ViewData is null, because Model is read from it
        /// without a check.
        /// </summary>
        public MetadataModel Model => ViewData.Model;
    }
}
#pragma warning restore 1591
