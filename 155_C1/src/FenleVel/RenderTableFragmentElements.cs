// In no part: the table elements a table's fragment shows, under the obfuscated names its callers use (519's
// ImageCollector gathers the background images of each layer): p_e the rows, p_f the columns, p_g the cells,
// p_h the row groups, p_i the column groups, p_j the user cell groups, each one the fragment shows at least a
// part of (a cell or group by any of the rows and columns it spans, as RenderTable.Shows
// tells).
using System;
using System.Collections;
using System.Linq;

namespace C1.FenleVel
{
    public partial class RenderTableFragment
    {
        /// <summary>The rows the fragment shows that the table made.</summary>
        internal ArrayList p_e
        {
            get { return ShownVectors(RenderObject != null ? RenderObject.Rows : null, RowsOrdinals); }
        }

        /// <summary>The columns the fragment shows that the table made.</summary>
        internal ArrayList p_f
        {
            get { return ShownVectors(RenderObject != null ? RenderObject.Cols : null, ColsOrdinals); }
        }

        /// <summary>The cells the fragment shows a part of (a merged cell by any row and column it spans).</summary>
        internal ArrayList p_g
        {
            get
            {
                return Shown(RenderObject != null ? RenderObject.Cells : null,
                    o => RenderTable.Shows(this, ((TableCell)o).Col, ((TableCell)o).Row, ((TableCell)o).SpanCols, ((TableCell)o).SpanRows));
            }
        }

        /// <summary>The row groups the fragment shows a row of.</summary>
        internal ArrayList p_h
        {
            get { return Shown(RenderObject != null ? RenderObject.RowGroups : null, o => RenderTable.Overlaps(RowsOrdinals, ((TableVectorGroup)o).Position, Math.Max(1, ((TableVectorGroup)o).Count))); }
        }

        /// <summary>The column groups the fragment shows a column of.</summary>
        internal ArrayList p_i
        {
            get { return Shown(RenderObject != null ? RenderObject.ColGroups : null, o => RenderTable.Overlaps(ColsOrdinals, ((TableVectorGroup)o).Position, Math.Max(1, ((TableVectorGroup)o).Count))); }
        }

        /// <summary>The user cell groups with a range the fragment shows a cell of (a range's X and Width are
        /// columns, its Y and Height rows, as UserCellGroup.ContainsCell reads them).</summary>
        internal ArrayList p_j
        {
            get
            {
                return Shown(RenderObject != null ? RenderObject.UserCellGroups : null,
                    o => ((UserCellGroup)o).Ranges.Any(r => RenderTable.Shows(this, r.X, r.Y, r.Width, r.Height)));
            }
        }

        private static ArrayList Shown(IEnumerable items, Func<object, bool> shows)
        {
            ArrayList list = new ArrayList();
            if (items != null)
                foreach (object item in items)
                    if (shows(item))
                        list.Add(item);
            return list;
        }

        private static ArrayList ShownVectors(TableVectorCollection vectors, int[] ordinals)
        {
            ArrayList list = new ArrayList();
            if (vectors != null)
                foreach (int ordinal in ordinals)
                {
                    TableVector vector = vectors.FindVector(ordinal);
                    if (vector != null)
                        list.Add(vector);
                }
            return list;
        }
    }
}
