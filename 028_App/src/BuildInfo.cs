/*
 * Holds the build version as a const, so compilation copies it into each caller.
 */
using System;

internal static class BuildInfo
{
    internal const string Version = "2.0.20141.273";
}
