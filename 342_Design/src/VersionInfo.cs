/// <summary>
/// Holds the version string as a compile-time constant, inlined wherever used.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
