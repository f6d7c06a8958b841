using System.ComponentModel;

namespace C1.Win.C1Themes
{
	// Workaround to get rid of superfluous design-time assembly load
	
    [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [Browsable(false)]
    internal static class DesignAssembly
    {
		/// <summary>
		/// A full assembly name used as a constant; the version must match the design assembly that
		/// is deployed.
		/// </summary>
		public const string Name = "C1.Win.C1Themes.4.Design, Version=4.0.20173.286";
    }
}
