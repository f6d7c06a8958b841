/*
 * Holds the build version string as an internal compile-time constant.
 */
using System.Windows;

internal class VersionInfo
{
    internal const string Version = "20202.629";
}
