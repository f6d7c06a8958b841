/*
 * Extends the list view with a filter row under the column headers and exposes the split's public
 * settings. computeColHeaderArea reserves that row as FilterRect and moves ky down by its height.
 * getFilterRect and getFilterTextRect turn FilterRect into per-column rectangles, which are used
 * for painting, hit testing, the focus rectangle and redrawing a single filter cell. Mouse and key
 * overrides move in and out of filter editing, and filterJustClosed tells ConsumeMouseDown to skip
 * one mouse-down after editing ends. OnFilterChanged joins each column's FilterData into one
 * ADO.NET-style row filter string and passes it to kq.ic. Most property setters store a base-class
 * field and then call AO and BR.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using C1.Win.C1List.Design;
using C1.Util;
using C1.Util.Localization;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Win;
using C1.Win.C1List.Util.Xml.Serialization;

#pragma warning disable 1572,1573,1591

// 1573: MonoDevelop complaining of missing comments on parameters.


namespace C1.Win.C1List
{
    /// <include file='ApiDocs/Split.xml' path='docs/class[@name="Split"]/*' />
    public class Split : C1.Win.C1List.ListBase.View
    {
        /// <summary>
        /// Vertical gap in pixels at the bottom of the filter row. getFilterRect takes it off each
        /// cell's height, and PaintFilterBar draws a raised strip of this height just above ky.
        /// </summary>
        internal const int FilterPadding = 4;

        /// <summary>
        /// Full-width band of the filter row. computeColHeaderArea sets it, and it stays
        /// Rectangle.Empty while FilterBar is off. FilterHitTest uses it as the hit area and
        /// drawMarquee uses it as the clip.
        /// </summary>
        internal Rectangle FilterRect = Rectangle.Empty;

        /// <summary>
        /// Backing store for FilterBar. Its setter writes here and then calls AO and BR.
        /// </summary>
        internal bool FilterBarShown = false;

        /// <summary>
        /// True while a filter cell is in edit mode. It changes how painting, marquee drawing,
        /// invalidation, clicks, cancel and key handling behave.
        /// </summary>
        internal bool FilterEditActive = false;

        /// <summary>
        /// Holds the value FilterEditActive had when ExitFilterEdit last ran. ConsumeMouseDown
        /// clears it and returns false once, so the mouse-down that closed editing is not handled
        /// again.
        /// </summary>
        internal bool filterJustClosed = false;

        /// <summary>
        /// Style used for filter cells. computeColHeaderArea reads its Font whenever FilterBar is
        /// on, so it must be set before the filter bar is shown.
        /// </summary>
        private C1.Win.C1List.Style filterStyle = null;

        private bool suppressFilterInit = true;

        internal Size FilterSize = Size.Empty;

        internal Rectangle FilterBounds = Rectangle.Empty;

        /// <summary>
        /// False only while PaintFilterBar runs. renderInnerCell uses it so that hiding buttons
        /// during filter editing applies to grid cells and not to filter cells.
        /// </summary>
        private bool drawingGridCells = true;

        internal Split()
        {
        }

        internal Split(C1.Win.C1List.ListBase.Frame f) : base(f)
        {
        }

        /// <summary>
        /// The base constructor runs first. nx and ny are then copied from the other view; these
        /// are the fields behind VerticalScrollGroup and HorizontalScrollGroup.
        /// </summary>
        internal Split(C1.Win.C1List.ListBase.View other) : base(other)
        {
            this.nx = other.nx;
            this.ny = other.ny;
        }

        /// <summary>
        /// Builds a new Split with the parameterless constructor and fills it with a Copy() of each
        /// column, in order. This method carries over only the column list; it assigns no other
        /// state of this split.
        /// </summary>
        internal Split Clone()
        {
            Split split = new Split();
            int count = this.kt.Count;

            for (int i = 0; i < count; i++)
            {
                split.kt.AddColumn(kt[i].Copy());
            }

            return split;
        }

        /// <summary>
        /// Copies column state pairwise by index. If the two splits hold a different number of
        /// columns, it returns without changing anything, so no column is paired with the wrong
        /// one.
        /// </summary>
        internal void CopyColumnsFrom(Split split) // copy current column states from another split
        {
            int mycount = this.kt.Count;
            int othercount = split.kt.Count;

            if (mycount != othercount)
            {
                return;
            }

            for (int i = 0; i < mycount; i++)
            {
                this.kt[i].CopyFrom(split.kt[i]);
            }
        }

        /// <summary>
        /// The base class lays out the header area first; when the filter bar is on, the filter row
        /// is then cut from the top of ky. For example, if the filter font height is 13, FilterRect
        /// is 13 + 2 + 4 = 19 pixels tall, ky.Y moves down 19 and ky.Height shrinks by 19.
        /// </summary>
        protected override void computeColHeaderArea()
        {
            base.computeColHeaderArea();
            if (this.FilterBar)
            {
                FilterRect = this.ky;
                FilterRect.Height = filterStyle.Font.Height + 2 + 4;
                this.ky.Y += FilterRect.Height;
                this.ky.Height -= FilterRect.Height;
            }
        }

        /// <summary>
        /// The base scroll rectangle is stretched upward by the filter row's height, so the
        /// rectangle also covers the filter row that computeColHeaderArea took from ky.
        /// </summary>
        protected override System.Drawing.Rectangle getHScrollRect()
        {
            Rectangle result = base.getHScrollRect();
            if (this.FilterBar)
            {
                result.Y -= this.FilterRect.Height;
                result.Height += this.FilterRect.Height;
            }

            return result;
        }

        /// <summary>
        /// Gives the editing area for the current filter cell, column nr. It starts from the filter
        /// text rectangle, takes the filter style's content rectangle, and then removes the width
        /// that qm returns for that column's FlagC and FlagA settings.
        /// </summary>
        internal Rectangle GetFilterEditBounds()
        {
            C1DisplayColumn c = this.kt[nr];
            Rectangle r = getFilterTextRect(nr);
            r = filterStyle.GetContentRect(r);
            r.Width -= this.qm(this.nl, this.nr, c.FlagC, c.FlagA, true);
            return r;
        }

        /// <summary>
        /// Removes the column divider thickness from the width and bca.bcy from the height, so the
        /// text area sits inside the divider lines that drawCellLines draws around the cell.
        /// </summary>
        protected virtual Rectangle getFilterTextRect(int col)
        {
            Rectangle rd = this.getFilterRect(col);
            rd.Width -= this.kt[col].ColumnDivider.bcy;
            rd.Height -= this.bca.bcy;
            return rd;
        }

        /// <summary>
        /// Places the filter cell horizontally in the same way as the column: client left + bbq +
        /// the column's LocationX − ns, with the column width plus its divider as the width.
        /// Vertically it takes FilterRect minus FilterPadding; for example, a 19-pixel FilterRect
        /// gives a 15-pixel cell.
        /// </summary>
        protected virtual Rectangle getFilterRect(int col)
        {
            Rectangle result = this.FilterRect;
            C1DisplayColumn c1DisplayColumn = this.kt[col];

            result.X = this.ClientRect.Left + this.bbq + c1DisplayColumn.LocationX - this.ns;
            result.Width = c1DisplayColumn.Width + c1DisplayColumn.ColumnDivider.bcy; // DisplayWidth
            // When ExtendRightColumn (mz) is set and nt is less than ky.Width, the column that
            // rr(bbp − 1) returns gets the leftover width. For example, ky.Width 500 and nt 420
            // make that cell 80 pixels wider.
            if (this.mz && this.nt < this.ky.Width)
            {
                if (col == this.rr(this.bbp - 1))
                {
                    result.Width += ky.Width - this.nt;
                }
            }

            result.Height -= FilterPadding;
            return result;
        }

        /// <summary>
        /// Paints the filter row only when FilterBar is on and bbp is above zero. It draws each
        /// visible column between C8() and C9(), then the filter image in the left strip, then the
        /// raised padding strip.
        /// </summary>
        private void PaintFilterBar(PaintEventArgs e)
        {
            if (FilterBar && this.bbp > 0)
            {
                // Set to false so renderInnerCell does not hide buttons in filter cells; it is set
                // back to true at the end of this block.
                drawingGridCells = false;

                // paint all cells:
                Rectangle rd;
                int i;
                C1DisplayColumn c;
                Brush b;
                Style s;
                Rectangle r;
                bool activecell;
                string val;

                for (i = this.C8(); i <= this.C9(); i++)
                {
                    c = this.kt[i];
                    if (c.Visible)
                    {
                        // Fills the whole cell rectangle, padding excluded, with the filter
                        // background before anything else is drawn on it.
                        rd = getFilterRect(i);
                        b = new SolidBrush(filterStyle.BackColor);
                        e.Graphics.FillRectangle(b, rd);
                        b.Dispose();

                        // The borders are drawn on the text rectangle before the content rectangle
                        // is taken. BorderType is then set to None on s, the style used for the
                        // rest of this cell's drawing.
                        s = filterStyle.Clone2();
                        r = getFilterTextRect(i);
                        s.Borders.S4(e.Graphics, r);
                        r = s.GetContentRect(r);
                        s.Borders.BorderType = BorderTypeEnum.None;

                        // Only the cell in column nr is drawn as active, and only while filter
                        // editing is on.
                        activecell = FilterEditActive && i == nr;
                        val = this.GetFilterText(c);

                        renderInnerCell(e.Graphics, s,
                            ref r, i, 0, val, c.FlagC, false, c.FlagA, activecell, c.dataColumn.FooterImage);

                        s.DrawTextDefault(e.Graphics, r, val);

                        drawCellLines(e, rd, c);
                    }
                }

                // The strip of width bbq at the left of the filter row is the same offset that
                // getFilterRect adds before the first column. It shows the image that kq.ei holds
                // under ListColumnKind.Filter, drawn with the record selector style lm.
                rd = this.FilterRect;
                rd.X = ClientRect.X;
                rd.Width = bbq;
                Image img = (Image)kq.ei[ListColumnKind.Filter];
                lm.DrawImageDefault(e.Graphics, rd, img);

                // Builds a strip of FilterPadding height just above ky, which is the bottom gap
                // left in the filter row. Without ExtendRightColumn the strip is cut at the right
                // edge of the last visible filter cell, so it does not run past the columns.
                rd = ky;
                rd.Y -= FilterPadding;
                rd.Height = FilterPadding;
                if (!mz)
                {
                    Rectangle fr = getFilterRect(C9());
                    if (fr.Right < rd.Right)
                        rd.Width -= rd.Right - fr.Right;
                }
                ControlPaint.DrawBorder3D(e.Graphics, rd, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Bottom);
                drawingGridCells = true;
            }
        }

        /// <summary>
        /// Draws nothing unless li is set and this split equals kq.ZX.bdo. During filter editing,
        /// the focus rectangle is drawn around the current filter text area, clipped to FilterRect;
        /// otherwise the base marquee is used.
        /// </summary>
        protected override void drawMarquee(PaintEventArgs e)
        {
            if (li && kq.ZX.bdo == this)
            {
                if (FilterEditActive)
                {
                    Rectangle r = getFilterTextRect(nr);
                    r.Intersect(FilterRect);
                    ControlPaint.DrawFocusRectangle(e.Graphics, r);
                }
                else
                {
                    base.drawMarquee(e);
                }
            }
        }

        /// <summary>
        /// The filter row is painted before the base content.
        /// </summary>
        internal override void OnPaint(PaintEventArgs e)
        {
            PaintFilterBar(e);
            base.OnPaint(e);
        }

        /// <summary>
        /// For columns whose ValueItems use radio buttons, check boxes or translation, value-item
        /// drawing takes over from the base renderer. All other columns go through the base
        /// renderer, with buttons hidden in grid cells during filter editing unless buttonAlways is
        /// set.
        /// </summary>
        protected override bool renderInnerCell(Graphics g, Style style,
            ref Rectangle r, int col, int row, string val, bool button, bool buttonText, bool buttonAlways, bool activecell, Image buttonPicture)
        {
            bool btexrendered = false;

            C1DataColumn dc = this.kt[col].dataColumn;
            ValueItems vi = dc.ValueItems;
            if (vi != null)
            {
                if (vi.Presentation == PresentationEnum.RadioButton ||
                    vi.Presentation == PresentationEnum.CheckBox ||
                    vi.Translate)
                {
                    // Hides buttons in grid cells while a filter cell is being edited.
                    // drawingGridCells is false while PaintFilterBar runs, so filter cells keep
                    // their buttons.
                    if (FilterEditActive && drawingGridCells && !buttonAlways) button = false;

                    if (button || buttonText)
                    {
                        string cap = val;
                        // With translation on, the caption becomes the matching item's
                        // DisplayValue, but only when that DisplayValue is a string. Otherwise the
                        // raw value is shown.
                        if (vi.Translate)
                        {
                            ValueItem it = vi.FindItem(cap);
                            if (it != null && it.DisplayValue is string)
                                cap = it.DisplayValue.ToString();
                        }
                        btexrendered = base.renderInnerCell(g, style, ref r, col, row, cap,
                            button, buttonText, buttonAlways, activecell, buttonPicture);
                        if (btexrendered)
                        {
                            // When the base renderer has drawn a button that includes text,
                            // nothing else is drawn for this cell.
                            if (buttonText) return true;
                        }
                    }
                    // An empty check-box value is replaced with the literal text INDETERMINATE
                    // before it reaches DrawItem.
                    if (vi.Presentation == PresentationEnum.CheckBox && val == "")
                        val = "INDETERMINATE";
                    // This branch always reports the cell as rendered once DrawItem has run.
                    vi.DrawItem(g, val, r, style);
                    btexrendered = true;
                    return btexrendered;
                }
            }

            if (FilterEditActive && drawingGridCells && !buttonAlways) button = false;

            btexrendered = base.renderInnerCell(g, style, ref r, col, row, val,
                button, buttonText, buttonAlways, activecell, buttonPicture);

            return btexrendered;
        }

        /// <summary>
        /// Compares val with the text that AA returns for the given row in column col.
        /// </summary>
        private bool IsSameCellText(string val, int row, int col)
        {
            string temp = this.AA(row, this.kt[col]);

            return temp == val;
        }

        /// <summary>
        /// A rectangular block of cells given by inclusive start and end rows and columns. A
        /// single-cell range has equal start and end values.
        /// </summary>
        internal struct CellRange // cell range in a spanned cell
        {
            // top and left boundaries of the range
            public int StartRow;
            public int StartCol;
            // bottom and right boundaries of the range
            public int EndRow;
            public int EndCol;

            /// <summary>
            /// Creates a range of one cell, with both corners at (row, col).
            /// </summary>
            public CellRange(int row, int col)
            {
                this.StartRow = this.EndRow = row;
                this.StartCol = this.EndCol = col;
            }

            public CellRange(int row1, int col1, int row2, int col2)
            {
                StartRow = row1;
                StartCol = col1;
                EndRow = row2;
                EndCol = col2;
            }

            public bool IsSingleCell() // returns true if the range contains a single cell
            {
                return (StartRow == EndRow && StartCol == EndCol);
            }
        }

        /// <summary>
        /// Grows a one-cell range up and down while neighbouring rows in the same column show the
        /// same text. It stops at CB() at the top and at MaxRows at the bottom. For example, if
        /// rows 3–6 all read "A" and row 5 is asked for, the range is rows 3–6. Columns are never
        /// widened here.
        /// </summary>
        private Split.CellRange GetCellGroupRange(int row, int col)
        {
            string cell = this.AA(row, this.kt[col]);
            Split.CellRange result = new CellRange(row, col);
            while (result.StartRow > this.CB() && this.IsSameCellText(cell, result.StartRow - 1, col))
            {
                result.StartRow--;
            }

            while (result.EndRow < this.MaxRows && this.IsSameCellText(cell, result.EndRow + 1, col))
            {
                result.EndRow++;
            }

            return result;
        }

        /// <summary>
        /// Returns false when bbp is zero; otherwise the result is the Hidden value of column col.
        /// </summary>
        internal virtual bool CanFilterColumn(int col)
        {
            if (this.bbp == 0)
            {
                return false;
            }

            return this.kt[col].Hidden;
        }

        /// <summary>
        /// Only for columns where CanFilterColumn is true, a cell's rectangle covers its run of
        /// equal text. That run is then limited to the run of the column to its left. For example,
        /// col 2 with run 3–8 and col 1 with run 5–6 gives rows 5–6. The result joins the base
        /// rectangles of the first and last rows.
        /// </summary>
        internal override Rectangle GetMergedCellRect(int row, int col)
        {
            if (!this.CanFilterColumn(col))
            {
                return base.GetMergedCellRect(row, col);
            }

            Split.CellRange visibleCellGroupRange = this.GetCellGroupRange(row, col);
            if (col > 0)
            {
                Split.CellRange visibleCellGroupRange2 = this.GetCellGroupRange(row, col - 1);
                if (visibleCellGroupRange.StartRow < visibleCellGroupRange2.StartRow)
                {
                    visibleCellGroupRange.StartRow = visibleCellGroupRange2.StartRow;
                }

                if (visibleCellGroupRange.EndRow > visibleCellGroupRange2.EndRow)
                {
                    visibleCellGroupRange.EndRow = visibleCellGroupRange2.EndRow;
                }
            }

            Rectangle rect = base.GetMergedCellRect(visibleCellGroupRange.StartRow, visibleCellGroupRange.StartCol);
            Rectangle rect2 = base.GetMergedCellRect(visibleCellGroupRange.EndRow, visibleCellGroupRange.StartCol);
            return Rectangle.Union(rect, rect2);
        }

        /// <summary>
        /// nr is read before the base call changes it. During filter editing, both the newly chosen
        /// and the old filter cells are redrawn when the column changes.
        /// </summary>
        protected override void setCurrentCell(int row, int col)
        {
            int oldcol = nr;
            base.setCurrentCell(row, col);
            if (oldcol != col && this.FilterEditActive)
            {
                InvalidateFilterCell(col);
                InvalidateFilterCell(oldcol);
            }
        }

        /// <summary>
        /// Joins a clause for each visible column, among the first bbp, that has non-empty
        /// FilterData, with " AND " between clauses. A value that does not parse as the column's
        /// type leaves that column out instead of throwing.
        /// </summary>
        private string BuildFilterExpression()
        {
            string filter = string.Empty;
            for (int j = 0; j < this.bbp; j++)
            {
                C1DisplayColumn c = this.kt[j];
                if (c.Visible)
                {
                    C1DataColumn dc = c.dataColumn;
                    string v = dc.FilterData;

                    // Parsing happens before the separator is added, so a skipped column never
                    // leaves a dangling " AND ".
                    if (v.Length > 0)
                    {
                        DateTime d = DateTime.MinValue;
                        if (dc.ColumnType == typeof(System.DateTime))
                        {
                            try { d = DateTime.Parse(dc.FilterData); }
                            catch { continue; }
                        }
                        else if (dc.ColumnType != typeof(string))
                        {
                            try { Convert.ChangeType(dc.FilterData, dc.ColumnType, CultureInfo.InvariantCulture); }
                            catch { continue; }
                        }
                        if (filter.Length > 0) filter += " AND ";
                        // String columns get a prefix match with quotes doubled; for example, O'B
                        // on column Name gives Name Like 'O''B*'. Dates are written in invariant
                        // format between # signs. Other types are written as typed after the
                        // ChangeType check, for example Age = 12.
                        if (dc.ColumnType == typeof(string))
                            filter += dc.DataField + " Like '" + dc.FilterData.Replace("'", "''") + "*'";
                        else if (dc.ColumnType == typeof(System.DateTime))
                            filter += dc.DataField + " = #" + d.ToString(CultureInfo.InvariantCulture) + "#"; // #7/01/2003#
                        else filter += dc.DataField + " = " + dc.FilterData; // 12
                    }
                }
            }

            return filter;
        }

        private void ApplyFilterValue()
        {
            C1DisplayColumn dc = this.kt[nr];
            C1DataColumn dcol = dc.dataColumn;
        }

        /// <summary>
        /// Runs ApplyFilterValue, then calls kq.kl with empty event args, and only after that
        /// builds the expression and hands it to kq.ic. This order means kl runs before the new
        /// filter is passed on.
        /// </summary>
        protected virtual void OnFilterChanged()
        {
            this.ApplyFilterValue();
            this.kq.kl(EventArgs.Empty);
            string newfilter = this.BuildFilterExpression();
            this.kq.ic(newfilter);
        }

        internal Color ViewBackColor
        {
            get { return this.kq.ZV; }
        }

        internal string GetFilterText(C1DisplayColumn dc)
        {
            return dc.dataColumn.FilterData;
        }

        /// <summary>
        /// Returns at once when there are no columns, since getFilterRect would index into an empty
        /// column list. During filter editing only the current filter cell is redrawn; otherwise
        /// the base behaviour is used.
        /// </summary>
        protected override void invalidateCurrentCell()
        {
            if (this.kt.Count == 0)
            {
                return;
            }

            if (this.FilterEditActive)
            {
                InvalidateFilterCell(nr);
            }
            else
            {
                base.invalidateCurrentCell();
            }
        }

        /// <summary>
        /// Passes the column's filter cell rectangle to BT, the same call the SellaRex methods make
        /// for the whole client rectangle.
        /// </summary>
        internal void InvalidateFilterCell(int col)
        {
            Rectangle r = this.getFilterRect(col);
            this.BT(r);
        }

        private void EnterFilterEdit()
        {
            this.suppressFilterInit = true;
            this.suppressFilterInit = false;
        }

        /// <summary>
        /// Records in filterJustClosed whether editing was active, so ConsumeMouseDown can drop the
        /// next mouse-down. When editing was active, it turns editing off, sets li, redraws the
        /// filter cell and calls sm for the current nl and nr.
        /// </summary>
        private void ExitFilterEdit()
        {
            this.filterJustClosed = FilterEditActive; // to prevent another mouseup event
            if (this.FilterEditActive)
            {
                this.FilterEditActive = false;
                this.li = true;
                this.InvalidateFilterCell(nr);
                this.sm(this.nl, this.nr);
            }
        }

        /// <summary>
        /// Finds the column under p with C8(p, out col); derived classes can override this mapping.
        /// </summary>
        protected virtual bool FilterColumnAt(Point p, out int col)
        {
            return C8(p, out col);
        }

        /// <summary>
        /// Returns false with col set to −1 for any point outside FilterRect. Only points inside it
        /// are mapped to a column.
        /// </summary>
        private bool FilterHitTest(Point p, out int col)
        {
            col = -1;
            if (!this.FilterRect.Contains(p))
            {
                return false;
            }

            return this.FilterColumnAt(p, out col);
        }

        /// <summary>
        /// True only when p lands on the filter cell in column nr while filter editing is on.
        /// </summary>
        private bool IsActiveFilterCell(Point p)
        {
            int col;
            if (this.FilterHitTest(p, out col))
            {
                if (col == nr && this.FilterEditActive)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Drops exactly one mouse-down after filter editing closes, clearing the flag as it does
        /// so. Later mouse-downs go to the base handler.
        /// </summary>
        internal override bool ConsumeMouseDown(Point p)
        {
            if (this.filterJustClosed)
            {
                this.filterJustClosed = false;
                return false;
            }
            else
            {
                return base.ConsumeMouseDown(p);
            }
        }

        /// <summary>
        /// Clicks do nothing when AllowFocus is off. A click on the active filter cell calls B0 and
        /// then nc.DC. A click on any other filter cell closes editing, moves to that column with
        /// sx and reopens editing. A click outside the filter row closes editing before normal
        /// handling.
        /// </summary>
        internal override void HandleMouseClick(Point pt)
        {
            if (!AllowFocus)
            {
                return;
            }

            if (FilterEditActive && this.IsActiveFilterCell(pt))
            {
                B0();
                nc.DC();
            }
            else
            {
                int col;
                if (this.FilterHitTest(pt, out col))
                {
                    // suppressFilterInit is true for the whole switch to the new filter column and
                    // is cleared only after EnterFilterEdit returns.
                    suppressFilterInit = true;

                    this.ExitFilterEdit();

                    this.sx(col);
                    this.EnterFilterEdit();
                    suppressFilterInit = false;
                }
                else
                {
                    this.ExitFilterEdit();
                    base.HandleMouseClick(pt);
                }
            }
        }

        /// <summary>
        /// While a filter cell is being edited, cancel calls CB with the current CB() value and
        /// then leaves filter editing. In every other case it uses the base cancel.
        /// </summary>
        internal override void CancelEdit()
        {
            if (FilterBar && FilterEditActive)
            {
                this.CB(CB());
                this.ExitFilterEdit();
            }
            else
            {
                base.CancelEdit();
            }
        }

        /// <summary>
        /// With the filter bar shown, pressing Up when nl is 0 enters filter editing instead of
        /// moving.
        /// </summary>
        protected override void keyUp()
        {
            if (FilterBar && !FilterEditActive && nl == 0)
            {
                this.EnterFilterEdit();
            }
            else
            {
                base.keyUp();
            }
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
        /// The base page-down runs first, then filter editing is closed.
        /// </summary>
        protected override void keyPgDown()
        {
            base.keyPgDown();
            this.ExitFilterEdit();
        }

        /// <summary>
        /// Same rule as keyUp: with the filter bar shown, Page Up when nl is 0 enters filter
        /// editing instead of paging.
        /// </summary>
        protected override void keyPgUp()
        {
            if (FilterBar && !FilterEditActive && nl == 0)
            {
                this.EnterFilterEdit();
            }
            else
            {
                base.keyPgUp();
            }
        }

        /// <summary>
        /// Translating columns turn the typed display text back into its stored value with
        /// GetValueFromDisplay before the base class handles it. This is the reverse of the mapping
        /// that getEditData applies.
        /// </summary>
        internal override bool TranslateCellText(int row, C1DisplayColumn dc, string val)
        {
            C1DataColumn ccd = dc.dataColumn;
            if (ccd.ValueItems.Translate)
            {
                val = ccd.ValueItems.GetValueFromDisplay(val);
            }
            return base.TranslateCellText(row, dc, val);
        }

        /// <summary>
        /// Does nothing until kq is set. Otherwise it calls kq.ZX.G6 and then BR; both scroll group
        /// setters call it after storing their value.
        /// </summary>
        internal void SyncScrollGroups()
        {
            if (this.kq != null)
            {
                this.kq.ZX.G6();

                BR();
            }
        }

        /// <summary>
        /// When ValueItems translate and contain at least one item, the edit text becomes the
        /// matching item's DisplayValue, provided that value is a string. Otherwise the base edit
        /// data is returned unchanged.
        /// </summary>
        protected override string getEditData(int row, C1DisplayColumn dc)
        {
            string data = base.getEditData(row, dc);

            ValueItems vi = dc.dataColumn.ValueItems;
            if (vi != null && vi.Translate && vi.Values.Count > 0)
            {
                ValueItem li = vi.FindItem(data);
                if (li != null && li.DisplayValue.GetType() == typeof(System.String))
                {
                    return li.DisplayValue.ToString();
                }
            }

            return data;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        internal override System.Drawing.Rectangle ClientRect
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return base.ClientRect;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                base.ClientRect = value;
            }
        }

        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="Height"]/*' />
        public int Height
        {
            // Reports the client rectangle height. The setter works only when kq exists and kq.da
            // has more than one row; it looks for this split by reference in kq.da.
            get { return ClientRect.Height; }
            set
            {
                if (kq != null && kq.da.RowCount > 1)
                {
                    int rows = kq.da.RowCount;
                    int cols = kq.da.ColCount;
                    for (int i = 0; i < rows; i++)
                    {
                        for (int j = 0; j < cols; j++)
                        {
                            // On a match, hb gets the row index i and the new value. Setting i to
                            // rows and breaking ends both loops, so only the first match is used.
                            if (this == kq.da[i, j])
                            {
                                kq.hb(i, value);
                                i = rows;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="BorderSide"]/*' />
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        internal override System.Windows.Forms.Border3DSide BorderSide
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return base.BorderSide; }
            [System.Diagnostics.DebuggerStepThrough]
            set { base.BorderSide = value; }
        }

        [XmlAttribute, DefaultValue(true)]
        [C1Description("Allows/disallows cells within a split to receive focus.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AllowFocus"]/*' />
        public bool AllowFocus
        {
            get { return oe; }
            set { oe = value; }
        }

        [XmlAttribute, DefaultValue(true)]
        [C1Description("Enables interactive column movement for all columns in a split.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AllowColMove"]/*' />
        public bool AllowColMove
        {
            get { return mt; }
            set { mt = value; }
        }

        [XmlAttribute, DefaultValue(true)]
        [C1Description("Enables/disables interactive column selection for all columns in a split.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AllowColSelect"]/*' />
        public bool AllowColSelect
        {
            get { return na; }
            set { na = value; }
        }

        [XmlAttribute, DefaultValue(true)]
        [C1Description("Enables interactive row selection for all columns in a split.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AllowRowSelect"]/*' />
        internal bool AllowRowSelect
        {
            get { return nb; }
            set { nb = value; }
        }

        [XmlAttribute]
        [C1Description("Sets or retrieves the name of the split.")]
        public string Name
        {
            // Returns la when it is non-empty and falls back to lb otherwise. The setter stores
            // into la only values that differ from lb.
            get { return la.Length > 0 ? la : lb; }
            set
            {
                if (value != lb) la = value;
            }
        }

        [XmlAttribute, DefaultValue(RowSizingEnum.AllRows)]
        [C1Description("Enables interactive row resizing.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AllowRowSizing"]/*' />
        public RowSizingEnum AllowRowSizing
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return mp; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // mq is set only when the value actually changes; assigning the same value leaves
                // mq as it was.
                if (value != mp)
                {
                    mp = value;
                    mq = true;
                }
            }
        }

        [XmlAttribute, DefaultValue(true)]
        [C1Description("Specifies if a user is allowed to resize horizontal splits.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AllowHorizontalSizing"]/*' />
        public bool AllowHorizontalSizing
        {
            get { return mx; }
            set { mx = value; }
        }

        [XmlAttribute, DefaultValue(true)]
        [C1Description("Specifies if a user is allowed to resize vertical splits.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AllowVerticalSizing"]/*' />
        public bool AllowVerticalSizing
        {
            get { return my; }
            set { my = value; }
        }

        [XmlAttribute, DefaultValue(false)]
        [C1Description("Controls whether the EvenRow/OddRow styles are applied for the grid.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="AlternatingRowStyle"]/*' />
        public bool AlternatingRowStyle
        {
            get { return ly; }
            set
            {
                // BR runs after every assignment, even when the value is unchanged.
                ly = value;
                BR();
            }
        }

        [DefaultValue("")]
        [C1Description("Sets or retrieves the splits caption text.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="Caption"]/*' />
        public string Caption
        {
            get { return le; }
            set
            {
                le = value;
                AO();
                BR();
            }
        }

        [XmlAttribute]
        [C1Description("Sets or retrieves the height of the caption.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="CaptionHeight"]/*' />
        public int CaptionHeight
        {
            // Negative values throw. Zero means automatic size: the caption style font height plus
            // 4, so a 13-pixel font gives 17. AO and BR run only when the stored height changes.
            get { return lf; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(Strings.GetString("Value greater than or equal to zero is valid."));
                }

                // The comparison uses the raw value, so assigning 0 when lf already holds the
                // automatic height still recalculates it and calls AO and BR.
                if (lf != value)
                {
                    if (value == 0)
                    {
                        lf = ll.Font.Height + 2 * 2;
                    }
                    else
                    {
                        lf = value;
                    }
                    AO();
                    BR();
                }
            }
        }

        [XmlAttribute]
        [DefaultValue(true)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="ColumnCaption"]/*' />
        internal bool CaptionVisible
        {
            get { return lc; }
            set
            {
                if (value != lc)
                {
                    lc = value;
                    AO();
                    BR();
                }
            }
        }

        [XmlAttribute]
        [C1Description("Sets or retrieves the height of the column captions.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="ColumnCaptionHeight"]/*' />
        public int ColumnCaptionHeight
        {
            // Same rules as CaptionHeight: negative values throw, and 0 becomes the CaptionStyle
            // (ll) font height plus 4.
            get { return ld; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Value can not be less than zero.");
                }

                if (ld != value)
                {
                    if (value == 0)
                    {
                        ld = ll.Font.Height + 2 * 2;
                    }
                    else
                    {
                        ld = value;
                    }

                    AO();
                    BR();
                }
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="ColumnFooters"]/*' />
        internal bool ShowColumnFooters
        {
            get { return lg; }
            set
            {
                if (lg != value)
                {
                    lg = value;
                    AO();
                    BR();
                }
            }
        }

        [XmlAttribute]
        [C1Description("Sets or retrieves the height of the column footers.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="ColumnFooterHeight"]/*' />
        public int ColumnFooterHeight
        {
            // Zero becomes the footer style (ln) font height plus 4; any other value is stored as
            // given. AO and BR run only on change.
            get { return lh; }
            set
            {
                if (lh != value)
                {
                    if (value == 0)
                    {
                        lh = ln.Font.Height + 2 * 2;
                    }
                    else
                    {
                        lh = value;
                    }

                    AO();
                    BR();
                }
            }
        }

        [C1Description("Gets or sets a value indicating the visibility of the current cell in a split.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="CurrentCellVisible"]/*' />
        public bool CurrentCellVisible
        {
            // True when nr lies between C8() and C9(), inclusive, which are the same bounds
            // PaintFilterBar walks. Setting true calls sw(nr); setting false does nothing.
            [System.Diagnostics.DebuggerStepThrough]
            get { return nr >= C8() && nr <= C9(); }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                if (value)
                {
                    sw(nr);
                }
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        [C1Description("Enables/disables extension of the rightmost column to fill unused area of the split.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="ExtendRightColumn"]/*' />
        public bool ExtendRightColumn
        {
            // Only a real change stores the value and calls AO and BR; getFilterRect and
            // PaintFilterBar read this flag as mz.
            get { return mz; }
            set
            {
                if (mz != value)
                {
                    mz = value;
                    AO();
                    BR();
                }
            }
        }

        [XmlAttribute]
        [C1Description("Controls whether the FetchRowStyle event will be fired")]
        [DefaultValue(false)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="FetchRowStyles"]/*' />
        public bool FetchRowStyles
        {
            get { return lz; }
            set { lz = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal bool FilterEditing
        {
            // Changes take effect only when FilterBar is on and the value differs from the current
            // state. Otherwise the assignment is ignored.
            get { return FilterEditActive; }
            set
            {
                if (FilterEditActive != value && FilterBar)
                {
                    if (value)
                        this.EnterFilterEdit();
                    else
                        this.ExitFilterEdit();
                }
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        internal virtual bool FilterBar
        {
            // AO and BR run on every assignment, so the filter row is laid out again even when the
            // value is unchanged.
            get { return FilterBarShown; }
            set
            {
                FilterBarShown = value;
                AO();
                BR();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="FirstRow"]/*' />
        public int FirstRow
        {
            get { return CB(); }
            set { rl(value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="GroupColumns"]/*' />
        public C1DisplayColumnCollection GroupColumns
        {
            get { return ku; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(C1DisplayColumn))]
        [TypeSerialization(global::C1.Win.C1List.Util.Xml.Serialization.TypeSerialization.FullName)]
        internal C1DisplayColumnCollection SerializedColumns
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ku; }
            [System.Diagnostics.DebuggerStepThrough]
            set { ku = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="LeftCol"]/*' />
        public int LeftCol
        {
            get { return C8(); }
            set { ru(value); }
        }

        [XmlAttribute]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="MarqueeStyle"]/*' />
        internal ListCellPart MarqueeMode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lj; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // When the previous mode was EditCell, AF is called for nl before the current cell
                // is redrawn.
                if (lj != value)
                {
                    ListCellPart old = lj;

                    lj = value;
                    if (old == ListCellPart.EditCell)
                    {
                        AF(nl);
                    }
                    this.invalidateCurrentCell();
                }
            }
        }

        [XmlAttribute]
        [DefaultValue(false)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="ScrollTips"]/*' />
        internal bool KeepCurrentCell
        {
            get { return od; }
            set { od = value; }
        }

        [XmlAttribute]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="RecordSelectSize"]/*' />
        internal virtual int DefRecSelWidth
        {
            // The getter returns the system vertical scroll bar width; the setter writes mc.
            get { return SystemInformation.VerticalScrollBarWidth; }
            set { mc = value; }
        }

        [XmlAttribute]
        [C1Description("Synchronizes vertical scrolling between splits.")]
        [C1Category("Scrolling")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="VScrollGroup"]/*' />
        public int VerticalScrollGroup
        {
            get { return nx; }
            // Stores the group number in nx and calls SyncScrollGroups. HorizontalScrollGroup does
            // the same with ny.
            set
            {
                nx = value;
                this.SyncScrollGroups();
            }
        }

        [XmlAttribute]
        [C1Description("Synchronizes horizontal scrolling between splits.")]
        [C1Category("Scrolling")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="HScrollGroup"]/*' />
        public int HorizontalScrollGroup
        {
            get { return ny; }
            set
            {
                ny = value;
                this.SyncScrollGroups();
            }
        }

        [XmlAttribute, DefaultValue(false)]
        [C1Description("Sets or retrieves how columns size when the split is resized.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="SpringMode"]/*' />
        public bool SpringMode
        {
            get { return mu; }
            set
            {
                mu = value;
            }
        }

        [C1Description("Vertical Scroll Bar.")]
        [C1Category("Scrolling")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="VScrollBar"]/*' />
        public C1.Win.C1List.Util.VBar VScrollBar
        {
            get { return nv; }
            // Copies Width and Style from the given bar onto the bar already held in nv; the held
            // object itself is kept. A null value, or a missing nv, leaves it untouched.
            set
            {
                if (value != null && nv != null)
                {
                    nv.Width = value.Width;
                    nv.Style = value.Style;
                }
            }
        }

        [C1Description("Horizontal Scroll Bar.")]
        [C1Category("Scrolling")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="HScrollBar"]/*' />
        public C1.Win.C1List.Util.HBar HScrollBar
        {
            get { return nw; }
            // Copies Height and Style onto the existing nw, in the same way as VScrollBar.
            set
            {
                if (value != null && nw != null)
                {
                    nw.Height = value.Height;
                    nw.Style = value.Style;
                }
            }
        }

        [DefaultValue(1)]
        [C1Description("Sets or retrieves the size of a split.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="SplitSize"]/*' />
        public int SplitSize
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return mv; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The size is always stored. Only when kq exists and kq.da.aaq is above 1 are the
                // layout calls made: G8 with this split, mv and mw, then G3, then G6, then BR.
                mv = value;
                if (kq != null && kq.da.aaq > 1)
                {
                    kq.ZX.G8(this, mv, mw);
                    kq.ZX.G3();
                    kq.ZX.G6();
                    BR();
                }
            }
        }

        [DefaultValue(SizeModeEnum.Scalable)]
        [C1Description("Determines how the SplitSize property is used to determine the actual size of a split.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="SplitSizeMode"]/*' />
        public SizeModeEnum SplitSizeMode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return mw; }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Same sequence as SplitSize, run after mw is stored.
                mw = value;
                if (kq != null && kq.da.aaq > 1)
                {
                    kq.ZX.G8(this, mv, mw);
                    kq.ZX.G3();
                    kq.ZX.G6();
                    BR();
                }
            }
        }

        [C1Category("Styles")]
        [C1Description("Controls the caption style for the split")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="CaptionStyle"]/*' />
        public C1.Win.C1List.Style CaptionStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ll; }
            [System.Diagnostics.DebuggerStepThrough]
            set { ll = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls the row style for even numbered rows")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="EvenRowStyle"]/*' />
        public C1.Win.C1List.Style EvenRowStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ls; }
            [System.Diagnostics.DebuggerStepThrough]
            set { ls = value; }
        }

        [C1Category("Styles")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="FilterStyle"]/*' />
        internal C1.Win.C1List.Style FilterStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return filterStyle; }
            [System.Diagnostics.DebuggerStepThrough]
            set { filterStyle = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls the footer style for all columns in the split")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="FooterStyle"]/*' />
        public C1.Win.C1List.Style FooterStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return ln; }
            [System.Diagnostics.DebuggerStepThrough]
            set { ln = value; }
        }

        [C1Category("Styles")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="GroupStyle"]/*' />
        public C1.Win.C1List.Style GroupStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lu; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lu = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls the heading style for the split")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="HeadingStyle"]/*' />
        public C1.Win.C1List.Style HeadingStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lo; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lo = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="HighLightRowStyle"]/*' />
        public C1.Win.C1List.Style HighLightRowStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lr; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lr = value; }
        }

        [C1Category("Styles")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This property was obsoleted in build 66.")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="InactiveStyle"]/*' />
        public C1.Win.C1List.Style InactiveStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lp; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lp = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls the row style for odd numbered rows")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="OddRowStyle"]/*' />
        public C1.Win.C1List.Style OddRowStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lt; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lt = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls the record selector style for the split")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="RecordSelectorStyle"]/*' />
        public C1.Win.C1List.Style RecordSelectorStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lm; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lm = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls the selected row/column style for the split")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="SelectedStyle"]/*' />
        public C1.Win.C1List.Style SelectedStyle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lq; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lq = value; }
        }

        [C1Category("Styles")]
        [C1Description("Controls the selected row style for the split")]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="Style"]/*' />
        public C1.Win.C1List.Style Style
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return lk; }
            [System.Diagnostics.DebuggerStepThrough]
            set { lk = value; }
        }

        [C1Description("Returns a collection of C1DisplayColumn objects.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        /// <include file='ApiDocs/Split.xml' path='docs/property[@name="DisplayColumns"]/*' />
        public C1DisplayColumnCollection DisplayColumns
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return kt; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(C1DisplayColumn))]
        internal virtual C1DisplayColumnCollection internalCols
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return kt; }
            [System.Diagnostics.DebuggerStepThrough]
            set { kt = value; }
        }

        /// <include file='ApiDocs/Split.xml' path='docs/method[@name="AddSellaRex"]/*' />
        public void AddSellaRex(SellaRexFlag condition, Style style)
        {
            this.lk.AddCellCondition(condition, style);
            this.BT(this.ClientRect);
        }

        /// <include file='ApiDocs/Split.xml' path='docs/method[@name="AddRegexSellaRex"]/*' />
        public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
        {
            this.lk.AddNamedCondition(condition, regex, style);
            this.BT(this.ClientRect);
        }

        /// <include file='ApiDocs/Split.xml' path='docs/method[@name="ClearSellaRex"]/*' />
        public void ClearSellaRex(SellaRexFlag condition)
        {
            this.lk.RemoveCondition(condition);
            this.BT(this.ClientRect);
        }

        /// <include file='ApiDocs/Split.xml' path='docs/method[@name="ClearRegexSellaRex(C1.Win.C1List.SellaRexFlag)"]/*' />
        public void ClearRegexSellaRex(SellaRexFlag condition)
        {
            this.lk.RemoveNamedCondition(condition, "");
            this.BT(this.ClientRect);
        }

        /// <include file='ApiDocs/Split.xml' path='docs/method[@name="ClearRegexSellaRex(C1.Win.C1List.SellaRexFlag,System.String)"]/*' />
        public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
        {
            this.lk.RemoveNamedCondition(condition, regex);
            this.BT(this.ClientRect);
        }
    }
}
