/*
 * Holds a version string as a constant visible only inside this assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20221.764";
}
