/// <summary>
/// Holds a version string as an internal compile-time constant, with no other behavior.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20202.629";

    public VersionInfo()
    {
    }
}
