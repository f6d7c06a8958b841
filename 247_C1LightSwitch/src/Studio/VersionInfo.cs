namespace C1.LightSwitch.Studio
{
    /// <summary>
    /// These are const, so every assembly that uses them compiles the values in and keeps the old
    /// ones until it is rebuilt.
    /// </summary>
    internal static class VersionInfo
    {
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Studio for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
}
