using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Collections;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Win.C1List.Localization;
using System.Xml.Serialization;

namespace C1.Win.C1List
{
	/// <summary>
	/// The Split object contains an instance of a Data object and allows you to define 
	/// columns sharing the same Data object. The id of this class is Split.
	/// </summary>
	public class Split : ListBase.View
	{
		#region Constructor
		internal Split()
			: base()
		{
		}

		internal Split(ListBase.Frame f)
			: base(f)
		{
		}

		internal Split(ListBase.View other)
			: base(other)
		{
			// The copy shares the scroll groups of the source, so both scroll together.
			m_vertScrollGroup = other.m_vertScrollGroup;
			m_horzScrollGroup = other.m_horzScrollGroup;
		}

		internal Split DesignClone()
		{
			// The design clone copies only the columns, using each column's own DesignClone.
			Split s = new Split();
			int c = m_columns.Count;
			for (int i = 0; i < c; i++)
				s.m_columns.Add(m_columns[i].DesignClone());
			return s;
		}

		internal void SetDesignProp(Split sl)
		{
			int c = m_columns.Count;
			int d = sl.m_columns.Count;
			// Design properties are copied only when the column counts match. Otherwise nothing is
			// copied.
			if (c != d)
				return;
			for (int i = 0; i < c; i++)
				m_columns[i].SetDesignProp(sl.m_columns[i]);
		}
		#endregion

		#region Position and size
		protected override void computeColHeaderArea()
		{
			base.computeColHeaderArea();
			if (FilterBar)
			{
				m_filterRect = m_dataRect;
				// The filter bar's height is the filter font height plus 2 pixels of padding plus
				// the separator strip. For example, a 13-pixel font gives 13 + 2 + 4 = 19. The
				// data area is then moved down and shortened by the same amount, so the bar and
				// the rows never overlap.
				m_filterRect.Height = filterBarStyle.Font.Height + 2 + FILTERSEPHEIGHT;
				m_dataRect.Y += m_filterRect.Height;
				m_dataRect.Height -= m_filterRect.Height;
			}
		}

		protected override Rectangle getHScrollRect()
		{
			Rectangle r = base.getHScrollRect();
			if (FilterBar)
			{
				// The horizontal scroll rectangle is stretched upward by the filter bar height, so
				// it covers the filter bar as well as the data rows.
				r.Y -= m_filterRect.Height;
				r.Height += m_filterRect.Height;
			}
			return r;
		}

		#endregion

		#region Filter

		#region Fields
		internal const int FILTERSEPHEIGHT = 4;
		/// <summary>
		/// Whether to display filter bar.
		/// </summary>
		internal bool m_filterBar;
		/// <summary>
		/// Whether filter mode is active now.
		/// </summary>
		internal bool m_filterActive;
		/// <summary>
		/// filter state before a mouse button down.
		/// </summary>
		internal bool m_wasFilterActive;
		#endregion

		private Style filterBarStyle = null;
		internal Rectangle m_filterRect = Rectangle.Empty;
		internal Size m_childSize = Size.Empty;
		internal Rectangle m_childOccupied = Rectangle.Empty;

		internal Rectangle getFilterEditRect()
		{
			C1DisplayColumn dc = m_columns[m_currentColumn];
			Rectangle r = getFilterTextRect(m_currentColumn);
			r = filterBarStyle.ContentRect(r);
			// Space for the cell's buttons is taken off the editor's width, so the editor does not
			// cover them.
			r.Width -= adjustForButtons(m_currentRow, m_currentColumn, dc.FilterButton, dc.ButtonAlways, true);
			return r;
		}

		/// <summary>
		/// Gets the inner cell rectangle for the filter editor.
		/// </summary>
		/// <param name="col">The column index.</param>
		/// <returns>The rectangle of the filter text cell.</returns>
		protected virtual Rectangle getFilterTextRect(int col)
		{
			Rectangle r = getFilterRect(col);
			// The column divider and the row divider are removed so that the text area sits inside
			// the cell borders.
			r.Width -= m_columns[col].ColumnDivider.Width;
			r.Height -= RowDivider.Width;
			return r;
		}

		/// <summary>
		/// Gets the rectangle for a column of the filter bar. 
		/// Includes cell borders.
		/// </summary>
		/// <param name="col">The column index.</param>
		/// <returns>The column rectangle for the filter bar.</returns>
		protected virtual Rectangle getFilterRect(int col)
		{
			Rectangle r = m_filterRect;
			C1DisplayColumn dc = m_columns[col];
			// The cell's X position is the split's left edge, plus the record selector width, plus
			// the column offset, minus the horizontal scroll offset. For example, 0 + 20 + 150 -
			// 30 = 140. The filter cells therefore scroll together with the data columns.
			r.X = ClientRect.Left + StatusWidth + dc.Left - m_colOffset;
			r.Width = dc.Width + dc.ColumnDivider.Width;
			// When ExtendRightColumn is on and the columns don't fill the data area, the last
			// visible column takes up the gap. For example, a data width of 500 and a column total
			// of 420 make that cell 80 pixels wider.
			if (_bExtendRightCol && m_colTotalWidth < m_dataRect.Width && col == PrevVisibleCol(MaxCols - 1))
				r.Width += m_dataRect.Width - m_colTotalWidth;
			// The bottom FILTERSEPHEIGHT pixels of the bar are left for the raised separator that
			// drawFilter paints above the data rows.
			r.Height -= FILTERSEPHEIGHT;
			return r;
		}

