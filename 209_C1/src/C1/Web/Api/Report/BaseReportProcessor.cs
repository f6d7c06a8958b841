/*
 * Shares report behaviour between the report processors on top of DocumentProcessor. It keeps the
 * request so that every command except export is answered with an object result, and it gives
 * subclasses the loaded report's parameters.
 */
using C1.Web.Api.Document;
using C1.Web.Api.Report.Models;
using System.Collections.Generic;

namespace C1.Web.Api.Report
{
    internal abstract class BaseReportProcessor : DocumentProcessor<Models.Report>
    {
        #region ** fields

        private readonly BaseReportRequest _request;

        #endregion

        #region ** ctor

        protected BaseReportProcessor(BaseReportRequest request) : base(request)
        {
            _request = request;
        }

        #endregion

        #region ** overrides

        protected IEnumerable<Parameter> GetReportParameters()
        {
            return Document.GetParameters();
        }

        protected override bool IsRequestObjectResult
        {
            get
            {
                // This is false only when the concrete request type's IsExportCommand reports an
                // export.
                return !_request.IsExportCommand;
            }
        }

        #endregion        
    }
}
