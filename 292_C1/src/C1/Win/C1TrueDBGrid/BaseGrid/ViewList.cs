// The grid's split manager, which stands in no part: written from its callers in Frame, C1TrueDBGrid, the
// columns and the accessible objects. It knows where each split of the grid's split matrix (the SplitCollection,
// rows by columns) lies in the data area, which split is current and which has captured the mouse, lays the splits
// out when the grid is sized or a split is added or removed, and hands the grid's events and refreshes to the
// splits. (The list's ViewList, 104, works the same way for the list's views.)
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	internal class ViewList
	{
		/// <summary>The gap between two splits, in pixels.</summary>
		internal const int BorderThickness = 5;

		internal Frame m_owner;
		private View m_currentView;
		private View m_capturedView;

		internal ViewList(View v, Frame f)
		{
			m_owner = f;
			if (m_owner.m_splits.IndexOf(v) < 0)
				m_owner.m_splits.Add(v);
			m_currentView = v;
		}

		private SplitCollection Splits
		{
			get { return m_owner.m_splits; }
		}

		internal View CurrentView
		{
			get { return m_currentView; }
		}

		/// <summary>Makes another split current; the grid is told when it changed.</summary>
		internal bool SetCurrentView(View v)
		{
			if (v == null || v == m_currentView)
				return false;
			m_currentView = v;
			m_owner.NotifySplitChange(EventArgs.Empty);
			return true;
		}

		internal bool ViewCaptured
		{
			get { return m_capturedView != null; }
		}

		internal void SetViewCapture(View v)
		{
			m_capturedView = v;
		}

		internal void ReleaseViewCapture()
		{
			m_capturedView = null;
		}

		/// <summary>The split under a point: the split that captured the mouse, if one has.</summary>
		internal View _viewContaining(Point p)
		{
			if (m_capturedView != null)
				return m_capturedView;
			foreach (View v in Splits)
				if (v.ClientRect.Contains(p))
					return v;
			return null;
		}

		#region layout
		/// <summary>Lays the splits out over the data area in their rows and columns, keeping their proportions.</summary>
		internal void ComputeViewSize(Rectangle frameRect)
		{
			int rows = Splits.RowCount, cols = Splits.ColCount;
			if (rows == 0 || cols == 0)
				return;
			double total = 0;
			for (int i = 0; i < rows; i++)
				total += Splits.GetBaseView(i, 0).ClientRect.Height + BorderThickness;
			double ratio = total > 0 ? frameRect.Height / total : 0;
			Rectangle r = frameRect;
			for (int i = 0; i < rows; i++)
			{
				View first = Splits.GetBaseView(i, 0);
				r.Height = i == rows - 1 ? frameRect.Bottom - r.Y : (int)(first.ClientRect.Height * ratio);
				if (rows == 1)
					r.Height = frameRect.Height;
				for (int j = 0; j < cols; j++)
				{
					View v = Splits.GetBaseView(i, j);
					r.Width = cols == 1 ? frameRect.Width : v.ClientRect.Width;
					v.ClientRect = r;
					r.Offset(r.Width + (r.Width == 0 ? 0 : BorderThickness), 0);
				}
				r.X = frameRect.X;
				r.Offset(0, r.Height + BorderThickness);
			}
		}

		/// <summary>After the grid was resized: new widths and heights for the splits, then their layout.</summary>
		internal void ComputeViewSize(Rectangle oldRect, Rectangle newRect)
		{
			if (newRect.Width != oldRect.Width)
				AdjustViewWidths();
			if (newRect.Height != oldRect.Height)
				AdjustViewHeights();
			ComputeViewSize(newRect);
		}

		/// <summary>
		/// Shares the data area's width among the split columns (less the gaps), by each column's SplitSizeMode:
		/// an Exact split keeps SplitSize pixels, a NumberOfColumns split the width of its first SplitSize visible
		/// columns (with the record selectors), and the Scalable splits share what is left in proportion to their
		/// SplitSize; the last split column takes the rounding. (104's ViewList.AdjustViewWidths does the same for
		/// the list.)
		/// </summary>
		internal void AdjustViewWidths()
		{
			int cols = Splits.ColCount, rows = Splits.RowCount;
			if (cols == 0)
				return;
			int[] widths = new int[cols];
			int left = m_owner.m_dataRect.Width - BorderThickness * (cols - 1), scalable = 0;
			for (int i = 0; i < cols; i++)
			{
				View v = Splits.GetBaseView(0, i);
				if (cols > 1 && v._splitSizeMode == SizeModeEnum.Exact)
					widths[i] = v._splitSize;
				else if (cols > 1 && v._splitSizeMode == SizeModeEnum.NumberOfColumns)
					widths[i] = v.WidthOfColumns(v._splitSize);
				else
				{
					scalable += Math.Max(0, v._splitSize);
					continue;
				}
				left -= widths[i];
			}
			int running = Math.Max(0, left), lastScalable = -1;
			for (int i = 0; i < cols; i++)
			{
				View v = Splits.GetBaseView(0, i);
				if (cols == 1 || v._splitSizeMode == SizeModeEnum.Scalable)
				{
					widths[i] = scalable == 0 ? 0 : (int)((float)Math.Max(0, v._splitSize) / scalable * Math.Max(0, left) + 0.5f);
					widths[i] = Math.Min(widths[i], running);
					running -= widths[i];
					lastScalable = i;
				}
			}
			if (lastScalable >= 0)
				widths[lastScalable] += running;
			for (int i = 0; i < cols; i++)
				SetHorzWidth(i, Math.Max(0, widths[i]));
			ComputeViewSize(m_owner.m_dataRect);
		}

		/// <summary>Sets the width of the split column at idx.</summary>
		internal void SetHorzWidth(int idx, int width)
		{
			for (int i = 0; i < Splits.RowCount; i++)
			{
				View v = Splits.GetBaseView(i, idx);
				Rectangle r = v.ClientRect;
				r.Width = width;
				v.m_clientRect = r;
			}
		}

		/// <summary>A split's size and size mode, which every split of its split column takes.</summary>
		internal void SetSplitSize(View target, int size, SizeModeEnum mode)
		{
			for (int i = 0; i < Splits.RowCount; i++)
				for (int j = 0; j < Splits.ColCount; j++)
					if (Splits.GetBaseView(i, j) == target)
					{
						for (int k = 0; k < Splits.RowCount; k++)
						{
							View v = Splits.GetBaseView(k, j);
							v._splitSize = size;
							v._splitSizeMode = mode;
						}
						AdjustViewWidths();
						OnSizeChanged();
						return;
					}
		}

		/// <summary>
		/// Adds a split column at idx (104's InsertHorzView): in each split row, a copy of the split before it (of
		/// the first, at 0) with its own columns and scroll position, showing the same rows.
		/// </summary>
		internal void InsertHorzView(int idx)
		{
			int cols = Splits.ColCount + 1, rows = Splits.RowCount;
			idx = Math.Max(0, Math.Min(idx, cols - 1));
			int reference = idx == 0 ? 0 : idx - 1;
			for (int i = 0; i < rows; i++)
			{
				// the rows above already have their new split: the stride is the new column count
				View src = Splits[cols * i + reference];
				View v = m_owner.CreateView(src);
				Splits.Insert(cols * i + idx, v);
			}
			Splits.m_colCount = cols;
		}

		/// <summary>Removes the split column at idx (104's RemoveHorzView); the current split moves to the first.</summary>
		internal void RemoveHorzView(int idx)
		{
			if (Splits.ColCount < 2)
				return;
			Splits.m_colCount--;
			bool current = false;
			for (int i = 0; i < Splits.RowCount; i++)
			{
				int pos = Splits.m_colCount * i + idx;
				View v = Splits[pos];
				current |= v == m_currentView || v == m_capturedView;
				Splits.RemoveAt(pos);
			}
			if (current)
			{
				m_capturedView = null;
				m_currentView = Splits.GetBaseView(0, 0);
			}
		}

		/// <summary>Splits in one split row share their rows: the others scroll to v's top row.</summary>
		internal void SyncTopRow(View v)
		{
			for (int i = 0; i < Splits.RowCount; i++)
				for (int j = 0; j < Splits.ColCount; j++)
					if (Splits.GetBaseView(i, j) == v)
					{
						for (int k = 0; k < Splits.ColCount; k++)
						{
							View o = Splits.GetBaseView(i, k);
							if (o != v && o.m_topRow != v.m_topRow)
							{
								o.m_topRow = v.m_topRow;
								o.Invalidate();
							}
						}
						return;
					}
		}

		/// <summary>Shares the data area's height among the split rows in proportion to their heights.</summary>
		internal void AdjustViewHeights()
		{
			Share(Splits.RowCount, Splits.ColCount, m_owner.m_dataRect.Height, (v, h) => { Rectangle r = v.ClientRect; r.Height = h; v.ClientRect = r; },
				(i, j) => Splits.GetBaseView(i, j), v => v.ClientRect.Height);
		}

		/// <summary>
		/// Shares a length among n bands of splits (less the gaps), each in proportion to its first split's size
		/// (evenly when all are empty), the last taking what is left; then lays the splits out.
		/// </summary>
		private void Share(int n, int across, int length, Action<View, int> set, Func<int, int, View> at, Func<View, int> size)
		{
			int total = 0;
			for (int i = 0; i < n; i++)
				total += size(at(i, 0));
			int remaining = length - BorderThickness * (n - 1);
			int running = remaining;
			for (int i = 0; i < n; i++)
			{
				int part = total == 0 ? remaining / n : (int)((float)size(at(i, 0)) / total * remaining + 0.5f);
				if (part > running || i == n - 1)
					part = running;
				running -= part;
				for (int j = 0; j < across; j++)
					set(at(i, j), part);
			}
			ComputeViewSize(m_owner.m_dataRect);
		}

		/// <summary>Sets the height of the split row at idx.</summary>
		internal void SetVertHeight(int idx, int height)
		{
			for (int j = 0; j < Splits.ColCount; j++)
			{
				View v = Splits.GetBaseView(idx, j);
				Rectangle r = v.ClientRect;
				r.Height = Math.Max(0, height);
				v.ClientRect = r;
			}
		}

		/// <summary>Adds a split row after idx: a copy of each split of row idx, sharing its height.</summary>
		internal void InsertVertView(int idx)
		{
			int cols = Splits.ColCount;
			for (int j = 0; j < cols; j++)
			{
				View src = Splits.GetBaseView(idx, j);
				View v = m_owner.CreateView(src);
				Splits.Insert((idx + 1) * cols + j, v);
			}
			Splits.m_rowCount++;
			AdjustViewHeights();
		}

		/// <summary>Removes the split row at idx; the current split moves to the row before it.</summary>
		internal void RemoveVertView(int idx)
		{
			if (Splits.RowCount < 2)
				return;
			int cols = Splits.ColCount;
			bool current = false;
			for (int j = cols - 1; j >= 0; j--)
			{
				View v = Splits.GetBaseView(idx, j);
				current |= v == m_currentView;
				Splits.RemoveAt(idx * cols + j);
			}
			Splits.m_rowCount--;
			if (current)
				m_currentView = Splits.GetBaseView(Math.Max(0, idx - 1), 0);
			AdjustViewHeights();
		}

		internal void OnSizeChanged()
		{
			foreach (View v in Splits)
				v.OnSize();
		}

		/// <summary>Where the last split row can be split horizontally.</summary>
		internal Rectangle HorzSizer
		{
			get { return Splits.RowCount == 0 ? Rectangle.Empty : Splits.GetBaseView(Splits.RowCount - 1, 0).RectHorzSplitSizer; }
		}

		/// <summary>Where the last split column can be split vertically.</summary>
		internal Rectangle VertSizer
		{
			get { return Splits.ColCount == 0 ? Rectangle.Empty : Splits.GetBaseView(0, Splits.ColCount - 1).RectVertSplitSizer; }
		}

		internal bool AllowHorzSplit
		{
			set { if (Splits.Count > 0) Splits.GetBaseView(Splits.RowCount - 1, 0).AllowHorizontalSplit = value; }
		}

		internal bool AllowVertSplit
		{
			set { if (Splits.Count > 0) Splits.GetBaseView(0, Splits.ColCount - 1).AllowVerticalSplit = value; }
		}
		#endregion

		#region the grid's events, handed to the split they concern
		internal bool OnMouseMove(MouseEventArgs e)
		{
			View v = _viewContaining(new Point(e.X, e.Y));
			return v != null && v.OnMouseMove(e);
		}

		internal void OnMouseDown(MouseEventArgs e)
		{
			View v = _viewContaining(new Point(e.X, e.Y));
			if (v != null)
				v.OnMouseDown(e);
		}

		internal void OnMouseUp(MouseEventArgs e)
		{
			View v = _viewContaining(new Point(e.X, e.Y));
			if (v != null)
				v.OnMouseUp(e);
		}

		internal void OnMouseWheel(MouseEventArgs e)
		{
			View v = _viewContaining(new Point(e.X, e.Y)) ?? m_currentView;
			if (v != null)
				v.OnMouseWheel(e);
		}

		internal void OnMouseEnter()
		{
			foreach (View v in Splits)
				v.OnMouseEnter();
		}

		internal void OnMouseLeave()
		{
			foreach (View v in Splits)
				v.OnMouseLeave();
		}

		internal void OnClick(Point p)
		{
			View v = _viewContaining(p);
			if (v != null)
				v.OnClick(p);
		}

		internal void OnDoubleClick(Point p)
		{
			View v = _viewContaining(p);
			if (v != null)
				v.OnDoubleClick(p);
		}

		internal void OnPaint(PaintEventArgs e)
		{
			foreach (View v in Splits)
				v.OnPaint(e);
		}

		internal void OnCaptionStyleChanged(object sender, EventArgs e)
		{
			foreach (View v in Splits)
				v.OnCaptionStyleChanged(sender, e);
		}
		#endregion

		#region columns and rows of every split
		internal void InitializeColumns(C1DataColumnCollection gridCols)
		{
			foreach (View v in Splits)
				v.InitializeColumns(gridCols);
		}

		internal void InitializeRows(int nRows)
		{
			foreach (View v in Splits)
				v.InitializeRows(nRows);
		}

		/// <summary>A new data column is shown in every split.</summary>
		internal void AddDisplayCol(C1DataColumn dc)
		{
			foreach (View v in Splits)
				v.m_columns.Add(v.CreateDisplayColumn(dc));
		}

		/// <summary>A removed data column leaves every split.</summary>
		internal void RemoveDisplayCol(C1DataColumn dc)
		{
			foreach (View v in Splits)
			{
				int i = v.m_columns.IndexOf(dc);
				if (i >= 0)
					v.m_columns.RemoveAt(i);
			}
		}

		internal void clearDisplayCols()
		{
			foreach (View v in Splits)
				v.m_columns.Clear();
		}

		internal void RefreshColumn(C1DataColumn dc)
		{
			foreach (View v in Splits)
				v.RefreshColumn(dc);
		}

		internal void RefreshCell(C1DataColumn dc)
		{
			foreach (View v in Splits)
				v.RefreshCell(v.m_currentRow, dc);
		}

		internal void RefreshCell(int row, C1DataColumn dc)
		{
			foreach (View v in Splits)
				v.RefreshCell(row, dc);
		}

		internal void RefreshVisibleRow(int row)
		{
			foreach (View v in Splits)
				v.RefreshVisibleRow(row);
		}

		internal void setButton(C1DataColumn dc, bool on)
		{
			foreach (View v in Splits)
			{
				int i = v.m_columns.IndexOf(dc);
				if (i >= 0)
					v.m_columns[i].Button = on;
			}
		}

		internal void updateGroup(C1DataColumn dc, bool add)
		{
			foreach (View v in Splits)
				v.updateGroup(dc, add);
		}

		internal void ResetCurrentColumn()
		{
			foreach (View v in Splits)
			{
				int c = v.nextColumn(0);
				if (c >= 0)
					v.SetCurrentColumn(c);
			}
		}

		internal void ResetLeftRightColumns()
		{
			foreach (View v in Splits)
				v.ResetLeftRightColumns();
		}

		internal void CalcSpringColumnRatio()
		{
			foreach (View v in Splits)
				v.CalcSpringColumnRatio();
		}

		internal void resetRowWidth()
		{
			foreach (View v in Splits)
				v.resetRowWidth();
		}

		internal void SetAlternatingRow(bool on)
		{
			foreach (View v in Splits)
				v.m_alternatingRows = on;
		}

		internal void SetFlatMode(FlatModeEnum mode)
		{
			foreach (View v in Splits)
				v.SetFlatMode(mode);
		}

		internal void closeChildGrid()
		{
			foreach (View v in Splits)
			{
				Split s = v as Split;
				if (s != null)
					s.closeChildGrid();
			}
		}
		#endregion

		#region tabbing across splits
		/// <summary>The split right of v in its row, when the grid tabs across splits.</summary>
		internal View tabNextSplit(View v)
		{
			if (!m_owner.m_tabAcrossSplits)
				return null;
			for (int i = 0; i < Splits.RowCount; i++)
				for (int j = 0; j < Splits.ColCount; j++)
					if (Splits.GetBaseView(i, j) == v)
						return j == Splits.ColCount - 1 ? null : Splits.GetBaseView(i, j + 1);
			return null;
		}

		/// <summary>The split left of v in its row, when the grid tabs across splits.</summary>
		internal View tabPrevSplit(View v)
		{
			if (!m_owner.m_tabAcrossSplits)
				return null;
			for (int i = 0; i < Splits.RowCount; i++)
				for (int j = 0; j < Splits.ColCount; j++)
					if (Splits.GetBaseView(i, j) == v)
						return j == 0 ? null : Splits.GetBaseView(i, j - 1);
			return null;
		}
		#endregion
	}
}
