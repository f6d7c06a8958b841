namespace C1.LightSwitch.Studio
{
    static class VersionInfo
    {
        /// <summary>
        /// The constants here are compile-time values, so they are copied into any assembly that
        /// references them.
        /// </summary>
        public const string AssemblyVersion = "4.0.20192.87";

        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Studio for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
}

public enum C1License : long
{
    Value = 624827520000000000L,
    Trial = 30L
}
