/*
 * Holds fixed build data: version strings, licence tiers, and the product's root namespace and
 * display name.
 */
#region Using directives

using System.ComponentModel;

#endregion Using directives

namespace C1.Util.Licensing
{
	#region License classes
	internal static class VersionInfo
	{
		private const string BuildSuffix = ".20203.457";
		private const string Ver = "2.0";
		/// <summary>
		/// These literals repeat Ver and BuildSuffix, so both constants come out as "2.0.20203.457"
		/// and all four must be edited together.
		/// </summary>
		internal const string AssemblyVersion = "2.0" + ".20203.457";
		internal const string ProductVersion = "2.0" + ".20203.457";
	}

	internal enum LicenseLevel
	{
		/// <summary>
		/// Zero, so an unset LicenseLevel value reads as Trial.
		/// </summary>
		Trial = 0,
		Standard = 1,
		Professional = 2,
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	internal static class ProductInfo
	{
		public const string RootNamespace = "C1.Win.C1DynamicHelp";
		public const string ProductName = "DynamicHelp for .NET";
	}
	#endregion License classes
}
