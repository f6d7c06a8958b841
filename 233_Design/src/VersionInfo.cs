/// <summary>
/// Holds one internal string constant, fixed at compile time and inlined where used.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20221.764";
}