		/// <summary>
		/// This flag is false only while drawFilter runs. renderInnerCell hides the buttons of an
		/// active filter only when the flag is true, so filter cells keep their own buttons.
		/// </summary>
		private bool im = true;	   // This is to suppress painting of filter buttons twice.

		/// <summary>
		/// Draws the filter grid.
		/// </summary>
		private void drawFilter(PaintEventArgs e)
		{
			if (FilterBar && MaxCols > 0)
			{
				// The flag must be cleared before any filter cell is rendered and set again at the
				// end. If the order changes, filter buttons are dropped or painted twice.
				im = false;
				Rectangle r;
				Image buttonPicture;
				for (int j = getLeftCol(); j <= getRightCol(); j++)
				{
					C1DisplayColumn dc = m_columns[j];
					if (dc.Visible)
					{
						// Cell background.
						r = getFilterRect(j);
						Brush bgBrush = new SolidBrush(filterBarStyle.BackColor);
						e.Graphics.FillRectangle(bgBrush, r);
						bgBrush.Dispose();
						// Cell text.
						Style style = filterBarStyle.Clone();
						Rectangle inr = getFilterTextRect(j);
						style.Borders.draw(e.Graphics, inr);
						inr = style.ContentRect(inr);
						// The borders are already drawn around the text rectangle. Turning them
						// off keeps renderInnerCell and Draw from painting them a second time
						// inside the content area.
						style.Borders.BorderType = BorderTypeEnum.None;
						// Only the current column counts as the active filter cell, and only while
						// filter mode is on.
						bool ac = m_filterActive && j == m_currentColumn;
						string s = getFilterText(dc);
						renderInnerCell(e.Graphics, style, ref inr, j, 0,
						s, dc.FilterButton, false, dc.ButtonAlways, ac, dc.m_dataCol.FilterButtonPicture);
						// draw text
						style.Draw(e.Graphics, inr, s);
						// Cell borders.
						drawCellLines(e, r, dc);
					}
				}
				// recordselector
				r = m_filterRect;
				r.X = ClientRect.X;
				r.Width = StatusWidth;
				buttonPicture = (Image)m_owner.m_resources[ImageResourcesEnum.FilterBar];
				m_styleRecordSelector.Draw(e.Graphics, r, buttonPicture);

				// Horizontal lines
				r = m_dataRect;
				// The separator is the FILTERSEPHEIGHT-pixel strip just above the data area, which
				// is the space getFilterRect leaves out.
				r.Y -= FILTERSEPHEIGHT;
				r.Height = FILTERSEPHEIGHT;
				// Without column extension, the separator is cut off at the right edge of the last
				// visible column, so it does not run across the empty area.
				if (!_bExtendRightCol)
				{
					Rectangle rr = getFilterRect(getRightCol());
					if (rr.Right < r.Right)
						r.Width -= r.Right - rr.Right;
				}
				// top
				ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Raised,
					Border3DSide.Top | Border3DSide.Bottom);
				im = true;
			}
		}

		protected override void drawMarquee(PaintEventArgs e)
		{
			// The focus rectangle is drawn only for the view that is current. In filter mode it
			// surrounds the filter text cell, clipped to the filter bar.
			if (_bDrawMarquee && m_owner.m_views.CurrentView == this)
				if (m_filterActive)
				{
					Rectangle marqRect = getFilterTextRect(m_currentColumn);
					marqRect.Intersect(m_filterRect);
					ControlPaint.DrawFocusRectangle(e.Graphics, marqRect);
				}
				else
					base.drawMarquee(e);
		}

		internal override void OnPaint(PaintEventArgs e)
		{
			// The filter bar is painted before the base content.
			drawFilter(e);
			base.OnPaint(e);
		}

		/// <summary>
		/// This method renders the cell in the list. 
		/// When using custom owner draw you should consider overriding this method.
		/// </summary>
		/// <param name="g">The graphics object.</param>
		/// <param name="style">The style.</param>
		/// <param name="r">The rectangle.</param>
		/// <param name="col">The column.</param>
		/// <param name="row">The row.</param>
		/// <param name="val">The value.</param>
		/// <param name="button">The buttons.</param>
		/// <param name="buttonText">
		/// If <b>true</b> the cell is a button and has a text. 
		/// Current implementation of button cell requires rendering the cell twice - 
		/// first to draw the button itself; second to draw the text on top of the button.
		/// </param>
		/// <param name="buttonAlways">Indicates whether the buttons are always displayed or only on the active cell.</param>
		/// <param name="activecell">True if it is an active cell.</param>
		/// <param name="buttonPicture">
		/// The picture to be displayed on the buttons. 
		/// If <b>null</b> the value will be taken from style.
		/// </param>
		/// <returns><b>true</b> if the cell content was rendered.</returns>
		protected override bool renderInnerCell(
			Graphics g, Style style, ref Rectangle r, int col, int row, string val,
			bool button, bool buttonText, bool buttonAlways, bool activecell, Image buttonPicture)
		{
			bool baseretval = false;
			ValueItems vitems = m_columns[col].m_dataCol.ValueItems;
			if (vitems != null)
			{
				if (vitems.Presentation == PresentationEnum.RadioButton ||
					vitems.Presentation == PresentationEnum.CheckBox ||
					vitems.Translate)
				{
					// While filter mode is active, and outside filter painting, buttons are hidden
					// unless the column always shows them.
					if (m_filterActive && im && !buttonAlways)
						button = false;

					string dataval = val;
					// Radio-button columns are drawn from the raw value. Other translated columns
					// are drawn with the display value, and only when that display value is a
					// string.
					if (vitems.Translate && vitems.Presentation != PresentationEnum.RadioButton)
					{
						ValueItem vi = vitems.TranslateValue(dataval);
						if (vi != null && vi.DisplayValue is string)
							dataval = vi.DisplayValue.ToString();
					}

					if (button || buttonText)
					{
						baseretval = base.renderInnerCell(g, style, ref r, col, row, dataval, 
							button, buttonText, buttonAlways, activecell, buttonPicture);
						// if the base class returns true when buttonText=true, 
						// it means it did not really draw a button, so there is no need for second pass.
						if (baseretval && buttonText)
						{
							return true;
						}
					}

					if (vitems.Presentation == PresentationEnum.CheckBox && val == "")
						dataval = "INDETERMINATE";

					vitems.Draw(g, dataval, r, style);
					baseretval = true;
				}
			}

			// The same button rule is applied again for cells that have no value items, or whose
			// value items were not drawn.
			if (m_filterActive && im && !buttonAlways)
				button = false;

			if (!baseretval)
				baseretval = base.renderInnerCell(g, style, ref r, col, row, val, button, buttonText, buttonAlways, activecell, buttonPicture);

			return baseretval;
		}
		#endregion

