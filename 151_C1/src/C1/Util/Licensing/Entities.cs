/*
 * Compile-time string constants naming the tree view assembly and building its version text, where
 * VersionStr joins the major-minor part with the build suffix.
 */
using System.ComponentModel;

namespace C1.Util.Licensing 
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	static class AssemblyNames
	{
		public const string Title = "C1.Win.TreeView";
		public const string Desc = "TreeView for .NET";
	}

	static class VersionConst
	{
		internal const string VerString = VersionStr;
		/// <summary>
		/// Both parts are consts, so the result is fixed at compile time: "4.0" plus ".20222.566"
		/// gives "4.0.20222.566", which VerString repeats.
		/// </summary>
		internal const string VersionStr = _majorMinor + _build;
		internal const string VerAsmName = "4";
		const string _build = ".20222.566";
		const string _majorMinor = "4.0";
	}
}
