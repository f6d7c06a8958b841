/*
 * Supplies the pdf API's runtime licensing key and one shared cache manager whose documents come
 * from a configured provider when one matches the path, and are loaded before being handed to the
 * cache.
 */
using C1.Util.Licensing;
using C1.Web.Api;
using C1.Web.Api.Document;
using C1.Web.Api.Storage;
using C1.Win.Document;
using System.Collections.Specialized;
using System.Security.Cryptography;

namespace C1.AspNetCore.Api.Pdf.Support
{
    class PdfLicenseProviderAttribute : BaseLicenseProviderAttribute
    {
        public override string RunTimeKey
        {
            get
            {
                return C1.Web.Api.Pdf.LicenseManager.Key;
            }
        }
    }

    class PdfDocumentCacheManager : StorageDocumentCacheManager<PdfStorageDocument, TorveRexDocumentSource>
    {
        public static readonly PdfDocumentCacheManager Instance = new PdfDocumentCacheManager();

        PdfDocumentCacheManager()
        {

        }

        protected override PdfStorageDocument CreateStorageDocument(string path, NameValueCollection args = null)
        {
            PdfStorageDocument document = Web.Api.Pdf.PdfProviderManager.Current.GetStorageDocument(path, args);
            // A null source makes the document read its file through storage in InternalLoad, so
            // unmatched paths still resolve or end in NotFoundException.
            if (document == null)
                document = new PdfStorageDocument(null, path, args);

            document.Load();
            return document;
        }
    }
}
