namespace C1.LightSwitch.Studio
{
	internal static class VersionInfo
	{
		/// <summary>
		/// This constant is compiled into its callers; rebuild dependents after changing the
		/// version.
		/// </summary>
		public const string AssemblyVersion = "4.0.20192.87";
		public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
		public const string Product = "VelteNor Studio for LightSwitch";
		public const string Company = "GrapeCity, Inc.";
	}
}
