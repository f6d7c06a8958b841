/// <summary>
/// Holds the build version string as a compile-time constant.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20143.440";
}
