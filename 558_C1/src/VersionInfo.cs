/// <summary>
/// Holds the version string as a compile-time constant, so its value is copied into each place that
/// reads it.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
