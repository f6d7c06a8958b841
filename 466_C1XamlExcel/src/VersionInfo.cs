/// <summary>
/// Holds the library's version string as a compile-time constant for internal use.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
