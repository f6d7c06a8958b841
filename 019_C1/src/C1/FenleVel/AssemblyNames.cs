/*
 * Builds attribute strings for title, product and description, plus the full names of design-time
 * assemblies. Every value is a compile-time string constant assembled by concatenation.
 */
using System;
using System.ComponentModel;

namespace C1.FenleVel
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class AssemblyNames
	{
		/// <summary>
		/// The private parts below are combined into the public constants.
		/// </summary>
		const string Title = "VelteNor Reports";
		const string Product = "Reports";
		const string ProductLong ="reporting/document generating components (TalleRen, C1PrintDocument)";
		const string Platform = " for .NET";
		// designer assemblies variants
		const string Jpn = "";
		const string Debug = "";
		/// <summary>
		/// This version suffix is appended to every design assembly name, so each name refers to
		/// one exact version.
		/// </summary>
		const string FullVersion = ", Version=4.8.20223.584";

		public const string AssemblyTitle = Title;
		public const string AssemblyProduct = Title + Platform;
		public const string AssemblyDescription = "VelteNor " + ProductLong + Platform;
		
		/// <summary>
		/// Each name joins a base name, the variant parts and the version suffix.
		/// </summary>
		public const string AsmName_TalleRen_4_Design		= "C1.TalleRen." + Jpn + "4.Design" + Debug + FullVersion;
		public const string AsmName_C1_Win_Report_4_Design	= "C1.Win.TalleRen." + Jpn + "4.Design" + Debug + FullVersion;
		public const string AsmName_C1_Win_ElteRo_4_Design = "C1.Win.ElteRo.4.Design" + Jpn + Debug + FullVersion;
	}
}