		#region Merge

		/// <summary>
		/// Determines of the cell contents match specified.
		/// </summary>
		/// <param name="c1">The cell to compare against.</param>
		/// <param name="row">The other row.</param>
		/// <param name="col">The other column.</param>
		/// <returns><b>true</b> if cell contents are the same; otherwise <b>false</b>.</returns>
		private bool isMerge(string c1, int row, int col)
		{
			// Cells match by plain string equality of their data.
			return getData(row, m_columns[col]) == c1;
		}

		/// <summary>
		/// Finds the merge range for a cell.
		/// </summary>
		/// <param name="row">The row of the cell.</param>
		/// <param name="col">The column of the cell.</param>
		/// <returns>The range of rows holding the same content.</returns>
		private CellRange getMergeRange(int row, int col)
		{
			// The range grows upward and downward while the neighbouring cells hold the same
			// string. Upward it stops at the top displayed row. Downward it keeps going while r2
			// is below the last row.
			string s = getData(row, m_columns[col]);
			CellRange cr = new CellRange(row, col);
			while (cr.r1 > getTopRow() && isMerge(s, cr.r1 - 1, col))
				cr.r1--;
			while (cr.r2 < MaxRows - 1 && isMerge(s, cr.r2 + 1, col))
				cr.r2++;
			return cr;
		}

		internal virtual bool IsColMerge(int col)
		{
			// There are no columns in the split
			if (MaxCols == 0)
				return false;
			return m_columns[col].Merge;
		}

		internal override Rectangle getCellRect(int row, int col)
		{
			if (!IsColMerge(col))
				return base.getCellRect (row, col);
			CellRange cr = getMergeRange(row, col);
			Rectangle r1, r2;
			// adjust to the cell on the left
			if (col > 0)
			{
				// The range is clamped to the merge range of the column on the left, so a merged
				// block never spans rows that are split in the column before it.
				CellRange cr0 = getMergeRange(row, col - 1);
				if (cr.r1 < cr0.r1)
					cr.r1 = cr0.r1;
				if (cr.r2 > cr0.r2)
					cr.r2 = cr0.r2;
			}
			// get rectangle
			r1 = base.getCellRect (cr.r1, cr.c1);
			r2 = base.getCellRect (cr.r2, cr.c1);
			// The merged rectangle runs from the first cell to the last cell of the range.
			return Rectangle.Union(r1, r2);
		}
		#endregion
		
		#region ** Current cell

		protected override void setCurrentCell(int row, int col)
		{
			// The old column is captured before the base call changes it, so both the old and the
			// new filter cells can be repainted.
			int oldcol = m_currentColumn;
			base.setCurrentCell(row, col);
			// in filter mode invalidate the vertical filter cell cursor.
			if (oldcol != col)
				if (m_filterActive)
				{
					invalidateFilter(col);
					invalidateFilter(oldcol);
				}
		}
		#endregion

		#region Filter
		/// <summary>
		/// Builds the filter expression for the data source.
		/// </summary>
		private string applyFilter()
		{
			// This builds a conjunction over the visible columns that have filter text. String
			// columns use a prefix Like with quotes doubled, so O'Br becomes Name Like 'O''Br*'.
			// Date columns use #text#. Other types insert the text as it stands.
			string expr = string.Empty;
			for (int i = 0; i < MaxCols; i++)
			{
				C1DisplayColumn display = m_columns[i];
				if (display.Visible)
				{
					C1DataColumn col = display.m_dataCol;
					if (col.FilterText.Length > 0)
					{
						DateTime d = DateTime.MinValue;
						try
						{
							// Text that does not parse as a date or as the column's type adds no
							// term.
							if (col.DataType == typeof(DateTime))
								d = DateTime.Parse(col.FilterText);
							else if (col.DataType != typeof(string))
								Convert.ChangeType(col.FilterText, col.DataType, System.Globalization.CultureInfo.InvariantCulture);
						}
						catch (Exception)
						{
							continue;
						}
						if (expr.Length > 0)
							expr += " AND ";
						if (col.DataType == typeof(string))
							expr += col.DataField + " Like '" + col.FilterText.Replace("'", "''") + "*'";
						else if (col.DataType == typeof(DateTime))
						{
							expr += col.DataField + " = #" + d.ToString(System.Globalization.CultureInfo.InvariantCulture) + "#";
						}
						else
							expr += col.DataField + " = " + col.FilterText;
					}
				}
			}
			return expr;
		}
		
