/// <summary>
/// Helper class with version information and static members.
/// </summary>
internal class VersionInfo
{
    // ReSharper disable InconsistentNaming
    /// <summary>
    /// String representation of control's version.
    /// </summary>
    internal const string Version = "20202.629";
    // ReSharper restore InconsistentNaming
}
