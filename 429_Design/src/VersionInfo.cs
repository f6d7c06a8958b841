/// <summary>
/// Holds one compile-time string constant, visible only inside this assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20221.764";
}
