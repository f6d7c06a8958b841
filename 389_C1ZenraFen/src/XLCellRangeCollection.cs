// The merged or selected ranges of a sheet. Written from its callers (XLSheet, XLCellRange,
// C1XLBook, the readers and writers); part 015_C1 holds an older internal copy of this class whose
// constructor and members no longer fit them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    /// <summary>
    /// Represents a collection of <see cref="XLCellRange"/> objects of a sheet: its merged cells or
    /// its selection.
    /// </summary>
    public class XLCellRangeCollection : IEnumerable
    {
        XLSheet _sheet;
        bool _selection;
        List<XLCellRange> _list = new List<XLCellRange>();
        int _activeIndex;

        internal XLCellRangeCollection(XLSheet sheet, bool selection)
        {
            _sheet = sheet;
            _selection = selection;
        }

        /// <summary>Gets the sheet the ranges belong to.</summary>
        public XLSheet Sheet
        {
            get { return _sheet; }
        }

        /// <summary>Gets the number of ranges.</summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Gets the range at the specified index.</summary>
        public XLCellRange this[int index]
        {
            get { return _list[index]; }
        }

        /// <summary>Gets or sets the index of the active range of a selection.</summary>
        public int ActiveIndex
        {
            get { return _activeIndex; }
            set { _activeIndex = value; }
        }

        /// <summary>Adds a range.</summary>
        public XLCellRange Add(XLCellRange range)
        {
            _list.Add(range);
            return range;
        }

        /// <summary>Adds a range given by its first cell and size.</summary>
        public XLCellRange Add(int rowIndex, int colIndex, int rowCount, int colCount)
        {
            return Add(new XLCellRange(_sheet, rowIndex, rowIndex + rowCount - 1, colIndex, colIndex + colCount - 1));
        }

        /// <summary>Removes a range.</summary>
        public void Remove(XLCellRange range)
        {
            int index = IndexOf(range);
            if (index >= 0) RemoveAt(index);
        }

        /// <summary>Removes the range at the specified index.</summary>
        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
            if (_selection && _activeIndex >= _list.Count) _activeIndex = Math.Max(0, _list.Count - 1);
        }

        /// <summary>Removes all ranges.</summary>
        public void Clear()
        {
            _list.Clear();
            _activeIndex = 0;
        }

        /// <summary>Gets the index of a range with the same cells, or -1.</summary>
        public int IndexOf(XLCellRange range)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                XLCellRange r = _list[i];
                if (r == range || (r.RowFrom == range.RowFrom && r.RowTo == range.RowTo &&
                    r.ColumnFrom == range.ColumnFrom && r.ColumnTo == range.ColumnTo))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Tells whether the collection holds a range with the same cells.</summary>
        public bool Contains(XLCellRange range)
        {
            return IndexOf(range) >= 0;
        }

        internal XLCellRangeCollection Clone(XLSheet sheet)
        {
            XLCellRangeCollection clone = new XLCellRangeCollection(sheet, _selection);
            foreach (XLCellRange range in _list)
            {
                clone._list.Add(range.Clone(sheet.Book));
            }
            clone._activeIndex = _activeIndex;
            return clone;
        }

        /// <summary>Gets an enumerator over the ranges.</summary>
        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
