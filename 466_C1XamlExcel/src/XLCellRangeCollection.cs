using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Represents almost any cell range (including all cells and 
    /// selection or merged cell range(s) for a sheet or one or more sheets in the workbook). 
    /// </summary>
    public class XLCellRangeCollection : IEnumerable
    {
        #region Fields

        object _owner;
        List<XLCellRange> _list;
        int _activeIndex;
        bool _useForSelect;

        #endregion

        #region Constructors

        /// <summary>
        /// useForSelect skips the cell population step in Insert.
        /// </summary>
        internal XLCellRangeCollection(XLSheet sheet, bool useForSelect = false)
        {
            _useForSelect = useForSelect;
            _list = new List<XLCellRange>();
            _owner = sheet;
        }
        internal XLCellRangeCollection(C1XLBook book)
        {
            _list = new List<XLCellRange>();
            _owner = book;
        }
        #endregion

        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region Object Model
        /// <summary>
        ///  Gets count of XlCellRange items.
        /// </summary>
        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        /// <summary>
        ///  Gets parent sheet for this collection.
        /// </summary>
        public XLSheet Sheet
        {
            get
            {
                if (!(_owner is XLSheet))
                {
                    return null;
                }
                return (XLSheet)_owner;
            }
        }

        /// <summary>
        /// Gets parent workbook for this collection.
        /// </summary>
        public C1XLBook Book
        {
            get
            {
                if (_owner is C1XLBook)
                {
                    return (C1XLBook)_owner;
                }
                if (!(_owner is XLSheet))
                {
                    return null;
                }
                return ((XLSheet)_owner).Book;
            }
        }

        /// <summary>
        /// Gets or sets index of active range in Selection collections
        /// or the range with hacelphone cell in Merge collection.
        /// </summary>
        public int ActiveIndex
        {
            get
            {
                // Clamped to the current count, so an empty collection still returns 0 and the
                // stored value may be out of range.
                return Math.Max(0, Math.Min(_activeIndex, Count - 1));
            }
            set
            {
                if (_activeIndex != value)
                {
                    _activeIndex = value;
                }
            }
        }

        /// <summary> 
        /// Removes all cell range(s) from Selected demension.
        /// </summary>
        public void Clear()
        {
            _list.Clear();
        }

        /// <summary> 
        /// Determines whether a range is a member of the collection.
        /// </summary>
        /// <param name="cr">The requested cell range.</param>
        /// <returns>True if a cell range is a member of the the collection; otherwise false.</returns>
        public bool Contains(XLCellRange cr)
        {
            return _list.Contains(cr);
        }
        /// <summary>
        /// Searches for the specified cell range and returns the zero-based index of the first occurrence
        /// within the collection.
        /// </summary>
        /// <param name="cr">The requested cell range element.</param>
        /// <returns>The zero-based index of the first occurrence of a cell range within the collection.</returns>
        public int IndexOf(XLCellRange cr)
        {
            return _list.IndexOf(cr);
        }

        /// <summary> 
        /// Removes the first occurrence of a specific <see cref="XLCellRange" />
        /// from the collection.
        /// </summary>
        /// <param name="cr">The cell range to remove.</param>
        public void Remove(XLCellRange cr)
        {
            _list.Remove(cr);
        }

        /// <summary> 
        /// Removes the cell range from the specific index in the collection.
        /// </summary>
        /// <param name="index">Specified index of range in the collection.</param>
        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        /// <summary>
        /// Add cell range to the collection.
        /// </summary>
        /// <param name="cr"><see cref="XLCellRange" /> requested.</param>
        /// <returns><see cref="XLCellRange" />The cell range which is added.</returns>
        public XLCellRange Add(XLCellRange cr)
        {
            return Insert(Count, cr);
        }

        /// <summary>
        /// Add cell range to the collection from the specific row, column index and configure range.
        /// </summary>
        /// <param name="rowIndex">Index of row for the new range.</param>
        /// <param name="colIndex">Index of column for the new range.</param>
        /// <param name="rowCount">Configure of row for the new range.</param>
        /// <param name="colCount">Configure of column for the new range.</param>
        /// <returns>
        /// <see cref="XLCellRange" />  The cell range which is added.
        /// </returns>
        public XLCellRange Add(int rowIndex, int colIndex, int rowCount, int colCount)
        {
            if (rowCount <= 0 || colCount <= 0)
                return null;

            XLCellRange cr = new XLCellRange(
                rowIndex, rowIndex + rowCount - 1,
                colIndex, colIndex + colCount - 1);
            // Requires the collection to have a book; a workbook-owned collection has a null Sheet
            // and gets index -1.
            int index = Book.Sheets.IndexOf(Sheet);
            cr.SheetFrom = cr.SheetTo = index;
            cr.Book = Book;
            return Add(cr);
        }

        /// <summary>
        /// Inserts a cell range to the collection at the specific position.
        /// </summary>
        /// <param name="index">Position which wants to insert range.</param>
        /// <param name="cr">item requested.</param>
        /// <returns><see cref="XLCellRange" />The cell range which is insert.</returns>
        public XLCellRange Insert(int index, XLCellRange cr)
        {
            // Empty ranges are rejected and null is returned instead of an exception.
            if (cr.IsEmpty)
            {
                return null;
            }

            if (_owner is C1XLBook)
            {
                cr.Book = (C1XLBook)_owner;
            }
            else if (_owner is XLSheet)
            {
                int sheetIndex = -1;
                C1XLBook book = ((XLSheet)_owner).Book;

                if (book != null)
                {
                    cr.Book = book;
                    sheetIndex = book.Sheets.IndexOf((XLSheet)_owner);
                }

                // Ranges in a sheet-owned collection always point at that one sheet, or -1 when
                // the sheet is detached.
                cr.SheetTo = cr.SheetFrom = sheetIndex;
            }

            // check for intersection with other ranges, 
            // remove them or clip them (only for merge cell ranges)
            if (Sheet != null && Sheet.MergedCells == this)
            {
                var intersects = new List<XLCellRange>();
                int lastIndex = Sheet.MergedCells.Count - 1;
                bool found = false;
                // Scans backwards; on very large lists with more than 65535 ranges it stops 50
                // rows above the new range once past overlapping rows.
                for (int i = lastIndex; i >= 0; i--)
                {
                    XLCellRange mergedRange = Sheet.MergedCells[i];
                    if (mergedRange.Intersects(cr))
                    {
                        found = true;
                        // A partly overlapping merged range is clipped; it is kept if at least two
                        // cells remain and removed otherwise.
                        if (!cr.Contains(mergedRange))
                        {
                            mergedRange.Clip(cr);
                            if (mergedRange.ColumnCount > 1 || mergedRange.RowCount > 1)
                            {
                                continue;
                            }
                        }
                        intersects.Add(mergedRange);
                    }
                    else if (!found && mergedRange.RowFrom <= cr.RowTo)
                    {
                        found = true;
                    }
                    else if (found && lastIndex > 65535 && cr.RowFrom - mergedRange.RowTo > 50)
                    {
                        break;
                    }
                }
                foreach (XLCellRange mergedRange in intersects)
                {
                    int removedIndex = _list.IndexOf(mergedRange);
                    if (removedIndex >= 0)
                    {
                        _list.RemoveAt(removedIndex);
                        // The insert position is moved back once per removed range that came before it.
                        if (removedIndex < index)
                        {
                            index--;
                        }
                    }
                }
            }

            // re-populate unboundes part of the added cell range
            // taking into account the current state of Styles dictionary
            if (!_useForSelect && cr.Book != null && cr.SheetFrom >= 0 && cr.SheetTo >= 0 && cr.RowCount != Book.MaxRows && cr.ColumnCount != Book.MaxColumns)
            {
                for (int i = cr.SheetFrom; i <= cr.SheetTo; i++)
                {
                    // Reading through the sheet indexer is what fills in the cell at the
                    // bottom-right corner.
                    XLCell lastCell = Book.Sheets[i][cr.RowTo, cr.ColumnTo];
                }
            }

            _list.Insert(index, cr);

            return cr;
        }

        /// <summary>
        /// Gets <see cref="XLCellRange" /> whose index is specified in the collection.
        /// </summary>
        /// <param name="index">Specified index.</param>
        /// <returns><see cref="XLCellRange" />The cell range.</returns>
        public XLCellRange this[int index]
        {
            get { return _list[index]; }
        }

        #endregion

        #region Internal Clone

        /// <summary>
        /// Ranges are cloned, with the active index and the selection flag.
        /// </summary>
        internal XLCellRangeCollection Clone(XLSheet sheet)
        {
            XLCellRangeCollection res = new XLCellRangeCollection(sheet, _useForSelect);
            foreach (XLCellRange cr in this)
            {
                res._list.Add(cr.Clone());
            }
            res._activeIndex = _activeIndex;
            return res;
        }
        #endregion

    }
}
