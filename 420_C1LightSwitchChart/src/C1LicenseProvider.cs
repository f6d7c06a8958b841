using System.Windows;

#region Licensing
/// <summary>
/// Describes the licensing state.
/// </summary>
public enum C1License : long
{
	/// <summary>
	/// The component is fully licensed and distributed with proper license.
	/// </summary>
	Value = 625773600000000000L,
	/// <summary>
	/// Value is used for trial components.
	/// </summary>
	Trial = 30,
}
#endregion

namespace C1.LightSwitch.Chart
{
	#region Versioning info
	/// <summary>
	/// Constants for assembly attributes; being const, they are copied into any assembly that reads
	/// them at compile time.
	/// </summary>
	internal static class VersionInfo
	{
		public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
		public const string Product = "VelteNor Chart for LightSwitch";
		public const string Company = "GrapeCity, Inc.";
	}
	#endregion
}
