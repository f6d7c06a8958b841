/*
 * License status values plus version constants; VerString and VersionStr are identical, joining
 * major-minor and build strings.
 */
namespace C1.Util.Licensing
{
	internal enum LicenseStatus
	{
		Valid,
		Expired,
		Unlicensed
	}

	internal static class VersionConst
	{
		const string _majorMinor = "4.5";
		const string _build = ".20212.513";

		internal const string VerString = _majorMinor + _build;
		internal const string VersionStr = _majorMinor + _build;
		internal const string VerAsmName = "4";
	}
}
