/*
 * Lays out a list in which visible columns wrap onto stacked sub-lines, so each record takes
 * SubRows physical lines and no horizontal scroll bar is needed. computeColumnPositions drives the
 * layout: when SubRows is zero, _autoAdjustColumns assigns sub-lines by walking columns left to
 * right and wrapping at the data area's right edge; _fitColumns then scales each sub-line to fill
 * the data width, and Left positions are set per sub-line. Header, filter, footer, selector, cell
 * and heading rectangles are shifted down by the column's SubLine times the matching height. A
 * resize refits only its own sub-line, and a dropped column takes the sub-line of the column it
 * lands on.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1List.Design;

namespace C1.Win.C1List
{
	internal class MultipleLinesView : Split
	{
		/// <summary>
		/// Index of the column being resized, or -1; while set, computeColumnPositions returns at
		/// once and _fitSubline leaves columns at or before this index untouched.
		/// </summary>
		int m_ignoreCol=-1;
		/// <summary>
		/// Zero means sub-lines have not been assigned yet, which makes the next
		/// computeColumnPositions call run _autoAdjustColumns.
		/// </summary>
		int m_subrows = 0;

		internal MultipleLinesView()
		{
		}

		internal MultipleLinesView(ListBase.C1ListBase grid) : base(grid)
		{
		}

		internal MultipleLinesView(C1List grid) : base(grid)
		{
		}

		internal MultipleLinesView(ListBase.View other) : base(other)
		{
		}

		internal override void InitializeColumns(C1DataColumnCollection gridCols)
		{
			// Resetting to zero forces sub-line assignment to be recomputed for the new column
			// set.
			SubRows=0;
			base.InitializeColumns(gridCols);
		}

		/// <summary>
		/// Headers and the filter bar each take SubRows stacked lines from the top of m_dataRect;
		/// with header height 20 and SubRows 3 the header is 60 pixels and the data area starts 60
		/// lower, and the filter bar adds 4 pixels beyond its rows.
		/// </summary>
		protected override void computeColHeaderArea()
		{
			m_headerRect=m_dataRect;
			if (ColumnHeaders)
			{
				m_headerRect.Height=m_colHeaderHeight*SubRows;
				m_dataRect.Y+=m_colHeaderHeight*SubRows;
				m_dataRect.Height-=m_colHeaderHeight*SubRows;
			}
			if (m_filterBar)
			{
				m_filterRect=m_dataRect;
				m_filterRect.Height=DefaultRowHeight*SubRows+4;
				m_dataRect.Y+=m_filterRect.Height;
				m_dataRect.Height-=m_filterRect.Height;
			}
		}

		/// <summary>
		/// The footer band is taken from the bottom of the data area, one footer line per sub-line.
		/// </summary>
		protected override void computeColFooterArea()
		{
			m_footerRect=m_dataRect;
			if (m_colFooters)
			{
				m_footerRect.Height=m_colFooterHeight*SubRows;
				m_footerRect.Y=m_dataRect.Bottom-m_colFooterHeight*SubRows;
				m_dataRect.Height-=m_footerRect.Height;
			}
		}

		/// <summary>
		/// True when no visible column among those checked sits off sub-line zero.
		/// </summary>
		private bool _noSublines()
		{
			for (int i = 0; i < MaxCols - 1; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible && dc.SubLine != 0)
					return false;
			}
			return true;
		}

		private void _autoAdjustColumns()
		{
			// start subline count at zero
			int subline = 0;
			// start at status bar 
			int xPos = StatusWidth;
			// loop through all columns
			for (int i=0 ; i <= getRightCol() ; i++)
			{
				// get the current column
				C1DisplayColumn col = m_columns[i];

				// if visible then check for wrap
				if (col.Visible)
				{
					// adjust sub rows if xPos extends beyond visible 
					// width of control
					int nextPos = xPos + col.Width + col.ColumnDivider.Width;
					// A column wraps only when it starts inside the data area and would end at or
					// past its right edge.
					if (xPos < m_dataRect.Right && nextPos >= m_dataRect.Right) 
					{
						// new subline if this is not the first
						// col in current subline
						if (i != 0 && m_columns[PrevColumn(i-1)].SubLine != subline + 1)
							subline ++;

						// move start back to edge of grid
						nextPos = StatusWidth + col.Width + col.ColumnDivider.Width ;
					}
					// adjust start pos, for next loop through
					xPos = nextPos;

					// finally assign current subline..
					col.m_subline = subline;
				}
			}
			SubRows = subline + 1;
		}

		/// <summary>
		/// Sums width plus divider of the sub-line's visible columns; 0 when it has none.
		/// </summary>
		private int _getTotalWidths (int subline)
		{
			int cumWidth = 0;
			// sum all columns in this subline
			for (int i = 0 ; i < MaxCols ; i++)
			{
				C1DisplayColumn col = m_columns[i];
				if (col.Visible && col.SubLine == subline)
					cumWidth += col.Width + col.ColumnDivider.Width ;
			}
			return cumWidth;
		}

		/// <summary>
		/// Scales visible columns on the sub-line after index ignore by ratio with rounding, then
		/// adds whatever remains, positive or negative, to the sub-line's last visible column so
		/// the total equals the data width. Example: width 300, two 100-pixel columns, ratio 1.5
		/// gives 150 and 150 with nothing left over.
		/// </summary>
		private void _fitSubline(int subline, float ratio, int ignore)
		{
			// fit the columns in subline by ratio
			for (int i = 0; i < MaxCols; i++)
			{
				// Passing -1 scales every column on the sub-line.
				if (i > ignore) // #44067
				{
					// #44067: currently being moved
					C1DisplayColumn col = m_columns[i];
					if (col.Visible && col.SubLine == subline) 
						col.Width = (int)(ratio * col.Width + .5);
				}
			}
			if (MaxCols > 0)
			{
				// for anything leftover, stretch
				// the last column in the subline
				int cumWidth = _getTotalWidths(subline) ;
				if (cumWidth != m_dataRect.Width)
				{
					int difX = m_dataRect.Width - cumWidth ;
					C1DisplayColumn col = m_columns[_getLastColinSubline(subline)];
					col.Width += difX ;
				}
				cumWidth = _getTotalWidths(subline) ;
			}
		}

		/// <summary>
		/// Example: visible widths summing 250 in a 500-pixel data area give ratio 2, so each
		/// column on that sub-line doubles.
		/// </summary>
		private void _fitColumns()
		{
			for (int subline = 0; subline < SubRows; subline++)
			{
				// check the total widths
				int cumWidth = _getTotalWidths(subline) ;

				// do nothing if ratio is 1 or the subline has no visible column - no need to adjust columns
				if (cumWidth == 0 || cumWidth == m_dataRect.Width)
					continue;

				// ratio to fit the data area
				float ratio = (float)m_dataRect.Width/(float)cumWidth;
				_fitSubline(subline, ratio, -1);
			}
		}
		/// <summary>
		/// Highest index of a visible column on the sub-line; with none, falls back to
		/// PrevColumn(MaxCols - 1).
		/// </summary>
		private int _getLastColinSubline(int subline)
		{
			int lastCol = PrevColumn(MaxCols - 1);
			for (int i = 0 ; i < MaxCols ; i++)
			{
				C1DisplayColumn col = m_columns[i];
				if (col.Visible && col.SubLine == subline) 
					lastCol = i ;
			}
			return lastCol;
		}
		/// <summary>
		/// Lowest index of a visible column on the sub-line; with none, falls back to
		/// nextColumn(0).
		/// </summary>
		private int _getFirstColinSubline(int subline)
		{
			int firstCol = nextColumn(0);
			for (int i = 0 ; i < MaxCols ; i++)
			{
				C1DisplayColumn col = m_columns[i];
				if (col.Visible && col.SubLine == subline) 
					return i;
			}
			return firstCol;
		}

		/// <summary>
		/// Counts visible columns sharing col's sub-line, col itself included when visible.
		/// </summary>
		private int _getNColsInSubline(int col)
		{
			int subline = m_columns[col].SubLine;
			int n = 0;
			// #46154 - adjust for invisible cols
			for (int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible && dc.SubLine == subline) 
					n++;
			}
			return n;
		}

		/// <summary>
		/// Total width is the data width because every sub-line has been fitted to it; each
		/// sub-line's visible columns are packed left to right from getLeftStartPos.
		/// </summary>
		internal override void computeColumnPositions()
		{
			// endHorizontalResizing sets m_ignoreCol, so layout calls made during the base resize
			// return here.
			if (m_ignoreCol != -1)
				return ;	// dont calc col widths while resizing...

			// Sub-lines are assigned only once; later calls keep them and only refit widths.
			if (SubRows == 0)
				_autoAdjustColumns();
			_fitColumns();
	
			// calculate old style grid, with subs,
			m_colTotalWidth = m_dataRect.Width ;	
			int xPos;
			C1DisplayColumn col;
			for (int subline = 0 ; subline < SubRows ; subline++)
			{
				xPos = getLeftStartPos();
				for (int i=0 ; i <= getRightCol() ; i++)
				{
					col = m_columns[i];
					if (col == null || col.SubLine != subline)
						continue;
					if (col.Visible)
					{
						col.Left = xPos;
						xPos += col.Width + col.ColumnDivider.Width ;
					}
				}
			}
		}

		/// <summary>
		/// Every sub-line is fitted to the data width, so nothing scrolls horizontally.
		/// </summary>
		protected override bool needsHorzSB() 
		{
			return false;
		}

		/// <summary>
		/// Rescales the rest of the sub-line by the change in width left beside the resized column.
		/// Example: data width 400, column grows from 100 to 150, so oldWidth 300 and newWidth 250,
		/// and columns after it scale by 250/300. m_ignoreCol is cleared before OnSize so layout
		/// runs normally again.
		/// </summary>
		protected override void endHorizontalResizing()
		{
			m_ignoreCol = m_colSize;
			C1DisplayColumn dc = m_columns[m_colSize];
			int oldWidth = m_dataRect.Width - dc.Width;
			base.endHorizontalResizing();
			int newWidth = m_dataRect.Width - dc.Width;
			_fitSubline(dc.SubLine, ((float)newWidth) / ((float) oldWidth), m_ignoreCol);
			m_ignoreCol = -1;
			OnSize();
		}

		/// <summary>
		/// Same sub-line uses the base rule; on another sub-line, true only left of the data area,
		/// which endMoveColumn uses to shift the target index down by one.
		/// </summary>
		protected override bool insertionPos(int col, Point p)
		{
			C1DisplayColumn c = m_columns[col];
			C1DisplayColumn startCol = m_columns[m_colMoveStart];
			if (c.SubLine == startCol.SubLine)
				return base.insertionPos(col, p);
			else if (p.X < m_dataRect.Left)
				return true;
			else
				return false;
		}

		/// <summary>
		/// In ColMove, a column alone on its sub-line gets the No cursor, which endMoveColumn
		/// treats as a cancelled drop; in ColMoving the drag image follows the mouse and the
		/// insertion marker is redrawn at the column found by pointInColWidth.
		/// </summary>
		protected override bool continueMoveColumn(Point p)
		{
			bool res=false;
			switch (m_resizeType)
			{
				case ResizeType.ColMove:
					res=base.continueMoveColumn(p);
					if(res)
						if(_getNColsInSubline(m_colMoveStart) < 2)
							PushCursor(Cursors.No);
					break;
				case ResizeType.ColMoving:
					m_dragCol.Drag(PointToScreen(p));
					int pointed=-1;
					
					pointed = pointInColWidth(p);
					
					_hideMovingInfo();
					displayInsertionPoint(pointed, p);
					m_dragCol.Show();
					res=true;
					break;
			}
			return res;
		}

		protected override void endMoveColumn(System.Drawing.Point p)
		{
			m_autoScrollTimer.Stop();
			ReleaseCapture();
			m_dragCol.EndDrag(PointToScreen(p));
			if (m_colMoveIndicator != null)
			{
				m_colMoveIndicator.EndDrag();
				m_colMoveIndicator = null;
			}
			m_resizeType = ResizeType.None;
			// The No cursor leaves column order unchanged, so a column alone on its sub-line is
			// not moved.
			if (Cursor == Cursors.No)
				return;
			if (m_colMoveStart != m_colMoveEnd)
			{
				C1DisplayColumn dc = m_columns[m_colMoveStart];
				// Adjust m_colMoveEnd in case we want a different sub
				// if clicking on a subline over col headers, insert first
				// decrement by one to accommodate the remove below
				C1DisplayColumn col2 = m_columns[m_colMoveEnd];
				if (m_colMoveEnd != 0 && insertionPos(m_colMoveEnd, p))
					m_colMoveEnd --;
				m_columns.RemoveAt(m_colMoveStart);
				m_columns.Insert(m_colMoveEnd, dc);

				// get new subline from column where 
				// dragged item was dropped
				dc.m_subline = col2.SubLine;

				computeColumnPositions();
				Invalidate();
			}
		}

		/// <summary>
		/// Top of a sub-line's header band, from the first visible column's heading shifted down by
		/// sub-line times header height.
		/// </summary>
		private int _getYSubline(int subline)
		{
			int c = nextColumn(0);
			Rectangle tmp = getColumnHeadingRect(c);
			tmp.Offset(0, m_colHeaderHeight*subline);
			return tmp.Y;
		}

		internal override int getCellTop(C1DisplayColumn dc)
		{
			return (m_colHeaderHeight*dc.SubLine);
		}

		/// <summary>
		/// First matches a heading from getLeftCol to getRightCol; failing that, on another
		/// sub-line's header band, a point left of the data area maps to that sub-line's first
		/// column and right of it to its last; otherwise -1.
		/// </summary>
		protected override int pointInColWidth(Point p)
		{
			int i;
			// find column if its in current subline
			for (i = getLeftCol() ; i <= getRightCol() ; i++)
				if (getColumnHeadingRect(i).Contains(p))
					return i;

			// column not current subline, check others 
			int movingSubline = m_columns[m_colMoveStart].SubLine;
			for (int j = 0; j < SubRows; j++)
			{
				if (j == movingSubline)
					continue;

				int y = _getYSubline(j);
				if (p.Y >= y && p.Y <= y + m_colHeaderHeight)
				{
					if (p.X <= m_dataRect.Left)
						return _getFirstColinSubline(j); // beginning
					else if (p.X >= m_dataRect.Right)
						return _getLastColinSubline(j); // end
				}
			}
			return -1;
		}
		/// <summary>
		/// A row is partial when the current column's cell, taken from the base rectangle, reaches
		/// above or below the data area.
		/// </summary>
		protected override bool partialRow(int row)
		{
			Rectangle rc = base.getCellRect(row,m_currentColumn);
			if (rc.Bottom > m_dataRect.Bottom || rc.Top < m_dataRect.Top)
				return true;
			else
				return false;
		}
		protected override bool FilterColumnAt(Point p, out int col)
		{
			col = -1;
			for (int i = getLeftCol(); i<= getRightCol() ; i++)
				if (getFilterRect(i).Contains(p))
				{
					col = i;
					return true;
				}
			return false;
		}
		protected bool columnAt(Point p, int row, out int col)
		{
			col = -1;
			for (int i = getLeftCol(); i <= getRightCol(); i++)
			{
				if (getCellRect(row, i).Contains(p))
				{
					col = i;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The row comes from rowAt; the column is then matched against the sub-line-adjusted cells
		/// of that row.
		/// </summary>
		internal override bool clickedCell(Point p, out int row, out int col)
		{
			col = -1;
			if (rowAt(p, out row))
				return columnAt(p, row, out col);
			else
				return false;
		}

		/// <summary>
		/// Filter cell top: filter band top plus SubLine times one row and one divider.
		/// </summary>
		protected override Rectangle getFilterRect(int col)
		{
			Rectangle cellRect=getCellRect(getTopRow(), col);
			C1DisplayColumn c=m_columns[col];
			cellRect.Y=m_filterRect.Y+DefaultRowHeight*c.SubLine + c.SubLine*RowDivider.Width;
			return cellRect;
		}

		/// <summary>
		/// Example: DefaultRowHeight 16, divider 1, SubLine 2 moves the cell down 34 and makes it
		/// 17 high, one physical line.
		/// </summary>
		internal override Rectangle getCellRect(int row, int col)
		{
			Rectangle rc = base.getCellRect(row, col);
			C1DisplayColumn c=m_columns[col];
			rc.Y += DefaultRowHeight*c.SubLine + c.SubLine*RowDivider.Width ;
			rc.Height = DefaultRowHeight + RowDivider.Width ;
			return rc;
		}

		internal override Rectangle getColumnHeadingRect(int col)
		{
			Rectangle rc = base.getColumnHeadingRect(col);
			C1DisplayColumn c = m_columns[col];
			rc.Offset(0, m_colHeaderHeight * c.SubLine);
			return rc;
		}

		/// <summary>
		/// Starts from the base heading rect, moves to the footer top, then down SubLine footer
		/// heights.
		/// </summary>
		protected override Rectangle getColumnFooterRect(int col)
		{
			Rectangle footerRect = base.getColumnHeadingRect(col);
			footerRect.Y = m_footerRect.Top;
			C1DisplayColumn c = m_columns[col];
			footerRect.Offset(0, m_colFooterHeight * c.SubLine);
			return footerRect;
		}
		
		/// <summary>
		/// Row -1 is the selector beside the headers, below any caption, spanning all header
		/// sub-lines; other negative rows give the selector beside the footers.
		/// </summary>
		protected override Rectangle getRecordSelectorRect(int row)
		{
			if(row>=0)
				return base.getRecordSelectorRect(row);
			else
			{
				Rectangle rc = ClientRect;
				if (m_caption.Length != 0) 
					rc.Y += m_captionHeight;

				if(row==-1)
					rc.Height=m_colHeaderHeight*SubRows;
				else
				{
					rc=m_footerRect;
					rc.Height=m_colFooterHeight*SubRows;
					rc.X=ClientRect.X;
				}

				rc.Width=StatusWidth;
				return rc;
			}
		}

		/// <summary>
		/// Only the record's last sub-line draws RowDivider; inner boundaries use RowSubDivider, so
		/// records stay visually separate.
		/// </summary>
		protected override void	drawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
			r.Height -= 1 ;
			r.Width  -= 1 ;
	
			// use RowSubDivider if not last cell
			if (c.SubLine == SubRows - 1)
				RowDivider.DrawHorizontalLine(e.Graphics, r);
			else
				RowSubDivider.DrawHorizontalLine(e.Graphics, r);
			(c.ColumnDivider).DrawVerticalLine(e.Graphics, r);
		}

		/// <summary>
		/// Example: DefaultRowHeight 16, divider 1, SubRows 3 gives 51; zero SubRows falls back to
		/// one line.
		/// </summary>
		internal override int RowHeight
		{
			get
			{
				if (SubRows == 0)
					return DefaultRowHeight ;
				else
					return DefaultRowHeight * SubRows + (SubRows * RowDivider.Width);
			}
		}
		internal int SubRows
		{ 
			get
			{
				return m_subrows ;
			}
			set 
			{
				m_subrows = value ;
			}
		}

		/// <summary>
		/// m_owner must be a C1List, or the cast throws.
		/// </summary>
		private C1.Win.C1List.Util.GridLines RowSubDivider
		{
			get { return ((C1List)m_owner).RowSubDivider; }
		}

		/// <summary>
		/// A value of -1 means not computed; the first visible column is found and cached.
		/// </summary>
		internal override int getLeftCol()
		{
			if (m_leftColumn != -1)
				return m_leftColumn;
			else
			{
				m_leftColumn = nextColumn(0);
				return m_leftColumn;
			}
		}

		/// <summary>
		/// A negative value means not computed; the last visible column is found and cached.
		/// </summary>
		internal override int getRightCol()
		{
			if (m_rightColumn >= 0)
				return m_rightColumn;
			else
			{
				m_rightColumn = PrevColumn(MaxCols-1);
				return m_rightColumn;
			}
		}

		/// <summary>
		/// These overrides pass straight through and exist to set designer serialization:
		/// ClientRect, BorderSide and DefRecSelWidth are hidden, while internalCols is serialized
		/// as content with C1DisplayColumn elements.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal override Rectangle ClientRect
		{
			get { return base.ClientRect; } 
			set {base.ClientRect = value; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal override Border3DSide BorderSide
		{
			get { return base.BorderSide; }
			set { base.BorderSide = value; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
		internal override C1DisplayColumnCollection internalCols
		{
			get { return m_columns; }
			set { m_columns = value; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal override int DefRecSelWidth
		{
			get { return base.DefRecSelWidth; } 
			set { base.DefRecSelWidth = value; }
		}
	}
}
