/// <summary>
/// Provides general product version.
/// </summary>
internal static class VersionInfo
{
    /// <summary>
    /// Gets complete version information.
    /// </summary>
    internal const string AssemblyVersion = "4.6.20242.688";

    /// <summary>
    /// Gets complete version information.
    /// </summary>
    internal const string ProductVersion = "4.6.20242.688";
}
