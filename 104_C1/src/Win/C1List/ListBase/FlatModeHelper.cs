/*
 * Tracks at most one highlighted ("raised") region of a View under the mouse pointer. isRaised
 * records a rectangle when it holds the pointer. check then repaints the old region once the
 * pointer leaves it, and also repaints the element now under the pointer. remove clears the
 * highlight. The recorded rectangle, its kind and its cell are the state these calls share.
 */
namespace C1.Win.C1List.ListBase
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
	
    internal class FlatModeHelper
    {
        internal FlatModeHelper(View owner)
        {
            m_owner = owner;
        }
		
        /// <summary>
        /// r is first clipped to the owner's data area. Height is clipped only when the kind isn't
        /// ColFooter. The pointer, converted to client coordinates, is then tested against r; on a
        /// hit, the clipped rectangle, kind and cell become the raised state.
        /// </summary>
        internal bool isRaised(PopupEnum pop, Rectangle r, int col, int row)
        {
            bool isRaised = false;

            Point p = Control.MousePosition;
            p = m_owner.PointToClient(p);

            if (r.Right > m_owner.m_dataRect.Right)
                r.Width = m_owner.m_dataRect.Right - r.Left;
            if (pop != PopupEnum.ColFooter && r.Bottom > m_owner.m_dataRect.Bottom)
                r.Height = m_owner.m_dataRect.Bottom - r.Top;
			
            if (r.Contains(p))
            {
                isRaised = true;
                m_raisedRect = r;
                m_raisedPop = pop;
                m_cellCol = col;
                m_cellRow = row;
            }
            return isRaised;
        }
		
        /// <summary>
        /// While p stays inside the raised rectangle, nothing is repainted. Otherwise the old
        /// region is invalidated and cleared. Then only the first element found under p is
        /// invalidated, checked in this order: record selector, column header, column footer, cell.
        /// </summary>
        internal void check(Point p)
        {
            if (m_raisedPop != PopupEnum.None)
            {
                if (m_raisedRect.Contains(p))
                    return;
            }
			
            if (m_raisedPop != PopupEnum.None)
            {
                m_owner.Invalidate(m_raisedRect);
                m_raisedPop = PopupEnum.None;
            }
			
            int rec;
            if (m_owner.clickedRowSelector(p, out rec))
            {
                m_owner.invalidateRecordSelectors(rec);
                return;
            }
			
            int colIdx;
            colIdx = m_owner.PointInColHeader(p);
            if (colIdx >= 0)
            {
                m_owner.invalidateColHeader(colIdx);
                return;
            }
			
            colIdx = m_owner.PointInColFooter(p);
            if (colIdx >= 0)
            {
                m_owner.invalidateColFooter(colIdx);
                return;
            }
			
            int row, col;
            if (m_owner.clickedCell(p, out row, out col))
            {
                // A cell is repainted only when its column has ButtonText set.
                if (m_owner.m_columns[col].ButtonText)
                {
                    m_owner.InvalidateCell(row, col);
                }
            }
        }
		
        /// <summary>
        /// Same clearing as in check, without looking for a new element.
        /// </summary>
        internal void remove()
        {
            if (m_raisedPop != PopupEnum.None)
            {
                m_owner.Invalidate(m_raisedRect);
                m_raisedPop = PopupEnum.None;
            }
        }
		
        View m_owner;
        Rectangle m_raisedRect = Rectangle.Empty;
        PopupEnum m_raisedPop;
        int m_cellCol = -1;
        int m_cellRow = -1;
    }
}
