// View's painting, mouse and refresh members, which stand in no part (131's and 451's View files hold the pieces
// they call: the caption, headers, footers, record selectors, borders and marquee drawing, the cell rectangles and
// styles): written from their callers (ViewList, the control, FormView and DropdownView, which override some). A
// split paints its caption, column headers, cells, record selectors, footers, marquee and borders; a click makes
// the cell under the mouse current; the wheel scrolls by three rows.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View : IDisposable
	{
		#region painting
		internal virtual void OnPaint(PaintEventArgs e)
		{
			if (!e.ClipRectangle.IntersectsWith(m_clientRect))
				return;
			// the split paints inside its own rectangle and leaves the graphics as it found them (a split beside or
			// below it paints next)
			System.Drawing.Drawing2D.GraphicsState whole = e.Graphics.Save();
			e.Graphics.IntersectClip(m_clientRect);
			DrawCaption(e);
			// the headers and footers clip the graphics to their area: each part starts from the paint's clip
			System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
			if (m_colHeaders)
				DrawColumnHeaders(e);
			e.Graphics.Restore(state);
			DrawCells(e);
			if (m_recordSelectorVisible)
				DrawRecordSelectors(e);
			state = e.Graphics.Save();
			if (m_colFooters)
				DrawColumnFooters(e);
			e.Graphics.Restore(state);
			DrawMarquee(e);
			DrawBorders(e);
			e.Graphics.Restore(whole);
		}

		/// <summary>Draws the visible cells of the visible rows.</summary>
		internal virtual void DrawCells(PaintEventArgs e)
		{
			// the cells stay in the split's data area (a split beside it, its footers and headers keep theirs)
			System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
			e.Graphics.IntersectClip(m_dataRect);
			ComputePositions();
			int bottom = GetBottomRow();
			for (int row = GetTopRow(); row >= 0 && row <= bottom; row++)
			{
				if (!m_rows[row].Visible)
					continue;
				DrawRow(e, row);
			}
			e.Graphics.Restore(state);
		}

		/// <summary>Draws a row's visible cells.</summary>
		internal virtual void DrawRow(PaintEventArgs e, int row)
		{
			for (int col = GetLeftCol(true); col >= 0 && col <= GetRightCol(false); col++)
				if (m_columns[col].Visible)
					DrawCell(e, row, col);
		}

		/// <summary>Draws one cell in its style (the cell's condition styles and selection applied) and its lines.</summary>
		internal virtual void DrawCell(PaintEventArgs e, int row, int col)
		{
			Rectangle r = GetCellRect(row, col);
			if (r.Width <= 0 || r.Height <= 0 || !e.ClipRectangle.IntersectsWith(r))
				return;
			C1DisplayColumn dc = m_columns[col];
			string text = Convert.ToString(GetData(row, dc, -1));
			Style style = GetSellaRex(row, col, text, false, false);
			Rectangle inner = r;
			if (!RenderInnerCell(e.Graphics, style, ref inner, col, row, text, dc.Button, dc.ButtonText, dc.ButtonAlways, false,
				row == m_currentRow && col == m_currentColumn, null, false, Color.Empty))
				style.Draw(e.Graphics, inner, text);
			DrawCellLines(e, r, dc);
		}
		#endregion

		#region the mouse
		/// <summary>A press in the data area makes the cell under it current.</summary>
		internal virtual void OnMouseDown(MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			int row, col;
			if (e.Button != MouseButtons.Left || !RowAt(p, out row) || !ColumnAt(p, out col))
				return;
			m_owner.m_views.SetCurrentView(this);
			if (row != m_currentRow)
				m_owner.SetCurrentRow(GetDataRowIndex(row));
			SetCurrentColumn(col);
		}

		internal virtual void OnMouseUp(MouseEventArgs e)
		{
			if (m_owner.m_views.ViewCaptured)
				ReleaseCapture();
		}

		/// <summary>Whether the split handled the move (it shows the cursor of what is under the mouse).</summary>
		internal virtual bool OnMouseMove(MouseEventArgs e)
		{
			_mouseOverGrid = m_clientRect.Contains(e.X, e.Y);
			ChooseCursor(new Point(e.X, e.Y));
			return _mouseOverGrid;
		}

		internal virtual void OnMouseEnter()
		{
			_mouseOverGrid = true;
		}

		internal virtual void OnMouseLeave()
		{
			_mouseOverGrid = false;
		}

		/// <summary>The wheel scrolls the split by three rows a notch.</summary>
		internal virtual void OnMouseWheel(MouseEventArgs e)
		{
			int rows = -e.Delta / 120 * 3;
			int top = Math.Max(0, Math.Min(Math.Max(0, MaxRows - 1), m_topRow + rows));
			if (top == m_topRow)
				return;
			m_topRow = top;
			Invalidate();
			m_owner.m_views.SyncTopRow(this);
		}

		internal virtual void OnClick(Point p)
		{
		}

		internal virtual void OnDoubleClick(Point p)
		{
		}

		/// <summary>The arrow everywhere in a split; resizing splits and columns sets its own cursor.</summary>
		internal virtual void ChooseCursor(Point p)
		{
			if (m_resizeType == ResizeType.None && m_owner.Cursor != Cursors.Default && m_owner.m_cursors.Count == 0)
				m_owner.Cursor = Cursors.Default;
		}
		#endregion

		#region refreshing
		internal void OnCaptionStyleChanged(object sender, EventArgs e)
		{
			if (m_styleCaption != null)
				m_captionHeight = m_styleCaption.Font.Height + 4;
			OnSize();
		}

		internal void RefreshColumn(C1DataColumn dc)
		{
			int col = m_columns.IndexOf(dc);
			if (col >= 0)
				m_owner.Invalidate(Rectangle.Intersect(m_clientRect, new Rectangle(GetColumnLeft(col), m_clientRect.Y, m_columns[col].Width, m_clientRect.Height)));
		}

		internal void RefreshCell(int row, C1DataColumn dc)
		{
			int col = m_columns.IndexOf(dc);
			if (col >= 0 && row >= 0 && row < MaxRows)
				m_owner.Invalidate(GetCellRect(row, col));
		}

		internal void RefreshVisibleRow(int row)
		{
			if (row < GetTopRow() || row > GetBottomRow())
				return;
			m_owner.Invalidate(new Rectangle(m_clientRect.X, GetRowTop(row), m_clientRect.Width, GetRowHeight(row)));
		}

		/// <summary>A grouped column is hidden in the split; an ungrouped one shown again.</summary>
		internal void updateGroup(C1DataColumn dc, bool grouped)
		{
			int col = m_columns.IndexOf(dc);
			if (col >= 0)
				m_columns[col].Visible = !grouped;
		}

		internal void ResetLeftRightColumns()
		{
			m_leftCol = 0;
			Invalidate();
		}

		internal virtual void resetRowWidth()
		{
		}

		internal virtual void RemoveMarquee()
		{
			Invalidate();
		}
		#endregion

		#region scrolling and sizes the views override
		internal virtual void ComputeRectAreas()
		{
			LayoutRects();
		}

		internal virtual void ComputeColHeaderArea()
		{
		}

		internal virtual void AdjustForScrollBars()
		{
		}

		/// <summary>Scrolls so that row newpos is the top row.</summary>
		internal virtual void scrollWindowV(int current, int newpos)
		{
			m_topRow = Math.Max(0, newpos);
			Invalidate();
			m_owner.m_views.SyncTopRow(this);
		}

		internal virtual void ScrollHorizontal(ScrollEventArgs e)
		{
			m_leftCol = Math.Max(0, Math.Min(e.NewValue, Math.Max(0, MaxCols - 1)));
			Invalidate();
		}

		/// <summary>Whether a cell merges with the one above it (a column with Merge set and the same text).</summary>
		internal virtual bool isColMerge(int row, int col)
		{
			if (row <= 0 || col < 0 || col >= MaxCols || m_columns[col].Merge == ColumnMergeEnum.None)
				return false;
			return Equals(GetData(row, m_columns[col], -1), GetData(row - 1, m_columns[col], -1));
		}

		internal virtual int padding()
		{
			return 0;
		}

		protected internal virtual int getRowWidth(int row)
		{
			return m_dataRect.Width;
		}

		protected internal virtual void RowVisibilityChanged(ViewRow vr)
		{
			OnSize();
		}

		/// <summary>Whether a row is in the data area.</summary>
		internal virtual bool RowDisplayed(int row)
		{
			return row >= GetTopRow() && row <= GetBottomRow();
		}

		protected virtual Rectangle getColumnHeadingRect(int row, int col)
		{
			return GetColumnHeadingRect(col);
		}

		internal virtual bool sizeColCaption(Point p)
		{
			return false;
		}

		/// <summary>Sorts the bound list by a column (the header's default action): ascending first, then each
		/// press turns the direction; the other columns lose theirs.</summary>
		internal virtual void SortOn(int col)
		{
			C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
			if (grid == null || col < 0 || col >= m_columns.Count || !grid.canSort())
				return;
			C1DataColumn dc = m_columns[col].DataColumn;
			SortDirEnum next = dc.SortDirection == SortDirEnum.Ascending ? SortDirEnum.Descending : SortDirEnum.Ascending;
			grid.clearColSortDirections();
			dc.SortDirection = next;
			grid.SortData(dc);
		}

		internal virtual void endHorizontalResizing()
		{
			m_resizeType = ResizeType.None;
			ReleaseCapture();
		}

		protected internal virtual void beginHorizontalResizing(Point p)
		{
			m_resizeType = ResizeType.Horizontal;
			m_pointSizing = p;
			SetCapture();
		}

		/// <summary>A cell's rectangle in the grid.</summary>
		public virtual Rectangle GetCellBounds(int row, int col)
		{
			return GetCellRect(row, col);
		}

		internal virtual Rectangle GetTipsRect(int stylerow, int stylecol)
		{
			return GetCellRect(stylerow, stylecol);
		}
		#endregion

		public void Dispose()
		{
			if (m_columns != null)
				foreach (C1DisplayColumn c in m_columns)
					c.Dispose();
		}

		void IDropDownConsumer.OnDropDownChanged()
		{
			Invalidate();
		}

		void IDropDownConsumer.OnValueChanged()
		{
			RefreshVisibleRow(m_currentRow);
		}
	}
}

namespace C1.Win.C1TrueDBGrid
{
	public partial class Split
	{
		/// <summary>Closes the child grid a hierarchical row opened (there is none unless a child grid is set).</summary>
		internal void closeChildGrid()
		{
			C1TrueDBGrid grid = m_owner as C1TrueDBGrid;
			if (grid != null && grid.ChildGrid != null)
				grid.ChildGrid.Visible = false;
		}
	}
}
