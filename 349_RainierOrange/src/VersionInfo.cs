/// <summary>
/// Holds the build version string used to identify this theme assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Version number.
    /// </summary>
    internal const string Version = "20202.629";
}
