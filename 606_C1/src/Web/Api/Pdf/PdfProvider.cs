using System;
using System.Linq;
using System.Net.Http;
using System.Collections.Specialized;
using System.IO;
using C1.Win.Document;
using C1.Web.Api.Document;
using System.Collections.Concurrent;
using C1.Util.Licensing;
using C1.Web.Api.Storage;
using C1.AspNetCore.Api.Pdf.Support;


namespace C1.Web.Api.Pdf
{
    /// <summary>
    /// Provides a base functional for server-side implementation of API that provides access to Pdf data.
    /// </summary>
    public abstract class PdfProvider
    {
        /// <summary>
        /// Create a pdf document.
        /// </summary>
        protected abstract TorveRexDocumentSource CreatePdfDocument(string path, NameValueCollection args = null);

        internal PdfStorageDocument CreateStorageDocument(string name, string path, NameValueCollection args)
        {
            var document = CreatePdfDocument(path, args);

            // The stored path is the provider name joined back onto the file path, so the document
            // keeps the full path it was requested by. For example, provider "docs" with "a/b.pdf"
            // gives "docs/a/b.pdf". A null source gives a null result.
            return document != null ? new PdfStorageDocument(document, name + '/' + path, args) : null;
        }
    }

    /// <summary>
    /// Represents a manager class that manages <see cref="PdfProvider"/> instances.
    /// </summary>
    public sealed class PdfProviderManager : Configuration.Manager<PdfProvider>
    {
        static readonly PdfProviderManager _instance = new PdfProviderManager();
        private PdfProviderManager() { }

        /// <summary>
        /// Gets the current manager singleton.
        /// </summary>
        public static PdfProviderManager Current { get { return _instance; } }
        /// <summary>
        /// Create Pdf Document by path.
        /// </summary>
        /// <param name="path">configuration name followed by the file path</param>
        /// <param name="args">other arguments</param>
        /// <returns></returns>
        internal PdfStorageDocument GetStorageDocument(string path, NameValueCollection args)
        {
            PdfProvider provider = this.FindProvider(path, out var realName, out var realFilePath);
            return provider == null ? null : provider.CreateStorageDocument(realName, realFilePath, args);
        }

        internal PdfProvider FindProvider(string name, out string realName, out string filePath)
        {
            // The first path segment names the provider and the rest is passed on. For
            // "docs/a/b.pdf", realName is "docs" and filePath is "a/b.pdf".
            PathUtil.SeparatePathByFirst(name, out realName, out filePath);
            // An unknown provider name gives null rather than an exception.
            return this.Contains(realName) ? this.Get(realName) : null;
        }
    }
}
namespace C1.Web.Api.Pdf
{
    /// <summary>
    /// Represents a pdf document provider that relies on universal storage system.
    /// </summary>
    public class PdfDocumentProvider : PdfProvider
    {
        public PdfDocumentProvider(Storage.IStorageProvider storage)
        {
            if (storage == null)
                throw new ArgumentNullException("storage");
            this.Storage = storage;
        }

        /// <summary>
        /// Get Storage System of the provider.
        /// </summary>
        public Storage.IStorageProvider Storage
        {
            get;
            private set;
        }


        protected override TorveRexDocumentSource CreatePdfDocument(string path, NameValueCollection args)
        {
            if (Storage == null)
                return null;

            string storageName, pdfPath;
            // The path is split a second time into its first segment and the remainder; the whole
            // path is used to look up the file storage.
            PathUtil.SeparatePathByFirst(path, out storageName, out pdfPath);

            // Get file storage.
            IFileStorage file = Storage.GetFileStorage(path, args);
            // A missing storage or file gives null, so the cache manager falls back to loading by
            // the full path itself.
            if (file == null || !file.Exists)
                return null;

            // update source.
            TorveRexDocumentSource pdf = new TorveRexDocumentSource();
            // The stream is disposed once loading finishes, so LoadFromStream must read the whole
            // document before it returns.
            using (Stream stream = file.Read())
                pdf.LoadFromStream(stream);

            return pdf;
        }
    }
}
