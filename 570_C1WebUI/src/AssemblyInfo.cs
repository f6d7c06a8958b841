// AssemblyInfo stands in no part of the Web Forms framework; written here from its callers: the calendar names
// its design-time types as "…, C1.Web.UI.Design" + VersionMark, the grid view as "…, C1.Web.UI.Design.3".
namespace C1.Web.UI
{
	internal static class AssemblyInfo
	{
		/// <summary>The version suffix of this assembly family's names.</summary>
		internal const string VersionMark = ".3";
	}
}
