/*
 * Holds a build version string as a constant.
 */
using System;
using System.Windows;

internal class VersionInfo
{
    internal const string Version = "20143.440";
}
