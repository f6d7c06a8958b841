/*
 * Holds the build version string as a compile-time constant for use inside the assembly.
 */
using System;

internal class VersionInfo
{
	internal const string Version = "20223.777";
}
