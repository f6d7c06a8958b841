// In no part under C1.FenleVel: the fragment of a table that shows a cell (a table split over pages has one
// fragment a page), written from the RTF and XLS exporters (the XLS exporter's AdjustFragment is pointed here).
using System;

namespace C1.FenleVel
{
    public partial class RenderTable
    {
        /// <summary>Sets <paramref name="fragment"/> and <paramref name="bounds"/> to the table's fragment that shows
        /// the cell at <paramref name="col"/>, <paramref name="row"/> (spanning <paramref name="spanCols"/> columns and
        /// <paramref name="spanRows"/> rows) and its bounds; they stay as they are where the given fragment shows it
        /// already or no fragment does.</summary>
        internal void GetCellFragment(int col, int row, int spanCols, int spanRows, ref RenderTableFragment fragment, ref RectangleD bounds)
        {
            if (fragment != null && Shows(fragment, col, row, spanCols, spanRows))
                return;
            if (!HasFragments)
                return;
            foreach (RenderFragment rf in Fragments)
            {
                RenderTableFragment tf = rf as RenderTableFragment;
                if (tf != null && Shows(tf, col, row, spanCols, spanRows))
                {
                    fragment = tf;
                    bounds = tf.Bounds;
                    return;
                }
            }
        }

        /// <summary>Whether the fragment shows some row and some column of the cell's span.</summary>
        internal static bool Shows(RenderTableFragment fragment, int col, int row, int spanCols, int spanRows)
        {
            return Overlaps(fragment.RowsOrdinals, row, Math.Max(1, spanRows)) && Overlaps(fragment.ColsOrdinals, col, Math.Max(1, spanCols));
        }

        internal static bool Overlaps(int[] ordinals, int first, int count)
        {
            foreach (int ordinal in ordinals)
                if (ordinal >= first && ordinal < first + count)
                    return true;
            return false;
        }
    }
}
