/*
 * Holds a version string as an internal compile-time constant.
 */
using System;
internal class VersionInfo
{
	/// <summary>
	/// Being const, this value is inlined wherever it is used.
	/// </summary>
	internal const string Version = "20223.777";
}
