/*
 * Holds one internal constant string, Version, for use within this assembly.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
