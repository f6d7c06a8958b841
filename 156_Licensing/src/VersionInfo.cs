/*
 * Holds the product version as a compile-time constant string.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20143.440";
}
