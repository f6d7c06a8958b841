// More of View's members, which stand in no part: written from their callers (131's and 451's View files, the data
// columns, the accessible objects, the cell tip, InvertedView, ValueItems, the group-by split). Filtering the rows by
// the columns' filters, ending an edit, the add-new row, the row style event, the header hot style, button drawing,
// row and column sizing, and small state.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		/// <summary>Set while a value item's hit area is redrawn (the check boxes and radio buttons follow the mouse).</summary>
		internal bool _redrawHit;
		private MarqueeEnum m_filterBarMarquee = MarqueeEnum.NoMarquee;

		internal MarqueeEnum FilterBarMarquee
		{
			get { return m_filterBarMarquee; }
			set { m_filterBarMarquee = value; }
		}

		/// <summary>The number of columns shown, even partly.</summary>
		internal int DisplayedColumnsCount
		{
			get
			{
				int n = 0, right = GetRightCol(false);
				for (int i = GetLeftCol(false); i >= 0 && i <= right; i++)
					if (m_columns[i].Visible)
						n++;
				return n;
			}
		}

		#region filtering
		/// <summary>The columns' filters changed: a row stays visible when every column's filter lets its value pass.</summary>
		internal void OnFilterChanged(bool refresh, bool keepCurrent)
		{
			for (int row = 0; row < MaxRows; row++)
			{
				bool pass = true;
				foreach (C1DataColumn dc in m_owner.m_gridColumns)
				{
					IC1ColumnFilter f = dc.ActiveFilter;
					if (f != null && !f.Apply(m_owner.GetData(row, dc))
						|| !string.IsNullOrEmpty(dc.FilterText) && !FilterTextPasses(dc.FilterText, m_owner.GetData(row, dc)))
					{
						pass = false;
						break;
					}
				}
				m_rows[row].Visible = pass;
			}
			if (!keepCurrent && m_currentRow >= 0 && m_currentRow < MaxRows && !m_rows[m_currentRow].Visible)
			{
				int next = NextVisibleRow(m_currentRow);
				if (next < 0)
					next = PrevVisibleRow(m_currentRow);
				if (next >= 0)
					m_owner.SetCurrentRow(next);
			}
			m_owner.NotifyFilterChange(EventArgs.Empty);
			if (refresh)
				OnSize();
		}

		/// <summary>The filter bar's text: a text value begins with it, any other value reads as it (case ignored).</summary>
		private static bool FilterTextPasses(string filterText, object value)
		{
			string text = value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
			if (value is string)
				return text.StartsWith(filterText, StringComparison.CurrentCultureIgnoreCase);
			return string.Equals(text, filterText, StringComparison.CurrentCultureIgnoreCase);
		}

		internal void OnFilterChanged(C1DataColumn dc, bool refresh)
		{
			OnFilterChanged(refresh, false);
		}
		#endregion

		#region editing
		/// <summary>Ends the cell edit: its text is written to the cell (commit) or dropped; the editor is hidden.</summary>
		internal void ExitEdit(bool commit, bool hide)
		{
			ModifiedCellData edit = m_owner.m_curCellModified;
			if (commit && edit != null)
				m_owner.SetData(edit.dc, edit.value ?? (edit.dc.ValueItems.Translate ? edit.dc.ValueItems.getValue(edit.text) : edit.text));
			m_owner.m_curCellModified = null;
			m_editActive = false;
			if (hide && m_editor != null && m_editor.control != null)
				m_editor.control.Visible = false;
			RefreshVisibleRow(m_currentRow);
		}

		/// <summary>Whether a row is the add-new row (past the bound list's rows).</summary>
		internal bool OnAddNewRow(int row)
		{
			return row >= 0 && GetDataRowIndex(row) >= m_owner.getMaxRows();
		}

		internal bool OnAddNewRow()
		{
			return OnAddNewRow(m_currentRow);
		}

		/// <summary>The add-new row changed: the rows follow the list again.</summary>
		internal void UpdateForAddNew()
		{
			Invalidate();
		}

		/// <summary>Whether the current cell can be edited: its column and style are not locked.</summary>
		internal bool CanEdit()
		{
			if (!m_owner.AllowUpdate || m_currentColumn < 0 || m_currentColumn >= MaxCols)
				return false;
			C1DisplayColumn c = m_columns[m_currentColumn];
			return c.Style == null || !c.Style.Locked;
		}

		internal bool CanEditCell(int col, Style style)
		{
			return col >= 0 && col < MaxCols && (style == null || !style.Locked);
		}

		/// <summary>Whether a row may become current (it exists and is shown).</summary>
		internal bool CanChangeRowTo(int row)
		{
			return row >= 0 && row < MaxRows && m_rows[row].Visible;
		}

		/// <summary>The column's value list is a combo box (edited in a drop-down).</summary>
		internal bool HasInternalCombo()
		{
			if (m_currentColumn < 0 || m_currentColumn >= MaxCols)
				return false;
			ValueItems vi = m_columns[m_currentColumn].DataColumn.ValueItems;
			return vi != null && (vi.Presentation == PresentationEnum.ComboBox || vi.Presentation == PresentationEnum.SortedComboBox);
		}

		/// <summary>Whether the current column's value items draw check boxes or radio buttons.</summary>
		internal bool HasSpecialVItems()
		{
			if (m_currentColumn < 0 || m_currentColumn >= MaxCols)
				return false;
			ValueItems vi = m_columns[m_currentColumn].DataColumn.ValueItems;
			return vi != null && (vi.Presentation == PresentationEnum.CheckBox || vi.Presentation == PresentationEnum.RadioButton);
		}

		/// <summary>The drop-down of the current column (null when it has none).</summary>
		internal C1TrueDBDropdown getDropDown()
		{
			if (m_currentColumn < 0 || m_currentColumn >= MaxCols)
				return null;
			return m_columns[m_currentColumn].DataColumn.DropDown;
		}

		internal void UpdateImeMode()
		{
			if (m_editor != null && m_editor.control != null)
				m_editor.control.ImeMode = m_owner.ImeMode;
		}
		#endregion

		#region styles
		/// <summary>The styles FetchCellStyle gave are asked for again.</summary>
		internal void ClearCachedStyles()
		{
			if (m_columns != null)
				foreach (C1DisplayColumn c in m_columns)
					c._fetchStyle.Clear();
			m_rowStyles.Clear();
		}

		/// <summary>Asks the grid's FetchRowStyle for a row's style (kept in m_curRowStyle).</summary>
		internal void FetchRowStyle(int row)
		{
			m_curRowStyle = m_styleNormal.Clone();
			FetchRowStyleEventArgs e = new FetchRowStyleEventArgs(m_owner.m_splits.IndexOf(this), row, m_curRowStyle);
			m_owner.NotifyFetchRowStyle(e);
		}

		/// <summary>A column header's style with the hot (or selector) style over it.</summary>
		internal Style GetColumnHeaderHotStyle(C1DisplayColumn dc, Style hot)
		{
			Style style = GetColumnHeaderStyle(dc);
			if (hot != null)
				style._mergeWithNameStyle(hot, true);
			return style;
		}
		#endregion

		#region buttons
		/// <summary>A cell's button with text: the cell's text drawn on a push button at the cell's right.</summary>
		internal Rectangle RenderButtonWithText(Graphics g, Style style, Rectangle r, int col, int row, string val, bool buttonText, bool buttonAlways, bool buttonCustomStyle, bool activecell)
		{
			ButtonState state = m_buttonPressed == HeaderButtonEnum.None && m_buttonLoc == new Point(row, col) ? ButtonState.Pushed : ButtonState.Normal;
			ControlPaint.DrawButton(g, r, state);
			TextRenderer.DrawText(g, val, style.Font, r, style.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			return Rectangle.Empty;
		}

		/// <summary>The drop-down arrow of a cell's button.</summary>
		internal void DrawDownArrow(Graphics g, Rectangle rc, Color color)
		{
			int w = Math.Min(7, rc.Width - 2);
			if (w < 3)
				return;
			int x = rc.X + (rc.Width - w) / 2, y = rc.Y + (rc.Height - w / 2) / 2;
			using (SolidBrush b = new SolidBrush(color))
				g.FillPolygon(b, new[] { new Point(x, y), new Point(x + w, y), new Point(x + w / 2, y + w / 2 + 1) });
		}

		/// <summary>Whether a point is on a row's record selector, and which row.</summary>
		internal bool ClickedRowSelector(Point p, out int row)
		{
			row = -1;
			if (!m_recordSelectorVisible || p.X < m_clientRect.X || p.X >= m_dataRect.X)
				return false;
			return RowAt(new Point(m_dataRect.X, p.Y), out row);
		}

		/// <summary>Whether a point is on the button of a cell (the button fills the cell's right, a row high).</summary>
		internal bool ClickButton(Point p, int row, int col)
		{
			Rectangle r = GetCellRect(row, col);
			int w = Math.Min(r.Width, SystemInformation.VerticalScrollBarWidth);
			return new Rectangle(r.Right - w, r.Y, w, r.Height).Contains(p);
		}
		#endregion

		#region sizing
		internal void ResetResize()
		{
			m_resizeType = ResizeType.None;
			m_colSize = -1;
			m_rowSize = -1;
			if (m_owner.m_views.ViewCaptured)
				ReleaseCapture();
		}

		/// <summary>A row's height to fit its tallest cell.</summary>
		internal void AutoSizeRow(int row)
		{
			if (row < 0 || row >= MaxRows)
				return;
			int h = RowHeight;
			using (Graphics g = m_owner.CreateGraphics())
				for (int col = 0; col < MaxCols; col++)
				{
					C1DisplayColumn c = m_columns[col];
					if (!c.Visible)
						continue;
					string text = Convert.ToString(GetData(row, c, -1));
					h = Math.Max(h, (int)Math.Ceiling(g.MeasureString(text, m_styleNormal.Font, c.Width).Height) + 4);
				}
			m_rows[row].Height = h;
			OnSize();
		}

		/// <summary>A column's width to fit its caption and its visible cells.</summary>
		internal void AutoSizeCol(C1DisplayColumn c)
		{
			int w = 0;
			using (Graphics g = m_owner.CreateGraphics())
			{
				w = TextRenderer.MeasureText(g, c.DataColumn.Caption ?? string.Empty, m_styleNormal.Font).Width;
				int bottom = GetBottomRow();
				for (int row = GetTopRow(); row >= 0 && row <= bottom; row++)
					w = Math.Max(w, TextRenderer.MeasureText(g, Convert.ToString(GetData(row, c, -1)), m_styleNormal.Font).Width);
			}
			c.Width = w + 6;
		}

		/// <summary>Scrolls right until a column is wholly shown.</summary>
		internal void AdjustRightCol(int col)
		{
			while (col > GetRightCol(false) && m_leftCol < col)
				m_leftCol++;
			Invalidate();
		}

		/// <summary>Draws (or, drawn again, removes) a vertical sizing line at a point, reversibly on the screen.</summary>
		internal void DrawHorizontalSizer(Point p)
		{
			Rectangle r = m_owner.RectangleToScreen(new Rectangle(p.X, m_clientRect.Y, 2, m_clientRect.Height));
			ControlPaint.FillReversibleRectangle(r, Color.Black);
		}

		internal void ResetClip()
		{
			Cursor.Clip = m_owner.m_rectClip;
		}

		internal void Update()
		{
			m_owner.Update();
		}

		/// <summary>A view row's data row (the same row but in grouped or hierarchical splits).</summary>
		internal virtual int GetDataRowIndex(int viewRow)
		{
			return viewRow;
		}

		/// <summary>The size a cell tip needs for its text in a style.</summary>
		internal static SizeF MeasureCellTip(Graphics g, Styles.BaseStyle style, string text, SizeF layout, int tipwidth, bool wrap, Font font)
		{
			SizeF s = g.MeasureString(text, font, wrap && tipwidth > 0 ? tipwidth : (int)layout.Width);
			return new SizeF(s.Width + 4, s.Height + 4);
		}
		#endregion
	}
}

namespace C1.Win.C1TrueDBGrid
{
	internal partial class GroupByView
	{
		/// <summary>The size of a group row's expand glyph.</summary>
		internal Size m_sizeOpenClose = new Size(11, 12);

		internal GroupedColumnCollection GroupedColumns
		{
			get { return m_owner._groupedColumns; }
		}
	}
}
