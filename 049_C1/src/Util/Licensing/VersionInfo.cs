namespace C1.Util.Licensing
{
	/// <summary>
	/// This class is used to retrieve the full version number (i.e. net version + product version).
	/// </summary>
	internal static class VersionInfo
	{
		private const string VersionSuffix = ".20183.343";	// full version (w/o suffix)
		private const string NetVersion = "2.0";				// .NET version only (i.e. "2.0").

		// current version numbers.
		internal const string FullVersion = NetVersion + VersionSuffix;

		// catch-all for other versions
		internal const string PackageVersion = NetVersion + VersionSuffix;
	}
}
