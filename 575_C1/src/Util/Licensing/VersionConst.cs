/*
 * Holds one version string as an internal compile-time constant.
 */
using System;

namespace C1.Util.Licensing
{
    static class VersionConst
    {
        #region Version

        internal const string VerString = "4.1.20113.188";

        #endregion Version
    }
}
