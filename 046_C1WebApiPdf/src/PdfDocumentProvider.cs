/*
 * Storage-backed PDF provider. Given a path inside its storage, it opens the file there and loads
 * it into a new PDF engine document. When the file can't be found it returns null, so the caller
 * falls back to its own lookup by path.
 */
using C1.Web.Api.Document;
using C1.Web.Api.Storage;
using C1.Win.BeldaTor;
using System;
using System.Collections.Specialized;
using System.IO;

namespace C1.Web.Api.Pdf
{
    public class PdfDocumentProvider : PdfProvider
    {
        public PdfDocumentProvider(IStorageProvider storage)
        {
            if (storage == null)
                throw new ArgumentNullException("storage");
            Storage = storage;
        }

        public IStorageProvider Storage { get; private set; }

        protected override TorveRexDocumentSource CreatePdfDocument(string path, NameValueCollection args)
        {
            if (Storage == null)
                return null;

            string prov, objPath;
            // The path is split into its first segment and the rest; the whole path names the
            // file in the storage.
            PathUtil.SeparatePathByFirst(path, out prov, out objPath);
            
            // A null storage result and a file reported as not existing both return null instead
            // of throwing, unlike the fallback path in PdfDocumentSource, which throws
            // NotFoundException.
            IFileStorage file = Storage.GetFileStorage(path, args);
            if (file == null || !file.Exists)
                return null;

            TorveRexDocumentSource doc = new TorveRexDocumentSource();
            using (Stream s = file.Read())
            {
                doc.LoadFromStream(s);
            }
            return doc;
        }
    }
}
