/// <summary>
/// Holds a single internal compile-time version string constant and nothing else.
/// </summary>
class VersionInfo
{
    internal const string Version = "20221.764";
}
