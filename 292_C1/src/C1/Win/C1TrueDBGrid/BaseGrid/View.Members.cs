// View's layout, scrolling and navigation members, which stand in no part (131's and 451's View files call them):
// written from their callers. A split's client rectangle is laid out into caption, column headers, record
// selectors, data area and footers; its rows (m_rows) and display columns (m_columns) are scrolled by the top row
// and the left column; navigation skips hidden rows and columns.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		internal string m_name = string.Empty;
		internal string m_internalName = string.Empty;
		internal int m_topRow;
		internal int m_leftCol;
		internal bool m_recordSelectorVisible = true;
		internal int m_recordSelectorWidth = 17;
		internal bool m_allowFocus = true;
		internal bool m_allowRowSelect = true;
		internal bool m_allowColSelect = true;
		internal bool m_allowColMove = true;
		internal bool m_allowHorzSizing = true;
		internal bool m_allowVertSizing = true;
		internal bool m_allowHorizontalSplit;
		internal bool m_allowVerticalSplit;
		/// <summary>The split sizer's thickness, in pixels.</summary>
		private const int SizerSize = 6;

		#region layout
		/// <summary>The split's rectangle in the grid; setting it lays the split out again.</summary>
		internal Rectangle ClientRect
		{
			get { return m_clientRect; }
			set
			{
				m_clientRect = value;
				OnSize();
			}
		}

		/// <summary>Lays the split out again and repaints it.</summary>
		internal virtual void OnSize()
		{
			LayoutRects();
			Invalidate();
		}

		/// <summary>Caption on top, then the column headers, the data area and the footers; the record selectors on the left.</summary>
		internal virtual void LayoutRects()
		{
			Rectangle r = m_clientRect;
			int caption = string.IsNullOrEmpty(m_caption) ? 0 : m_captionHeight;
			int header = m_colHeaders ? m_colHeaderHeight : 0;
			int footer = m_colFooters ? m_colFooterHeight : 0;
			int selector = StatusWidth;
			m_headerRect = new Rectangle(r.X + selector, r.Y + caption, Math.Max(0, r.Width - selector), header);
			m_dataRect = new Rectangle(r.X + selector, m_headerRect.Bottom, Math.Max(0, r.Width - selector), Math.Max(0, r.Height - caption - header - footer));
			m_footerRect = new Rectangle(m_dataRect.X, m_dataRect.Bottom, m_dataRect.Width, footer);
			ComputePositions();
		}

		/// <summary>Places the columns side by side and the rows one under another (131's layout).</summary>
		internal void ComputePositions()
		{
			if (m_columns != null)
				ComputeColumnPositions();
			ComputeRowPositions();
		}

		/// <summary>The width of the record selectors (0 when hidden).</summary>
		internal int StatusWidth
		{
			get { return m_recordSelectorVisible ? m_recordSelectorWidth : 0; }
		}

		/// <summary>The height of the column headers (0 when hidden).</summary>
		internal int StatusHeight
		{
			get { return m_colHeaders ? m_colHeaderHeight : 0; }
		}

		internal bool ColumnHeaders
		{
			get { return m_colHeaders; }
			set
			{
				if (m_colHeaders == value)
					return;
				m_colHeaders = value;
				OnSize();
			}
		}

		/// <summary>Where the user drags to split this split horizontally (its bottom-left corner).</summary>
		internal Rectangle RectHorzSplitSizer
		{
			get { return m_allowHorizontalSplit ? new Rectangle(m_clientRect.X, m_clientRect.Bottom - SizerSize, StatusWidth > 0 ? StatusWidth : SizerSize, SizerSize) : Rectangle.Empty; }
		}

		/// <summary>Where the user drags to split this split vertically (its top-right corner).</summary>
		internal Rectangle RectVertSplitSizer
		{
			get { return m_allowVerticalSplit ? new Rectangle(m_clientRect.Right - SizerSize, m_clientRect.Y, SizerSize, Math.Max(SizerSize, m_headerRect.Bottom - m_clientRect.Y)) : Rectangle.Empty; }
		}

		internal bool AllowHorizontalSplit
		{
			get { return m_allowHorizontalSplit; }
			set { m_allowHorizontalSplit = value; Invalidate(); }
		}

		internal bool AllowVerticalSplit
		{
			get { return m_allowVerticalSplit; }
			set { m_allowVerticalSplit = value; Invalidate(); }
		}

		internal void Invalidate()
		{
			if (m_owner != null)
				m_owner.Invalidate(m_clientRect);
		}

		internal void InvalidateClientRect()
		{
			Invalidate();
		}
		#endregion

		#region what the grid gives the split
		internal bool DesignMode
		{
			get { return m_owner != null && m_owner.isDesignMode(); }
		}

		internal bool HasFocus
		{
			get { return m_owner != null && m_owner.ContainsFocus; }
		}

		internal GridLines RowDivider
		{
			get { return m_owner.m_rowDivider; }
		}

		/// <summary>The height of a row with its divider.</summary>
		internal int RowHeight
		{
			get { return m_owner._rowHeight + m_owner.m_rowDivider.Width; }
		}

		internal Point PointToClient(Point p)
		{
			return m_owner.PointToClient(p);
		}

		internal void PushCursor(Cursor c)
		{
			m_owner.m_cursors.Push(m_owner.Cursor);
			m_owner.Cursor = c;
		}

		internal void PopCursor()
		{
			if (m_owner.m_cursors.Count > 0)
				m_owner.Cursor = (Cursor)m_owner.m_cursors.Pop();
		}

		/// <summary>The split gets the mouse until ReleaseCapture, wherever it moves.</summary>
		internal void SetCapture()
		{
			m_owner.m_views.SetViewCapture(this);
			m_owner.Capture = true;
		}

		internal void ReleaseCapture()
		{
			m_owner.m_views.ReleaseViewCapture();
			m_owner.Capture = false;
		}
		#endregion

		#region rows and columns
		internal int MaxRows
		{
			get { return m_rows.Count; }
		}

		internal int MaxCols
		{
			get { return m_columns == null ? 0 : m_columns.Count; }
		}

		internal int VisibleCols
		{
			get
			{
				int n = 0;
				for (int i = 0; i < MaxCols; i++)
					if (m_columns[i].Visible)
						n++;
				return n;
			}
		}

		/// <summary>The first visible column at or after col, or -1.</summary>
		internal int nextColumn(int col)
		{
			for (int i = Math.Max(0, col); i < MaxCols; i++)
				if (m_columns[i].Visible)
					return i;
			return -1;
		}

		/// <summary>The last visible column at or before col, or -1.</summary>
		internal int PrevColumn(int col)
		{
			for (int i = Math.Min(col, MaxCols - 1); i >= 0; i--)
				if (m_columns[i].Visible)
					return i;
			return -1;
		}

		/// <summary>The first visible row after row, or -1.</summary>
		internal int NextVisibleRow(int row)
		{
			for (int i = row + 1; i < MaxRows; i++)
				if (m_rows[i].Visible)
					return i;
			return -1;
		}

		/// <summary>The last visible row before row, or -1.</summary>
		internal int PrevVisibleRow(int row)
		{
			for (int i = Math.Min(row, MaxRows) - 1; i >= 0; i--)
				if (m_rows[i].Visible)
					return i;
			return -1;
		}

		/// <summary>The first row shown in the data area (-1 when there is none).</summary>
		internal int GetTopRow()
		{
			return MaxRows == 0 ? -1 : Math.Min(m_topRow, MaxRows - 1);
		}

		/// <summary>The last row the data area shows, even partly.</summary>
		internal int GetBottomRow()
		{
			int top = GetTopRow();
			if (top < 0)
				return -1;
			// the rows that begin above the data area's bottom, by their laid-out positions
			int limit = m_rowOffset + m_dataRect.Height, last = top;
			for (int i = top + 1; i < MaxRows && m_rows[i].Top < limit; i++)
				last = i;
			return last;
		}

		/// <summary>Keeps the top row inside the rows, and the current row in view.</summary>
		internal void ResetTopBottomRow()
		{
			if (m_topRow >= MaxRows)
				m_topRow = Math.Max(0, MaxRows - 1);
			if (m_currentRow >= 0 && m_currentRow < m_topRow)
				m_topRow = m_currentRow;
			ComputeRowPositions();
		}

		/// <summary>The first column shown (the first visible one at or after the scroll position).</summary>
		internal int GetLeftCol(bool includeFrozen)
		{
			int c = nextColumn(includeFrozen ? 0 : m_leftCol);
			return c < 0 ? nextColumn(0) : c;
		}

		/// <summary>The last column the data area shows, even partly.</summary>
		internal int GetRightCol(bool includeFrozen)
		{
			int left = GetLeftCol(includeFrozen);
			if (left < 0)
				return -1;
			int x = 0, last = left;
			for (int i = left; i < MaxCols && x < m_dataRect.Width; i++)
			{
				if (!m_columns[i].Visible)
					continue;
				x += m_columns[i].Width + m_columns[i].ColumnDivider.Width;
				last = i;
			}
			return last;
		}

		/// <summary>The row under a point of the data area.</summary>
		internal bool RowAt(Point p, out int row)
		{
			row = -1;
			if (!m_dataRect.Contains(p) || RowHeight <= 0)
				return false;
			for (int r = GetTopRow(), bottom = GetBottomRow(); r >= 0 && r <= bottom; r++)
			{
				int y = GetRowTop(r);
				if (m_rows[r].Visible && p.Y >= y && p.Y < y + GetRowHeight(r))
				{
					row = r;
					return true;
				}
			}
			return false;
		}

		/// <summary>The column under a point of the split.</summary>
		internal bool ColumnAt(Point p, out int col)
		{
			col = -1;
			if (p.X < m_dataRect.X || p.X >= m_dataRect.Right)
				return false;
			int x = m_dataRect.X;
			for (int i = GetLeftCol(false); i >= 0 && i < MaxCols; i++)
			{
				C1DisplayColumn c = m_columns[i];
				if (!c.Visible)
					continue;
				int w = c.Width + c.ColumnDivider.Width;
				if (p.X < x + w)
				{
					col = i;
					return true;
				}
				x += w;
			}
			return false;
		}

		internal virtual void SetCurrentColumn(int col)
		{
			if (col < 0 || col >= MaxCols || col == m_currentColumn)
				return;
			m_currentColumn = col;
			Invalidate();
		}

		internal virtual void SetCurrentRow(int row)
		{
			if (row < 0 || row >= MaxRows || row == m_currentRow)
				return;
			m_currentRow = row;
			ResetTopBottomRow();
			Invalidate();
		}

		/// <summary>One row for each of the data's rows.</summary>
		internal virtual void InitializeRows(int nRows)
		{
			m_rows.Clear();
			for (int i = 0; i < nRows; i++)
				m_rows.AddViewRow(new ViewRow());
			if (m_currentRow >= nRows)
				m_currentRow = nRows - 1;
			else if (m_currentRow < 0 && nRows > 0)
				m_currentRow = 0;
			ResetTopBottomRow();
		}

		/// <summary>One display column for each of the grid's data columns (none for null).</summary>
		internal virtual void InitializeColumns(C1DataColumnCollection gridCols)
		{
			if (m_columns == null)
				m_columns = new C1DisplayColumnCollection(this);
			m_columns.Clear();
			if (gridCols != null)
				foreach (C1DataColumn dc in gridCols)
				{
					// a child list's columns (level 1 and below) are not the rows' own: hidden (a hierarchical split
					// shows them in its bands)
					C1DisplayColumn c = CreateDisplayColumn(dc);
					if (dc.Level > 0)
						c.Visible = false;
					m_columns.Add(c);
				}
			m_currentColumn = Math.Max(0, nextColumn(0));
		}

		internal virtual C1DisplayColumn CreateDisplayColumn(C1DataColumn dc)
		{
			return new C1DisplayColumn(this, dc);
		}
		#endregion
	}
}
