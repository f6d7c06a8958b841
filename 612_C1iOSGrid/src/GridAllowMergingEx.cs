using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Maps a GridAllowMerging value to the kinds of cells it allows merging; each check compares
    /// for equality, so only the listed values count.
    /// </summary>
    internal static class GridAllowMergingEx
    {
        public static bool MergeCells(this GridAllowMerging allowMerging)
        {
            return allowMerging == GridAllowMerging.Cells || allowMerging == GridAllowMerging.All;
        }

        public static bool MergeColumnHeaders(this GridAllowMerging allowMerging)
        {
            return
                allowMerging == GridAllowMerging.ColumnHeaders ||
                allowMerging == GridAllowMerging.AllHeaders ||
                allowMerging == GridAllowMerging.All;
        }

        public static bool MergeRowHeaders(this GridAllowMerging allowMerging)
        {
            return
                allowMerging == GridAllowMerging.RowHeaders ||
                allowMerging == GridAllowMerging.AllHeaders ||
                allowMerging == GridAllowMerging.All;
        }

        public static bool MergeTopLeftCells(this GridAllowMerging allowMerging)
        {
            // Top-left cells merge only when both column and row headers merge, which here holds
            // for AllHeaders and All.
            return allowMerging.MergeColumnHeaders() && allowMerging.MergeRowHeaders();
        }
    }
}
