/*
 * Holds constant title and description strings for the Excel extension assembly, hidden from
 * editors and property browsers.
 */
namespace C1.Util.Licensing
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	internal static class AssemblyNames
	{
		public const string Title = "C1.Win.C1TrueDBGrid.Excel.4";
		public const string Desc = "C1.Win.C1TrueDBGrid.Excel extension.";
	}
}
