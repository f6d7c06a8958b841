using System;

namespace C1.Util.Licensing
{

#pragma warning disable 1591

    /// <summary>
    /// The version string is a compile-time constant, so it is copied into any code that reads it
    /// and stays fixed until that code is rebuilt.
    /// </summary>
    internal static class VersionConst
    {
        // Version string of this assembly.
        internal const string VerString = "4.1.20113.62";        
    }
}
