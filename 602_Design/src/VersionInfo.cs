/*
 * Sets the assembly and file version attributes to the same four-part value.
 */
using System;
using System.Reflection;

[assembly: AssemblyVersion("4.0.20221.764")]
[assembly: AssemblyFileVersion("4.0.20221.764")]

internal class VersionInfo
{
    /// <summary>
    /// Holds the last two parts of the assembly version above.
    /// </summary>
    internal const string Version = "20221.764";
}
