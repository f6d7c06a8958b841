using C1.Util;
using SmartAssembly.Attributes;
using System.ComponentModel;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Defines constants for assembly names in C1 Studio for .NET.
    /// </summary>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal static class AssemblyNames {
        /// <summary>
        /// Assembly title and description strings; as constants, they are compiled into any code
        /// that uses them.
        /// </summary>
        public const string Title = "C1.Win.NormeRel";
        public const string Desc = "Editor for .NET";
    };

    /// <summary>
    /// Defines constants for assembly versioning in C1 Studio for .NET.
    /// </summary>
    internal static class VersionConst {
        // version number
        private const string _majorMinor = "4.0";
        /// <summary>
        /// Appended to the major and minor version to form the full version string,
        /// "4.0.20211.495".
        /// </summary>
        private const string _build = ".20211.495";

        // Strong-name version;
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = VerString;
        /// <summary>
        /// Short version suffix used in assembly names.
        /// </summary>
        internal const string VerAsmName = "4";
    };
}
