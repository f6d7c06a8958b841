/*
 * Process-wide registry of PDF providers, keyed by name. PathUtil.SeparatePathByFirst splits a
 * full path into a key and the remaining path. If a provider is registered under that key, it
 * builds the document from the remaining path; otherwise the result is null.
 */
using C1.Web.Api.Configuration;
using C1.Web.Api.Document;
using C1.Web.Api.Pdf.Models;
using System.Collections.Specialized;

namespace C1.Web.Api.Pdf
{
    public sealed class PdfProviderManager : Manager<PdfProvider>
    {
        private static readonly PdfProviderManager _current = new PdfProviderManager();

        PdfProviderManager()
        {

        }

        internal PdfDocumentSource CreatePdf(string fullPath, NameValueCollection args)
        {
            string name, path;
            PdfProvider prov = GetProvider(fullPath, out name, out path);
            if (prov != null)
                return prov.CreatePdf(name, path, args);

            return null;
        }

        internal PdfProvider GetProvider(string fullPath, out string key, out string path)
        {
            PathUtil.SeparatePathByFirst(fullPath, out key, out path);
            if (Contains(key))
                return Get(key);

            return null;
        }

        public static PdfProviderManager Current 
        {
            get
            {
                return _current;
            }
        }
    }
}
