/*
 * Exposes one version string as an assembly-internal compile-time constant.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20221.764";
}
