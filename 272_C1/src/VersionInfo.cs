/// <summary>
/// Holds the build version string as an internal constant.
/// </summary>
class VersionInfo
{
    internal const string Version = "20202.629";
}
