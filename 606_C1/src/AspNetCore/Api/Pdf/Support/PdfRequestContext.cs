/*
 * Serves one request's view of a pdf: it keeps the requested path and, on first use, fetches the
 * matching entry from the shared cache manager, then answers execution info, status, features and
 * search from that entry's document.
 */
using C1.AspNetCore.Api.Pdf.Support;
using C1.Web.Api;
using C1.Web.Api.Document;
using C1.Web.Api.Document.Models;
using C1.Web.Api.Pdf;
using C1.Web.Api.Pdf.Localization;
using System.Collections.Generic;
using System.Diagnostics;
using C1.Util.Licensing;
using C1.Web.Api.Storage;
using ExportFilter = C1.Win.Document.Export.ExportFilter;

namespace C1.AspNetCore.Api.Pdf.Support
{
    class PdfRequestContext : DocumentRequestContext<PdfStorageDocument>
    {
        /// <summary>
        /// Hidden from the debugger's variable view; DocumentPath is the accessor to use.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _path;

        public PdfRequestContext(string path)
        {
            DocumentPath = path;
        }

        internal string DocumentPath
        {
            get { return _path; }
            private set { _path = value; }
        }

        Cache<PdfStorageDocument> _cacheDoc = null;
        /// <summary>
        /// Looked up once per context with the RequestParams current at first access; every later
        /// member reuses the same entry instead of querying the cache again.
        /// </summary>
        Cache<PdfStorageDocument> CacheDoc
        {
            get
            {
                if (_cacheDoc == null)
                    _cacheDoc = PdfDocumentCacheManager.Instance.GetOrCreate(DocumentPath, RequestParams);
                return _cacheDoc;
            }
        }

        protected override PdfStorageDocument GetDocument()
        {
            return CacheDoc.Content;
        }

        public ExecutionInfo GetExecutionInfo()
        {
            ExecutionInfo ei = new ExecutionInfo(CacheDoc, CacheDoc.Content, true);

            return ei;
        }

        public DocumentStatus GetStatus()
        {
            return new DocumentStatus(CacheDoc, CacheDoc.Content);
        }

        public IDocumentFeatures GetDocumentFeatures()
        {
            return CacheDoc.Content.GetFeatures();
        }

        /// <summary>
        /// The search itself runs on the cached document, starting at startPageIndex within the
        /// given scope.
        /// </summary>
        public IEnumerable<SearchResult> Search(int startPageIndex, SearchScope scope, SearchOptions options)
        {
            return CacheDoc.Content.Search(startPageIndex, scope, options);
        }
    }
}
