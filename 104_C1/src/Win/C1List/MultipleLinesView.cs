/*
 * Lays out each record of the list as several stacked sub-lines, placing every column on one
 * sub-line according to its SubLine value. Layout runs through computeColumnPositions in three
 * steps. First, sub-line numbers are renumbered into a dense sequence that sets SubRows. Next,
 * each sub-line's visible columns are scaled to fill the data width, and finally left edges are
 * assigned per sub-line, which is why no horizontal scrollbar is ever shown. Header, footer,
 * filter and record-selector areas are SubRows bands tall, and cell, heading, filter and footer
 * rectangles are shifted down by the column's sub-line. Column dragging is extended so that a
 * column can move to another sub-line or, when dropped below the last one, start a new sub-line.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Collections;
using C1.Win.C1List.Util.Localization;
using C1.Win.C1List.Util.Licensing;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Splits;
using System.Xml;
using System.Xml.Serialization;


namespace C1.Win.C1List
{
	internal class MultipleLinesView : Split
	{
		internal MultipleLinesView(): base()
		{}

		internal MultipleLinesView(C1.Win.C1List.ListBase.C1ListBase grid): base ((C1.Win.C1List.ListBase.Frame)grid)
		{
		}

		internal MultipleLinesView(C1.Win.C1List.C1List grid): base((C1.Win.C1List.ListBase.Frame)grid)
		{
		}

		internal MultipleLinesView(C1.Win.C1List.ListBase.View other): base(other)
		{
		}

		internal override void InitializeColumns(C1DataColumnCollection gridCols)
		{
			// Starts with no sub-lines, so shouldAutoAdjust reports true until assignSubRows sets
			// a count.
			SubRows = 0;
			base.InitializeColumns (gridCols);
		}

		protected override void computeColHeaderArea()
		{
			m_headerRect= m_dataRect;
			if (ColumnHeaders)
			{
				// For example, a header height of 20 with 3 sub-lines reserves a 60 pixel header
				// and moves the data area down by the same amount.
				m_headerRect.Height = _nColHeaderHeight * SubRows;
				m_dataRect.Y += _nColHeaderHeight * SubRows;
				m_dataRect.Height -= _nColHeaderHeight * SubRows;
			}
			if (m_filterBar)
			{
				m_filterRect = m_dataRect;
				// The filter bar holds one default-height line per sub-line plus 4 pixels, carved
				// from the top of what remains of the data area.
				m_filterRect.Height = DefaultRowHeight * SubRows + 4;
				m_dataRect.Y += m_filterRect.Height;
				m_dataRect.Height -= m_filterRect.Height;
			}
		}

		protected override void computeColFooterArea()
		{
			m_footerRect = m_dataRect;
			if (_bShowColFooters)
			{
				m_footerRect.Height = _nColFooterHeight * SubRows;
				// The footer is taken from the bottom of the data area, one footer height per
				// sub-line.
				m_footerRect.Y = m_dataRect.Bottom - 
					_nColFooterHeight * SubRows;
				m_dataRect.Height -= m_footerRect.Height;
			}
		}

		private bool subrowsUnAssigned()
		{
			for(int i=0; i< MaxCols-1; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible && dc.SubLine != 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Renumbers sub-lines by runs in column order, counting hidden columns too. A new index
		/// starts whenever the value changes, so 0,0,2,2,5 becomes 0,0,1,1,2, and 0,1,0 becomes
		/// 0,1,2. SubRows ends up as the number of runs, or 0 for an empty collection.
		/// </summary>
		private void assignSubRows()
		{
			int index = -1;
			int nCurrSubline = -1;
            
			for(int i=0;i < m_columns.Count; i++)
			{
				C1DisplayColumn dc = ( C1DisplayColumn) m_columns[i];
				
				if (dc.m_subline != nCurrSubline)
				{
					nCurrSubline = dc.m_subline;
					index++;
				}
				dc.m_subline = index;
			}
			SubRows = index + 1;
		}

		private int SubLineWidths(int subLine)
		{
			int nWidth = 0;
			for (int i=0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if ( dc.Visible && dc.SubLine == subLine)
					nWidth += dc.Width + dc.ColumnDivider.Width;
			}
			return nWidth;
		}
                
		/// <summary>
		/// Scales the visible columns of the sub-line whose index is above skip, rounding to the
		/// nearest pixel. Rounding or width limits can leave a gap, which the last visible column
		/// in the sub-line absorbs, with its width floored at 0. For example, for a data width of
		/// 600 and widths 150 and 248, each with a 1 pixel divider, the ratio is 1.5. This gives
		/// 225 and 372, a total of 599, so the last column becomes 373.
		/// </summary>
		private void resizeSubLineCols(int subLine, float ratio, int skip)
		{
			for (int col=0; col < MaxCols; col++)
			{
				if (col > skip)
				{
					C1DisplayColumn dc = (C1DisplayColumn) m_columns[col];
					if (dc.Visible && dc.SubLine == subLine)
						dc.setWidth((int)((ratio * (float)dc.Width) + 0.5));
				}
			}
			// There is a possibility that all cols in this subline has MinWidth
			// with with still not satisfying the SubLine. Then just force the last
			// column to fit this sub width
			if (MaxCols > 0)
			{
				int subLineWidth = SubLineWidths(subLine);
				if (subLineWidth != m_dataRect.Width)
				{
					int delta = subLineWidth - m_dataRect.Width;
					C1DisplayColumn dc = (C1DisplayColumn) 
						m_columns[LastVisibleInSubLine(subLine)];
					if (dc == null || dc.SubLine != subLine)
						return;
					int newWidth = dc.Width - delta;
					if (newWidth < 0)
						newWidth = 0;
					dc.setWidth(newWidth);
				}
				subLineWidth = SubLineWidths(subLine);
			}
		}

		private void resizeToFit()
		{
			for (int i=0; i<SubRows; i++)
			{
				int subLineWidth = SubLineWidths(i);
				if (subLineWidth != m_dataRect.Width)
					resizeSubLineCols(i, (float) m_dataRect.Width / (float) subLineWidth, -1);
			}
		}

		private int LastVisibleInSubLine(int subLine)
		{
			// Falls back to the last visible column overall when no visible column sits on this
			// sub-line.
			int j = PrevVisibleCol(MaxCols - 1);
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn dc =  m_columns[i];
				if (dc.Visible && dc.SubLine == subLine)
					j = i;
			}
			return j;
		}

		private int FirstVisibleInSubLine(int subLine)
		{
			// Falls back to the first visible column overall when no visible column sits on this
			// sub-line.
			int j = NextVisibleCol(0);
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn dc =  m_columns[i];
				if (dc.Visible && dc.SubLine == subLine)
					return i;
			}
			return j;
		}

		private int GetNumberOfColsInSubLine(int col)
		{
			int subrow = m_columns[col].SubLine;
			int retVal = 0;
			for (int i=0; i<MaxCols; i++)
			{
				C1DisplayColumn dc =  m_columns[i];
				if (dc.Visible && dc.SubLine == subrow)
					retVal ++;
			}
			return retVal;
		}

		internal virtual bool shouldAutoAdjust()
		{
			return (SubRows == 0);
		}

		/// <summary>
		/// Compute positions in pixels of each col.
		/// </summary>
		internal void setColStartPosition()
		{
			m_colTotalWidth = 0;
			// Each sub-line restarts at the same left edge. m_colTotalWidth ends as the rightmost
			// edge of the widest sub-line.
			for (int subrow=0; subrow < SubRows ; subrow++)
			{
				int left = getLeftStartPos();

				for (int col=0; col <= getRightCol(); col++)
				{
					C1DisplayColumn dc =  m_columns[col];
					if (dc != null && dc.SubLine == subrow && dc.Visible)
					{
						dc.Left = left;
						left += dc.Width + dc.ColumnDivider.Width;
						if (left > m_colTotalWidth)
							m_colTotalWidth = left;
					}
				}
			}
		}
		
		/// <summary>
		/// Sums the widths of all visible columns across every sub-line, not the width of any
		/// single line.
		/// </summary>
		internal int _totColWidths()
		{
			int w=0;
			for(int i=0,cnt=MaxCols; i < cnt; i++)
			{
				C1DisplayColumn dc =  m_columns[i];
				if (dc != null && dc.Visible)
					w += dc.Width + dc.ColumnDivider.Width;
			}
			return w;
		}

		private int resizingCol = -1;
		private bool recursive = false;
		private bool internalInsert = false;

		internal override void computeColumnPositions()
		{
			// Returns while a drag-resize is being finished, so the base resize cannot reflow the
			// sub-line before endHorizontalResizing rescales it. The recursive flag makes nested
			// calls return at once while a layout is in progress.
			if (resizingCol != -1 || MaxCols == 0)
				return;
			if (recursive)
				return;
			recursive = true;

			// Renumbering must come first because resizeToFit and setColStartPosition both iterate
			// over SubRows.
			assignSubRows();
			resizeToFit();
			setColStartPosition();
			recursive = false;
		}

		// to avoid horz scrolling
		protected override bool needsHorzSB()
		{
			return false;
		}
		
		// extended Resizing
		protected override void endHorizontalResizing()
		{
			// Keeps the space left beside the column before and after the drag, then scales the
			// sub-line's columns that follow it by that ratio. For example, in a 600 pixel area a
			// column widened from 200 to 300 gives a ratio of 300/400, or 0.75. The last visible
			// column in the sub-line then absorbs any remainder.
			resizingCol = _nResizeColIndex;

			C1DisplayColumn dcOrg = (C1DisplayColumn)m_columns[_nResizeColIndex];
			int oldWidth = m_dataRect.Width - dcOrg.Width;
			
			base.endHorizontalResizing ();
			
			int newWidth = m_dataRect.Width - dcOrg.Width;

			resizeSubLineCols(dcOrg.SubLine, (float)newWidth / (float)oldWidth, resizingCol) ;
			resizingCol = -1;

			OnSize();
		}

		// Extended Column Moving
		private bool FirstValidInSubLine(int column)
		{
			// Within the start column's own sub-line, only position decides. On another sub-line,
			// that line's first visible column never counts.
			C1DisplayColumn dcCurrent = m_columns[column];
			C1DisplayColumn dcStart = m_columns[_nColMoveStartIndex];
			if (dcCurrent.m_subline == dcStart.m_subline)
				return (column < _nColMoveStartIndex);

			int cols = FirstVisibleInSubLine(dcCurrent.SubLine);
			if (column == cols)
				return false;
			return (column < _nColMoveStartIndex);
		}

		protected override bool isLeftInsert(int col, Point p)
		{
			C1DisplayColumn dcCurrent = m_columns[col];
			C1DisplayColumn dcStart = m_columns[_nColMoveStartIndex];
			if (dcCurrent.SubLine == dcStart.SubLine)
				return base.isLeftInsert (col, p);
			// On a different sub-line, a left insert happens only when the pointer is left of the
			// data area, as pointInColWidth maps that area to the line's first column.
			return p.X < m_dataRect.Left;
		}

		protected override void drawColMoveIndicator(int col, Point p)
		{
			// -2 means the drop lands below the last sub-line. The indicator is drawn one band
			// below the headers, measured from the first visible column's header.
			if (col == -2)
			{
				Point p1 = new Point(m_clientRect.Left, setInsertionLop(this.SubRows+1));
				p1 = PointToScreen(p1);
				if (m_colMoveIndicator == null)
					createInsertionBMP(this._nColHeaderHeight/2, p1);
				else
					m_colMoveIndicator.Drag(p1);
			}
			else
				base.drawColMoveIndicator (col, p);
		}

		protected override void displayInsertionPoint(int col, Point p)
		{   
			internalInsert = false;
			if (col == -2)
			{
				// A drop that creates a new sub-line targets the last visible column, and
				// endMoveColumn then gives the moved column a sub-line past the current ones.
				internalInsert = true;
				_nColMoveEndIndex = PrevVisibleCol(MaxCols - 1);
				drawColMoveIndicator(col, p);
			}
			else
				base.displayInsertionPoint (col, p);
		}

		protected override bool continueMoveColumn(Point p)
		{
			bool retVal = false;
			switch (_resizeType)
			{
				case ResizeType.ColMoving:
				{
					m_dragCol.Drag(PointToScreen(p));
					int col = -1;
            
					col = pointInColWidth(p);

					_hideMovingInfo();

					displayInsertionPoint(col, p);

					m_dragCol.Show();

					retVal = true;
				}
					break;

				case ResizeType.ColMove:
				{
					retVal = base.continueMoveColumn (p);
				}
					break;
			}
			return retVal;
		}

		
		protected override void endMoveColumn(Point p)
		{
			this._timerAutoScroll.Stop();

			ReleaseCapture();

			m_dragCol.EndDrag(PointToScreen(p));
			if (m_colMoveIndicator != null)
			{
				m_colMoveIndicator.EndDrag();
				m_colMoveIndicator = null;
			}
			_resizeType = ResizeType.None;

			// A no-entry cursor means the drop was rejected, so the drag is cleaned up without
			// moving anything.
			if (Cursor == Cursors.No )
				return;

			if (internalInsert || _nColMoveStartIndex != _nColMoveEndIndex)
			{
				_colMoving = true;
				//
				//	Fire before doing actual insertion.
				ColMoveEventArgs cme = new ColMoveEventArgs(_nColMoveStartIndex,
					_nColMoveEndIndex);
				m_owner.NotifyColMove(cme);
				if (!cme.Cancel)
				{
					C1DisplayColumn dcMoving = (C1DisplayColumn) m_columns[_nColMoveStartIndex];
					C1DisplayColumn dcTarget = (C1DisplayColumn) m_columns[_nColMoveEndIndex];
					// A new sub-line gets the number SubRows, and the next assignSubRows renumbers
					// it densely.
					if (internalInsert)
						dcMoving.m_subline = this.SubRows;
					else
					{
						if (dcMoving.SubLine != dcTarget.SubLine)
						{
							// When moving across sub-lines, the insertion index is stepped to the
							// dropped-on side of the target and clamped to the range 0 to the
							// right column. The moved column still takes the original target's
							// sub-line.
							if (isLeftInsert(_nColMoveEndIndex, p))
							{
								_nColMoveEndIndex--;
							}
							else
							{
								_nColMoveEndIndex++;
							}
							_nColMoveEndIndex = Math.Min(getRightCol(),Math.Max(0, _nColMoveEndIndex));
						}

						dcMoving.m_subline = dcTarget.m_subline;
					}
					m_columns.RemoveAt(_nColMoveStartIndex);
					// Cleared before Insert because LayoutColumns returns without relayout while
					// _colMoving is set.
					this._colMoving = false;
					m_columns.Insert(_nColMoveEndIndex, dcMoving);
					Invalidate();
				}
				_colMoving = false;
			}
		}
		
		private int setInsertionLop(int col)
		{
			int first = NextVisibleCol(0);
			Rectangle rc = getColumnHeadingRect(first);
			rc.Offset(0, this._nColHeaderHeight * col);
			return rc.Y;
		}
		
		internal override int getCellTop (C1DisplayColumn dc)
		{
			return this._nColHeaderHeight * dc.SubLine;
		}
		
		/// <summary>
		/// Header rectangles are tested first. Otherwise, a pointer within another sub-line's band
		/// but outside the data area to the left or right maps to that line's first or last visible
		/// column. At or below the band after the last sub-line, it returns -2. Anything else
		/// returns -1.
		/// </summary>
		protected override int pointInColWidth(Point p)
		{
			for (int i=getLeftCol(); i <= getRightCol(); i++)
			{
				if (getColumnHeadingRect(i).Contains(p))
					return i;
			}
			int startCol = m_columns[_nColMoveStartIndex].SubLine;
			for (int i=0; i <= this.SubRows; i++)
			{
				if (i != startCol)
				{
					int top = setInsertionLop(i);
					if (p.Y >= top && p.Y <= top + this._nColHeaderHeight)
					{
						if (p.X <= m_dataRect.Left)
							return FirstVisibleInSubLine(i);
						if (p.X >= m_dataRect.Right)
							return LastVisibleInSubLine(i) ;
					}
					if (p.Y >= top && i == this.SubRows)
						return -2;
				}
			}
			return -1;
		}

		protected override bool partialRow(int row)
		{
			Rectangle rc = base.getCellRect (row, m_currentColumn);
			if (rc.Bottom > m_dataRect.Bottom ||rc.Top < m_dataRect.Top)
				return true;
			return false;
		}
		
		protected override bool FilterColumnAt(Point p, out int col)
		{
			col = -1;
			for (int i=getLeftCol(); i <= getRightCol(); i++)
			{
				if (getFilterRect(i).Contains (p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}
            
		protected bool columnAt(Point p, int row, out int col)
		{
			col = -1;
			for (int i=getLeftCol(); i <= getRightCol(); i++)
			{
				if ( i < 0 )
					break;
				if (getCellRect (row, i).Contains (p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}

		internal override bool clickedCell(Point p, out int row, out int col)
		{
			col = -1;
			// col is set first because rowAt failing skips columnAt entirely.
			return (rowAt(p, out row) && columnAt(p, row, out col));
		}
		

		protected override Rectangle getFilterRect(int col)
		{
			Rectangle rc = getCellRect(getTopRow(), col);
			C1DisplayColumn dco = (C1DisplayColumn)	m_columns[col];
			rc.Y = m_filterRect.Y + 
				DefaultRowHeight * dco.SubLine + 
				dco.SubLine * RowDivider.Width;
			return rc;
		}

		internal override Rectangle getCellRect(int row, int col)
		{
			Rectangle rc = base.getCellRect(row, col);
			C1DisplayColumn dco = (C1DisplayColumn)	m_columns[col];
			rc.Y += DefaultRowHeight * dco.SubLine + 
				dco.SubLine * RowDivider.Width;
			rc.Height = DefaultRowHeight + RowDivider.Width;
			return rc;
		}

		internal override System.Drawing.Rectangle getColumnHeadingRect(int col)
		{
			Rectangle rc = base.getColumnHeadingRect(col);
			C1DisplayColumn dco = (C1DisplayColumn)	m_columns[col];
			rc.Offset(0, this._nColHeaderHeight * dco.SubLine);
			return rc;
		}

		protected internal override Rectangle getColumnFooterRect(int col)
		{
			bool oldVal = this._bShowColHeaders;
			// Header visibility is forced on only for the base heading computation and then
			// restored. The rectangle is moved to the footer top plus one footer height per
			// sub-line.
			this._bShowColHeaders = true;
			Rectangle rc = base.getColumnHeadingRect (col);
			this._bShowColHeaders = oldVal;
			rc.Y = this.m_footerRect.Top;
			C1DisplayColumn dco = (C1DisplayColumn)	m_columns[col];
			rc.Offset(0, this._nColFooterHeight * dco.SubLine);
			return rc;
		}

		protected internal override Rectangle getRecordSelectorRect(int row)
		{
			if (row >= 0)
				return base.getRecordSelectorRect (row);
            
			Rectangle rc = this.ClientRect;
			if (_strCaption.Length != 0)
				rc.Y += _nCaptionHeight;

			// Row -1 gives the selector beside the column headers, below any caption. Other
			// negative rows give the selector beside the footer area. Both are SubRows bands tall.
			if (row == -1)
				rc.Height = this._nColHeaderHeight * SubRows;
			else
			{
				rc = m_footerRect;
				rc.Height = this._nColFooterHeight * SubRows;
				rc.X = this.ClientRect.X;
			}
			rc.Width = StatusWidth;
			return rc;
		}

		internal override RowSizingEnum getRowSizing() 
		{
			// Any sizing mode other than None is widened to AllRows.
			if (_allowRowSizing != RowSizingEnum.None)
				return RowSizingEnum.AllRows;
			return _allowRowSizing;
		}

		internal override void setRowHeight(int height) 
		{
			if (SubRows == 0)
			{
				base.setRowHeight (height);
				return;
			}
			
			// The height covers the whole record, so one divider per sub-line is removed before
			// splitting it evenly. For example, 63 with 3 sub-lines and 1 pixel dividers gives 20,
			// and integer division drops any remainder. The RowHeight getter below computes the
			// inverse.
			height = (height - SubRows * RowDivider.Width) / SubRows;
			m_owner._rowHeight = height;
		}
		
		protected override void drawCellLines(PaintEventArgs e, Rectangle r,
			C1DisplayColumn c)
		{
			// The rectangle is shrunk by one pixel so the lines fall inside the cell. Only the
			// last sub-line draws the record divider, and the inner sub-lines use the sub-divider
			// instead.
			r.Height--;
			r.Width--;
			if (c.SubLine ==  SubRows - 1)
				this.RowDivider.DrawHorizontalLine(e.Graphics, r);
			else
				this.RowSubDivider.DrawHorizontalLine(e.Graphics, r);
			
			bool rtl = m_owner.RightToLeft == RightToLeft.Yes;
			c.ColumnDivider.DrawVerticalLine(e.Graphics, r, rtl);
		}

		internal override int RowHeight
		{
			get
			{
				if (SubRows == 0)
					return DefaultRowHeight;
				return DefaultRowHeight * SubRows + SubRows * RowDivider.Width;
			}
		}

		internal int SubRows
		{
			get
			{
				return m_subrows;
			}
			set
			{
				m_subrows = value;
			}
		}

		private C1.Win.C1List.Util.GridLines RowSubDivider
		{
			get
			{
				// Requires the owner to be a C1List, otherwise the cast throws.
				return ((C1.Win.C1List.C1List)m_owner).RowSubDivider;
			}
		}
        
		internal override void DrawEmptyCell(PaintEventArgs e, int lastrow, int row, int col, Rectangle rect)
		{
			C1DisplayColumn dcCurrent = m_columns[col];
			if (dcCurrent == null || !dcCurrent.Visible)
				return;

            Style baseStyle = m_styleNormal.Clone();

            // Takes X and width from the last row's cell and Y from the given area, then offsets Y
            // to this column's sub-line.
            Rectangle r = getCellRect(lastrow, col);
			r.Y = rect.Y;
			r.Y += DefaultRowHeight * dcCurrent.SubLine + 
				dcCurrent.SubLine * RowDivider.Width;
            // Even rows take the even-row style. The column style is merged last, with a different
            // flag.
            if (_bAlternatingRows)
            {
                if (row % 2 == 0)
                {
                    baseStyle._mergeWithNameStyle(m_styleEvenRow, false);
                }
                else
                {
                    baseStyle._mergeWithNameStyle(m_styleOddRow, false);
                }
            }
            baseStyle._mergeWithNameStyle(m_columns[col].Style, true);
            baseStyle.Draw(e.Graphics, r, "");

            drawCellLines(e, r, m_columns[col]);
		}
        
		internal override int getLeftCol()
		{
			// -1 means not cached, and the value is recomputed from the first visible column.
			if (m_leftColumn != -1)
				return m_leftColumn;
			m_leftColumn = NextVisibleCol(0);
			return m_leftColumn;
		}

		internal override int getRightCol()
		{
			// Any negative value means not cached, and the value is recomputed from the last
			// visible column.
			if (m_rightColumn >= 0)
				return m_rightColumn;
			m_rightColumn = PrevVisibleCol(MaxCols - 1);
			return m_rightColumn;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal override Rectangle ClientRect
		{
			get
			{
				return base.ClientRect;
			}
			set
			{
				base.ClientRect = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal override Border3DSide BorderSide
		{
			get
			{
				return base.BorderSide;
			}
			set
			{
				base.BorderSide = value;
			}
		}

		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		internal override C1DisplayColumnCollection internalCols
		{
			get
			{
				return m_columns;
			}
			set
			{
				m_columns = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal override int DefRecSelWidth
		{
			get
			{
				return base.DefRecSelWidth;
			}
			set
			{
				base.DefRecSelWidth = value;
			}
		}

        internal override void OnClick(Point p)
		{
			// Acts only when the release point equals the press point, so a drag does not count as
			// a click. A header click fires its event before sorting on that column.
			bool fireEvent = p.X == _ptClick.X && p.Y == _ptClick.Y;
			if (!fireEvent)
				return;
			View oldView = m_owner.m_views.CurrentView;
			m_owner.m_views.SetCurrentView(this);
			int col;
			if (IsClickedColumnHeader(p, out col))
			{
				m_owner.NotifyHeadClick(new ColEventArgs(col));
				sortOn(col);
				this.m_isColSorting = true;
			}
			else
			{
				int footerCol = PointInColFooter(p);
				if (footerCol != -1)
				{
					m_owner.NotifyFootClick(new ColEventArgs(footerCol));
				}
			}
		}
		/// <summary>
		/// Entry point for all size changes
		/// </summary>
		internal override void OnSize()
		{
			base.OnSize ();
			base.OnSize();
		}

        internal override void LayoutColumns()
        {
            if (_colMoving)
                return;
            OnSize();
        }
	}
}
