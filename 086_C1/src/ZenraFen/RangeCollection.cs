/*
 * Keeps an ordered list of cell ranges owned by either a worksheet or a workbook, and gives each
 * inserted range that owner's workbook and, for a sheet owner, the sheet's index. Add and
 * CreateRange both go through Insert. When the collection is its sheet's Merges list, Insert trims
 * existing ranges the new one partly overlaps and removes those it fully encloses before placing
 * it. CloneForSheet copies detached ranges straight into a new list and skips that processing.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace C1.ZenraFen
{
    internal class RangeCollection : IEnumerable
    {
        /// <summary>
        /// Either a Worksheet or a Workbook, depending on which constructor was used. The Worksheet
        /// and Workbook properties derive from it.
        /// </summary>
        private object owner;
        private List<CellRange4> items;
        private int activeIndex;

        internal RangeCollection(Worksheet sheet)
        {
            this.items = new List<CellRange4>();
            this.owner = sheet;
        }

        internal RangeCollection(Workbook book)
        {
            this.items = new List<CellRange4>();
            this.owner = book;
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        #endregion

        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public Worksheet Worksheet
        {
            get
            {
                if (!(this.owner is Worksheet))
                {
                    return null;
                }
                return (Worksheet)this.owner;
            }
        }

        public Workbook Workbook
        {
            get
            {
                if (!(this.owner is Workbook))
                {
                    if (!(this.owner is Worksheet))
                    {
                        return null;
                    }
                    return ((Worksheet)this.owner).Book;
                }
                return (Workbook)this.owner;
            }
        }

        public int ActiveIndex
        {
            get
            {
                // The getter clamps into the current list. With Count 3 and a stored 7 it returns
                // 2, and an empty list gives 0. The setter stores the value unclamped.
                return Math.Max(0, Math.Min(this.activeIndex, this.Count - 1));
            }
            set
            {
                if (this.activeIndex != value)
                {
                    this.activeIndex = value;
                }
            }
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public bool Contains(CellRange4 range)
        {
            return this.items.Contains(range);
        }

        public int IndexOf(CellRange4 range)
        {
            return this.items.IndexOf(range);
        }

        public void Remove(CellRange4 range)
        {
            this.items.Remove(range);
        }

        public void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public CellRange4 Add(CellRange4 range)
        {
            return this.Insert(this.Count, range);
        }

        public CellRange4 this[int index]
        {
            get
            {
                return this.items[index];
            }
        }

        public CellRange4 CreateRange(int row, int col, int rowCount, int colCount)
        {
            // A zero or negative size returns null and adds nothing. For row 2 and rowCount 3 the
            // range covers rows 2 through 4.
            if ((rowCount <= 0) || (colCount <= 0))
            {
                return null;
            }
            CellRange4 range = new CellRange4(row, (row + rowCount) - 1, col, (col + colCount) - 1);
            int sheetIndex = this.Workbook.Sheets.IndexOf(this.Worksheet);
            range.FirstSheet = range.LastSheet = sheetIndex;
            range.Workbook = this.Workbook;
            return this.Add(range);
        }

        public CellRange4 Insert(int index, CellRange4 range)
        {
            // An empty range is not added, and null is returned.
            if (range.IsEmpty)
            {
                return null;
            }
            if ((this.Worksheet != null) && (this.Worksheet.Merges == this))
            {
                List<CellRange4> list = new List<CellRange4>();
                for (int i = 0; i < this.Worksheet.Merges.Count; i++)
                {
                    CellRange4 existing = this.Worksheet.Merges[i];
                    // Ranges the new one only partly covers are trimmed in place. Fully enclosed
                    // ones are collected and removed after the scan, so the loop over Merges runs
                    // on an unchanged list.
                    if (existing.Overlaps(range))
                    {
                        if (!range.Encloses(existing))
                        {
                            existing.ExcludeRange(range);
                        }
                        else
                        {
                            list.Add(existing);
                        }
                    }
                }
                foreach (CellRange4 enclosed in list)
                {
                    int removedIndex = this.items.IndexOf(enclosed);
                    if (removedIndex >= 0)
                    {
                        this.items.RemoveAt(removedIndex);
                        // The insertion index moves back once per removed entry that came before it.
                        if (removedIndex < index)
                        {
                            index--;
                        }
                    }
                }
            }
            if (this.owner is Workbook)
            {
                range.Workbook = (Workbook)this.owner;
            }
            else if (this.owner is Worksheet)
            {
                int sheetIndex = -1;
                Workbook book = ((Worksheet)this.owner).Book;
                if (book != null)
                {
                    range.Workbook = book;
                    sheetIndex = book.Sheets.IndexOf((Worksheet)this.owner);
                }
                // A sheet that has no workbook gives both sheet indexes -1.
                range.LastSheet = range.FirstSheet = sheetIndex;
            }
            this.items.Insert(index, range);
            return range;
        }

        internal RangeCollection CloneForSheet(Worksheet sheet)
        {
            // Each range is cloned detached and added directly, so the owner stamping and merge
            // trimming in Insert do not run for the copies.
            RangeCollection clone = new RangeCollection(sheet);
            foreach (CellRange4 range in this)
            {
                clone.items.Add(range.CloneDetached());
            }
            return clone;
        }
    }
}
