/*
 * Keeps a workbook's ordered worksheets together with the active and first visible tab indexes.
 * Every addition goes through Insert, which rejects three cases: a sheet still listed by another
 * workbook, a sheet already present, and a name already used (compared case-insensitively). It
 * then sets the sheet's OwnerWorkbook. Removals run Detach before the sheet leaves the list, and
 * each change ends with ValidateIndices, which pulls both indexes back into range.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    [System.Reflection.DefaultMember("Item")]
    internal class SheetCollection : IEnumerable
    {
        private Workbook workbook;
        private List<Worksheet> sheets;
        private int activeIndex;
        private int firstVisibleIndex;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return sheets.GetEnumerator();
        }

        internal SheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
            sheets = new List<Worksheet>();
            firstVisibleIndex = 0;
        }

        public Workbook Workbook()
        {
            return workbook;
        }

        public int Count()
        {
            return sheets.Count;
        }

        public Worksheet AddNew()
        {
            return this.InsertNew(this.Count());
        }

        public Worksheet Add(Worksheet sheet)
        {
            return this.Insert(this.Count(), sheet);
        }

        public Worksheet InsertNew(int index)
        {
            return this.Insert(index, new Worksheet(this.Workbook()));
        }

        public bool Contains(Worksheet sheet)
        {
            return sheets.Contains(sheet);
        }

        public bool ContainsName(string name)
        {
            return this.IndexOfName(name) >= 0;
        }

        public int IndexOf(Worksheet sheet)
        {
            return sheets.IndexOf(sheet);
        }

        public void Remove(Worksheet sheet)
        {
            // Detach runs first, while the sheet is still in the list.
            this.Detach(sheet);
            sheets.Remove(sheet);
            this.ValidateIndices();
        }

        public void RemoveAt(int index)
        {
            this.Detach(sheets[index]);
            sheets.RemoveAt(index);
            this.ValidateIndices();
        }

        public void Clear()
        {
            foreach (Worksheet sheet in sheets)
            {
                this.Detach(sheet);
            }
            sheets.Clear();
            this.ValidateIndices();
        }

        public Worksheet AddNamed(String name)
        {
            // The name is set before Add, so the duplicate-name check in Insert tests it.
            Worksheet sheet = new Worksheet(this.workbook);
            sheet.Name(name);
            return this.Add(sheet);
        }

        public void RemoveByName(string name)
        {
            int index = this.IndexOfName(name);
            
            {
                if (index < 0)
                {
                    String message = Strings.SheetNotFoundFmt;
                    throw new System.IndexOutOfRangeException(string.Format(message, name));
                }
                this.RemoveAt(index);
                this.ValidateIndices();
            }
        }

        public Worksheet Insert(int index, Worksheet sheet)
        {
            // A sheet from another workbook is rejected only while that workbook still lists it.
            if (!object.ReferenceEquals(sheet.Book(), this.Workbook()) && sheet.Book() != null && sheet.Book().Sheets().Contains(sheet))
            {
                String fromOtherBook = Strings.SheetFromOtherBook;
                throw new System.ArgumentException(fromOtherBook);
            }
            if (this.Contains(sheet))
            {
                String alreadyInBook = Strings.SheetAlreadyInBook;
                throw new System.ArgumentException(alreadyInBook);
            }
            // The name goes through IndexOfName, so "Data" and "DATA" clash.
            if (this.ContainsName(sheet.Name()))
            {
                String duplicateName = Strings.DuplicateSheetName;
                throw new System.ArgumentException(duplicateName);
            }
            sheet.OwnerWorkbook = this.Workbook();
            sheets.Insert(index, sheet);
            this.ValidateIndices();
            return sheet;
        }

        public int IndexOfName(string name)
        {
            foreach (Worksheet sheet in sheets)
            {
                // The comparison is invariant-culture and case-insensitive, and the first match
                // wins.
                if (string.Compare(sheet.Name(), name, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return sheets.IndexOf(sheet);
                }
            }
            return -1;
        }

        public int ActiveIndex()
        {
            return activeIndex;
        }

        public void ActiveIndex(int value)
        {
            // Setting either index runs ValidateIndices, which can also reset firstVisibleIndex.
            activeIndex = value;
            this.ValidateIndices();
        }

        public int FirstVisibleIndex()
        {
            return firstVisibleIndex;
        }

        public void FirstVisibleIndex(int value)
        {
            firstVisibleIndex = value;
            this.ValidateIndices();
        }

        public Worksheet Item(int index)
        {
            // Unlike the row and column collections, index access never creates sheets; an
            // out-of-range index throws from the list.
            return sheets[index];
        }

        public Worksheet Item(string name)
        {
            int index = this.IndexOfName(name);
            
            {
                if (index < 0)
                {
                    String message = Strings.SheetNotFoundFmt;
                    throw new System.IndexOutOfRangeException(string.Format(message, name));
                }
                return sheets[index];
            }
        }

        internal SheetCollection CloneForWorkbook(Workbook target)
        {
            SheetCollection copy = new SheetCollection(target);
            for (int i = 0; i < this.Count(); i++)
            {
                // Sheets are added directly, and the clone's indices are validated only once,
                // after all sheets are added.
                Worksheet sheet = this.Item(i).CloneFor(target);
                copy.sheets.Add(sheet);
            }
            copy.activeIndex = this.ActiveIndex();
            copy.firstVisibleIndex = this.FirstVisibleIndex();
            copy.ValidateIndices();
            return copy;
        }

        private void Detach(Worksheet sheet)
        {
            // Does nothing for a null sheet or one whose Book is null.
            if (sheet == null || sheet.Book() == null)
            {
                return;
            }
            int i = 0;
            // Each defined name is asked about the removed sheet through OnSheetRemoved. When it
            // returns true the name is removed and i stays put, since the next name moves into
            // slot i.
            while (i < sheet.Book().DefinedNames().b())
            {
                NamedRange name = sheet.Book().DefinedNames().a(i);
                if (name.OnSheetRemoved(sheet))
                {
                    sheet.Book().DefinedNames().b(name);
                }
                else
                {
                    i++;
                }
            }
            sheet.Book().Selection.a(sheet, -1);
        }

        private void ValidateIndices()
        {
            // Clamps activeIndex into 0..Count-1. In an empty collection an index of 0 becomes -1,
            // while -1 becomes 0.
            if (this.activeIndex < 0)
            {
                activeIndex = 0;
            }
            else if (this.activeIndex > this.Count() - 1)
            {
                activeIndex = this.Count() - 1;
            }
            // firstVisibleIndex is kept only between activeIndex and the last sheet. For example,
            // with 3 sheets, active 2 and first visible 1, it resets to 0.
            if (this.firstVisibleIndex < this.activeIndex || this.firstVisibleIndex > this.Count() - 1)
            {
                firstVisibleIndex = 0;
            }
        }
    }
}
