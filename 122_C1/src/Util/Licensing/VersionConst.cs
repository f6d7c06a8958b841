/*
 * Composes version constants at compile time from a major part and a build part.
 */
namespace C1.Util.Licensing
{
	internal static class VersionConst
	{
		private const string VerBuild = ".20203.457";
		private const string VerMajor = "4.0";
		/// <summary>
		/// Concatenation yields "4.0.20203.457"; VersionStr repeats the same value.
		/// </summary>
		internal const string VerString = VerMajor + VerBuild;
		internal const string VersionStr = VerString;
		internal const string VerAsmName = "4";
	}
}
