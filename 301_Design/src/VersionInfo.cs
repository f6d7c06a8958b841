/*
 * Holds an assembly-internal version string as a compile-time constant, which the compiler copies
 * into each place that uses it.
 */
using System;

internal class VersionInfo
{
	internal const string Version = "20221.764";
}
