namespace C1.LightSwitch.Chart
{
    /// <summary>
    /// Shared product text constants for the chart assembly.
    /// </summary>
    public static class VersionInfo
    {
        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Chart for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
}
