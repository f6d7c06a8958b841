/*
 * Defines compile-time constants: a version string formed by joining a major/minor part with a
 * suffix, a three-value int-backed enum, and product namespace and name strings hidden from
 * designers.
 */
namespace C1.Util.Licensing
{
    using System.ComponentModel;

    internal static class VersionConstants
    {
        private const string VersionSuffix = ".20202.451";
        private const string MajorMinor = "4.5";
        /// <summary>
        /// Const concatenation is folded at compile time, so FullVersion and ProductVersion hold
        /// identical literals.
        /// </summary>
        internal const string FullVersion = MajorMinor + VersionSuffix;
        internal const string ProductVersion = MajorMinor + VersionSuffix;
    }

    internal enum LicenseLevel : int
    {
        Option1 = 0,
        Option2 = 1,
        Option3 = 2,
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class ProductIdentity
    {
        public const string ProductNamespace = "C1.Win.C1DynamicHelp";
        public const string ProductName = "DynamicHelp for .NET";
    }
}
