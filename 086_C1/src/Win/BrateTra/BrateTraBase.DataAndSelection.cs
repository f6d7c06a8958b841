using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using ComponentModel = System.ComponentModel;

using C1.Win.Localization;
using System.Drawing.Design;

using ERR = C1.Win.BrateTra.RuntimeStrings.Errors;

using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Base class for BrateTra and C1DataView.
    /// </summary>
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl, C1.Util.Localization.ILocalizableGrid,
        System.ComponentModel.ISupportInitialize
    {
		#region ** properties and redirections

        /// <summary>
        /// Gets or sets the index of the first displayed row in the grid (including fixed rows).
        /// </summary>
		[
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
		]
		public int TopRow 
		{ 
			get 
			{
				// The visible range is recomputed lazily, only when it has been invalidated.
				if (!VisibleRange.IsValid)
                    UpdateVisibleRange();
				return VisibleRange.r1; 
			}
			set 
			{
				// The caller's update depth is saved and set to zero for the duration of the
				// scroll, then restored at the end. Scroll sizes are recomputed first when the
				// control is hidden or updates were suspended, because they may be stale in those
				// states.
				int ucount = UpdateCount;
				UpdateCount = 0;
				if (Visible == false || ucount > 0)
				{
					UpdateScrollSizes();
				}

				// Only rows past the fixed and frozen block can be scrolled to the top. The value
				// is raised to that first scrollable row and lowered to the last row. For example,
				// with 1 fixed row, 0 frozen and 10 rows, 0 becomes 1 and 15 becomes 9.
				int top = Rows.Fixed + Rows.Frozen;
				if (value < top)
					value = top;

				// At most last row-1 must be shown
				if (value >= Rows.Count)
					value = Rows.Count - 1;

				// Scroll if in range
				if (value >= top)
				{
					// Reached only when at least one scrollable row exists. If Rows.Count is at
					// most Fixed + Frozen, the clamped value stays below top and nothing scrolls.
					// dy is the pixel distance from the first scrollable row to the requested row.
					int dy = Rows[value].Top - Rows[top].Top;
					// The offset is capped at the scrollable height, so rows near the end stop at
					// the furthest scroll position. For example, with 20-pixel rows, top 1 and
					// value 6, dy is 100. If ScrollSize.Height is 60, dy becomes 60.
					int dx = ScrollSize.Height;
					if (dy > dx) dy = dx;

					// Scrolling down is stored as a negative Y offset. The horizontal position is
					// kept.
					this.ScrollPosition = new Point(ScrollPosition.X, -dy);
				}

				// Puts back the update depth saved on entry, so BeginUpdate/EndUpdate nesting
				// around this call stays balanced.
				UpdateCount = ucount;
			}
		}

        /// <summary>
        /// Gets the index of the rightmost displayed column in the grid.
        /// </summary>
		[
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public int RightCol
        {
            get
            {
                if (!VisibleRange.IsValid)
                    UpdateVisibleRange();
                return VisibleRange.c2;
            }
        }

        /// <summary>
        /// Gets the index of the bottommost visible row in the grid.
        /// </summary>
		[
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
		]
        public int BottomRow
        {
            get
            {
                if (!VisibleRange.IsValid)
                    UpdateVisibleRange();
                return VisibleRange.r2;
            }
        }

        /// <summary>
        /// Sets the text in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <param name="value">Text to display in the cell.</param>
        /// <param name="coerce">A value indicating whether to use type coercion when trying to set data the value is the wrong type for the cell.</param>
        /// <returns>
		/// A <see cref="Boolean"/> indicating whether the method succeded or not.
		/// </returns>
        public virtual bool SetData(int row, int col, object value, bool coerce)
        {
            // The single-cell path writes directly, with no BeginUpdate/EndUpdate and no commit of
            // the bound editing row.
            return TrySetCellData(row, col, value, coerce);
        }

        /// <summary>
        /// Sets the text in a range of cells.
        /// </summary>
        /// <param name="rg">A <see cref="CellRange"/> that specifies the range to copy the items to.</param>
        /// <param name="value">Text to display in the cell.</param>
        /// <param name="coerce">A value indicating whether to use type coercion when trying to set data the value is the wrong type for the cell..</param>
        /// <remarks>
        /// If <b>rg</b> is a single cell, this method is equivalent to calling
        /// <see cref="SetData(int, int, object)"/>.
        /// </remarks>
        /// <returns>
        /// <b>True</b> if all the cells in the range were set correctly, or <b>False</b>
        /// otherwise.
        /// </returns>
        public virtual bool SetData(CellRange rg, object value, bool coerce)
        {
            // Stays true only if every cell succeeds. A failed cell does not stop the loop, so the
            // other cells are still written.
            bool b = true;

            // sanity
            rg.Normalize();

            // The range was normalized just above, so r1 <= r2 and c1 <= c2 hold from here on.
            if (rg.IsSingleCell)
            {
                b = TrySetCellData(rg.r1, rg.c1, value, coerce);
            }
            else
            {
                // suspend layout
                this.BeginUpdate();

                // snapshot rows - to avoid problems if handlers insert or remove rows
                List<Row> rows = new List<Row>();
                // Row objects are captured before any write. Each write then looks up the row's
                // current Index, so a handler that inserts or removes rows does not shift later
                // writes onto the wrong row.
                for (int r = rg.r1; r <= rg.r2; r++)
                    rows.Add(Rows[r]);

                // put data into cells
                for (int r = 0; r < rows.Count; r++)
                    for (int c = rg.c1; c <= rg.c2; c++)
                        if (!TrySetCellData(rows[r].Index, c, value, coerce))
                            b = false;

                // When data-bound, the editing row is committed once, after all cells are written.
                if (Core.IsDataBound())
                    Core.Binding.CommitPendingEdit();
                
                // resume layout
                this.EndUpdate();
            }
            return b;
        }

        /// <summary>
        /// Sets the text in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <param name="value">Text to display in the cell.</param>
        public virtual bool SetData(int row, int col, object value)
        {
            return SetData(row, col, value, true);
        }

        /// <summary>
        /// Sets the text in a range of cells.
        /// </summary>
        /// <param name="rg">A <see cref="CellRange"/> that specifies the range to copy the items to.</param>
        /// <param name="value">Text to display in the cell.</param>
        /// <remarks>
        /// If <b>rg</b> is a single cell, this method is equivalent to calling
        /// <see cref="SetData(int, int, object)"/>.
        /// </remarks>
        /// <returns>
        /// <b>True</b> if all the cells in the range were set correctly, or <b>False</b>
        /// otherwise.
        /// </returns>
        public virtual bool SetData(CellRange rg, object value)
        {
            return SetData(rg, value, true);
        }

        /// <summary>
        /// Sets the text in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="colName">Name of the column with the cell.</param>
        /// <param name="value">Text to display in the cell.</param>
        /// <param name="coerce">A value indicating whether to use type coercion when trying to set data the value is the wrong type for the cell.</param>
        public virtual bool SetData(int row, string colName, object value, bool coerce)
        {
            return SetData(row, Cols.IndexOf(colName, true), value, coerce);
        }

        /// <summary>
        /// Sets the text in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="colName">Name of the column with the cell.</param>
        /// <param name="value">Text to display in the cell.</param>
        public virtual bool SetData(int row, string colName, object value)
        {
            return SetData(row, Cols.IndexOf(colName, true), value);
        }

        /// <summary>
        /// Sets the text in a cell while editing.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <param name="value">Text to display in the cell.</param>
        /// <param name="coerce">A value indicating whether to use type coercion.</param>
        protected internal virtual bool SetDataEdit(int row, int col, object value, bool coerce)
        {
            return SetData(row, col, value, coerce);
        }

        /// <summary>
        /// Gets the value of a grid cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <returns>
        /// An <see cref="object"/> containing the cell value. Use <b>ToString</b> on this
        /// object to get the display value.
        /// </returns>
		public virtual object GetData(int row, int col)
        {
            return Core.GetCellValue(row, col);
		}

        /// <summary>
        /// Gets the value of a grid cell.
        /// </summary>
        /// <param name="col">Column of the cell.</param>
        /// <param name="row">Row of the cell.</param>
        /// <param name="getCheck">Whether to resolve the check box state of the cell.</param>
        /// <returns>
        /// An <see cref="object"/> containing the cell value. Use <b>ToString</b> on this
        /// object to get the display value.
        /// </returns>
		public virtual object GetData(int row, int col, bool getCheck)
		{
			return Core.GetCellValueResolved(row, col, getCheck);
		}

        /// <summary>
        /// Return the object in the specified cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="colName">Name of the column with the cell.</param>
        /// <returns>An <see cref="object"/> containing the cell value.</returns>
        public virtual object GetData(int row, string colName)
        {
            return GetData(row, Cols.IndexOf(colName, true));
        }

        /// <summary>
        /// Returns the user data object associated with the specified cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <returns>The object stored in the cell's user data, if any, or <b>null</b>.</returns>
        public virtual object GetUserData(int row, int col)
        {
            return Core.GetCellUserData(row, col);
        }

        /// <summary>
        /// Returns the user data object associated with the specified cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="colName">Name of the column with the cell.</param>
        /// <returns>The object stored in the cell's user data, if any, or <b>null</b>.</returns>
        public virtual object GetUserData(int row, string colName)
        {
            return GetUserData(row, Cols.IndexOf(colName, true));
        }

        /// <summary>
        /// Assigns the specified object to the user data of the specified cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <param name="data">Object to store in the cell's user data.</param>
        public virtual void SetUserData(int row, int col, object data)
        {
            Core.SetCellUserData(row, col, data);
        }

        /// <summary>
        /// Assigns the specified object to the user data of the specified cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="colName">Name of the column with the cell.</param>
        /// <param name="data">Object to store in the cell's user data.</param>
        public virtual void SetUserData(int row, string colName, object data)
        {
            SetUserData(row, Cols.IndexOf(colName, true), data);
        }

        /// <summary>
        /// Gets the text to display in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <returns>
        /// A <see cref="String"/> containing the text to display in the cell.
        /// </returns>
        /// <remarks>
        /// <para>The <b>GetDataDisplay</b> method is different from <see cref="GetData(int, int)"/>,
        /// because it returns the text displayed in the cell, taking formatting into account. For
        /// example, if the cell contains the integer 32768 and the cell is formatted to display numbers
        /// with thousand separators, then GetData returns the string '32768' and GetDataDisplay returns
        /// the string '32,768'.</para>
        /// </remarks>
        public virtual string GetDataDisplay(int row, int col)
		{
            return Core.GetCellText(row, col);
		}

        /// <summary>
        /// Gets the text to display in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="colName">Name of the column with the cell.</param>
        /// <returns>
        /// A <see cref="String"/> containing the text to display in the cell.
        /// </returns>
        public virtual string GetDataDisplay(int row, string colName)
		{
			return Core.GetCellText(row, Cols.IndexOf(colName, true));
		}

        /// <summary>
        /// Gets the text to display in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Column of the cell.</param>
        /// <param name="img">Image assigned to the cell.</param>
        /// <param name="chk">Check box state of the cell.</param>
        /// <returns>
        /// A <see cref="String"/> containing the text to display in the cell.
        /// </returns>
        public virtual string GetDataDisplay(int row, int col, out System.Drawing.Image img, out CheckEnum chk)
        {
            return Core.GetCellDisplayText(row, col, out img, out chk);
        }

        /// <summary>
        /// Gets the text to display in a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="colName">Name of the column with the cell.</param>
        /// <param name="img">Image assigned to the cell.</param>
        /// <param name="chk">Check box state of the cell.</param>
        /// <returns>
        /// A <see cref="String"/> containing the text to display in the cell.
        /// </returns>
        public virtual string GetDataDisplay(int row, string colName, out System.Drawing.Image img, out CheckEnum chk)
        {
            return Core.GetCellDisplayText(row, Cols.IndexOf(colName, true), out img, out chk);
        }

        /// <summary>
        /// Gets or sets the grid selection mode.
        /// </summary>
		[
		Browsable(true),
		C1Category(typeof(RuntimeStrings), "Behavior"),
		DefaultValue(SelectionModeEnum.Default),
        C1Description(typeof(RuntimeStrings), "SelectionMode", "Gets or sets the grid selection mode.")
		]
        public SelectionModeEnum SelectionMode
        {
			get { return SelHandler.GetSelectionMode(); }
			set 
            {
                // Nothing happens when the mode is unchanged. After a change, the current
                // selection is reapplied without scrolling, so it takes the shape the new mode
                // allows.
                if (value != SelectionMode)
                {
                    // isLocalized is raised only while the mode is switched and the selection
                    // reapplied. The finally block clears it even if either step throws.
                    isLocalized = true;
                    try
                    {
                        SelHandler.SetSelectionMode(value);
                        Select(Row, Col, RowSel, ColSel, false);
                    }
                    finally
                    {
                        isLocalized = false;
                    }
                }
            }
        }

        /// <summary>
        /// Selects a range of cells and scrolls the specified cell intro view.
        /// </summary>
        /// <param name="rg">A <see cref="CellRange"/> object that defines the cell range to select.</param>
        /// <param name="show">Whether to scroll the specified cell into view or not.</param>
	    public void Select(CellRange rg, bool show)
	    {
            SelHandler.SelectRange(this, rg, show, false);
	    }

        /// <summary>
        /// Selects a range of cells and scrolls the specified cell intro view.
        /// </summary>
        /// <param name="rg">A <see cref="CellRange"/> object that defines the cell range to select.</param>
	    public void Select(CellRange rg)
	    {
	        Select(rg, true);
	    }

        /// <summary>
        /// Selects a range of cells.
        /// </summary>
        /// <param name="row">Row of the anchor cell.</param>
        /// <param name="col">Row of the anchor cell.</param>
        /// <param name="rowSel">Last row of the selection range.</param>
        /// <param name="colSel">Last column of the selection range.</param>
        /// <param name="show">Whether to scroll the specified cell into view or not.</param>
        public void Select(int row, int col, int rowSel, int colSel, bool show)
        {
            // row/col is the anchor and rowSel/colSel the moving end. The range is not normalized
            // here, so the anchor keeps its role even when it lies below or right of the end.
            Select(new CellRange(this.Core, row, col, rowSel, colSel), show);
        }

        /// <summary>
        /// Selects a range of cells.
        /// </summary>
        /// <param name="row">Row of the anchor cell.</param>
        /// <param name="col">Row of the anchor cell.</param>
        /// <param name="rowSel">Last row of the selection range.</param>
        /// <param name="colSel">Last column of the selection range.</param>
        public void Select(int row, int col, int rowSel, int colSel)
        {
            Select(row, col, rowSel, colSel, true);
        }

        /// <summary>
        /// Selects a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Row of the cell.</param>
        /// <param name="show">Whether to scroll the specified cell into view or not.</param>
        public void Select(int row, int col, bool show)
        {
            Select(row, col, row, col, show);
        }

        /// <summary>
        /// Selects a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="col">Row of the cell.</param>
        public void Select(int row, int col)
        {
            Select(row, col, true);
        }

        /// <summary>
		/// Selects the cell at the specified point (X is the column, Y is the row).
        /// </summary>
        /// <param name="pt">A <see cref="Point"/> object that specifies the selected cell.</param>
        /// <param name="show">Whether to scroll the specified cell into view or not.</param>
        internal void SelectPoint(Point pt, bool show)
        {
            // X is the column and Y is the row, so the point's coordinates are swapped into (row,
            // col) order.
            Select(pt.Y, pt.X, show);
        }

        /// <summary>
        /// Sets the end of the selection range (not the active or initial end of the range).
        /// </summary>
        internal void ExtendSelectionTo(int rowSel, int colSel, bool show)
        {
            // The raw selection range is used, so r1/c1 is the anchor and stays fixed. Only the
            // moving end changes.
            CellRange rg = SelHandler.GetSelection();
            // The selection is reapplied only when the moving end actually changes, which avoids a
            // redundant select and repaint.
            if (rg.r2 != rowSel || rg.c2 != colSel)
                Select(rg.r1, rg.c1, rowSel, colSel, show);
        }
        /// <summary>
        /// Sets the end of the selection range (not the active or initial end of the range).
        /// </summary>
        internal void ExtendSelectionToPoint(Point pt, bool show)
        {
            ExtendSelectionTo(pt.Y, pt.X, show);
        }

		internal void ApplySelection(int r, int c, bool fClearArray, RowCollection rows)
		{
			SelHandler.SelectCell(this, r, c, fClearArray, rows);
		}

        internal bool IsSelectionActive()
        {
            return SelHandler.IsCurrentCellSelectable();
        }

        /// <summary>
        /// Sorts the grid on a column.
        /// </summary>
        /// <param name="order">Sort order.</param>
        /// <param name="col">Index of the column to sort by.</param>
        /// <remarks>
        /// <para>The <b>Sort</b> method re-orders the rows
        /// of the grid based on the contents of the specified column.</para>
        /// </remarks>
        public virtual void Sort(SortFlags order, int col)
        {
            Sort(order, col, col);
        }

        /// <summary>
        /// Sorts the grid on a range of columns.
        /// </summary>
        /// <param name="order">Sort order.</param>
        /// <param name="col1">Index of the first column to sort by.</param>
        /// <param name="col2">Index of the second column to sort by.</param>
        /// <remarks>
        /// <para>The <b>Sort</b> method re-orders the rows
        /// of the grid based on the contents of the specified column. If more than
        /// one column is specified, then the method sorts based on <b>col1</b> and
        /// then on <b>col2</b>.</para>
        /// </remarks>
        public virtual void Sort(SortFlags order, int col1, int col2)
        {
            // Covers every non-fixed row, from Rows.Fixed to the last row. The sort glyph is shown
            // on col1 only, even when col2 is also used.
            Sort(order, new CellRange(Core, Rows.Fixed, col1, Rows.Count - 1, col2));
            ShowSortAt(order, col1);
        }

        /// <summary>
        /// Sorts rows within a range of cells.
        /// </summary>
        /// <param name="order">Sort order.</param>
        /// <param name="rg">A <see cref="CellRange"/> to sort.</param>
        /// <remarks>
        /// <para>The <b>Sort</b> method re-orders the rows
        /// of the grid based on the selected range of cells. Only rows within the selection are affected.</para>
        /// </remarks>
        public virtual void Sort(SortFlags order, CellRange rg)
        {
            Core.SortRange(order, rg);
            // -1 is passed as the column because rg may span several columns.
            ShowSortAt(order, -1);
        }

        /// <summary>
        /// Sorts rows in the grid.
        /// </summary>
        /// <param name="rowStart">The index of the first row to compare.</param>
        /// <param name="rowCount">The number of rows to compare.</param>
        /// <param name="comparer">An IComparer object to compare rows.</param>
        public virtual void Sort(int rowStart, int rowCount, IComparer comparer)
        {
            Core.SortRows(rowStart, rowCount, comparer);
            ShowSortAt(SortFlags.None, -1);
        }

        /// <summary>
        /// Sorts rows in the grid.
        /// </summary>
        /// <param name="comparer">An IComparer object to use to perform the comparison.</param>
        /// <remarks>
        /// Only the non-fixed rows in the grid are sorted.
        /// </remarks>
        public virtual void Sort(IComparer comparer)
        {
            // The count excludes fixed rows. For example, 10 rows with 1 fixed sorts rows 1 to 9,
            // which is 9 rows.
            Core.SortRows(Rows.Fixed, Rows.Count - Rows.Fixed, comparer);
            ShowSortAt(SortFlags.None, -1);
        }

        /// <summary>
        /// Sets the sort glyph in the column header.
        /// </summary>
        public void ShowSortAt(SortFlags order, int col)
        {
            Core.SetColumnSort(order, col);
        }

        /// <summary>
        /// Gets the range of selected cells in the grid.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
        ]
		public virtual CellRange Selection
		{
			get
            {
                // A normalized copy is returned, so r1 <= r2 and c1 <= c2 whatever direction the
                // user dragged.
                CellRange rg = SelHandler.GetSelection();
                rg.Normalize();
				return rg;
			}
		}

		// the selected ranges the exporter (374) saves with FileFlags.SelectedRangesOnly: this grid selects one range
		internal System.Collections.Generic.IList<CellRange> SelectionRanges
		{
			get { return new System.Collections.Generic.List<CellRange> { Selection }; }
		}

		/// <summary>
        /// Gets the cell where the selection is anchored.
        /// </summary>
        [ 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description(typeof(RuntimeStrings), "CursorCell", "Gets the anchor point of the selection (Row, Col)."),
		Browsable(false)
		]
        public virtual CellRange CursorCell
        {
			get
            {
                // The raw range is not normalized, so r1/c1 is the anchor. Collapsing r2/c2 onto
                // it yields the single anchor cell.
                CellRange rg = SelHandler.GetSelection();
                rg.r2 = rg.r1;
                rg.c2 = rg.c1;
                return rg;
			}
        }

        /// <summary>
        /// Ensures that a particular cell is fully visible.
        /// </summary>
        /// <param name="row">Index of the row to scroll into view.</param>
        /// <param name="col">Index of the column to scroll into view.</param>
        public virtual void ShowCell(int row, int col)
        {
            // Scroll sizes may be stale while hidden or while updates are suspended, so they are
            // refreshed before any measuring.
            if (Visible == false || UpdateCount > 0)
                UpdateScrollSizes();

            Rectangle rcBounds = ScrollableRectangle;
            Rectangle rcItem = GetCellRectDisplay(row, col);
            if (rcBounds.Contains(rcItem))
            {
                // already visible
                return;
            }

            // starting point
            Rectangle rcScroll = rcItem;

            // adjust horz
            Rectangle rcClient = this.ClientRectangle;
            // Fixed and frozen columns never scroll, so horizontal adjustment applies only to
            // columns at or past Cols.Fixed + Cols.Frozen.
            int u = Cols.Fixed + Cols.Frozen;
            if (col >= u)
            {
                // The cell is first shifted so its right edge meets the client's right edge. For
                // example, with a client right of 500 and a cell spanning 450 to 550, X moves from
                // 450 to 400.
                if (rcScroll.Right > rcClient.Right)
                    rcScroll.X -= rcScroll.Right - rcClient.Right;

                // Then the left edge is clamped to the first scrollable column. When the cell is
                // wider than the free space, its left edge wins and the right side stays clipped.
                int left = Cols[u].Left;
                if (rcScroll.X < left)
                    rcScroll.X = left;
            }

            // adjust vert
            u = Rows.Fixed + Rows.Frozen;
            // The same rule applies vertically: only rows past the fixed and frozen block are
            // adjusted. The bottom edge is fitted first, then the top is clamped.
            if (row >= u)
            {
                if (rcScroll.Bottom > rcClient.Bottom)
                    rcScroll.Y -= rcScroll.Bottom - rcClient.Bottom;

                int top = Rows[u].Top;
                if (rcScroll.Y < top)
                    rcScroll.Y = top;
            }

            // scroll if needed
            if (rcScroll.X != rcItem.X || rcScroll.Y != rcItem.Y)
            {
                Point pt = ScrollPosition;
                // Under right-to-left layout, the horizontal direction of the scroll offset is
                // reversed.
                int dx = Rtl ? rcItem.X - rcScroll.X : rcScroll.X - rcItem.X;
                int dy = rcScroll.Y - rcItem.Y;
                pt.Offset(dx, dy);
                ScrollPosition = pt;
            }
        }

        /// <summary>
        /// Forces the grid display to be refreshed the next time the control is painted.
        /// </summary>
        public new void Invalidate()
        {
            // While updates are suspended, nothing is repainted.
            if (UpdateCount <= 0)
                base.Invalidate();
        }

        /// <summary>
        /// Forces the display of a single cell to be refreshed the next time the control is painted.
        /// </summary>
        public void Invalidate(int row, int col)
        {
            Invalidate(new CellRange(this.Core, row, col));
        }

        /// <summary>
        /// Forces the display of a range of cells to be refreshed the next time the control is painted.
        /// </summary>
        public void Invalidate(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            Invalidate(new CellRange(this.Core, topRow, leftCol, bottomRow, rightCol));
        }

        /// <summary>
        /// Forces the display of a single cell to be refreshed the next time the control is painted.
        /// </summary>
        internal void ApplyScrollPosition(Point pt)
        {
            Invalidate(new CellRange(this.Core, pt.Y, pt.X));
        }

        /// <summary>
        /// Forces the display of a range of cells to be refreshed the next time the control is painted.
        /// </summary>
        public virtual void Invalidate(CellRange rg)
        {
            // Ranges are ignored while updates are suspended, like the parameterless overload.
            if (UpdateCount > 0)
                return;

            // expand ranges that refer to whole rows or columns
            if (rg.c1 < 0 && rg.r1 > -1)
            {
                // A negative column with a valid row means a whole row, so all columns are
                // covered.
                rg.c1 = 0;
                rg.c2 = Cols.Count - 1;
            }
            if (rg.r1 < 0 && rg.c1 > -1)
            {
                // A negative row with a valid column means a whole column, so all rows are
                // covered. If both are negative, the range stays invalid and is dropped below.
                rg.r1 = 0;
                rg.r2 = Rows.Count - 1;
            }
            if (!rg.IsValid)
                return;

            // normalize
            rg.Normalize();

            // skip rows/columns scrolled out of view
            if (rg.r1 > Rows.Fixed + Rows.Frozen)
            {
                // The view test applies only to ranges that start past the fixed and frozen block.
                // The comparison is strict, so a range starting at or above the first scrollable
                // row is always repainted.
                if (rg.r1 > BottomRow || rg.r2 < TopRow)
                    return;
            }
            if (rg.c1 > Cols.Fixed + Cols.Frozen)
            {
                // The same rule applies to columns, using the leftmost and rightmost displayed
                // columns.
                if (rg.c1 > RightCol || rg.c2 < LeftCol)
                    return;
            }

            // calculate rectangle to invalidate
            Rectangle rc = GetCellRectDisplay(rg.r1, rg.c1);
            // The union of the top-left and bottom-right cell rectangles covers everything in
            // between.
            if (!rg.IsSingleCell) rc = Rectangle.Union(rc, GetCellRectDisplay(rg.r2, rg.c2));

            // and invalidate
            base.Invalidate(rc);
        }

        /// <summary>
        /// Gets or sets the style collection used by the grid.
        /// </summary>
		[
		Browsable(true),
		RefreshProperties(ComponentModel.RefreshProperties.Repaint),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Category("Appearance"),
		C1Description(typeof(RuntimeStrings), "Styles", "Style collection.")
		]
		public SellaRexCollection Styles
		{
			get { return Core.SellaRexs; }
            set
            {
                // Assigning null is ignored and keeps the current collection.
                if (value == null)
                    return;

                // Replacing the collection is allowed only during ISupportInitialize
                // initialization or in the designer. At run time it throws.
                if (!InitializingFlag && !DesignMode)
                    throw new NotSupportedException(ERR.PropIsReadOnly);

                // The new collection is attached to Core before use. The control's BackColor is
                // then synced to the new Normal style.
                Core.SellaRexs = value;
                Core.SellaRexs.AttachGrid(this.Core);
                base.BackColor = this.Styles.Normal.BackColor;
            }
		}

		/// <summary>
		/// Gets or sets persistence information for the grid styles.
		/// </summary>
		[
		RefreshProperties(ComponentModel.RefreshProperties.All),
		EditorBrowsable(EditorBrowsableState.Never),
        DefaultValue((string)null),
        Browsable(false)
		]
		public string StyleInfo
		{
			get 
            {
                string style = Styles.BuildString(true);
                // Returns null when the styles match the default, so with DefaultValue(null) the
                // designer does not persist an unchanged style set.
                if (style != DefaultStyleInfo)
				    return style;
                return null;
			}
			set
            {
                // save this because ParseString sets it according to saved string!
                bool prevh = this.UseCompatibleTextRendering;

                // The collection is always cleared first. Assigning null therefore leaves the
                // styles as Clear left them, without parsing.
                Styles.Clear();
                if (value != null)
                {
                    Styles.ParseString(value);
                    // Parsing comes before the Rtl flag is applied to the parser, and before the
                    // saved UseCompatibleTextRendering is restored. The Normal style's font then
                    // becomes the control font.
                    Styles.Context.Rtl = this.Rtl;

                    // restore this in case it changed during ParseStyles
                    this.UseCompatibleTextRendering = prevh;

                    // use font from styles to prevent grid caption from changing!
                    base.Font = Styles.Normal.Font;
                }
            }
		}

        /// <summary>
        /// Gets or sets whether the grid should move the cursor 
        /// searching for entries as the user types.
        /// </summary>
        /// <remarks>
        /// The string is built using characters typed by the user, and
        /// the cursor jumps to the first row that starts with that string.
        /// </remarks>
		[
        C1Description(typeof(RuntimeStrings), "AutoSearch", "Gets or sets whether the grid should move the cursor searching for entries as the user types."),
		Browsable(true),
		DefaultValue(AutoSearchEnum.None),
		C1Category(typeof(RuntimeStrings), "Behavior")
		]
        public AutoSearchEnum AutoSearch
        {
			get { return KeyHandler.GetAutoSearchMode(); }
			set { KeyHandler.SetAutoSearchMode(value); }
        }

        /// <summary>
        /// Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.
        /// </summary>
        [
        DefaultValue(1.0),
        C1Category(typeof(RuntimeStrings), "Behavior"),
        Browsable(true),
        C1Description(typeof(RuntimeStrings), "AutoSearchDelay", "Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.")
        ]
        public double AutoSearchDelay
        {
            get { return KeyHandler.GetSearchDelay(); }
            set { KeyHandler.SetSearchDelay(value); }
        }

        /// <summary>
        /// Gets or sets the action to be performed when the user presses the ENTER key.
        /// </summary>
		[
        C1Category(typeof(RuntimeStrings), "Behavior"),
        Browsable(true),
        DefaultValue(KeyActionEnum.MoveDown),
		C1Description(typeof(RuntimeStrings), "KeyActionEnter", "Gets or sets the action to be performed when the user presses the ENTER key.")
		]
        public KeyActionEnum KeyActionEnter
        {
            get { return KeyHandler.EnterKeyAction; }
            set { KeyHandler.EnterKeyAction = value; }
        }

        /// <summary>
        /// Gets or sets the action to be performed when the user presses the TAB key.
        /// </summary>
		[
        C1Category(typeof(RuntimeStrings), "Behavior"),
        DefaultValue(KeyActionEnum.None),
        Browsable(true),
		C1Description(typeof(RuntimeStrings), "KeyActionTab", "Gets or sets the action to be performed when the user presses the TAB key.")
		]
        public KeyActionEnum KeyActionTab
        {
            get { return KeyHandler.TabKeyAction; }
            set { KeyHandler.TabKeyAction = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Image"/> to be used in cell buttons.
        /// </summary>
        [
        Category("Appearance"),
        Browsable(true),
        DefaultValue((string)null),
		C1Description(typeof(RuntimeStrings), "CellButtonImage", "Gets or sets the image to be used in cell buttons.")
		]
		public virtual Image CellButtonImage
		{
            get { return Core.GetBackgroundImage();}
            set { Core.SetBackgroundImage(value);}
		}

        /// <summary>
        /// Retrieves the row where the mouse is.
        /// </summary>
		[
		Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual int MouseRow
		{
			get { return HitTest().Row; }
		}

        /// <summary>
        /// Retrieves the column where the mouse is.
        /// </summary>
		[
		Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual int MouseCol
		{
			get { return HitTest().Column; }
		}

		#endregion

		#region ** new methods

        /// <summary>
        /// Returns a HitTestInfo object that identifies the grid element at a specific point.
        /// </summary>
        /// <param name="x">X-coordinate of the point to hit-test.</param>
        /// <param name="y">Y-coordinate of the point to hit-test.</param>
        public HitTestInfo HitTest(int x, int y)
        {
            return HitTester.HitTest(x, y);
        }

        /// <summary>
        /// Returns a HitTestInfo object that identifies the grid element at a specific point.
        /// </summary>
        /// <param name="pt">Point to hit-test.</param>
        public HitTestInfo HitTest(System.Drawing.Point pt)
        {
            return HitTester.HitTest(pt.X, pt.Y);
        }

        /// <summary>
        /// Returns a HitTestInfo object that identifies the grid element at the position of the mouse.
        /// </summary>
        public HitTestInfo HitTest()
        {
            // Control.MousePosition is in screen coordinates, so it is converted to client
            // coordinates first.
            return HitTest(PointToClient(Control.MousePosition));
        }

        /// <summary>
        /// Gets the bounding rectangle for a cell.
        /// </summary>
        /// <param name="row">Index of the cell's row.</param>
        /// <param name="col">Index of the cell's column.</param>
        /// <param name="show">Whether to scroll the cell into view or not.</param>
        /// <remarks>
		/// <para>The bounding rectangle is returned in the client coordinate system, running
		/// from (0, 0) to (Width-1, Height-1).</para>
        /// </remarks>
        /// <returns>
		/// A <see cref="Rectangle"/> containing the client coordinates of the given
		/// cell.
		/// </returns>
        public Rectangle GetCellRect(int row, int col, bool show)
        {
            // Scrolling happens before measuring, so the returned rectangle reflects the new
            // scroll position.
            if (show)
                ShowCell(row, col);
            return GetCellRectDisplay(row, col, true, true);
        }

        /// <summary>
        /// Gets the bounding rectangle for a cell.
        /// </summary>
        /// <param name="row">Index of the cell's row.</param>
        /// <param name="col">Index of the cell's column.</param>
        /// <remarks>
		/// <para>The bounding rectangle is returned in the client coordinate system, running
		/// from (0, 0) to (Width-1, Height-1).</para>
        /// </remarks>
        /// <returns>
		/// A <see cref="Rectangle"/> containing the client coordinates of the given
		/// cell.
		/// </returns>
        public Rectangle GetCellRect(int row, int col)
        {
            return GetCellRect(row, col, false);
        }

        /// <summary>
        /// Searches the grid for a string.
        /// </summary>
        /// <param name="strFind">String to find.</param>
        /// <param name="rowStart">Index of the row in which to start searching.</param>
        /// <param name="col">Index of the column to search in.</param>
        /// <param name="caseSensitive">Whether the search is caes-sensitive.</param>
        /// <param name="fullMatch">Whether the search matches the full cell.</param>
        /// <param name="wrap">Whether search should continue from top row when reaching end of rows.</param>
        /// <returns>
		/// An <see cref="Int32"/> containing the index of the first row that matches
		/// the search criteria, or -1 if there is no match.
		/// </returns>
        public virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
        {
            return Core.FindRowByText(strFind, rowStart, col, caseSensitive, fullMatch, wrap);
        }

        /// <summary>
        /// Searches the grid for an Object.
        /// </summary>
        /// <param name="objFind">Object to find.</param>
        /// <param name="rowStart">Index of the row on which to start searching.</param>
        /// <param name="col">Index of the column to search in.</param>
        /// <param name="wrap">Whether search should continue from first row when reaching
        /// the bottom row in the grid.</param>
        /// <returns>
		/// An <see cref="Int32"/> containing the index of the first row that matches
		/// the search criteria, or -1 if there is no match.
		/// </returns>
        public virtual int FindRow(object objFind, int rowStart, int col, bool wrap)
        {
            return Core.FindRowByValue(objFind, rowStart, col, wrap);
        }

        /// <summary>
        /// Searches the grid for a regular expression.
        /// </summary>
        /// <param name="pattern">Regular expression to look for.</param>
        /// <param name="rowStart">Index of the first row in which to start searching.</param>
        /// <param name="col">Index of the column to search in.</param>
        /// <param name="wrap">Whether search should continue from the first row when reaching
        /// the end of rows.</param>
        /// <returns>An <see cref="Int32"/> containing the index of the first row that matches the
        /// search criteria, or -1 if there is no match.</returns>
        public virtual int FindRowRegex(string pattern, int rowStart, int col, bool wrap)
        {
            return Core.FindRowByRegex(pattern, rowStart, col, wrap);
        }

		#endregion

		#region ** painting and drawing

        /// <summary>
        /// Gets or sets whether the grid should paint its contents.
        /// </summary>
        /// <remarks>
        /// <para>If you want to initialize a grid without showing it until
        /// it is fully loaded, add the grid rows and columns with the
        /// <b>Redraw</b> property set to <b>False</b>, then to <b>True</b>
        /// to turn painting on.</para>
        /// </remarks>
        [
        Browsable(false),
        C1Category(typeof(RuntimeStrings), "Behavior"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description(typeof(RuntimeStrings), "Redraw", "Gets or sets whether the grid should paint its contents.")
        ]
        public bool Redraw
        {
            get { return UpdateCount <= 0; }
            set
            {
                // This is not a single toggle. True unwinds every nested BeginUpdate, for example
                // calling EndUpdate three times at depth 3. False adds exactly one level, and only
                // when none is active.
                if (value)
                {
                    while (UpdateCount > 0) EndUpdate();
                }
                else
                {
                    while (UpdateCount <= 0) BeginUpdate();
                }
            }
        }

        /// <summary>
        /// Suspends layout until the <see cref="EndUpdate"/> method is called.
        /// </summary>
        public override void BeginUpdate()
        {
            base.BeginUpdate();
            // The depth is mirrored into Core after the base class changes it. Core is checked for
            // null first.
            if (Core != null) Core.SetUpdateDepth(UpdateCount);
        }

        /// <summary>
        /// Resumes layout after a call to the <see cref="BeginUpdate"/> method.
        /// </summary>
        public override void EndUpdate()
        {
            base.EndUpdate();
            // Scroll sizes, the visible range and unused styles are refreshed only when the
            // outermost update ends.
            if (UpdateCount <= 0)
            {
                UpdateScrollSizes();
                UpdateVisibleRange();
                Styles.ClearUnused();
            }
            if (Core != null) Core.SetUpdateDepth(UpdateCount);
        }

        /// <summary>
        /// Gets or sets whether the control should fire the OwnerDrawCell event.
        /// </summary>
        [
        C1Description(typeof(RuntimeStrings), "DrawMode", "Gets or sets whether the control should fire the OwnerDrawCell event."),
        DefaultValue(DrawModeEnum.Normal),
        C1Category(typeof(RuntimeStrings), "Behavior")
        ]
        public DrawModeEnum DrawMode
        {
            get { return DrawModeState; }
            set
            {
                // Repaints only when the mode actually changes.
                if (DrawModeState == value) return;
                DrawModeState = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the control should use an off-screen buffer when painting
        /// to reduce flicker.
        /// </summary>
        [
        C1Description(typeof(RuntimeStrings), "DoubleBuffer", "Gets or sets whether the control should use an off-screen buffer when painting to reduce flicker."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public bool DoubleBuffer
        {
            get { return this.GetStyle(ControlStyles.OptimizedDoubleBuffer); }
            set
            {
                if (this.DoubleBuffer == value)
                    return;
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, value);
            }
        }

        /// <summary>
        /// Gets or sets the characters used to separate rows and columns when
        /// getting or setting the <see cref="Clip"/> property of the grid.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public string ClipSeparators
        {
            get { return Core.ClipboardSeparators; }
            set 
            {
                // Exactly two characters are required, and they must differ. "\t\r" is accepted;
                // null, "\t\t" or a one-character string throws ArgumentException.
                if (value == null || value.Length != 2 || value[0] == value[1])
                    throw new ArgumentException(ERR.ClipSeparatorsMustBeDistinctChars);
                Core.ClipboardSeparators = value;
            }
        }

        /// <summary>
        /// Gets or sets the text in a range of cells, delimited by clip separator
        /// characters (tab '\t' and carriage return '\r').
        /// </summary>
        /// <remarks>
        /// <para>For example, to fill a grid with the days of the week and month names, call:</para>
        /// <code>brateTra1.Clip = "" +
        /// "Sunday\tMonday\tTuesday\tWednesday\tThursday\tFriday\tSaturday" + "\r" +
        /// "January\tFebruary\tMarch\tApril\tMay\tJune" + "\r" +
        /// "July\tAugust\tSeptember\tOctober\tNovember\tDecember";</code>
        /// </remarks>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public string Clip
        {
            get 
            { 
                // In ListBox mode the text comes from Core without a range. Other modes copy the
                // current clip range.
                if (SelectionMode == SelectionModeEnum.ListBox)
                    return Core.GetClipboardText(ClipboardCopyMode, false);
                else
                    return Core.GetRangeClipboardText(SelHandler.GetExpandedSelection(), ClipboardCopyMode, false);
            }
            set 
            {
                // Pastes into the current clip range without type checks, coercing values. The
                // returned size is discarded.
                MeasureText(SelHandler.GetExpandedSelection(), value, false, true);
            }
        }

		internal Size MeasureText(CellRange rg, string value, bool bCheckTypes, bool bCoerceData)
		{
			return Core.PasteText(this, rg, value, bCheckTypes, bCoerceData);
		}

        /// <summary>
        /// Clears the contents of a cell range.
        /// </summary>
		public void Clear(ClearFlags clearFlags, CellRange rg)
		{
			// Any open edit is applied first, so it lands before the clear rather than after it.
			FinishEditing();
            // Clearing content also resets the filter definition.
            if ((clearFlags & ClearFlags.Content) != 0)
                FilterDefinition = null;
			Core.ClearRange(clearFlags, rg);
		}

        /// <summary>
        /// Clears the contents of a cell range.
        /// </summary>
		public void Clear(ClearFlags clearFlags, int topRow, int leftCol, int bottomRow, int rightCol)
		{
			Clear(clearFlags, new CellRange(Core, topRow, leftCol, bottomRow, rightCol));
		}

        /// <summary>
        /// Clears the contents of a cell.
        /// </summary>
		public void Clear(ClearFlags clearFlags, int row, int col)
		{
			Clear(clearFlags, new CellRange(Core, row, col, row, col));
		}

        /// <summary>
        /// Clears the contents of the grid.
        /// </summary>
		public void Clear(ClearFlags clearFlags)
		{
			// Does nothing when Core is null. Otherwise the range covers every row and column,
			// fixed ones included.
			if (Core != null)
                Clear(clearFlags, new CellRange(Core, 0, 0, Rows.Count - 1, Cols.Count - 1));
		}

        /// <summary>
        /// Clears the contents of the grid.
        /// </summary>
        public virtual void Clear()
        {
            Clear(ClearFlags.All);
        }

        /// <summary>
        /// Returns a <see cref="C1.Win.BrateTra.CellRange"/> object that refers to a single cell.
        /// </summary>
        /// <param name="row">Cell's row index.</param>
        /// <param name="col">Cell's column index.</param>
        /// <returns>
        /// A <see cref="C1.Win.BrateTra.CellRange"/> object.
        /// </returns>
        public CellRange GetCellRange(int row, int col)
        {
            return new CellRange(Core, row, col);
        }

        /// <summary>
        /// Returns a <see cref="C1.Win.BrateTra.CellRange"/> object that refers to a range of cells.
        /// </summary>
        /// <param name="topRow">Row index of the top left cell in the range.</param>
        /// <param name="leftCol">Column index of the top left cell in the range.</param>
        /// <param name="bottomRow">Row index of the bottom right cell in the range.</param>
        /// <param name="rightCol">Column index of the bottom right cell in the range.</param>
        /// <returns>
        /// A <see cref="C1.Win.BrateTra.CellRange"/> object.
        /// </returns>
        public CellRange GetCellRange(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            return new CellRange(Core, topRow, leftCol, bottomRow, rightCol);
        }

        /// <summary>
        /// Creates an <see cref="Image"/> of the grid and assigns it to a metafile.
        /// </summary>
        public Image CreateImage()
        {
            return CreateImage(0, 0, Rows.Count - 1, Cols.Count - 1);
        }

        /// <summary>
		/// Creates an <see cref="Image"/> of part of the grid and assigns it to a metafile.
        /// </summary>
		/// <param name="topRow">The topmost row in the range returned.</param>
		/// <param name="leftCol">The leftmost column in the range returned.</param>
		/// <param name="bottomRow">The bottommost row in the range returned.</param>
		/// <param name="rightCol">The rightmost column in the range returned</param>
        public Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            CellRange rg = new CellRange(Core, topRow, leftCol, bottomRow, rightCol);
            return CreateImage(rg);
        }

        /// <summary>
        /// Creates an <see cref="Image"/> of part of the grid and assigns it to a metafile.
        /// </summary>
		/// <param name="rg">The cell range to return.</param>
        public Image CreateImage(CellRange rg)
        {
            return CreateImage(rg, EmfType.EmfOnly);
        }

        /// <summary>
        /// Creates an <see cref="Image"/> of part of the grid and assigns it to a metafile of
        /// the type specified by <b>emfType</b>.
        /// </summary>
		/// <param name="topRow">Index of the top row in the range.</param>
		/// <param name="leftCol">Index of the leftmost column in the range.</param>
		/// <param name="bottomRow">Index of the bottom row in the range.</param>
		/// <param name="rightCol">Index of the rightmost column in the range.</param>
		/// <param name="emfType">Type of metafile to create.</param>
		public Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol, EmfType emfType)
		{
            CellRange rg = new CellRange(Core, topRow, leftCol, bottomRow, rightCol);
            return CreateImage(rg, emfType);
        }

        /// <summary>
        /// Creates an <see cref="Image"/> of part of the grid and assigns it to a metafile of
        /// the type specified by <b>emfType</b>.
        /// </summary>
		/// <param name="rg">The cell range to include in the image.</param>
		/// <param name="emfType">Type of metafile to create.</param>
        public Image CreateImage(CellRange rg, EmfType emfType)
        {
            Metafile mf = null;

            try
            {
                // Updates are suspended while rows and columns are temporarily hidden. The finally
                // block always resumes them.
                this.BeginUpdate();

                // Hide rows/columns outside the range (saving them for restore)
                int r, c;
                List<int> hiddenRows = new List<int>();
                List<int> hiddenCols = new List<int>();

                // Rows
                rg.Normalize();
                // Hiding is needed only when the range does not already start at 0 and end at the
                // last row.
                if (rg.r1 > 0 || rg.r2 < (Rows.Count - 1))
                {
                    // The scan starts past the fixed and frozen rows, so those stay visible, and
                    // stops at r2. Rows after r2 are never hidden; drawing simply stops at r2.
                    // Only rows this method hides are recorded, so rows that were already hidden
                    // stay hidden.
                    for (r = Rows.Fixed + Rows.Frozen; r <= rg.r2; r++)
                    {
                        if (Rows[r].Visible && !rg.ContainsRow(r))
                        {
                            Rows[r].Visible = false;
                            hiddenRows.Add(r);
                        }
                    }
                }

                // Columns
                if (rg.c1 > 0 || rg.c2 < (Cols.Count - 1))
                {
                    for (c = Cols.Fixed + Cols.Frozen; c <= rg.c2; c++)
                    {
                        if (Cols[c].Visible && !rg.ContainsCol(c))
                        {
                            Cols[c].Visible = false;
                            hiddenCols.Add(c);
                        }
                    }
                }

                // store dimension used by metafile.
                Rectangle mfSize = new Rectangle(0, 0, Cols[rg.c2].Right, Rows[rg.r2].Bottom);
                // Right and Bottom are read after hiding, so they reflect only what is still
                // visible up to c2/r2. A zero width or height is raised to 1 pixel for the
                // metafile frame.
                if (mfSize.Width == 0)
                    mfSize.Width = 1;
                if (mfSize.Height == 0)
                    mfSize.Height = 1;

                using (Graphics g = CreateGraphics())
                {
                    g.PageUnit = GraphicsUnit.Pixel;
                    // The device context of a screen Graphics serves only as the metafile's
                    // reference. It is released right after the Metafile is created, before the
                    // Graphics is disposed.
                    IntPtr hDC = g.GetHdc();
                    mf = new Metafile(hDC, mfSize, MetafileFrameUnit.Pixel, emfType);
                    g.ReleaseHdc(hDC);
                }

                using (Graphics g = Graphics.FromImage(mf))
                {
                    // The whole frame is filled with the Normal back color first, so areas no cell
                    // covers are not left transparent.
                    g.FillRectangle(this.Styles.Normal.BackColorBrush, mfSize);

                    // SkipBrush holds the Normal back brush only while cells are drawn. It is
                    // reset to null afterwards.
                    SkipBrush = this.Styles.Normal.BackColorBrush;

                    rg.Normalize();
                    // Drawing starts at row 0 and column 0, so fixed rows and columns appear in
                    // the image along with the range.
                    for (r = 0; r <= rg.r2; r++)
                    {
                        // Rows with no display height are skipped. Zero-width columns are skipped
                        // inside DrawCellImage, where the clipped rectangle comes out empty.
                        if (Rows[r].HeightDisplay <= 0)
                            continue; // skip hidden rows!
                        for (c = 0; c <= rg.c2; c++)
                            DrawCellImage(g, r, c, mfSize);
                    }

                    SkipBrush = null;

                    // lastly, if the EmptyArea has a border, get a little paint on it :)
                    SellaRex cs = Styles[SellaRexEnum.EmptyArea];
                    if (cs.Border.Style != BorderStyleEnum.None)
                    {
                        // The EmptyArea border is drawn around the full frame, then again on a
                        // 1-pixel strip along the left edge and one along the top edge.
                        cs.nativeStyle.Draw(g, mfSize, string.Empty, null, DrawCellFlagsKind.Border);

                        Rectangle emptyRect = mfSize;
                        emptyRect.Width = 1;
                        cs.nativeStyle.Draw(g, emptyRect, string.Empty, null, DrawCellFlagsKind.Border);

                        emptyRect = mfSize;
                        emptyRect.Height = 1;
                        cs.nativeStyle.Draw(g, emptyRect, string.Empty, null, DrawCellFlagsKind.Border);
                    }
                }

                // Restore hidden ranges.
                foreach (int row in hiddenRows)
                    Rows[row].Visible = true;

                // Columns
                foreach (int col in hiddenCols)
                    Cols[col].Visible = true;
            }
            finally
            {
                this.EndUpdate();
            }

            return mf;
        }

        /// <summary>
        /// Draws an individual grid cell.
        /// </summary>
        /// <remarks>
        /// This method can be overridden to customize the painting of grid cells.
        /// </remarks>
        protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
        {
            // compute cell bounds
            Rectangle rcItem = Core.GetCellRectangle(row, col);
            // The cell is clipped to the image bounds. An empty result means the cell lies outside
            // them or is hidden, and nothing is drawn.
            rcItem.Intersect(rcBounds);
            if (rcItem.Width == 0 || rcItem.Height == 0) return;

            // adjust location for 'right to left' layout
            if (Rtl)
            {
                // The cell is mirrored inside the bounds for right-to-left layout. For example,
                // with a bounds width of 300, a cell at X 0 and width 100 moves to X 200.
                rcItem.X = rcBounds.Width - rcItem.Width - rcItem.X;
            }

            // get cell content
            Image img;
            CheckEnum chk;
            string s = GetDataDisplay(row, col, out img, out chk);

            // get cell's style
            Style sellaRex = ResolveSellaRex(row, col);

            DrawCellContent(g, row, col, sellaRex, rcItem, s, img, chk);
        }

        #endregion

        #region ** editing + linked editor

        /// <summary>
        /// Gets or sets a reference to the cell editor that is currently active.
        /// </summary>
        [
        C1Description(typeof(RuntimeStrings), "Editor", "Gets or sets a reference to the cell editor that is currently active."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public Control Editor
        {
            get { return EditHandler.EditorControl; }
            set
            {
                // The editor can be replaced only while LayoutPending is true. Otherwise
                // ApplicationException is thrown.
                if (!LayoutPending)
                    throw new ApplicationException(ERR.EditorCannotBeSet);
                EditHandler.EditorControl = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of items to be used by the drop-down editor.
        /// </summary>
        /// <remarks>
        /// <para>The ComboList is a string containing a list of
        /// items to show in a drop-down combo list when the use
        /// starts editing a cell. For example, you could assign the
        /// following string to the <b>ComboList</b> property:</para>
        /// <code>grid.ComboList = "Apple|Pear|Cherry|Grape";</code>
        /// </remarks>
		[
		Browsable(false),
        C1Description(typeof(RuntimeStrings), "ComboList", "Gets or sets the list of items to be used by the drop-down editor."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public string ComboList
        {
            get { return Core.DefaultComboList; }
            // Null and the empty string are both stored as null, so they mean the same thing.
            set { Core.DefaultComboList = (value == null || value.Length == 0) ? null : value; }
        }

        /// <summary>
        /// Gets or sets the input mask to use when editing cells.
        /// </summary>
		[
        Editor("C1.Win.BrateTra.Design.InputMaskEditor, C1.Win.BrateTra.4.Design", typeof(System.Drawing.Design.UITypeEditor)),
        C1Description(typeof(RuntimeStrings), "EditMask", "Gets or sets the input mask to use when editing cells."),
		Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public string EditMask
        {
            get { return Core.DefaultEditMask; }
            // As with ComboList, an empty mask is stored as null.
            set { Core.DefaultEditMask = (value==null || value.Length==0)? null: value; }
        }

        /// <summary>
        /// Opens the cell editor associated with the grid.
        /// </summary>
        /// <param name="row">Row of the cell to edit.</param>
        /// <param name="col">Column of the cell to edit.</param>
        /// <param name="key">Starting key for the edit.</param>
        /// <returns>
        /// A <see cref="Boolean"/> indicating whether the method started editing
        /// or not.
        /// </returns>
        public virtual bool StartEditing(int row, int col, char key)
        {
            return StartEditing(row, col, key, true);
        }

        /// <summary>
        /// Opens the cell editor if it's allowed.
        /// </summary>
        /// <param name="row">Row of the cell to edit.</param>
        /// <param name="col">Column of the cell to edit.</param>
        /// <returns><b>True</b> if editing started successfully, or <b>False</b> otherwise.</returns>
        public bool StartEditing(int row, int col)
        {
            // '\r' is passed as the starting key, with force set.
            return StartEditing(row, col, '\r', true);
        }

        /// <summary>
        /// Opens the cell editor if it's allowed.
        /// </summary>
        /// <returns><b>True</b> if editing started successfully, or <b>False</b> otherwise.</returns>
        public bool StartEditing()
        {
            return StartEditing(this.Row, this.Col, '\r', true);
        }

        /// <summary>
        /// Applies the current editor's contents and exits edit mode.
        /// </summary>
        /// <returns><b>True</b> if editing finished successfully, or <b>False</b> otherwise.</returns>
        public bool FinishEditing()
        {
            return FinishEditing(false);
        }

        /// <summary>
        /// Applies or aborts the current editor's contents and exits edit mode.
        /// </summary>
        /// <param name="cancel">Whether to apply (<b>False</b>) or cancel (<b>True</b>) the changes.</param>
        /// <returns><b>True</b> if editing finished successfully, or <b>False</b> otherwise.</returns>
        public bool FinishEditing(bool cancel)
        {
            return EditHandler.EndEdit(cancel);
        }

        /// <summary>
        /// Opens the cell editor associated with the grid.
        /// </summary>
        /// <param name="row">Row of the cell to edit.</param>
        /// <param name="col">Column of the cell to edit.</param>
        /// <param name="key">Starting key for the edit.</param>
        /// <param name="force">Whether to start the editor even if there is no mouse or key.</param>
        /// <returns>
        /// A <see cref="Boolean"/> containing <b>True</b> if the editor was activated successfully.
        /// </returns>
        protected internal virtual bool StartEditing(int row, int col, char key, bool force)
        {
            // The selection moves only when the cell lies outside it. The move also scrolls the
            // cell into view, so a multi-cell selection containing the cell is kept.
            if (!Selection.Contains(row, col))
                Select(row, col);

            return EditHandler.BeginEdit(row, col, key, force, Point.Empty, false);
        }

        /// <summary>
        /// Opens the cell editor associated with the grid.
        /// </summary>
        /// <param name="row">Row of the cell to edit.</param>
        /// <param name="col">Column of the cell to edit.</param>
        /// <param name="ptMouse">Mouse position.</param>
        /// <param name="dblClick">Whether the editor was activated with a double click.</param>
        /// <returns>
        /// A <see cref="Boolean"/> containing <b>True</b> if the editor was activated successfully.
        /// </returns>
        protected internal virtual bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
        {
            // Mouse-started edits pass no key (char 0) and no force, and leave the selection
            // unchanged.
            return EditHandler.BeginEdit(row, col, (char)0, false, ptMouse, dblClick);
        }

		#endregion

		#region ** tree / grouping

        /// <summary>
        /// Gets an object that defines the grid's tree and outline appearance.
        /// </summary>
		[
		C1Description(typeof(RuntimeStrings), "Tree", "Controls the appearance of the grid tree (outline column)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(true),
		C1Category(typeof(RuntimeStrings), "Layout")
		]
        public GridTree Tree
        {
            get { return Core.Tree; }
        }

        /// <summary>
        /// Gets the top-level nodes in the grid's tree.
        /// </summary>
        [Browsable(false)]
        public Node[] Nodes
        {
            get
            {
                List<Node> nodes = new List<Node>();
                // Every row is scanned on each call, and a new array is built each time. Nodes
                // keep row order. Only level-0 nodes are returned, and the array is empty when
                // there are none.
                foreach (Row row in Rows)
                {
                    if (row.IsNode)
                    {
                        Node node = row.Node;
                        if (node.Level == 0)
                            nodes.Add(node);
                    }
                }

                return nodes.ToArray();
            }
        }

		#endregion

        #region ** master-detail

        /// <summary>
        /// Gets or sets the specific list in a DataSource object that the 
        /// grid should display.
        /// </summary>
        [
        C1Category(typeof(RuntimeStrings), "Data"),
        DefaultValue(""),
        Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor)),
        C1Description(typeof(RuntimeStrings), "DataMember", "Gets or sets the specific list in a DataSource object that the grid should display.")
        ]
        public string DataMember
        {
            get
            {
                return Core.GetDataMember();
            }
            set
            {
                // The comparison must run before SetDataMember, because DataMember reads back the
                // new value afterwards. SetDataMember still runs when the value is unchanged, but
                // the changed event does not fire.
                bool changed = value != DataMember;
                Core.SetDataMember(this, value);

                if (changed)
                {
                    OnDataMemberChanged(EventArgs.Empty);
                }
            }
        }

        #endregion
    }
}
