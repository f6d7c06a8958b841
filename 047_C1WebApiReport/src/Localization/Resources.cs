// Written from its callers (ReportRequest, ReportCacheController's request contexts; no part holds the string table):
// the report service's messages.
namespace C1.Web.Api.Report.Localization
{
    internal static class Resources
    {
        internal const string CommandNotSupported = "The command \"{0}\" is not supported.";
    }
}
