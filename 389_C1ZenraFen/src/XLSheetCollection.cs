// The collection of a book's sheets. Written from its callers (C1XLBook, XLSheet, the readers and
// writers): no part of the library declared it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Represents the collection of <see cref="XLSheet"/> objects of a <see cref="C1XLBook"/>.
    /// </summary>
    public class XLSheetCollection : IEnumerable
    {
        C1XLBook _book;
        List<XLSheet> _list = new List<XLSheet>();
        int _firstIndex;
        internal List<int> _selectedIndexes = new List<int>();

        internal XLSheetCollection(C1XLBook book)
        {
            _book = book;
        }

        /// <summary>Gets the number of sheets in the collection.</summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Gets the sheet at the specified index.</summary>
        public XLSheet this[int index]
        {
            get { return _list[index]; }
        }

        /// <summary>Gets the sheet with the specified name.</summary>
        public XLSheet this[string sheetName]
        {
            get
            {
                int index = IndexOf(sheetName);
                if (index < 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Strings.SheetNotFoundFmt, sheetName));
                }
                return _list[index];
            }
        }

        /// <summary>Gets or sets the index of the first sheet shown in the tab bar.</summary>
        public int FirstIndex
        {
            get { return _firstIndex; }
            set { _firstIndex = value; }
        }

        /// <summary>Gets or sets the index of the selected (active) sheet.</summary>
        public int SelectedIndex
        {
            get { return GetSelectedIndex(); }
            set
            {
                _selectedIndexes.Clear();
                AddSelected(value);
            }
        }

        /// <summary>Creates a new sheet with a new name and appends it.</summary>
        public XLSheet Add()
        {
            return Add(new XLSheet(_book));
        }

        /// <summary>Creates a new sheet with the specified name and appends it.</summary>
        public XLSheet Add(string name)
        {
            XLSheet sheet = new XLSheet(_book);
            sheet.Name = name;
            return Add(sheet);
        }

        /// <summary>Appends a sheet of this book.</summary>
        public XLSheet Add(XLSheet sheet)
        {
            return Insert(_list.Count, sheet);
        }

        /// <summary>Inserts a sheet of this book at the specified position.</summary>
        public XLSheet Insert(int index, XLSheet sheet)
        {
            if (sheet._book != null && sheet._book != _book)
            {
                throw new ArgumentException(Strings.SheetFromOtherBook);
            }
            if (_list.Contains(sheet))
            {
                throw new ArgumentException(Strings.SheetAlreadyInBook);
            }
            if (Contains(sheet.Name))
            {
                throw new ArgumentException(Strings.DuplicateSheetName);
            }
            sheet._book = _book;
            _list.Insert(index, sheet);
            for (int i = 0; i < _selectedIndexes.Count; i++)
            {
                if (_selectedIndexes[i] >= index) _selectedIndexes[i]++;
            }
            return sheet;
        }

        /// <summary>Removes a sheet from the collection.</summary>
        public void Remove(XLSheet sheet)
        {
            int index = _list.IndexOf(sheet);
            if (index >= 0) RemoveAt(index);
        }

        /// <summary>Removes the sheet at the specified index.</summary>
        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
            _selectedIndexes.Remove(index);
            for (int i = 0; i < _selectedIndexes.Count; i++)
            {
                if (_selectedIndexes[i] > index) _selectedIndexes[i]--;
            }
            if (_firstIndex > index || _firstIndex >= _list.Count) _firstIndex = Math.Max(0, _firstIndex - 1);
        }

        /// <summary>Removes all sheets.</summary>
        public void Clear()
        {
            _list.Clear();
            _selectedIndexes.Clear();
            _firstIndex = 0;
        }

        /// <summary>Gets the index of a sheet, or -1.</summary>
        public int IndexOf(XLSheet sheet)
        {
            return _list.IndexOf(sheet);
        }

        /// <summary>Gets the index of the sheet with the specified name (case-insensitive), or -1.</summary>
        public int IndexOf(string sheetName)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (string.Compare(_list[i].Name, sheetName, StringComparison.OrdinalIgnoreCase) == 0) return i;
            }
            return -1;
        }

        /// <summary>Tells whether the collection holds the sheet.</summary>
        public bool Contains(XLSheet sheet)
        {
            return _list.Contains(sheet);
        }

        /// <summary>Tells whether the collection holds a sheet with the specified name.</summary>
        public bool Contains(string sheetName)
        {
            return IndexOf(sheetName) >= 0;
        }

        /// <summary>Adds the sheet at the specified index to the selected sheets.</summary>
        public void AddSelected(int index)
        {
            if (index >= 0 && !_selectedIndexes.Contains(index)) _selectedIndexes.Add(index);
        }

        /// <summary>Adds a sheet to the selected sheets.</summary>
        public void AddSelected(XLSheet sheet)
        {
            AddSelected(IndexOf(sheet));
        }

        /// <summary>Tells whether a sheet is selected.</summary>
        public bool IsSelected(XLSheet sheet)
        {
            return _selectedIndexes.Contains(IndexOf(sheet));
        }

        /// <summary>Gets the index of the first selected sheet, or 0 when none is selected.</summary>
        public int GetSelectedIndex()
        {
            int index = -1;
            foreach (int i in _selectedIndexes)
            {
                if (i < _list.Count && (index < 0 || i < index)) index = i;
            }
            return index < 0 ? 0 : index;
        }

        internal XLSheetCollection Clone(C1XLBook book)
        {
            XLSheetCollection clone = new XLSheetCollection(book);
            foreach (XLSheet sheet in _list)
            {
                clone._list.Add(sheet.Clone(book));
            }
            clone._firstIndex = _firstIndex;
            clone._selectedIndexes.AddRange(_selectedIndexes);
            return clone;
        }

        /// <summary>Gets an enumerator over the sheets.</summary>
        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
