/*
 * Coordinates a grid of split views that live in the owner Frame's split collection, arranged as
 * m_rowCount rows by m_colCount columns. Mouse input goes to the view under the pointer, or to the
 * captured view while capture is held. Keyboard and focus input go to the current view, and most
 * other notifications are broadcast to every view. Inserting or removing a row or column of splits
 * keeps the collection's row-by-row order, border sides and scroll groups consistent, then renames
 * every view "Split[row,col]". Layout divides the frame's data rectangle among the splits with a
 * 5-pixel gap between neighbours, keeping sizes equal across each row and column.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.C1List.ListBase
{
	internal class ViewList
	{
		/// <summary>
		/// Owner frame; its m_splits is the collection this class edits, so the frame sees every
		/// change made here directly.
		/// </summary>
		internal Frame			m_owner = null;	// C1List pointer
        internal SplitCollection m_splits = null;

		// state vars
		private View			m_viewCapture = null;
		private View			m_currentView = null;

		/// <summary>
		/// Registers the first view in the frame's collection and makes it the current view; the
		/// row and column counts are not touched here.
		/// </summary>
		internal ViewList(View v, Frame f)
		{
			m_owner = f;
			m_splits = m_owner.m_splits;
			m_splits.Add(v);
			m_currentView = v;
		}
  
		/// <summary>
		/// A captured view receives every pointer event regardless of position. Otherwise the first
		/// view in collection order whose client rectangle contains the point wins, and null means
		/// the point lies over no view, such as a gap between splits.
		/// </summary>
		private View _viewContaining(int x, int y)
		{
			if (m_viewCapture != null)
				return(m_viewCapture);
			else
				foreach (View v in m_splits)
				{
					Rectangle r = v.ClientRect;
					if (r.Contains(x, y))
						return v;
				}
			return null;
		}

		internal View _viewContaining(Point p) { return _viewContaining(p.X, p.Y); }

		internal void SetViewCapture(View v) { m_viewCapture = v; }
		internal void ReleaseViewCapture() { m_viewCapture = null; }

		internal void RefreshColumn(C1DataColumn dc)
		{
			foreach (View v in m_splits) v.RefreshCol(dc);
		}
		internal void RefreshCell(C1DataColumn dc)
		{
			foreach (View v in m_splits) v.RefreshCol(dc);
		}
		internal void RefreshCell(int row, C1DataColumn dc)
		{
			foreach (View v in m_splits) v.RefreshCell(row, dc);
		}
		internal void RefreshRow(int row)
		{
			foreach (View v in m_splits) v.RefreshRow(row);
		}
		internal void AddRow(int row)
		{
			foreach (View v in m_splits) v.AddRow(row);
		}
		internal void RemoveRow(int row)
		{
			foreach (View v in m_splits) v.RemoveRow(row);
		}
		/// <summary>
		/// Marks the row's record selector dirty in each view before repainting the column.
		/// </summary>
		internal void setDirty(int row, C1DataColumn dc)
		{
			foreach (View v in m_splits)
			{
				v.dirtyRecordSelector(row);
				v.RefreshCol(dc);
			}
		}
		internal void setButton(C1DataColumn dc, bool bval)
		{
			foreach (View v in m_splits) v.setButton(dc, bval);
		}
		// horizontal split
		internal void InsertVertView(int idx)
		{
			// Turns off the vertical split sizer on the current top-right view, which moves out of
			// the top row once the new row is inserted.
			AllowVertSplit = false;	// disable sizer on this view
			int colCount = m_splits.m_colCount;
			// The new top row gets a vertical scroll group one above the old top-right view's,
			// read before any insertion shifts the indexes.
			int newGroup = m_splits[0, colCount-1].m_vertScrollGroup + 1;
			int i;
			// Example with two columns [A,B]: A' is inserted at 0, giving [A',A,B]; index i*2 = 2
			// then finds B again, and B' goes in at 1, giving [A',B',A,B]. The copies therefore
			// form the new first row.
			for (i = 0; i < colCount; i++)
			{
				View topView = m_splits[i*2];
				View botView = m_owner.CreateView(topView);
				int pos = i;
				m_splits.Insert(pos, botView);
				botView.BorderSide |= Border3DSide.Bottom;
				topView.BorderSide |= Border3DSide.Top;
			}
			m_splits.m_rowCount++;
			// Runs after the row count grows so the two-index lookups see the new shape; each new
			// view shares the horizontal scroll group of the view below it, so the two scroll
			// sideways together.
			for (i = 0; i < colCount; i++)
			{
				m_splits[0, i].m_vertScrollGroup = newGroup;
				m_splits[0, i].m_horzScrollGroup = m_splits[1, i].m_horzScrollGroup;
			}
			_renameView();
		}
		internal void SetVertHeight(int idx, int height) {
			for (int i = 0; i < m_splits.m_colCount; i++)
			{
				View v = m_splits[idx, i];
				Rectangle r = v.ClientRect;
				r.Height = height;
				v.ClientRect = r;
			}
		}
		internal void RemoveVertView(int idx) {
			// Flat position of the row's first view in row-by-row storage; removing at that same
			// position m_colCount times takes out the whole row as later entries shift down.
			int pos = m_splits.m_colCount*idx;
			int i;
			for (i = 0; i < m_splits.m_colCount; i++)
			{
				View v = m_splits[idx, i];
				v.Dispose();
			}
			for (i = 0; i < m_splits.m_colCount; i++) m_splits.RemoveAt(pos);
			// When the top row goes, the new top row loses its top border side.
			if (idx == 0)
			{
				for (i = 0; i < m_splits.m_colCount; i++)
				{
					View v = m_splits[0, i];
					v.BorderSide &= ~Border3DSide.Top;
				}
			}
			m_splits.m_rowCount--;
			_renameView();
		}
		// vertical split
		internal void InsertHorzView(int idx) {
			// Turns off the horizontal split sizer on the current bottom-left view.
			AllowHorzSplit = false;	// disable sizer on this view
			int group = 0;
			// The new column takes a horizontal scroll group one above the highest in use, so it
			// scrolls sideways on its own.
			foreach(View v in m_splits) group = Math.Max(group, v.m_horzScrollGroup);
			group++;
			// The column count grows before the loop so each position already accounts for views
			// inserted in earlier rows. Example with rows [A] and [C] and idx 0: A' goes in at 0,
			// giving [A',A,C]; position 2 then finds C and C' goes in there, giving rows [A',A]
			// and [C',C].
			m_splits.m_colCount++;
			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				int pos = m_splits.m_colCount*i + idx;
				View leftView = m_splits[pos];
				View rightView = m_owner.CreateView(leftView);
				m_splits.Insert(pos, rightView);
				rightView.BorderSide |= Border3DSide.Right;
				leftView.BorderSide |= Border3DSide.Left;
			}
			for (int i = 0; i < m_splits.m_rowCount; i++) m_splits[i, idx].m_horzScrollGroup = group;
			_renameView();
		}
		internal void RemoveHorzView(int idx)
		{
			// The count shrinks first for the same reason. With rows [A',A] and [C',C] and idx 0,
			// position 0 drops A' and then position 1 drops C', leaving [A] and [C].
			m_splits.m_colCount--;
			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				int pos = m_splits.m_colCount*i + idx;
				m_splits[pos].Dispose();
				m_splits.RemoveAt(pos);
			}
			_renameView();
		}
		internal void _renameView()
		{
			for (int col = 0; col < m_splits.m_colCount; col++)
			{
				for (int row = 0; row < m_splits.m_rowCount; row++)
					m_splits[row, col].m_internalName = "Split[" + row.ToString(CultureInfo.InvariantCulture) + "," +
						col.ToString(CultureInfo.InvariantCulture) + "]";
			}
		}
		internal void SetHorzWidth(int idx, int width)
		{
			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				View v = m_splits[i, idx];
				Rectangle r = v.ClientRect;
				r.Width = width;
				v.ClientRect = r;
			}
		}
		internal void adjustViewColWidth(View v, C1DataColumn dc, int width, bool visible)
		{
			// Applies a column's new width, or its hiding, to every other view that shares v's
			// horizontal scroll group; v itself is not changed here.
			int group = v.m_horzScrollGroup;
			// sync all views in horizontal group
			foreach (View v2 in m_splits)
				if (group == v2.m_horzScrollGroup && v2 != v)
				{
					C1DisplayColumn dcol = v2.m_columns[dc];
					if (!visible) dcol.m_visible = false;
					else dcol.m_size.Width = width;
					v2.OnSize();
					// check if rightColumn is null, because a view has zero columns visible
					int rcoffset = v2.getRightColOffset(v2.getRightCol());
					if (rcoffset < 0) v2.adjustRightCol(v2.getRightCol());
					// Resetting both bounds to -1 makes the view recompute its visible column
					// range on next use.
					v2.m_leftColumn = v2.m_rightColumn = -1;	// adjust again
					v2.InvalidateClientRect();
				}
		}
		internal void ComputeViewSize(Rectangle frameRect) {
			// Tiles the views left to right and top to bottom from the frame's origin. Each row
			// takes the height of its first view, each view keeps its own width, and a 5-pixel gap
			// separates neighbours in both directions.
			Rectangle r = frameRect;
			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				View v = m_splits.GetBaseView(i, 0);
				r.Height = v.ClientRect.Height;
				for (int j = 0; j < m_splits.m_colCount; j++)
				{
					v = m_splits.GetBaseView(i, j);
					r.Width = v.ClientRect.Width;
					v.ClientRect = r;
					r.Offset(r.Width+5, 0);
				}
				r.X = frameRect.X;
				r.Offset(0, r.Height+5);
			}
		}
		internal void AdjustViewWidths()
		{
			View v;
			// Columns in absolute mode keep their current width. Proportional columns share
			// whatever width remains after the absolute columns and the 5-pixel gaps, weighted by
			// m_splitSize.
			Rectangle frameRect = m_owner.m_dataRect;
			int colSizeWidth = 0;
			int colSeparatorWidth = 0;
			int i;
			for (i = 0; i < m_splits.m_colCount; i++)
			{
				v = m_splits.GetBaseView(0, i);
				if (v.m_splitSizeMode != SizeModeEnum.Proportional)	// absolute
					colSizeWidth += v.getSplitClientWidth();
				else	// proportional
					colSeparatorWidth += v.m_splitSize;
			}
			// Example: a 305-pixel frame with two proportional columns of weights 1 and 2 leaves
			// 300. The first gets 1/3*300+0.5 = 100, and the last column takes the remaining 200,
			// so rounding neither loses nor gains pixels when the last column is proportional.
			int splitPropWidth = frameRect.Width - 5*(m_splits.m_colCount-1) - colSizeWidth;
			int remainPropWidth = splitPropWidth;
			for (int colidx = 0; colidx < m_splits.m_colCount; colidx++)
			{
				v = m_splits.GetBaseView(0, colidx);
				int newwidth = 0;
				if (v.m_splitSizeMode == SizeModeEnum.Proportional)	// proportional
				{
					// Once the width is used up, any remaining proportional columns get zero.
					if (remainPropWidth > 0)
					{
						newwidth = (int)((float)v.m_splitSize/(float)colSeparatorWidth*splitPropWidth + 0.5);
						if (newwidth > remainPropWidth || colidx == m_splits.m_colCount-1) newwidth = remainPropWidth;
					}
					remainPropWidth -= newwidth;
				}
				else	// absolute
					newwidth = v.getSplitClientWidth();

				// set new column width for all rows
				for (int rowidx = 0; rowidx < m_splits.m_rowCount; rowidx++)
				{
					v = m_splits.GetBaseView(rowidx, colidx);
					Rectangle r = v.ClientRect;
					r.Width = newwidth;
					v.ClientRect = r;
				}
			}
			// Lays the views out again using the new widths.
			ComputeViewSize(frameRect);
		}
		internal void ComputeViewSize(Rectangle oldRect, Rectangle newRect) {
			// A width change recomputes column widths against the owner's data rectangle; a height
			// change rescales the rows below.
			if (newRect.Width-oldRect.Width != 0) AdjustViewWidths();
			if (newRect.Height-oldRect.Height != 0)
			{
				int frameHeight = 0;
				int i;
				for (i = 0; i < m_splits.m_rowCount; i++)
					frameHeight += m_splits.GetBaseView(i, 0).ClientRect.Height;
				// Row heights are scaled in proportion to their current heights. Example: rows of
				// 100 and 50 in a new height of 305 leave 300 after one gap; the first row gets
				// 100/150*300 = 200, and the last row takes the remaining 100.
				int wSplit = newRect.Height - 5*(m_splits.m_rowCount-1);
				int remain = wSplit;
				for (i = 0; i < m_splits.m_rowCount; i++)
				{
					int newSize = (int)((float)m_splits.GetBaseView(i, 0).ClientRect.Height/(float)frameHeight*wSplit+0.5);
					if (newSize > remain || i == m_splits.m_rowCount-1) newSize = remain;
					remain -= newSize;
					for (int j = 0; j < m_splits.m_colCount; j++)
					{
						View v = m_splits.GetBaseView(i, j);
						Rectangle r = v.ClientRect;
						r.Height = newSize;
						v.ClientRect = r;
					}
				}
			}
			// The final tiling uses newRect, even when the width pass has already laid the views
			// out against the owner's data rectangle.
			ComputeViewSize(newRect);
		}

		internal void OnSizeChanged() {
			foreach (View v in m_splits) v.OnSize();
		}
        internal void SetSplitSize(int colIdx, int size, SizeModeEnum sm)
        {
            // Stores the same size and mode in every row of the column, because AdjustViewWidths
            // reads them from row 0 only.
            for (int i = 0; i < m_splits.m_rowCount; i++)
            {
                View v = m_splits.GetBaseView(i, colIdx);
                v.m_splitSize = size;
                v.m_splitSizeMode = sm;
            }
        }
        internal void SetSplitSize(View v, int size, SizeModeEnum sm)
        {
            // Finds the column that holds v, stores the size and mode in every row of that column
            // and stops; if v is not in the collection, nothing changes.
            for (int r = 0; r < m_splits.m_rowCount; r++)
            {
                for (int i = 0; i < m_splits.m_colCount; i++)
                    if (v == m_splits.GetBaseView(r, i))
                    {
                        for (int j = 0; j < m_splits.m_rowCount; j++)
                        {
                            View v2 = m_splits.GetBaseView(j, i);
                            v2.m_splitSize = size;
                            v2.m_splitSizeMode = sm;
                        }
                        return;
                    }
            }
        }
        internal void OnLostFocus(EventArgs e) { CurrentView.OnLostFocus(e); }
        internal void OnKeyDown(KeyEventArgs e) { CurrentView.OnKeyDown(e); }
        internal void OnKeyPress(KeyPressEventArgs e) { CurrentView.OnKeyPress(e); }
        internal void OnKeyUp(KeyEventArgs e) { CurrentView.OnKeyUp(e);  }
        internal bool OnMouseMove(MouseEventArgs e) {
			View v = _viewContaining(e.X, e.Y);
			// Moving onto another view, or off all views, removes the current view's popup; the
			// view under the pointer, if any, then handles the move.
			if (v != CurrentView)	CurrentView.RemovePopup();
			if (v != null) return(v.OnMouseMove(e));
			return false;
		}
		internal void OnMouseHover(Point p) {
			View v = _viewContaining(p.X, p.Y);
			if (v != null) v.OnMouseHover(p);
		}
		internal void OnMouseWheel(MouseEventArgs e)
		{
			View v = _viewContaining(e.X, e.Y);
			// The wheel falls back to the current view when the pointer is over no view.
			if (v == null) v = m_currentView;
			v.OnMouseWheel(e);
		}
		internal void OnMouseDown(MouseEventArgs e) {
			View v = _viewContaining(e.X, e.Y);
			if (v != null) v.OnMouseDown(e);
		}
		internal void OnMouseUp(MouseEventArgs e) {
			View v = _viewContaining(e.X, e.Y);
			if (v != null) v.OnMouseUp(e);
		}
		internal void OnMouseLeave() {
			foreach (View v in m_splits) v.OnMouseLeave();
		}
		internal void OnClick(Point p) {
			View v = _viewContaining(p.X, p.Y);
			if (v != null) v.OnClick(p);
		}
		internal void OnDoubleClick(Point p) {
			View v = _viewContaining(p.X, p.Y);
			if (v != null) v.OnDoubleClick(p);
		}
		internal void OnPaint(PaintEventArgs e) {
			foreach (View v in m_splits) v.OnPaint(e);
		}
		internal void OnCaptionStyleChanged(object sender, C1.Win.C1List.Styles.GridStyleEventArgs e) {
			foreach(View v in m_splits) v.OnCaptionStyleChanged(sender, e);
		}
		internal void InitializeColumns(C1DataColumnCollection gridCols) { 
			foreach(View v in m_splits) v.InitializeColumns(gridCols);
		}
		internal void InitializeRows(int nRows) {
			foreach(View v in m_splits) v.InitializeRows(nRows);
		}

		internal void SetBorderStyle(BorderStyle b) { 
			foreach(View v in m_splits) v.BorderStyle = b;
		}
		internal void SetAlternatingRow(bool b) { 
			foreach(View v in m_splits) v.m_alternatingRows = b;
		}
		internal void SetRowIndex(int newrow) { 
			foreach(View v in m_splits) v.SetCurrentRowIndex(newrow);
		}
		// -----------
		// addnew row
		// -----------
		internal void SetAddNewMode(bool addnew) { 
			foreach(View v in m_splits) v.adjustAddNew(addnew);
		}
		internal void closeChildGrid() { 
			foreach(View v in m_splits) v.closeChildGrid();
		}
		internal void OnLeave() {
			foreach(View v in m_splits) v.OnLeave();
		}
		internal View tabNextSplit(View v) {
			// Tabbing across splits stays within v's own row and returns the next column to the
			// right. The result is null at the last column, when crossing splits is disabled, or
			// when v is not found.
			if (!m_owner.m_tabAcrossSplits) return null;
			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				for (int j = 0; j < m_splits.m_colCount; j++)
					if (v == m_splits[i, j])
					{
						if (j == (m_splits.m_colCount-1)) return null;
						return m_splits[i, j+1];
					}
			}
			return null;
		}
		internal View tabPrevSplit(View v) {
			if (!m_owner.m_tabAcrossSplits) return null;
			for (int i = 0; i < m_splits.m_rowCount; i++)
			{
				for (int j = m_splits.m_colCount-1; j >= 0; j--)
					if (v == m_splits[i, j])
					{
						if (j == 0) return null;
						return m_splits[i, j-1];
					}
			}
			return null;
		}
		internal View tabFirstSplit() {
			// When crossing splits is off, only the current view is a candidate, and only if it
			// accepts focus. Otherwise the first focusable view in the current view's row is
			// returned, scanning left to right.
			if (!m_owner.m_tabAcrossSplits)
				return(CurrentView.m_allowFocus ? CurrentView : null);
			else
			{
				for (int i = 0; i < m_splits.m_rowCount; i++)
				{
					for (int j = 0; j < m_splits.m_colCount; j++)
						if (CurrentView == m_splits[i, j])
						{
							for (int k = 0; k < m_splits.m_colCount; k++)
							{
								if (m_splits[i, k].m_allowFocus) return m_splits[i, k];
							}
							return null;
						}
				}
				return null;
			}
		}
		internal View tabLastSplit() {
			if (!m_owner.m_tabAcrossSplits)
				return(CurrentView.m_allowFocus ? CurrentView : null);
			else
			{
				for (int i = 0; i < m_splits.m_rowCount; i++)
				{
					for (int j = 0; j < m_splits.m_colCount; j++)
						if (CurrentView == m_splits[i, j])
						{
							// Scans right to left for the last focusable view in the current
							// view's row.
							for (int k = m_splits.m_colCount-1; k >= 0; k--)
							{
								if (m_splits[i, k].m_allowFocus) return m_splits[i, k];
							}
							return null;
						}
				}
				return null;
			}
		}

		/// <summary>
		/// Replaces the current view without the repaint and notification that SetCurrentView
		/// performs.
		/// </summary>
		internal void ResetCurrentView(View v) { m_currentView = v; }
		internal bool SetCurrentView(View v) {
			// On a real change, both the old and the new view refresh their current cell so the
			// focus marking moves, and the owner is notified; the result is true in every case.
			if (v != m_currentView)
			{
				if (m_currentView != null) m_currentView.RefreshCell();
				if (v != null) v.RefreshCell();
				m_currentView = v;
				m_owner.NotifySplitChange(EventArgs.Empty);
			}
			return true;
		}
		// properties
		internal View CurrentView { get { return m_currentView; } }
		internal bool ViewCaptured { get { return(m_viewCapture != null);} }
		/// <summary>
		/// The horizontal split sizer lives on the bottom-left view and the vertical one on the
		/// top-right view; the two sizer rectangles below read from the same views.
		/// </summary>
		internal bool AllowHorzSplit { set { m_splits[m_splits.m_rowCount-1, 0].AllowHorizontalSplit = value; } }
		internal bool AllowVertSplit { set { m_splits[0, m_splits.m_colCount-1].AllowVerticalSplit = value; } }

		internal Rectangle HorzSizer {
			get {
				View v = m_splits[m_splits.m_rowCount-1, 0];
				if (v != null && v.hasHorzSplitSizer)
					return(v.RectHorzSplitSizer);
				return Rectangle.Empty;
			}
		}
		internal Rectangle VertSizer {
			get {
				View v = m_splits[0, m_splits.m_colCount-1];
				if (v != null && v.hasVertSplitSizer)
					return(v.RectVertSplitSizer);
				return Rectangle.Empty;
			}
		}

		internal bool isVertGroupController(View v) {
			// A scroll group's controller is its last member in collection order, so only that
			// view returns true.
			int group = v.getVertSplitGroup();
			View controller = null;
			foreach (View v2 in m_splits)
				if (group == v2.getVertSplitGroup()) controller = v2;
			return(v == controller);
		}
		internal bool isHorzGroupController(View v) {
			int group = v.m_horzScrollGroup;
			View controller = null;
			foreach (View v2 in m_splits)
				if (group == v2.m_horzScrollGroup) controller = v2;
			return(v == controller);
		}
		internal void syncVertScrollGroup(int group, View source) {
			// Copies the source's scroll offset to every other view in the same group; the source
			// itself is left alone.
			int idx = source.getVerticalOffset();
			foreach (View v in m_splits)
				if (v != source && group == v.m_vertScrollGroup) v.setVerticalOffset(idx);
		}
		internal void syncHorzScrollGroup(int group, View source) {
			int idx = source.getHorizontalOffset();
			foreach (View v in m_splits)
				if (v != source && group == v.m_horzScrollGroup) v.setHorizontalOffset(idx);
		}
		internal void RemoveDisplayCol(C1DataColumn dc) {
			foreach (View v in m_splits) v.RemoveCol(dc);
		}
		internal void AddDisplayCol(C1DataColumn dc) {
			foreach (View v in m_splits) v.AddCol(dc);
		}
	}
}
