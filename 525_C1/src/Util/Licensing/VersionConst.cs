/*
 * Holds version strings as compile-time constants.
 */
namespace C1.Util.Licensing {
	internal static class VersionConst {
        private const string _build = ".20211.495";
		private const string _majorMinor = "4.0";
		/// <summary>
		/// Compile-time concatenation yields "4.0.20211.495".
		/// </summary>
		internal const string VerString = _majorMinor + _build;
		internal const string VersionStr = VerString;
		internal const string VerAsmName = "4";
	}
}
