/// <summary>
/// Represents information about C1.Xaml.C1Gauge version.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Read as a plain string constant, so the value is fixed into any assembly that uses it at
    /// compile time and only changes there on rebuild.
    /// </summary>
    internal const string Version = "20223.777";
}
