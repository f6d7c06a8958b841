using Android.Content.Res;
using Android.Icu.Text;
using Android.OS;
using Android.Util;
using C1.Android.Core;
using Java.Util;

namespace C1.Android.Grid
{
	internal static class GridAllowMergingEx
	{
		/// <summary>
		/// Body cells merge for any value with the Cells flag; the header-only values leave them
		/// unmerged.
		/// </summary>
		public static bool MergeCells(this GridAllowMerging allowMerging)
			=> (allowMerging & GridAllowMerging.Cells) != 0;

		public static bool MergeColumnHeaders(this GridAllowMerging allowMerging)
			=> (allowMerging & GridAllowMerging.ColumnHeaders) != 0;

		public static bool MergeRowHeaders(this GridAllowMerging allowMerging)
			=> (allowMerging & GridAllowMerging.RowHeaders) != 0;

		/// <summary>
		/// The top-left corner merges only when both column and row headers merge, so AllHeaders
		/// and All qualify but ColumnHeaders or RowHeaders alone do not.
		/// </summary>
		public static bool MergeTopLeftCells(this GridAllowMerging allowMerging)
			=> allowMerging.MergeColumnHeaders() && allowMerging.MergeRowHeaders();
	}
}
