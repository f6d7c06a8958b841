/*
 * Answers a report URL command for a report that is not cached yet. GetDocument builds the report
 * through the current ReportProviderManager from the request path and params, then sets its
 * language and loads it. After that it applies any page settings and any non-empty parameters.
 * GetObject either stores the document in ReportCacheManager and returns its execution info, or
 * returns its parameters or supported formats.
 */
using System;
using C1.Web.Api.Report.Models;

namespace C1.Web.Api.Report
{
    internal class ReportProcessor : BaseReportProcessor
    {
        #region ** fields

        private readonly ReportRequest _reportRequest;

        #endregion

        #region ** ctor

        public ReportProcessor(ReportRequest re) : base(re)
        {
            _reportRequest = re;
        }

        #endregion

        #region ** overrides

        protected override object GetObject()
        {
            switch (_reportRequest.Command)
            {
                case ReportCommand.Load:
                    return LoadReport();
                case ReportCommand.Parameters:
                    return GetReportParameters();
                case ReportCommand.SupportedFormats:
                    return GetSupportedFormats();
                default:
                    throw new InvalidOperationException();
            }
        }

        private ExecutionInfo<Models.Report> LoadReport()
        {
            return new ReportExecutionInfo(ReportCacheManager.Instance.Create(Document));
        }

        protected override Models.Report GetDocument()
        {
            var doc = ReportProviderManager.Current.CreateReport(_reportRequest.Path, _reportRequest.RequestParams);
            // When the provider returns null, the report is not configured or loaded at all.
            if (doc == null)
                return null;
            doc.SetLanguage(_reportRequest.Language);
            doc.Load();
            if (_reportRequest.PageSettings != null)
                doc.PageSettings = _reportRequest.PageSettings;
            // Parameters are set only when the dictionary has at least one entry. An empty
            // dictionary leaves the report's own values.
            if (_reportRequest.Parameters != null && _reportRequest.Parameters.Count > 0)
                doc.SetParameters(_reportRequest.Parameters);
            return doc;
        }

        #endregion
    }
}
