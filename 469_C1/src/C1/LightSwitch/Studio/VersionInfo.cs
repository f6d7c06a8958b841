// ReSharper disable once CheckNamespace

namespace C1.LightSwitch.Studio
{
    /// <summary>
    /// Holds version and product strings as const fields, so any code that reads them gets the
    /// values copied in when it compiles.
    /// </summary>
    static class VersionInfo
    {
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright       = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product         = "VelteNor Studio for LightSwitch";
        public const string Company         = "GrapeCity, Inc.";
    }
}
