using System;
using System.Collections.Generic;
using C1.Web.Api.Document;
using C1.Web.Api.Document.Models;
using C1.Web.Api.Pdf.Models;

namespace C1.Web.Api.Pdf
{
    /// <summary>
    /// Processes a pdf request.
    /// </summary>
    internal class PdfProcessor : DocumentProcessor<PdfDocumentSource>
    {
        private PdfRequest _request;
        private Cache<PdfDocumentSource> _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfProcessor"/> class.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="parameters">Parameters can be used for record exporting (see RecordExportingHandler).</param>
        public PdfProcessor(PdfRequest request, IDictionary<string, string> parameters)
            : base(request)
        {
            _request = request;
            // Parameters are kept only for export; for other commands ExportOptions is left
            // untouched.
            if (request.IsExportCommand)
            {
                request.ExportOptions = parameters;
            }
        }

        private Cache<PdfDocumentSource> Cache
        {
            get
            {
                // The cache entry is looked up once per processor and reused, so GetDocument and
                // the Status branch share the same entry.
                return _cache ?? (_cache =
                    PdfCacheManager.Instance.GetOrCreate(_request.Path, _request.RequestParams));
            }
        }

        /// <summary>
        /// Gets the document for further processing.
        /// </summary>
        /// <returns></returns>
        protected override PdfDocumentSource GetDocument()
        {
            return Cache.Content;
        }

        /// <summary>
        /// Gets the object for preprocessing.
        /// </summary>
        /// <returns></returns>
        protected override object GetObject()
        {
            // Only SupportedFormats and Status yield an object here; any other command, Export
            // included, throws.
            switch (_request.Command)
            {
                case PdfCommand.SupportedFormats:
                    return Document.GetSupportedFormats();
                case PdfCommand.Status:
                    // Status wraps the cache entry itself rather than the document, so it reports
                    // on the cached processing state.
                    return new ExecutionInfo<PdfDocumentSource>(Cache);
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
