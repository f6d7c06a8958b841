/// <summary>
/// Holds a version string as a const, which is copied into each place that references it when that
/// code compiles.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
