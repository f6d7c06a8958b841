/*
 * Tracks the one list-view element drawn raised in flat mode because the mouse is over it, and
 * repaints elements as the pointer moves. isRaised clips the element's rectangle to the data area
 * and records it when the mouse is inside. check invalidates the old raised area once the pointer
 * leaves it, then invalidates whatever element now lies under the pointer; remove drops the raised
 * state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;

namespace C1.Win.C1List.ListBase
{
	internal class FlatModeHelper
	{
		private View m_owner = null;
		private Rectangle m_raisedRect = Rectangle.Empty;
		private PopupEnum m_popType = PopupEnum.None;
		private int m_col = -1;
		private int m_row = -1;

		internal FlatModeHelper(View owner)
		{
			m_owner = owner;
		}

		internal bool isRaised(PopupEnum pop, Rectangle r, int col, int row)
		{
			bool ret = false;
			Point p = Control.MousePosition;
			p = m_owner.PointToClient(p);
			if(r.Right > m_owner.m_dataRect.Right)
				r.Width = m_owner.m_dataRect.Right - r.Left;
			// Column footers are clipped only horizontally, not to the bottom of the data area.
			if(pop != PopupEnum.ColFooter && r.Bottom > m_owner.m_dataRect.Bottom)
				r.Height = m_owner.m_dataRect.Bottom - r.Top;
			if(r.Contains(p))
			{
				ret = true;
				m_raisedRect = r;
				m_popType = pop;
				m_col = col;
				m_row = row;
			}
			return ret;
		}

		internal void check(Point p)
		{
			if(m_popType != PopupEnum.None)
			{
				// While the pointer stays inside the raised area nothing needs repainting.
				if(m_raisedRect.Contains(p))
					return;
			}
			if(m_popType != PopupEnum.None)
			{
				m_owner.Invalidate(m_raisedRect);
				m_popType = PopupEnum.None;
			}
			int row;
			int col;
			if(m_owner.clickedRowSelector(p, out row))
				m_owner.invalidateRecordSelectors(row);
			else if( (col = m_owner.PointInColHeader(p)) >= 0)
				m_owner.invalidateColHeader(col);
			else if( (col = m_owner.PointInColFooter(p)) >= 0)
				m_owner.invalidateColFooter(col);
			else if( m_owner.clickedCell(p, out row, out col) )
			{
				C1DisplayColumn dc = m_owner.m_columns[col];
				if(dc.ButtonText)
					m_owner.invalidateCell(row, col);
				else if(dc.Button && m_owner.clickButton(p, row, col))
					m_owner.invalidateCell(row, col);
			}
		}

		internal void remove()
		{
			if(m_popType != PopupEnum.None)
			{
				m_owner.Invalidate(m_raisedRect);
				m_popType = PopupEnum.None;
			}
		}
	}
}
