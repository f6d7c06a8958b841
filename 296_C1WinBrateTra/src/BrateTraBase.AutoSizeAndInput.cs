using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.MultiRow;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Util.BaseControls;
using System.Linq;
using C1.Util.Localization;
using C1.Win.BrateTra.Filter;
using C1.Win.BrateTra.FormatConditions;


namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents the base class for the <see cref="BrateTra"/> and <see cref="C1List"/> classes.
    /// </summary>
    public abstract partial class BrateTraBase
    {

        internal Rectangle GetCheckRect(int row, int col, Style s, Rectangle rc)
        {
            // The check box rectangle is what is left after the tree indent, glyph icons and
            // format icon are cut from the cell. In right-to-left layout the left edge stays put
            // and only the width shrinks.
            int indent = _gridModel.Tree.GetCellIndent(row, col);
            // The indent is only taken off cells wider than the minimum glyph size, so very narrow
            // cells keep their full width.
            if (indent > 0 && rc.Width > c_minimumGlyphImageSize)
            {
                if (!Rtl)
                    rc.X += indent;
                rc.Width -= indent;
            }

            Image downIcon = null;
            Image upIcon = null;
            Image columnDragAndMove = null;
            Image formatConditionsIcon = null;
            Image rowFilterIcon = null;
            Image columnPickerIcon = null;
            if (GetCellGlyphs(row, col, rc, out downIcon, out upIcon, out columnDragAndMove, out formatConditionsIcon, out rowFilterIcon, out columnPickerIcon))
            {
                // The down glyph sits on the left and pushes the start right; the others only
                // narrow the rectangle from the right.
                if (downIcon != null) // tree in use
                {
                    rc.X += downIcon.Width;
                    rc.Width -= downIcon.Width;
                }
                if (upIcon != null)
                    rc.Width -= upIcon.Width;
                if (rowFilterIcon != null)
                    rc.Width -= rowFilterIcon.Width;
                // When the sort position is shown at the top (set directly, or Auto with filtering
                // or pinning on), the drag-and-move glyph is not drawn, so no room is kept for it.
                bool topPosition = ShowSortPosition == ShowSortPositionEnum.Top ||
                                   (ShowSortPosition == ShowSortPositionEnum.Auto && (AllowFiltering || _allowPinning != AllowPinEnum.None));
                bool columnDragAndMoveDisplayed = columnDragAndMove != null && !topPosition;
                if (columnDragAndMoveDisplayed)
                    rc.Width -= columnDragAndMove.Width;
                // In right-to-left layout the drag-and-move glyph sits on the left, so the start
                // moves right as well.
                if (columnDragAndMoveDisplayed && Rtl)
                {
                    rc.X += columnDragAndMove.Width;
                }
                // The format conditions icon is only subtracted in left-to-right layout.
                if (formatConditionsIcon != null && !Rtl)
                {
                    rc.Width -= formatConditionsIcon.Width;
                }
            }


            int wFormat = GetFormatIconWidth(row, col, rc);
            if (wFormat != 0)
            {
                if (!Rtl)
                    rc.X += wFormat;
                rc.Width -= wFormat;
            }

            // Border and then padding are removed before the check glyph is placed, so the check
            // lines up with the cell content area.
            rc = ((Border)s.GetAttribute("Border")).InnerRect(rc, Rtl);

            // The Checked glyph is used only for its size; every check state is positioned the
            // same way.
            GlyphEnum g = GlyphEnum.Checked; 
            Image img = Glyphs[g];
            Image resultImg = ScaleImage(img, s);
            System.Drawing.Printing.Margins pd = (System.Drawing.Printing.Margins)s.GetAttribute("Padding");
            rc = StyleContext.InnerRect(rc, pd, Rtl);

            return s.GetImageRectangle(rc, resultImg, null);
        }

        #region AutoSize for BrateTra


        /// <summary>
		/// Changes the size of the columns f(row1, col1, row2, col2) to fit the largest entry in each column.
		/// </summary>
		/// <param name="topRow">Top row of the range to use when auto sizing.</param>
		/// <param name="leftCol">Left column of the range to use when auto sizing.</param>
		/// <param name="bottomRow">Bottom row of the range to use when auto sizing.</param>
		/// <param name="rightCol">Right column of the range to use when auto sizing.</param>
		/// <param name="extraSpace">Extra space (in pixels) to add to each column when auto sizing.</param>
		/// <param name="flags">An <see cref="AutoSizeFlags"/> enumeration value that specifies AutoSize options.</param>
		public virtual void AutoSizeCols(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
		{
			try
			{
				BeginUpdate();
				using(Graphics g = CreateGraphics())
				{
					AutoSizeCols(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
				}
			}
			finally { EndUpdate(); }
		}
		/// <summary>
		/// Changes the size of the columns to fit the largest entry in each column.
		/// Parameters are set relatively automatically.
		/// </summary>
		public virtual void AutoSizeCols()
		{
            AutoSizeCols(4);
		}
		/// <summary>
		/// Changes the size of the specified range of columns to fit the largest entry in each column.
		/// Autosize will use all rows in the grid to determine the column width.
		/// </summary>
		/// <param name="leftCol">First column of the range of columns to resize.</param>
		/// <param name="rightCol">Last column of the range of columns to resize.</param>
		/// <param name="extraSpace">Extra space (in pixels) to add to each column as it is sized.</param>
		public virtual void AutoSizeCols(int leftCol, int rightCol, int extraSpace)
		{
            AutoSizeCols(0, leftCol, Rows.Count-1, rightCol, extraSpace, AutoSizeFlags.IgnoreHidden);
        }
        /// <summary>
        /// Changes the size of all columns to fit the largest entry in each column.
        /// Autosize will use all rows in the grid to determine the column width.
        /// </summary>
        /// <param name="extraSpace">Extra space (in pixels) to add to each column as it is sized.</param>
		public virtual void AutoSizeCols(int extraSpace)
		{
            AutoSizeCols(0, 0, Rows.Count-1, Cols.Count-1, extraSpace, AutoSizeFlags.IgnoreHidden);
		}

		/// <summary>
		/// Resizes a column to fit its contents.
		/// </summary>
		/// <param name="col">Index of the column to resize.</param>
		public virtual void AutoSizeCol(int col)
        {
            AutoSizeCol(col, 4);
        }
        /// <summary>
        /// Resizes a column to fit its contents.
        /// </summary>
        /// <param name="col">Index of the column to resize.</param>
        /// <param name="extraSpace">Extra space in pixels to add to each row when auto sizing.</param>
        public virtual void AutoSizeCol(int col, int extraSpace)
		{
            AutoSizeCols(0, col, Rows.Count-1, col, extraSpace, AutoSizeFlags.IgnoreHidden);
        }


		/// <summary>
		/// Changes the size of the rows in range f(row1, col1, row2, col2) to fit the largest entry in each row.
		/// </summary>
		/// <param name="topRow">Top row of the range to use when auto sizing.</param>
		/// <param name="leftCol">Left column of the range to use when auto sizing.</param>
		/// <param name="bottomRow">Bottom row of the range to use when auto sizing.</param>
		/// <param name="rightCol">Right column of the range to use when auto sizing.</param>
		/// <param name="extraSpace">Extra space (in pixels) to add to each row when auto sizing.</param>
		/// <param name="flags">An <see cref="AutoSizeFlags"/> enumeration value that specifies AutoSize options.</param>
        public virtual void AutoSizeRows(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
        {
            try
            {
                BeginUpdate();
                using (Graphics g = CreateGraphics())
                {
                    // The last visible column may stretch to fill the view; rows are measured
                    // against that stretched width and the stored width is put back afterwards, so
                    // wrapped text is sized for what is actually shown.
                    int lastCol = RightCol;
                    // Star-sized columns are skipped here because their width comes from the star
                    // rules rather than from the visible area.
                    if (lastCol > -1 && this.ExtendCol(lastCol) && Cols[lastCol].StarWidth == null)
                    {
                        //Need to resize the extend column to match the viewable region
                        if (Cols[lastCol].Right < ScrollableRectangle.Right && Rows.Count > 0)
                        {
                            int prevColWidth = Cols[lastCol].Width;
                            // The room left runs from the column's left edge to the client edge; a
                            // scrollable column's Left is shifted by the scroll offset, so
                            // ScrollPosition.X is added back for columns past the fixed and frozen
                            // ones.
                            int availableColWidth = ClientRectangle.Right - Cols[lastCol].Left;
                            if (lastCol >= Cols.Fixed + Cols.Frozen)
                                availableColWidth += ScrollPosition.X;
                            
                            // The vertical bar is still hidden, but if the content is taller than
                            // the client area it will appear, so its width is taken off now to
                            // measure against the narrower view.
                            if (!VerticalScrollBarIsVisible)
                            {
                                if (ScrollSize.Height > ClientSize.Height)
                                    availableColWidth -= VerticalScrollBarWidth;
                            }
                            
                            Cols[lastCol].Width = availableColWidth;
                            AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                            Cols[lastCol].Width = prevColWidth;
                            // Returns early so the measuring call below does not run a second
                            // time; EndUpdate still runs through the finally block.
                            return;
                        }
                    }
                    AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
                }
            }
            finally { EndUpdate(); }
        }
        /// <summary>
        /// Changes the size of the rows to fit the largest entry in each row.
        /// Parameters are set relatively automatically.
        /// </summary>
        public virtual void AutoSizeRows()
        {
            AutoSizeRows(0, 0, Rows.Count-1, Cols.Count-1, 0, AutoSizeFlags.IgnoreHidden);
        }
        /// <summary>
		/// Resizes a row to fit its contents.
		/// </summary>
		/// <param name="row">Index of the row to resize.</param>
        public virtual void AutoSizeRow(int row)
        {
            AutoSizeRows(row, 0, row, Cols.Count-1, 0, AutoSizeFlags.IgnoreHidden);
		}

        [EditorBrowsable(EditorBrowsableState.Advanced)]       
        /// <summary>
        /// Changes the size of the columns to fit the largest entry in each column. 
        /// Other than <see cref="AutoSizeCols(int, int, int, int, int, AutoSizeFlags)"/> 
        /// method the autosize is based on the graphics specified.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics"/> instance to use in autosize calculations. 
        /// If equals to null then <see cref="System.Windows.Forms.Control.CreateGraphics()"/> is used.</param>
        /// <param name="row1">The first row of range to use when auto sizing.</param>
        /// <param name="col1">The first column of range to use when auto sizing.</param>
        /// <param name="row2">The last row of range to use when auto sizing.</param>
        /// <param name="col2">The last column of range to use when auto sizing.</param>
        /// <param name="extra">Extra space (in pixels) to add to each column when auto sizing.</param>
        /// <param name="flags">An <see cref="AutoSizeFlags"/> enumeration value that specifies autosize options.</param>
        protected internal virtual void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            // The end indexes are clamped to the last row and column so callers can pass large
            // values; start indexes are used as given.
            if (row2 > Rows.Count - 1)
                row2 = Rows.Count - 1;
            if (col2 > Cols.Count - 1)
                col2 = Cols.Count - 1;

            bool skipHidden = ((flags & AutoSizeFlags.IgnoreHidden) != 0);
            bool equal = ((flags & AutoSizeFlags.SameSize) != 0);

            int maxWidth = -1;
            int r;
            for (int col = col1; col <= col2; col++)
            {
                Column c = Cols[col];
                Type t = c.DataType;
                // Binary and list-typed columns are only skipped when hidden; visible ones are
                // still measured.
                if ((t == typeof(byte[]) || typeof(IList).IsAssignableFrom(t)) && !c.Visible)
                    continue;
                int treeWidth = Tree.TreeWidth(col);
                // A column that can show a drop-down button (combo list or data map) reserves the
                // width of a vertical scroll bar for it, but only in scrollable rows, as
                // CalculateCellWidth adds it just from Rows.Fixed on.
                int dropdown = (c.AllowEditing && (!string.IsNullOrEmpty(c.ComboList)
                    || c.DataMap != null)) ? SystemInformation.VerticalScrollBarWidth : 0;
                int wr = -1;
                int wc = -1;
                // The first pass only finds the widest cell using the GDI+ measuring path, which
                // is cheaper; the winning cell is then measured once more with forceGDIP false, so
                // the stored width comes from the final text renderer.
                for (r = row1; r <= row2; r++)
                {
                    int w = CalculateCellWidth(g, true, r, col, !Rows[r].IsFooter ? treeWidth : 0,
                        dropdown, skipHidden);
                    if (w > maxWidth)
                    {
                        maxWidth = w;
                        wr = r;
                        wc = col;
                    }
                }
                if (wr > -1 && wc > -1) // to fix TargetException in the next line
                    maxWidth = CalculateCellWidth(g, false, wr, wc, !Rows[wr].IsFooter ? treeWidth : 0,
                        dropdown, skipHidden);
                // Without SameSize each column gets its own width and the maximum is reset. With
                // SameSize the maximum carries across columns, and every column gets the widest
                // value after the loop.
                if (!equal && maxWidth > -1)
                {
                    Cols[col].Width = maxWidth + extra;
                    maxWidth = -1;
                }
            }
            if (equal && maxWidth > -1)
                for (int col = col1; col <= col2; col++)
                    Cols[col].Width = maxWidth + extra;
        }
        
        private int CalculateCellWidth(Graphics g, bool forceGDIP, int row, int col, int treeWidth, int btnWidth, bool skipHidden)
        {

            int rows = Rows.Count;
            // Returns -1 for "nothing to measure" so callers' max search, which starts at -1,
            // ignores the cell. Hidden rows count as zero height only when skipHidden is set.
            if (rows == 0 || row >= rows || skipHidden && Rows[row].HeightDisplay == 0)
                return -1;

            Image img;
            CheckEnum check;
            string text = GetDataDisplay(row, col, out img, out check);

            Style s = GetStyleDisplay(row, col);
            bool ownerDrawCell = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;

            // Owner draw, a custom renderer or cell formatting may replace the text, image or
            // style, so the cell is measured with what it would actually display.
            if (ownerDrawCell || IsCellFormatting)
            {
                // build style from SellaRex so that custom renderer can update cell properties
                SellaRex cs = new SellaRex(s);
                // create arguments
                OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, row, col, cs, Rectangle.Empty, text, img, DrawColorMode.Color);

                // call drawing
                if (ownerDrawCell)
                    OnOwnerDrawCellInternal(e);

                // Cell formatting runs only if owner drawing did not mark the event handled,
                // matching the order used when painting.
                if (IsCellFormatting && !e.Handled)
                    OnCellFormatting(e);

                // update our arguments
                text = e.Text;
                img = e.Image;
                s = e.StyleDisplay;
            }

            // A check box with no explicit image is measured by its check glyph.
            if (img == null && check != CheckEnum.None)
            {
                img = GetCheckImage(check, s);
            }

            // An empty cell returns -1 instead of the padding-only width, so empty cells never set
            // a column's width.
            if (img == null && (text == null || text.Length == 0))
                return -1;

            int width = s.GetWidth(g, forceGDIP, text, img);
            // Footer rows do not get the tree indent added.
            if (!Rows[row].IsFooter)
                width += treeWidth;
            if (row >= Rows.Fixed)
                width += btnWidth;
            return width;
        }
        #endregion

        #region AutoSize for BrateTraCore
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]       
        /// <summary>
        /// Changes the size of the specified rows range so that the widest row is fully visible.
        /// Other than <see cref="AutoSizeCols(int, int, int, int, int, AutoSizeFlags)"/> 
        /// method the autosize is based on the graphics specified.
        /// </summary>
        /// <param name="g">The <see cref="System.Drawing.Graphics"/> instance to use in autosize calculations. 
        /// If equals to null then <see cref="System.Windows.Forms.Control.CreateGraphics()"/> is used.</param>
        /// <param name="row1">The first row of range to use when auto sizing.</param>
        /// <param name="col1">The first column of range to use when auto sizing.</param>
        /// <param name="row2">The last row of range to use when auto sizing.</param>
        /// <param name="col2">The last column of range to use when auto sizing.</param>
        /// <param name="extra">Extra space (in pixels) to add to each row when auto sizing.</param>
        /// <param name="flags">An <see cref="AutoSizeFlags"/> enumeration value that specifies autosize options.</param>
        protected internal virtual void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            if (row2 > Rows.Count - 1)
                row2 = Rows.Count - 1;
            if (col2 > Cols.Count - 1)
                col2 = Cols.Count - 1;

            var skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            var equal = (flags & AutoSizeFlags.SameSize) != 0;

            int maxHeight = -1;
            int c;
            int width = 0;
            int symbolRight = 0;
            for (int row = row1; row <= row2; row++)
            {
                int wr = -1;
                int wc = -1;
                // Without SameSize the running width and symbol position restart per row; with
                // SameSize they carry over, so only a cell that beats the widest so far across all
                // rows is re-measured.
                if (!equal)
                {
                    width = 0;
                    symbolRight = 0;
                }

                for (c = col1; c <= col2; c++)
                {
                    int sr;
                    // The first pass gets a quick height plus the right edge of the measured
                    // symbol. A tie on height goes to the cell whose symbol reaches further right,
                    // and a full tie goes to the later cell, before the chosen cell is measured
                    // again in full.
                    int w = CalculateCellHeight(g, row, c, skipHidden, true, out sr);
                    if (w > 0)
                    {
                        if (w > width || (w == width && sr > symbolRight))
                        {
                            width = w;
                            symbolRight = sr;
                            wr = row;
                            wc = c;
                        }
                        else if (w == width && sr == symbolRight)
                        {
                            wr = row;
                            wc = c;
                        }
                    }
                }
                // When no cell in a row is measurable, maxHeight stays at its last value; without
                // SameSize it was reset to -1, so the row keeps its current height.
                if (wr > -1 && wc > -1) // to fix TargetException in the next line
                    maxHeight = CalculateCellHeight(g, wr, wc, skipHidden);
                if (!equal && maxHeight > -1)
                {
                    int newHeight = maxHeight + extra;
                    // GetInitialRowHeight
                    if (newHeight <= Rows.DefaultSizeDisplay)
                        newHeight = -1;
                    Rows[row].Height = newHeight;
                    maxHeight = -1;
                }
            }
            // With SameSize every row in the range gets one shared height, taken from the last
            // cell measured in full.
            if (equal && maxHeight > -1)
            {
                int newHeight = maxHeight + extra;
                // GetInitialRowHeight
                if (newHeight <= Rows.DefaultSizeDisplay)
                    newHeight = -1;
                for (int row = row1; row <= row2; row++)
                    Rows[row].Height = newHeight;
            }
        }


        /// <summary>
        /// Returns the preferred cell size for the specified graphics object and cell.
        /// </summary>
        /// <param name="row">The row index of the <see cref="Row"/> for which preferred cell width should be determined.</param>
        /// <param name="col">The column index of the <see cref="Column"/> for which preferred cell width should be determined.</param>
        /// <returns>Returns a <see cref="Size"/> indicating the preferred size for the specified cell.</returns>
        public Size MeasureCellSize(int row, int col)
        {
            using (Graphics g = CreateGraphics())
            {
                return MeasureCellSize(g, row, col);
            }
        }

        /// <summary>
        /// Returns the preferred cell size for the specified graphics object and cell.
        /// </summary>
        /// <param name="g">The graphics object to be used to calculate the size. If no <see cref="Graphics"/> object is set, this method will create one.</param>
        /// <param name="row">The row index of the <see cref="Row"/> for which preferred cell width should be determined.</param>
        /// <param name="col">The column index of the <see cref="Column"/> for which preferred cell width should be determined.</param>
        /// <returns>Returns a <see cref="Size"/> indicating the preferred size for the specified cell.</returns>
        public Size MeasureCellSize(Graphics g, int row, int col)
        {
            int fringe;
            // The height always skips hidden columns and does not track the symbol edge; the width
            // is simply the column's displayed width, not a measured one.
            var height = CalculateCellHeight(g, row, col, true, false, out fringe);
            return new Size(Cols[col].WidthDisplay, height);
        }

        private int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden)
        {
            int fringe;
            return CalculateCellHeight(g, row, col, skipHidden, false, out fringe);
        }

        private int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden, bool measureSymbol, out int symbolRight)
        {
            symbolRight = 0;
            int columns = Cols.Count;
            // Returns -1 when the column is out of range or, with skipHidden, collapsed to zero
            // width, so the caller treats the cell as having nothing to measure.
            if (columns == 0 || col >= columns || skipHidden && Cols[col].WidthDisplay == 0)
                return -1;

            Image img;
            CheckEnum check;
            string text = GetDataDisplay(row, col, out img, out check);

            Style s = GetStyleDisplay(row, col);
            bool ownerDrawCell = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;
            if (ownerDrawCell || IsCellFormatting)
            {
                // build style from SellaRex so that custom renderer can update cell properties
                SellaRex cs = new SellaRex(s);
                // create arguments
                OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, row, col, cs, Rectangle.Empty, text, img, DrawColorMode.Color);

                // call drawing
                if (ownerDrawCell)
                    OnOwnerDrawCellInternal(e);

                if (IsCellFormatting && !e.Handled)
                    OnCellFormatting(e);

                // update our arguments
                text = e.Text;
                img = e.Image;
                s = e.StyleDisplay;
            }

            // Unlike the width measure, the check glyph replaces the text here, and only for cells
            // shown as check boxes, so height follows the glyph alone.
            if (img == null && check != CheckEnum.None && IsCellCheckBox(row, col))
            {
                img = GetCheckImage(check, s);
                text = null;
            }

            if (img == null && (text == null || text.Length == 0))
                return -1;

            // Height is measured against the width left after the tree indent, since wrapped text
            // only gets that room; footer rows have no indent.
            int treeWidth = !Rows[row].IsFooter ? Tree.TreeWidth(col) : 0;
            int colWidth = Cols[col].WidthDisplay - treeWidth;
            return s.GetHeight(g, colWidth, text, img, measureSymbol, out symbolRight);
        }

        #endregion
        /// <summary>
        /// Gets an <see cref="C1.Win.BrateTra.Column"/> representing the last sorted column.
        /// </summary>
        [Browsable(false)]
        public Column SortColumn
        {
            get
            {
                // The first entry of the last sorted columns is the primary sort; null when
                // nothing has been sorted yet.
                if (_gridModel != null && _gridModel.LastSortedColumns != null && _gridModel.LastSortedColumns.Count != 0)
                {
                    return _gridModel.LastSortedColumns[0];
                }
                return null;
            }
        }


        #region Grid rendering paramaters
        ShowThemedHeadersEnum _themedHeaders = ShowThemedHeadersEnum.Auto;

        /// <summary>
        /// Gets or sets whether the control should use Xp themes for displaying
        /// row or column headers.
        /// </summary>
        /// <value>
        /// Default value is <see cref="ShowThemedHeadersEnum.Auto">Auto</see> when for Windows XP or higher the control will use visual styles.
        /// </value>
        [C1Category("Appearance")]
        [C1Description("ShowThemedHeaders", "Gets or sets whether the control should use Xp themes for displaying row or column headers.")]
        [DefaultValue(ShowThemedHeadersEnum.Auto)]
        public ShowThemedHeadersEnum ShowThemedHeaders
        {
            get
            {
                return _themedHeaders;
            }
            set
            {
                // Repaints only on a real change, so setting the same value costs nothing.
                if (_themedHeaders != value)
                {
                    _themedHeaders = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raises when control's handle is destroyed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // An open editor is closed before the handle goes away, while the editor can still be
            // committed.
            FinishEditing();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Called when the focus the control if focused.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            if (HighLight == HighLightEnum.WithFocus)
            {
                Invalidate();
            }
            else if (!IsScrolling)
            {
                Invalidate(SelHandler.GetCursor());
            }

            base.OnGotFocus(e);
        }

        /// <summary>
        /// Overrides <see cref="System.Windows.Forms.Control.OnLeave"/>.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> object that contains the event arguments..</param>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        /// <summary>
        /// Called when the control loses focus.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // At design time, unless the grid designer is active, the grid skips all focus-loss
            // handling and just raises the base event.
            if (DesignMode && !_gridModel._designerActive)
            {
                base.OnLostFocus(e);
                return;
            }

            // Mouse capture is released so a drag or resize in progress does not keep receiving
            // mouse input after focus moves.
            if (Capture)
                Capture = false;

            ResetMouseOperation();
            // Focus moving into the cell editor is not a real loss of focus, so highlight and the
            // data source are left alone.
            if(Editor != null && Editor.Focused)
            {
                return;
            }
            // With highlight shown only while focused, the whole grid changes look; otherwise only
            // the cursor cell is repainted, and not during scrolling.
            if (HighLight == HighLightEnum.WithFocus)
            {
                Invalidate();
            }
            else if (!IsScrolling)
            {
                Invalidate(SelHandler.GetCursor());
            }

            if (_gridModel.IsDataBound())
            {
                _gridModel.DataSource.OnLostFocus();
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Determines whether the specified key is a regular input key or a special key that
        /// requires preprocessing.
        /// </summary>
        /// <param name="keyData">One of the <see cref="System.Windows.Forms.Keys"/> values.</param>
        /// <returns>Indicates whether the specified key is a regular input key or a special key that
        /// requires preprocessing.</returns>
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            return _kbdHandler.IsInputKey(keyData) || base.IsInputKey(keyData);
        }

        /// <summary>
        /// Determines whether the specified character is an input character that the control recognizes. 
        /// </summary>
        /// <param name="charCode">A character to test.</param>
        /// <returns>Indicates whether the character is an input character that the control recognizes.</returns>
        protected override bool IsInputChar(char charCode)
        {
            // Every character is accepted as input so typing can start editing or incremental
            // search.
            return true;
        }

        /// <summary>
        /// Called when a key is pressed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any key other than Ctrl cancels a drag-resize in progress; Ctrl is let through
            // because it may be held as a modifier during the drag.
            if (_mouseHandler != null && e.KeyCode != Keys.ControlKey)
                _mouseHandler.CancelDragResize();
            base.OnKeyDown(e);

            if (_kbdHandler != null && !e.Handled)
            {
                _kbdHandler.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Called when a character key is pressed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The base KeyPress event is raised only when no editor is open; the keyboard handler
            // still sees unhandled keys.
            if (Editor == null)
                base.OnKeyPress(e);
            if (!e.Handled && _kbdHandler != null && _kbdHandler.OnKeyPress(e))
                e.Handled = true;
        }

        internal Point HotTrack
        {
            get { return _hotTrack;  }
            set
            {
                // Setting the same cell does nothing, so leave/enter events fire only on a real
                // move.
                if (value == _hotTrack)
                    return;
                // The old cell is repainted before the field changes and the new cell after, so
                // both lose or gain the hot look.
                InvalidateHotTrack();
                if (_hotTrack.X > -1 && _hotTrack.Y > -1)
                {
                    if (_cellLabelControl != null)
                        _cellLabelControl.Hide();
                    OnMouseLeaveCell(new RowColEventArgs(_hotTrack.Y, _hotTrack.X));
                }
                // The hover event fires on every change, including moves to (-1, -1), while enter
                // and leave fire only for real cells.
                OnMouseHoverCell(EventArgs.Empty);
                if (value.X > -1 && value.Y > -1)
                {
                    OnMouseEnterCell(new RowColEventArgs(value.Y, value.X));
                }
                _hotTrack = value;
                // redraw for hot cell.
                InvalidateHotTrack();
                if (_cellLabelControl != null && _hotTrack.X > -1 && _hotTrack.Y > -1)
                    _cellLabelControl.ShowCellLabel();
            }
        }

        void InvalidateHotTrack()
        {
            // Hot-track repaints are skipped while dragging.
            if (MouseHandler.State == MouseStateEnum.Dragging)
                return;
            BrateTraRenderer r = GetRenderer();
            // Only cells whose look depends on the hot cell are repainted: anything when the
            // renderer tracks the mouse, themed headers, header cells with a column filter, and
            // the top-left cell when the column picker button is shown.
            bool redraw = r != null && r.TracksMouse;
            if (!redraw)
            {
                if (_hotTrack.X < Cols.Fixed || _hotTrack.Y < Rows.Fixed)
                {
                    if (_themedColHeaders && _hotTrack.Y < Rows.Fixed || _themedRowHeaders && _hotTrack.X < Cols.Fixed)
                    {
                        redraw = true;
                    }
                }
            }
            if (!redraw)
            {
                if (_hotTrack.Y < Rows.Fixed && this._filterHandler.GetColumnFilter(_hotTrack.X) != null)
                {
                    redraw = true;
                }
                else if (ColumnPickerInfo.ShowToolButton && _hotTrack.Y == 0 && _hotTrack.X == 0)
                {
                    redraw = true;
                }
            }
            if (redraw)
            {
                Invalidate(_hotTrack);
            }
        }
        /// <summary>
        /// Called when mouse is moved to the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            _mouseHandler.HandleEnter(e);

            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Called when mouse is moved out of the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Clearing HotTrack raises the leave event for the last hovered cell and repaints it.
            HotTrack = new Point(-1, -1);
            if (_cellLabelControl != null && _cellLabelControl.Visible)
                _cellLabelControl.Hide();
            // Forgetting the last move lets the first move after re-entry always be processed.
            _previousMouseMoveArgs = null;

            _mouseHandler.HandleLeave(e);

            base.OnMouseLeave(e);

        }

        /// <summary>
        /// Called when mouse is moved over the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // workaround for tablet pen:
            // sort event could fire multiple times on mouse click with a tablet,
            // skip duplicating OnMouseMove with the same arguments.
            bool needHandleMove =
                _previousMouseMoveArgs == null ||
                _previousMouseMoveArgs.Clicks != e.Clicks ||
                _previousMouseMoveArgs.Delta != e.Delta ||
                _previousMouseMoveArgs.Location != e.Location ||
                _previousMouseMoveArgs.X != e.X ||
                _previousMouseMoveArgs.Y != e.Y;

            // A repeated move with only a different button is passed to the base event; the mouse
            // handler sees it only if the previous button was not None.
            if (needHandleMove || _previousMouseMoveArgs.Button != e.Button)
            {
                if (needHandleMove || _previousMouseMoveArgs.Button != MouseButtons.None)
                    _mouseHandler.HandleMove(e);
                base.OnMouseMove(e);
                _previousMouseMoveArgs = e;
            }
        }

        /// <summary>
        /// Called when mouse is pressed down in the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The buttons are saved because the double-click event carries no button information.
            _buttons = Control.MouseButtons;
            BeforeMouseDownEventArgs cancelArgs = new BeforeMouseDownEventArgs(e);
            // A cancelled BeforeMouseDown also clears the saved buttons, so a following double
            // click is ignored.
            OnBeforeMouseDown(cancelArgs);
            if (cancelArgs.Cancel)
            {
                _buttons = MouseButtons.None;
                return;
            }

            if (_cellLabelControl != null)
                _cellLabelControl.Hide();

            // If the current edit cannot be finished, the click is dropped so the editor stays on
            // the invalid value.
            if (!FinishEditing())
                return;

            if (_kbdHandler != null && _kbdHandler.IsSearching())
                _kbdHandler.ResetSearch();
            // A single left click takes focus first; if focus is refused, for example by
            // validation elsewhere, the click is dropped.
            if (e.Clicks == 1 && (e.Button & MouseButtons.Left) != 0 && !Focused)
            {
                Focus();
                if (!Focused) 
                    return;
            }
            if (_mouseHandler != null)
                _mouseHandler.HandleDown(e);

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Called when mouse is relesead in the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_editHandler != null)
                _editHandler._validateFailed = false;

            if (_mouseHandler != null)
                _mouseHandler.HandleUp(e);

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Called when mouse is double clicked in the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            // Only left or right double clicks can be cancelled through BeforeDoubleClick.
            if (_buttons == MouseButtons.Left || _buttons == MouseButtons.Right)
            {
                // fire before double click event and cancel if required
                BeforeMouseDownEventArgs cancelArgs = new BeforeMouseDownEventArgs(this, _buttons, 2);
                OnBeforeDoubleClick(cancelArgs);
                if (cancelArgs.Cancel)
                {
                    _buttons = MouseButtons.None;
                    return;
                }
            }

            if (_buttons == MouseButtons.Left)
            {
                // create mouse args with Clicks = 1
                Point cursorPos = PointToClient(Control.MousePosition);
                // The handler gets a click count of 1 at the current pointer position because the
                // double-click event has no coordinates.
                MouseEventArgs args = new MouseEventArgs(_buttons, 1, cursorPos.X, cursorPos.Y, 0);
                _mouseHandler.HandleDblClick(args);
            }

            base.OnDoubleClick(e);
        }

