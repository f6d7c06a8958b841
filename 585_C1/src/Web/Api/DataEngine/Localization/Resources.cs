// Written from the callers (no part holds the resources): the messages of the data engine API.
namespace C1.Web.Api.DataEngine.Localization
{
  internal static class Resources
  {
    public const string CommandNotSupported = "The command '{0}' is not supported.";
    public const string ErrorOccured = "An error occurred while the analysis was executed.";
    public const string OperationBeingExcuted = "The analysis is being executed.";
    public const string OperationCancelled = "The analysis has been cancelled.";
    public const string ViewNotNull = "The view cannot be null.";
    public const string AggregatedResultOutOfRange = "The analysis gives more rows than {0}, the most that {1} allows.";
    public const string DataSourceNotSupported = "The data source '{0}' is not supported here: {1}.";
  }
}
