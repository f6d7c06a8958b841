// Written from the callers (no part holds them): the analysis status (Analysis.Status: Update, UpdateProgress,
// ExecutingStatus), the executing states (Analysis, Token, TokenResult), the raw data shape (RawData implements it; the
// controller pages its Value) and the field of a data source (the controller answers the source's fields).
namespace C1.Web.Api.DataEngine.Models
{
  using System.Collections;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Converters;

  /// <summary>
  /// The states of an analysis.
  /// </summary>
  public enum ExecutingStatus
  {
    Executing,
    Completed,
    Cancelled,
    Cleared,
    Exception
  }

  /// <summary>
  /// The progress and state of an analysis.
  /// </summary>
  public class Status
  {
    public double Progress { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public ExecutingStatus ExecutingStatus { get; set; }

    public void Update(double progress, ExecutingStatus status)
    {
      Progress = progress;
      ExecutingStatus = status;
    }

    /// <summary>
    /// Called by the aggregation as it goes on, with the percentage done.
    /// </summary>
    public void UpdateProgress(double progress)
    {
      Progress = progress;
    }
  }

  /// <summary>
  /// Rows of a data source, maybe a page of them, with the count of all.
  /// </summary>
  public interface IRawData
  {
    IEnumerable Value { get; set; }

    long TotalCount { get; set; }
  }

  /// <summary>
  /// A field of a data source.
  /// </summary>
  public class Field
  {
    public string Binding { get; set; }

    public string Header { get; set; }

    // the number of the data type, as the client's DataType enumeration has it
    [JsonProperty]
    internal DataType DataType { get; set; }
  }
}

namespace C1.Web.Api.DataEngine
{
  /// <summary>
  /// The licence key of the data engine API, read by its licence provider.
  /// </summary>
  public static class LicenseManager
  {
    public static string Key;
  }
}
