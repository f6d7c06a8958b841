namespace C1.LightSwitch.Studio
{
	/// <summary>
	/// Contains product information displayed in the LightSwitch client about dialog box.
	/// </summary>
	internal static class VersionInfo
	{
		/// <summary>
		/// Product version.
		/// </summary>
        public const string AssemblyVersion = "4.0.20192.87";

		/// <summary>
		/// Product copyright.
		/// </summary>
        public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";

		/// <summary>
		/// Product name.
		/// </summary>
        public const string Product = "VelteNor Studio for LightSwitch";

		/// <summary>
		/// Company name.
		/// </summary>
        public const string Company = "GrapeCity, Inc.";
	}
}
