/*
 * Holds compile-time string constants for assembly metadata, and the versioned names of three
 * design-time assemblies, built by joining private string pieces.
 */
namespace C1.FenleVel
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Hidden from property grids and from IntelliSense.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	static internal class AssemblyNames
	{
		const string
			Title = "VelteNor Reports",
			Product = "Reports",
			ProductLong = "reporting/document generating components (TalleRen, C1PrintDocument)",
			Platform = " for .NET",
			Jpn = "",
			Debug = ""
			;

		/// <summary>
		/// The pieces are joined at compile time, so AssemblyProduct becomes "VelteNor Reports for
		/// .NET".
		/// </summary>
		public const string
			AssemblyTitle = Title,
			AssemblyProduct = "VelteNor " + Product + Platform,
			AssemblyDescription = "VelteNor " + ProductLong + Platform,
			AsmName_TalleRen_4_Design = "C1.TalleRen.4.Design, Version=4.0.20203.457",
			AsmName_C1_Win_Report_4_Design = "C1.Win.TalleRen.4.Design, Version=4.0.20203.457",
			AsmName_C1_Win_ElteRo_4_Design = "C1.Win.ElteRo.4.Design, Version=4.0.20203.457"
			;
	}
}
