/*
 * Per-request contexts for report endpoints, each supplying the Document of DocumentRequestContext
 * through a GetDocument override. ReportRequestContext handles requests that name only a report
 * path: it loads a new report through ReportProviderManager, applies language, page settings and
 * parameters, and can store the result as a cached instance through CreateInstance.
 * ReportInstanceRequestContext handles requests that carry an instance id: it resolves the report
 * from ReportCacheManager on first access and requires the cached report's path to match the
 * request path. Most instance operations forward directly to that cached Report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Api.Report.Localization;
using C1.Web.Api.Document;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Document.Models;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// Holds the report path, request parameters and page settings shared by both contexts; each
    /// parameter name maps to an array, so one parameter can carry several values.
    /// </summary>
    abstract class BaseReportRequestContext : DocumentRequestContext<C1.Web.Api.Report.Models.Report>
    {
        public BaseReportRequestContext(string path)
        {
            this.Path = path;
        }

        public string Path { get; private set; }

        /// <summary>
        /// Changes the report parameters.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(DictionaryQueryConverter))]
        public IDictionary<string, string[]> Parameters { get; set; }

        /// <summary>
        /// Changes the report page settings.
        /// </summary>
        public PageSettings PageSettings { get; set; }

        /// <summary>
        /// Get parameters of a report.
        /// </summary>
        /// <returns>parameters of report.</returns>
        public IEnumerable<Parameter> GetParameters()
        {
            return this.Document.GetParameters();
        }

        /// <summary>
        /// Get parameters by name.
        /// </summary>
        /// <param name="name">parameter name.</param>
        /// <returns>parameter</returns>
        public Parameter GetParameterByName(string name)
        {
            Parameter parameter = this.Document.GetParameterByName(name);
            // A missing name is raised as NotFoundException instead of returning null, so callers
            // get either a parameter or an exception.
            if (parameter == null)
            {
                throw new NotFoundException();
            }
            return parameter;
        }
    }

    // the scenario that manipulate a report with instance ID
    class ReportInstanceRequestContext : BaseReportRequestContext
    {
        /// <summary>
        /// Filled on the first read of the Cache property and reused for the rest of this context's
        /// lifetime.
        /// </summary>
        Cache<C1.Web.Api.Report.Models.Report> _cache;

        public ReportInstanceRequestContext(string path, string id)
            : base(path)
        {
            this.Id = id;
        }

        public string Id { get; private set; }

        /// <summary>
        /// After call render, the report is actioned.
        /// </summary>
        public string ActionString { get; set; }

        /// <summary>
        /// Instance requests reuse the report held in the cache instead of loading it again from a
        /// provider.
        /// </summary>
        protected override C1.Web.Api.Report.Models.Report GetDocument()
        {
            return Cache.Content;
        }

        Cache<C1.Web.Api.Report.Models.Report> Cache
        {
            get
            {
                // The lookup and path check run only once; later reads return the stored entry.
                if (this._cache == null)
                {
                    if (!ReportCacheManager.Instance.TryGet(Id, out this._cache))
                    {
                        throw new NotFoundException(string.Format(Resources.InvalidInstannceId, this.Id));
                    }

                    // An id that exists but belongs to a different report is treated as not found;
                    // the comparison ignores case, so "Reports/A" matches "reports/a".
                    if (!string.Equals(_cache.Content.Path, Path, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new NotFoundException(string.Format(Resources.InstanceIdNotMatchReportPath, this.Id, this.Path));
                    }
                }
                return this._cache;
            }
        }

        public IEnumerable<ReportExecutionInfo> GetInstances()
        {
            // Lists every cached instance whose report path matches this context's Path, ignoring
            // case; the Id plays no part here.
            return ReportCacheManager.Instance.Get((k, c) => string.Equals(c.Content.Path, Path, StringComparison.OrdinalIgnoreCase))
                .Select(c => new ReportExecutionInfo(c, c.Content, false));
        }

        public ReportExecutionInfo GetInstance()
        {
            // Both reads of Cache return the same entry, since it is resolved once.
            return new ReportExecutionInfo(Cache, Cache.Content, true);
        }

        public void RemoveInstance()
        {
            ReportCacheManager.Instance.Remove(Id);
        }

        public ReportStatus GetStatus(Cache<C1.Web.Api.Report.Models.Report> cache = null)
        {
            // With no argument the instance resolved from Id is used, and that lookup itself
            // throws NotFoundException for an unknown or mismatched id.
            cache = cache ?? this.Cache;
            if (cache == null || cache.Content == null)
            {
                throw new NotFoundException();
            }
            return new ReportStatus(cache, cache.Content);
        }

        /// <summary>
        /// Page settings are applied before parameters, and both before rendering, so the render
        /// sees the request's changes; a non-empty ActionString runs that custom action in place of
        /// a plain Render.
        /// </summary>
        public void Render()
        {
            if (this.PageSettings != null)
            {
                this.Document.UpdatePageSettings(this.PageSettings);
            }

            if (this.Parameters != null)
            {
                // Uses the same false, false flags as the public UpdateParameters method below.
                this.Document.UpdateParameters(this.Parameters, false, false);
            }

            if (!string.IsNullOrEmpty(this.ActionString))
            {
                this.Document.ExecuteCustomAction(this.ActionString);
            }
            else
            {
                this.Document.Render();
            }
        }

        public void Stop()
        {
            this.Document.Stop();
        }

        public IEnumerable<SearchResult> Search(int startPageIndex, SearchScope scope, SearchOptions options)
        {
            return this.Document.Search(startPageIndex, scope, options);
        }

        public void SetParameters(IDictionary<string, string[]> values)
        {
            this.Document.SetParameters(values);
        }

        public void UpdateParameters(IDictionary<string, string[]> values)
        {
            this.Document.UpdateParameters(values, false, false);
        }

        public void SetParameterByName(string name, string[] value)
        {
            this.Document.SetParameterByName(name, value);
        }

        public PageSettings GetPageSettings()
        {
            return this.Document.PageSettings;
        }

        public void SetPageSettings(PageSettings settings)
        {
            this.Document.SetPageSettings(settings);
        }

        public void UpdatePageSettings(PageSettings settings)
        {
            this.Document.UpdatePageSettings(settings);
        }

        public IEnumerable<OutlineNode> GetOutlines()
        {
            return this.Document.GetOutlines();
        }

        public IEnumerable<DocumentPosition> GetBookmarks()
        {
            return this.Document.GetBookmarks();
        }

        public DocumentPosition GetBookmarkByName(string name)
        {
            return this.Document.GetBookmark(name);
        }

        public IDocumentFeatures GetFeatures()
        {
            return this.Document.GetFeatures();
        }
    }

    // the scenario that manipulate a report without Instance ID
    class ReportRequestContext : BaseReportRequestContext
    {
        public ReportRequestContext(string path)
            : base(path)
        {
        }

        public System.Globalization.CultureInfo Language { get; set; }

        /// <summary>
        /// Order matters: the language is set before Load, and page settings and parameters are
        /// initialised only after the report is loaded; the report comes from its provider, not
        /// from the cache.
        /// </summary>
        protected override C1.Web.Api.Report.Models.Report GetDocument()
        {
            var document = TryLoadReport();

            document.SetLanguage(Language);
            document.Load();
            document.InitPageSettings(PageSettings);
            document.InitParameters(Parameters);

            return document;
        }

        public ReportInfo GetReportInfo()
        {
            return new ReportInfo(Document);
        }

        /// <summary>
        /// Stores the loaded report in ReportCacheManager; the returned entry is what later
        /// ReportInstanceRequestContext requests find by id.
        /// </summary>
        public Cache<C1.Web.Api.Report.Models.Report> CreateInstance()
        {
            return ReportCacheManager.Instance.Create(this.Document);
        }

        public PageSettings GetPageSettings()
        {
            return this.Document.PageSettings;
        }

        public C1.Web.Api.Report.Models.Report TryLoadReport()
        {
            // RequestParams comes from the base context; an unregistered path, or a provider
            // returning no supported document, gives null, which is raised as NotFoundException
            // naming the path.
            var report = ReportProviderManager.Current.CreateReport(Path, RequestParams);
            if (report == null)
            {
                throw new NotFoundException(string.Format(Resources.InvalidReportPath, Path));
            }
            return report;
        }
    }
}
