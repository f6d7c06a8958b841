/*
 * Backs the Layout page with a class whose ExecuteAsync is empty, so the page writes no markup
 * itself. Its helper properties are set through RazorInjectAttribute injection rather than a
 * constructor. The typed ViewData and Model accessors expose a LayoutModel. Model depends on
 * ViewData, which depends on PageContext, so neither can be used before the page context is
 * assigned.
 */
#pragma checksum "5ee562bbefc2d89649aeda3eeab343e66ee6f7c1" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "/Pages/Layout.cshtml"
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
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"5ee562bbefc2d89649aeda3eeab343e66ee6f7c1", @"/Pages/Layout.cshtml")]
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1b90b5ed82dfff385e27a35e83c9cb70ab9188a6", @"/Pages/_ViewImports.cshtml")]
    public class Pages_Layout : global::Microsoft.AspNetCore.Mvc.RazorPages.Page
    {
        #pragma warning disable 1998
        /// <summary>
        /// With no statements in the body, rendering this page produces no output. The 1998
        /// suppression covers async without await.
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
        public IHtmlHelper<LayoutModel> Html { get; private set; }
        /// <summary>
        /// The null-conditional makes this null without a PageContext, and the cast requires
        /// ViewData typed for LayoutModel.
        /// </summary>
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<LayoutModel> ViewData => (global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<LayoutModel>)PageContext?.ViewData;
        /// <summary>
        /// Dereferences ViewData directly, so it throws NullReferenceException if PageContext was
        /// never set.
        /// </summary>
        public LayoutModel Model => ViewData.Model;
    }
}
#pragma warning restore 1591
