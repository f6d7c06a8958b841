using System.Collections.Generic;
using C1.Web.Api.Document;
using C1.Web.Api.Document.Models;
using C1.Web.Api.Report.Models;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// Report request base class.
    /// </summary>
    public abstract class BaseReportRequest : DocumentRequest
    {
        /// <summary>
        /// Parameters to be passed to the <see cref="Report" />.
        /// </summary>
        public IDictionary<string, string[]> Parameters { get; set; }

        /// <summary>
        /// Page settings for report rendering. Will override report definition values.
        /// </summary>
        public PageSettings PageSettings { get; set; }
    }
}
