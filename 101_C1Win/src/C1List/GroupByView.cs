/*
 * Extends the split view with a group-by area above the column headings. Dropping a heading there
 * adds its column to the group list, sorts the data by the grouped columns, and turns consecutive
 * rows with equal display text at each level into nested GroupRow nodes. m_nodes holds the
 * top-level tree built by _doTheGroupings, while m_rows is the flat list that is painted and
 * scrolled; expanding a group splices its children into m_rows and collapsing removes them again.
 * Header drags pass through beginMoveColumn, continueMoveColumn, displayInsertionPoint and
 * endMoveColumn, with m_groupMove telling whether the drag started in the group area. Each change
 * to the grouping ends in _doTheGroupings, which rebuilds the tree and resets scrolling and the
 * current cell.
 */
namespace C1.Win.C1List
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	using C1.Win.C1List.Util;
	using C1.Win.C1List.Util.Win;
	using C1.Win.C1List.Util.Xml;
	using C1.Win.C1List.Util.Xml.Serialization;
	using OC = C1.Win.C1List.ListBase.View;
	using EH = C1.Win.C1List.ListBase.EventHandle;
	using VROW = C1.Win.C1List.ListBase.ViewRow;
	using COL_EVENT_ARGS = C1.Win.C1List.ListBase.ColEventArgs;
	using ROWCOL_CHANGE_ARGS = C1.Win.C1List.ListBase.RowColChangeEventArgs;
	
	//--------------------------------------------------------------------
	internal class GroupByView : Split
	{
		/// <summary>
		/// Pixel margin above and below the group headings inside the group area; it also sets the
		/// first heading's distance from the area's top.
		/// </summary>
		private const int GROUPFUZZ = 6;

		/// <summary>
		/// Group-by area at the top of the data rectangle, recomputed in computeRectAreas; drag
		/// handlers test points against it to tell group-area drops from ordinary header drops.
		/// </summary>
		Rectangle m_groupRect = Rectangle.Empty;
		/// <summary>
		/// Top-level group rows built by _doTheGroupings; m_rows is refilled from this list, so
		/// after regrouping every group starts closed.
		/// </summary>
		ViewRowList m_nodes = new ViewRowList(); 
		/// <summary>
		/// True while the dragged heading came from the group area rather than the regular headers;
		/// reset at the end of endMoveColumn.
		/// </summary>
		bool m_groupMove = false;
		/// <summary>
		/// Set when a group heading hovers past two thirds of the last visible column, so the drop
		/// inserts it after that column instead of before.
		/// </summary>
		bool m_insertLast = false;
		/// <summary>
		/// When false, the next InitializeRows call skips the base rebuild so the current group
		/// rows survive; sortOn clears it.
		/// </summary>
		bool m_regroup = true;
		/// <summary>
		/// Data ordinal last requested for a regular row in setCurrentCell; SetCurrentRowIndex
		/// compares against it to ignore a request for that same row.
		/// </summary>
		int m_currentOrdinal = -1;

		/// <summary>
		/// Collapsible header row for one run of data rows sharing the same display text in
		/// grouping column m_level.
		/// </summary>
		class GroupRow: VROW
		{
			public string m_data = string.Empty;
			public bool m_open = false;
			/// <summary>
			/// Children: subgroups for the next grouping level, or plain rows carrying data
			/// ordinals when m_level is the last level.
			/// </summary>
			public ViewRowList m_rows = null; 
			/// <summary>
			/// Both bounds are inclusive data-row indexes, so a one-row group has start equal to
			/// end.
			/// </summary>
			public int m_startRow = -1;
			public int m_endRow = -1;
			/// <summary>
			/// Index into m_groupList; also sets the indent of the open/close icon when drawing and
			/// hit testing.
			/// </summary>
			public int m_level = -1;

			internal GroupRow(int start, int end, string s, int level): base()
			{
				m_startRow = start;
				m_endRow = end;
				m_data = s;
				m_level = level;

			}

			internal GroupRow(GroupRow other): base()
			{
                this.m_startRow = other.m_startRow;
				this.m_endRow = other.m_endRow;
				this.m_data = other.m_data;
				this.m_level = other.m_level;
				this.m_rows = new ViewRowList(other.m_rows);
				this.m_open = other.m_open;
			}
    	
			internal override VROW Clone()
			{
				return new GroupRow(this);
			}

		}
		//-------------------------------------------
		internal GroupByView():base()
		{
			// The group list starts empty; columns only join it by being dropped in the group
			// area.
			m_groupList = new C1DisplayColumnCollection(this);
		}
		//-------------------------------------------
		internal GroupByView(C1List grid): base(grid)
		{
			m_groupList = new C1DisplayColumnCollection(this);
		}
		//-------------------------------------------
		#region [Internal Methods]
		internal GroupByView(OC other): base(other)
		{
			if (other is GroupByView)
			{
				// Grouping state is carried over only from another group view; any other view kind
				// starts ungrouped.
				m_groupList = new C1DisplayColumnCollection(this, ((GroupByView)other).m_groupList);
				m_nodes = new ViewRowList(((GroupByView)other).m_nodes);
			}
			else
				m_groupList = new C1DisplayColumnCollection(this);
	
			m_styleGroup.VerticalAlignment = AlignVertEnum.Center;
			m_styleGroup.BackColor = SystemColors.ControlDark;
			m_styleGroup.Borders.BorderType = BorderTypeEnum.None;
		}
		//-------------------------------------------
		internal	override	void	InitializeColumns(C1DataColumnCollection gridCols)
		{
			// Reinitializing the columns drops any grouping: the grouped display columns are
			// disposed and the group list emptied.
			base.InitializeColumns(gridCols);
			if (m_groupList != null)
			{
				foreach (C1DisplayColumn vc in m_groupList)
					vc.Dispose();
				m_groupList.Clear();
			}
		}
		//-------------------------------------------
		internal	override	void	InitializeRows(int nRows)
		{
			// Skipped once after sortOn so the view keeps its group rows instead of being rebuilt
			// flat.
			if (m_regroup)
				base.InitializeRows(nRows);
			// Rearmed at once, so only the single call after sortOn is skipped.
			m_regroup = true;
		}
		//-------------------------------------------
		private void _collapse(int row, ViewRowList vrl)
		{
			// Removes one visible row per child, always at row + 1, because each removal shifts
			// the following rows up. An open subgroup is collapsed first, so its visible children
			// go before the subgroup row itself. It is then marked closed, which matches _expand
			// reinserting only direct children.
			for (int i = 0; i < vrl.Count; i++)
			{
				VROW vr = vrl[i];

				if (vr is GroupRow)
				{
					GroupRow g = (GroupRow)vr;
					if (g.m_open)
					{
						_collapse(row, g.m_rows);
						g.m_open = false;
					}
				}
				m_rows.RemoveAt(row + 1);
			}
		}
		//-------------------------------------------
		private void _expand(int row)
		{
			// Inserts the group's direct children right after it; row is advanced before each
			// insert so the children keep their order.
			GroupRow r = (GroupRow)m_rows[row];
			ViewRowList vrl = r.m_rows;
			for (int i = 0; i < vrl.Count; i++)
				m_rows.Insert(row = row + 1, vrl[i]);
		}
		//-------------------------------------------
		private void _toggleRow(int row)
		{
			GroupRow r = (GroupRow)m_rows[row];
			ViewRowList vrl = r.m_rows;

			if (r.m_open)
				_collapse(row, vrl);
			else
				_expand(row);
			// The flag is flipped only after the splice, since _collapse and _expand work from the
			// current state.
			r.m_open = !r.m_open;
			
			// force new VirtualScrollbar calculation
			m_topRow = m_bottomRow = -1;
			// ensure current row is a valid row
			if (m_currentRow > MaxRows - 1)
				m_currentRow = MaxRows - 1;
			// update the scrollbars
			OnSize();
            // repaint

			Invalidate();
		}
		

		//-------------------------------------------
		private int _pointInGroupColHeader(Point p)
		{
			// Returns the index of the first group heading whose rectangle contains p, or -1 when
			// none does.
			int n = -1;

			for (int i = 0; i < m_groupList.Count; i++)
			{
				C1DisplayColumn vc = m_groupList[i];
				Rectangle re = getGroupColumnHeadingRect(i); 
				if (re.Contains(p))
				{
					n = i;
					break;
				}
			}
			return	n;
		}
		//-------------------------------------------
		internal	override	void	OnMouseDown(MouseEventArgs e)
		{
			Point pt = new Point(e.X, e.Y);
			int currRow;

			if (rowAt(pt, out currRow))
			{
				int	currRowNormal = currRow;
				VROW	currVBM = m_rows[currRowNormal];
				if (currVBM is GroupRow)
				{
					// The Close image's width is used as the icon width for the hit test.
					System.Drawing.Bitmap open = (System.Drawing.Bitmap)m_owner.m_resources[ImageResourcesEnum.Close];
					GroupRow g = (GroupRow)currVBM;
					Rectangle rect = getCellRect(currRow, getLeftCol());
					// The icon sits level icon-widths into the indent. Example: two grouped
					// columns, 16-pixel icons, start position 32; level 0 shifts the cell rect 32
					// left, level 1 shifts it 16 left.
					int x = getLeftStartPos() - (g.m_level * open.Width);
					rect.X -= x;
					rect.Width = open.Width;
					if (rect.Contains(pt))
						_toggleRow(currRowNormal);
				}
			}
			else
				if (m_resizeType == ResizeType.None)
				{
					// A press outside the data rows with no resize under way starts a move only if
					// it lands on a group heading.
					int n;
					if ((n = _pointInGroupColHeader(pt)) >= 0)
					{
						m_groupMove = true;
						beginMoveColumn(pt, n);
					}
				}

			// The base handler still receives the press, also after a toggle.
			base.OnMouseDown(e);
		}
		//-------------------------------------------
		internal	override void OnClick(Point p)
		{
			// Only a release at the stored click point counts, so the end of a drag is not treated
			// as a group-heading click.
			if (p.X == m_pointClick.X &&
				p.Y == m_pointClick.Y)
			{
				int	n;
				if ((n = _pointInGroupColHeader(p)) >= 0)
				{
					COL_EVENT_ARGS e = new COL_EVENT_ARGS(n);
					m_owner.NotifyGroupHeadClick(e);
					if (m_owner.m_allowSort)
					{
						// Flips that column's sort direction, then regroups; the new direction
						// reaches the sort through _buildSortCondition.
						toggleSort(m_groupList[n].m_dataCol);
						_doTheGroupings();
					}
					// Returns early so the base click handling never sees a group-heading click.
					return;
				}
			}
			base.OnClick(p);
		}
		#endregion
		//-------------------------------------------
		#region [Display Methods]

		#region [Display Parameters]
		protected override void computeRectAreas()
		{
			// Caption height comes off the top first; the group area takes the next band, and
			// headers and data share what remains below it.
			m_dataRect = m_headerRect = ClientRect;
			if (m_caption.Length != 0)
			{
				m_dataRect.Y += m_captionHeight;
				m_dataRect.Height -= m_captionHeight;
			}
            
			m_groupRect = m_dataRect;

			// Each extra heading is staggered half a header height lower. Example: header height
			// 20 and three grouped columns give 12 + 20 + 2 * 10 = 52 pixels.
			m_groupRect.Height = GROUPFUZZ * 2 + 
				m_colHeaderHeight + Math.Max(0, m_groupList.Count - 1) * m_colHeaderHeight / 2;

			m_headerRect.Y = m_groupRect.Bottom;
			m_headerRect.Height = m_dataRect.Height - m_groupRect.Height;

			// Data area matches the header area minus the record-selector width on the left.
			m_dataRect = m_headerRect;
			m_dataRect.X += StatusWidth;
			m_dataRect.Width -= StatusWidth;
		}
		#endregion

		#region [Scrollbars]
		protected	override	int getLeftStartPos()
		{
			// One icon width of indent per grouping level, reserved to the left of the first
			// column.
			return m_groupList.Count * m_sizeOpenClose.Width;
		}
		//--------------------------------------------------------------------
		protected	override	bool needsHorzSB()
		{
			// The group indent counts toward the scrollable width, so the bar can appear even when
			// the columns alone would fit.
			return m_colTotalWidth + getLeftStartPos() > m_dataRect.Width;
		}
		//--------------------------------------------------------------------
		protected override void setHBarPages()
		{
			m_horzSB.Minimum = 0;
			m_horzSB.Maximum = m_colTotalWidth + getLeftStartPos() - 1;
			m_horzSB.LargeChange = m_dataRect.Width;
			m_horzSB.SmallChange = 1;
		}
		#endregion

		#region [Column Moving]
		/// <summary>
		/// The indicator is anchored at the heading's bottom-left or bottom-right corner in screen
		/// coordinates; it is created on first use and dragged afterwards.
		/// </summary>
		private void _drawGroupColMoveIndicator(int col, bool leftside)
		{
			Rectangle re = getGroupColumnHeadingRect(col);
			Point pt;
			if (leftside)
				pt = new Point(re.Left, re.Bottom);
			else
				pt = new Point(re.Right, re.Bottom);
			pt = PointToScreen(pt);

			if (m_colMoveIndicator == null)
				createInsertionBMP(re.Height / 2, pt);
			else
				m_colMoveIndicator.Drag(pt);
		}
		//-------------------------------------------
		protected override	bool insertionPos(int col, Point p)
		{
			// For a group-heading drag the side comes only from m_insertLast, not from the pointer
			// position.
			return m_groupMove ? !m_insertLast : base.insertionPos(col, p);
				
		}
		//-------------------------------------------
		protected override	void displayInsertionPoint(int col, Point p)
		{
			if (m_groupRect.Contains(p))
			{
				if (col >= 0)
				{
					if (m_groupMove)
					{
						// Back over the start heading: the indicator is hidden and the move target
						// equals the start, so endMoveColumn leaves the order unchanged.
						if (col == m_colMoveStart)
						{
							// we are back to our start position
							if (m_colMoveIndicator != null)
								m_colMoveIndicator.Hide();
							m_colMoveEnd = col;
						}
						else
						if (col != m_colMoveEnd || m_regionColMove == null)
						{
							// we are moving or a screen update occured
							bool leftside = col < m_colMoveStart;
							// A target left of the start shows the indicator on that heading's
							// left edge, otherwise on its right.
							m_colMoveEnd = col;
							_drawGroupColMoveIndicator(m_colMoveEnd, leftside);
						}
					}
					else
						if (col != m_colMoveEnd || m_regionColMove == null)
						{
							// we are moving or a screen update occured
							Rectangle re = getGroupColumnHeadingRect(col);
							// A regular column dragged into the group area shows the indicator on
							// whichever half of the target heading holds the pointer.
							bool leftside = p.X < re.Left + re.Width / 2;
							m_colMoveEnd = col;
							_drawGroupColMoveIndicator(m_colMoveEnd, leftside);
						}
				}
			}
			else
				if (m_groupMove)
				{
					// A group heading dragged out over the regular headers may only target fully
					// visible columns.
					if (col >= 0 && !partialColumn(col))
					{
						int colMax = PrevColumn(m_columns.Count - 1);
						if (col != m_colMoveEnd || col == colMax)
						{
							if (col == colMax && col == m_colMoveEnd)
							{
								bool wasInsertLast = m_insertLast;
								m_insertLast = false;
								Rectangle re = getColumnHeadingRect(col);
								// Insert-after triggers past two thirds of the last column.
								// Example: heading left 100 and width 90 give 100 + 30 * 2 = 160.
								int ll = re.Left + (re.Width / 3) * 2;
								if (p.X > ll)
									m_insertLast = true;
							}
							m_colMoveEnd = col;
							drawColMoveIndicator(col, p);
						}
						else
						{
							m_colMoveEnd = col;
							m_insertLast = false;
							drawColMoveIndicator(col, p);
						}
					}
				}
				else
					base.displayInsertionPoint(col, p);
		}
		//-------------------------------------------
		private int _pointInGroupColWidth(Point p)
		{
			// Compares X only, ignoring the staggered tops, and returns the first heading whose
			// horizontal span contains p.
			for (int i = 0; i <= m_groupList.Count; i++)
			{
				Rectangle re = getGroupColumnHeadingRect(i);
				if (p.X >= re.Left && p.X <= re.Right)
					return i;
			}
			return -1;
		}
		//-------------------------------------------
		protected	override	bool continueMoveColumn(Point p)
		{
			if (m_groupRect.Contains(p))
			{
				int left = getLeftCol();
				switch (m_resizeType)
				{
					case ResizeType.ColMove:
						// The drag only starts once the pointer leaves m_rectFUZZ; a drag of a
						// regular column stays with the base handler.
						if (!m_rectFUZZ.Contains(p))
						{
							if (!m_groupMove)
								return base.continueMoveColumn(p);
							m_resizeType = ResizeType.ColMoving;
							m_pointSizing = p;
							Rectangle re = getGroupColumnHeadingRect(m_colMoveStart);

							// Renders the group heading into a bitmap that follows the pointer as
							// the drag image.
							Bitmap bmp = new Bitmap(re.Width, re.Height);
							Graphics g = Graphics.FromImage(bmp);

							C1DisplayColumn vc = m_groupList[m_colMoveStart];
							vc.HeadingStyle.Draw(g, new Rectangle(0, 0, re.Width, re.Height), vc.m_dataCol.Caption);

							m_dragCol = new DragImage(bmp, PointToScreen(p));
							PushCursor((Cursor)m_owner.m_resources[ImageResourcesEnum.ColMovingCursor]);
							SetCapture();
						}
						break;
					case ResizeType.ColMoving:
						if (m_scrollActive) return false;

						m_dragCol.Drag(PointToScreen(p));

						int n = -1;
						// Leaving the client area horizontally starts auto-scrolling; back inside,
						// it stops and the insertion target is recomputed.
						if (p.X < ClientRect.Left || p.X > ClientRect.Right)
							m_autoScrollTimer.Start();
						else
						{
							m_autoScrollTimer.Stop();
							n = _pointInGroupColWidth(p);

							_hideMovingInfo();
							displayInsertionPoint(n, p);
							m_dragCol.Show();
						}
						break;

				}
				// Returns false for any point in the group area, whichever branch ran.
				return false;
			}
			else
				return base.continueMoveColumn(p);
		}
		//-------------------------------------------
		protected	override	void endMoveColumn(Point p)
		{
			m_autoScrollTimer.Stop();
			ReleaseCapture();
			m_resizeType = ResizeType.None;

			if (m_groupRect.Contains(p))
			{
				m_dragCol.EndDrag(PointToScreen(p));
			
				if (m_groupMove)
				{
					// Dropped back on its own slot: jumps past the regroup and only resets the
					// drag flags.
					if (m_colMoveEnd == m_colMoveStart)	goto exit;
					C1DisplayColumn	vc1 = m_groupList[m_colMoveStart];
					m_groupList.RemoveAt(m_colMoveStart);
					// Removal comes before insertion. Example: moving index 0 to 2 in a list of
					// three inserts into the two remaining items at index 2, the end.
					m_groupList.Insert(m_colMoveEnd, vc1);
				}
				else	// adding to group area
				{
					// A No cursor on the owner cancels the drop.
					if (m_owner.Cursor == Cursors.No) goto exit;
					// If the dragged column is current and is the last visible column, the current
					// column steps back to the previous one.
					if (m_currentColumn == m_colMoveStart && m_currentColumn == PrevColumn(MaxCols - 1))
						m_currentColumn = PrevColumn(m_currentColumn - 1);
					int n = _pointInGroupColHeader(p);
					bool leftSide = false;
					if (n != -1)
					{
						Rectangle re = getGroupColumnHeadingRect(n);
						leftSide = p.X < re.Left + re.Width / 2;
					}

					// A drop on a heading's right half, or outside any heading, goes after the
					// target. Example: right half of heading 0 in a two-column group list makes
					// the target 1.
					if (!leftSide && m_colMoveEnd != m_groupList.Count)
						m_colMoveEnd++;
					if (m_colMoveEnd >= m_groupList.Count)
						m_groupList.Add(m_columns[m_colMoveStart]);
					else
						m_groupList.Insert(m_colMoveEnd, m_columns[m_colMoveStart]);

					// clear any selections
					_deselectAll();
					// The column stays in m_columns and is only flagged grouped; drawing and
					// clearSort rely on that flag.
					m_columns[m_colMoveStart].Grouped = true;
				}
				_doTheGroupings();
			}
			else
				if (m_groupMove)
				{ // we maybe moving from the group area to the regular columns
					m_dragCol.EndDrag(PointToScreen(p));
					if (m_colMoveIndicator != null)
					{
						m_colMoveIndicator.EndDrag();
						m_colMoveIndicator = null;
					}

					C1DisplayColumn vc1 = m_groupList[m_colMoveStart];

					// Dropping a group heading on the regular headers ungroups it, clears its
					// sort, and moves its display column to the drop position.
					vc1.m_dataCol.m_sortDir = SortDirEnum.None;
					m_groupList.RemoveAt(m_colMoveStart);

					// m_insertLast shifts the insert one slot right, placing the column after the
					// last visible column.
					int n = m_insertLast ? 1 : 0;
					int originIdx = m_columns.IndexOf(vc1.m_dataCol);
					m_columns.RemoveAt(originIdx);
					m_columns.Insert(m_colMoveEnd + n, vc1);
					vc1.Grouped = false;

					_doTheGroupings();
				}
			else
				base.endMoveColumn(p);
// Both group-drag flags are reset on every path, including the early exits.
exit:
			m_groupMove = false;
			m_insertLast = false;
		}
		#endregion
		
		#region [Sorting and Grouping]
		private void _doTheGroupings()
		{
			// Clears sort on all ungrouped columns, then sorts by the grouping keys so equal
			// values become contiguous for _createGroups.
			clearSort(-1);
			if (m_groupList.Count != 0)
				m_owner.SortData(_buildSortCondition());
			m_nodes.Clear();
			// Builds the tree over data rows 0 to base.MaxRows - 1; the override MaxRows counts
			// visible view rows instead.
			_createGroups(m_nodes, 0, base.MaxRows - 1, 0);

			// Only top-level nodes go into m_rows, so every group starts closed.
			m_rows.Clear();
			for (int i = 0; i < m_nodes.Count; i++)
				m_rows.Add(m_nodes[i]);

			// Offsets, visible range and current cell are reset because the old indexes no longer
			// match the rebuilt rows.
			m_colOffset = m_rowOffset = 0;
			m_topRow = m_bottomRow = -1;
			m_leftColumn = m_rightColumn = -1;
			m_currentRow = 0;
			m_currentColumn = 0;
			
			// update the scrollbars
			OnSize();
			// repaint
			Invalidate();
		}

		/// <summary>
		/// Joins the grouped fields in group order, adding Desc where needed. Example: A ascending
		/// then B descending gives "A,B Desc". Callers invoke it only when at least one column is
		/// grouped.
		/// </summary>
		private string	_buildSortCondition()
		{
			string	sort =  string.Empty;
			for (int i = 0; i < m_groupList.Count; i++)
			{
				C1DisplayColumn vc = m_groupList[i];
				sort += m_groupList[i].m_dataCol.DataField;
				if (vc.m_dataCol.m_sortDir == SortDirEnum.DESC)
					sort += " Desc";
				sort += ",";
			}
			// Drops the trailing comma left by the loop.
			return sort.Remove(sort.Length - 1, 1);
		}

		//-------------------------------------------
		protected	override	void	clearSort(int col)
		{
			// Grouped columns keep their sort direction, since it orders the groups; col, the
			// column being sorted, is also skipped.
			int	n = m_columns.Count;
			for (int i = 0; i < n; i++)
			{
				if (i == col || m_columns[i].Grouped) 
					continue;

				m_columns[i].m_dataCol.m_sortDir = SortDirEnum.None;
			}
		}
		//-------------------------------------------
		protected	override	void	sortOn(int col)
		{
			// With grouping, the clicked column becomes the last sort key, so rows reorder only
			// within groups and the group boundaries stay put.
			if (m_groupList.Count > 0)
			{
				string sort = _buildSortCondition();

				C1DataColumn dc = m_columns[col].m_dataCol;
					
				clearSort(col);
				toggleSort(dc);
				sort += "," + dc.DataField;
				if (dc.m_sortDir == SortDirEnum.DESC)
					sort += " Desc";

				// The following InitializeRows keeps the existing group rows instead of rebuilding
				// a flat list.
				m_regroup = false;
				m_owner.SortData(sort);
				Invalidate();
			}
			else
				base.sortOn(col);
		}
		//-------------------------------------------
		private void _addGroup(ViewRowList vrl, int start, int end, int level, string s)
		{
			GroupRow gr = new GroupRow(start, end, s, level);
			vrl.Add(gr);
			gr.m_rows = new ViewRowList();

			// Recurses one level deeper until the last grouping column, whose groups hold plain
			// rows carrying data ordinals.
			if (level + 1 < m_groupList.Count)
				_createGroups(gr.m_rows, gr.m_startRow, gr.m_endRow, level + 1);
			else
			{
				for (int i = gr.m_startRow; i <= gr.m_endRow; i++)
				{
					VROW vr = new VROW();
					vr.ordinal = i;
					gr.m_rows.Add(vr);
				}
			}
		}
		//-------------------------------------------
		private void _createGroups(ViewRowList vrl, int start, int end, int level)
		{
			// With no grouping every data row in range becomes a plain row.
			if (m_groupList.Count == 0)
			{
				for (int i = start; i <= end; i++)
				{
					VROW vr = new VROW();
					vr.ordinal = i;
					vrl.Add(vr);
				}
				return;
			}

			string s;

			if (start > end)
				return;

			// Uses the base getData with absolute data row indexes, not this view's row mapping.
			// Example: values A, A, B, B, B for rows 0 to 4 give groups 0–1 "A" and 2–4 "B".
			s = base.getData(start, m_groupList[level]);
			for (int i = start; i <= end; i++)
			{
				string ss = base.getData(i, m_groupList[level]);
				if (ss != s)
				{
					_addGroup(vrl, start, i - 1, level, s);
					s = ss;
					start = i;
				}
			}
			// The final run is never closed inside the loop, so it is added here.
			_addGroup(vrl, start, end, level, s);
		}
		#endregion

		#region [Drawing Methods]
		private void _drawGroupedCell(PaintEventArgs e, int row)
		{
			// r1 becomes the open/close icon cell and r the caption cell, both laid out from the
			// first visible column.
			Rectangle r = getCellRect(row, nextColumn(0));
			Rectangle r1 = r;
			r.Width = m_dataRect.Width;
			GroupRow g = (GroupRow)m_rows[row];
			C1DisplayColumn vc = m_groupList[g.m_level];

			// Same indent as the hit test in OnMouseDown, but the width comes from
			// m_sizeOpenClose.
			int x = getLeftStartPos() - (g.m_level * m_sizeOpenClose.Width);
			r1.X -= x;
			r1.Width = m_sizeOpenClose.Width;
            Bitmap bmp = (Bitmap)m_owner.m_resources[ImageResourcesEnum.Close];
			if (g.m_open)
			{
				// An open group shows the Open image, and the icon cell is shortened by the row
				// divider width.
				r1.Height -= RowDivider.Width;
				bmp = (Bitmap)m_owner.m_resources[ImageResourcesEnum.Open];
			}
			
			Style groupDrawStyle = vc.Style.Clone();
			groupDrawStyle.BackColor = DeadAreaBackColor;
			groupDrawStyle.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
			groupDrawStyle.HorizontalAlignment = AlignHorzEnum.Near;

			groupDrawStyle.Draw(e.Graphics, r1, bmp);
			// Caption reads as column caption, a colon, then the group's shared value.
			string s = vc.m_dataCol.Caption + ": " + getData(row, vc);

			r.X = r1.Right;
			r.Width = m_dataRect.Right - r.Left;
			if (row == m_currentRow)
			{
				Style drawStyle = m_styleHighLightRow.Clone();
				drawStyle.HorizontalAlignment = AlignHorzEnum.Near;
				drawStyle.Draw(e.Graphics, r, s);
			}
			else
				groupDrawStyle.Draw(e.Graphics, r, s);

			// Closed groups extend their lines left to the icon; open ones start them at the
			// caption.
			if (!g.m_open)
			{ // draw left line only if not open
				r.X = r1.Left;
				r.Width = m_dataRect.Right - r.Left;
			}

			r.Width += vc.ColumnDivider.Width;
			drawCellLines(e, r, vc);
		}
		//-------------------------------------------
		protected	override	void	drawCells(PaintEventArgs e)
		{
			if (m_rows.Count == 0) return;

			for (int i = getTopRow(); i <= getBottomRow(); i++)
			{
				VROW vr = m_rows[i];
				if (vr is GroupRow)
					_drawGroupedCell(e, i);
				else
				{
					for (int j = getLeftCol(); j <= getRightCol(); j++)
					{
						drawCell(e, i, j);
						// With grouping, a one-pixel line rect is drawn at the left edge of the
						// first visible cell of each plain row.
						if (j == getLeftCol() && m_groupList.Count > 0)
						{
							Rectangle r = getCellRect(i, j);
							r.Width = 1;
							drawCellLines(e, r, m_columns[j]);
						}
					}
				}
			}
		}
		//-------------------------------------------
		protected	override void drawMarquee(PaintEventArgs e)
		{
			// Group rows never show the marquee.
			if (m_rows.Count > 0)
			{
				VROW	vr = m_rows[m_currentRow];
				if (vr is GroupRow)
					return;
			}
			base.drawMarquee(e);
		}
		//-------------------------------------------
		private Rectangle getGroupColumnHeadingRect(int col)
		{
			// Headings run left to right with scrollbar-width gaps, each half a header height
			// lower than the last. Example: gap 17, widths 80 and 60, header 20, group top 0 give
			// (17,6,80,20) and (114,16,60,20).
			int offset = SystemInformation.VerticalScrollBarWidth;
			int left = offset;
			int top = m_groupRect.Top + GROUPFUZZ;
            
			Rectangle r = Rectangle.Empty;
			for (int i = 0; i < m_groupList.Count; i++)
			{
				C1DisplayColumn vc = m_groupList[i];
				r.Height = m_colHeaderHeight; 

				r.Width = vc.Width + vc.ColumnDivider.Width;

				r.X = r.Y = 0;
				r.Offset(left, top);

				left = r.Right + offset;
				top += r.Height / 2;

				if (i == col)
				{
					break;
				}
			}

			return r;
		}
		//-------------------------------------------
		internal	override	Rectangle getColumnHeadingRect(int col)
		{
			Rectangle r = base.getColumnHeadingRect(col);
			// Only the first visible column's heading widens leftwards to cover the group indent.
			if (col != nextColumn(0))
				return r;

			int lp = getLeftStartPos();
			r.X -= lp;
			r.Width += lp;

			return	r;
		}
		//-------------------------------------------
		internal	override	string	getData(int row, C1DisplayColumn vc)
		{
			// A group row yields its shared value; a plain row maps to its data ordinal, or to its
			// own index when the ordinal is negative.
			VROW vr = m_rows[row];
			if (vr is GroupRow)
				return ((GroupRow)vr).m_data;

			return base.getData(vr.ordinal < 0 ? row : vr.ordinal, vc);
		}
		//-------------------------------------------
		internal void dirtyRecordSelector(int row)
		{
			if (m_recordSelectorVisible)
				RefreshRecordSelector(m_currentRow);
		}
		//-------------------------------------------
		internal	void	SetCurrentRowIndex(int row)
		{
			// Ignores a request for the ordinal already made current through setCurrentCell.
			if (m_currentOrdinal == row)
				return;

			SetCurrentRow(row);
		}
		//-------------------------------------------
		protected override void setCurrentCell(int row, int col)
		{
			int oldRow = m_currentRow;
			int oldCol = m_currentColumn;
			bool changed = false;

			// The column changes only when the target column accepts focus.
			if (m_currentColumn != col &&
				m_columns[col].AllowFocus)
			{
				changed = true;
				m_currentColumn = col;
			}

			VROW	vr = m_rows[row];
			if (vr is GroupRow)
			{
				// ensure cell loses its focus so it may refetch its data
				// in case formatting differs from actual data.
				if (m_owner.isDirty())
				{
					// Pending edits must be committed before focus moves to a group row; if the
					// update fails, the move is abandoned.
					if (!m_owner.updateCurrentRow())
						return;
					RefreshRow(m_currentRow);
				}

				// fire WillChange event if cell loses focus
				if (m_owner.isDirty() && !m_owner.updateCurrentRow())
					return;

				if (m_currentRow != row)
					changed = true;
				m_currentRow = row;
			}
			else
				if (row != m_currentRow)
				{
					changed = true;
					m_currentOrdinal = vr.ordinal;
					// m_currentRow moves only if the owner accepts the new data ordinal, while
					// m_currentOrdinal is stored either way.
					if (m_owner.SetCurrentRow(m_currentOrdinal))
						m_currentRow = row;
				}

			// Repaints the old and new selector and cell areas, refreshes any group row involved,
			// then raises the row/column change event.
			if (changed)
			{
				Rectangle r = getRecordSelectorRect(oldRow);
				Invalidate(r);
				r = getRecordSelectorRect(m_currentRow);
				Invalidate(r);

				if (m_marquee == MarqueeEnum.DottedRowBorder ||
					m_marquee == MarqueeEnum.HighlightRow ||
					m_marquee == MarqueeEnum.HighlightRowRaiseCell)
				{
					RefreshRow(oldRow);
					RefreshRow(m_currentRow);
				}
				else
				{
					r = getCellRect(oldRow, oldCol);
					Invalidate(r);
					r = getCellRect(m_currentRow, m_currentColumn);
					Invalidate(r);
				}

				if (vr is GroupRow)
					RefreshRow(m_currentRow);

				vr = m_rows[oldRow];
				if (vr is GroupRow)
					RefreshRow(oldRow);

				ROWCOL_CHANGE_ARGS e = new ROWCOL_CHANGE_ARGS(oldRow, oldCol);
				m_owner.NotifyRowColChange(e);
			}
		}
		//-------------------------------------------
		#region [Painting]
		internal	override	void	OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}
		#endregion
		#endregion

		#region [Overrides]
		protected override bool canEdit()
		{
			// Group rows are never editable.
			VROW	vr = m_rows[m_currentRow];

			return vr is GroupRow ? false : true;
		}
		#endregion

		#endregion

		#region [Overridables]
		#region [Properties]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal	override	Rectangle	ClientRect
		{
			get { return base.ClientRect; }
			set { base.ClientRect = value; }
		}
		//-------------------------------------------
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DisplayColumn))]
		internal override	C1DisplayColumnCollection	internalCols
		{
			get { return m_columns; }
			set { m_columns = value; }
		}
		//-------------------------------------------
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal override int DefRecSelWidth
		{
			get { return base.DefRecSelWidth; }
			set { base.DefRecSelWidth = value;}
		}
		//-------------------------------------------
		internal override int MaxRows
		{
			// Counts visible view rows, group rows included, so collapsing a group shrinks it.
			get { return m_rows.Count; }
		}
		#endregion
		#endregion
		//-------------------------------------------
		internal override PointAtEnum PointAt(int x, int y)
		{
			Point pt = new Point(x, y);
			return base.PointAt(x, y);
		}

	}
}
