//
// VersionInfo.cs
//

using System;

internal class VersionInfo
{
    /// <summary>
    /// Version text held as a constant string.
    /// </summary>
    internal const string Version = "20202.629";

    public VersionInfo()
    {
    }
}
