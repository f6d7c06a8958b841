/*
 * Holds a version string as a compile-time constant visible only inside its assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20143.440";
}
