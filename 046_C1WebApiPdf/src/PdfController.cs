/*
 * Web API controller that serves PDF documents under api/pdf. Each route is the document path,
 * then a $pdf segment, then an action such as export, status, features or search. Every action
 * builds a fresh PdfRequestContext for the path. The context fetches or creates the cached
 * document lazily, so the cache is touched only when the action's delegate runs inside
 * ProcessAction. The info, export and supported-format actions go through ProcessPdfAction, which
 * first gives the context a getter for the request parameters.
 */
namespace C1.Web.Api.Pdf
{
    [System.Web.Http.RoutePrefixAttribute("api/pdf")]
    public class PdfController : C1.Web.Api.Document.DocumentController
    {
        [System.Web.Http.HttpGetAttribute()]
        [PathRouteAttribute("{*pdfPath}/$pdf/supportedformats")]
        public virtual System.Web.Http.IHttpActionResult GetPdfSupportedFormats(string pdfPath)
        {
            global::C1.Web.Api.Pdf.PdfRequestContext context = new global::C1.Web.Api.Pdf.PdfRequestContext(pdfPath);
            return this.ProcessPdfAction(context, () => 
            {
                System.Collections.Generic.IEnumerable<C1.Web.Api.Document.Models.ExportDescription> result = context.GetSupportedFormats();
                return this.Ok(result);
            }
            );
        }
        
        /// <summary>
        /// Export can be reached by GET, with options bound from the URI, or by POST, with options
        /// and file name bound from the form; both share ExportPdf.
        /// </summary>
        [System.Web.Http.HttpGetAttribute()]
        [PathRouteAttribute("{*pdfPath}/$pdf/export")]
        public virtual System.Web.Http.IHttpActionResult ExportPdf_Get(string pdfPath, [FromUriExAttribute()] System.Collections.Generic.IDictionary<string, string> exportOptions, string exportFileName = null)
        {
            return this.ExportPdf(pdfPath, exportOptions, exportFileName);
        }
        
        [System.Web.Http.HttpPostAttribute()]
        [PathRouteAttribute("{*pdfPath}/$pdf/export")]
        public virtual System.Web.Http.IHttpActionResult ExportPdf_Post(string pdfPath, [FromFormExAttribute(false)] System.Collections.Generic.IDictionary<string, string> exportOptions, [FromFormExAttribute(false)] string exportFileName = null)
        {
            return this.ExportPdf(pdfPath, exportOptions, exportFileName);
        }
        
        protected virtual System.Web.Http.IHttpActionResult ExportPdf(string pdfPath, System.Collections.Generic.IDictionary<string, string> exportOptions, string exportFileName)
        {
            global::C1.Web.Api.Pdf.PdfRequestContext context = new global::C1.Web.Api.Pdf.PdfRequestContext(pdfPath);
            if ((exportOptions != null))
            {
                // The options are copied into a case-insensitive dictionary, so a client sending
                // "Format" or "format" ends up on the same key.
                exportOptions = System.Linq.Enumerable.ToDictionary(exportOptions, p => p.Key, p => p.Value, System.StringComparer.OrdinalIgnoreCase);
            }
            return this.ProcessPdfAction(context, () => 
            {
                C1.Web.Api.Document.Models.ExportFilterOptions options = context.GetExportFilterOptions(exportOptions);
                C1.Win.BeldaTor.Export.ExportFilter filter = context.GetExportFilter(options);
                // The filter and options are resolved first. The export itself is passed to File
                // as a delegate rather than run here, and the download name is derived from the
                // requested name and the options.
                return this.File(() => 
                {
                    return context.Export(filter, options);
                }
                , context.GetExportFullFileName(exportFileName, options));
            }
            );
        }
        
