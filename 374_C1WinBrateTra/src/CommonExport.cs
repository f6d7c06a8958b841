/*
 * Builds the list of cell ranges to export from a grid's selection. Several ranges are kept
 * separately only when they all span the same rows, or all span the same columns; otherwise the
 * grid's whole Selection is used instead.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    internal static class CommonExport
    {
        internal static List<CellRange> GetSelectedRanges(this BrateTraBase grid)
        {
            List<CellRange> ranges = new List<CellRange>();

            // Handling of multi-range selection.
            IList<CellRange> selectionRanges = grid.SelectionRanges;
            if (selectionRanges.Count > 1)
            {
                // Checking whether the same rows or the same columns are
                // selected in all ranges. Otherwise export entire selection.
                CellRange firstRange = selectionRanges[0];
                CellRange secondRange = selectionRanges[1];
                // Rows are compared when the first two ranges share r1 and r2; otherwise columns
                // are compared. For example, rows 2–5 in both ranges, with columns 0–1 and 4–6,
                // gives checkRows true.
                bool checkRows = firstRange.r1 == secondRange.r1 && firstRange.r2 == secondRange.r2;
                foreach (CellRange range in selectionRanges)
                {
                    if (checkRows)
                    {
                        // checking rows
                        if (range.r1 != firstRange.r1 || range.r2 != firstRange.r2)
                        {
                            // Drop the ranges already accepted so the result holds only the single
                            // combined Selection.
                            ranges.Clear();
                            // export entire selection
                            ranges.Add(grid.Selection);
                            break;
                        }
                    }
                    else
                    {
                        // checking columns
                        if (range.c1 != firstRange.c1 || range.c2 != firstRange.c2)
                        {
                            ranges.Clear();
                            // export entire selection
                            ranges.Add(grid.Selection);
                            break;
                        }
                    }
                    ranges.Add(range);
                }
            }
            else
            {
                // Zero or one range is returned unchanged; an empty selection yields an empty
                // list.
                ranges.AddRange(selectionRanges);
            }

            return ranges;
        }
    }
}
