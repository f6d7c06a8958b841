/*
 * Holds the build version string as an internal compile-time constant, inlined wherever it is
 * referenced.
 */
using System;
using System.Security;

internal class VersionInfo
{
	internal const string Version = "20202.629";
}
