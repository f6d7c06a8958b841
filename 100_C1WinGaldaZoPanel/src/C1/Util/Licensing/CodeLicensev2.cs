/*
 * Defines license tiers ranked by numeric value, and constant name strings hidden from property
 * grids and code completion.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
	internal enum LicenseLevel
	{
		Basic = 0,
		Standard = 1,
		Professional = 2,
	}

	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	internal static class LicenseStrings
	{
		public const string ComponentTypeName = "C1.Win.GaldaZoPanel";
		public const string ProductName = "InputPanel for .NET";
	}
}
