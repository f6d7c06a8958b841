/// <summary>
/// Holds the version string as an internal const, usable only within this assembly and inlined
/// where it is referenced.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20221.764";
}
