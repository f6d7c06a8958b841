/*
 * Split is one view of the list control, built on View, that adds a filter bar, merging of equal
 * cells down a column, translation of value items, and the split's public layout and style
 * properties. When FilterBar is on, computeColHeaderArea takes a strip from the top of the data
 * area. OnPaint draws that strip before the base paint. Marquee drawing, invalidation and hit
 * testing find filter cells through getFilterRect and getFilterTextRect. Keyboard and click
 * handlers move focus between the strip and the data rows through m_filterActive and
 * m_wasFilterActive, and OnFilterChanged joins each visible column's filter text into one query
 * for the owner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data;
using System.Xml.Serialization;

using C1.Util.Localization;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	/// <summary>Represents a view within the list control. 
	/// Splits are not directly accessible, they must be accessed through the Splits 
	/// collection of the control.</summary>
	public class Split : View
	{
		#region Constructors
		internal Split():base()
		{
		}
		internal Split(Frame f):base(f)
		{
		}
		/// <summary>
		/// Runs the base copy first, then takes the other view's scroll group numbers so the new
		/// split joins the same vertical and horizontal scroll groups.
		/// </summary>
		internal Split(View other):base(other)
		{
			m_vertScrollGroup = other.m_vertScrollGroup;
			m_horzScrollGroup = other.m_horzScrollGroup;
		}
		#endregion
		#region Self Clone
		/// <summary>
		/// Builds a fresh split holding a design clone of each display column, in the same order;
		/// no other setting of this split is carried over.
		/// </summary>
		internal Split DesignClone()
		{
			Split sl = new Split();
			int nCount = m_columns.Count;
			for (int i=0; i<nCount; i++)
			{
				sl.m_columns.Add(((C1DisplayColumn)m_columns[i]).DesignClone());
			}
			return sl;
		}

		/// <summary>
		/// Copies design properties column by column, pairing columns by index; if the two splits
		/// have different column counts nothing is copied at all.
		/// </summary>
		internal void SetDesignProp(Split sl)
		{
			int count = m_columns.Count;
			int count2 = sl.m_columns.Count;
			if (count != count2)
				return;
			for(int i = 0; i< count; i++)
			{
				this.m_columns[i].SetDesignProp(sl.m_columns[i]);
			}
		}

		#endregion

		/// <summary>
		/// Height in pixels of the raised separator under the filter bar; computeColHeaderArea adds
		/// it to the strip height and getFilterRect takes it back off each cell.
		/// </summary>
		internal const int FILTERSEPHEIGHT = 4;
		internal bool m_filterBar = false;
		/// <summary>
		/// Strip holding the filter bar above the data rows, set by computeColHeaderArea while
		/// FilterBar is on; painting, hit testing and the marquee all read it.
		/// </summary>
		internal Rectangle m_filterRect = Rectangle.Empty;
		private Style m_styleFilterBar;
		/// <summary>
		/// True while focus sits in the filter bar rather than in the data rows; painting, keys and
		/// clicks all branch on it.
		/// </summary>
		internal bool m_filterActive;
		/// <summary>
		/// Holds the value m_filterActive had at the last _deactivateFilter, so _OnClickCurrent can
		/// consume the first click that leaves the filter bar.
		/// </summary>
		internal bool m_wasFilterActive;
		private bool m_dontEdit = true;

		internal Size m_childSize = Size.Empty;
		internal Rectangle m_childOccupied = Rectangle.Empty;
		/// <summary>
		/// Cleared while _drawFilterBar runs so renderInnerCell can tell filter cells from data
		/// cells: filter cells keep their buttons, while data cells drawn during filter focus lose
		/// buttons not marked ButtonAlways.
		/// </summary>
		private bool m_drawChildIcon = true;
			
		/// <summary>
		/// After the base lays out the headers, moves the data area down by the filter strip. With
		/// a 13-pixel filter font the strip is 13 + 2 + 4 = 19 pixels: m_filterRect starts at the
		/// old top of the data area, m_dataRect.Y grows by 19 and its height shrinks by 19.
		/// </summary>
		protected override void computeColHeaderArea()
		{
			// area set by component
			base.computeColHeaderArea();
			if (FilterBar)
			{
				m_filterRect = m_dataRect;
				m_filterRect.Height = m_styleFilterBar.Font.Height + 2 + FILTERSEPHEIGHT;
				m_dataRect.Y += m_filterRect.Height;
				m_dataRect.Height -= m_filterRect.Height;
			}
		}

		/// <summary>
		/// Extends the base rectangle upward by the filter strip height while keeping its bottom
		/// edge fixed, since computeColHeaderArea moved the data area below the strip.
		/// </summary>
		protected override Rectangle getHScrollRect()
		{
			Rectangle r = base.getHScrollRect();
			if (FilterBar)
			{
				r.Y -= m_filterRect.Height;
				r.Height += m_filterRect.Height;
			}
			return r;
		}

		/// <summary>
		/// Editing area for the current column's filter: the text rectangle reduced to the filter
		/// style's content area, less the width adjustForButtons reserves for the column's filter
		/// button.
		/// </summary>
		internal Rectangle getFilterEditRect()
		{
			C1DisplayColumn dspCol = m_columns[m_currentColumn];
			Rectangle r = getFilterTextRect(m_currentColumn);
			r = m_styleFilterBar.ContentRect(r);
			r.Width -= adjustForButtons(m_currentRow, m_currentColumn, dspCol.FilterButton, dspCol.ButtonAlways, true);
			return r;
		}

		/// <summary>
		/// Filter cell without its right column divider and bottom row divider, so text and borders
		/// stay off the grid lines.
		/// </summary>
		protected virtual Rectangle getFilterTextRect(int col)
		{
			Rectangle r = getFilterRect(col);
			r.Width -= m_columns[col].ColumnDivider.Width;
			r.Height -= RowDivider.Width;
			return r;
		}

		/// <summary>
		/// Full filter cell for a column, divider included, placed horizontally like the column
		/// itself. Example: client left 0, StatusWidth 16, column Left 100 and m_colOffset 40 give
		/// X = 76. The separator height is removed so the cell ends above the raised line.
		/// </summary>
		protected virtual Rectangle getFilterRect(int col)
		{
			Rectangle r = m_filterRect;
			C1DisplayColumn dc = m_columns[col];
			r.X = ClientRect.Left + StatusWidth + dc.Left - m_colOffset;
			r.Width = dc.Width + dc.ColumnDivider.Width;
			// Only the last visible column takes the spare width, and only with ExtendRightColumn
			// on; columns totalling 300 in a 400-wide data area widen it by 100.
			if (_bExtendRightCol && m_colTotalWidth < m_dataRect.Width && (col == PrevVisibleCol(MaxCols - 1)))
				r.Width += m_dataRect.Width - m_colTotalWidth;
			r.Height -= FILTERSEPHEIGHT;
			return r;
		}

		/// <summary>
		/// Paints the filter strip: one cell for each visible column in view, the record selector
		/// area with the filter bar image, and a raised separator under the strip. Nothing is drawn
		/// when the bar is off or the split has no columns.
		/// </summary>
		private void _drawFilterBar(PaintEventArgs e)
		{
			if (FilterBar && MaxCols > 0)
			{
				// Lets renderInnerCell know filter cells are being drawn, so their buttons are
				// kept; set back to true once the strip is done.
				m_drawChildIcon = false;
				int i;
				for (i = getLeftCol(); i <= getRightCol(); i++) 
				{
					C1DisplayColumn dc = m_columns[i];
					if (dc.Visible)
					{
						Rectangle r = getFilterRect(i);
						Brush b = new SolidBrush(m_styleFilterBar.BackColor);
						e.Graphics.FillRectangle(b, r);
						b.Dispose();
						// Borders are drawn once around the text area, then switched off on s so
						// drawing the contents does not draw them a second time.
						Style s = m_styleFilterBar.Clone();
						Rectangle r2 = getFilterTextRect(i);
						s.Borders.draw(e.Graphics, r2);
						r2 = s.ContentRect(r2);
						s.Borders.BorderType = BorderTypeEnum.None;

						// The filter cell counts as active only for the current column and only
						// while filter focus is on.
						bool asel = (m_filterActive && i == m_currentColumn);
						string str = getFilterText(dc);
						renderInnerCell(e.Graphics, s, ref r2, i, 0, str, dc.FilterButton, false, dc.ButtonAlways, asel, dc.m_dataCol.FilterButtonPicture);
						s.Draw(e.Graphics, r2, str);
						drawCellLines(e, r, dc);
					}
				}
				// The record selector column beside the strip, StatusWidth wide, shows the filter
				// bar image.
				Rectangle rr = m_filterRect;
				rr.X = ClientRect.X;
				rr.Width = StatusWidth;
				Image img = (Image)m_owner.m_resources[ImageResourcesEnum.FilterBar];
				m_styleRecordSelector.Draw(e.Graphics, rr, img);
				// The separator occupies the FILTERSEPHEIGHT pixels just above the data area.
				rr = m_dataRect;
				rr.Y -= FILTERSEPHEIGHT;
				rr.Height = FILTERSEPHEIGHT;
				// Without ExtendRightColumn the separator is cut back to the right edge of the
				// rightmost column in view, so it does not run past the columns.
				if (!_bExtendRightCol)
				{
					Rectangle rm = getFilterRect(getRightCol());
					if (rm.Right < rr.Right)
						rr.Width -= rr.Right - rm.Right;
				}
				ControlPaint.DrawBorder3D(e.Graphics, rr, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Bottom);
				m_drawChildIcon = true;
			}
		}

		protected override void drawMarquee(PaintEventArgs e)
		{
		// Nothing is drawn unless marquee drawing is on and this split is the owner's current
		// view. With filter focus the focus rectangle surrounds the current filter cell, clipped
		// to the strip; otherwise the base marquee is drawn.
		if(_bDrawMarquee && m_owner.m_views.CurrentView == this)
		{
			if (m_filterActive)
			{
				Rectangle r = getFilterTextRect(m_currentColumn);
				r.Intersect(m_filterRect);
				ControlPaint.DrawFocusRectangle(e.Graphics, r);

			}
			else
				base.drawMarquee(e);
		}
		}

		internal override void OnPaint(PaintEventArgs e)
		{
			// The filter strip is painted before the base paint runs.
			_drawFilterBar(e);
			base.OnPaint(e);
		}

		/// <summary>
		/// Renders the cell label
		/// </summary>
		protected override bool renderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row, string val, bool button, bool buttonText, bool buttonAlways, bool activecell, Image buttonPicture)
		{
			// Columns whose value items show as radio buttons or check boxes, or that translate
			// values, are finished by ValueItems.Draw rather than by the base renderer; any button
			// is drawn first through the base call.
			bool rc = false;
			C1DataColumn dc = ((C1DisplayColumn)m_columns[col]).m_dataCol;
			ValueItems vi = dc.ValueItems;
			if (vi != null)
			{
				if (vi.Presentation == PresentationEnum.RadioButton || vi.Presentation == PresentationEnum.CheckBox || vi.Translate)
				{
					// With filter focus, data cells drop their button unless ButtonAlways is set;
					// filter cells, drawn with m_drawChildIcon false, keep it.
					if (m_filterActive && m_drawChildIcon)
					{
						if (!buttonAlways)
							button = false;
					}
					string tval = val;
					// Translation replaces the stored value with the item's display value only
					// when that display value is a string; radio buttons always get the raw value.
					if (vi.Translate && vi.Presentation != PresentationEnum.RadioButton)
					{
						ValueItem vitem = vi.TranslateValue(tval);
						if (vitem != null && vitem.DisplayValue is string)
							tval = vitem.DisplayValue.ToString();
					}
					if (button || buttonText)
					{
						rc = base.renderInnerCell(g, style, ref r, col, row, tval, button, buttonText, buttonAlways, activecell, buttonPicture);
						// When the base call succeeds for a text button, the method returns
						// without drawing the value item.
						if (rc && buttonText)
							return true;
					}
					// An empty value in a check box column is drawn as the indeterminate state;
					// the test uses the untranslated val.
					if (vi.Presentation == PresentationEnum.CheckBox && val == "")
						tval = "INDETERMINATE";
					vi.Draw(g, tval, r, style);
					rc = true;
					return rc;
				}
			}
			// Columns without special value items follow the same button rule and then get plain
			// base rendering.
			if (m_filterActive && m_drawChildIcon)
			{
				if (!buttonAlways)
					button = false;
			}

			rc = base.renderInnerCell(g, style, ref r, col, row, val, button, buttonText, buttonAlways, activecell, buttonPicture);
			return rc;
		}

		/// <summary>
		/// Inclusive block of cells from (r1, c1) to (r2, c2); the two-argument constructor makes a
		/// range covering one cell.
		/// </summary>
		internal struct CellRange
		{
			public int r1;
			public int c1;
			public int r2;
			public int c2;
			public CellRange(int row, int col)
			{
				r1 = r2 = row;
				c1 = c2 = col;
			}
			public CellRange(int row1, int col1, int row2, int col2)
			{
				r1 = row1;
				c1 = col1;
				r2 = row2;
				c2 = col2;
			}
			public bool IsSingleCell()
			{
				return (r1 == r2 && c1 == c2);
			}
		}

		/// <summary>
		/// Two cells merge when their displayed strings are equal; == on strings is ordinal, so
		/// case and spacing matter.
		/// </summary>
		private bool _shouldMerge(string str, int row, int col)
		{
			string str2 = getData(row,(C1DisplayColumn)m_columns[col]);
			return (str2 == str);
		}

		/// <summary>
		/// Grows a one-cell range up and down while neighbours in the same column show the same
		/// text. The upward walk stops at the top row in view, the downward walk at the last row.
		/// Example: rows 3 to 6 all show A, row 4 is asked for and the top row is 4, giving r1 = 4
		/// and r2 = 6. Each step calls getData.
		/// </summary>
		private CellRange _getCellRange(int row, int col)
		{
			string str = getData(row, (C1DisplayColumn)m_columns[col]);
			CellRange c = new CellRange(row, col);
			while (c.r1 > getTopRow() && _shouldMerge(str, c.r1 - 1, col))
			{
				c.r1--;
			}
			while (c.r2 < MaxRows - 1 && _shouldMerge(str, c.r2 + 1, col))
			{
				c.r2++;
			}
			return c;
		}

		/// <summary>
		/// Returns the column's Merge flag, or false when the split has no columns, so callers need
		/// not check for that case.
		/// </summary>
		internal virtual bool IsColMerge(int col)
		{
			if (MaxCols == 0)
				return false;
			return m_columns[col].Merge;
		}

		/// <summary>
		/// For a merged column returns the union of the first and last cells in the run of equal
		/// values. When a column exists to the left, its run bounds this one, whether or not that
		/// column merges, so a block never crosses a change in the previous column. Example: this
		/// run covers rows 2 to 5, the previous column's rows 3 to 6; the result spans rows 3 to 5.
		/// </summary>
		internal override Rectangle getCellRect(int row, int col)
		{
			if (!IsColMerge(col))
				return base.getCellRect(row, col);
			CellRange c = _getCellRange(row, col);
			if (col > 0)
			{
				CellRange cp = _getCellRange(row, col-1);
				if (c.r1 < cp.r1)
					c.r1 = cp.r1;
				if (c.r2 > cp.r2)
					c.r2 = cp.r2;
			}
			Rectangle r1 = base.getCellRect(c.r1, c.c1);
			Rectangle r2 = base.getCellRect(c.r2, c.c1);
			return Rectangle.Union(r1, r2);
		}

		protected override void setCurrentCell(int row, int col)
		{
			// The old column is saved before the base moves the cell, so that under filter focus
			// both the new and the old filter cells repaint and the highlight moves.
			int currCol = m_currentColumn;
			base.setCurrentCell(row, col);
			if (currCol != col && m_filterActive)
			{
				invalidateFilter(col);
				invalidateFilter(currCol);
			}
		}

		/// <summary>
		/// Joins the filter text of every visible column that has some into one expression with
		/// AND. Strings become a prefix Like match with single quotes doubled, dates an equality
		/// between # marks, other types a plain equality. Example: Name O'Ne and Age 30 give Name
		/// Like 'O''Ne*' AND Age = 30. Returns an empty string when no filter text is set.
		/// </summary>
		private string _buildFilterCondition()
		{
			string cond = string.Empty;
			for (int i = 0; i < MaxCols ; i++)
			{
				C1DisplayColumn dc = m_columns[i];
				if (dc.Visible)
				{
					C1DataColumn ds = dc.m_dataCol;
					if (ds.FilterText.Length > 0)
					{
						if (cond.Length > 0)
							cond += " AND ";
						if (ds.DataType == typeof(string))
							cond += ds.DataField + " Like '" + ds.FilterText.Replace("'", "''") + "*'";
						else if (ds.DataType == typeof(DateTime))
						{	
							// DateTime.Parse uses the current culture, so which text counts as a
							// valid date depends on the machine's settings; accepted text is put
							// into the expression unchanged.
							try 
							{
								DateTime.Parse(ds.FilterText);
							}
							catch (Exception)
							{
								// skip invalid filter text, together with its separator
								if (cond.EndsWith(" AND "))
									cond = cond.Substring(0, cond.Length - 5);
								continue;
							}
							cond += (ds.DataField + " = #" + ds.FilterText + "#");
						}
						else
							cond += (ds.DataField + " = " + ds.FilterText);
					}
				}
			}
			return cond;
		}

		private void _updateFilterText()
		{
			C1DisplayColumn dc = m_columns[m_currentColumn];
			C1DataColumn ds = dc.m_dataCol;
		}

		/// <summary>
		/// Raises the owner's filter change notification first, then rebuilds the whole condition
		/// from every column and passes it to FilterData, so each call filters on all current
		/// filter texts and not only on the one that changed.
		/// </summary>
		protected virtual void OnFilterChanged()
		{
			_updateFilterText();
			m_owner.NotifyFilterChange(EventArgs.Empty);
			string qry = _buildFilterCondition();
			m_owner.FilterData(qry);
		}

		#region properties
		internal Color DeadAreaBackColor
		{
			get {return m_owner.m_deadAreaBackColor;}
		}

		internal string getFilterText(C1DisplayColumn vc)
		{
			return vc.m_dataCol.FilterText;
		}
		
		/// <summary>
		/// Invalidates the component's current cell
		/// </summary>
		protected override void invalidateCurrentCell()
		{
			// With no columns there is no current cell to repaint; under filter focus only the
			// current filter cell is repainted instead of the data cell.
			if (m_columns.Count == 0)
				return;
			if (m_filterActive)
				invalidateFilter(m_currentColumn);
			else
				base.invalidateCurrentCell();
		}

		/// <summary>
		/// Repaints one column's filter cell; callers use it in pairs when focus moves between
		/// columns.
		/// </summary>
		internal void invalidateFilter(int col)
		{
			Rectangle r = getFilterRect(col);
			this.Invalidate(r);
		}

		#endregion

		#region Keyboard Handling
		private void _activateFilter()
		{
			m_dontEdit = true;
			m_dontEdit = false;
		}

		/// <summary>
		/// Moves focus from the filter bar back to the data rows. The previous state goes into
		/// m_wasFilterActive before clearing, then marquee drawing is switched back on and both the
		/// filter cell and the current data cell repaint. When filter focus is already off it only
		/// records false.
		/// </summary>
		private void _deactivateFilter()
		{
			m_wasFilterActive = m_filterActive;
			if (m_filterActive)
			{
				m_filterActive = false;
				_bDrawMarquee = true;
				invalidateFilter(m_currentColumn);
				InvalidateCell(m_currentRow, m_currentColumn);
			}
		}
		/// <summary>
		/// Hit test for filter cells; by default it uses the same column lookup as the data area,
		/// and derived views can override it.
		/// </summary>
		protected virtual bool FilterColumnAt(Point p, out int col)
		{
			return columnAt(p, out col);
		}

		/// <summary>
		/// Looks up the column only when the point lies in the filter strip; col stays -1 and the
		/// result is false otherwise.
		/// </summary>
		private bool _clickedFilterCell(Point p, out int col)
		{
			col = -1;
			if (m_filterRect.Contains(p))
				return FilterColumnAt(p, out col);
			return false;
		}

		/// <summary>
		/// True only for a click on the filter cell that already has focus.
		/// </summary>
		private bool _clickCurrentFilterBar(Point p)
		{
			int col;
			if (_clickedFilterCell(p, out col))
				if (col == m_currentColumn && m_filterActive)
					return true;
			return false;
		}

		/// <summary>
		/// The first click after filter focus was dropped is consumed here and the flag cleared, so
		/// it does not also act on the current cell; later clicks go to the base.
		/// </summary>
		override internal bool _OnClickCurrent(Point p)
		{
			if (m_wasFilterActive)
			{
				m_wasFilterActive = false;
				return false;
			}
			return base._OnClickCurrent (p);
		}
		/// <summary>
		/// A click on the focused filter cell clears row and column selections and stops. A click
		/// on another filter cell makes its column current inside the filter bar. Any other click
		/// drops filter focus and goes on to the base handler.
		/// </summary>
		internal override void OnClick(Point p)
		{
			if (m_filterActive)
			{
				if (_clickCurrentFilterBar(p))
				{
					_deselectAll();
					m_colSelectionHandler.UnSelectAll();
					return;
				}
			}
			int col = -1;
			if (_clickedFilterCell(p, out col))
			{
				m_dontEdit = true;
				_deactivateFilter();
				setCurrentColumn(col);
				_activateFilter();
				m_dontEdit = false;
				return;
			}
			_deactivateFilter();
			base.OnClick(p);
		}
		internal override void keyDown()
		{
			// Down arrow from the filter bar lands on the top row in view; the row is set before
			// filter focus is dropped.
			if (FilterBar && m_filterActive)
			{
				SetCurrentRow(getTopRow()); 
				_deactivateFilter();
			}
			else 
				base.keyDown();
		}

		protected override void keyUp()
		{
			// Up arrow on row 0, with the bar shown and no filter focus, calls _activateFilter
			// instead of moving up.
			if (FilterBar && !m_filterActive && m_currentRow == 0)
				_activateFilter();
			else
				base.keyUp();
		}
		protected override void keyLeft() 
		{
			base.keyLeft();
		}
		protected override void keyRight() 
		{
			base.keyRight();
		}
		/// <summary>
		/// Page down moves through the base first and then always drops filter focus.
		/// </summary>
		protected override void keyPgDown() 
		{
			base.keyPgDown();
			_deactivateFilter();
		}
		protected override void keyPgUp() 
		{
			// Page up on row 0 follows the same rule as up arrow.
			if (FilterBar && !m_filterActive && m_currentRow == 0)
				_activateFilter();
			else
				base.keyPgUp();
		}

		#endregion
		#region Data handling

		/// <summary>
		/// With translation on, the text is mapped through ValueItems.getValue before the base
		/// stores it, since getEditData puts translated display text into the editor.
		/// </summary>
		internal override bool setData(int row, C1DisplayColumn vc, string val)
		{
			C1DataColumn dc = vc.m_dataCol;
			if (dc.ValueItems.Translate)
				val = dc.ValueItems.getValue(val);
			return base.setData(row, vc, val);
		}
		#endregion

		#region Sizing
		internal void OnLayoutChanged()
		{
			// Needs an owner; without one nothing is resized or repainted.
			if (m_owner != null)
			{
				m_owner.m_views.OnSizeChanged();
				Invalidate();
			}
		}
		#endregion

		/// <summary>
		/// Editor text for a translated column is the matching item's display value when that value
		/// is a string; otherwise the raw data. An empty value list skips translation.
		/// </summary>
		protected override string getEditData(int row, C1DisplayColumn dc)
		{
			string data = base.getEditData(row, dc);
			ValueItems vi = dc.m_dataCol.ValueItems;
			if (vi != null && vi.Translate && vi.Values.Count > 0)
			{
				ValueItem vitem = vi.TranslateValue(data);
				if (vitem != null && vitem.DisplayValue.GetType() == typeof(string))
					return vitem.DisplayValue.ToString();
			}
			return data;
		}
		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal override Rectangle ClientRect
		{
			get { return base.ClientRect; }
			set { base.ClientRect = value; }
		}

		/// <summary>Sets or retrieves the height of the split area.</summary>
		public int Height
		{
			get
			{
				return ClientRect.Height;
			}
			set
			{
				// Only with more than one row of splits: finds the row holding this split and
				// resizes that row to the value; with a single row the value is ignored.
				if (m_owner != null && m_owner.m_splits.RowCount > 1)
				{
					int rc = m_owner.m_splits.RowCount;
					int cc = m_owner.m_splits.ColCount;
					for (int i=0; i<rc; i++)
					{
						for (int j=0; j<cc; j++)
						{
							if (this == m_owner.m_splits[i, j])
							{
								m_owner.resizeVerticalView(i, value);
								return;
							}
						}
					}
				}
			}
		}
		

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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

		/// <summary>Allows/disallows cells within a split to recieve focus.</summary>
		[DefaultValue(true)]
		[XmlAttribute ()]
		[C1Description("Allows/disallows cells within a split to receive focus.")]
		public bool AllowFocus
		{
			get
			{
				return m_allowFocus;
			}
			set
			{
				m_allowFocus = value;
			}
		}
         /// <summary>
        /// Enables/disables interactive column reordering for all columns in a split
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute ()]
        [C1Description("Enables interactive column movement for all columns in a split.")]
        public bool AllowColMove
        {
            get { return _bAllowColMove; }
            set { _bAllowColMove = value; }
        }

        /// <summary>
        /// Enables/disables interactive column selection for all columns in a split
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute ()]
        [C1Description("Enables/disables interactive column selection for all columns in a split.")]
        public bool AllowColSelect
        {
            get { return m_allowColSelect; }
            set { m_allowColSelect = value; }
        }

        /// <summary>
        /// Enables/disables interactive row selection for all columns in a split
        /// </summary>
        [DefaultValue(true)]
        [XmlAttribute ()]
        [C1Description("Enables interactive row selection for all columns in a split.")]
        internal bool AllowRowSelect
        {
            get { return m_allowRowSelect; }
            set { m_allowRowSelect = value; }
        }

		/// <summary>Sets or retrieves the name of the split.</summary>
		[XmlAttribute ()]
		[C1Description("Sets or retrieves the name of the split.")]
		public string Name
		{
			get 
			{
				// An explicit name wins; an empty one falls back to the internal name.
				if (m_name.Length > 0)
					return m_name;
				return m_internalName;
			}
			set 
			{
				// A value equal to the internal name is ignored, so it is never stored as an
				// explicit name.
				if (value != m_internalName)
				{
					m_name = value;
				}
			}
		}

		/// <summary>Specifies how rows are resized at run time.</summary>
		[DefaultValue(RowSizingEnum.AllRows)]
		[XmlAttribute ()]
		[C1Description("Enables interactive row resizing.")]
		public RowSizingEnum AllowRowSizing
		{
			// Reads go through getRowSizing rather than the field; a write marks row sizing dirty
			// only when the value actually changes.
			get {return getRowSizing();}
			set
			{
				if (value != _allowRowSizing)
				{
					_allowRowSizing = value;
					_allowRowSizeDirt = true;
				}
			}
		}

		/// <summary>Specifies if a user is allowed to resize horizontal splits.</summary>
		[DefaultValue(true)]
		[XmlAttribute ()]
		[C1Description("Specifies if a user is allowed to resize horizontal splits.")]
		public bool AllowHorizontalSizing
		{
			get {return _bAllowHorzSizing;}
			set {_bAllowHorzSizing = value;}
		}

		/// <summary>Specifies if a user is allowed to resize vertical splits.</summary>
		[DefaultValue(true)]
		[XmlAttribute ()]
		[C1Description("Specifies if a user is allowed to resize vertical splits.")]
		public bool AllowVerticalSizing
		{
			get {return _bAllowVertSizing;}
			set {_bAllowVertSizing = value;}
		}

		/// <summary>
		/// Controls whether the EvenRow/OddRow styles are applied for the grid.
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute ()]
		[C1Description("Controls whether the EvenRow/OddRow styles are applied for the grid.")]
		public bool AlternatingRowStyle
		{
			get {return _bAlternatingRows;}
			set {_bAlternatingRows = value; Invalidate();}
		}

		/// <summary>Sets or retrieves the splits caption text.</summary>
		[DefaultValue("")]
		[C1Description("Sets or retrieves the splits caption text.")]
		public string Caption
		{
			get {return _strCaption;}
			// The caption area depends on the text, so setting it re-runs layout before
			// repainting.
			set {_strCaption = value; OnSize(); Invalidate();}
		}

		/// <summary>Sets or retrieves the height of the caption.</summary>
		[XmlAttribute ()]
		[C1Description("Sets or retrieves the height of the caption.")]
		public int CaptionHeight
		{
			get {return _nCaptionHeight;}
			set
			{
				// Zero means automatic: caption font height plus 4, so a 13-pixel font gives 17.
				// Negative values throw; an unchanged value skips layout and repaint.
				if (value < 0)
					throw new ArgumentOutOfRangeException(C1.Util.Localization.C1Localizer.GetString("Value greater than or equal to zero is valid."));
				else if (_nCaptionHeight != value)
				{
					if (value == 0)
						_nCaptionHeight = this.m_styleCaption.Font.Height + 4;
					else
						_nCaptionHeight = value;
					OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Used by the designer to determine whether so serialize the CaptionHeight property.
		/// </summary>
		public bool ShouldSerializeCaptionHeight()
		{
			// Serializes only when the height differs from the automatic font height plus 4; with
			// no caption style or font it always serializes.
			bool ret = true;
			if (this.m_styleCaption != null && this.m_styleCaption.Font != null)
				ret = _nCaptionHeight != m_styleCaption.Font.Height + 4;
			return ret;
		}

		/// <summary>
		/// Used by the designer to reset the CaptionHeight property.
		/// </summary>
		public void ResetCaptionHeight()
		{
			// Restores the automatic height without calling OnSize or Invalidate, and leaves the
			// value alone when there is no caption font.
			if (this.m_styleCaption != null && this.m_styleCaption.Font != null)
				_nCaptionHeight = this.m_styleCaption.Font.Height + 4;
		}

		/// <summary>
		/// Shows or hides the column headers.
		/// </summary>
		[DefaultValue(true)]
		[XmlAttribute ()]
		internal bool ColumnHeaders
		{
			get {return _bShowColHeaders;}
			set 
			{
				if (value != _bShowColHeaders)
				{
					_bShowColHeaders = value;
					OnSize();Invalidate();
				}
			}
		}

		/// <summary>Sets or retrieves the height of the column captions.</summary>
		[XmlAttribute ()]
		[C1Description("Sets or retrieves the height of the column captions.")]
		public int ColumnCaptionHeight
		{
			get {return _nColHeaderHeight;}
			set
			{
				// Same rule as CaptionHeight, using the heading font: zero gives font height plus
				// 4 and negative values throw.
				if (value < 0)
					throw new ArgumentOutOfRangeException("Value can not be less than zero.");
				else if (_nColHeaderHeight != value)
				{
					if (value == 0)
						_nColHeaderHeight = this.m_styleHeading.Font.Height + 4;
					else
						_nColHeaderHeight = value;
					OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Used by the designer to determine whether so serialize the ColumnCaptionHeight property.
		/// </summary>
		public bool ShouldSerializeColumnCaptionHeight()
		{
			// Serializes only when the height differs from heading font height plus 4, or when no
			// heading font is available.
			bool ret = true;
			if (this.m_styleHeading != null && this.m_styleHeading.Font != null)
				ret = _nColHeaderHeight != m_styleHeading.Font.Height + 4;
			return ret;
		}

		/// <summary>
		/// Used by the designer to reset the ColumnCaptionHeight property.
		/// </summary>
		public void ResetColumnCaptionHeight()
		{
			if (this.m_styleHeading != null && this.m_styleHeading.Font != null)
				_nColHeaderHeight = this.m_styleHeading.Font.Height + 4;
		}

		/// <returns>Enables a footer under the grid to show column total/count
		/// etc.</returns>
		[DefaultValue(false)]
		[XmlAttribute ()]
		internal bool ColumnFooters
		{
			get {return _bShowColFooters;}
			set 
			{
				if (_bShowColFooters != value)
				{
					_bShowColFooters = value;
					OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>Sets or retrieves the height of the column footers.</summary>
		[XmlAttribute ()]
		[C1Description("Sets or retrieves the height of the column footers.")]
		public int ColumnFooterHeight
		{
			get {return _nColFooterHeight;}
			set
			{
				if (_nColFooterHeight != value)
				{
					// Zero selects footer font height plus 4; other values are stored as given.
					if (value == 0)
						_nColFooterHeight = this.m_styleFooter.Font.Height + 4;
					else
						_nColFooterHeight = value;
					OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Used by the designer to determine whether so serialize the ColumnFooterHeight property.
		/// </summary>
		public bool ShouldSerializeColumnFooterHeight()
		{
			bool ret = true;
			if (this.m_styleFooter != null && this.m_styleFooter.Font != null)
				ret = _nColFooterHeight != m_styleFooter.Font.Height + 4;
			return ret;
		}

		/// <summary>
		/// Used by the designer to reset the ColumnFooterHeight property.
		/// </summary>
		public void ResetColumnFooterHeight()
		{
			if (this.m_styleFooter != null && this.m_styleFooter.Font != null)
				_nColFooterHeight = this.m_styleFooter.Font.Height + 4;
		}

		/// <returns>Determines whether the cell pointer (current cell) is visible in the current split.</returns>
		[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets a value indicating the visibility of the current cell in a split.")]
		public bool CurrentCellVisible
		{
			// True when the current column lies between the left and right columns in view.
			// Setting false does nothing; setting true scrolls that column into view.
			get {return m_currentColumn >= getLeftCol() && m_currentColumn <= getRightCol();}
			set
			{
				if (value)
					makeColumnVisible(m_currentColumn);
			}
		}

		/// <summary>Enables/disables extension of the rightmost column to fill unused area of the split.</summary>
		[DefaultValue(false)]
		[XmlAttribute ()]
		[C1Description("Enables/disables extension of the rightmost column to fill unused area of the split.")]
		public bool ExtendRightColumn
		{
			get {return _bExtendRightCol;}
			set
			{
				if (_bExtendRightCol != value)
				{
					_bExtendRightCol = value;
					OnSize();
					Invalidate();	
				}
			}
		}

		/// <summary>Controls whether the FetchRowStyle event will be fired (which occurs for each cell 
		/// in view and triggers most repaint activity).</summary>
		[DefaultValue(false)]
		[XmlAttribute ()]
		[C1Description("Controls whether the FetchRowStyle event will be fired")]
		public bool FetchRowStyles
		{
			get {return _bFetchRowStyle;}
			set {_bFetchRowStyle = value;}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool FilterActive
		{
			get{return m_filterActive;}
			set
			{
				// Changes only when the value differs and the filter bar is shown; otherwise the
				// assignment is ignored.
				if (m_filterActive != value && FilterBar)
				{
					if (value)
						_activateFilter();
					else
						_deactivateFilter();
				}
			}
		}

		[DefaultValue(false)]
		[XmlAttribute ()]
		internal virtual bool FilterBar
		{
			get {return m_filterBar;}
			set
			{
				// Re-runs layout on every set so computeColHeaderArea adds or drops the filter
				// strip.
				m_filterBar = value;
				OnSize();
				Invalidate();
			}
		}

		/// <summary>Gets or sets a value determining how the first row in the split displays.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int FirstRow
		{
			get{return getTopRow();}
			set {SetTopRow(value);}
		}

		/// <summary>Represents the collections of column objects that have been grouped.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DisplayColumnCollection GroupColumns
		{
			get {return m_groupList;}
		}

		[TypeSerializationAttribute(TypeSerialization.FullName)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DisplayColumn))]
		internal C1DisplayColumnCollection internalGroups
		{
			get {return m_groupList;}
			set {m_groupList = value;}
		}
		
		/// <summary>Gets or sets a value indicating where the first cell in the data 
		/// is located within the split.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int LeftCol
		{
			get {return getLeftCol();}
			set {SetLeftColumn(value);}
		}


		/// <summary>Specifies how the row/cell pointer appears.</summary>
		[XmlAttribute ()]
		internal MarqueeEnum MarqueeStyle
		{
			get {return _marquee;}
			set
			{
				if (_marquee != value)
				{
					MarqueeEnum oldVal = _marquee;
					_marquee = value;
					// Leaving HighlightRow repaints the whole current row so the old highlight
					// disappears; the current cell repaints on every change.
					if (oldVal == MarqueeEnum.HighlightRow)
						RefreshRow(m_currentRow);
					invalidateCurrentCell();
				}
			}
		}

		[DefaultValue(false)]
		[XmlAttribute ()]
		internal bool Locked
		{
			get {return m_locked;}
			set {m_locked = value;}
		}
	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute()]
		internal virtual int DefRecSelWidth
		{
			get
			{
				return SystemInformation.VerticalScrollBarWidth; 
			}
			set
			{
				m_defRecSelWidth = value;
			}
		}
		
		/// <summary>Causes the current Split object to be locked to the split specified.</summary>
		[XmlAttribute()]
		[C1Description("Synchronizes vertical scrolling between splits.")]
		[C1Category("Scrolling")]
		public int VerticalScrollGroup
		{
			get {return m_vertScrollGroup;}
			set 
			{
				// A new group number makes the owner's views recompute sizes through
				// OnLayoutChanged.
				m_vertScrollGroup = value; 
				OnLayoutChanged();
			}
		}
		
		/// <summary>Causes the current Split object to be locked to the split specified.</summary>
		[XmlAttribute()]
		[C1Description("Synchronizes horizontal scrolling between splits.")]
		[C1Category("Scrolling")]
		public int HorizontalScrollGroup
		{
			get {return m_horzScrollGroup;}
			set 
			{
				m_horzScrollGroup = value; 
				OnLayoutChanged();
			}
		}

		/// <summary>Sets or retrieves how columns size when the split is resized.
		/// No longer used.</summary>
		[DefaultValue(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute()]
		[Browsable(false)]
		[C1Description("Sets or retrieves how columns size when the split is resized.")]
		public bool SpringMode
		{
			get 
			{
				return _springMode;
			}
			set 
			{
				_springMode = value;
			}
		}

		/// <summary>
		/// VScrollBar for the Split
		/// </summary>
		[C1Category("Scrolling")]
		[C1Description("Vertical Scroll Bar.")]
		public VBar VScrollBar
		{
			get{return m_vertSB;}
			set
			{
				// Copies Width and Style from the given bar into the split's existing bar; the bar
				// object is not replaced, and null is ignored.
				if (value != null && m_vertSB != null)
				{
					this.m_vertSB.Width = value.Width;
					this.m_vertSB.Style = value.Style;
				}
			}
		}
		/// <summary>
		/// HScrollBar for the Split
		/// </summary>
		[C1Category("Scrolling")]
		[C1Description("Horizontal Scroll Bar.")]
		public HBar HScrollBar
		{
			get{return m_horzSB;}
			set
			{
				// Copies Height and Style from the given bar into the split's existing bar; the
				// bar object is not replaced, and null is ignored.
				if (value != null && m_horzSB != null)
				{
					this.m_horzSB.Height = value.Height;
					this.m_horzSB.Style = value.Style;
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the size of a split.
		/// </summary>
		[DefaultValue(1)]
		[C1Description("Sets or retrieves the size of a split.")]
		public int SplitSize
		{
			get {return _splitSize;}
			set 
			{
				// The value is always stored, but views resize only when the owner has more than
				// one split column: size applied with the current mode, widths adjusted, then the
				// size change pass.
				_splitSize = value;
				if (m_owner != null && m_owner.m_splits.m_colCount > 1)
				{
					m_owner.m_views.SetSplitSize(this, _splitSize, _splitSizeMode);
					m_owner.m_views.AdjustViewWidths();
					m_owner.m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines how the SplitSize property is used to determine the actual size of a split.
		/// </summary>
		[DefaultValue(SizeModeEnum.Scalable)]
		[C1Description("Determines how the SplitSize property is used to determine the actual size of a split.")]
		public SizeModeEnum SplitSizeMode
		{
			get {return _splitSizeMode;}
			set 
			{
				// Same resize sequence as SplitSize, applied with the new mode.
				_splitSizeMode = value;
				if (m_owner != null && m_owner.m_splits.m_colCount > 1)
				{
					m_owner.m_views.SetSplitSize(this, _splitSize, _splitSizeMode);
					m_owner.m_views.AdjustViewWidths();
					m_owner.m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		///<summary>
		///Controls the caption style for the split
		///</summary>
		[C1Description("Controls the caption style for the split")]
		[C1Category("Styles")]
		public Style CaptionStyle
		{
			get {return m_styleCaption;}
			set {m_styleCaption = value;}
		}

		///<summary>
		///Controls the row style for even numbered rows
		///</summary>
		[C1Description("Controls the row style for even numbered rows")]
		[C1Category("Styles")]
		public Style EvenRowStyle
		{
			get {return m_styleEvenRow;}
			set {m_styleEvenRow = value;}
		}

		[C1Category("Styles")]
		internal Style FilterBarStyle
		{
			get{return m_styleFilterBar;}
			set{m_styleFilterBar = value;}
		}

		///<summary>
		///Controls the footer style for all columns in the split
		///</summary>
		[C1Description("Controls the footer style for all columns in the split")]
		[C1Category("Styles")]
		public Style FooterStyle
		{
			get {return m_styleFooter;}
			set {m_styleFooter = value;}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Category("Styles")]
		public Style GroupStyle
		{
			get {return m_styleGroup;}
			set {m_styleGroup = value;}
		}

		///<summary>
		///Controls the heading style for the split
		///</summary>
		[C1Description("Controls the heading style for the split")]
		[C1Category("Styles")]
		public Style HeadingStyle
		{
			get {return m_styleHeading;}
			set {m_styleHeading = value;}
		}

		///<summary>
		///Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell
		///</summary>
		[C1Description("Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell")]
		[C1Category("Styles")]
		public Style HighLightRowStyle
		{
			get {return m_styleHighLightRow;}
			set {m_styleHighLightRow = value;}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Category("Styles")]
		[Obsolete("This property is obsolete.")]
		public Style InactiveStyle
		{
			get {return m_styleInactive;}
			set {m_styleInactive = value;}
		}

		///<summary>
		///Controls the row style for odd numbered rows
		///</summary>
		[C1Description("Controls the row style for odd numbered rows")]
		[C1Category("Styles")]
		public Style OddRowStyle
		{
			get {return m_styleOddRow;}
			set {m_styleOddRow = value;}
		}

		///<summary>
		///Controls the record selector style for the split
		///</summary>
		[C1Description("Controls the record selector style for the split")]
		[C1Category("Styles")]
		public Style RecordSelectorStyle
		{
			get {return m_styleRecordSelector;}
			set {m_styleRecordSelector = value;}
		}

		///<summary>
		///Controls the selected row/column style for the split
		///</summary>
		[C1Description("Controls the selected row/column style for the split")]
		[C1Category("Styles")]
		public Style SelectedStyle
		{
			get {return m_styleSelected;}
			set {m_styleSelected = value;}
		}

		///<summary>
		///Controls the selected row style for the split
		///</summary>
		[C1Description("Controls the selected row style for the split")]
		[C1Category("Styles")]
		public Style Style
		{
			get {return m_styleNormal;}
			set {m_styleNormal = value;}
		}

		/// <summary>Returns a collection of <see cref="C1DisplayColumn"/> objects.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Returns a collection of C1DisplayColumn objects.")]
		public C1DisplayColumnCollection DisplayColumns
		{
			get {return m_columns;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DisplayColumn))]
		internal virtual C1DisplayColumnCollection internalCols
		{
			get {return m_columns;}
			set {m_columns = value;}
		}
		#endregion

	
		/// <summary>
		/// Adds a conditional style to the split's normal style and repaints the whole split area.
		/// </summary>
		public void AddSellaRex(SellaRexFlag condition, Style style)
		{
			m_styleNormal.addStatusCondition(condition, style);
			Invalidate(ClientRect);
		}
		
		/// <summary>
		/// Like AddSellaRex, but the style is also keyed by a regular expression.
		/// </summary>
		public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
		{
			m_styleNormal.addRegexCondition(condition, regex, style);
			Invalidate(ClientRect);
		}

		public void ClearSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearStatusCondition(condition);
			Invalidate(ClientRect);
		}

		public void ClearRegexSellaRex(SellaRexFlag condition)
		{
			// Passes an empty pattern to clearRegexCondition, then repaints the split.
			m_styleNormal.clearRegexCondition(condition, "");
			Invalidate(ClientRect);
		}

		public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
		{
			m_styleNormal.clearRegexCondition(condition, regex);
			Invalidate(ClientRect);
		}
	}
}
