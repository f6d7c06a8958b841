/*
 * Holds a version string as an internal compile-time constant.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20202.629";
}