		private void applyColFilter()
		{
			C1DataColumn col = m_columns[m_currentColumn].m_dataCol;
		}

		/// <summary>
		/// Invokes the FilterChanged event.
		/// </summary>
		protected virtual void OnFilterChanged()
		{
			// Listeners are notified before the new expression is built and handed to the owner.
			applyColFilter();
			m_owner.NotifyFilterChange(EventArgs.Empty);
			string expr = applyFilter();
			m_owner.FilterData(expr);
		}

		/// <summary>
		/// Gets the dead area background color to paint the unused area of the component.
		/// This is called from off the view area, so we must find the current split 
		/// and then proceed to get the correct color.	
		/// </summary>
		internal Color DeadAreaBackColor
		{
			get
			{
				return m_owner.m_deadAreaBackColor;
			}
		}

		internal string getFilterText(C1DisplayColumn vc)
		{
			return vc.m_dataCol.FilterText;
		}

		protected override void invalidateCurrentCell()
		{
			// With no columns, m_currentColumn has nothing to index.
			if (m_columns.Count == 0)
				return;
			if (m_filterActive)
				invalidateFilter(m_currentColumn);
			else
				base.invalidateCurrentCell();
		}

		internal void invalidateFilter(int col)
		{
			Rectangle r = getFilterRect(col);
			Invalidate(r);
		}
		#endregion

		#region Mouse and key events
		private void enterFilterMode()
		{
		}

		private void leaveFilterMode()
		{
			// The state is saved before it is cleared, so the next _OnClickCurrent can tell that
			// the click only ended filter mode.
			m_wasFilterActive = m_filterActive;
			if (m_filterActive)
			{
				m_filterActive = false;
				_bDrawMarquee = true;
				invalidateFilter(m_currentColumn);
				InvalidateCell(m_currentRow, m_currentColumn);
			}
		}

		protected virtual bool FilterColumnAt(Point p, out int col)
		{
			return columnAt(p, out col);
		}

		private bool isInFilterBar(Point p, out int col)
		{
			col = -1;
			// col stays -1 when the point is outside the bar, because the column lookup is then
			// skipped.
			return m_filterRect.Contains(p) && FilterColumnAt(p, out col);
		}

		private bool inFilterBar(Point p)
		{
			int col;
			if (isInFilterBar(p, out col) && col == m_currentColumn && m_filterActive)
				return true;
			return false;
		}

		internal override bool _OnClickCurrent(Point p)
		{
			// The saved state is used once: the first click after leaving filter mode does not act
			// as a click on the current cell.
			if (m_wasFilterActive) // when invoking _OnClickCurrent we alternate back
			{					   // correctly from selected state so drop the save state.
				m_wasFilterActive = false;
				return false; // since !m_didEdit and will not switch to display caption.
			}
			return base._OnClickCurrent(p);
		}

		internal override void OnClick(Point p)
		{
			// A click on the active filter cell only clears the row and column selections and
			// keeps filter mode.
			if (m_filterActive && inFilterBar(p))
			{
				_deselectAll();
				m_colSelectionHandler.UnSelectAll();
				return;
			}
			int newcol;
			// A click on another filter cell moves the current column to that cell, leaving and
			// re-entering filter mode around the move.
			if (isInFilterBar(p, out newcol))
			{
				leaveFilterMode();
				setCurrentColumn(newcol);
				enterFilterMode();
				return;
			}
			leaveFilterMode();
			base.OnClick(p);
		}

		internal override void keyDown()
		{
			if (FilterBar && m_filterActive)
			{
				// Down from the filter bar goes to the top displayed row and ends filter mode.
				SetCurrentRow(getTopRow());
				leaveFilterMode();
			}
			else
				base.keyDown();
		}

