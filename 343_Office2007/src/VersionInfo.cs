/*
 * Exposes the build version as an internal string constant.
 */
using System;

internal class VersionInfo
{
    /// <summary>
    /// As a const, referencing code compiles this value in directly.
    /// </summary>
    internal const string Version = "20202.629";
}
