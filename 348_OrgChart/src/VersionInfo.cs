/// <summary>
/// Holds a version string as an internal constant, inlined wherever referenced.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20202.629";
}
