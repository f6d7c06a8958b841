using System.Collections.Generic;
using System.Web;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using C1.Web.Mvc.Services;
using C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc.Viewer
{
    /// <summary>
    /// Provides users with the Report viewer.
    /// </summary>
    public class ReportViewer : ViewerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportViewer"/> class.
        /// </summary>
        public ReportViewer()
        {
            // Adds nothing beyond the ViewerBase defaults.
            Initialize();
        }
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the unique report name. Omit this parameter in order to check the FilePath property.
        /// </summary>
        [C1Ignore]
        public string ReportName { get; set; }

        /// <summary>
        /// Defines if the report should be paginated or not (this affects the loading speed as no pagination is faster than pagination).  Omit this parameter if you do not wish to modify it.
        /// </summary>
        [C1Ignore]
        public bool? Paginated { get; set; }

        /// <summary>
        /// Allows to set the report parameters (i.e. values for the relevant RDLX report parameters defined in the report) as key-value pairs.
        /// </summary>
        [C1Ignore]
        public IDictionary<string, object> Parameters { get; set; }
    }
}
