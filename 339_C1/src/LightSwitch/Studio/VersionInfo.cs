namespace C1.LightSwitch.Studio {
    /// <summary>
    /// Constants describing the assembly's version, product and company.
    /// </summary>
    internal static class VersionInfo {
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright       = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product         = "VelteNor Studio for LightSwitch";
        public const string Company         = "GrapeCity, Inc.";
    }
}
