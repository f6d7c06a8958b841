/*
 * The commands EngineRequest parses from the last segment of a request path.
 */
namespace C1.Web.Api.DataEngine
{
    internal enum EngineCommand
    {
        Fields,
        Analysis,
        Analyses,
        Detail,
        RawData,
        Status,
        ResultData,
        Cancel,
        Clear,
        UniqueValues
    }
}
