/// <summary>
/// Holds one internal constant string naming a version.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Being const, its value is compiled into each use site.
    /// </summary>
    internal const string Version = "20202.629";
}
