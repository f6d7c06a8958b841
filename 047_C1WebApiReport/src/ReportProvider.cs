using System.Collections.Specialized;
using C1.Win.BeldaTor;
using C1.Win.FlexReport;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Document;
namespace C1.Web.Api.Report
{
    /// <summary>
    /// Provider base class.
    /// </summary>
    public abstract class ReportProvider
    {
        public abstract CatalogItem GetCatalogItem(string providerName, string path, bool recursive, NameValueCollection args = null);

        protected abstract BeldaTorSource CreateDocument(string path, NameValueCollection args);

        /// <summary>
        /// Only FlexReport and SSRS sources are wrapped; any other source type yields null.
        /// </summary>
        internal Models.Report CreateReport(string providerName, string path, NameValueCollection args)
        {
            var docSrc = CreateDocument(path, args);
            var flexReport = docSrc as BraneLia;
            if (flexReport != null)
            {
                // The stored path is prefixed with the provider key so it can be resolved back to
                // this provider.
                return new FlexReport(flexReport, PathUtil.Combine(providerName, path));
            }

#if SSRS // the SSRS client stands only in 446's UWP build
            var ssrsReport = docSrc as C1SSRSDocumentSource;
            if (ssrsReport != null)
            {
                return new SsrsReport(ssrsReport, PathUtil.Combine(providerName, path));
            }
#endif

            return null;
        }
    }
}
