using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Maps a GridAllowMerging value to the kinds of cells it allows merging; each check tests
    /// the relevant flag, so combined values count too.
    /// </summary>
    internal static class GridAllowMergingEx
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
            // Top-left cells merge only when both column and row headers merge, which here holds
            // for AllHeaders and All.
            return allowMerging.MergeColumnHeaders() && allowMerging.MergeRowHeaders();
        }
    }
}
