/// <summary>
/// Holds a version string as an internal constant.
/// </summary>
internal class VersionInfo {
    internal const string Version = "20223.777";
    public VersionInfo() {
    }
}
