namespace C1.LightSwitch.Studio
{
    /// <summary>
    /// Constants shared as assembly and product metadata, so edit them here instead of at each use.
    /// </summary>
    static class VersionInfo
    {
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Studio for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
}
