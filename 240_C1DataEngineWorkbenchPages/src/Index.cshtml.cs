/*
 * Renders the workbench start page. It writes a fixed heading with a link, a recent-workspaces
 * list holding one placeholder row, a script element whose src is resolved by the URL resolution
 * tag helper, and an inline script that rebuilds the list in the browser. ExecuteAsync writes
 * these in that order. It wraps the script element in a Begin/End tag-helper scope so the helper
 * can rewrite the element before it is written. The inline script calls GetRecentFiles and
 * MaybeRemoveFile, which this page's markup does not define, so they must already exist globally
 * when it runs.
 */
#pragma checksum "d27c1554a166915d6cd942a8c07dcd5c9c5d6ad1" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "/Pages/Index.cshtml"
#pragma checksum "1b90b5ed82dfff385e27a35e83c9cb70ab9188a6" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "/Pages/_ViewImports.cshtml"
#pragma warning disable 1591
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewComponents;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Html;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using C1.DataEngine.Workbench;
using C1.DataEngine.Workbench.Pages;
namespace C1.DataEngine.Workbench.Pages
{
#nullable restore
#nullable disable
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"d27c1554a166915d6cd942a8c07dcd5c9c5d6ad1", @"/Pages/Index.cshtml")]
[global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"1b90b5ed82dfff385e27a35e83c9cb70ab9188a6", @"/Pages/_ViewImports.cshtml")]
    public class Pages_Index : global::Microsoft.AspNetCore.Mvc.RazorPages.Page
    {
        /// <summary>
        /// Holds the context of the tag-helper element currently being processed. Begin sets it and
        /// End replaces it in ExecuteAsync.
        /// </summary>
        global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper;
        /// <summary>
        /// Runs every tag helper added to an execution context. One instance serves the whole page.
        /// </summary>
        global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        string __tagHelperStringValueBuffer;
        global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created lazily on first use. It takes the page's writing-scope callbacks so tag-helper
        /// child content can be captured in its own buffer.
        /// </summary>
        global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// A shared, immutable src attribute. The ~/ prefix is app-relative, so the resolution
        /// helper turns it into, for example, /js/RecentFiles.js when the app runs at the site
        /// root.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("src", new global::Microsoft.AspNetCore.Html.HtmlString("~/js/RecentFiles.js"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #pragma warning disable 1998
        public override async Task ExecuteAsync()
        {
            // The title is stored under the Title key rather than written, so other views sharing
            // this request's ViewData can read it.
            ViewData["Title"] = "C1DataEngine Workbench";
            // The list with id recent starts with a no-workspaces row. The inline script replaces
            // that row only when files exist, so otherwise it stays.
            WriteLiteral("<h1>Get Started</h1>\r\n<div>\r\n    <a class=\"nav-link\" href=\"/Redirect?url=https://blog.vendor.example/re-introducing-data-engine-for-dot-net-core\">\r\n    <span class=\'h5\'>Blog: (Re-)Introducing DataEngine for .NET Core</span>\r\n    </a>\r\n</div>\r\n\r\n<h1>Recent Workspaces</h1>\r\n<dl id=\"recent\" class=\"row recent-row\">\r\n    <dt class=\"col-sm-10\">There are no recent workspaces.</dt>\r\n    <dd class=\"col-sm-2\">&nbsp;</dd>\r\n</dl>\r\n\r\n");
            // Opens a scope for a script element with both start and end tags. The string
            // identifies this tag-helper site, and the empty delegate means the element has no
            // child content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "d27c1554a166915d6cd942a8c07dcd5c9c5d6ad14035", async() => {
            }
            );
            // The URL resolution helper must be added before running, or the ~/ src would be
            // written unresolved.
            __Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.Razor.TagHelpers.UrlResolutionTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_Razor_TagHelpers_UrlResolutionTagHelper);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // Child content is set here only when no helper has already modified it.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Ending the scope restores the previous context, keeping each Begin paired with an
            // End.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            // The script gives rows alternating classes, starting with even: n=0 gives even and
            // n=1 gives odd. Each row links both the name and the path to /Workspace with the path
            // URL-encoded, and the rows replace the list. A right-click on either link is
            // cancelled. The path text from the dd link, even when the dt link was clicked, is
            // then passed to MaybeRemoveFile.
            WriteLiteral(@"
<script type=""text/javascript"">
var files = GetRecentFiles();
if (files && files.length > 0) {
    var links = [], n = 0;
    files.forEach(function(f) {
        var cls = n++ % 2 ? ""recent-row-odd"" : ""recent-row-even"";
        var img = `<img src=""images/folder.svg"">&nbsp;`;
        var dt1 = `<dt class=""col-sm-3 text-truncate ${cls}"">`;
        var dt2 = `<a href=""/Workspace?path=${encodeURIComponent(f.path)}"" class=""recent-anchor"">${img}${f.name}</a></dt>`;
        var dd1 = `<dd class=""col-sm-9 text-truncate ${cls}"">`;
        var dd2 = `<a href=""/Workspace?path=${encodeURIComponent(f.path)}"" class=""recent-anchor"">${f.path}</a></dd>`;
        links.push(dt1 + dt2 + dd1 + dd2);
    });
    var recent = document.getElementById(""recent"");
    recent.innerHTML = links.join('\n');
    var anchors = document.getElementsByClassName(""recent-anchor"");
    for (var i = 0; i < anchors.length; i++) {
        var a = anchors[i];
        a.addEventListener(""contextmenu"", e => {
            e.preventDefault();
            e.stopPropagation();
            var parent = e.currentTarget.parentElement;
            var tag = parent.tagName.toLowerCase();
            var target = (tag === ""dt"") ? parent.nextElementSibling.firstElementChild : e.currentTarget;
            MaybeRemoveFile(target.innerText);
        }, true);
    }
}
</script>
");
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
        public IHtmlHelper<IndexModel> Html { get; private set; }
        /// <summary>
        /// Returns null when PageContext is unset, and the cast assumes ViewData is typed for
        /// IndexModel.
        /// </summary>
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<IndexModel> ViewData => (global::Microsoft.AspNetCore.Mvc.ViewFeatures.ViewDataDictionary<IndexModel>)PageContext?.ViewData;
        /// <summary>
        /// Throws NullReferenceException when ViewData is null, because it is dereferenced without
        /// a check.
        /// </summary>
        public IndexModel Model => ViewData.Model;
    }
}
#pragma warning restore 1591
