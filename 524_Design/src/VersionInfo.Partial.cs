/*
 * Sets the assembly and file versions from one shared constant.
 */
using System.Reflection;

[assembly: AssemblyVersion("4.0." + VersionInfo.Version)]
[assembly: AssemblyFileVersion("4.0." + VersionInfo.Version)]

internal class VersionInfo
{
    /// <summary>
    /// Appended after "4.0." in both assembly version attributes.
    /// </summary>
    internal const string Version = "20221.764";
}
