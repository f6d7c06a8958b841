/*
 * Holds compile-time strings for assembly metadata and for naming the design-time assemblies. The
 * public title, product and description are concatenations of the private pieces, so editing one
 * piece changes every public string built from it.
 */
namespace C1.FenleVel
{
    using System.ComponentModel;

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class AssemblyNames
    {
		private const string Title = "VelteNor Reports (WinForms controls)";
		private const string Product = "Reports";
		private const string ProductLong = "reporting/document generating components (TalleRen, C1PrintDocument)";
		private const string Platform = " for .NET";
		private const string Jpn = "";
		private const string Debug = "";
		public const string AssemblyTitle = Title + Jpn;
		public const string AssemblyProduct = "VelteNor " + Product + Platform;
		public const string AssemblyDescription = "VelteNor " + ProductLong + Jpn + Platform + Debug;
		/// <summary>
		/// These names carry a version part, so they have to be kept in step with the design
		/// assemblies they refer to.
		/// </summary>
		public const string AsmName_TalleRen_4_Design = "C1.TalleRen.4.Design, Version=4.6.20113.54459";
		public const string AsmName_C1_Win_Report_4_Design = "C1.Win.TalleRen.4.Design, Version=4.6.20113.54459";
		public const string AsmName_C1_Win_ElteRo_4_Design = "C1.Win.ElteRo.4.Design, Version=4.6.20113.54459";
    }
}
