/// <summary>
/// Holds the version string as a const, so referencing code copies it at compile time.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20223.777";
}
