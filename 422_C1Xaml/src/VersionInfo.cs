/// <summary>
/// Carries the version string as a compile-time constant; instances hold no state.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
    public VersionInfo()
    {
    }
}
