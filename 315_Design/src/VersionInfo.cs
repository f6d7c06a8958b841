/*
 * Holds a version string as an internal compile-time constant, visible only within this assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20221.764";
}
