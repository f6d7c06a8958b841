/*
 * Builds the list of cell ranges to export from a grid's selection, keeping several ranges only
 * when all of them line up with the first.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace C1.Win.BrateTra
{
    internal static class CommonExport
    {
        internal static List<CellRange> GetSelectedRanges(this BrateTraBase grid)
        {
            var ranges = new List<CellRange>();
            var srs = grid.SelectionRanges;
            if (srs.Count > 1)
            {
                var cr = srs[0];
                // If the second range covers the same rows as the first, every range must share
                // those rows; otherwise every range must share the first's columns.
                var isPosSameAsFirstRange = srs[1].r1 == cr.r1 && srs[1].r2 == cr.r2;
                foreach (var sr in srs)
                {
                    if (isPosSameAsFirstRange)
                        if (sr.r1 != cr.r1 || sr.r2 != cr.r2)
                        {
                            // One misaligned range discards the ranges collected so far and falls
                            // back to the single grid.Selection.
                            ranges.Clear();
                            ranges.Add(grid.Selection);
                            break;
                        }
                    if (!isPosSameAsFirstRange)
                        if (sr.c1 != cr.c1 || sr.c2 != cr.c2)
                        {
                            ranges.Clear();
                            ranges.Add(grid.Selection);
                            break;
                        }
                    ranges.Add(sr);
                }

            }
            else
                ranges.AddRange(srs);
            return ranges;
        }


    }
}
