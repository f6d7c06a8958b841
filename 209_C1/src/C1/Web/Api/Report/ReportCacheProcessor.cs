/*
 * Answers each cache-controller request against a report stored in ReportCacheManager under the
 * request's Id. GetDocument resolves the entry lazily through the Cache property and keeps it in
 * _cache, so one request looks it up only once. GetObject switches on Command, calls the matching
 * report method, and wraps status answers in ReportExecutionInfo. Any command without a case
 * throws InvalidOperationException.
 */
using System;
using C1.Web.Api.Document.Models;
using C1.Web.Api.Report.Localization;
using C1.Web.Api.Report.Models;
using System.Collections.Generic;

namespace C1.Web.Api.Report
{
    internal class ReportCacheProcessor : BaseReportProcessor
    {
        #region ** fields

        private readonly ReportCacheRequest _request;
        /// <summary>
        /// Stays null until Cache is first read, then holds the looked-up entry for the rest of
        /// this processor's use.
        /// </summary>
        private Cache<Models.Report> _cache;

        #endregion

        #region ** ctor

        public ReportCacheProcessor(ReportCacheRequest request) : base(request)
        {
            _request = request;
        }

        #endregion

        #region ** overrides

        protected override object GetObject()
        {
            try
            {
                switch (_request.Command)
                {
                    case ReportCacheCommand.Bookmark:
                        return Document.GetBookmark(_request.Bookmark);
                    case ReportCacheCommand.CustomAction:
                        return Document.ExecuteCustomAction(_request.ActionString);
                    case ReportCacheCommand.Outlines:
                        return Document.GetOutlines();
                    case ReportCacheCommand.GetParameters:
                        return Document.GetParameters();
                    case ReportCacheCommand.SetParameters:
                        return Document.SetParameters(_request.Parameters);
                    case ReportCacheCommand.Search:
                        return Document.Search(_request.SearchOptions);
                    case ReportCacheCommand.Status:
                        return GetStatus();
                    case ReportCacheCommand.Render:
                        // Starts rendering, then returns the status of the same cached entry.
                        Document.Render();
                        return GetStatus();
                    case ReportCacheCommand.SupportedFormats:
                        return Document.GetSupportedFormats();
                    case ReportCacheCommand.Clear:
                        // The entry is read before Remove so that the returned status describes
                        // the report that was just cleared.
                        var cache = Cache;
                        ReportCacheManager.Instance.Remove(_request.Id);
                        return GetStatus(cache);
                    case ReportCacheCommand.Stop:
                        Document.Stop();
                        // Returns an anonymous id and status pair instead of a full
                        // ReportExecutionInfo.
                        return new { Id = Document.DocumentId, Status = Document.Status };
                    case ReportCacheCommand.SetPageSettings:
                        Document.PageSettings = _request.PageSettings;
                        return GetStatus();
                    default:
                        throw new InvalidOperationException();
                }
            }
            catch (KeyNotFoundException)
            {
                // Any KeyNotFoundException from the switch, including one from the lazy lookup, is
                // replaced by one whose message contains the requested Id.
                throw new KeyNotFoundException(string.Format(Resources.CacheIdNotFound, _request.Id));
            }
        }

        protected override Models.Report GetDocument()
        {
            return Cache.Content;
        }

        #endregion

        #region ** private

        private Cache<Models.Report> Cache
        {
            get
            {
                // Looks up by Id only while _cache is null. A lookup that fails leaves it null, so
                // the next access tries again.
                return _cache ?? (_cache = ReportCacheManager.Instance.Get(_request.Id));
            }
        }

        /// <summary>
        /// Defaults to this request's entry. Clear passes the entry it captured before removal
        /// instead.
        /// </summary>
        private ReportExecutionInfo GetStatus(Cache<Models.Report> cache = null)
        {
            cache = cache ?? Cache;
            return new ReportExecutionInfo(cache);
        }

        #endregion
    }
}
