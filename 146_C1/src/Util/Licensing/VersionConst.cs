/*
 * Compile-time name and version strings; VerString joins the major/minor part with the build part,
 * and VersionStr is the same value.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Util.Licensing
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.FlexPivot";
        public const string Desc = "FlexPivot Data Analysis for .NET";
    }

    internal static class VersionConst
    {
        private const string _majorMinor = "4.0";
        private const string _build = ".20222.566";

        /// <summary>
        /// Constant concatenation is done at compile time, so this is "4.0.20222.566".
        /// </summary>
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = VerString;
        internal const string VerAsmName = "4";
    }
}