        [System.Web.Http.HttpGetAttribute()]
        [PathRouteAttribute("{*pdfPath}/$pdf")]
        public virtual System.Web.Http.IHttpActionResult GetPdfInfo(string pdfPath)
        {
            // This runs before the context is created. When the client asks to skip the cache, the
            // old entry is dropped and the context below builds a new document.
            this.RemoveCacheIfNedded(this.Request, pdfPath);
            global::C1.Web.Api.Pdf.PdfRequestContext context = new global::C1.Web.Api.Pdf.PdfRequestContext(pdfPath);
            return this.ProcessPdfAction(context, () => 
            {
                C1.Web.Api.Document.Models.ExecutionInfo info = context.GetPdfExecutionInfo();
                // The status and features locations point at GetStatus and GetPdfFeatures for the
                // same path.
                info.StatusLocation = this.Location<string>(() => (System.Func<string, System.Web.Http.IHttpActionResult>)this.GetStatus
                            , null);
                info.FeaturesLocation = this.Location<string>(() => (System.Func<string, System.Web.Http.IHttpActionResult>)this.GetPdfFeatures
                            , null);
                return this.Ok(info);
            }
            );
        }

        private void RemoveCacheIfNedded(System.Net.Http.HttpRequestMessage re, string pdfPath)
        {
            // Only the first value of the disable_cache header counts. bool.TryParse accepts
            // "true" in any letter case, so "TRUE" removes the entry. A value of "1", "yes" or
            // anything unparsable leaves result false and the cache untouched.
            if (re.Headers.Contains("disable_cache"))
            {
                bool result = false;
                bool.TryParse(System.Linq.Enumerable.First(re.Headers.GetValues("disable_cache")), out result);
                if (result)
                {
                    PdfCacheManager.Instance.Remove(pdfPath);
                }
            }
        }

        [System.Web.Http.HttpGetAttribute()]
        [PathRouteAttribute("{*pdfPath}/$pdf/status")]
        public virtual System.Web.Http.IHttpActionResult GetStatus(string pdfPath)
        {
            global::C1.Web.Api.Pdf.PdfRequestContext context = new global::C1.Web.Api.Pdf.PdfRequestContext(pdfPath);
            return this.ProcessAction(() => 
            {
                C1.Web.Api.Document.Models.DocumentStatus status = context.GetStatus();
                return this.Ok(status);
            }
            );
        }
        
        [System.Web.Http.HttpGetAttribute()]
        [PathRouteAttribute("{*pdfPath}/$pdf/features")]
        public virtual System.Web.Http.IHttpActionResult GetPdfFeatures(string pdfPath)
        {
            global::C1.Web.Api.Pdf.PdfRequestContext context = new global::C1.Web.Api.Pdf.PdfRequestContext(pdfPath);
            return this.ProcessAction(() => 
            {
                C1.Web.Api.Document.Models.IDocumentFeatures features = context.GetFeatures();
                return this.Ok(features);
            }
            );
        }
        
        [System.Web.Http.HttpGetAttribute()]
        [PathRouteAttribute("{*pdfPath}/$pdf/search")]
        public virtual System.Web.Http.IHttpActionResult GetSearchResults(string pdfPath, [System.Web.Http.ModelBinding.ModelBinder(BinderType=typeof(StringModelBinder))] string text, bool matchCase = false, bool wholeWord = false, int startPageIndex = 0, C1.Web.Api.Document.Models.SearchScope scope = C1.Web.Api.Document.Models.SearchScope.AllPages)
        {
            global::C1.Web.Api.Pdf.PdfRequestContext context = new global::C1.Web.Api.Pdf.PdfRequestContext(pdfPath);
            return this.ProcessAction(() => 
            {
                // The search text is URL-unescaped once more here, so a bound value of "a%20b"
                // becomes "a b" before the search starts at startPageIndex within the given scope.
                C1.Web.Api.Document.Models.SearchOptions options = new C1.Web.Api.Document.Models.SearchOptions {
                    Text = System.Uri.UnescapeDataString(text),
                    MatchCase = matchCase,
                    WholeWord = wholeWord};
                System.Collections.Generic.IEnumerable<C1.Web.Api.Document.Models.SearchResult> results = context.Search(startPageIndex, scope, options);
                return this.Ok(results);
            }
            );
        }

        private System.Web.Http.IHttpActionResult ProcessPdfAction(global::C1.Web.Api.Pdf.PdfRequestContext context, System.Func<System.Web.Http.IHttpActionResult> func)
        {
            // The getter is installed before the action runs because the context's lazy cache
            // lookup passes RequestParams on. Status, features and search call ProcessAction
            // without installing it.
            context.SetRequestParamsGetter(() => this.Request.GetParams());
            return this.ProcessAction(func);
        }
    }
}
