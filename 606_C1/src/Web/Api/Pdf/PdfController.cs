using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Api;
using C1.AspNetCore.Api.Pdf.Support;
using C1.Web.Api.Storage;
using System.Net.Http;
using C1.Web.Api.Pdf.Localization;
using C1.Web.Api.Document;
using C1.Web.Api.Document.Models;
using ExportFilter = C1.Win.Document.Export.ExportFilter;
using System.IO;

namespace C1.Web.Api.Pdf
{
    /// <summary>
    /// Represents API that provides access to pdf.
    /// </summary>
    [Route("api/pdf")]
    public class PdfController : DocumentController
    {
        /// <summary>
        /// Get supported formats to export.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <returns></returns>
        [HttpGet]
        [PathRoute("{*pdfPath}/$pdf/supportedformats")]
        public virtual IActionResult GetPdfSupportedFormats(string pdfPath)
        {
            var context = new PdfRequestContext(pdfPath);
            return ProcessClientCachedItem(context, () =>
            {
                var result = context.GetSupportedFormats();
                return Ok(result);
            });
        }

        /// <summary>
        /// Exports a document.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <param name="exportOptions"></param>
        /// <param name="exportFileName"></param>
        /// <returns></returns>
        [HttpGet]
        [PathRoute("{*pdfPath}/$pdf/export")]
        public virtual IActionResult ExportPdf_Get(string pdfPath, [FromQuery]IDictionary<string, string> exportOptions, string exportFileName = null)
        {
            return ExportPdf(pdfPath, exportOptions, exportFileName);
        }

        /// <summary>
        /// Exports a document.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <param name="exportOptions"></param>
        /// <param name="exportFileName"></param>
        /// <returns></returns>
        [HttpPost]
        [PathRoute("{*pdfPath}/$pdf/export")]
        public virtual IActionResult ExportPdf_Post(string pdfPath, [FromFormEx(false)]IDictionary<string, string> exportOptions, [FromFormEx(false)]string exportFileName = null)
        {
            return ExportPdf(pdfPath, exportOptions, exportFileName);
        }

        /// <summary>
        /// Exports a document.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <param name="exportOptions">Export options, such as <see cref="ExportFilterOptions.MimeType"/>, <see cref="ExportFilterOptions.StartPageIndex"/>, <see cref="ExportFilterOptions.EndPageIndex"/>. Also see <see cref="ExportFilter"/>.</param>
        /// <param name="exportFileName">File name for the exported file (e.g. html, Excel, etc...). Set this parameter only when exporting a single document, that is the document path does not contain # sign.</param>
        /// <returns>File which represents the exported document.</returns>
        protected virtual IActionResult ExportPdf(string pdfPath, IDictionary<string, string> exportOptions, string exportFileName)
        {
            // Query and form binding keep the client's key casing, so the options are copied into
            // a case-insensitive dictionary so that "MimeType" and "mimetype" find the same entry.
            // A null dictionary passes through unchanged.
            if (exportOptions != null)
                exportOptions = exportOptions.ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase);

            var context = new PdfRequestContext(pdfPath);
            // Export runs through the cached-item path so the context can read request parameters
            // when it builds its cache entry.
            return ProcessClientCachedItem(context, () =>
            {
                // Get export options.
                var filterOptions = context.GetExportFilterOptions(exportOptions);

                // Get export filter.
                var filter = context.GetExportFilter(filterOptions);

                // The export runs inside a delegate, so the stream is produced only when the file
                // result is written, not while this action runs.
                return File(() => context.Export(filter, filterOptions), context.GetExportFullFileName(exportFileName, filterOptions));
            });
        }

        /// <summary>
        /// Gets the status of execution of the document.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <returns>The status of execution of the document.</returns>
        [HttpGet]
        [PathRoute("{*pdfPath}/$pdf")]
        public virtual IActionResult GetPdfInfo(string pdfPath)
        {
            // This runs before the context is created, so a "disable_cache" header removes the
            // cached document before the lookup and the document is loaded again from storage.
            SetDisableCache(Request, pdfPath);
            var context = new PdfRequestContext(pdfPath);
            return ProcessClientCachedItem(context, () =>
            {
                ExecutionInfo result = context.GetExecutionInfo();
                // Status and features are returned as locations of their own endpoints, so the
                // client polls them as separate requests.
                result.StatusLocation = Location<string>(() => GetStatus, null);
                result.FeaturesLocation = Location<string>(() => GetPdfFeatures, null);
                return Ok(result);
            });
        }

        private void SetDisableCache(HttpRequest request, string path)
        {
            bool disableCache = false;
            // A missing header, a missing request or a value that is not "true" or "false" leaves
            // disableCache false, so the cache is kept.
            bool.TryParse(request == null ? null : (string)request.Headers["disable_cache"], out disableCache);
            if (disableCache)
                PdfDocumentCacheManager.Instance.Remove(path);
        }

        /// <summary>
        /// Gets the current status of the document.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <returns>Status of the document.</returns>
        [HttpGet]
        [PathRoute("{*pdfPath}/$pdf/status")]
        public virtual IActionResult GetStatus(string pdfPath)
        {
            var context = new PdfRequestContext(pdfPath);
            // Status, features and search call ProcessAction directly and never set the
            // request-parameter getter, unlike the cached-item actions.
            return ProcessAction(() =>
            {
                var result = context.GetStatus();
                return Ok(result);
            });
        }

        /// <summary>
        /// Gets the document's features.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <returns>The supported features.</returns>
        [HttpGet]
        [PathRoute("{*pdfPath}/$pdf/features")]
        public virtual IActionResult GetPdfFeatures(string pdfPath)
        {
            var context = new PdfRequestContext(pdfPath);
            return ProcessAction(() =>
            {
                var result = context.GetDocumentFeatures();
                return Ok(result);
            });
        }

        /// <summary>
        /// Search the document for the specified text.
        /// </summary>
        /// <param name="pdfPath">The pdf path.</param>
        /// <param name="text">Search text.</param>
        /// <param name="matchCase">Whether to match case.</param>
        /// <param name="wholeWord">Whether to match whole word.</param>
        /// <param name="startPageIndex">Page index to start searching.</param>
        /// <param name="scope">Specifies search scope.</param>
        /// <returns>Search results.</returns>
        [HttpGet]
        [PathRoute("{*pdfPath}/$pdf/search")]
        public virtual IActionResult GetSearchResults(string pdfPath, [ModelBinder(BinderType = typeof(StringModelBinder))] string text, bool matchCase = false, bool wholeWord = false, int startPageIndex = 0, SearchScope scope = default(SearchScope))
        {
            var context = new PdfRequestContext(pdfPath);
            return ProcessAction(() =>
            {
                // The text is unescaped again after model binding, so a value sent with double
                // encoding reaches the search as plain text.
                var o = new SearchOptions() { Text = Uri.UnescapeDataString(text), MatchCase = matchCase, WholeWord = wholeWord };
                var result = context.Search(startPageIndex, scope, o);
                return Ok(result);
            });
        }

        /// <summary>
        /// Sets the getter before the action runs, because the context reads request parameters
        /// lazily when it first opens the cached document.
        /// </summary>
        private IActionResult ProcessClientCachedItem(PdfRequestContext context, Func<IActionResult> action)
        {
            context.SetRequestParamsGetter(GetRequestParams);
            return ProcessAction(action);
        }

        private NameValueCollection GetRequestParams()
        {
            return RequestParamsExtensions.GetParams(Request);
        }
    }
}
