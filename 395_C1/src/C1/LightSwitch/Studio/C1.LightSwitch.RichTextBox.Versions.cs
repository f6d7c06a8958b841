namespace C1.LightSwitch.Studio
{
    /// <summary>
    /// These are constants, so any change reaches only code that is recompiled against them.
    /// </summary>
    internal static class VersionInfo
    {
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Studio for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
}
