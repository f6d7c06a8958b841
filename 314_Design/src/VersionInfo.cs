/*
 * Holds the version string as a compile-time constant, which is baked into any code that
 * references it.
 */
using System;

internal class VersionInfo
{
	internal const string Version = "20223.777";
}
