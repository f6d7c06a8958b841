/*
 * Holds a version string as an internal constant.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20143.440";
}