		protected override void keyUp()
		{
			// Up or Page Up on row 0 goes to the filter bar instead of scrolling.
			if (FilterBar && !m_filterActive && m_currentRow == 0)
				enterFilterMode();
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

		protected override void keyPgDown()
		{
			base.keyPgDown();
			// Filter mode ends after paging down.
			leaveFilterMode();
		}

		protected override void keyPgUp()
		{
			if (FilterBar && !m_filterActive && m_currentRow == 0)
				enterFilterMode();
			else
				base.keyPgUp();
		}

		/// <summary>
		/// Sets the data in a cell, also translating if that is enabled.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="vc">The display column.</param>
		/// <param name="val">The value.</param>
		/// <returns>The result of the base implementation.</returns>
		internal override bool setData(int row, C1DisplayColumn vc, string val)
		{
			C1DataColumn dc = vc.m_dataCol;
			// With translation on, the typed display value is turned back into the stored value
			// before it is written.
			if (dc.ValueItems.Translate)
				val = dc.ValueItems.getValue(val);
			return base.setData(row, vc, val);
		}
		#endregion

		internal void OnLayoutChanged()
		{
			if (m_owner != null)
			{
				m_owner.m_views.OnSizeChanged();
				Invalidate();
			}
		}

		protected override string getEditData(int row, C1DisplayColumn dc)
		{
			string ss = base.getEditData (row, dc);
			ValueItems vi = dc.m_dataCol.ValueItems;	
			// Translation for editing applies only when value items exist. The display value
			// replaces the raw text only when it is a string.
			if (vi != null && vi.Translate && vi.Values.Count > 0)
			{
				ValueItem v = vi.TranslateValue(ss);
				if (v != null && v.DisplayValue.GetType() == typeof(string))
					return v.DisplayValue.ToString();
			}
			return ss;
		}

		/// <summary>
		/// Gets or sets the size of the split.
		/// </summary>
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

		#region Properties

		/// <summary>
		/// Retrieves the height (vertical splits) or the width (horizontal splits).
		/// Use SplitSize to set the height/width.
		/// </summary>
		public int Height
		{
			get
			{
				return ClientRect.Height;
			}

			set
			{
				// The height changes only when the owner has more than one row of splits.
				// Otherwise the setter does nothing.
				if (m_owner != null && m_owner.m_splits.RowCount > 1)
				{
					int rows = m_owner.m_splits.RowCount;
					int cols = m_owner.m_splits.ColCount;
					for (int i = 0; i < rows; ++i)
						for (int j = 0; j < cols; ++j)
							if (this == m_owner.m_splits[i, j])
							{
								m_owner.resizeVerticalView(i, value);
								return;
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

		/// <summary>
		/// Controls whether the cells within a split can receive focus.  
		/// Default is true.  Setting this property to false prevents 
		/// the user from seeing a focused edited cell.
		/// </summary>
		[C1Description("Split.AllowFocus", "Allows/disallows cells within a split to receive focus.")]
		[DefaultValue(true)]
		[XmlAttribute]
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
		/// Controls whether the user can drag a column to reorder it within a split.
		/// </summary>
		[C1Description("Split.AllowColMove", "Enables interactive column movement for all columns in a split.")]
		[XmlAttribute]
		[DefaultValue(true)]
		public bool AllowColMove
		{
			get
			{
				return _bAllowColMove;
			}
			set
			{
				_bAllowColMove = value;
			}
		}

		/// <summary>
		/// Controls whether the user can select a column in the split.
		/// </summary>
		[C1Description("Split.AllowColSelect", "Enables/disables interactive column selection for all columns in a split.")]
		[DefaultValue(true)]
		[XmlAttribute]
		public bool AllowColSelect
		{
			get
			{
				return m_allowColSelect;
			}
			set
			{
				m_allowColSelect = value;
			}
		}

		/// <summary>
		/// Controls whether the user can select a row in the split.
		/// </summary>
		[C1Description("Split.AllowRowSelect", "Enables interactive row selection for all columns in a split.")]
		[DefaultValue(true)]
		[XmlAttribute]
		internal bool AllowRowSelect
		{
			get
			{
				return m_allowRowSelect;
			}
			set
			{
				m_allowRowSelect = value;
			}
		}

		/// <summary>
		/// Sets or retrieves the name of the split.
		/// </summary>
		[C1Description("Split.Name", "Sets or retrieves the name of the split.")]
		[XmlAttribute]
		public string Name
		{
			get
			{
				// An empty user name falls back to the internal name. Assigning the internal name
				// does not store it as a user name.
				if (m_name.Length > 0)
					return m_name;
				return m_internalName;
			}
			set
			{
				if (value != m_internalName)
					m_name = value;
			}
		}

		/// <summary>
		/// Controls whether the user can resize the rows in the split.
		/// </summary>
		[C1Description("Split.AllowRowSizing", "Enables interactive row resizing.")]
		[DefaultValue(RowSizingEnum.AllRows)]
		[XmlAttribute]
		public RowSizingEnum AllowRowSizing
		{
			get
			{
				return getRowSizing();
			}
			set
			{
				if (value != _allowRowSizing)
				{
					_allowRowSizing = value;
					_allowRowSizeDirt = true;
				}
			}
		}

		/// <summary>
		/// Controls whether the user can resize the splits horizontally.
		/// </summary>
		[C1Description("Split.AllowHorizontalSizing", "Specifies if a user is allowed to resize horizontal splits.")]
		[DefaultValue(true)]
		[XmlAttribute]
		public bool AllowHorizontalSizing
		{
			get
			{
				return _bAllowHorzSizing;
			}
			set
			{
				_bAllowHorzSizing = value;
			}
		}

		/// <summary>
		/// Controls whether the user can resize the splits vertically.
		/// </summary>
		[C1Description("Split.AllowVerticalSizing", "Specifies if a user is allowed to resize vertical splits.")]
		[DefaultValue(true)]
		[XmlAttribute]
		public bool AllowVerticalSizing
		{
			get
			{
				return _bAllowVertSizing;
			}
			set
			{
				_bAllowVertSizing = value;
			}
		}

		/// <summary>
		/// Controls whether the EvenRow/OddRow styles are applied for the split.
		/// </summary>
		[C1Description("Split.AlternatingRowStyle", "Controls whether the EvenRow/OddRow styles are applied for the grid.")]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool AlternatingRowStyle
		{
			get
			{
				return _bAlternatingRows;
			}
			set
			{
				_bAlternatingRows = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Sets or retrieves the splits caption text.
		/// </summary>
		[C1Description("Split.Caption", "Sets or retrieves the splits caption text.")]
		[DefaultValue("")]
		public string Caption
		{
			get
			{
				return _strCaption;
			}
			set
			{
				_strCaption = value;
				OnSize();
				Invalidate();
			}
		}

		/// <summary>
		/// Sets or retrieves the height of the caption.
		/// </summary>
		[C1Description("Split.CaptionHeight", "Sets or retrieves the height of the caption.")]
		[XmlAttribute]
		public int CaptionHeight
		{
			get
			{
				return _nCaptionHeight;
			}
			set
			{
				
				// Negative values throw. Zero means the default of caption font height + 4, so a
				// 13-pixel font gives 17.
				if (value < 0)
					throw new ArgumentOutOfRangeException(Strings.ValueGreaterZeroIsValid);
				if (_nCaptionHeight != value)
				{
					if (value == 0)
						_nCaptionHeight = m_styleCaption.Font.Height + 4;
					else
						_nCaptionHeight = value;
					OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The height is serialized only when it differs from font height + 4, or always when the
		/// caption style has no font.
		/// </summary>
		public bool ShouldSerializeCaptionHeight()
		{
			bool retValue = true;

			if (m_styleCaption != null && m_styleCaption.Font != null)
				retValue = _nCaptionHeight != m_styleCaption.Font.Height + 4;

			return retValue;

		}

		public void ResetCaptionHeight()
		{
			if (m_styleCaption != null && m_styleCaption.Font != null)
				_nCaptionHeight = m_styleCaption.Font.Height + 4;
		}


		/// <summary>
		/// Controls whether the column headings are displayed.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		internal bool ColumnHeaders
		{
			get
			{
				return _bShowColHeaders;
			}
			set
			{
				if (value != _bShowColHeaders)
				{
					_bShowColHeaders = value;
					OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the height of the column captions.
		/// </summary>
		[C1Description("Split.ColumnCaptionHeight", "Sets or retrieves the height of the column captions.")]
		[XmlAttribute]
		public int ColumnCaptionHeight
		{
			get
			{
				return _nColHeaderHeight;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("Value can not be less than zero.");
				if (_nColHeaderHeight != value)
				{
					// Zero means heading font height + 4.
					if (value == 0)
						_nColHeaderHeight = m_styleHeading.Font.Height + 4;
					else
						_nColHeaderHeight = value;
					OnSize();
					Invalidate();
				}
			}
		}

		public bool ShouldSerializeColumnCaptionHeight()
		{
			bool retValue = true;

			if (m_styleHeading != null && m_styleHeading.Font != null)
				retValue = _nColHeaderHeight != m_styleHeading.Font.Height + 4;

			return retValue;

		}

		public void ResetColumnCaptionHeight()
		{
			if (m_styleHeading != null && m_styleHeading.Font != null)
				_nColHeaderHeight = m_styleHeading.Font.Height + 4;
		}

		/// <summary>
		/// Controls whether the column footers are displayed.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(false)]
		internal bool ColumnFooters
		{
			get
			{
				return _bShowColFooters;
			}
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


		/// <summary>
		/// Gets or sets the height of the column footers.
		/// </summary>
		[C1Description("Split.ColumnFooterHeight", "Sets or retrieves the height of the column footers.")]
		[XmlAttribute]
		public int ColumnFooterHeight
		{
			get
			{
				return _nColFooterHeight;
			}
			set
			{
				if (_nColFooterHeight != value)
				{
					// Zero means footer font height + 4.
					if (value == 0)
						_nColFooterHeight = m_styleFooter.Font.Height + 4;
					else
						_nColFooterHeight = value;
					OnSize();
					Invalidate();
				}
			}
		}

		public bool ShouldSerializeColumnFooterHeight()
		{
			bool retValue = true;

			if (m_styleFooter != null && m_styleFooter.Font != null)
				retValue = _nColFooterHeight != m_styleFooter.Font.Height + 4;

			return retValue;

		}

		public void ResetColumnFooterHeight()
		{
			if (m_styleFooter != null && m_styleFooter.Font != null)
				_nColFooterHeight = m_styleFooter.Font.Height + 4;
		}

		/// <summary>
		/// Gets or sets a value indicating the visiblity of the current cell in a split.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Split.CurrentCellVisible", "Gets or sets a value indicating the visibility of the current cell in a split.")]
		[Browsable(false)]
		public bool CurrentCellVisible
		{
			get
			{
				// Only the column range is checked. Setting the value to false does nothing.
				return m_currentColumn >= getLeftCol() && m_currentColumn <= getRightCol();
			}
			set
			{
				if (value)
					makeColumnVisible(m_currentColumn);
			}
		}

		/// <summary>
		/// Controls whether the rightmost column in a split extends to fill unused area of the split.
		/// </summary>
		[C1Description("Split.ExtendRightColumn", "Enables/disables extension of the rightmost column to fill unused area of the split.")]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool ExtendRightColumn
		{
			get
			{
				return _bExtendRightCol;
			}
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

		/// <summary>
		/// Controls whether the FetchRowStyle is fired when a user scrolls up and down the split.
		/// </summary>
		[C1Description("Split.FetchRowStyles", "Controls whether the FetchRowStyle event will be fired")]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool FetchRowStyles
		{
			get
			{
				return _bFetchRowStyle;
			}
			set
			{
				_bFetchRowStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a filter editor is active.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool FilterActive
		{
			get
			{
				return m_filterActive;
			}
			set
			{
				// This takes effect only when the value changes and the filter bar is shown.
				if (m_filterActive != value && FilterBar)
				{
					if (value)
						enterFilterMode();
					else
						leaveFilterMode();
				}
			}
		}

		/// <summary>
		/// Enables or Disable filter bar.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(false)]
		internal virtual bool FilterBar
		{
			get
			{
				return m_filterBar;
			}
			set
			{
				// Turning the bar on or off changes the layout, so the sizes are recomputed before
				// the repaint.
				m_filterBar = value;
				OnSize();
				Invalidate();
			}
		}

		/// <summary>
		/// The record number of the first row displayed at the top of the split.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int FirstRow
		{
			get
			{
				return getTopRow();
			}
			set
			{
				SetTopRow(value);
			}
		}

		/// <summary>
		/// Contains a collection of C1DisplayColumn objects that represent columns
		/// with the group type column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DisplayColumnCollection GroupColumns
		{
			get { return m_groupList; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DisplayColumn))]
		[Util.Xml.Serialization.TypeSerialization(Util.Xml.Serialization.TypeSerialization.FullName)]
		internal C1DisplayColumnCollection internalGroups
		{
			get
			{
				return m_groupList;
			}
			set
			{
				m_groupList = value;
			}
		}

		/// <summary>
		/// Gets or Sets the column number of the column that is displayed left of the split.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get
			{
				return getLeftCol();
			}
			set
			{
				SetLeftColumn(value);
			}
		}

		/// <summary>
		/// Gets or Sets the Marquee style for the currently active cell or row.
		/// </summary>
		[XmlAttribute]
		internal MarqueeEnum MarqueeStyle
		{
			get
			{
				return _marquee;
			}

			set
			{
				if (_marquee != value)
				{
					MarqueeEnum marq = _marquee;
					_marquee = value;
					// The row that was highlighted before is repainted so the old highlight is
					// removed.
					if (marq == MarqueeEnum.HighlightRow)
										RefreshRow(m_currentRow);
					// Repaint current cell/row
					invalidateCurrentCell();
				}
			}
		}

		[DefaultValue(false)]
		[XmlAttribute]
		internal bool Locked
		{
			get
			{
				return m_locked;
			}
			set
			{
				m_locked = value;
			}
		}

		/// <summary>
		/// The width of the record selector displayed at the beginning of each row. 
		/// When the record selector is visible you can use the mouse to select or 
		/// unselect the whole column.
		/// </summary>
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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

		/// <summary>
		/// Synchronizes vertical scrolling between splits.
		/// </summary>
		[XmlAttribute]
		[C1Description("Split.VerticalScrollGroup", "Synchronizes vertical scrolling between splits.")]
		[C1Category("Scrolling")]
		public int VerticalScrollGroup
		{
			get
			{
				return m_vertScrollGroup;
			}
			set
			{
				m_vertScrollGroup = value;
				OnLayoutChanged();
			}
		}

		/// <summary>
		/// Synchronizes horizontal scrolling between splits.
		/// </summary>
		[XmlAttribute]
		[C1Description("Split.HorizontalScrollGroup", "Synchronizes horizontal scrolling between splits.")]
		[C1Category("Scrolling")]
		public int HorizontalScrollGroup
		{
			get
			{
				return m_horzScrollGroup;
			}
			set
			{
				m_horzScrollGroup = value;
				OnLayoutChanged();
			}
		}


		/// <summary>
		/// Sets or retrieves how columns size when the split is resized.
		/// </summary>
		[Browsable(false)]
		[C1Description("Split.SpringMode", "Sets or retrieves how columns size when the split is resized.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]
		[DefaultValue(false)]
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
		/// The vertical scroll bar.
		/// </summary>
		[C1Description("Split.VScrollBar", "Vertical Scroll Bar.")]
		[C1Category("Scrolling")]
		public C1.Win.C1List.Util.VBar VScrollBar
		{
			get { return m_vertSB; }
			set
			{
				// The existing bar keeps its identity. Only its Width and Style are copied from
				// the value, and a null value is ignored.
				if (value != null && m_vertSB != null)
				{
					m_vertSB.Width = value.Width;
					m_vertSB.Style = value.Style;
				}
			}
		}

		/// <summary>
		/// The horizontal scroll bar.
		/// </summary>
		[C1Description("Split.HScrollBar", "Horizontal Scroll Bar.")]
		[C1Category("Scrolling")]
		public C1.Win.C1List.Util.HBar HScrollBar
		{
			get { return m_horzSB; }
			set
			{
				// Only Height and Style are copied into the existing bar.
				if (value != null && m_horzSB != null)
				{
					m_horzSB.Height = value.Height;
					m_horzSB.Style = value.Style;
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the size of a split.
		/// </summary>
		[C1Description("Split.SplitSize", "Sets or retrieves the size of a split.")]
		[DefaultValue(1)]
		public int SplitSize
		{
			get
			{
				return _splitSize;
			}
			set
			{
				// The size is always stored, but it is applied to the views only when the owner
				// has more than one split column.
				_splitSize = value;
				if (m_owner != null
					&& m_owner.m_splits.m_colCount > 1)
				{
					m_owner.m_views.SetSplitSize(this, _splitSize,
						_splitSizeMode);
					m_owner.m_views.AdjustViewWidths();
					m_owner.m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines how the SplitSize property is used to determine the actual 
		/// size of a split.
		/// </summary>
		[C1Description("Split.SplitSizeMode", "Determines how the SplitSize property is used to determine the actual size of a split.")]
		[DefaultValue(SizeModeEnum.Scalable)]
		public SizeModeEnum SplitSizeMode
		{
			get
			{
				return _splitSizeMode;
			}
			set
			{
				// The mode is always stored, but it is applied only when there is more than one
				// split column.
				_splitSizeMode = value;
				if (m_owner != null
					&& m_owner.m_splits.m_colCount > 1)
				{
					m_owner.m_views.SetSplitSize(this, _splitSize,
						_splitSizeMode);
					m_owner.m_views.AdjustViewWidths();
					m_owner.m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Controls the caption style for the split
		/// </summary>
		[C1Description("Split.CaptionStyle", "Controls the caption style for the split")]
		[C1Category("Styles")]
		public Style CaptionStyle
		{
			get { return m_styleCaption; }
			set { m_styleCaption = value; }
		}

		/// <summary>
		/// Controls the row style for even numbered rows
		/// </summary>
		[C1Description("Split.EvenRowStyle", "Controls the row style for even numbered rows")]
		[C1Category("Styles")]
		public Style EvenRowStyle
		{
			get { return m_styleEvenRow; }
			set { m_styleEvenRow = value; }
		}

		/// <summary>
		/// Filter bar style
		/// </summary>
		[C1Category("Styles")]
		internal Style FilterBarStyle
		{
			get { return filterBarStyle; }
			set { filterBarStyle = value; }
		}

		/// <summary>
		/// Controls the footer style for all columns in the split
		/// </summary>
		[C1Description("Split.FooterStyle", "Controls the footer style for all columns in the split")]
		[C1Category("Styles")]
		public Style FooterStyle
		{
			get { return m_styleFooter; }
			set { m_styleFooter = value; }
		}

		/// <summary>
		/// Controls the group style for all columns in the split
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[C1Category("Styles")]
		public Style GroupStyle
		{
			get { return m_styleGroup; }
			set { m_styleGroup = value; }
		}

		/// <summary>
		/// Controls the heading style for the split
		/// </summary>
		[C1Description("Split.HeadingStyle", "Controls the heading style for the split")]
		[C1Category("Styles")]
		public Style HeadingStyle
		{
			get { return m_styleHeading; }
			set { m_styleHeading = value; }
		}

		/// <summary>
		/// Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell.
		/// </summary>
		[C1Description("Split.HighLightRowStyle", "Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell")]
		[C1Category("Styles")]
		public Style HighLightRowStyle
		{
			get { return m_styleHighLightRow; }
			set { m_styleHighLightRow = value; }
		}

		/// <summary>
		/// Controls the inactive selected row style for the split
		/// </summary>
		[Obsolete("This property is obsolete.")]
		[C1Category("Styles")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Style InactiveStyle
		{
			get { return m_styleInactive; }
			set {m_styleInactive = value; }
		}

		/// <summary>
		/// Controls the row style for odd numbered rows
		/// </summary>
		[C1Description("Split.OddRowStyle", "Controls the row style for odd numbered rows")]
		[C1Category("Styles")]
		public Style OddRowStyle
		{
			get {return m_styleOddRow; }
			set { m_styleOddRow = value; }
		}

		/// <summary>
		/// Controls the record selector style for the split
		/// </summary>
		[C1Description("Split.RecordSelectorStyle", "Controls the record selector style for the split")]
		[C1Category("Styles")]
		public Style RecordSelectorStyle
		{
			get { return m_styleRecordSelector; }
			set { m_styleRecordSelector = value; }
		}

		/// <summary>
		/// Controls the selected row/column style for the split
		/// </summary>
		[C1Description("Split.SelectedStyle", "Controls the selected row/column style for the split")]
		[C1Category("Styles")]
		public Style SelectedStyle
		{
			get { return m_styleSelected; }
			set { m_styleSelected = value; }
		}

		/// <summary>
		/// Controls the selected row style for the split
		/// </summary>
		[C1Description("Split.Style", "Controls the selected row style for the split")]
		[C1Category("Styles")]
		public Style Style
		{
			get { return m_styleNormal; }
			set { m_styleNormal = value; }
		}

		/// <summary>
		/// Returns a collection of C1DisplayColumn objects.
		/// </summary>
		[C1Description("Split.DisplayColumns", "Returns a collection of C1DisplayColumn objects.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DisplayColumnCollection DisplayColumns
		{
			get { return m_columns; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DisplayColumn))]
		internal virtual C1DisplayColumnCollection internalCols
		{
			get
			{
				return m_columns;
			}
			set
			{
				m_columns = value;
			}
		}

		#endregion

		#region Conditions

		public void AddSellaRex(SellaRexFlag condition, Style style)
		{
			m_styleNormal.addStatusCondition(condition, style);
			// Adding or clearing a condition repaints the whole split so the new styles show.
			Invalidate(ClientRect);
		}

		public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
		{
			m_styleNormal.addRegexCondition(condition, regex, style);
			Invalidate(ClientRect);
		}


		/// <summary>
		/// Clear condition
		/// </summary>
		/// <param name="condition"></param>
		public void ClearSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearStatusCondition(condition);
			Invalidate(ClientRect);
		}

		/// <summary>
		/// Clear condition
		/// </summary>
		/// <param name="condition"></param>
		public void ClearRegexSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearRegexCondition(condition, "");
			Invalidate(ClientRect);
		}

		public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
		{
			m_styleNormal.clearRegexCondition(condition, regex);
			Invalidate(ClientRect);
		}

		#endregion

		#region CellRange
		/// <summary>
		/// An inclusive block of cells from (r1, c1) to (r2, c2). The single-cell constructor sets
		/// both corners to the same cell.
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
				return r1 == r2 && c1 == c2;
			}
		}
		#endregion
	}
}
