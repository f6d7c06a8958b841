/// <summary>
/// Holds the product version as a compile-time string constant.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
