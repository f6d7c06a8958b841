/// <summary>
/// Holds the assembly's version string as a compile-time constant.
/// </summary>
internal class VersionInfo {
    internal const string Version = "20223.777";
}
