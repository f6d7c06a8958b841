using System.ComponentModel;

namespace C1.Util.Licensing
{
	#region AssemblyNames

	/// <summary>
	/// Hidden from IntelliSense and from the property grid, so these constants stay out of view for
	/// users of the assembly.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveDefaultConstructors", Justification = "This is a utility class for easy copying from one common source")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed", Justification = "This is a utility class for easy copying from one common source")]
	internal static class AssemblyNames
	{
		/// <summary>
		/// Name of the assembly displayed to the user. Ex. Spread, PivotGrid.
		/// </summary>
		public const string Title = "C1.Win.Data.Entity";
		
		/// <summary>
		/// Short one liner that describes this assembly. Ex. Sparkline .NET, Tabbed Messegaing UI.
		/// </summary>
		public const string Desc = "DataSource for EntityFramework";
	}

	#endregion
}
