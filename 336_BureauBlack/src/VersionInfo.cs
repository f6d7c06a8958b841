/// <summary>
/// Holds the build version of the assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// The internal VersionInfo.Version string
    /// </summary>
    internal const string Version = "20202.629";
}
