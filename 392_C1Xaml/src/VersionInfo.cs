/// <summary>
/// Holds the assembly's version string as an internal constant.
/// </summary>
internal class VersionInfo
{
    internal const string Version   = "20223.777";
}
