/*
 * Tracks the one element shown raised in flat mode and repaints it when the mouse leaves. isRaised
 * clips an element's rectangle to the data area, leaving footers unclipped vertically, and records
 * the element if the mouse is inside. check returns early while the point stays inside that
 * rectangle. Otherwise it invalidates that rectangle and then the first record selector, column
 * header, column footer or button-text cell under the point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1List.ListBase
{
    /// <summary>
    /// Handle flat mode.
    /// </summary>
    internal class FlatModeHelper
    {
        View m_owner;
        PopupEnum m_popType = PopupEnum.None;
        Rectangle m_raisedRect = Rectangle.Empty;
        int m_col = -1;
        int m_row = -1;

        internal FlatModeHelper(View owner)
        {
            m_owner = owner;
        }

        internal bool isRaised(PopupEnum pop, Rectangle r, int col, int row)
        {
            bool retval = false;
            Point m = Control.MousePosition;
            // The mouse position is read directly and converted to client coordinates, so the
            // result does not depend on any point from the caller.
            m = m_owner.PointToClient(m);
            if (r.Right > m_owner.m_dataRect.Right)
                r.Width = m_owner.m_dataRect.Right - r.Left;
            if (pop != PopupEnum.ColFooter &&  r.Bottom > m_owner.m_dataRect.Bottom)
                r.Height = m_owner.m_dataRect.Bottom - r.Top;
            if (r.Contains(m))
            {
                retval = true;
                m_raisedRect = r;
                m_popType = pop;
                m_col = col;
                m_row = row;
            }
            return retval;
        }
        internal void check(Point p)
        {
            if (m_popType != PopupEnum.None && m_raisedRect.Contains(p))
                return;

            if (m_popType != PopupEnum.None)
                m_owner.Invalidate(m_raisedRect);
            m_popType = PopupEnum.None;
            int row;
            if (m_owner.clickedRowSelector(p, out row))
            {
                m_owner.invalidateRecordSelectors(row);
                return;
            }
            int col;
            if ((col = m_owner.PointInColHeader(p)) >= 0)
            {
                m_owner.invalidateColHeader(col);
                return;
            }
            if ((col = m_owner.PointInColFooter(p)) >= 0)
            {
                m_owner.invalidateColFooter(col);
                return;
            }
            if (m_owner.clickedCell(p, out row, out col))
            {
                //get index of column clicked
                C1DisplayColumn dc = m_owner.m_columns[col];
                if (dc.ButtonText)
                    m_owner.InvalidateCell(row, col);
                return;
            }
            return;
        }
        internal void remove()
        {
            // Repaints the raised element, if any, and forgets it.
            if (m_popType != PopupEnum.None)
                m_owner.Invalidate(m_raisedRect);
            m_popType = PopupEnum.None;
        }
    };
}
