using System.Reflection;

namespace C1.LightSwitch.Studio
{
    /// <summary>
    /// Shared version and branding strings, kept as constants for use in assembly attributes.
    /// </summary>
    internal static class VersionInfo
    {
        public const string AssemblyVersion = "4.0.20192.87";
        public const string Copyright = "(c) Example Components, Inc. All rights reserved.";
        public const string Product = "Example Suite for LightSwitch";
        public const string Company = "Example Components, Inc.";
    }
}
