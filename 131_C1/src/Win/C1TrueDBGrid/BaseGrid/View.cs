/*
 * Routes editor events to the owning grid, computes cell, header, footer and record selector
 * rectangles, lays out columns and rows, sizes spring columns, and paints record selectors, the
 * caption and borders. Mouse events from the editor are passed on to the owner, with their
 * positions converted from the editor control to the owner's client space. A wheel turned while a
 * combo is open goes to the dropdown instead. Rectangles are built from row tops and heights and
 * from column lefts and widths, so ComputeColumnPositions and ComputeRowPositions must run before
 * these getters return current positions. The painting methods draw with those rectangles, the
 * owner's image resources and an optional renderer.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using System.Data;

using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Styles;
namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>
	/// View is a base class for RowSplit and GroupBy.  A View has a coordinate origin and 
	/// clip region relative to a Frame control.  As the originand/or size is changed
	/// variables for the rect are updated and the children are repositioned.
	/// </summary>
	public partial class View: IDisposable, IDropDownConsumer, IGridBase
	{
		#region Internal Methods

		/// <summary>
		/// While a combo is open, the wheel scrolls the dropdown instead of the grid. Combo-style
		/// value items, or a column with no DropDown while a filter is active, use the column's
		/// internal dropdown. Any other column with a DropDown uses that. With no combo open, the
		/// wheel is passed on to the owner.
		/// </summary>
		internal void Editor_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_comboVisible)
			{
				C1TrueDBDropdown ddControl=null;
				C1DataColumn dataCol=m_columns[m_currentColumn].m_dataCol;
				if(dataCol.ValueItems.Presentation==PresentationEnum.ComboBox ||
					dataCol.ValueItems.Presentation == PresentationEnum.SortedComboBox ||
					(dataCol.DropDown==null && IsFilterActive()))
				{
					ddControl=dataCol.m_internalDropDown;
				}
				else if(dataCol.DropDown!=null)
				{
					ddControl= dataCol.DropDown;
				}
		
				if (ddControl != null)
				{
					ddControl.m_views.OnMouseWheel(e);

					// Only HandledMouseEventArgs carries a Handled flag, so the wheel is marked
					// consumed only when the event is of that type.
					if (e is System.Windows.Forms.HandledMouseEventArgs)
						((System.Windows.Forms.HandledMouseEventArgs)e).Handled = true;
				}
			}
			else
			{
				m_owner.raiseMouseWheel(e);
			}
		}

		/// <summary>
		/// Leaving the editor commits the edit, except in three cases: focus moves within a
		/// GridEditor that has not yet fired its lost-focus notice, a key event is in progress, or
		/// the owner's mouse button is down.
		/// </summary>
		private void Editor_Leave(object sender, EventArgs e)
		{
			//if navigating inside the control 
			//we need not call ExitEdit
			if (m_editor != null && m_editor.control is GridEditor && ((GridEditor)m_editor.control).NotFiredLostFocus)
				return;

			//clicking on mouse popup menus should not
			//call ExitEdit...it should do it explicitly
			if (!_inKeyEvent && !m_owner.m_mouseIsDown)
			{
				// Remember whether the user has changed the value.
				this.EditorModified  = string.Compare(Convert.ToString(_editInitialData), Convert.ToString(m_editor.NormeRelGetValue())) != 0;
				// EditorModified is set before ExitEdit so the exit path can read it. Both values
				// are compared as strings, so values that print alike, such as 5 and "5", count as
				// unchanged.
				ExitEdit(true, true);
			}
		}

		bool IsFilterActive()
		{
			return m_owner.IsFilterActive();
		}

		internal bool FetchFilterStyles
		{
			get;set;
		}
		private void Editor_Click(object sender, EventArgs e)
		{
			m_owner.echoClick();
		}

        /// <summary>
        /// Converts the editor's client point to screen coordinates and then to the owner's client
        /// coordinates, keeping the button, click count and wheel delta. Example: (5,3) in an
        /// editor whose origin sits at owner (120,40) becomes (125,43).
        /// </summary>
        System.Windows.Forms.MouseEventArgs MouseEditorToParent(Control ctl, System.Windows.Forms.MouseEventArgs e)
		{
			Point p = new Point (e.X, e.Y);

			p = ctl.PointToScreen(p);
			p = m_owner.PointToClient(p);
			return new System.Windows.Forms.MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
		}

        /// <summary>
        /// Mouse down, up and move on the editor are echoed to the owner in owner coordinates, so
        /// grid handlers see positions relative to the grid.
        /// </summary>
        private void Editor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_owner.echoMouseDown(MouseEditorToParent((Control)sender, e));
		}

		private void Editor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_owner.echoMouseUp(MouseEditorToParent((Control)sender, e));
		}

		private void Editor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_owner.echoMouseMove(MouseEditorToParent((Control)sender, e));
		}
		private void Editor_DoubleClick(object sender, System.EventArgs e)
		{
			m_owner.echoDoubleClick();
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Get left position of cell for specified column
		/// </summary>
		/// <param name="col">Column</param>
		/// <returns>Left x coordinate of the cell.</returns>
		internal int GetColumnLeft(int col)
		{
			// Left to right, the edge is the client left plus StatusWidth plus the column's
			// computed Left. Scrolling columns also shift right by the frozen width and left by
			// the scroll offset. Example: client left 0, StatusWidth 20, frozen width 100, offset
			// 30 and Left 50 give 0+20+50+100-30 = 140.
			C1DisplayColumn dc = m_columns[col];
			int leftCol = m_clientRect.Left + dc.Left;

			// In right-to-left layout the value computed above is replaced: the edge is measured
			// back from the right of the frozen area or the data area by Left plus Width, and the
			// offset moves scrolling columns the other way.
			if (IsRTL)
			{
				if (col <= FrozenIndex)
				{
					leftCol = _frozenRect.Right - dc.Left - dc.Width;
				}
				else
				{
					leftCol = m_dataRect.Right - dc.Left - dc.Width + m_colOffset;

					// When the last column is stretched to fill a data area wider than the
					// columns, in RTL it starts at the data area's left edge so it covers the
					// leftover gap.
					if (m_extendRightCol && m_colTotalWidth < m_dataRect.Width)
					{
						if (col == PrevColumn(MaxCols - 1))
							leftCol = m_dataRect.Left;
					}
				}
			}
			else
			{
				leftCol += StatusWidth;

				// adjust for offset
				if (col > FrozenIndex)
				{
					leftCol += _frozenTotalWidth - m_colOffset;
				}
			}
			return leftCol;
		}

		/// <summary>
		/// A row of 0 or more gives the selector beside that data row. A row of -1 gives the column
		/// header selector at the header rect's top. Any other negative value gives the footer
		/// selector. The rect is StatusWidth wide, at the client left or, in RTL, at the client
		/// right.
		/// </summary>
		internal virtual Rectangle GetRecordSelectorRect(int row)
		{
			Rectangle r = m_headerRect;

			if (row >= 0)
			{
				r = m_dataRect;
				r.Height = GetRowHeight(row);
				r.Y = GetRowTop(row);
			}
			else if (row == -1)
				r.Height = m_colHeaderHeight;
			else
			{
				r.Height = m_colFooterHeight;
				r.Y = m_footerRect.Top;
			}
			r.X = m_clientRect.X;

			if (IsRTL)
			{
				r.X = m_clientRect.Right - StatusWidth;
			}

			r.Width = StatusWidth;
			return r;
		}

		/// <summary>
		/// Places the error image at the right end of the given selector rect, exactly as wide as
		/// the image, keeping the height.
		/// </summary>
		internal Rectangle GetRecordSelectorErrorRect(Rectangle r)
		{
			int width = m_owner._errorImage.Width;
			r.X = r.Right - width;
			r.Width = width;
			return r;
		}

		/// <summary>
		/// Returns an empty rect when headers are hidden or the index is negative. Frozen columns
		/// take their vertical position from the frozen header rect, others from the header rect.
		/// The width includes the divider and any last-column stretch, and the final X comes from
		/// GetColumnLeft.
		/// </summary>
		internal virtual Rectangle GetColumnHeadingRect(int col)
		{
			if (!m_colHeaders)
				return Rectangle.Empty;

			if (col < 0)
			{
				return Rectangle.Empty;
			}

			Rectangle rr = Rectangle.Empty;

			if (col <= FrozenIndex)
			{
				rr = _frozenHeaderRect;
			}
			else
			{
				rr = m_headerRect;
			}

			rr.Height = m_colHeaderHeight;

			C1DisplayColumn dc = m_columns[col];
			rr.Width = GetColumnWidth(col);

			int offset = 0;

			// adjust for offset
			if (col > FrozenIndex)
			{
				offset = m_colOffset;
			}

			rr.X = m_clientRect.Left + dc.Left;
			if (IsRTL == false)
			{
				rr.X = m_clientRect.Left + StatusWidth + dc.Left - offset;
			}
			else
			{
				rr.X = dc.Left + offset;
			}

			rr.X = GetColumnLeft(col);

			return rr;
		}

		/// <summary>
		/// Footer counterpart of the heading rect: empty when footers are hidden, otherwise the
		/// frozen or scrolling footer rect narrowed to this column's width and left.
		/// </summary>
		internal virtual Rectangle GetColumnFooterRect(int col)
		{
			Rectangle rr = Rectangle.Empty;

			if (!m_colFooters)
			{
				return rr;
			}

			C1DisplayColumn dc = m_columns[col];

			if (col <= FrozenIndex)
			{
				rr = _frozenFooterRect;
			}
			else
			{
				rr = m_footerRect;
			}

			rr.Height = m_colFooterHeight;
			rr.Width  = GetColumnWidth(col);

			rr.X = GetColumnLeft(col);

			return rr;
		}

		/// <summary>
		/// Returns 0 here. It is virtual so that derived views can supply a horizontal start for a
		/// row.
		/// </summary>
		internal virtual int GetRowLeft(int row, int offset)
		{
			return 0;
		}

		internal int GetRowLeft(int row)
		{
			return GetRowLeft(row, m_rowOffset);
		}

		/// <summary>
		/// Row tops are stored relative to the data area, so this adds the data area's top and
		/// subtracts the vertical scroll offset. Rows outside m_rows return 0 rather than throwing.
		/// </summary>
		internal int GetRowTop(int row, int offset)
		{
			if (row >= m_rows.Count || row < 0)
				return 0;
			return m_dataRect.Top + m_rows[row].Top - offset;
		}

		internal virtual int GetRowTop(int row)
		{
			return GetRowTop(row, m_rowOffset);
		}

		/// <summary>
		/// Hidden rows after row 0 have height 0. A hidden row 0 skips that check and gets
		/// RowHeight. Rows outside MaxRows or m_rows get the default RowHeight. With individual row
		/// sizing, a visible row with its own positive Height uses that height plus the divider
		/// width, so Height 18 with a 1-pixel divider gives 19.
		/// </summary>
		internal virtual int GetRowHeight(int row)
		{
			if (row > 0 && m_rows.Count > row && !this.m_rows[row].internalVisible)
				return 0;
			if ((row < 0) || (row > MaxRows - 1) || (m_rows.Count == 0) || (row >= m_rows.Count))
			{
				return RowHeight;
			}
			else
			{
				int height = RowHeight;
				if (m_allowRowSizing == RowSizingEnum.IndividualRows)
				{
					if (m_rows[row].Height > 0 && m_rows[row].internalVisible)
						height = m_rows[row].Height + RowDivider.Width;
				}
				return height;
			}
		}

		internal virtual Rectangle CellTextRect(int row, int col)
		{
			return GetCellTextRect(row, col);
		}

		/// <summary>
		/// Starts from the cell's text rect, shrinks it to the style's inner area and takes off the
		/// width reserved for cell buttons. It then clips the result to the frozen or data area, so
		/// a partly scrolled cell keeps the editor inside its region.
		/// </summary>
		internal virtual Rectangle GetEditRect(Style style)
		{
			C1DisplayColumn dc = m_columns[m_currentColumn];
			Rectangle r = CellTextRect(m_currentRow, m_currentColumn);
			r = style.innerRect(r);
			r.Width -= AdjustForButtons(m_currentRow, m_currentColumn, dc.Button, dc.ButtonAlways, true);

			if (m_currentColumn <= FrozenIndex)
				r.Intersect(this._frozenRect);
			else
				r.Intersect(this.m_dataRect);

			return r;
		}

		/// <summary>
		/// Resolves the current cell's style from the text of its data and builds the edit rect
		/// from it. ToString is called on what GetData returns, so that value must not be null.
		/// </summary>
		internal Rectangle GetEditRect()
		{
			C1DisplayColumn dc = m_columns[m_currentColumn];
			object data = this.GetData(m_currentRow, dc, -1);
			
			Style style = GetSellaRex(m_currentRow, m_currentColumn, data.ToString(), false);
			return GetEditRect(style);
		}

		/// <summary>
		/// Takes the column divider off the width and the row divider off the height so that text
		/// stays clear of the grid lines. In RTL the divider sits on the left, so X also moves
		/// right past it.
		/// </summary>
		internal virtual Rectangle GetCellTextRect(int row, int col)
		{
			Rectangle r = GetCellRect(row, col);

			C1DisplayColumn dc = m_columns[col];
			r.Width -= dc.ColumnDivider.Width;

			if (IsRTL)
				r.X += dc.ColumnDivider.Width;

			r.Height -= RowDivider.Width;
			return r;
		}

		internal virtual Rectangle CellRect(int row, int col)
		{
			return GetCellRect(row, col);
		}

		internal virtual Rectangle GetEmptyCellRect(int row, int col)
		{
			return GetCellRect(row, col);
		}

		/// <summary>
		/// Builds the full cell rect, dividers included, from the row's top and height and the
		/// column's left and width. A null column entry gives an empty rect.
		/// </summary>
		internal virtual Rectangle GetCellRect(int row, int col)
		{
			Rectangle r = Rectangle.Empty;

			if (m_columns[col] == null) 
			{
				return Rectangle.Empty;
			}

			r.Y = GetRowTop(row);
			r.Height = GetRowHeight(row);
			r.Width  = GetColumnWidth(col);

			if (m_columns[col] == null) 
			{
				return Rectangle.Empty;
			}
			
			r.X = GetColumnLeft(col);

			return r;
		}

		internal virtual int GetCellTop(C1DisplayColumn dc)
		{
			return 0;
		}

		/// <summary>
		/// Get the internal cell rect
		/// </summary>
		internal Rectangle GetCellInternalRect(int row, int col)
		{
			Rectangle r = CellTextRect(row, col);

			// The style is resolved for the cell, and its innerRect narrows the text rect to the
			// area inside the cell.
			Style style = GetSellaRex(row, m_columns[col], false, false);
			return style.innerRect(r);
		}

		/// <summary>
		/// Only a GroupByView reserves room for open/close glyphs, one glyph width per grouped
		/// column. Any other view gets 0. Example: a width of 12 with three grouped columns gives
		/// 36.
		/// </summary>
		internal int GetOpenCloseOffset()
		{
			int offset = 0;
			if (this is GroupByView)
			{
				GroupByView gv = this as GroupByView;
				offset = gv.m_sizeOpenClose.Width * gv.GroupedColumns.Count;
			}
			return offset;
		}

		/// <summary>
		/// The width includes the column divider. When the last column is extended and the
		/// scrolling columns are narrower than the data area, the column PrevColumn returns for
		/// MaxCols - 1 takes the leftover width, less the GroupBy open/close room in LTR. Example:
		/// data width 500 and total 420 add 80.
		/// </summary>
		internal int GetColumnWidth(int col)
		{
			C1DisplayColumn dc = m_columns[col];
			int width = dc.Width + dc.ColumnDivider.Width;

			if (m_extendRightCol && m_colTotalWidth < m_dataRect.Width)
			{ // adjust last col width to row
				if (col == PrevColumn(MaxCols - 1))
				{
					width += m_dataRect.Width - m_colTotalWidth;
					if (!IsRTL)
						width -= GetOpenCloseOffset();
				}
			}
			return width;
		}

		internal bool EditorModified
		{
			get;
			set;
		}

		/// <summary>
		/// Replaces the selection with a block of cells. It first clears the selection, saves its
		/// state and marks the view as selecting, then extends the range selection one cell at a
		/// time, column by column. Zero or negative counts select no cells.
		/// </summary>
		internal void CellSelection(int row, int col, int rowCount, int colCount)
		{
			DeselectAll();
			SaveSelectionState(false);
			this.m_resizeType = ResizeType.Selecting;

			RangeSelectionHandler handler = m_owner.m_rangeSelectionHandler;

			for(int c = col; c < col + colCount; c++)
			{
				for(int r = row; r < row + rowCount; r++)
				{
					handler.extendSelection(this, r, c);
				}
			}
	
			// If MaybeRestoreSelectionState reports true, the resize state is reset and no mouse
			// capture is taken. Otherwise SetCapture keeps the selecting drag going.
			if (MaybeRestoreSelectionState())
			{
				ResetResize();
				return;
			}
			SetCapture();
		}

		internal void OnClearSelectedRows()
		{
			m_rowSelectionHandler.OnClearSelectedRows();
		}

		#endregion

		#region Private Methods

		internal RightToLeft RightToLeft
		{
			get
			{
				return m_owner.RightToLeft;
			}
		}

		/// <summary>
		/// Does nothing here; it is virtual for views that keep their own filter state.
		/// </summary>
		internal virtual void DeactivateFilter()
		{
		}

		/// <summary>
		/// Gives the starting X of the first frozen column. It is 0 here, and derived views can
		/// shift it.
		/// </summary>
		internal virtual int GetLeftStartPos()
		{
			return 0;
		}

		/// <summary>
		/// Acts only when this view has columns and the owner is a C1TrueDBGrid. It resets every
		/// active column Filter and clears any FilterText, then calls OnFilterChanged once at the
		/// end, and only if something was cleared, so a call with nothing active triggers no
		/// refilter.
		/// </summary>
		internal void ResetHeaderFilters()
		{
			bool changed = false;
			if (this.m_columns.Count > 0 && this.m_owner is C1TrueDBGrid)
			{
				foreach (C1DataColumn dc in ((C1TrueDBGrid)this.m_owner).Columns)
				{
					if (dc.Filter != null && dc.Filter.IsActive)
					{
						dc.Filter.Reset();
						changed = true;
					}
					if (!string.IsNullOrEmpty(dc.FilterText))
					{
						dc.FilterText = "";
						changed = true;
					}
				}
			}
			if (changed)
				OnFilterChanged(false, false);
		}

		/// <summary>
		/// Retreives the total of the column widths for all visible columns
		/// </summary>
		/// <returns>Total width</returns>
		internal int GetTotalColWidths()
		{
			// Null and hidden columns add nothing. Each visible column adds its width plus its
			// divider.
			int colWidth = 0;
			for (int c = 0, count = MaxCols; c < count; c++ )
			{
				C1DisplayColumn dc = m_columns[c];
				if (dc != null)
				{
					if (dc.Visible)
					{
						colWidth += dc.Width + dc.ColumnDivider.Width;
					}
				}
			}
			return colWidth;
		}

		/// <summary>
		/// Assigns each column a Left relative to its own region. Columns up to FrozenIndex are
		/// laid out first. The scrolling columns then restart at 0, so their Left is measured from
		/// the start of the scrolling area. Hidden columns still get a Left but take no space.
		/// </summary>
		internal virtual void ComputeColumnPositions()
		{
			if (IsRTL)
			{
				//compute scrolling column pos
				int colPos = 0;
				// Subtracting the frozen width leaves m_colTotalWidth as the scrolling width,
				// which the last-column stretch checks compare with the data area.
				this.m_colTotalWidth = GetTotalColWidths() - this._frozenTotalWidth;
				{
					for (int c = 0; c <= FrozenIndex; c++)
					{
						C1DisplayColumn dc = m_columns[c];
						if (dc != null)
						{
							dc.Left = colPos;
							if (dc.Visible)
							{
								colPos += dc.Width + dc.ColumnDivider.Width;
							}
						}
					}
				}
				colPos = 0;
				for (int c = FrozenIndex + 1, count = MaxCols; c < count; c++)
				{
					C1DisplayColumn dc = m_columns[c];
					// A column flagged Frozen that lies past FrozenIndex is skipped and keeps its
					// previous Left.
					if (dc != null && !dc.Frozen)
					{
						dc.Left = colPos;
						if (dc.Visible)
						{
							colPos += dc.Width + dc.ColumnDivider.Width;
						}
					}
				}
			}
			else // not RTL
			{
				int colPos = 0;
				// compute scrolling column positions
				colPos = GetLeftStartPos();
				this.m_colTotalWidth = GetTotalColWidths() - this._frozenTotalWidth;
				int count = MaxCols;
				for (int c = 0; c <= FrozenIndex; c++)
				{
					C1DisplayColumn dc = m_columns[c];
					if (dc != null)
					{
						dc.Left = colPos;
						if (dc.Visible)
						{
							colPos += dc.Width + dc.ColumnDivider.Width;
						}

					}
				}

				// Scrolling columns restart at 0 only when the frozen columns took space.
				// Otherwise they continue from GetLeftStartPos: with a start of 10 and no visible
				// frozen column, colPos stays at 10.
				if (colPos != GetLeftStartPos()) 
					colPos = 0;
				for (int c = FrozenIndex + 1; c < count; c++)
				{
					C1DisplayColumn dc = m_columns[c];
					if (dc != null && !dc.Frozen)
					{
						dc.Left = colPos;
						if (dc.Visible)
						{
							colPos += dc.Width + dc.ColumnDivider.Width;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives each row a cumulative Top and sums the heights of visible rows into
		/// m_rowTotalHeight, up to the smaller of MaxRows and the row count. Hidden rows get the
		/// current position but add no height. Example: rows of 20, hidden and 20 get tops of 0, 20
		/// and 20 and a total of 40.
		/// </summary>
		internal virtual void ComputeRowPositions()
		{
			int rowPos = 0;
			m_rowTotalHeight = 0;
			//return if rows aren't initialized
			if (m_rows.Count == 0)
			{
				return;
			}

			//layout visible rows
			int count = Math.Min(MaxRows, this.m_rows.Count);
			for (int r = 0; r < count; r++)
			{
				ViewRow row = this.m_rows[r];
				if (row != null)
				{
					row.Top = rowPos;
					if (row.internalVisible)
					{
						int height = GetRowHeight(r);
						rowPos += height;
						m_rowTotalHeight += height;
					}
				}
			}
		}

		/// <summary>
		/// Calculates how the current column widths relate to the space
		/// available for splitting. The columns will expand or contract to 
		/// fill whatever space is available
		/// </summary>
		internal void CalcSpringColumnRatio()
		{
			// Stores the current data width as the reference width. It sums the widths of visible
			// sizable columns, then gives each of them its share of that sum. Example: widths 100
			// and 300 give ratios of 0.25 and 0.75. If no visible column allows sizing, no
			// division takes place.
			this._springWidth = 0;
			this._originalClientWidth = this.m_dataRect.Width;
			//add up the total column widths
			for (int c = 0; c < MaxCols; c++)
			{
				C1DisplayColumn dc = m_columns[c];
				if (dc != null && dc.Visible)
				{
					if (dc.AllowSizing)
						this._springWidth += dc.Width;
				}
			}
			//get the ratio that column width covers to total column width
			for (int c = 0; c < MaxCols; c++)
			{
				C1DisplayColumn dc = m_columns[c];
				if (dc != null && dc.Visible)
				{
					if (dc.AllowSizing)
						dc.SpringRatio = (float)dc.Width / (float)this._springWidth;
				}
			}
		}

		/// <summary>
		/// Scales each visible sizable column by the new client width (less StatusWidth) over the
		/// saved reference width, times the saved spring total, times the column's ratio. Example:
		/// reference 400, new width 600, spring 400 and ratio 0.25 give 150. Nothing happens before
		/// the owner finishes initializing, or when the reference width is 0.
		/// </summary>
		internal virtual void SpringColumns(Rectangle oldrect, Rectangle newrect)
		{
			if (!this.m_owner.m_initComplete)
				return;

			//adjust the column widths
			int clientWidth = newrect.Width - StatusWidth;

			// This local shadows the field and tracks the remaining width. The formula reads the
			// field through this.
			int _springWidth = clientWidth;
			for (int c = 0; c < MaxCols; c++)
			{
				C1DisplayColumn dc = m_columns[c];
				if (dc != null && dc.Visible && dc.AllowSizing && this._originalClientWidth != 0)
				{
					int newColWidth = (int)((float)clientWidth / (float)this._originalClientWidth
						* this._springWidth * dc.SpringRatio);
					// A width at or below a nonzero MinWidth is raised to MinWidth. A width equal
					// to MinWidth falls to the second branch, which sets the same value.
					if ((dc.MinWidth != 0 && newColWidth > dc.MinWidth) || dc.MinWidth == 0)
					{
						dc.setWidth(newColWidth);
						_springWidth = _springWidth - newColWidth;
					}
					else if (dc.MinWidth != 0 && newColWidth <= dc.MinWidth)
					{
						dc.setWidth(dc.MinWidth);
					}
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Clips painting to the record selector strip beside the data area, on the right in RTL,
		/// so the selectors drawn next cannot spill into cells. The clip stays set on the Graphics
		/// afterwards.
		/// </summary>
		internal virtual void ClipRecordSelectors(PaintEventArgs e)
		{
			Rectangle r = m_dataRect;
			r.X = m_clientRect.X;
			r.Width = StatusWidth;
			if(IsRTL)
			{
				r.X = m_clientRect.Right - StatusWidth;
			}
			e.Graphics.SetClip(r);
		}

		/// <summary>
		/// Fills the space below the last row with standard-row selectors, each RowHeight tall.
		/// They start under the bottom row's selector, or at the data area's top when there are no
		/// rows. If the first empty slot already reaches the data bottom, one selector is still
		/// drawn.
		/// </summary>
		internal virtual void DrawEmptyRecSelectors(PaintEventArgs e)
		{
			Rectangle rr;

			if (m_rows.Count > 0)
			{
				int row = GetBottomRow();
				rr = GetRecordSelectorRect(row);
				rr.Y = rr.Bottom;
			}
			else
			{
				rr = this.ClientRect;
				rr.Y = m_dataRect.Top;
				rr.Width = StatusWidth;
			}
			rr.Height = RowHeight;
			Image im;
			if (rr.Bottom < m_dataRect.Bottom)
			{
				while (rr.Top < m_dataRect.Bottom)
				{
					im = (Image)m_owner.m_userResources[ImageResourcesEnum.StandardRow];
					m_styleRecordSelector.Draw(e.Graphics, rr, im);
					rr.Offset(0, RowHeight);
				}
			}
			else
			{
				Image im1 = (Image)m_owner.m_userResources[ImageResourcesEnum.StandardRow];
				m_styleRecordSelector.Draw(e.Graphics, rr, im1);
				rr.Offset(0, RowHeight);
			}
		}

		/// <summary>
		/// Draws the filter bar selector from a copy of the record selector style with the filter
		/// bar image. In popup flat mode it gets a raised border when m_popup reports that spot
		/// raised.
		/// </summary>
		internal void DrawFilterBarRecordSelector(Graphics g, Rectangle r)
		{
			Image fbImage = (Image)m_owner.m_userResources[ImageResourcesEnum.FilterBar];
			Style s = this.m_styleRecordSelector.Clone();
			if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.RecSel, r, 0, -1))
				s.Borders.BorderType = BorderTypeEnum.Raised;
			s.ForegroundImage = fbImage;

			if (m_owner.Renderer != null)
			{
				int splitIndex = m_owner.m_splits.IndexOf(this);
				GridRenderer.CellType cellType = GridRenderer.CellType.RecordSelector;
				// RenderCell returns the flags the renderer drew, and the inverted mask leaves
				// only the remaining parts for the style to paint.
				C1.Win.C1TrueDBGrid.Styles.DrawCellFlags flags = m_owner.RenderCell(g, r, splitIndex, -1, -1, "", s, cellType);
				s.Draw(g, r, "", false, false, C1.Win.C1TrueDBGrid.Styles.DrawCellFlags.All & ~flags);
			}
			else
			{
				s.Draw(g, r, "", false, false);
			}
		}

		/// <summary>
		/// Rows whose selector lies outside the clip are skipped. The current row uses a copy of
		/// the row selector style and other rows a copy of the record selector style, so per-row
		/// changes leave the shared styles untouched. In RTL the left and right borders are
		/// swapped.
		/// </summary>
		internal void DrawVisibleRecordSelector(Graphics g, int row, Rectangle clip)
		{
			Rectangle r = GetRecordSelectorRect(row);
			if (clip.IntersectsWith(r))
			{
				bool hasError = HasRowError(row);

				Style style = (row == m_currentRow) ? m_styleRowSelector.Clone() : m_styleRecordSelector.Clone();
				if (IsRTL)
				{
					int newLeftBorder = style.Borders.Left;
					style.Borders.Left = style.Borders.Right;
					style.Borders.Right = newLeftBorder;
				}

				if (m_owner.m_flatMode == FlatModeEnum.Popup && m_popup.isRaised(PopupEnum.RecSel, r, 0, row))
					style.Borders.BorderType = BorderTypeEnum.Raised;

				bool selectCell = false;

				Point MousePt = new Point(System.Windows.Forms.Control.MousePosition.X,
										  System.Windows.Forms.Control.MousePosition.Y);

				Point ClPt = m_owner.PointToClient(MousePt);

				// The selector draws as pressed while the left button is held down over it, unless
				// a column is being moved.
				if (r.Contains(ClPt))
                {
                    if (System.Windows.Forms.Control.MouseButtons == MouseButtons.Left
                        && m_resizeType != ResizeType.ColMoving)
                    {
                        selectCell = true;
                    }
                }

				Image img = null;
				// Images are chosen in this order: the add-new row image, then the current row's
				// modified or current image, then the standard row image.
				if (OnAddNewRow(row))
				{
					img = GetAddNewImg();
				}
				else if (m_currentRow == row)
				{
					if (m_owner.IsDirty())
					{
						img = GetModRowImg();
					}
					else
					{
						img = GetCurRowImg();
						if (IsRTL)
						{
							style.getBaseStyle().SetAttribute(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.ForegroundImagePos,
															  ForeGroundPicturePositionEnum.Far);
						}
					}
				}
				else
				{
					img = (Image)m_owner.m_userResources[ImageResourcesEnum.StandardRow];
				}
				// On a row error the row image is aligned left, so the error image drawn
				// afterwards at the right end does not cover it.
				if (hasError)
					style.getBaseStyle().SetAttribute(C1.Win.C1TrueDBGrid.Styles.AttributeFlags.AlignImage, Styles.AlignImageEnum.Left);
				style.ForegroundImage = img;

				if (m_owner.Renderer != null)
				{
					int splitIndex = m_owner.m_splits.IndexOf(this);
					GridRenderer.CellType cellType = GridRenderer.CellType.RecordSelector;
					if (selectCell)
					{
						cellType = GridRenderer.CellType.RecordSelectorSelected;
					}
					C1.Win.C1TrueDBGrid.Styles.DrawCellFlags flags = m_owner.RenderCell(g, r, splitIndex, row, -1, "", style, cellType);
					style.Draw(g, r, "", false, selectCell, C1.Win.C1TrueDBGrid.Styles.DrawCellFlags.All & ~flags);
				}
				else
				{
					style.Draw(g, r, "", false, selectCell, ClientRect);
				}

				if (hasError)
				{
					r = GetRecordSelectorErrorRect(r);
					g.DrawImage(m_owner._errorImage, r.Left, r.Top);
				}
			}
		}
		/// <summary>
		/// Draws selectors from the top visible row to the bottom one, skipping rows that are
		/// hidden or beyond m_rows. Nothing is drawn when there are no rows or no visible columns.
		/// </summary>
		internal virtual void DrawVisibleRecordSelectors(PaintEventArgs e)
		{
			int row;

			try
			{
				if (MaxRows > 0 && VisibleCols > 0)
				{
					for (row = GetTopRow(); row >= 0 && row <= GetBottomRow(); row++)
					{
						if (m_rows.Count > 0 && row < m_rows.Count && m_rows[row].internalVisible)
							DrawVisibleRecordSelector(e.Graphics, row, e.ClipRectangle);
					}
				}
			}
			catch (System.ArgumentOutOfRangeException) { } // ignore if GetTopRow/GetBottomRow has wrong index

		}

		/// <summary>
		/// Draws the caption band across the top of the client rect only when the caption is not
		/// empty. It uses the inactive style when the owner lacks focus and inactive styling is
		/// allowed.
		/// </summary>
		private void DrawCaption(PaintEventArgs e)
		{
			if (m_caption.Length != 0)
			{
				//draw the caption rectangle
				Rectangle cr = ClientRect;
				cr.Height = m_captionHeight;
				if (e.ClipRectangle.IntersectsWith(cr))
				{
					Style style = m_styleCaption;
					if (!m_owner.ContainsFocus && m_owner._allowInactiveStyle)
					{
						style = m_styleInactive;
					}
					style.Draw(e.Graphics, cr, m_caption);
				}
			}
		}

		/// <summary>
		/// A user-supplied image wins, and the built-in resource is the fallback when none is set.
		/// The two getters below follow the same rule.
		/// </summary>
		private Image GetAddNewImg()
		{
			Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.AddNewRow];
			if (img == null)
				img = (Image)m_owner.m_resources[ImageResourcesEnum.AddNewRow];
			return img;
		}

		private Image GetModRowImg()
		{
			Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.ModRow];
			if (img == null)
				img = (Image)m_owner.m_resources[ImageResourcesEnum.ModRow];
			return img;
		}

		private Image GetCurRowImg()
		{
			Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.CurrentRow];
			if (img == null)
				img = (Image)m_owner.m_resources[ImageResourcesEnum.CurrentRow];
			return img;
		}

		/// <summary>
		/// Order matters here. The header (-1) and footer (-2) corner selectors are drawn first
		/// under the full clip. ClipRecordSelectors then narrows the clip to the selector strip
		/// before the row selectors and the empty selectors are drawn.
		/// </summary>
		private void DrawRecordSelectors(PaintEventArgs e)
		{
			Rectangle r;
			int visibleCols = VisibleCols;

			if (m_colHeaders)
			{
				if (visibleCols > 0)
				{
					r = GetRecordSelectorRect(-1);

					if (e.ClipRectangle.IntersectsWith(r))
					{
						Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.HeaderRow];
						if (m_owner.Renderer != null)
						{
							int splitIndex = m_owner.m_splits.IndexOf(this);
							// Call RenderCell only to notify renderer about the new drawn cell
							m_owner.RenderCell(e.Graphics, r, splitIndex, -1, -1, "", m_styleRecordSelector,
								GridRenderer.CellType.TopLeft);

							// Then draw it only with the supplied image & rect
							m_styleRecordSelector.Draw(e.Graphics, r, img, C1.Win.C1TrueDBGrid.Styles.DrawCellFlags.Content);
						}
						else
							m_styleRecordSelector.Draw(e.Graphics, r, img);
					}
				}
			}

			if (m_colFooters)
			{
				if (visibleCols > 0)
				{
					r = GetRecordSelectorRect(-2);

					//draw record selectors
					if (e.ClipRectangle.IntersectsWith(r))
					{
						Image img = (Image)m_owner.m_userResources[ImageResourcesEnum.FooterRow];
						
						if (m_owner.Renderer != null)
						{
							int splitIndex = m_owner.m_splits.IndexOf(this);
							// Call RenderCell only to notify renderer about the new drawn cell
							m_owner.RenderCell(e.Graphics, r, splitIndex, -2, -1, "", m_styleRecordSelector, 
								GridRenderer.CellType.BottomLeft);
							// Then draw it only with the supplied image & rect
							m_styleRecordSelector.Draw(e.Graphics, r, img, C1.Win.C1TrueDBGrid.Styles.DrawCellFlags.Content);
						}
						else
						{
							// Without a renderer, the footer corner gets a dark line above and
							// below, with the selector drawn one pixel lower and one pixel shorter
							// between them.
							System.Drawing.Pen pen = new Pen(SystemColors.ControlDark);
							e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
							r.Y++;
							r.Height--;
							m_styleRecordSelector.Draw(e.Graphics, r, img);
							e.Graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
							pen.Dispose();
						}
					}
				}
			}

			ClipRecordSelectors(e);
			DrawVisibleRecordSelectors(e);


			//draw blank record selectors if needed
			if (m_owner.m_emptyRows)
			{
				if (visibleCols > 0)
				{
					DrawEmptyRecSelectors(e);
				}
			}
		}

		/// <summary>
		/// Draws 3D borders just outside the client rect on the sides set in m_borderSide. Bump,
		/// Sunken, Raised and Etched are two pixels wide and other styles one. In RTL a left side
		/// also adds the right side and vice versa, so a one-sided border becomes two-sided.
		/// Example: a two-pixel left border moves X left by 2 and widens the rect by 2.
		/// </summary>
		private void DrawBorders(PaintEventArgs e)
		{
			if (m_borderSide == 0 || m_owner == null)
				return;

			Border3DStyle  style = BorderStyle;
			int borderWidth = 1;
			if (style == Border3DStyle.Bump ||
				style == Border3DStyle.Sunken ||
				style == Border3DStyle.Raised ||
				style == Border3DStyle.Etched)
				borderWidth = 2;

			Rectangle r = ClientRect;
			Border3DSide borderSide = m_borderSide;
			if(IsRTL && ((this.m_borderSide & Border3DSide.Left) != 0))
				borderSide |= Border3DSide.Right;

			if(IsRTL && ((this.m_borderSide & Border3DSide.Right) != 0))
				borderSide |= Border3DSide.Left;
			if ((borderSide & Border3DSide.Left) != 0)
			{
				r.X -= borderWidth;
				r.Width += borderWidth;
			}

			if ((borderSide & Border3DSide.Right) != 0)
			{
				r.Width += borderWidth;
			}

			if ((borderSide & Border3DSide.Top) != 0)
			{
				r.Y -= borderWidth;
				r.Height += borderWidth;
			}

			if ((borderSide & Border3DSide.Bottom) != 0)
			{
				r.Height += borderWidth;
			}

			ControlPaint.DrawBorder3D(e.Graphics, r, style, borderSide);
		}

		internal bool IsRTL
		{
			get
			{
				// A view with no owner is treated as left-to-right.
				return m_owner == null ? false : m_owner.IsRTL;
			}
		}

		internal virtual Style GetColumnHeaderStyle(C1DisplayColumn dc)
		{
			Style style = dc.HeadingStyle.Clone();
			return style;
		}
		/// <summary>
		/// Falls back to a copy of the column's heading style when no column selector style is set.
		/// </summary>
		internal virtual Style GetColumnSelectorStyle(C1DisplayColumn dc)
		{
			if(dc.ColumnSelectorStyle.IsDefault)
			{
				return GetColumnHeaderStyle(dc);
			}
			return dc.ColumnSelectorStyle.Clone();
		}

		/// <summary>
		/// Adds the sort glyph width when the owner allows sorting, and the filter glyph width when
		/// the column can filter from its header. The column must implement IColumn for the second
		/// check.
		/// </summary>
		private int GetColumnHeaderImagesIncrementalWidth(C1DisplayColumn c)
		{
			int result = 0;
			if (m_owner.AllowSort)
				result += ((Bitmap)m_owner.m_resources[ImageResourcesEnum.SortUp]).Width;
			IColumn cwfe = c as IColumn;
			if (cwfe.CanFilterHeader)
				result += ((Bitmap)m_owner.m_resources[ImageResourcesEnum.FilteredColumn]).Width;
			return result;
		}
		/// <summary>
		/// Under right-to-left, Near and Far swap for non-string columns, or for every column when
		/// ignoreDataType is set. Center and other values pass through unchanged, and string
		/// columns keep their alignment unless the data type is ignored.
		/// </summary>
		private AlignHorzEnum adjustHorzAlignmentForRTL(AlignHorzEnum currentAlignment, Type dataType, bool ignoreDataType)
		{
			// reverse alignment if it is left or right
			AlignHorzEnum assignAlignment = currentAlignment;
			if (m_owner.RightToLeft == RightToLeft.Yes)
			{
				if (ignoreDataType || dataType != typeof(string))
				{
					switch (assignAlignment)
					{
						case AlignHorzEnum.Near:
							assignAlignment = AlignHorzEnum.Far;
							break;
						case AlignHorzEnum.Far:
							assignAlignment = AlignHorzEnum.Near;
							break;
					}
				}
			}
			return assignAlignment;
		}
		#endregion
	}
}
