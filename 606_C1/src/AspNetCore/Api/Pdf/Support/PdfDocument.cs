/*
 * Wraps a pdf as a paginated, searchable storage document that reports no outlines and no page
 * settings. Its source is either supplied ready-made by a provider or, when that is null, loaded
 * from the file resolved through the storage providers using the document path and request
 * arguments. InternalLoad chooses between the two and stamps the path as the source location,
 * while the File property resolves storage lazily and keeps the result.
 */
using System;
using System.IO;
using C1.Util.Licensing;
using System.Collections.Specialized;
using C1.Web.Api;
using C1.Web.Api.Document.Models;
using C1.Web.Api.Storage;
using C1.Win.Document;
using C1.Win.Document.Export;

namespace C1.AspNetCore.Api.Pdf.Support
{
    class PdfDocumentFeatures : IDocumentFeatures
    {
        public bool NonPaginated { get { return false; } }
        public bool Paginated { get { return true; } }
        public bool TextSearchInPaginatedMode { get { return true; } }
        public bool PageSettings { get { return false; } }
    }

    class PdfStorageDocument : C1.Web.Api.Document.Models.Document, IStorageDocument<TorveRexDocumentSource>, IDisposable
    {
        private static readonly IDocumentFeatures Features = new PdfDocumentFeatures();
        /// <summary>
        /// Resolved once by File and reused afterwards; stays null until File is first read.
        /// </summary>
        private IFileStorage _inputFile;
        private NameValueCollection _args;
        private readonly TorveRexDocumentSource _source;

        public PdfStorageDocument(TorveRexDocumentSource source, string path, NameValueCollection args) : base(path)
        {
            _source = source;
            _args = args;
        }

        internal override Type LicenseDetectorType
        {
            get { return typeof(Web.Api.Pdf.LicenseDetector); }
        }

        public TorveRexDocumentSource Document
        {
            get { return DocumentSource as TorveRexDocumentSource; }
        }

        string IStorageDocument<TorveRexDocumentSource>.Path => Path;

        public IFileStorage File
        {
            get
            {
                if (_inputFile == null)
                {
                    IFileStorage file = null;
                    try
                    {
                        // A lookup failing with InvalidOperationException, a null result and a
                        // missing file all become NotFoundException, so callers see one error for
                        // any unresolvable path.
                        file = StorageProviderManager.GetFileStorage(Path, _args);
                    }
                    catch (InvalidOperationException)
                    {
                        throw new NotFoundException();
                    }

                    if (file == null || !file.Exists)
                    {
                        throw new NotFoundException();
                    }

                    _inputFile = file;
                }

                return _inputFile;
            }
        }

        public override bool HasOutlines
        {
            get { return false; }
        }

        internal override IDocumentFeatures GetFeatures()
        {
            return Features;
        }


        protected override void InternalLoad()
        {
            TorveRexDocumentSource pdf;

            if (_source != null)
                pdf = _source;
            else
            {
                pdf = new TorveRexDocumentSource();

                // Only reached when no provider supplied a source; the stream is disposed as soon
                // as loading finishes.
                using (Stream stream = File.Read())
                    pdf.LoadFromStream(stream);
            }

            // Set on both branches, so a provider-supplied source also carries this document's
            // path.
            pdf.DocumentLocation = Path;

            DocumentSource = pdf;
        }
    }
}
