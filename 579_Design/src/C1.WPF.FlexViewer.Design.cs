/// <summary>
/// Holds one constant string with the version text, visible only inside this assembly.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20221.764";
}
