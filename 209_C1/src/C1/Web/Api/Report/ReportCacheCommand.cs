/*
 * Lists the operations that can be applied to a report that is already held in the report cache.
 */
namespace C1.Web.Api.Report
{
    // The report cache command
    enum ReportCacheCommand
    {
        Render,
        Status,
        Export,
        SupportedFormats,
        GetParameters,
        SetParameters,
        Bookmark,
        Search,
        Outlines,
        Clear,
        Stop,
        SetPageSettings,
        CustomAction
    }
}
