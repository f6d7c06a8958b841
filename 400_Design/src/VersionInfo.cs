/*
 * Holds a version string as a compile-time constant visible only within this assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
