/// <summary>
/// Holds a version string as a compile-time constant for the build.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
