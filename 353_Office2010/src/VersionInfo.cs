/// <summary>
/// Holds one internal version string constant, visible only inside this assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20202.629";
}
