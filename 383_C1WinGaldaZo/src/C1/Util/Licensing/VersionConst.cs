/*
 * Keeps the version text twice: once built from major-minor and build parts, and once as a single
 * literal.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _majorMinor = "4.5";
        private const string _build = ".20232.620";

        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = "4.5.20232.620";
    }
}
