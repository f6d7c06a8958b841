/*
 * Holds build version string constants and the three possible outcomes of a license check.
 */
using System;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;

#pragma warning disable 1591

namespace C1.Util.Licensing
{
    #region ** Version

    internal static class VersionConst
    {
        private const string _build = ".20161.146";
        private const string _majorMinor = "4.0";
        /// <summary>
        /// Concatenates the two parts into the same text as VersionStr, so both must change
        /// together.
        /// </summary>
        internal const string VerString = _majorMinor + _build;
        internal const string VersionStr = "4.0.20161.146";
        internal const string VerAsmName = "4";
    }

    #endregion

    #region ** LicenseStatus

    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed
    }

    #endregion
}
