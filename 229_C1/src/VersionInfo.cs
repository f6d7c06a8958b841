/*
 * Holds one internal constant string named Version.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20202.629";
}
