using System;
using System.Security.Permissions;

namespace C1.Util.Licensing
{
    internal static class VersionConst
    {
        private const string _majorMinor = "4.0";
        private const string _build = ".20222.566";

        /// <summary>
        /// Must stay equal to _majorMinor followed by _build; the parts are not joined
        /// automatically.
        /// </summary>
        internal const string VerString = "4.0.20222.566";

        /// <summary>
        /// AssemblyVersion and FileVersion in their short form, e.g. 3.0.20011.20 is short version of 3.0.20011.0020.
        /// </summary>
        /// <remarks>
        /// These are equal for final releases (official products) but differ in developer builds.
        /// 
        /// Note: these have short build numbers, thus must be exactly equal to AssemblyVersionAttribute/AssemblyFileVersionAttribute.Version.
        /// </remarks>
        internal const string VersionStr = VerString;

        /// <summary>
        /// Show name of the assembly. Created as "{majorver}{minorver}". E.g. C1FlexViewer 4.0 assembly shows as C1FlexViewer 4.
        /// </summary>
        internal const string VerAsmName = "4";
    }
}
