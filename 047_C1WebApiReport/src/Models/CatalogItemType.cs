// Written from its callers (CatalogItem, ReportsCatalogRequestContext, FlexReportProvider, SsrsReportProvider): the kind
// of a node of the reports catalog.
namespace C1.Web.Api.Report.Models
{
    /// <summary>The kind of a catalog node.</summary>
    public enum CatalogItemType
    {
        Folder,
        File,
        Report
    }
}
