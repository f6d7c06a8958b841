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
        protected C1DocumentSource DocumentSource { get; set; }

        internal C1DocumentSource Source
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

        // The export formats, the export and the text search go through the document engine's export filters and text
        // search, which stand in no part (the engine is not built).
        internal virtual IEnumerable<ExportDescription> GetSupportedFormats()
        {
            throw new NotSupportedException("The document engine's export filters are not available.");
        }

        internal virtual ExportFilterOptions GetExportFilterOptions(IDictionary<string, string> options)
        {
            throw new NotSupportedException("The document engine's export filters are not available.");
        }

        internal virtual Win.BeldaTor.Export.ExportFilter GetExportFilter(ExportFilterOptions options)
        {
            throw new NotSupportedException("The document engine's export filters are not available.");
        }

        internal virtual Stream Export(Win.BeldaTor.Export.ExportFilter filter, ExportFilterOptions options)
        {
            throw new NotSupportedException("The document engine's export filters are not available.");
        }

        internal virtual Stream Export(ExportFilterOptions options)
        {
            return Export(GetExportFilter(options), options);
        }

        internal virtual IEnumerable<SearchResult> Search(int startPageIndex, SearchScope scope, SearchOptions options)
        {
            throw new NotSupportedException("The document engine's text search is not available.");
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
        internal DocumentStatus(C1DocumentSource source)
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
