/// <summary>
/// Holds the suite version as a compile-time constant for this assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Represents the version of the control suite.
    /// </summary>
    internal const string Version = "20221.764";
}
