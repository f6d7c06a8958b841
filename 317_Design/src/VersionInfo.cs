/// <summary>
/// Holds the version string as a compile-time constant for use within the assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
