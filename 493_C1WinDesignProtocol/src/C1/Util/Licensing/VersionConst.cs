/*
 * Joins _majorMinor and _build into one version string at compile time and exposes it under two
 * names with equal values.
 */
namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20223.584";
        private const string _majorMinor = "4.8";
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = _majorMinor + _build;
    }
}