#endregion

        #region Scrolling

        /// <summary>
        /// Called when the control handle is created.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            // The scroll range can only be applied once the window handle exists.
            UpdateScrollSize();
        }

        internal override void OnBeforeScroll(CancelEventArgs e)
        {
            // A scroll requested while keeping a merged range's position is cancelled once and the
            // flag cleared, so only that one scroll is suppressed.
            if (_keepMergedRangeScrollingPosition)
            {
                e.Cancel = true;
                _keepMergedRangeScrollingPosition = false;
                return;
            }
            CellRange oldViewRange = _viewRange;
            CellRange newViewRange = CalculateViewRangeFromScrollPosition(SupposedScrollPosition);
            // The range arguments are kept so OnAfterScroll reports the same old and new view
            // ranges as BeforeScroll.
            _rangeEventArgs = new RangeEventArgs(oldViewRange, newViewRange);
            OnBeforeScroll(_rangeEventArgs);
            e.Cancel = _rangeEventArgs.Cancel;
        }

        /// <summary>
        /// Called when control is scrolled.
        /// </summary>
        /// <param name="sb">Scroll delta.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]       
        protected override void OnScroll(ScrollBars sb)
        {
            UpdateViewRange();
            if(Focused)
            {
                // After scrolling, the cell under the pointer changes even though the mouse did
                // not move, so the hot cell is recomputed.
                var hitTestInfo = HitTest();
                HotTrack = new Point(hitTestInfo.Column, hitTestInfo.Row);
            }

            if(UseScrollWindow)
            {
                Point cur = SelHandler.GetCursor();
                if(Editor == null)
                {
                    Invalidate(cur);
                }
                else
                {
                    // When the window is scrolled by blitting, the editor and its cell move with
                    // the content; the cell, grown by the editor's one-pixel border, is repainted,
                    // and the areas it came from and went to are marked dirty.
                    int dx = LastScrollPosition.X - ScrollPosition.X;
                    int dy = LastScrollPosition.Y - ScrollPosition.Y;
                    Rectangle rectCell = GetCellRectDisplay(cur.Y, cur.X);
                    Rectangle rectEditor = Editor.Bounds;
                    // Editor border width is 1
                    rectEditor.X -= 1;
                    rectEditor.Y -= 1;
                    rectEditor.Width += 1;
                    rectEditor.Height += 1;

                    rectCell = Rectangle.Union(rectCell, rectEditor);
                    // On vertical scrolls the area grows by one editor height each way to cover
                    // the rows the editor passes.
                    if (dy != 0)
                        rectCell.Inflate(0, Editor.Bounds.Height);

                    // always invalidate the current cell.
                    base.Invalidate(rectCell);

                    Rectangle rectDirty = rectCell;
                    rectDirty.Offset(dx, dy);
                    SetDirty(rectDirty);

                    rectDirty = rectCell;
                    rectDirty.Offset(-dx, -dy);
                    SetDirty(rectDirty);
                }
            }

            if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
            {
                // A new-row watermark on the last row would be blitted sideways with the text, so
                // that row is repainted on horizontal scrolls.
                if (UseScrollWindow && !string.IsNullOrEmpty(NewRowWatermark))
                {
                    int bottomRow = Rows.Count - 1;
                    if (bottomRow >= 0 && BottomRow == bottomRow && (Rows[bottomRow].IsNew || Rows[bottomRow].IsFooter))
                    {
                        Invalidate(bottomRow, -1);
                    }
                }
            }
            ClearHoveredCells();
            UpdateHoverRange(HotTrack.Y, HotTrack.X);
        }

        internal override void OnAfterScroll(CancelEventArgs e)
        {
            OnAfterScroll(_rangeEventArgs);
        }

        /// <summary>
        /// Called when scrolling tip must be shown.
        /// </summary>
        /// <param name="newValue">Position of the scrollbar when scrolling required.</param>
        protected override void OnScrollTip(int newValue)
        {
            if (Rows.Count > Rows.Fixed)
            {
                // The tip uses the middle of the first scrollable row plus the new scroll value to
                // find the row that will sit on top; with no scrollable rows no tip is shown.
                int topIndex = Rows.Fixed + Rows.Frozen;
                if (topIndex >= Rows.Count)
                    return;

                Row topRow = Rows[topIndex];
                int newTip = (topRow.Top + topRow.Bottom)/2 + newValue;
                int item = Rows.GetItemAt(newTip);
                // Hidden rows are stepped over so the tip names a visible row, stopping at the
                // last row.
                while (item < Rows.Count - 1 && Rows[item].HeightDisplay == 0)
                {
                    item++;
                }

                ToolTipEventArgs args = new ToolTipEventArgs(item, LeftCol, ScrollTipTextInternal);
                OnShowScrollTip(args);
                // A cancelled tip clears the text so no tip is shown.
                ScrollTipTextInternal = args.Cancel ? null : args.ToolTipText;
            }
        }

        #endregion

        #region GroupDescription helpers

        internal GroupDescription FindGroupDescription(int col)
        {
            // An empty or missing column name returns null from the lookup below.
            string name = Cols[col]?.Name;
            return FindGroupDescription(name);                                
        }

        internal GroupDescription FindGroupDescription(string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                return null;
            }
            var groups = GroupDescriptions;
            if (groups == null || groups.Count() == 0)
            {
                return null;
            }
            return groups.FirstOrDefault(g => g.PropertyName == name);           
        }

        private void MergeWithOldGroups()
        {
            var oldGroups = _groupsOld;
            if (oldGroups == null)
                return;
            foreach (var group in oldGroups)
            {
                var mgd = group as MouseSortGroupDescription;
                // Mouse-sort groups from before are added back only if no current group uses the
                // same property, so no property is grouped twice.
                if (mgd != null && FindGroupDescription(mgd.PropertyName) == null)
                {
                    if (_groups == null)
                        _groups = new List<GroupDescription>();
                    GroupDescriptions.Add(mgd);
                }
            }
        }

        public void RemoveOutdatedGroups()
        {
            var oldGroups = _groupsOld;
            if (oldGroups == null)
                return;
            var currentGroups = GroupDescriptions;
            // With no current groups, only old entries marked as groups are dropped from the sort
            // columns; otherwise old groups whose property no longer appears are dropped.
            var cols = (currentGroups == null
                    ? oldGroups.Where(g => g.Group)
                    : oldGroups.Where(go =>
                        !currentGroups.Any(g => g.PropertyName == go.PropertyName)))
                .Select(g => Cols.IndexOf(g.PropertyName));
            _sortColumnIndexes.Remove(cols);
        }

        private bool HasRealGroups()
        {
            var groups = GroupDescriptions;
            if (groups == null || groups.Count() == 0)
                return false;
            // Groups made only from mouse sorting do not count as real groups.
            return groups.Any(group => !(group is MouseSortGroupDescription));
        }

        private void FirstGrouping()
        {
            // fill data for grouping - parse sort descriptions and fill groups
            var bl = GetBindingList() as IBindingListView;
            var cm = GetCurrencyManager();
            // For a bound list with advanced sorting, each sort description whose property exists
            // in the list and as a grid column, and is not yet a group, becomes a mouse-sort
            // group.
            if (bl != null && bl.SupportsAdvancedSorting && bl.SortDescriptions != null && cm != null)
            {
                var pd = cm.GetItemProperties();
                foreach (ListSortDescription sd in bl.SortDescriptions)
                {
                    string name = sd.PropertyDescriptor.Name;
                    // sorting descriptor for a property is:
                    // 1) is a group for us (MouseSortGroupDescription)
                    // 2) not a group for us but a grid column (in this case new group is added)
                    // 3) not a group for us and not a grid column - skip it 
                    if (pd.Find(name, false) != null &&
                        Cols.IndexOf(name) >= 0 &&
                        FindGroupDescription(name) == null)
                        _groups.Add(new MouseSortGroupDescription(name, sd.SortDirection));
                }
            }
            else
            {
                // For an unbound grid the sort columns give the groups; columns with no ascending
                // or descending sort are skipped.
                if (!_gridModel.IsDataBound()) // _groups as indication of the first grouping
                    foreach (var c in _sortColumnIndexes)
                    {
                        if (c != null)
                        {
                            var name = c.Name;
                            if (!string.IsNullOrEmpty(name) && FindGroupDescription(name) == null)
                            {
                                ListSortDirection dir;
                                switch (c.Sort)
                                {
                                    case SortFlags.Ascending:
                                        dir = ListSortDirection.Ascending;
                                        break;
                                    case SortFlags.Descending:
                                        dir = ListSortDirection.Descending;
                                        break;
                                    default:
                                        continue;
                                }
                                _groups.Add(new MouseSortGroupDescription(name, dir));
                            }
                        }
                    }
            }
        }

        private void UpdateTreeColumn()
        {
            if (Tree.Style == TreeStyleFlags.None)
                return;
            
            // A tree column outside the column range is ignored.
            if (Tree.Column < 0 || Tree.Column >= Cols.Count)
                return;

            // If the tree column is visible and shown, groups are only updated when some visible
            // scrollable column lies before it; if the tree column is the first one shown, nothing
            // changes.
            if (Cols[Tree.Column].Visible && Cols[Tree.Column].WidthDisplay > 0)
                foreach (Column c in Cols)
                {
                    if (c.Index >= Cols.Fixed && c.WidthDisplay > 0)
                    {
                        if (c.Index < Tree.Column)
                            break;
                        else
                            return;
                    }
                }

            UpdateGroups();
        }  
        #endregion

        #region Drag & Drop
        /// <summary>
        /// Overrides <see cref="System.Windows.Forms.Control.OnDragEnter"/>.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> object that contains the event data.</param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            if (!DesignMode)
                _dropHandler.OnDragEnter(e);
            base.OnDragEnter(e);
        }
        
        /// <summary>
        /// Overrides <see cref="System.Windows.Forms.Control.OnDragOver"/>.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> object that contains the event data.</param>
        protected override void OnDragOver(DragEventArgs e)
        {
            if (!DesignMode)
                _dropHandler.OnDragOver(e);
            base.OnDragOver(e);
        }
        
        /// <summary>
        /// Overrides <see cref="System.Windows.Forms.Control.OnDragDrop"/>.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> object that contains the event data.</param>
        protected override void OnDragDrop(DragEventArgs e)
        {
            // At design time the base DragDrop event is not raised, yet the drop handler still
            // runs.
            if (!DesignMode)
                base.OnDragDrop(e);
            _dropHandler.OnDragDrop(e);
        }
        #endregion

