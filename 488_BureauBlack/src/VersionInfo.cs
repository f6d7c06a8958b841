/// <summary>
/// Contains information about this assembly version.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Build version of this theme assembly, fixed at compile time.
    /// </summary>
    internal const string Version = "20143.440";
}
