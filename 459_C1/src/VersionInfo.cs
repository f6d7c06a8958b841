using System;

/// <summary>
/// Specifies the version information for this assembly.
/// </summary>
internal class VersionInfo
{
	/// <summary>
	/// Specifies the version information for this assembly.
	/// </summary>
	/// The scheme is Major.Minor.Revision.Build
	/// the Revision is a yyyymm format, year+month, where the month is zero-based, i.e. September is 8,
	/// the Build number is a sequentional build number, odd numbers for in-progress builds, even numbers for shipping builds
	internal const string Version = "20202.629";
}
