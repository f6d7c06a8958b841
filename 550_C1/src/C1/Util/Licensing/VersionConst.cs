/*
 * Supplies compile-time version constants, and VerString and VersionStr both expand to the same
 * full string.
 */
using System.Resources;

namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _build = ".20222.566";
        private const string _majorMinor = "4.0";
        /// <summary>
        /// Concatenates at compile time, giving "4.0.20222.566".
        /// </summary>
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = "4.0" + _build;
        internal const string VerAsmName = "4";
    } // VersionConst
} // namespace
