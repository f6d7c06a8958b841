/// <summary>
/// Keeps the version as a const string, so each referencing assembly copies the value when it is
/// built.
/// </summary>
internal class VersionInfo
    {
        internal const string Version = "20223.777";
    }
