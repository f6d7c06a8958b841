/*
 * Joins the major-minor and build constants at compile time into two identical version strings.
 */
namespace C1.Util.Licensing
{
	internal static class VersionConst
	{
		private const string _majorMinor = "4.5";
		private const string _build = ".20211.492";

		internal const string VerString = _majorMinor + _build;
		internal const string VersionStr = _majorMinor + _build;
	}
}
