/*
 * Holds one worksheet column's settings: stored width, visibility, outline level, collapse state,
 * a flag and a cell format. The column is linked to its sheet through the sheet field. Width is
 * kept in rawWidth in 1/256 units of the workbook's default character width and converted on each
 * get and set, so conversion only works once the column is attached to a sheet that has a book.
 * Cells are not stored here. DuplicateWithCells gathers them from each row of the owning sheet at
 * this column's position.
 */
using System;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    class Column2 : ICloneable
    {
        internal Worksheet sheet;
        /// <summary>
        /// Width in 1/256 of the book's default character width; -1 means no explicit width, so the
        /// sheet default applies.
        /// </summary>
        internal int rawWidth;
        internal bool hidden;
        internal bool collapsed;
        internal bool flagged;
        internal SellaRex2 format;
        /// <summary>
        /// Written by ColumnCollection2.WriteColumns as the column's format index; the Format
        /// setter does not change it.
        /// </summary>
        internal int formatIndex;
        internal int outlineLevel;

        object ICloneable.Clone()
        {
            return this.Duplicate();
        }

        public Column2()
        {
            rawWidth = -1;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns a clone, or a copy, of this <see cref="Column2"/> instance.</returns>
        public Column2 Duplicate()
        {
            // MemberwiseClone is shallow, so the format reference is shared. Clearing sheet makes
            // the copy detached, which lets it pass the ownership check in
            // ColumnCollection2.InsertWithCells.
            Column2 copy = (Column2)MemberwiseClone();
            copy.sheet = null;
            return copy;
        }

        public Column2 DuplicateWithCells(out Cell2[] cells)
        {
            Column2 copy = (Column2)this.MemberwiseClone();
            List<Cell2> list = new List<Cell2>();
            
            {
                if (this.Sheet() != null)
                {
                    // Each row keeps its cells in a list indexed by column position, so the cell
                    // at this position in every row makes up the column; rows that are too short
                    // add null, which keeps the array aligned with row numbers.
                    int index = this.Sheet().Columns().IndexOf(this);
                    for (int r = 0; r < this.Sheet().Rows().Count(); r++)
                    {
                        Row2 row = this.Sheet().Rows().Item(r);
                        if (row != null && row.cells != null && index < row.cells.Count)
                        {
                            list.Add(row.cells[index]);
                        }
                        else
                        {
                            list.Add(null);
                        }
                    }
                }
            }
            cells = list.ToArray();
            copy.sheet = null;
            return copy;
        }

        public bool Visible()
        {
            return !hidden;
        }

        public void Visible(bool value)
        {
            // A zero width would keep a shown column invisible, so it falls back to the default
            // width of -1.
            if (value && rawWidth == 0)
            {
                rawWidth = -1;
            }
            hidden = !value;
        }

        public bool Flagged()
        {
            return flagged;
        }

        public void Flagged(bool value)
        {
            flagged = value;
        }

        public int Width()
        {
            if (rawWidth >= 0 && this.Workbook() != null)
            {
                // Example: rawWidth 2560 with a default char width of 7 gives 2560*7/256 = 70.
                return (int)Math.Round((double)(rawWidth * this.Workbook().DefaultCharWidth() / 256.0f), 0);
            }
            return -1;
        }

        public void Width(int value)
        {
            // Inverse of the getter: 70 with char width 7 gives round(70*256/7) = 2560. A negative
            // value, or no workbook, stores -1.
            rawWidth = value < 0 || this.Workbook() == null ? -1 : (int)Math.Round((double)(value * 256.0f / this.Workbook().DefaultCharWidth()), 0);
        }

        public SellaRex2 Format()
        {
            return format;
        }

        public void Format(SellaRex2 value)
        {
            format = value;
        }

        public Worksheet Sheet()
        {
            return sheet;
        }

        public Workbook Workbook()
        {
            if (sheet == null)
            {
                return null;
            }
            return sheet.Book();
        }

        public bool HasOutlineLevel()
        {
            return outlineLevel > 0;
        }

        public int OutlineLevel()
        {
            return outlineLevel;
        }

        public void OutlineLevel(int value)
        {
            outlineLevel = value;
        }

        public bool Collapsed()
        {
            return collapsed;
        }

        public void Collapsed(bool value)
        {
            collapsed = value;
        }
    }
}
