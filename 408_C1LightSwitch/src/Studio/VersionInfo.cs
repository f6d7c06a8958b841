namespace C1.LightSwitch.Studio
{
    /// <summary>
    /// Version and product constants for the studio assembly; AssemblyVersion is kept as a const
    /// string so it can be used in attributes.
    /// </summary>
    internal static class VersionInfo
    {
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Studio for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
}
