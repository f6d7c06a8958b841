/*
 * Single shared cache of report instances, reachable only through Instance because the constructor
 * is private.
 */
using C1.Win.BeldaTor;
using C1.Win.FlexReport;

namespace C1.Web.Api.Report
{
    class ReportCacheManager : CacheManager<C1.Web.Api.Report.Models.Report>
    {
        ReportCacheManager() { }

        public static readonly ReportCacheManager Instance = new ReportCacheManager();
    }
}
