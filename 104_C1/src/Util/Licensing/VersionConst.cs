namespace C1.Util.Licensing
{
	/// <summary>
	/// Holds the version strings of the assembly.
	/// </summary>
	internal static class VersionConst
	{
		private const string BuildSuffix = ".20202.451";
		private const string FrameworkVersion = "4.5";

		/// <summary>
		/// "4.5" + ".20202.451" = "4.5.20202.451", and VersionStr below holds the identical string.
		/// </summary>
		internal const string VerString = FrameworkVersion + BuildSuffix;
		internal const string VersionStr = FrameworkVersion + BuildSuffix;
	}
}
