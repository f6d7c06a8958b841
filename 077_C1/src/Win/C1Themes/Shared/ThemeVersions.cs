using System;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Version strings for the theme style formats, with the release builds that wrote them; the
    /// Version values are what stored format versions are compared against.
    /// </summary>
    internal static class ThemeVersions
    {
        /// <summary>
        /// Has no comment or matching Version value here, unlike the other format strings.
        /// </summary>
        internal const string Version2 = @"2.0";

        /// <summary>
        /// Style format version string for C1.Win.C1Theme 2.0.20133.12 and earlier releases
        /// </summary>
        internal const string Version1 = @"1.0";
        /// <summary>
        /// Release string of C1.Win.C1Theme 2.0.20133.12
        /// </summary>
        internal const string Build20133 = @"2.0.20133.12";
        /// <summary>
        /// Style format version string for C1.Win.C1Theme 2.0.20133.12 and earlier releases
        /// </summary>
        internal const string Combined1And2Build20133 = @"1.0 2.0.20133.12";
        /// <summary>
        /// Style format version for C1.Win.C1Theme 2.0.20133.12 and earlier releases
        /// </summary>
        internal static readonly Version Version1Value = new Version(Version1);

        /// <summary>
        /// Style format version string for C1.Win.C1Theme 2.0.20141.20 release
        /// </summary>
        internal const string Version11 = "1.1";
        /// <summary>
        /// Release string of C1.Win.C1Theme 2.0.20141.20
        /// </summary>
        internal const string Build20141 = "2.0.20141.20";
        /// <summary>
        /// Style format version string for C1.Win.C1Theme 2.0.20141.20 release
        /// </summary>
        internal const string Combined11Build20141 = "1.1 2.0.20141.20";
        /// <summary>
        /// Style format version string for C1.Win.C1Theme 2.0.20141.30 release
        /// </summary>
        internal const string Version111 = "1.1.1";
        /// <summary>
        /// Release string of C1.Win.C1Theme 2.0.20141.30
        /// </summary>
        internal const string Build20141Rev30 = "2.0.20141.30";
        /// <summary>
        /// Style format version for C1.Win.C1Theme 2.0.20141.30 release
        /// </summary>
        internal const string Combined111Build20141Rev30 = "1.1.1 2.0.20141.30";
        /// <summary>
        /// Style format version for C1.Win.C1Theme 2.0.20141.20 release
        /// </summary>
        internal static readonly Version Version11Value = new Version(Version11);
        /// <summary>
        /// Style format version for C1.Win.C1Theme 2.0.20141.30 release
        /// </summary>
        internal static readonly Version Version111Value = new Version(Version111);
    }
}
