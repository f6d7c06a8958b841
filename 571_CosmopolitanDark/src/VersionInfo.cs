/// <summary>
/// Holds a version string as an internal compile-time constant; instances carry no state.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20143.440";

    public VersionInfo()
    {
    }
}
