/*
 * Extension methods test single GridAllowMerging flags by bitwise AND, so a combined value answers
 * each check on its own.
 */
namespace C1.Xamarin.Forms.Grid
{
	static class GridAllowMergingEx
	{
		public static bool MergeCells(this GridAllowMerging allowMerging)
		{
			return (allowMerging & GridAllowMerging.Cells) != 0;
		}

		public static bool MergeColumnHeaders(this GridAllowMerging allowMerging)
		{
			return (allowMerging & GridAllowMerging.ColumnHeaders) != 0;
		}

		public static bool MergeRowHeaders(this GridAllowMerging allowMerging)
		{
			return (allowMerging & GridAllowMerging.RowHeaders) != 0;
		}

		public static bool MergeTopLeftCells(this GridAllowMerging allowMerging)
		{
			// Top-left cells merge only when both header flags are set; either flag alone gives
			// false.
			return
				allowMerging.MergeColumnHeaders() &&
				allowMerging.MergeRowHeaders();
		}
	}
}
