/*
 * Holds the version string as an internal compile-time constant.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
