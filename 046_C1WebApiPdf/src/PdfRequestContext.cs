/*
 * Per-request view of one cached PDF document. It holds the document path, looks up or creates the
 * cache entry the first time it is needed, and answers status, info, features and search queries
 * from that entry's content.
 */
namespace C1.Web.Api.Pdf
{
    internal class PdfRequestContext : C1.Web.Api.Document.DocumentRequestContext<global::C1.Web.Api.Pdf.Models.PdfDocumentSource>
    {
        public PdfRequestContext(string path)
        {
            Path = path;
        }

        internal string Path { get; private set; }

        /// <summary>
        /// Filled on the first access of Cache and reused after that, so one request asks
        /// PdfCacheManager only once. The lookup passes RequestParams, which comes from the getter
        /// that ProcessPdfAction installs.
        /// </summary>
        Cache<global::C1.Web.Api.Pdf.Models.PdfDocumentSource> _cache;
        private Cache<global::C1.Web.Api.Pdf.Models.PdfDocumentSource> Cache
        {
            get { return _cache ?? (_cache = PdfCacheManager.Instance.GetOrCreate(Path, RequestParams)); }
        }

        protected override global::C1.Web.Api.Pdf.Models.PdfDocumentSource GetDocument()
        {
            return Cache.Content;
        }

        public C1.Web.Api.Document.Models.ExecutionInfo GetPdfExecutionInfo()
        {
            // Execution info and status are both built from the cache entry itself as well as from
            // its loaded content.
            return new C1.Web.Api.Document.Models.ExecutionInfo(Cache, Cache.Content, true);
        }

        public C1.Web.Api.Document.Models.DocumentStatus GetStatus()
        {
            return new C1.Web.Api.Document.Models.DocumentStatus(Cache, Cache.Content);
        }

        public C1.Web.Api.Document.Models.IDocumentFeatures GetFeatures()
        {
            return Cache.Content.GetFeatures();
        }

        public System.Collections.Generic.IEnumerable<C1.Web.Api.Document.Models.SearchResult> Search(int startPageIndex, C1.Web.Api.Document.Models.SearchScope scope, C1.Web.Api.Document.Models.SearchOptions options)
        {
            return Cache.Content.Search(startPageIndex, scope, options);
        }
    }
}
