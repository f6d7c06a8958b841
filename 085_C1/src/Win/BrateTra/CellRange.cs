using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;

using C1.Util.Localization;
using C1.Win.BrateTra.Util;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    ///  Represents a range of cells in the grid.
    /// </summary>
    public struct CellRange
    {
        #region Object Model

        /// <summary>
        /// Builds a single-cell range where both corners are the same row and column.
        /// </summary>
        internal CellRange(GridCore panel, int r, int c)
        {
            this.grid = panel;
            this.StartRow = this.EndRow = r;
            this.StartCol = this.EndCol = c;
        }
        internal CellRange(GridCore panel, int r1, int c1, int r2, int c2)
        {
            this.grid = panel;

            this.StartRow = r1;
            this.StartCol = c1;

            // A negative end coordinate collapses the range to the start row or column, so passing
            // -1 for r2 and c2 gives a single cell at (r1, c1).
            this.EndRow = (r2 >= 0) ? r2 : r1;
            this.EndCol = (c2 >= 0) ? c2 : c1;
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Gets the value indicating that the <see cref="CellRange"/> represents a single cell.
        /// </summary>
        public bool IsSingleCell
        {
            // Compares the raw corners, so this holds whether or not the range has been
            // normalized.
            get { return this.StartRow == this.EndRow && this.StartCol == this.EndCol; }
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/>. When true, indicates that this cell range is a valid range of cells.
        /// </summary>
        public bool IsValid
        {
            // A range is valid only when all four corners are non-negative, it has a panel, and
            // neither corner falls in a removed row or column. Cells between the corners are not
            // checked one by one.
            get
            {
                // range values
                if (this.StartRow < 0 || this.EndRow < 0 ||
                  this.StartCol < 0 || this.EndCol < 0 || grid == null)
                    return false;

                // verify rows and cols exist
                if (grid.IsCellOutOfRange(this.StartRow, this.StartCol) || grid.IsCellOutOfRange(this.EndRow, this.EndCol))
                    return false;

                // valid!
                return true;
            }
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> indicating if the <see cref="CellRange"/> contains the specified row.
        /// </summary>
        public bool ContainsRow(int row)
        {
            // Any negative corner means no row is contained. The two-way test accepts ranges whose
            // start lies below their end, so Normalize is not a precondition.
            if (this.StartRow < 0 || this.EndRow < 0) return false;
            return (row >= this.StartRow && row <= this.EndRow) || (row >= this.EndRow && row <= this.StartRow);
        }
        /// <summary>
        /// Gets a <see cref="Boolean" /> indicating if the <see cref="CellRange" /> contains the specified column.
        /// </summary>
        public bool ContainsCol(int col)
        {
            // Same rule as ContainsRow: a negative corner contains nothing, and either column
            // order is accepted.
            if (this.StartCol < 0 || this.EndCol < 0) return false;
            return (col >= this.StartCol && col <= this.EndCol) || (col >= this.EndCol && col <= this.StartCol);
        }
        /// <summary>
        /// Gets a <see cref="Boolean" /> indicating if the <see cref="CellRange" /> contains the specified cell,
        /// where r and c represent row and column indexes respectively.
        /// </summary>
        public bool Contains(int row, int col)
        {
            return this.ContainsRow(row) && this.ContainsCol(col);
        }

        /// <summary>
        /// Gets the index of the first row in the <see cref="CellRange" />.
        /// Always &lt;= than BottomRow.
        /// </summary>
        public int TopRow
        {
            // Returns the smaller of the two row corners, so a range running bottom-up still
            // reports its true top. For example, StartRow 7 and EndRow 3 give TopRow 3.
            get
            {
                if (this.StartRow > this.EndRow)
                    return this.EndRow;
                else return this.StartRow;
            }
        }
        /// <summary>
        /// Gets the index of the last row in the <see cref="CellRange" />.
        /// Always &gt;= than TopRow.
        /// </summary>
        public int BottomRow
        {
            // Returns the larger row corner, the counterpart of TopRow.
            get
            {
                if (this.EndRow < this.StartRow)
                    return this.StartRow;
                else
                    return this.EndRow;
            }
        }
        /// <summary>
        ///  Gets the index of the first column in the <see cref="CellRange" />.
        /// Always &lt;= than RightCol.
        /// </summary>
        public int LeftCol
        {
            // Returns the smaller column corner, so column order in the range does not matter.
            get
            {
                if (this.StartCol > this.EndCol)
                    return this.EndCol;
                else return this.StartCol;
            }
        }
        /// <summary>
        /// Gets the index of the last column in the <see cref="CellRange" />.
        /// Always &gt;= than LeftCol.
        /// </summary>
        public int RightCol
        {
            // Returns the larger column corner, the counterpart of LeftCol.
            get
            {
                if (this.EndCol < this.StartCol)
                    return this.StartCol;
                else
                    return this.EndCol;
            }
        }

        /// <summary>
        /// Make sure the range is normalized so that
        ///  - StartRow,StartCol is top-left corner
        ///  - EndRow,EndCol is bottom-right corner
        /// </summary>
        public void Normalize()
        {
            // This mutates the struct in place, so it only affects the variable it is called on. A
            // copy taken from a collection or a property is not changed.
            if (this.StartRow > this.EndRow)
            { int t = this.StartRow; this.StartRow = this.EndRow; this.EndRow = t; }
            if (this.StartCol > this.EndCol)
            { int t = this.StartCol; this.StartCol = this.EndCol; this.EndCol = t; }
        }

        /// <summary>
        /// Gets or sets the content of the specified <see cref="CellRange"/>.
        /// </summary>
        public object Data
        {
            // Reading returns only the start cell, which may not be the top-left one. Writing
            // covers every cell.
            get
            {
                this.ThrowIfInvalid();
                return grid.GetCellValue(this.StartRow, this.StartCol);
            }
            set
            {
                this.ThrowIfInvalid();
                // Loops over TopRow..BottomRow and LeftCol..RightCol so every cell is written even
                // when the range runs backwards.
                for (int r = this.TopRow; r <= this.BottomRow; r++)
                    for (int c = this.LeftCol; c <= this.RightCol; c++)
                        grid.SetCellValue(r, c, value);
            }
        }

        /// <summary>
        /// Gets the formatted contents of the specified <see cref="CellRange"/>.
        /// </summary>
        public string DataDisplay
        {
            get
            {
                this.ThrowIfInvalid();
                // Like Data, this formats only the start cell.
                return grid.GetCellText(this.StartRow, this.StartCol);
            }
        }

        /// <summary>
        /// Gets or sets the formatting (<see cref="SellaRex"/>) associated with the <see cref="CellRange"/>.
        /// </summary>
        public SellaRex Style
        {
            get
            {
                this.ThrowIfInvalid();

                // get the style of first cell
                Util.Styles.Style s = grid.GetCellOwnStyle(this.StartRow, this.StartCol);

                // and make sure all cells have it
                for (int r = this.TopRow; r <= this.BottomRow; r++)
                    for (int c = this.LeftCol; c <= this.RightCol; c++)
                    {
                        // Skips the start cell, which already holds s.
                        if (r != this.StartRow || c != this.StartCol)
                            grid.SetSellaRex(r, c, s);
                    }

                // Wraps the shared internal style, so edits through the returned SellaRex reach
                // every cell that now uses it.
                return s != null ? new SellaRex(s) : null;
            }
            set
            {
                // A null value clears the style from every cell. This setter, unlike the others,
                // does not call ThrowIfInvalid first.
                Util.Styles.Style s = value != null ? value.nativeStyle : null;
                for (int r = this.TopRow; r <= this.BottomRow; r++)
                    for (int c = this.LeftCol; c <= this.RightCol; c++)
                        grid.SetSellaRex(r, c, s);
            }
        }

        /// <summary>
        /// Guarantees that the specified <see cref="CellRange"/> has a style set.
        /// </summary>
        /// <returns>
        /// The style of the first cell in the range, or a new style if
        /// that cell has no style assigned.
        /// </returns>
        /// <remarks>
        /// This method is intended to be used when setting properties of a style.
        /// For example, to make a range of cells appear highlighted with a yellow
        /// background color, use:
        /// <code>dr.StyleNew.BackColor = Color.Yellow;</code>
        /// </remarks>
        public SellaRex StyleNew
        {
            get
            {
                this.ThrowIfInvalid();
                // Going through Style spreads the start cell's style across the range. A new style
                // is created only when that cell had none.
                SellaRex cs = this.Style;
                if (cs == null)
                {
                    Util.Styles.Style style = grid.SellaRexs.CreateUnnamedStyle();
                    cs = new SellaRex(style);
                    // Assigning through Style puts the same new internal style on all cells, so
                    // later changes to cs apply to the whole range.
                    this.Style = cs;
                }
                return cs;
            }
        }

        /// <summary>
        /// Gets the display style of the <see cref="CellRange"/>.
        /// </summary>
        public SellaRex StyleDisplay
        {
            get
            {
                this.ThrowIfInvalid();
                // Returns the resolved display style of the start cell only, always wrapped and
                // never null.
                Util.Styles.Style st = grid.ResolveSellaRex(this.StartRow, this.StartCol);
                return new SellaRex(st);
            }
        }

        /// <summary>
        /// Gets or sets the checkbox state.
        /// </summary>
        [DefaultValue(CheckEnum.None)]
        public CheckEnum Checkbox
        {
            get
            {
                this.ThrowIfInvalid();
                // The getter reads the start cell, while the setter writes the same state to every
                // cell in the range.
                return grid.GetCheckState(this.StartRow, this.StartCol);
            }
            set
            {
                this.ThrowIfInvalid();
                for (int r = this.TopRow; r <= this.BottomRow; r++)
                    for (int c = this.LeftCol; c <= this.RightCol; c++)
                        grid.SetCheckState(r, c, value);
            }
        }

        /// <summary>
        /// Gets or sets an image associated with the specified <see cref="CellRange"/>.
        /// </summary>
        public Image Image
        {
            get
            {
                this.ThrowIfInvalid();
                // Reads the image of the start cell only. The setter assigns the same Image
                // reference to every cell.
                return grid.GetCellImage(this.StartRow, this.StartCol);
            }
            set
            {
                this.ThrowIfInvalid();
                for (int r = this.TopRow; r <= this.BottomRow; r++)
                    for (int c = this.LeftCol; c <= this.RightCol; c++)
                        grid.SetCellImage(r, c, value);
            }
        }

        /// <summary>
        /// Gets or sets user specified data associated with the <see cref="CellRange"/>.
        /// This may be a number, a string, a reference to an object, etc.
        /// </summary>
        public object UserData
        {
            get
            {
                this.ThrowIfInvalid();
                // Reads user data from the start cell only. The setter stores the same object in
                // every cell.
                return grid.GetCellUserData(this.StartRow, this.StartCol);
            }
            set
            {
                this.ThrowIfInvalid();
                for (int r = this.TopRow; r <= this.BottomRow; r++)
                    for (int c = this.LeftCol; c <= this.RightCol; c++)
                        grid.SetCellUserData(r, c, value);
            }
        }

        /// <summary>
        /// Gets or sets the content of the specified <see cref="CellRange"/> as a delimited string.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Clip
        {
            get
            {
                this.ThrowIfInvalid();
                // Copies data only, with no formatting, as a delimited string.
                return grid.GetRangeClipboardText(this, ClipboardCopyModeEnum.DataOnly, false);
            }
            set
            {
                this.ThrowIfInvalid();
                // The paste is aimed at this range with no source grid. The meaning of the two
                // flags is defined by Paste.
                grid.PasteText(null, this, value, false, true);
            }
        }

        /// <summary>
        /// Removes the attributes from a <see cref="CellRange"/> in the <see cref="BrateTraBase"/>.
        /// </summary>
        /// <param name="clearFlags">Which attributes to remove.</param>
        public void Clear(ClearFlags clearFlags)
        {
            this.ThrowIfInvalid();
            // Clears each cell with the given flags, in either corner order.
            for (int r = this.TopRow; r <= this.BottomRow; r++)
                for (int c = this.LeftCol; c <= this.RightCol; c++)
                    grid.ClearCell(r, c, clearFlags);
        }

        /// <summary>
        /// Returns a <see cref="String"/> describing the coordinates of the range.
        /// </summary>
        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            // Prints the raw Start and End corners, not TopRow/LeftCol, so the output shows the
            // range's direction.
            return string.Format(ci, "CellRange: ({0},{1})-({2},{3})",
              this.StartRow, this.StartCol, this.EndRow, this.EndCol);
        }

        #endregion

        #region Implementation - grid access

        /// <summary>
        /// Clears each editable cell outside except as if the user had edited it, raising
        /// BeforeEdit, editing-start and AfterEdit for each one.
        /// </summary>
        internal void ClearExcept(CellRange except)
        {
            // get flex
            BrateTraBase flex = grid.Owner;
            // Nothing is cleared when the grid is gone or editing is disabled.
            if (flex == null || !flex.AllowEditing) return;

            // execute events
            for (int r = this.TopRow; r <= this.BottomRow; r++)
                for (int c = this.LeftCol; c <= this.RightCol; c++)
                {
                    // ignore the everything-but cell
                    if (except.Contains(r, c)) continue;

                    // don't clear readonly cells
                    if (!flex.CanEditCell2(r, c))
                        continue;

                    // start editing the cell
                    RowColEventArgs e = new RowColEventArgs(r, c);
                    // Handlers can cancel at BeforeEdit or at editing start. A cell is set to null
                    // only when neither cancels.
                    flex.OnBeforeEdit(e);

                    // if allowed, clear cell and get after edit
                    if (!e.Cancel)
                    {
                        flex.StartEdit2(e);
                        if (!e.Cancel)
                        {
                            flex.SetData(r, c, null);
                            flex.OnAfterEdit(e);
                        }
                    }
                }
        }
        internal void ClearAll()
        {
            // The Invalid range contains nothing because of its negative corners, so no cell is
            // excluded.
            this.ClearExcept(CellRange.Invalid);
        }
        internal void ThrowIfInvalid()
        {
            if (!this.IsValid)
                throw new ArgumentException(Localizer.GetString("CellRange is invalid."));
        }

        #endregion

        #region Implementation - range calculations

        /// <summary>
        /// Extends this range to include another.
        /// </summary>
        /// <param name="cr">A <see cref="CellRange"/> to be extended.</param>
        /// <returns>A <see cref="CellRange"/> that covers both cell ranges.</returns>
        internal CellRange Union(CellRange cr)
        {
            // cr is a copy, so the caller's range is unchanged. The result is normalized and keeps
            // cr's panel.
            cr.StartRow = Math.Min(TopRow, cr.TopRow);
            cr.EndRow = Math.Max(BottomRow, cr.BottomRow);
            cr.StartCol = Math.Min(LeftCol, cr.LeftCol);
            cr.EndCol = Math.Max(RightCol, cr.RightCol);
            return cr;
        }

        /// <summary>
        /// Checks whether the range overlaps another.
        /// </summary>
        /// <param name="cr">A <see cref="CellRange"/> to be checked.</param>
        /// <returns>A <see cref="Boolean"/>, true if ranges intersect, false if they don't.</returns>
        internal bool Intersects(CellRange cr)
        {
            // Compares bounds from TopRow/BottomRow/LeftCol/RightCol, so the corner order of
            // either range does not matter. Ranges that only touch at an edge count as
            // intersecting.
            if (this.BottomRow < cr.TopRow) return false;
            if (this.TopRow > cr.BottomRow) return false;
            if (this.RightCol < cr.LeftCol) return false;
            if (this.LeftCol > cr.RightCol) return false;
            return true;
        }

        /// <summary>
        /// Extends the passed range to the opposite edge of this range when both share
        /// the same columns (or rows) and one edge.
        /// </summary>
        /// <param name="cr">A <see cref="CellRange"/> to be extended.</param>
        /// <returns>A <see cref="CellRange"/> representing the cells extended, or an empty range.</returns>
        internal CellRange ExpandToEdge(CellRange cr)
        {
            // Works on a normalized copy so the edge comparisons below can use Start/End directly.
            cr.Normalize();

            // extend row range
            if (cr.StartCol == this.LeftCol && cr.EndCol == this.RightCol)
            {
                if (cr.StartRow == this.TopRow)
                {
                    // When the top edges match, the result runs from cr's bottom to this range's
                    // bottom. For example, this=rows 2..9 and cr=rows 2..4 give rows 4..9.
                    cr.StartRow = Math.Min(cr.EndRow, this.BottomRow);
                    cr.EndRow = Math.Max(cr.EndRow, this.BottomRow);
                    return cr;
                }
                else if (cr.EndRow == this.BottomRow)
                {
                    // EndRow is set before StartRow because it reads the old StartRow. For
                    // example, this=rows 2..9 and cr=rows 6..9 give rows 2..6.
                    cr.EndRow = Math.Max(cr.StartRow, this.TopRow);
                    cr.StartRow = Math.Min(cr.StartRow, this.TopRow);
                    return cr;
                }
            }

            // extend col range
            if (cr.StartRow == this.TopRow && cr.EndRow == this.BottomRow)
            {
                if (cr.StartCol == this.LeftCol)
                {
                    // Column version of the top-edge case: from cr's right column out to this
                    // range's right column.
                    cr.StartCol = Math.Min(cr.EndCol, this.RightCol);
                    cr.EndCol = Math.Max(cr.EndCol, this.RightCol);
                    return cr;
                }
                else if (cr.EndCol == this.RightCol)
                {
                    // EndCol is computed first because it reads the unchanged StartCol.
                    cr.EndCol = Math.Max(cr.StartCol, this.LeftCol);
                    cr.StartCol = Math.Min(cr.StartCol, this.LeftCol);
                    return cr;
                }
            }

            // no range
            cr.StartRow = cr.EndRow = cr.StartCol = cr.EndCol = -1;
            return cr;
        }

        #endregion

        #region ** fields

        internal GridCore grid;
        public int r1;
        public int c1;
        public int r2;
        public int c2;
        // the corners under the names the grid's code gives them (r1, c1, r2, c2)
        public int StartRow { get { return r1; } set { r1 = value; } }
        public int StartCol { get { return c1; } set { c1 = value; } }
        public int EndRow { get { return r2; } set { r2 = value; } }
        public int EndCol { get { return c2; } set { c2 = value; } }

        /// <summary>
        /// A shared range with no panel and negative corners, used to mean "no range". Its IsValid
        /// is always false.
        /// </summary>
        internal static CellRange Invalid = new CellRange(null, -1, -1);

        #endregion
    }
}
