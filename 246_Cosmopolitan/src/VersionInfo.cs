using System;

/// <summary>
/// This class contains information about build version info. It gets inserted into assemblies as an internal class.
/// </summary>
class VersionInfo
{
    /// <summary>
    /// Const is inlined into referencing code; rebuild them after changing.
    /// </summary>
    internal const string Version = "20143.440";
}
