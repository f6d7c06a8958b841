using System.Reflection;

namespace C1.LightSwitch.Studio
{
	internal static class VersionInfo
	{
		/// <summary>
		/// As a const, this version string is compiled into its users, so they must be rebuilt when
		/// it changes.
		/// </summary>
		public const string AssemblyVersion = "4.0.20192.87";
		public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
		public const string Product = "VelteNor Studio for LightSwitch";
		public const string Company = "GrapeCity, Inc.";
	}
}
