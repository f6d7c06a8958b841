/// <summary>
/// Holds one internal constant version string for use within this assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20143.440";
}
