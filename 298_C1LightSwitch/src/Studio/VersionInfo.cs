using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security;

namespace C1.LightSwitch.Studio
{
    internal static class VersionInfo
    {
        /// <summary>
        /// Kept as a constant so attributes can use it at compile time.
        /// </summary>
        public const string AssemblyVersion = "4.0.20192.87";
        /// <summary>
        /// Holds the notice text shown for the assembly.
        /// </summary>
        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
        public const string Product = "VelteNor Studio for LightSwitch";
        public const string Company = "GrapeCity, Inc.";
    }
}
