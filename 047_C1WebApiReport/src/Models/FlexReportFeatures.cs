/*
 * Reports a fixed feature set for FlexReport documents through IDocumentFeatures: paginated only,
 * never non-paginated, with text search in paginated mode and page settings both supported; no
 * property depends on any state.
 */
using C1.Win.BeldaTor;
using C1.Win.FlexReport;
using C1.Web.Api.Document.Models;

namespace C1.Web.Api.Report.Models
{
    class FlexReportFeatures : IDocumentFeatures
    {
        public bool NonPaginated
        {
            get
            {
                return false;
            }
        }

        public bool Paginated
        {
            get
            {
                return true;
            }
        }

        public bool TextSearchInPaginatedMode
        {
            get
            {
                return true;
            }
        }

        public bool PageSettings
        {
            get
            {
                return true;
            }
        }
    }
}
