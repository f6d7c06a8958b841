/// <summary>
/// Holds the version string as an internal compile-time constant for this assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20202.629";
}
