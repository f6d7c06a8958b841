/// <summary>
/// Holds the product version string as a compile-time constant, visible only inside this assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
