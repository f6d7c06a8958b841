/*
 * Coordinates a grid of list views (splits) held in a SplitCollection shared with the owning
 * Frame, stored row by row so the view at row r, column c sits at linear index r*m_colCount+c.
 * Frame-level refreshes, row changes and column changes are sent to every view, while mouse input
 * goes to the captured view or the view whose ClientRect contains the point, and keyboard input
 * goes to the current view. Inserting or removing a split row or column rebuilds borders and
 * internal names, and views sharing a scroll group are kept at the same offset. Widths and heights
 * are shared out across the data rectangle with 5-pixel gaps, then ComputeViewSize positions each
 * view.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1List.Styles;
using Stl=C1.Win.C1List.Styles;

namespace C1.Win.C1List.ListBase
{
	internal class ViewList
	{
		internal Frame			m_owner;

		/// <summary>
		/// The same collection object as m_owner.m_splits, so changes made here are seen by the
		/// Frame; m_rowCount and m_colCount must match the element count for the [row, col] indexer
		/// to address the right view.
		/// </summary>
		internal SplitCollection	m_splits;
		/// <summary>
		/// While set, every point-based lookup returns this view, so a drag keeps reaching it after
		/// the pointer leaves its rectangle.
		/// </summary>
		private View			m_viewCapture;
		/// <summary>
		/// Receives keyboard input and is the mouse-wheel fallback; change it through
		/// SetCurrentView to get cell refreshes and the split-change notification, or
		/// ResetCurrentView to skip them.
		/// </summary>
		private View			m_currentView;

		// Constructor(s)
		internal ViewList(View v, Frame f)
		{
			m_owner = f;

			// first split is the m_vListView, no need to create one..
			m_splits = m_owner.m_splits;
			m_splits.Add(v);

			// and the current view is also it..
			m_currentView = v;
			_renameViews();
		}

		/* private */
		#region Private Methods
		// getview containing point
		private View _viewContaining(int x, int y)
		{
			Rectangle rc;	

			// Check if we have a view capture
			if (m_viewCapture != null)
				return m_viewCapture;

			// Views are tested in collection order, row by row and left to right, and the first
			// hit wins; null means the point lies in no view, for example on a gap between splits.
			foreach (View v in m_splits)
			{
				rc = v.ClientRect;
				if (rc.Contains(x, y))
					return v;
			}

			return null;
		}
		#endregion

		/* internal */
		#region Internal Methods
		internal View _viewContaining(Point p)
		{
			return _viewContaining(p.X, p.Y);
		}

		// sets view capture, making 'v' recieve mouse events 
		// regardless of its position
		internal void SetViewCapture(View v) {m_viewCapture = v;}

		// resets view capture
		internal void ReleaseViewCapture() {m_viewCapture = null;}

		// refresh column 'dc' header and body
		internal void RefreshColumn(C1DataColumn dc)
		{
			foreach (View v in m_splits)
				v.RefreshCol(dc);
		}

		// refresh element in row 'row', col 'dc'
		// if row == -1, all col dc is refreshed..
		internal void RefreshCell(C1DataColumn dc)
		{
			foreach (View v in m_splits)
				v.RefreshCol(dc);
		}

		internal void RefreshCell(int row, C1DataColumn dc)
		{
			foreach (View v in m_splits)
				v.RefreshCell(row, dc);
		}

		// refresh all info in row 'row'
		internal void RefreshRow(int row)
		{
			foreach (View v in m_splits)
				v.RefreshRow(row);
		}

		// adds row at 'row' position.
		internal void AddRow(int row)
		{
			foreach (View v in m_splits)
				v.AddRow(row);
		}

		// removes row from 'row' position (if -1, last row is removed)
		internal void RemoveRow(int row)
		{
			foreach (View v in m_splits)
				v.RemoveRow(row);
		}

		// sets row 'row', col 'dc' dirty: is invalid, needs to refresh
		internal void setDirty(int row, C1DataColumn dc)
		{
			// Marks the record selector of the row dirty and refreshes the whole column dc, not
			// just the one cell.
			foreach (View v in m_splits)
			{
				v.dirtyRecordSelector(row);
				v.RefreshCol(dc);
			}
		}

		internal void setButton(C1DataColumn dc, bool bval)
		{
			foreach (View v in m_splits)
				v.setButton(dc, bval);
		}

		// inserts a vertical view
		// before all views whose row index is 'idx'
		internal void InsertVertView(int idx)
		{
			// Turns off AllowVerticalSplit on the top-right view (row 0, last column) before the
			// grid changes.
			AllowVertSplit = false;
			int ncols = m_splits.m_colCount;
			int nrows = m_splits.m_rowCount;

			// increments row count, so it can be used by AddView()
			m_splits.m_rowCount = nrows+1;

			// The new vertical scroll group is one above the highest in use, so the inserted row
			// of views forms its own group that scrolls together vertically.
			int max = 0;
			// now using group numbers
			foreach (View v in m_splits)
				max = Math.Max(max, v.m_vertScrollGroup);

			max++;

			// the view to be split
			int viewIdx = idx-1;
			// The new row copies the row above the insertion point, or row 0 when inserting at the
			// top; idx 2 copies row 1.
			if (idx == 0)
				viewIdx = 0;

			// All new views are created before any is inserted, so m_splits[viewIdx, i] still
			// reads the unshifted base row.
			ArrayList tmp = new ArrayList();
			int i;
			View baseView;
			View newView;

			// first compute new group
			for (i = 0; i < ncols; i++)
			{
				baseView = m_splits[viewIdx, i];
				newView = m_owner.CreateView(baseView);
				newView.m_vertScrollGroup = max;
				tmp.Add(newView);
			}
	
			// then insert new views..
			int pos;
			for (i = 0; i < ncols; i++)
			{
				// Row-major slot of column i in the new row; with 3 columns and idx 1 the new
				// views go to 3, 4 and 5.
				pos = (ncols*idx) + i;
				newView = (View) tmp[i];
				m_splits.Insert(pos, newView);
			}

			//update borders in the affected views..
			_addViewBorders();

			// reset view names
			_renameViews();

			// Copies each horizontal group's offset to all its members, which now include the new
			// views.
			syncHorzScroll();
		}

		/// <summary>
		/// Sets the height of every view in split row idx; positions are not recomputed here.
		/// </summary>
		internal void SetVertHeight(int idx, int height)
		{
			for (int i=0;i<m_splits.m_colCount;i++)
			{
				View s = m_splits[idx, i];
				Rectangle r = s.ClientRect;
				r.Height = height;
				s.ClientRect = r;
			}
		}

		// removes vertical view row 'idx'
		internal void RemoveVertView(int idx)
		{
			bool foundcurrent = false;
			// Linear index of the first view in row idx; removing at this index m_colCount times
			// deletes the whole row, because each RemoveAt shifts the rest down.
			int start = m_splits.m_colCount * idx;
			int i;

			// Every view in the row is disposed before any is removed, recording whether the
			// current view was among them.
			for (i=0;i<m_splits.m_colCount;i++)
			{
				View c = m_splits[idx, i];
				if (c == m_currentView) foundcurrent = true;
				c.Dispose();
			}
			for (i=0;i<m_splits.m_colCount;i++)
				m_splits.RemoveAt(start);

			if (idx == 0)
			{
				// if we don't remove this border, it will cause an exception when 
				// drawing the control, in the _paint method of Split, since it
				// accesses an index that is no longer used (by Border3D.Top)
				for (i=0;i<m_splits.m_colCount;i++)
				{
					View s = m_splits[0, i];
					s.BorderSide &= ~Border3DSide.Top;
				}
			}

			// ResetCurrentView changes the pointer without refreshing cells or raising the
			// split-change notification.
			if (foundcurrent)
				ResetCurrentView((View)m_splits[0]);

			// adjust row count
			m_splits.m_rowCount--;

			// reset view names
			_renameViews();

			// notify clients
			m_owner.NotifySplitRemoved(System.EventArgs.Empty);
		}

		/// <summary>
		/// Recomputes every border from scratch: column 0 always gets a right edge, adjacent
		/// columns get Right/Left pairs and adjacent rows get Bottom/Top pairs, so in a 2x2 grid
		/// the top-left view ends with Right and Bottom.
		/// </summary>
		internal void _addViewBorders()
		{
			int count = m_splits.Count;
			int rows = m_splits.m_rowCount;
			int cols = m_splits.m_colCount;

			// remove all borders first
			for (int i = 0; i < count; i++)
				m_splits[i].BorderSide = (Border3DSide) 0;

			for (int row = 0; row < rows; row++)
			{
				m_splits[row, 0].BorderSide |= Border3DSide.Right;
				for (int col = 0; col < cols - 1; col++)
				{
					m_splits[row, col    ].BorderSide |= Border3DSide.Right;
					m_splits[row, col + 1].BorderSide |= Border3DSide.Left;
				}
			}

			for (int row = 0; row < rows - 1; row++)
			{
				for (int col = 0; col < cols; col++)
				{
					m_splits[row    , col].BorderSide |= Border3DSide.Bottom;
					m_splits[row + 1, col].BorderSide |= Border3DSide.Top;
				}
			}
		}

		internal void InsertHorzView(int idx)
		{
			// Turns off AllowHorizontalSplit on the bottom-left view before the new column is
			// added.
			AllowHorzSplit = false;

			// The new horizontal scroll group is one above the highest in use.
			int max = 0;
			foreach (View v in m_splits)
				max = Math.Max(max, v.m_horzScrollGroup);

			max++;

			// m_colCount is raised before inserting so each row's slot, vcols*row+idx, is computed
			// in the new layout.
			int vcols = m_splits.m_colCount+1;
			int vrows = m_splits.m_rowCount;
			m_splits.m_colCount = vcols;

			// the view to be split
			int viewIdx = idx-1;
			if (idx == 0)
				viewIdx = 0;

			View baseView, newView;

			// ok, first insert the new views
			for (int row = 0; row < vrows; row++)
			{
				int this_view = vcols * row + idx;
				// viewIdx walks down the source column as a linear index, moving by vcols per row
				// to allow for the view already inserted in each earlier row; one column [A,B]
				// with idx 1 inserts at 1 and 3, copying A then B, giving [A,A',B,B'].
				baseView = m_splits[viewIdx];
				newView = m_owner.CreateView(baseView);
				newView.m_horzScrollGroup = max;
				m_splits.Insert(this_view, newView);

				// view we will duplicate next time
				viewIdx += vcols;
			}

			//update borders in the affected views..
			_addViewBorders();

			// reset view names
			_renameViews();

			// Copies each vertical group's offset to all its members.
			syncVertScroll();
		}

		internal void RemoveHorzView(int idx)
		{
			// Decrementing first keeps m_colCount*i+idx correct after each earlier row has lost a
			// view; in a 2x2 grid [A,B,C,D], removing idx 1 deletes index 1 (B) and then index 2
			// (D).
			m_splits.m_colCount--;
			bool foundcurrent = false;

			for (int i=0;i<m_splits.m_rowCount;i++)
			{
				int col = m_splits.m_colCount * i + idx;
				if (m_currentView == m_splits[col])
					foundcurrent = true;
				m_splits[col].Dispose ();
				m_splits.RemoveAt(col);
			}

			// Unlike RemoveVertView, the new current view is set through SetCurrentView, which
			// refreshes cells and notifies the owner when the view changes.
			if (foundcurrent)
				SetCurrentView ((View)m_splits[0]);

			// reset view names
			_renameViews();

			// notify clients
			m_owner.NotifySplitRemoved(System.EventArgs.Empty);
		}


		// resets Split indexes, since collection is not easy
		internal void _renameViews()
		{
			string viewName;
		
			// Gives each view the internal name "Split[row,col]" for its grid position, such as
			// "Split[1,0]" for row 1, column 0; a user name beginning with "Split[" is cleared so
			// it cannot disagree with the new position.
			for (int i = 0; i < m_splits.m_colCount; i++)
				for (int j = 0; j < m_splits.m_rowCount; j++)
				{
					viewName = "Split[" + 
						j.ToString(CultureInfo.InvariantCulture) + 
						"," + 
						i.ToString(CultureInfo.InvariantCulture) + 
						"]";
					Split s = m_splits[j, i];
					s.m_internalName = viewName;
					if (s.m_name.IndexOf("Split[") == 0)
						s.m_name = string.Empty;
				}
		}

		// sets view width
		internal void SetHorzWidth(int idx, int width)
		{
			Rectangle r;
		
			for (int i=0;i<m_splits.m_rowCount;i++)
			{
				View s = m_splits[i, idx];
				r = s.ClientRect;

				r = s.ClientRect;
				r.Width = width;
				s.ClientRect = r;
			}
		}

		/// <summary>
		/// Applies a column's new width and visibility to every other view in v's horizontal scroll
		/// group so columns line up across stacked splits, while v itself only gets its spring
		/// ratio recomputed; dc must have a display column in each of those views, because the
		/// indexer throws ArgumentException otherwise.
		/// </summary>
		internal void adjustViewColWidth(View v, C1DataColumn dc, int width, bool visible)
		{
			int group = v.m_horzScrollGroup;
			C1DisplayColumn vc;
			foreach (View vw in m_splits)
				if (group == vw.m_horzScrollGroup && vw != v )
				{
					vc = vw.m_columns[dc];
					vc.m_visible = visible;
					vc.m_size.Width = width;
					vw.OnSize();

					int rightColOffset = vw.getRightColOffset(vw.getRightCol());

					if (rightColOffset < 0)
					{
						//sync: pass new right column so the scrolling stops correctly
						vw.adjustRightCol(vw.getRightCol());
					}

					vw.m_leftColumn = vw.m_rightColumn = -1;

					vw.InvalidateClientRect();

					// Views in spring mode recompute their column ratios from the new widths.
					if (vw._springMode)
						vw.CalcSpringColumnRatio();					
				}

			if (v._springMode)
				v.CalcSpringColumnRatio();					
		}

		/// <summary>
		/// Positions views row by row from frameRect's origin, keeping each view's own width and
		/// taking each row's height from its column-0 view. A 5-pixel gap follows each view of
		/// nonzero width and each row, so widths 100, 0 and 50 starting at x 0 put the views at 0,
		/// 105 and 105. Exact-mode views store their resulting width in _splitSize.
		/// </summary>
		internal void ComputeViewSize(Rectangle frameRect)
		{
			Rectangle tRect = frameRect;
			int hGap = 5;
			int vGap = 5;
			
			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				View v = m_splits.GetBaseView(i, 0);

				tRect.Height = v.ClientRect.Height;
				for (int j = 0; j < m_splits.m_colCount; j++)
				{
					v = m_splits.GetBaseView(i, j);
					tRect.Width = v.ClientRect.Width;
					v.ClientRect = tRect;
					if (v._splitSizeMode == SizeModeEnum.Exact)
					{
						v._splitSize = tRect.Width;
					}

					int nGap = (tRect.Width == 0) ? 0 : hGap; 
					tRect.Offset(tRect.Width + nGap, 0);;
				}

				tRect.X = frameRect.X;
				tRect.Offset(0, tRect.Height + vGap);
			}
		}

		/// <summary>
		/// Sums the total column width of each view in the top split row; gaps between splits are
		/// not included.
		/// </summary>
		internal int GetViewWidth()
		{
			int w = 0;

			for (int i = 0; i < m_splits.m_colCount; i++)
			{
				View v = m_splits.GetBaseView(0, i);
				w += v.getColTotalWidth();
			}

			return w;
		}

		/// <summary>
		/// Sums m_rowTotalHeight of each view in the first split column, without gaps.
		/// </summary>
		internal int GetViewHeight()
		{
			int h = 0;

			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				View v = m_splits.GetBaseView(i, 0);
				h += v.m_rowTotalHeight;
			}

			return h;
		}

		internal void AdjustViewWidths()
		{
			const int hGap = 5;
			View v;

			// Compute needed size
			Rectangle r = m_owner.m_dataRect; //this.ClientArea

			// Is this just one vert view, maybe horz views?  If so, size the joker.
			if (m_splits.m_colCount == 1)
			{
				for (int row = 0; row < m_splits.m_rowCount; row++)
				{
					v = m_splits.GetBaseView(row, 0);
					Rectangle sr = v.ClientRect;
					sr.Width = r.Width;
					v.m_clientRect = sr;
				}

				return;
			}

			int	totalExactSize = 0;
			int	totalRatioSize = 0;
			int	totalExactHiddenGap = 0;
			int i;

			// Non-scalable columns reserve their client width, and one of zero width hands its
			// 5-pixel gap back; scalable columns add their _splitSize as a ratio weight.
			for (i = 0; i < m_splits.m_colCount; i++)
			{
				v = m_splits.GetBaseView(0, i);
				
				if (v._splitSizeMode != SizeModeEnum.Scalable)
				{
					int sw = v.getSplitClientWidth();

					// If this exact view is 0 width it will not need a separator gap
					if (sw == 0)
						totalExactHiddenGap += hGap;

					totalExactSize += sw;
				}
				else
				{
					totalRatioSize += v._splitSize;
				}
			}

			// available client width
			int aw = r.Width - hGap*(m_splits.m_colCount - 1) - totalExactSize + totalExactHiddenGap;
			// Example: a 410-pixel data width with an exact column of 100 and scalable columns
			// weighted 1 and 2 gives aw = 410 - 10 - 100 = 300; the first scalable column gets
			// (int)(1/3*300+0.5) = 100, and the last takes the remaining 200.
			int rw = aw;

			for (i = 0; i < m_splits.m_colCount; i++)
			{
				v = m_splits.GetBaseView(0, i);
				int vw = 0;

				if (v._splitSizeMode != SizeModeEnum.Scalable)
				{
					vw = v.getSplitClientWidth();
				}
				else
				{
					// Once the remaining width reaches zero, any further scalable column gets
					// width 0.
					if (rw > 0)
					{
						// PERF: compute using floating point so we get more accurate layout
						// force assignment of remaining space to last view, to make up for 
						// rounding errors
						vw = (int)((float)(v._splitSize) / (float)totalRatioSize * aw + 0.5 );
						if (vw > rw || i == m_splits.m_colCount - 1)
							vw = rw;
					}
					rw -= vw;
				}

				// The column's width is applied to the view in every split row.
				for (int j = 0; j < m_splits.m_rowCount; j++)
				{
					v = m_splits.GetBaseView(j, i);
					Rectangle sr = v.ClientRect;
					sr.Width = vw;
					v.ClientRect = sr;
				}
			}

			// compute size for views..
			ComputeViewSize(r);
		}

		/// <summary>
		/// Rescales each split row's height by its share of the current total so the rows fill the
		/// data rectangle less 5-pixel gaps; heights 50 and 50 in a 305-pixel rectangle become 150
		/// and 150. When all heights are 0, every row gets 0 except the last, which takes
		/// everything.
		/// </summary>
		internal void AdjustViewHeights()
		{
			Rectangle r = m_owner.m_dataRect; //this.ClientArea
			const int vGap = 5;
			int realSumH = 0;
			int i;

			// total height
			for (i = 0; i < m_splits.m_rowCount; i++)
				realSumH += m_splits.GetBaseView(i, 0).ClientRect.Height;

			int totalH = r.Height - vGap*(m_splits.m_rowCount - 1);
			int rh = totalH;

			for (i = 0; i < m_splits.m_rowCount; i++)
			{
				int h = (realSumH == 0) ? 0 : (int)((float)(m_splits.GetBaseView(i, 0).ClientRect.Height) / (float)realSumH * totalH + 0.5);

				if ((h > rh) || (i == m_splits.m_rowCount - 1))
					h = rh;
				rh -= h;

				for (int j = 0; j < m_splits.m_colCount; j++)
				{
					View v = m_splits.GetBaseView(i, j);
					Rectangle sr = v.ClientRect;
					sr.Height = h;
					v.ClientRect = sr;
				}
			}

			// compute size for views..
			ComputeViewSize(r);
		}

		/// <summary>
		/// Only the dimension that changed is redistributed; both Adjust methods size against
		/// m_owner.m_dataRect, and the final call repositions the views from newRect's origin.
		/// </summary>
		internal void ComputeViewSize(Rectangle oldRect, Rectangle newRect)
		{
			if (newRect.Width - oldRect.Width != 0)
				AdjustViewWidths();

			if (newRect.Height - oldRect.Height != 0)
				AdjustViewHeights();

			ComputeViewSize(newRect);
		}

		internal void OnSizeChanged()
		{
			// propagate down, let rows be clear of changes..
			foreach (View v in m_splits)
				v.OnSize();
		}

		/// <summary>
		/// Sets size and mode on every view in column colIdx so all rows of a split column agree.
		/// </summary>
		internal void SetSplitSize(int colIdx, int size, SizeModeEnum sm)
		{
			int rowCount = m_splits.m_rowCount;
			for (int i = 0; i < rowCount; i++)
			{
				View v = m_splits.GetBaseView(i, colIdx);
				v._splitSize = size;
				v._splitSizeMode = sm;
			}
		}

		// Sets the split size of a view in this group
		internal void SetSplitSize(View v, int size, SizeModeEnum sm)
		{
			// Finds v's column by scanning the grid and applies size and mode to that whole
			// column; it stops at the first match and changes nothing if v is not in the grid.
			int wrw = m_splits.m_rowCount;
			int wrc = m_splits.m_colCount;

			for (int i = 0; i < wrw; i++)
			{
				for (int j = 0; j < wrc; j++)
				{
					View b = m_splits.GetBaseView(i, j);
					if (v == b)
					{
						for (int k = 0; k < wrw; k++)
						{
							View c = m_splits.GetBaseView(k, j);
							c._splitSize = size;
							c._splitSizeMode = sm;
						}
						return;
					}
				}
			}
		}
		#endregion

		/* overridable methods */
		#region Overridable Methods
		internal void OnKeyDown(KeyEventArgs e)
		{
			// Keyboard input goes only to the current view, which must not be null.
			CurrentView.OnKeyDown(e);
		}

		internal void OnKeyPress(KeyPressEventArgs e)
		{
			CurrentView.OnKeyPress(e);
		}

		internal void OnKeyUp(KeyEventArgs e)
		{
			CurrentView.OnKeyUp(e);
		}
	
		internal bool OnMouseMove(MouseEventArgs e)
		{
			// v is null when the pointer is outside every view; any mismatch with the current view
			// removes its popup, and false is returned when no view is hit.
			View v = _viewContaining(e.X, e.Y);
			if (v != CurrentView)
				// clear popup if any
				CurrentView.RemovePopup();
			return (v != null) && (v.OnMouseMove(e));
		}

		internal void OnMouseHover(Point p)
		{
			View v = _viewContaining(p.X, p.Y);
			if (v != null)
				v.OnMouseHover(p);
		}

		internal void OnMouseWheel(MouseEventArgs e)
		{
			View v = _viewContaining(e.X, e.Y);
			// Wheel input outside every view falls back to the current view.
			if (v == null) v = this.m_currentView;
			v.OnMouseWheel(e);
		}

		internal void OnMouseDown(MouseEventArgs e)
		{
			// Down, up, click and double-click are dropped when neither a captured view nor a view
			// under the point exists.
			View v = _viewContaining(e.X, e.Y);
			if (v != null)
				v.OnMouseDown(e);
		}

		internal void OnMouseUp(MouseEventArgs e)
		{
			View v = _viewContaining(e.X, e.Y);
			if (v != null)
				v.OnMouseUp(e);
		}

		internal void OnMouseLeave()
		{
			// Leave is sent to every view, not only the one last under the pointer.
			foreach (View v in m_splits)
				v.OnMouseLeave();
		}

		internal void OnClick(Point p)
		{
			View v = _viewContaining(p.X, p.Y);
			if (v != null)
				v.OnClick(p);
		}

		internal void OnDoubleClick(Point p)
		{
			View v = _viewContaining(p.X, p.Y);
			if (v != null)
				v.OnDoubleClick(p);
		}

		internal void OnPaint(PaintEventArgs e)
		{
			foreach (View v in m_splits)
				v.OnPaint(e);
		}

		internal void OnCaptionStyleChanged(object sender, StyleEventArgs e)
		{
			foreach (View v in m_splits)
				v.OnCaptionStyleChanged(sender, e);
		}

		internal void InitializeColumns(C1DataColumnCollection gridCols)
		{
			// tell everyone.
			foreach (View v in m_splits)
				v.InitializeColumns(gridCols);
		}

		internal void InitializeRows(int nRows, int rowpos)
		{
			foreach (View v in m_splits)
			{
				v.InitializeRows(nRows);
				// A negative rowpos starts each view at row 0.
				v.m_currentRow = (rowpos > -1) ? rowpos : 0;
			}
		}

		internal void InitializeRows(int nRows)
		{
			foreach (View v in m_splits)
				v.InitializeRows(nRows);
		}

		// sets border style in each view..
		internal void SetBorderStyle(BorderStyle b)
		{
			foreach (View v in m_splits)
				v.BorderStyle = b;
		}

		internal void SetAlternatingRow(bool b)
		{
			foreach (View v in m_splits)
				v._bAlternatingRows = b;
		}

		internal void ForceTopRow(int row)
		{
			foreach (View v in m_splits)
				v.forceTopRow(row);
		}

		internal void SetCurrentRowIndex(int newrow)
		{
			foreach (View v in m_splits)
				v.SetCurrentRowIndex(newrow);
		}

		internal void SetAddNewMode(bool addnew)
		{
			foreach (View v in m_splits)
				v.adjustAddNew(addnew);
		}

		internal void OnLeave()
		{
			foreach (View v in m_splits)
				v.OnLeave();
		}
		// going up, down, right..
		internal View tabNextSplit(View v)
		{
			// Moves one view right within the same split row; returns null at the last column,
			// when v is not in the grid, or when tabbing across splits is off. Focusability is not
			// checked here.
			if (m_owner.m_tabAcrossSplits)
			{
				for (int i = 0; i < m_splits.m_rowCount; i++)
					for (int j = 0; j < m_splits.m_colCount; j++)
						if (v == m_splits[i, j])
						{
							if (j == m_splits.m_colCount - 1)
								return null;
							else
								return (View) (m_splits[i, j + 1]);
						}
			}

			return null;
		}

		internal View tabPrevSplit(View v)
		{
			if (m_owner.m_tabAcrossSplits)
			{
				for (int i = 0; i < m_splits.m_rowCount; i++)
					for (int j = m_splits.m_colCount - 1; j >= 0; j--)
						if (v == m_splits[i, j])
						{
							if (j == 0)
								return null;
							else
								return (View)(m_splits[i, j - 1]);
						}
			}
			return null;
		}

		internal View tabFirstSplit()
		{
			// With tabbing across splits off, only the current view is a candidate, and only if it
			// allows focus.
			if (!m_owner.m_tabAcrossSplits)
			{
				if (!CurrentView.m_allowFocus)
					return null;
				else
					return CurrentView;
			}

			// Otherwise the result is the leftmost view in the current view's row that allows
			// focus, or null if none does.
			for (int i = 0; i < m_splits.m_rowCount; i++)
				for (int j = 0; j < m_splits.m_colCount; j++)
					if (CurrentView == m_splits[i, j])
					{
						for (int k = 0; k < m_splits.m_colCount; k++)
						{
							if (m_splits[i, k].m_allowFocus)
								return (View)(m_splits[i, k]);
						}
						return null;
					}
			return null;
		}

		internal View tabLastSplit()
		{
			if (!m_owner.m_tabAcrossSplits)
			{
				if (!CurrentView.m_allowFocus)
					return null;
				else
					return CurrentView;
			}
			for (int i = 0; i < m_splits.m_rowCount; i++)
				for (int j = 0; j < m_splits.m_colCount; j++)
					if (CurrentView == m_splits[i, j])
					{
						// Scans the current view's row from the right for a view that allows
						// focus.
						for (int k = m_splits.m_colCount - 1; k >= 0; k--)
						{
							if (m_splits[i, k].m_allowFocus)
								return (View)(m_splits[i, k]);
						}
						return null;
					}
			
			return null;
		}
		#endregion		

		// Utility methods
		#region Utility Methods
		internal void ResetCurrentView(View v)
		{
			// Bypasses the cell refreshes and notification done by SetCurrentView.
			m_currentView = v;
		}

		internal void ResetColumnIndex()
		{
			int col;
			foreach (View v in m_splits)
			{
				// Each view moves to the column reported by nextColumn(0) and keeps its column
				// when that is negative.
				col = v.nextColumn(0);
				if (col >= 0)
					v.setCurrentColumn(col);
			}
		}

		// set the current view pointer.  If the row changes, row text in grid is updated.
		internal bool SetCurrentView(View v)
		{
			// Nothing happens when v is already current; otherwise the old view's cell is
			// refreshed and its auto scroll stopped, the new view's cell is refreshed, and only
			// then is the pointer changed and the owner notified. The result is always true.
			if (m_currentView != v)
			{
				if (m_currentView != null)
				{
					m_currentView.RefreshCell();
					m_currentView.StopAutoScroll();
				}
				if (v != null)
					v.RefreshCell();
				m_currentView = v;
				m_owner.NotifySplitChange(System.EventArgs.Empty);
			}

			return true;
		}

		#endregion		

		// Properties
		#region Properties

		internal View CurrentView
		{get{ return m_currentView;}}

		internal bool ViewCaptured
		{ get { return m_viewCapture != null; } }
		
		// hc/vc := horz/vert controller
		internal bool AllowHorzSplit
		{set {m_splits[m_splits.m_rowCount - 1, 0].AllowHorizontalSplit = value;}}

		/// <summary>
		/// Written on the top-right view (row 0, last column) using the current m_colCount, just as
		/// AllowHorzSplit targets the bottom-left view using m_rowCount.
		/// </summary>
		internal bool AllowVertSplit
		{set {m_splits[0, m_splits.m_colCount - 1].AllowVerticalSplit = value;}}

		/// <summary>
		/// The bottom-left view's horizontal split sizer, or Rectangle.Empty when it has none;
		/// VertSizer does the same for the top-right view.
		/// </summary>
		internal Rectangle HorzSizer
		{
			get
			{
				View v = m_splits[m_splits.m_rowCount - 1, 0];
				if (v != null && v.hasHorzSplitSizer)
					return v.RectHorzSplitSizer;
				else
					return Rectangle.Empty;
			}
		}

		internal Rectangle VertSizer
		{
			get
			{
				View v = m_splits[0, m_splits.m_colCount - 1];
				if (v != null && v.hasVertSplitSizer)
					return v.RectVertSplitSizer;
				else
					return Rectangle.Empty;
			}
		}
		#endregion		

		#region Sync(ing) Stuff
		/// <summary>
		/// A group's controller is the last view in collection order with a matching group, so
		/// exactly one view per group qualifies; here groups come from getVertSplitGroup, while
		/// syncVertScrollGroup matches on m_vertScrollGroup.
		/// </summary>
		internal bool isVertGroupController(View v)
		{
			int group = v.getVertSplitGroup();
			View retval = null;
			foreach (View vw in m_splits)
				if (group == vw.getVertSplitGroup())
					retval = vw;

			return v == retval;
		}

		internal bool isHorzGroupController(View v)
		{
			int group = v.m_horzScrollGroup;
			View retval = null;
			foreach (View vw in m_splits)
				if (group == vw.m_horzScrollGroup)
					retval = vw;

			return v == retval;
		}

		/// <summary>
		/// Each group is synced once, from its controller, whose vertical offset is copied to the
		/// other members.
		/// </summary>
		internal void syncVertScroll()
		{
			int group;
			foreach (View v in m_splits)
			{
				if (isVertGroupController(v))
				{
					group = v.getVertSplitGroup();
					syncVertScrollGroup(group, v);
				}
			}
		}

		internal void syncHorzScroll()
		{
			int group;
			foreach (View v in m_splits)
			{
				if (isHorzGroupController(v))
				{
					group = v.m_horzScrollGroup;
					syncHorzScrollGroup(group, v);
				}
			}
		}

		internal void syncVertScrollGroup(int group, View source)
		{
			int offset = source.getVerticalOffset();
			foreach (View v in m_splits)
				if (v != source && group == v.m_vertScrollGroup)
					v.setVerticalOffset(offset);
		}

		internal void syncHorzScrollGroup(int group, View source)
		{
			int offset = source.getHorizontalOffset();
			foreach (View v in m_splits)
				if (v != source && group == v.m_horzScrollGroup)
					v.setHorizontalOffset(offset);
		}
		
		#endregion

		#region Column Stuff
		/// <summary>
		/// Removes each view's display columns from last to first so earlier indexes stay valid,
		/// disposing each one; every RemoveAt lays out and invalidates the view, and since no Clear
		/// runs, displayCollectionClearedComplete is called directly. C1DataColumnCollection.Clear
		/// reaches this.
		/// </summary>
		internal void clearDisplayCols()
		{
			int count, i;
			C1DisplayColumn vc;

			foreach (View v in m_splits)
			{
				count = v.m_columns.Count;
				for ( i = count - 1; i > -1; i-- )
				{
					vc = v.m_columns[i];
					v.m_columns.RemoveAt(i);
					vc.Dispose();
				}
				v.displayCollectionClearedComplete(v.m_columns);
			}
		}

		/// <summary>
		/// C1DataColumnCollection.RemoveAt reaches this when the collection has an owner and view
		/// updates are on.
		/// </summary>
		internal void RemoveDisplayCol(C1DataColumn dc)
		{
			foreach(View v in m_splits)
				v.RemoveCol (dc);
		}
		/// <summary>
		/// Reached through C1DataColumnCollection.addColToView, so every split gains a display
		/// column for dc.
		/// </summary>
		internal void AddDisplayCol(C1DataColumn dc)
		{
			foreach(View v in m_splits)
				v.AddCol(dc);
		}
		internal void ClearCols()
		{
			//clear cached column sizes
			foreach(View v in m_splits)
				v.ClearCols ();
		}

		internal void ClearSort()
		{
			m_owner.ClearSorts();
		}

		internal void CalcSpringColumnRatio()
		{
			foreach(View v in m_splits)
				v.CalcSpringColumnRatio();
		}
		#endregion
	}
}
