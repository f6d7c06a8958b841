/*
 * Holds a version string as an internal constant, visible only inside this assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20143.440";
}
