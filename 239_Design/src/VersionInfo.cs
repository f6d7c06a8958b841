using System;

// automatically generated
/// <summary>
/// Gets version information for this assembly.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Assembly version.
    /// </summary>
    internal const string Version = "20223.777";
}