#region Custom Cursors
        internal void SetTempCursor(GridCursors cursor)
        {
            // At design time the cursor is only set for the current operation, so the control's
            // Cursor property is left untouched.
            if (DesignMode)
            {   // do not draw mouse cursor on scrolling for drag-n-drop on autofilter list
                Cursor.Current = GetCursor(cursor);
                return;
            }
            if (cursor == GridCursors.Default)
            {
                // The cursor saved before the first temporary change is restored only once, then
                // forgotten.
                if (_saveCursor != null)
                {
                    Cursor = _saveCursor;
                    _saveCursor = null;
                }
                return;
            }
            // Only the first temporary change saves the cursor, so chained changes still restore
            // the original.
            if (_saveCursor == null)
                _saveCursor = Cursor;
            Cursor = GetCursor(cursor);
        }

        private Cursor GetCursor(GridCursors cursor)
        {
            // create custom cursor set first time CustomCursor is requested
            if (_customCursors == null)
            {
                // The cursor set is built on first use and kept for the control's life; a value
                // without an entry here throws on lookup.
                _customCursors = new Dictionary<GridCursors, Cursor>();

                _customCursors[GridCursors.Default] = Cursors.Default;
                _customCursors[GridCursors.OleDrag] = new Cursor(GridModel.GetResourceStream("OleDrag.cur"));
                _customCursors[GridCursors.FreezeCol] = new Cursor(GridModel.GetResourceStream("FreezeCol.cur"));
                _customCursors[GridCursors.FreezeRow] = new Cursor(GridModel.GetResourceStream("FreezeRow.cur"));
                _customCursors[GridCursors.ResizeCol] = new Cursor(GridModel.GetResourceStream("VSplit.cur"));
                _customCursors[GridCursors.ResizeRow] = new Cursor(GridModel.GetResourceStream("HSplit.cur"));
                _customCursors[GridCursors.SizeNS] = new Cursor(GridModel.GetResourceStream("SizeNS.cur"));
                _customCursors[GridCursors.SizeWE] = new Cursor(GridModel.GetResourceStream("SizeWE.cur"));
            }

            return _customCursors[cursor];
        }
#endregion
    }
}
