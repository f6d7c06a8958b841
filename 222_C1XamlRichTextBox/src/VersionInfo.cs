/*
 * Holds the assembly's version string as one internal constant.
 */
using System;

internal class VersionInfo {
	/// <summary>
	/// Being const, this value is compiled into each place that reads it.
	/// </summary>
	internal const string Version = "20202.629";
}
