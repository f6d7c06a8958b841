/// <summary>
/// Holds the product version string as an internal compile-time constant.
/// </summary>
internal class VersionInfo {
    
    internal const string Version = "20223.777";
}
