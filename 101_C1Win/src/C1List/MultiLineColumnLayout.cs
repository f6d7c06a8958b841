/*
 * Lays out a list view whose columns wrap onto several stacked sublines inside each row, so the
 * view never shows a horizontal scrollbar. RecalculateLayout drives the layout. While no line
 * count exists, it first gives each visible column a subline by wrapping at the view's right edge.
 * It then rescales each subline's columns so together they fill the view width, and finally sets
 * every column's X position. The shared lineCount scales the header, filter bar, footer, record
 * selector and row heights, and the cell, column, filter and footer rectangle overrides shift each
 * column down by its subline. Resize and drag-move overrides keep sublines consistent, and
 * colResizeIndex and isRecalculating hold back re-entrant layout.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using C1.Win.C1List.ListBase;
using C1.Win.C1List.Util;

namespace C1.Win.C1List
{
	/// <summary>
	/// View class that displays data for a C1List-derived control in a multiline format.
	/// </summary>
	internal class MultiLineColumnLayout : Split
	{
		/// <summary>
		/// Index of the column whose resize is being finished; while it is not -1,
		/// RecalculateLayout returns at once so the base resize cannot rescale the sublines halfway
		/// through.
		/// </summary>
		private int colResizeIndex = -1;
		/// <summary>
		/// Re-entry guard: set for the duration of RecalculateLayout so nested calls return without
		/// doing anything.
		/// </summary>
		private bool isRecalculating = false;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineColumnLayout"/> class.
		/// </summary>
		internal MultiLineColumnLayout() : base()
		{			
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineColumnLayout"/> class.
		/// </summary>
		/// <param name="grid">The grid.</param>
		internal MultiLineColumnLayout(C1.Win.C1List.ListBase.C1ListBase grid) : base(grid)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineColumnLayout"/> class.
		/// </summary>
		/// <param name="grid">The grid.</param>
		internal MultiLineColumnLayout(C1List grid) : base(grid)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiLineColumnLayout"/> class.
		/// </summary>
		/// <param name="other">The other.</param>
		internal MultiLineColumnLayout(C1.Win.C1List.ListBase.View other) : base(other)
		{			
		}

		#endregion

		#region internal overridables

		/// <summary>
		/// Resetting lineCount to 0 makes IsSingleLine true, so the next RecalculateLayout wraps
		/// the new column set from scratch instead of keeping old sublines.
		/// </summary>
		internal override void SetColumns(C1DataColumnCollection list)
		{
			this.lineCount = 0;
			base.SetColumns(list);
		}

		/// <summary>
		/// Carves the header and filter bar off the top of Rectangle, header first, filter bar
		/// below it. Each gets one height per subline, e.g. HeightColumnHeader 20 and lineCount 3
		/// give a 60-pixel header, and Rectangle.Y moves down 60 with its height reduced by 60.
		/// </summary>
		protected override void computeColHeaderArea()
		{
			this.m_ColHeaderRectangle = this.Rectangle;
			if (this.CaptionVisible)
			{
				this.m_ColHeaderRectangle.Height = this.HeightColumnHeader * this.lineCount;
				this.Rectangle.Y += this.HeightColumnHeader * this.lineCount;
				this.Rectangle.Height -= this.HeightColumnHeader * this.lineCount;
			}

			if (this.FilterBarShown)
			{
				this.FilterRect = this.Rectangle;
				// The filter bar holds one row height per subline plus 4 extra pixels.
				this.FilterRect.Height = this.BestRowHeight * this.lineCount + 4;
				this.Rectangle.Y += this.FilterRect.Height;
				this.Rectangle.Height -= this.FilterRect.Height;
			}
		}

		/// <summary>
		/// Same idea at the bottom: the footer takes one footer height per subline from the bottom
		/// of Rectangle, and Rectangle shrinks by that amount.
		/// </summary>
		protected override void computeColFooterArea()
		{
			this.m_ColFooterRectangle = this.Rectangle;
			if (this.ShowColumnFooters)
			{
				this.m_ColFooterRectangle.Height = this.HeightColumnFooter * this.lineCount;
				this.m_ColFooterRectangle.Y = this.Rectangle.Bottom - this.HeightColumnFooter * this.lineCount;
				this.Rectangle.Height -= this.m_ColFooterRectangle.Height;
			}
		}

		#endregion

		#region Protected members

		private bool ColumnLineCountNeedsUpdate()
		{
			for (int i = 0; i < this.ColumnCount - 1; i++)
			{
				C1DisplayColumn c = this.internalCols[i];
				if (c.Visible && c.SubLine != 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Walks visible columns left to right from RowSelWidth, tracking where each would end. A
		/// column that starts inside the right edge but ends past it starts a new subline. For
		/// example, with Right 300, RowSelWidth 10, left bound 0 and three 100-wide columns with
		/// 1-pixel dividers, positions run 10, 111, 212. The third would end at 313, so it goes on
		/// subline 1 and lineCount becomes 2.
		/// </summary>
		private void ComputeColumnLineCount()
		{
			int maxLC = 0, pos = this.RowSelWidth;
			for (int i = 0; i < this.internalCols.Count; i++)
			{
				C1DisplayColumn col = this.internalCols[i];
                if (col.Visible)
                {
                    int npos = pos + col.Width + col.ColumnDivider.Thickness;
                    if (pos <= this.Rectangle.Right && npos > this.Rectangle.Right)
                    {
                        //wrap
                        if (i != 0 && this.GetNextVisibleIndex(i - 1) >= 0)
                            if (this.internalCols[this.GetNextVisibleIndex(i - 1)].SubLine != maxLC + 1)
                                maxLC++;

                        // After wrapping, the position restarts from the left bound. A column
                        // wider than the view is clamped so the next column still counts as past
                        // the edge and wraps too.
                        npos = this.m_Bounds.Left + this.RowSelWidth + col.Width + col.ColumnDivider.Thickness;
                        if (npos > this.Rectangle.Right)
                            npos = this.Rectangle.Right - col.ColumnDivider.Thickness;
                    }
                    pos = npos;
                    col.subLine = maxLC;
                }
            }
            // lineCount is at least 1 after this, which IsSingleLine relies on to tell a computed
            // layout from an uncomputed one.
            this.lineCount = maxLC + 1;
		}

		/// <summary>
		/// resize columns so all subcolumns are the same width
		/// </summary>
		private void ResizeSubColumns(int subline, float changeRatio, int widenIndex)
		{
			//size all columns related then resize the last one
			for (int i = 0; i < this.ColumnCount; i++)
			{
				// Only columns after widenIndex are scaled, so during a user resize the resized
				// column and those before it keep their widths; -1 scales the whole subline.
				// Widths round to nearest, e.g. ratio 1.5 on width 33 gives 50.
				if (i > widenIndex)
				{
					C1DisplayColumn c = this.internalCols[i];
					if (c.Visible && c.SubLine == subline)
					{
						c.SetWidthValue((int)(changeRatio * c.Width + 0.5));
					}
				}
			}

			// Rounding leaves the subline's total (widths plus dividers) slightly off the view
			// width. The last visible column on the subline absorbs the difference, e.g. a total
			// of 302 against 300 trims it by 2, never below 0.
			if (ColumnCount > 0)
			{
				//Size the last one
				int subColWidth = GetSubLineWidth(subline);
				if (subColWidth != this.Rectangle.Width)
				{
					int Difference = subColWidth - this.Rectangle.Width;
					C1DisplayColumn c = this.internalCols[GetLastVisibleIndex(subline)];
					if (c == null)
						return;
					int width = c.Width - Difference;
					if (width < 0)
						width = 0;
					c.SetWidthValue(width);
                    
				}
			}
		}

		/// <summary>
		/// Scales every subline whose total differs from the view width by view width over total,
		/// e.g. 300 / 200 = 1.5 widens each of its columns by half.
		/// </summary>
		private void AdjustAllColumns()
		{
			for (int subline = 0; subline < this.lineCount; subline++)
			{
				int subColWidth = GetSubLineWidth(subline);
				if (subColWidth == this.Rectangle.Width)
					continue;

				float factor = (float)this.Rectangle.Width / (float)subColWidth;
				ResizeSubColumns(subline, factor, -1);
			}
		}

		/// <summary>
		/// Highest index of a visible column on the subline; when none is there, falls back to
		/// GetNextVisibleIndex(ColumnCount - 1).
		/// </summary>
		private int GetLastVisibleIndex(int subline)
		{
			int lastVIndex = GetNextVisibleIndex(this.ColumnCount-1);

			for (int i = 0; i < this.ColumnCount; i++)
			{
				C1DisplayColumn c = this.internalCols[i];
				if (c.Visible && c.SubLine == subline)
					lastVIndex = i;
			}
			return lastVIndex;
		}

        /// <summary>
        /// Lowest index of a visible column on the subline, or GetPreviousVisibleIndex(0) when the
        /// subline has none.
        /// </summary>
        private int GetFirstVisibleIndex(int subline)
        {
            int firstVIndex = GetPreviousVisibleIndex(0);
            for (int i = 0; i < this.ColumnCount; i++)
            {
                C1DisplayColumn c = this.internalCols[i];
                if (c.Visible && c.SubLine == subline)
                {
                    return i;
                }
            }
            return firstVIndex;
        }

        /// <summary>
        /// Counts visible columns sharing the subline of the column at index, including that column
        /// when visible.
        /// </summary>
        private int CountColumnsInSubLine(int index)
        {
            int subline = this.internalCols[index].SubLine;
            int count = 0;
            for (int i = 0; i < this.ColumnCount; i++)
            {
                C1DisplayColumn c = this.internalCols[i];
                if (c.Visible && c.SubLine == subline)
                    count++;
            }
            return count;
        }

		/// <summary>
		/// Sums width plus divider thickness over the subline's visible columns, the same measure
		/// that is compared with Rectangle.Width when rescaling.
		/// </summary>
		private int GetSubLineWidth(int subline)
		{
			int width = 0;
			for (int i = 0; i < this.ColumnCount; i++)
			{
				C1DisplayColumn c = this.internalCols[i];
				if (c.Visible && c.SubLine == subline)
				{
					width += c.Width + c.ColumnDivider.Thickness;
				}
			}
			return width;
		}

        /// <summary>
        /// True only while lineCount is 0, before sublines are computed or after a reset; a
        /// computed layout that fits on one line still has lineCount 1.
        /// </summary>
        internal virtual bool IsSingleLine()
        {
            return this.lineCount == 0;
        }


        /// <summary>
        /// Every subline restarts at getLeftStartPos, so columns on different sublines share the
        /// same horizontal range. trueWidth ends up as the rightmost column edge across all
        /// sublines.
        /// </summary>
        internal void AssignColumnPositions()  
        {
            this.trueWidth = 0;

            for (int subLine = 0; subLine < this.lineCount; subLine++)
            {
                int pos = this.getLeftStartPos();
                for (int idx = 0; idx <= this.LastVisibleColumnIndex(); idx++)
                {
                    C1DisplayColumn col = this.internalCols[idx];
                    if (col != null && col.SubLine == subLine && col.Visible)
                    {
                        col.LocationX = pos;
                        pos += col.Width + col.ColumnDivider.Thickness;
                        if (pos > this.trueWidth)
                            this.trueWidth = pos;
                    }
                }
            }
        }


		/// <summary>
		/// Total of all visible columns regardless of subline, i.e. the width the columns would
		/// take on one unwrapped line.
		/// </summary>
		internal int GetTotalColumnsWidth()
		{
			int i;
			int count = this.ColumnCount; // performance
			int totalWidth = 0;
			for (i = 0; i < count; i++)
			{
				C1DisplayColumn col = this.internalCols[i];
				if (col != null && col.Visible)
				{
					totalWidth += col.Width + col.ColumnDivider.Thickness;
				}
			}
			return totalWidth;
		}

		/// <summary>
		/// Order matters: sublines must exist before the per-subline rescale, and positions come
		/// last because they depend on the final widths. Sublines are assigned only while lineCount
		/// is 0; later calls keep the existing assignment and only rescale and reposition.
		/// </summary>
		internal override void RecalculateLayout()
		{
			if (colResizeIndex != -1 || this.ColumnCount == 0)
				return;
			if (isRecalculating)
				return;

			isRecalculating = true;
			if (IsSingleLine())
				ComputeColumnLineCount();
			AdjustAllColumns();
			AssignColumnPositions();
			isRecalculating = false;
		}
		#endregion

		#region Protected overrides

		/// <summary>
		/// Every subline is scaled to the view width, so nothing extends past it horizontally.
		/// </summary>
		protected override bool needsHorzSB()
		{
			return false;
		}

		/// <summary>
		/// Measures the space left for the other columns before and after the base resize and
		/// scales the later columns on the same subline by that ratio. For example, in a 300-wide
		/// view, a column going from 100 to 150 gives 200 then 150, so a ratio of 0.75 and later
		/// columns lose a quarter.
		/// </summary>
		protected override void endHorizontalResizing()
		{
            colResizeIndex = resizeIndex;
			C1DisplayColumn c = this.internalCols[resizeIndex];
			int origWidth = this.Rectangle.Width - c.Width;
			base.endHorizontalResizing();
			int newWidth = this.Rectangle.Width - c.Width;
			this.ResizeSubColumns(c.SubLine, (float)newWidth / (float)origWidth, colResizeIndex);
			colResizeIndex = -1;
			this.RefreshLayout();
		}

		/// <summary>
		/// Within one subline the base rule applies; across sublines, the point counts as an
		/// insertion only when it lies left of the view's left edge. endMoveColumn uses a true
		/// result to step the destination back by one.
		/// </summary>
		protected override bool insertionPos(int col, Point p)
		{
			C1DisplayColumn cMoving = this.internalCols[col];
			C1DisplayColumn cCurrent = this.internalCols[colMoveColumnIndex];
			if (cMoving.SubLine == cCurrent.SubLine)
				return base.insertionPos(col, p);
			else
			{
				if (p.X < this.Rectangle.Left)
					return true;
			}
			return false;
		}

		/// <summary>
		/// In move mode, the No cursor is shown when the column being moved is the only visible
		/// column on its subline. In drag mode, the drag image follows the mouse and the insertion
		/// mark is redrawn at the column found under the point.
		/// </summary>
		protected override bool continueMoveColumn(Point p)
		{
            bool ret = false;
            switch (mouseColMoveArea)
            {
                case ListSelectionMode.MoveColumn:
                    ret = base.continueMoveColumn(p);
                    if (ret && CountColumnsInSubLine(colMoveColumnIndex) < 2)
                        SetCursor(Cursors.No);
                    break;
                case ListSelectionMode.DragColumn:
                    cmd.MoveDrag(ConvertDragCoord(p));
                    int destination = pointInColWidth(p);
                    ClearInsertionMark();
                    displayInsertionPoint(destination, p);
                    cmd.RefreshDrag();
                    ret = true;
                    break;
            }
			return ret;
		}

		/// <summary>
		/// Drag visuals are torn down before any early return, so they end even when the move is
		/// refused. The move is skipped when the saved cursor is No, when the destination equals
		/// the source, or when a ColMove handler cancels it.
		/// </summary>
		protected override void endMoveColumn(Point p)
		{
            colMoveTimer.Stop();
            DoneDragInsertionMark();
            cmd.HandleDrag(ConvertDragCoord(p));
            
            if (bm != null)
            {
                bm.FinishDrag();
                bm = null;
            }

            mouseColMoveArea = ListSelectionMode.None;

            if (colMoveCursorBackup == Cursors.No)
                return;

            if (colMoveColumnIndex != colMoveDestinationIndex)
            {
                ColMoveEventArgs e = new ColMoveEventArgs(colMoveColumnIndex,
                                                          colMoveDestinationIndex);
                m_Grid.OnColMove(e);
                if (e.Cancel)
                    return;

                C1DisplayColumn movedColumn = this.internalCols[colMoveColumnIndex];

                if (colMoveDestinationIndex != 0)
                    if (insertionPos(colMoveDestinationIndex, p))
                        colMoveDestinationIndex--;

                // Removing first shifts later indexes down by one, and the destination is used as
                // it stands after that removal.
                this.internalCols.RemoveAt(colMoveColumnIndex);
                this.internalCols.Insert(colMoveDestinationIndex, movedColumn);
                this.OnColumnOrderChanged();
                
            }
		}

		/// <summary>
		/// Top of the header band for subline x: the first visible column's header rectangle pushed
		/// down x header heights.
		/// </summary>
		private int GetLineTop(int x)
		{
			int line = GetPreviousVisibleIndex(0);
			Rectangle r = GetColumnRect(line);
			r.Offset(0, this.HeightColumnHeader * x);
			return r.Y;
		}

		internal override int GetFilterViewLine(C1DisplayColumn col)
		{
			return this.HeightColumnHeader * col.SubLine;
		}

		/// <summary>
		/// First hit-tests every visible column's header rectangle, which already includes the
		/// subline offset. Failing that, a point inside another subline's header band but past the
		/// view's left or right edge targets that subline's first or last column, so a column can
		/// be dropped at either end of another line. Otherwise the result is -1.
		/// </summary>
		protected override int pointInColWidth(Point p)
		{
            
            for (int i = FirstVisibleColumnIndex(); i <= LastVisibleColumnIndex(); i++)
            {
                Rectangle colRect = GetColumnRect(i);
                
                if (colRect.Contains(p))
                    return i;
            }

			//We try to get the line for the column being moved.
			int originalLine = this.internalCols[colMoveColumnIndex].SubLine;
			//We verify if there is another column in this position.
			for (int subLine = 0; subLine < this.lineCount; subLine++)
			{
				if (subLine != originalLine)
				{
					int pos = GetLineTop(subLine);
					if (p.Y >= pos && p.Y <= pos + this.HeightColumnHeader)
					{
						if (p.X <= this.Rectangle.Left)
							return GetFirstVisibleIndex(subLine);
						if (p.X >= this.Rectangle.Right)
							return GetLastVisibleIndex(subLine);
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// A row is partial when the cell rectangle for column ColSpan reaches above or below the
		/// view rectangle.
		/// </summary>
		protected override bool partialRow(int row)
		{
			Rectangle r = base.GetMergedCellRect(row, this.ColSpan);
			if (r.Bottom > this.Rectangle.Bottom || r.Top < this.Rectangle.Top)
				return true;
			else
				return false;
		}


		protected override bool FilterColumnAt(Point p, out int col)
		{
            for (int i = FirstVisibleColumnIndex(); i <= LastVisibleColumnIndex(); i++)
            {
                Rectangle r = getFilterRect(i);
                if (r.Contains(p))
                {
                    col = i;
                    return true;
                }
            }
            col = -1;
			return false;

		}

		/// <summary>
		/// The i &lt; 0 check stops the loop when FirstVisibleColumnIndex returns a negative index.
		/// </summary>
		protected bool FindColumnAtCell(Point p, int row, out int col)
		{
            col = -1;
            for (int i = FirstVisibleColumnIndex(); i <= LastVisibleColumnIndex(); i++)
            {
                if (i < 0)
                    break;
                Rectangle r = this.GetMergedCellRect(row, i);
                if (r.Contains(p))
                {
                    col = i;
                    return true;
                }
            }
            return false;
		}


		/// <summary>
		/// The row is found first; if that fails the &amp;&amp; skips the column search and col
		/// stays -1.
		/// </summary>
		internal override bool TryGetColumnAt(Point p, out int row, out int col)
		{
            col = -1;
			return GetRowAt(p, out row) && FindColumnAtCell(p, row, out col);
		}

		/// <summary>
		/// Keeps the horizontal extent of the first displayed row's cell but moves Y into the
		/// filter bar, one row height plus one separator per subline, e.g. BestRowHeight 18,
		/// thickness 1, subline 2 gives FilterRect.Y + 38.
		/// </summary>
		protected override Rectangle getFilterRect(int col)
		{
			Rectangle ret = this.GetMergedCellRect(GetFirstDisplayedRow(), col);
			C1DisplayColumn c = this.internalCols[col];
			ret.Y = this.FilterRect.Y + this.BestRowHeight * c.SubLine + c.SubLine * this.sellaRexNoSep.Thickness;
			return ret;
		}

		/// <summary>
		/// Each subline takes BestRowHeight plus one line thickness, matching RowHeight. With 18
		/// and 1 and lineCount 3, a row is 57 high and a subline-1 cell starts 19 lower with height
		/// 19.
		/// </summary>
		internal override Rectangle GetMergedCellRect(int row, int col)
		{
			Rectangle rect = base.GetMergedCellRect(row, col);
			C1DisplayColumn c = this.internalCols[col];

			rect.Y += this.BestRowHeight * c.SubLine + c.SubLine * this.sellaRexNoSep.Thickness;
			rect.Height = this.BestRowHeight + this.sellaRexNoSep.Thickness;
			return rect;
		}

		/// <summary>
		/// Header rectangles step down one header height per subline, matching the header area
		/// computed above.
		/// </summary>
		internal override Rectangle GetColumnRect(int col)
		{
			Rectangle rct = base.GetColumnRect(col);
			C1DisplayColumn c = this.internalCols[col];
			rct.Offset(0, this.HeightColumnHeader * c.SubLine);

			return rct;
		}

		/// <summary>
		/// m_IgnoreColLines is forced true only around the base call and then restored. The
		/// rectangle's Y is then placed in the footer area, one footer height per subline.
		/// </summary>
		internal protected override Rectangle getColumnFooterRect(int col)
		{
			bool tmp = this.m_IgnoreColLines;
			this.m_IgnoreColLines = true;
			Rectangle rct = base.GetColumnRect(col);
			this.m_IgnoreColLines = tmp;
			rct.Y = m_ColFooterRectangle.Top;
			C1DisplayColumn c = this.internalCols[col];
			rct.Offset(0, this.HeightColumnFooter * c.SubLine);
			return rct;
		}

        /// <summary>
        /// Non-negative rows use the base rectangle. Row -1 is the header selector, spanning every
        /// subline's header below any caption text; any other negative row is the footer selector,
        /// aligned with the footer area. The width is RowSelWidth in every case.
        /// </summary>
        internal protected override Rectangle getRecordSelectorRect(int row)
        {
            if (row >= 0)
                return base.getRecordSelectorRect(row);
            Rectangle r = this.ClientRect;
            if (recordSelectorText.Length != 0)
                r.Y += headerTextHeight;

            if (row == -1)
                r.Height = this.HeightColumnHeader * this.lineCount;
            else
            {
                r = m_ColFooterRectangle;
                r.Height = this.HeightColumnFooter * this.LineCount;
                r.X = this.ClientRect.X;
            }

            r.Width = this.RowSelWidth;

            return r;
        }

		#endregion

		#region internal definitions
        /// <summary>
        /// Any sizing mode other than None is treated as AllRows, because ApplyRowSize sets one
        /// shared row height on the grid.
        /// </summary>
        internal override RowSizingEnum GetRowSizingMode()
        {
            if (m_RowSizing != RowSizingEnum.None)
                return RowSizingEnum.AllRows;
            else
                return m_RowSizing;
        }

        /// <summary>
        /// Converts a dragged total into a per-subline height, e.g. 60 over 3 sublines with
        /// thickness 1 gives 60 / 3 - 2 = 18, using integer division.
        /// </summary>
        internal override void ApplyRowSize(int newSize)
        {
            if (lineCount == 0)
            {
                base.ApplyRowSize(newSize);
                return;
            }
            newSize = newSize / lineCount - (this.lineCount - 1) * this.sellaRexNoSep.Thickness;
            this.m_Grid.rowHeight = newSize;
	    }

		/// <summary>
		/// The last subline draws the row's closing line in the sellaRexNoSep style; inner sublines
		/// use the grid's separator lines. The vertical divider respects right-to-left layout.
		/// </summary>
		protected override void drawCellLines(System.Windows.Forms.PaintEventArgs e, Rectangle r, C1DisplayColumn c)
		{
			r.Height -=1;
			r.Width -= 1;
			if (c.SubLine == this.LineCount - 1)
				this.sellaRexNoSep.DrawHorizontalLine(e.Graphics, r);
			else
				this.sellaRexSep.DrawHorizontalLine(e.Graphics, r);
			bool isRTL = this.m_Grid.RightToLeft == RightToLeft.Yes;
			c.ColumnDivider.DrawVerticalLine(e.Graphics, r, isRTL);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Zero sublines means plain single-line height; otherwise each subline adds BestRowHeight
		/// plus one line thickness.
		/// </summary>
		internal override int RowHeight
		{
			get
			{
				return (this.lineCount == 0 ? this.BestRowHeight : this.BestRowHeight * this.lineCount + this.lineCount * this.sellaRexNoSep.Thickness);
			}
		}

		internal int LineCount
		{
			get
			{
				return lineCount;
			}	
			set
			{
				this.lineCount = value;
			}
		}

        private GridLines sellaRexSep
        {
            get
            {
                return ((C1List)this.m_Grid).separatorLines;
            }
        }
    
		#endregion

		#region internal overrides
		/// <summary>
		/// Takes the horizontal extent from GetMergedCellRect and the vertical position from the
		/// passed row rectangle plus the subline offset. Even c gets DataStyle and odd c gets
		/// alternatingStyle, and the column's own style is layered on last.
		/// </summary>
		internal override void DrawCell(System.Windows.Forms.PaintEventArgs e, int row, int c, int col, Rectangle r)
		{
			C1DisplayColumn dc = this.internalCols[col];

			if (dc == null || !dc.Visible)
				return;

			Style s = this.StyleInfo.Clone2();
			Rectangle r1 = GetMergedCellRect(row, col);
			r1.Y = r.Y;
			r1.Y += this.BestRowHeight * dc.SubLine + dc.SubLine * this.sellaRexNoSep.Thickness;
			if (this.AlternatingRows)
			{
				if ((c % 2) == 0)
					s.InheritAttributes(this.DataStyle, false);
				else
					s.InheritAttributes(alternatingStyle, false);
			}
			s.InheritAttributes(this.internalCols[col].Style, true);
			s.DrawTextDefault(e.Graphics, r1, "");
			drawCellLines(e, r1, this.internalCols[col]);
		}
		#endregion

		#region private
		/// <summary>
		/// Cached in firstVisibleColumn; -1 means not yet computed.
		/// </summary>
		internal override int FirstVisibleColumnIndex()
		{
			if (firstVisibleColumn != -1)
				return firstVisibleColumn;

			firstVisibleColumn = GetPreviousVisibleIndex(0);
			return firstVisibleColumn;
		}

		/// <summary>
		/// Cached while lastVisibleColumn is non-negative; otherwise it is recomputed and stored.
		/// </summary>
		internal override int LastVisibleColumnIndex()
		{
			if (this.lastVisibleColumn >= 0)
				return this.lastVisibleColumn;

			this.lastVisibleColumn = GetNextVisibleIndex(this.ColumnCount - 1);
			return this.lastVisibleColumn;
		}
		#endregion
		
		#region Column clicked
		/// <summary>
		/// This override and the next pass straight through to the base; they only set how the
		/// designer serializes the property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		/// <summary>
		/// The column collection is backed by m_Columns and serialized as content with
		/// C1DisplayColumn elements.
		/// </summary>
		[Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		internal override C1DisplayColumnCollection internalCols
		{
			get
			{
				return m_Columns;
			}
			set
			{
				m_Columns = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		/// <summary>
		/// A filter-cell click raises ColClick, is handled as a column click, sets
		/// m_FilterColumnClicked and returns, so the header test is skipped. Otherwise a header hit
		/// raises ColClick.
		/// </summary>
		internal override void HandleMouseClick(System.Drawing.Point mouseDownPos)
		{
			if ((mouseDownPos.X != mouseDownPosition.X) || (mouseDownPos.Y != mouseDownPosition.Y))	//Check needed so events gets fired only once even if column is splitted.
				return;

			this.m_Grid.mouseTracker.OnViewClick(this);

			int nCol;
			bool field = this.IsFilterColumnClicked(mouseDownPos, out nCol);
			if (field)
			{
				m_Grid.OnColClick(new ColEventArgs(nCol));
				this.HandleColumnClicked(nCol);
                m_FilterColumnClicked = true;
				return;
			}

			int nCol2 = this.IsColumnClicked(mouseDownPos);
			if (nCol2 != -1)
			{
				this.m_Grid.OnColClick(new ColEventArgs(nCol2));
			}

		}

		internal override void RefreshLayout()
		{
			base.RefreshLayout();
			base.RefreshLayout();
		}

        /// <summary>
        /// Putting every column back on subline 0 and zeroing lineCount makes the refresh wrap
        /// columns again from scratch.
        /// </summary>
        internal override void ResetColumnLayout()
        {
            this.lineCount = 0;
            foreach (C1DisplayColumn col in this.m_Columns)
            {
                col.subLine = 0;
            }
            RefreshLayout();
        }
		#endregion
	}


}
