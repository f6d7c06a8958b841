/// <summary>
/// Holds a version string constant visible only within this assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Being const, its value is copied into each use at compile time.
    /// </summary>
    internal const string Version = "20221.764";
}
