/*
 * Tracks multi-column selection for one view and applies the usual click modifiers to the shared
 * SelectedColumnCollection. HandleSelCol reads the current modifier keys. Shift selects a range
 * from the anchor, Control adds the column if it is not yet selected, and a plain click clears the
 * selection and selects only this column. Every path then raises the grid's column-selected
 * notification.
 */
using System;
using System.Windows.Forms;
namespace C1.Win.C1List
{
    /// <summary>
    /// Helper class for multiple column selection
    /// </summary>
    internal class ColumnSelectionHandler
    {
        C1DataColumn m_startsel;
        SelectedColumnCollection m_selCols;
        ListBase.View m_owner;

        internal ColumnSelectionHandler(ListBase.View v, SelectedColumnCollection sc)
        {
            m_owner = v;
            m_selCols = sc;
        }
        internal void HandleSelCol(int col)
        {
            Keys e = Control.ModifierKeys;
            if ((e & Keys.Shift) != 0)
                SelectColRange(col);
            else if ((e & Keys.Control) != 0)
            {
                // Control-click never deselects; a column that is already selected is left
                // unchanged.
                if (m_owner.m_columns[col].m_dataCol.m_selected == false)
                    SelectCol(col);
            }
            else
            {
                UnSelectAll();
                SelectCol(col);
            }
            ColEventArgs ev = new ColEventArgs(col);
            m_owner.m_owner.NotifyColSelected(ev);
        }
        /// <summary>
        /// With no anchor, the clicked column becomes the anchor and is marked and added. Otherwise
        /// the anchor's display position is found, or 0 if it is not in the view, and the selection
        /// is rebuilt from every column between it and col inclusive. For example, anchor 4 and col
        /// 2 selects 2, 3 and 4.
        /// </summary>
        internal void SelectColRange(int col)
        {
            C1DisplayColumn dc;

            if (m_startsel == null)
            {
                dc = m_owner.m_columns[col];
                this.m_startsel = dc.m_dataCol;
                dc.m_dataCol.m_selected = true;
                this.m_selCols.Add(dc.m_dataCol);
                m_owner.InvalidateColumn(col);
            }
            else
            {
                int startidx = 0;
                int n;
                for (n = 0; n < m_owner.m_columns.Count ; n++)
                {
                    if (m_startsel == m_owner.m_columns[n].m_dataCol)
                    {
                        startidx = n;
                        break;
                    }
                }
                this.m_selCols.Clear();
                int st = Math.Min(col, startidx);
                int nd = Math.Max(col, startidx);
                for (n = st; n <= nd; n++)
                {
                    this.m_selCols.Add(m_owner.m_columns[n].m_dataCol);
                }
            }
        }
        /// <summary>
        /// The first column added to an empty selection becomes the anchor and the view's current
        /// column. Later columns are added only if they are absent.
        /// </summary>
        internal void SelectCol(int col)
        {
            if (this.m_selCols.Count > 0)
            {
                C1DisplayColumn dc = m_owner.m_columns[col];
                if (this.m_selCols.IndexOf(dc.m_dataCol) == -1)
                    this.m_selCols.Add(dc.m_dataCol);
            }
            else
            {
                C1DisplayColumn dc = m_owner.m_columns[col];
                m_owner.m_currentColumn = col;
                this.m_startsel = dc.m_dataCol;
                this.m_selCols.Add(dc.m_dataCol);
            }
        }
        internal void UnSelectAll()
        {
            this.m_startsel = null;
            this.m_selCols.Clear();
        }
    }
}
