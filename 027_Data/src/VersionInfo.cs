/// <summary>
/// Holds the build version string as a compile-time constant.
/// </summary>
internal static class VersionInfo {
    internal const string Version = "2.0.20141.273";
}
