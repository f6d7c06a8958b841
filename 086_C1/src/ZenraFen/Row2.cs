/*
 * Holds one worksheet row's settings and, unlike Column2, the row's own cells. The cells are kept
 * in a list indexed by column position, with nulls for empty slots. A height of -1 means the sheet
 * default, and a separate customHeight flag says whether the height counts as custom. Copies go
 * through CopyToSheet, which clones each cell for the target sheet so the copy owns its own list.
 */
using System;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    class Row2 : ICloneable
    {
        internal Worksheet sheet;
        internal bool customHeight;
        internal bool hidden;
        internal bool collapsed;
        internal bool flagged;
        internal SellaRex2 format;
        /// <summary>
        /// Written to the Row record by RowCollection2.WriteRow; the Format setter does not change
        /// it.
        /// </summary>
        internal int xfIndex;
        internal int outlineLevel;
        internal List<Cell2> cells;
        /// <summary>
        /// -1 means no explicit height.
        /// </summary>
        internal int height = -1;

        object ICloneable.Clone()
        {
            return this.Duplicate();
        }

        public Row2()
        {
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns a clone, or a copy, of this <see cref="Row2"/> instance.</returns>
        public Row2 Duplicate()
        {
            // Cells are cloned against the row's current sheet before the copy is detached.
            Row2 copy = this.CopyToSheet(sheet);
            copy.sheet = null;
            return copy;
        }

        internal Row2 CopyToSheet(Worksheet target)
        {
            // MemberwiseClone is shallow and the format stays shared, so only the cell list is
            // rebuilt.
            Row2 copy = (Row2)MemberwiseClone();
            copy.sheet = target;
            if (cells != null)
            {
                copy.cells = new List<Cell2>();
                foreach (Cell2 cell in cells)
                {
                    if (cell == null)
                    {
                        // Nulls are kept so the copied cells stay at the same column positions.
                        copy.cells.Add(null);
                    }
                    else
                    {
                        Cell2 cellCopy = cell.CloneForSheet(target);
                        copy.cells.Add(cellCopy);
                    }
                }
            }
            return copy;
        }

        public bool Visible()
        {
            return !hidden;
        }

        public void Visible(bool value)
        {
            // A zero height would keep a shown row invisible, so it falls back to the default of
            // -1.
            if (value && height == 0)
            {
                height = -1;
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

        public int Height()
        {
            if (height >= 0)
            {
                return height;
            }
            return -1;
        }

        public void Height(int value)
        {
            // Any explicit height marks the row custom; a negative value resets the height to -1
            // and clears the flag.
            height = value < 0 ? -1 : value;
            customHeight = !(height == -1);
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

        public bool HasCustomHeight()
        {
            // The flag alone is not enough: it can be set through the setter or the reader with no
            // explicit height, and then this still returns false.
            return height >= 0 && customHeight;
        }

        public void HasCustomHeight(bool value)
        {
            customHeight = value;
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
