/// <summary>
/// This holds the version string shared by the runtime and design-time builds.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Version that is used in producution code like Silverlight/UWP/WPF codes
    /// </summary>
    internal const string Version = "20223.777";
}
