/*
 * Wraps a PDF engine document as a web API document that is kept in the cache. The document either
 * arrives already built by a registered PDF provider, or it is read lazily from file storage,
 * which is resolved from the path and the request arguments. In both cases InternalLoad, run
 * through the base Load, stores it as DocumentSource and sets its location to the path. Until that
 * load has run, the Document property returns null.
 */
using C1.Web.Api.Storage;
using C1.Win.BeldaTor;
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using C1.Web.Api.Document.Models;
using Document = C1.Web.Api.Document.Models.Document;

namespace C1.Web.Api.Pdf.Models
{
    internal class PdfDocumentSource : C1.Web.Api.Document.Models.Document, IStorageDocument<TorveRexDocumentSource>
    {
        /// <summary>
        /// Resolved on the first use of File and reused after that, so the storage lookup happens
        /// once per document.
        /// </summary>
        IFileStorage _file;
        NameValueCollection _fileArgs;
        /// <summary>
        /// Set only when a provider created the document; null means InternalLoad reads the
        /// document from File.
        /// </summary>
        readonly TorveRexDocumentSource _pdf;

        public PdfDocumentSource(TorveRexDocumentSource pdf, string path, NameValueCollection fileArgs)
            : base(path)
        {
            _pdf = pdf;
            _fileArgs = fileArgs;
        }

        internal override Type LicenseDetectorType
        {
            get
            {
                return typeof(LicenseDetector);
            }
        }

        public TorveRexDocumentSource Document
        {
            get
            {
                return DocumentSource as TorveRexDocumentSource;
            }
        }

        public IFileStorage File
        {
            get
            {
                if (_file == null)
                {
                    IFileStorage fs = null;
                    try
                    {
                        // A lookup failure that surfaces as InvalidOperationException is turned
                        // into NotFoundException, so a bad path is reported as a missing document.
                        fs = StorageProviderManager.GetFileStorage(Path, _fileArgs);
                    }
                    catch (InvalidOperationException)
                    {
                        throw new NotFoundException();
                    }

                    if (fs == null || !fs.Exists)
                        throw new NotFoundException();

                    _file = fs;
                }
                return _file;
            }
        }

        /// <summary>
        /// One shared features instance serves every PDF document, because its flags are constants.
        /// </summary>
        static readonly IDocumentFeatures _features = new PdfDocumentFeatures();
        public override bool HasOutlines
        {
            get { return false; }
        }

        internal override IDocumentFeatures GetFeatures()
        {
            return _features;
        }

        protected override void InternalLoad()
        {
            // if pdf document is assigned, then use it
            TorveRexDocumentSource dest;
            if (_pdf != null)
                dest = _pdf;
            else // if not - create new
            {
                dest = new TorveRexDocumentSource();
                using (Stream stream = File.Read())
                {
                    dest.LoadFromStream(stream);
                }
            }
            dest.DocumentLocation = Path;
            DocumentSource = dest;
        }

        string IStorageDocument<TorveRexDocumentSource>.Path
        {
            get
            {
                return Path;
            }
        }
    }
}
