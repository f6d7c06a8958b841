public enum C1License : long
{
    Value = 625142880000000000,
    Trial = 30
}

namespace C1.LightSwitch.Studio
{
    #region Product version
    /// <summary>
    /// Exposes the VelteNor LightSwitch client assembly version.
    /// </summary>
    internal static class VersionInfo
    {
        /// <summary>
        /// Four-part version string.
        /// </summary>
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright = @"(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Studio for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
    #endregion
}
