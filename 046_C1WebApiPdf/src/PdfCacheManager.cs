/*
 * Singleton cache manager that builds PDF documents on demand. It asks the registered providers
 * first and, if none returns a document for the path, falls back to reading the path from storage.
 */
using C1.Win.BeldaTor;
using System.Collections.Specialized;

namespace C1.Web.Api.Pdf
{
    internal class PdfCacheManager : StorageDocumentCacheManager<Models.PdfDocumentSource, TorveRexDocumentSource>
    {
        public static readonly PdfCacheManager Instance = new PdfCacheManager();

        PdfCacheManager()
        {

        }

        protected override Models.PdfDocumentSource CreateStorageDocument(string path, NameValueCollection args = null)
        {
            Models.PdfDocumentSource doc = PdfProviderManager.Current.CreatePdf(path, args);
            if (doc == null)
                doc = new Models.PdfDocumentSource(null, path, args);

            // The document is loaded before it is returned, so a missing file surfaces as
            // NotFoundException during creation.
            doc.Load();
            return doc;
        }
    }
}
