using C1.Web.Api.Pdf.Models;
using C1.Win.BeldaTor;
using System.Collections.Specialized;

namespace C1.Web.Api.Pdf
{
    /// <summary>
    /// Subclasses return null when they cannot supply the document, so the caller can fall back to
    /// storage.
    /// </summary>
    public abstract class PdfProvider
    {
        /// <summary>
        /// Creates <see cref="TorveRexDocumentSource"/> by path.
        /// </summary>
        /// <param name="path">
        /// Path.
        /// </param>
        /// <param name="args">
        /// Additional arguments to create.
        /// </param>
        /// <returns>
        /// Returns <see cref="TorveRexDocumentSource"/> object or null if provider cannot create a document.
        /// </returns>
        protected abstract TorveRexDocumentSource CreatePdfDocument(string path, NameValueCollection args = null);

        internal PdfDocumentSource CreatePdf(string providerName, string path, NameValueCollection args)
        {
            // The path passed here no longer holds the provider name; it is added back so the
            // source path matches the full request path.
            TorveRexDocumentSource dest = CreatePdfDocument(path, args);
            if (dest != null)
                return new PdfDocumentSource(dest, providerName + "/" + path, args);

            return null;
        }
    }
}
