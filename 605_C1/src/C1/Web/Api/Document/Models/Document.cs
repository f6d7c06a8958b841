// Written from the callers (046's PdfController, PdfRequestContext, PdfCacheManager, PdfDocumentSource,
// PdfDocumentFeatures; 605's ExecutionInfo<T>; no System.Web part holds them): the document service base of the
// Web APIs: the documents and their cache, the context of a request on a document and the controller that answers.
namespace C1.Web.Api
{
    using System;

    /// <summary>The times of a cache entry, whatever it holds.</summary>
    public abstract class Cache
    {
        public DateTime CreatedTime { get; protected set; }

        public DateTime ExpiredTime { get; protected set; }
    }
}

namespace C1.Web.Api.Document.Models
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using C1.Win.BeldaTor;

    /// <summary>A document that the service loads once and keeps in its cache.</summary>
    public abstract class Document
    {
        protected Document(string path)
        {
            Path = path;
        }

        /// <summary>The document's path in the request ("storage/folder/file").</summary>
        public string Path { get; private set; }

        /// <summary>The file name without extension: the default name of an export.</summary>
        public string Name
        {
            get { return string.IsNullOrEmpty(Path) ? null : System.IO.Path.GetFileNameWithoutExtension(Path); }
        }

        /// <summary>The licence detector of the service that serves this kind of document.</summary>
        internal abstract Type LicenseDetectorType { get; }

        /// <summary>The engine's document, set by <see cref="InternalLoad"/>.</summary>
        protected BeldaTorSource DocumentSource { get; set; }

        internal BeldaTorSource Source
        {
            get { return DocumentSource; }
        }

        public abstract bool HasOutlines { get; }

        internal abstract IDocumentFeatures GetFeatures();

        protected abstract void InternalLoad();

        /// <summary>Checks the service's licence (its detector validates as it is made), then loads the document.</summary>
        public void Load()
        {
            try
            {
                Activator.CreateInstance(LicenseDetectorType);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            InternalLoad();
        }

        internal DocumentStatus GetStatus()
        {
            return new DocumentStatus(DocumentSource);
        }

        // The export formats, the export and the text search go through the document engine (443's C1.Win.BeldaTor):
        // the source's export providers and filters, and its text search manager. One request at a time works on a
        // cached document's source (the source refuses a second export while it is busy).
        internal virtual IEnumerable<ExportDescription> GetSupportedFormats()
        {
            return DocumentSource.SupportedExportProviders
                .Select(p => new ExportDescription { Name = p.FormatName, Format = p.DefaultExtension }).ToList();
        }

        /// <summary>The export that the options' "format" (a provider's default extension, any case) names.</summary>
        internal virtual ExportFilterOptions GetExportFilterOptions(IDictionary<string, string> options)
        {
            string format = null;
            if (options != null)
                options.TryGetValue("format", out format);
            var provider = DocumentSource.SupportedExportProviders
                .FirstOrDefault(p => string.Equals(p.DefaultExtension, format, StringComparison.OrdinalIgnoreCase));
            if (provider == null)
                throw new NotSupportedException(string.Format("The document cannot be exported to \"{0}\".", format));
            return new ProviderExportFilterOptions(provider);
        }

        internal virtual Win.BeldaTor.Export.ExportFilter GetExportFilter(ExportFilterOptions options)
        {
            var filter = ((ProviderExportFilterOptions)options).Provider.NewExporter();
            filter.ShowOptions = false;
            filter.UseZipForMultipleFiles = true;
            return filter;
        }

        /// <summary>Exports the document through the filter into a stream, read from its start.</summary>
        internal virtual Stream Export(Win.BeldaTor.Export.ExportFilter filter, ExportFilterOptions options)
        {
            var stream = new MemoryStream();
            filter.Stream = stream;
            lock (DocumentSource)
                DocumentSource.Export(filter);
            stream.Position = 0;
            return stream;
        }

        internal virtual Stream Export(ExportFilterOptions options)
        {
            return Export(GetExportFilter(options), options);
        }

        /// <summary>Every place of the text in the document, page by page (the search starts at the given page).</summary>
        internal virtual IEnumerable<SearchResult> Search(int startPageIndex, SearchScope scope, SearchOptions options)
        {
            lock (DocumentSource)
                using (var search = new C1TextSearchManager(DocumentSource))
                {
                    search.FindStart(startPageIndex, true, new C1FindTextParams(options.Text, options.WholeWord, options.MatchCase));
                    return search.FoundPositions
                        .Select(p => new SearchResult { PageIndex = p.GetPage().PageIndex, NearText = p.NearText }).ToList();
                }
        }
    }

    /// <summary>An export through one of the document source's export providers.</summary>
    sealed class ProviderExportFilterOptions : ExportFilterOptions
    {
        readonly bool _zip;

        public ProviderExportFilterOptions(Win.BeldaTor.Export.ExportProvider provider)
        {
            Provider = provider;
            // the image filters write a file a page, which an export to a stream puts in one zip archive
            using (var filter = provider.NewExporter())
                _zip = filter is Win.BeldaTor.Export.RasterImageFilter;
        }

        public Win.BeldaTor.Export.ExportProvider Provider { get; private set; }

        public override string Extension
        {
            get { return _zip ? "zip" : Provider.DefaultExtension; }
        }
    }

    /// <summary>What a document service offers for its documents.</summary>
    public interface IDocumentFeatures
    {
        bool NonPaginated { get; }
        bool Paginated { get; }
        bool TextSearchInPaginatedMode { get; }
        bool PageSettings { get; }
    }

    /// <summary>The state of a loaded document.</summary>
    public class DocumentStatus
    {
        internal DocumentStatus(BeldaTorSource source)
        {
            Status = source == null ? "NotLoaded" : "Loaded";
            PageCount = source == null ? 0 : source.PageCount;
        }

        internal DocumentStatus(Cache cache, Document document)
            : this(document.Source)
        {
            ExpiredDateTime = cache.ExpiredTime;
        }

        public string Status { get; private set; }

        public int PageCount { get; private set; }

        public DateTime? ExpiredDateTime { get; private set; }
    }

    /// <summary>The answer to a request for a document: its times and status and where to ask for more.</summary>
    public class ExecutionInfo
    {
        internal ExecutionInfo(Cache cache, Document document, bool withStatus)
        {
            Path = document.Path;
            LoadedDateTime = cache.CreatedTime;
            ExpiredDateTime = cache.ExpiredTime;
            HasOutlines = document.HasOutlines;
            if (withStatus)
                DocumentStatus = new DocumentStatus(cache, document);
        }

        public string Path { get; private set; }

        public DateTime LoadedDateTime { get; private set; }

        public DateTime ExpiredDateTime { get; private set; }

        public bool HasOutlines { get; private set; }

        public DocumentStatus DocumentStatus { get; private set; }

        public string StatusLocation { get; set; }

        public string FeaturesLocation { get; set; }
    }

    /// <summary>An export format of a document.</summary>
    public class ExportDescription
    {
        public string Name { get; set; }

        public string Format { get; set; }
    }

    /// <summary>The options of an export.</summary>
    public abstract class ExportFilterOptions
    {
        public abstract string Extension { get; }
    }

    public enum SearchScope
    {
        AllPages
    }

    public class SearchOptions
    {
        public string Text { get; set; }

        public bool MatchCase { get; set; }

        public bool WholeWord { get; set; }
    }

    /// <summary>A found text.</summary>
    public class SearchResult
    {
        public int PageIndex { get; set; }

        public string NearText { get; set; }
    }
}
