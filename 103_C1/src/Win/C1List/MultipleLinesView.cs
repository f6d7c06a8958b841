/*
 * Lays out each list record as several stacked sublines, each holding the visible columns whose
 * SubLine matches. Before placing columns, computeColumnPositions renumbers the sublines, scales
 * each line's widths to the data width, and assigns left positions per line. Header, filter and
 * footer bands, cell rectangles and record selectors are all offset vertically by subline times a
 * per-line height. Column dragging and resizing are redirected here: a column can be dropped onto
 * another subline or below the last one to start a new line, and resizing rescales the other
 * columns on the same line.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Util.Win;
using C1.Win.C1List.Util;
using xmlSerialize = C1.Win.C1List.Util.Xml.Serialization;

namespace C1.Win.C1List
{
    internal class MultipleLinesView : Split
    {
        /// <summary>
        /// Set while computeColumnPositions renumbers and fits the columns; any call that arrives
        /// while it is set returns at once instead of starting another fit.
        /// </summary>
        private bool m_fitInProgress;

        internal MultipleLinesView()
        {
        }

        internal MultipleLinesView(C1ListBase grid) : base (grid)
        {
        }

        internal MultipleLinesView(C1List grid) : base (grid)
        {
        }

        internal MultipleLinesView(View other) : base (other)
        {
        }
        /// <summary>
        /// Set by displayInsertionPoint when the drop target is the area below the last subline
        /// (-2) and read by endMoveColumn, which then moves the column onto a new subline instead
        /// of beside another column.
        /// </summary>
        private bool _newLine;

        internal override void InitializeColumns(C1DataColumnCollection gridCols)
        {
            // SubRows is cleared before base initialization; computeColumnPositions rebuilds it
            // from the columns' sublines in _autoAdjustColumns.
            SubRows = 0;
            base.InitializeColumns(gridCols);
        }

        // Computes the current area of the column headers
        protected override void computeColHeaderArea()
        {
            // The header band starts at the top of the data area and is one header height per
            // subline; the data area moves down and shrinks by the same amount. Example: header
            // height 20 with 3 sublines gives a 60 px band.
            m_headerRect = m_dataRect;

            if (ColumnHeaders)
            {
                m_headerRect.Height = _nColHeaderHeight * SubRows;
                m_dataRect.Y += _nColHeaderHeight * SubRows;
                m_dataRect.Height -= _nColHeaderHeight * SubRows;
            }

            // The filter bar is placed after the header band has been removed, so it sits below
            // the headers and takes its height from what is left of the data area.
            if (m_filterBar)
            {
                m_filterRect = m_dataRect;
                m_filterRect.Height = DefaultRowHeight * SubRows + 4; //(+4, because filter control has 2px padding on the top and on the bottom
                m_dataRect.Y += m_filterRect.Height;
                m_dataRect.Height -= m_filterRect.Height;
            }
        }

        // Computes the current area of the column footers
        protected override void computeColFooterArea()
        {
            // The footer band keeps the data area's X and width, sits at its bottom and is one
            // footer height per subline, so it must run after the header and filter areas are
            // removed.
            m_footerRect = m_dataRect;

            if (_bShowColFooters)
            {
                m_footerRect.Height = _nColFooterHeight * SubRows;
                m_footerRect.Y = m_dataRect.Bottom - _nColFooterHeight * SubRows;
                m_dataRect.Height -= m_footerRect.Height;
            }
        }

        private bool _noSublines()
        {
            for (int i=0; i < MaxCols - 1; i++)
            {
                C1DisplayColumn c= m_columns[i];
                if (c.Visible && c.SubLine != 0)
                    return false;
            }
            return true;
        }

        private void _autoAdjustColumns()
        {
            // Renumbers sublines to 0, 1, 2… in column order, starting a new number whenever a
            // column's subline differs from the previous column's, hidden columns included.
            // Example: sublines 0,0,3,3,1 become 0,0,1,1,2 and SubRows becomes 3; 0,1,0 becomes
            // 0,1,2. With no columns SubRows becomes 0.
            int currentSubline = -1;
            int autoLineNumber = -1;
            for (int i=0; i < m_columns.Count; i++)
            {
                C1DisplayColumn c = m_columns[i];
                if (c.m_subline != autoLineNumber)
                {
                    autoLineNumber = c.m_subline;
                    currentSubline++;
                }
                c.m_subline = currentSubline;
            }
            SubRows = currentSubline + 1;
        }

        // Get the total widths for the subline "subline"
        private int _getTotalWidths(int subline)
        {
            // This sum, width plus divider for each visible column on the line, is what fitting
            // compares with m_dataRect.Width.
            int nResult = 0;
            for (int i =0; i < MaxCols; i++)
            {
                C1DisplayColumn c = m_columns[i];
                if (c.Visible && c.SubLine == subline)
                    nResult = nResult +  c.Width + c.ColumnDivider.Width;
            }
            return nResult;
        }

        private void _fitSubline(int subline, float ratio, int ignore)
        {
            // Only visible columns on the given subline with index above ignore are scaled; widths
            // are multiplied by ratio and rounded half up. Passing -1 scales the whole line.
            for (int i=0; i < MaxCols; i++)
            {
                if (i > ignore)
                {
                    C1DisplayColumn c = m_columns[i];
                    if (c.Visible && c.SubLine == subline)
                    {
                        c.setWidth((int) (ratio*c.Width + 0.5));
                    }
                }
            }
            // Rounding leaves a small difference, which the last visible column on the line
            // absorbs, clamped at 0. Example: three 50 px columns without dividers and a 200 px
            // data width give ratio 1.333, each becomes 67, total 201, so the last column drops to
            // 66.
            if (MaxCols > 0)
            {
                int nTotWidths = _getTotalWidths(subline);
                if (nTotWidths != m_dataRect.Width)
                {
                    int nRemainder = nTotWidths - m_dataRect.Width;
                    C1DisplayColumn c = m_columns[_getLastColinSubline(subline)];
                    // _getLastColinSubline falls back to the last visible column of the whole
                    // list, so a column from another line means this line has nothing to adjust.
                    if (c == null || c.SubLine != subline)
                        return;
                    int newWidth = c.Width - nRemainder;
                    if (newWidth < 0)
                        newWidth = 0;
                    c.setWidth(newWidth);
                }
                nTotWidths = _getTotalWidths(subline);
            }
        }

        // Fits columns in the client area of C1List.
        private void _fitColumns()
        {
            // Each subline is scaled on its own so that every line's total width equals the data
            // area width.
            for (int i=0; i < SubRows; i++)
            {
                int nTotWidths = _getTotalWidths(i);
                if (nTotWidths != m_dataRect.Width)
                    _fitSubline(i, (float) m_dataRect.Width / (float) nTotWidths, -1);
         }
        }

        private int _getLastColinSubline(int subline)
        {
            // If no visible column is on the subline, the result is the last visible column of the
            // list, whatever its line.
            int nResult = PrevVisibleCol(MaxCols - 1);
            for (int i=0; i < MaxCols; i++)
            {
                C1DisplayColumn c = m_columns[i];
                if (c.Visible && c.SubLine == subline)
                    nResult = i;
            }
            return nResult;
        }

        private int _getFirstColinSubline(int subline)
        {
            // If no visible column is on the subline, the result is the first visible column of
            // the list.
            int nResult = NextVisibleCol(0);
            for (int i=0; i < MaxCols; i++)
            {
                C1DisplayColumn c = m_columns[i];
                if (c.Visible && c.SubLine == subline)
                    return i;
            }
            return nResult;
        }

        private int _getNColsInSubline(int col)
        {
            // Counts visible columns sharing the subline of the column at index col.
            int subline = m_columns[col].SubLine;
            int count = 0;
            for (int i=0; i < MaxCols; i++)
            {
                C1DisplayColumn c = m_columns[i];
                if (c.Visible && c.SubLine == subline)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Holds the index of the column being resized while endHorizontalResizing runs; while it
        /// is not -1, computeColumnPositions does nothing, so the base resize does not refit all
        /// lines.
        /// </summary>
        int m_ignoreCol = -1;
        // If the SubRows property is 0, all the columns are automatically placed in the same line.
        internal virtual bool shouldAutoAdjust()
        {
            return SubRows == 0;
        }

        internal void setColStartPosition()
        {
            // Every subline restarts at the same left edge, so columns on different lines overlap
            // horizontally; m_colTotalWidth ends as the right edge of the widest line.
            m_colTotalWidth = 0;
            for (int subline=0; subline < SubRows; subline++)
            {
                int nStartPos = getLeftStartPos();
                for (int i=0; i <= getRightCol(); i++)
                {
                    C1DisplayColumn c = m_columns[i];
                    if (c != null && c.SubLine == subline && c.Visible)
                    {
                        c.Left = nStartPos;
                        nStartPos += c.Width + c.ColumnDivider.Width;
                        if (nStartPos > m_colTotalWidth)
                            m_colTotalWidth = nStartPos;
                    }
                }
            }
        }

        internal int _totColWidths()
        {
            // Sums all visible columns regardless of subline, unlike _getTotalWidths, which sums a
            // single line.
            int nRetVal = 0;
            int iMaxCols = MaxCols;
            for (int i=0; i < iMaxCols; i++)
            {
                C1DisplayColumn c = m_columns[i];
                if (c != null && c.Visible)
                    nRetVal +=  c.Width + c.ColumnDivider.Width;
            }
            return nRetVal;
        }

        // Auto-adjust the columns
        // Fit all the columns in current view
        // Set the starting positions for the columns
        internal override void computeColumnPositions()
        {
            // Order matters: renumbering must precede fitting because fitting loops over SubRows,
            // and left positions are set from the fitted widths.
            if (m_ignoreCol != -1)
                return;
            if (MaxCols == 0)
                return;
            if (m_fitInProgress)
                return;
            m_fitInProgress = true;
                _autoAdjustColumns();
                _fitColumns();
				
            setColStartPosition();
            m_fitInProgress = false;
        }

        // In a multi-line layout, we don't need a horizontal scrollbar.
        protected override bool needsHorzSB()
        {
            return false;
        }

        // Processes the end of resize event
        protected override void endHorizontalResizing()
        {
            // The space left for the other columns is measured before and after the base resize,
            // and the line is rescaled by their ratio, touching only columns after the resized
            // one. Example: data width 300, column 100→140 gives old 200, new 160, ratio 0.8.
            m_ignoreCol = _nResizeColIndex;
            C1DisplayColumn c = m_columns[_nResizeColIndex];
            int oldTotWidth = m_dataRect.Width - c.Width;
            base.endHorizontalResizing();
            int newTotWidth = m_dataRect.Width - c.Width;
            _fitSubline(c.SubLine, (float) newTotWidth / (float) oldTotWidth, m_ignoreCol);
            m_ignoreCol = -1;
            OnSize();
        }

        private bool _needToAjustPos(int col)
        {
            C1DisplayColumn c = m_columns[col];
            C1DisplayColumn cStart = m_columns[_nColMoveStartIndex];
            // Within the start column's own subline a target before the start index needs
            // adjusting; on another subline its first column never does.
            if (c.m_subline == cStart.m_subline)
                return col < _nColMoveStartIndex;
            int firstCol = _getFirstColinSubline(c.SubLine);
            if (col == firstCol)
                return false;
            return col < _nColMoveStartIndex;
        }

        // Returns true if we should insert the dragged column to the left of the specified position
        protected override bool isLeftInsert(int col, Point p)
        {
            C1DisplayColumn c = m_columns[col];
            C1DisplayColumn cStart = m_columns[_nColMoveStartIndex];
            // Between different sublines the drop goes to the left only when the pointer is left
            // of the data area.
            if (c.SubLine == cStart.SubLine)
                return base.isLeftInsert(col, p);
            return p.X < m_dataRect.Left;
        }

        // Displays the insertion
        protected override void drawColMoveIndicator(int col, Point p)
        {
            // -2 means a new line below the last one; the indicator is drawn at the client area's
            // left edge at the Y that _getYSubline gives for SubRows + 1.
            if (col == -2)
            {
                Point pt = new Point(m_clientRect.Left, _getYSubline(SubRows + 1));
                pt = PointToScreen(pt);
                if (m_colMoveIndicator == null)
                    createInsertionBMP(_nColHeaderHeight/2, pt);
                else
                    m_colMoveIndicator.Drag(pt);
                return;
            }
            else
                base.drawColMoveIndicator(col, p);
        }

        // Moves the vertical indicator.
        // If col==-2, the column is moved to a new subline below the last one.
        protected override void displayInsertionPoint(int col, Point p)
        {
            _newLine = false;
            if (col == -2)
            {
                _newLine = true;

                // The end index points at the last visible column, so endMoveColumn reinserts the
                // moved column at the end of the list on its new subline.
                _nColMoveEndIndex = PrevVisibleCol(MaxCols - 1);
                drawColMoveIndicator(col, p);
                return;
            }
            else
                base.displayInsertionPoint(col, p);
       }

        protected override bool continueMoveColumn(Point p)
        {
            bool nRetVal = false;
            switch (_resizeType)
            {
                case ResizeType.ColMove:
                    nRetVal = base.continueMoveColumn(p);
                    break;
                // While dragging, the drag image follows the pointer, the insertion point is found
                // with pointInColWidth, and the image is shown again after the indicator is
                // redrawn.
                case ResizeType.ColMoving:
                    m_dragCol.Drag(PointToScreen(p));
                    int newInsertPos = -1;
                    // Determine the insertion point
                    newInsertPos = pointInColWidth(p);
                    _hideMovingInfo();
                    displayInsertionPoint(newInsertPos, p);
                    m_dragCol.Show();
                    nRetVal = true;
                    break;
            }
            return nRetVal;
        }


        protected override void endMoveColumn(Point p)
        {
            // Auto-scrolling, mouse capture and the drag images are ended before the move is
            // applied, so they finish even when the move is refused or cancelled.
            _timerAutoScroll.Stop();
            ReleaseCapture();

            // Send final notification to vc object
            m_dragCol.EndDrag((PointToScreen(p)));

            if (m_colMoveIndicator != null)
            {
                m_colMoveIndicator.EndDrag();
                m_colMoveIndicator = null;
            }

            _resizeType = ResizeType.None;

            // Now we need to rearrange the columns
            if (Cursor == Cursors.No)
                return;
            // A new-line drop is applied even if the start and end indices are equal; other drops
            // need different indices.
            if (_newLine || (_nColMoveStartIndex != _nColMoveEndIndex))
            {
                _colMoving = true;
                ColMoveEventArgs e = new ColMoveEventArgs(_nColMoveStartIndex, _nColMoveEndIndex);
                m_owner.NotifyColMove(e);
                // The owner's handler can cancel the move through e.Cancel, in which case columns
                // and sublines stay unchanged.
                if (!e.Cancel)
                {
                    // Remove the column from its old location
                    C1DisplayColumn dc = m_columns[_nColMoveStartIndex];
                    C1DisplayColumn dc1 = m_columns[_nColMoveEndIndex];
                    if (_newLine)
                        // Set the subrow
                        dc.m_subline = SubRows;
                    else
                    {
                        // When dropped on another line, the target index is moved one step left or
                        // right of the target column and clamped to 0..getRightCol().
                        if (dc.SubLine != dc1.SubLine)
                        {
                            if (isLeftInsert(_nColMoveEndIndex, p))
                                _nColMoveEndIndex--;
                            else
                                _nColMoveEndIndex++;
                            _nColMoveEndIndex = Math.Min(getRightCol(), Math.Max(0, _nColMoveEndIndex));
                        }
                        dc.m_subline = dc1.m_subline;
                    }
                    // The column is removed first and then inserted at the end index, so that
                    // index refers to the list after removal.
                    m_columns.RemoveAt(_nColMoveStartIndex);

                    // turn off move indicators and reinsert the column
                    _colMoving = false;
                    // Insert the dragged column in its new location
                    m_columns.Insert(_nColMoveEndIndex, dc);
                    Invalidate();
                }
                _colMoving = false;
            }
        } // EndMoveColumn

        private int _getYSubline(int subline)
        {
            // Band tops are derived from the first visible column's header rectangle, moved down
            // one header height per subline.
            int nCol = NextVisibleCol(0);
            Rectangle r = getColumnHeadingRect(nCol);
            r.Offset(0, _nColHeaderHeight * subline);
            return r.Y;
        }

        // Gets the y position of the top of the specified column
        internal override int getCellTop(C1DisplayColumn dc)
        {
            // Offset of the column's line from the top of the record: one header height per
            // subline.
            return _nColHeaderHeight * (dc.SubLine);
        }

        // Determines which column, if any, has an insertion point under this point
        protected override int pointInColWidth(Point p)
        {
            // First check if the point is over the column headers
            {
                // A point on any visible column's header returns that column.
                for (int i = getLeftCol(); i <= getRightCol(); i++)
                {
                    Rectangle r = getColumnHeadingRect(i);
                    if (r.Contains(p))
                        return i;
                }
            }

            int colMoveSubline = m_columns[_nColMoveStartIndex].SubLine;

            // If the point is not over the column headers, we have to find out
            // if there is another subline above/below the point
            int y;
            // Runs up to SubRows, one past the last line, so a point below all header bands yields
            // -2 (new line). The moved column's own line is skipped; beside another band, left or
            // right of the data area gives that line's first or last column.
            for (int subline =0; subline <= SubRows; subline++)
            {
                if (subline == colMoveSubline) continue; // We want to disallow moving towards the same subline
                y = _getYSubline(subline);
                if (p.Y >= y && p.Y <= y + _nColHeaderHeight)
                {
                    if (p.X <= m_dataRect.Left)
                        return _getFirstColinSubline(subline);
                    if (p.X >= m_dataRect.Right)
                        return _getLastColinSubline(subline);
                }
                if (p.Y >= y && subline == SubRows)
                    return -2;
            }
            return -1;
        }

        // Determines whether the specified row is completely visible or not
        protected override bool partialRow(int row)
        {
            // The current column's cell rectangle includes its subline offset, so a row counts as
            // partial if that line sticks out above or below the data area.
            Rectangle r = base.getCellRect(row, m_currentColumn);
            if (r.Bottom > m_dataRect.Bottom || r.Top < m_dataRect.Top)
                return true;
            return false;
        }

        // Determines which column's filter rectangle the point falls under
        protected override bool FilterColumnAt(Point p, out int col)
        {
            col = -1;
            for (int i = getLeftCol(); i <= getRightCol(); i++)
            {
                Rectangle r = getFilterRect(i);
                if (r.Contains(p))
                {
                    col = i;
                    return true;
                }
            }
            return false;
        }

        // Determines which column's cell rectangle in the given row the point falls under
        protected bool columnAt(Point p, int row, out int col)
        {
            col = -1;
            for (int i = getLeftCol(); i <= getRightCol(); i++)
            {
                // getLeftCol can return a negative index when nothing is visible, which ends the
                // search.
                if (i<0)
                    break;
                Rectangle r = getCellRect(row, i);
                if (r.Contains(p))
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
            // The column hit test runs only after rowAt finds a row, because cell rectangles
            // depend on it.
            return rowAt(p, out row) && columnAt(p, row, out col);
        }


        // Returns the filter column rectangle
        protected override Rectangle getFilterRect(int col)
        {
            Rectangle r = getCellRect(getTopRow(), col);
            C1DisplayColumn dc = m_columns[col];
            // Filter cells stack like data cells: one default row plus a row divider per subline.
            // Example: height 18, divider 1, subline 2 gives an offset of 38.
            r.Y = m_filterRect.Y + DefaultRowHeight * dc.SubLine + dc.SubLine * RowDivider.Width;
            return r;
        }
        
        internal override Rectangle getCellRect(int row, int col)
        {
            Rectangle r = base.getCellRect(row, col);
            C1DisplayColumn dc = m_columns[col];
            // Each cell is moved down to its line and given one line's height including its
            // divider, not the whole record's height.
            r.Y += DefaultRowHeight * dc.SubLine + dc.SubLine * RowDivider.Width;
            r.Height = DefaultRowHeight + RowDivider.Width;
            return r;
        }

        internal override Rectangle getColumnHeadingRect(int col)
        {
            Rectangle r = base.getColumnHeadingRect(col);
            C1DisplayColumn dc = m_columns[col];
            r.Offset(0, _nColHeaderHeight * dc.SubLine);
            return r;
        }

        protected internal override Rectangle getColumnFooterRect(int col)
        {
            // Headers are forced on just for this call so the base heading rectangle supplies the
            // column's geometry, and the flag is restored; Y is then moved into the footer band
            // and down per subline.
            bool oldValue = _bShowColHeaders;
            _bShowColHeaders = true;
            Rectangle r = base.getColumnHeadingRect(col);
            _bShowColHeaders = oldValue;
            r.Y = m_footerRect.Top;
            C1DisplayColumn dc = m_columns[col];
            r.Offset(0, _nColFooterHeight * dc.SubLine);
            return r;
        }

        // Returns a rectangle representing the record selector for the specified row
        protected internal override Rectangle getRecordSelectorRect(int row)
        {
            if (row >= 0)
                return base.getRecordSelectorRect(row);
            
            Rectangle r = ClientRect;
            if (_strCaption.Length != 0)
                r.Y += _nCaptionHeight;
            // -1 is the header selector, below any caption and spanning every header line; other
            // negative rows get the footer band's height per line.
            if (row == -1)
                r.Height =  _nColHeaderHeight * SubRows;
            else
            {
                r = m_footerRect;
                r.Height = _nColFooterHeight * SubRows;
                r.X = ClientRect.X;
            }
            r.Width = StatusWidth;
            return r;
        }

        internal override RowSizingEnum getRowSizing()
        {
            // Any row sizing mode other than None is reported as AllRows.
            if (_allowRowSizing != RowSizingEnum.None)
                return RowSizingEnum.AllRows;
            else
                return _allowRowSizing;
        }

        internal override void setRowHeight(int height)
        {
            if (SubRows == 0)
            {
                base.setRowHeight(height);
                return;
            }
            // Splits the requested whole-row height across sublines. Example: 63px over 3 sublines
            // with a 1px divider gives (63 - 3) / 3 = 20.
            height = (height - SubRows * RowDivider.Width) / SubRows;
            m_owner._rowHeight = height;
        }

        protected override void drawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn c)
        {
            r.Height = r.Height - 1;
            r.Width = r.Width - 1;
            // Only the last subline draws the row divider that ends a record; inner lines use the
            // sub-divider.
            if (c.SubLine == SubRows - 1)
                RowDivider.DrawHorizontalLine(e.Graphics, r);
            else
                RowSubDivider.DrawHorizontalLine(e.Graphics, r);
            bool rtl = m_owner.RightToLeft == RightToLeft.Yes;
            c.ColumnDivider.DrawVerticalLine(e.Graphics, r, rtl);
        }

        internal override int RowHeight
        {
            get 
            { 
                if (SubRows == 0)
                    return DefaultRowHeight; 
                // Record height is one default row plus divider per line. Example: 18 px rows, 1
                // px divider, 3 lines give 57.
                return DefaultRowHeight * SubRows + SubRows * RowDivider.Width;
            }
        }
        private int m_subrows;
        internal int SubRows
        {
        get { return m_subrows; }
        set 
        { 
            m_subrows = value;
        }
        }

        // Gets the C1List's Row Subdivider
        private GridLines RowSubDivider
        {
            get {return ((C1List) m_owner).RowSubDivider;}
        }

        internal override void DrawEmptyCell(PaintEventArgs e, int lastrow, int row, int col, Rectangle rect)
        {
            C1DisplayColumn c = m_columns[col];
            if (c == null || !c.Visible)
                return;

            Style nStyle = m_styleNormal.Clone();

            // The cell's Y is taken from the given rectangle and then moved down to the column's
            // subline.
            Rectangle rcCell = getCellRect(lastrow, col);
            rcCell.Y = rect.Y;
            rcCell.Y += DefaultRowHeight * c.SubLine + c.SubLine * RowDivider.Width;
            
            // Alternating rows use row parity for the even or odd style, and the column's own
            // style is merged after.
            if (_bAlternatingRows) 
            {
                if ( row % 2 == 0  ) 
                    nStyle._mergeWithNameStyle(m_styleEvenRow, false);
                else
                    nStyle._mergeWithNameStyle(m_styleOddRow, false);
            }
            nStyle._mergeWithNameStyle(m_columns[col].Style, true);
            nStyle.Draw(e.Graphics, rcCell, "");

// Draw empty cell lines
            drawCellLines(e, rcCell, m_columns[col]);
        }

        internal override int getLeftCol()
        {
            // Cached; -1 means recompute from the first visible column.
            if (m_leftColumn != -1)
                return m_leftColumn;
            m_leftColumn = NextVisibleCol(0);
            return m_leftColumn;
        }

        internal override int getRightCol ()
        {
            // Cached while non-negative; otherwise recomputed from the last visible column.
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
			get{return base.BorderSide;}
			set{base.BorderSide = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[xmlSerialize.CollectionElementType(typeof(C1DisplayColumn))]
		internal override C1DisplayColumnCollection internalCols
		{
			get{return m_columns;}
			set
			{
				m_columns = value;
			}
		}
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        internal override int DefRecSelWidth
        {
            get{return base.DefRecSelWidth;}
            set
            {                
                base.DefRecSelWidth = value;
            }
        }

        internal override void OnClick(Point p)
        {
            // The click is ignored unless it ends at the press point stored in _ptClick.
            if (p.X != _ptClick.X || p.Y != _ptClick.Y)
                return;
            View v = m_owner.m_views.CurrentView;

            // This view becomes current before the header or footer hit test, so sorting and
            // notifications refer to it.
            m_owner.m_views.SetCurrentView(this); 

            // Check if we are on a column header
            int col = 0;  
            bool clickedHeader = clickedColumnHeader(p, out col);
            if (clickedHeader)
            {
                m_owner.NotifyHeadClick(new C1.Win.C1List.ColEventArgs(col));
                sortOn(col);
                m_isColSorting = true;
            }
            else
            {
                int footcol = PointInColFooter(p);
                if (footcol != -1) 
                    m_owner.NotifyFootClick(new C1.Win.C1List.ColEventArgs(footcol));
            }
        }

        internal override void OnSize()
        {
            base.OnSize();
            base.OnSize();
        }

		#region Changing Columns Layout

		internal override void LayoutColumns()
		{
			// no need to change layout till columns moved around 
			if (_colMoving)
				return;
			OnSize();
		}
		#endregion
	}
}
