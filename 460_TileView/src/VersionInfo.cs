/// <summary>
/// Holds the version string as an internal compile-time constant.
/// </summary>
internal class VersionInfo
{
    public VersionInfo() { }

    internal const string Version = "20202.629";
}
