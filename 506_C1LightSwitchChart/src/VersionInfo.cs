namespace C1.LightSwitch.Chart
{
	internal static class VersionInfo
	{
		/// <summary>
		/// These are constants, so referencing assemblies keep old values until they are rebuilt.
		/// </summary>
		public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
		public const string Product = "VelteNor Chart for LightSwitch";
		public const string Company = "GrapeCity, Inc.";
	}
}
