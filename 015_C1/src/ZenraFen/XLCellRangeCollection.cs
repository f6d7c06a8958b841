/*
 * Keeps an ordered list of cell ranges tied to one sheet, which may be null. Insert, which both
 * Add overloads end in, drops empty ranges. When this list is the sheet's MergedCells, Insert
 * refuses a range that overlaps an existing one without covering it, and removes existing ranges
 * the new one covers, so merged ranges added this way do not overlap. Clone copies each range into
 * a new collection for the given sheet.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    #region ** XLCellRangeCollection

    internal class XLCellRangeCollection : ICollection
    {
        XLSheet _sheet;
        ArrayList _list;

        /// <summary>
        /// With a null sheet, Insert skips the merged-cell checks.
        /// </summary>
        internal XLCellRangeCollection(XLSheet sheet)
        {
            _list = new ArrayList();
            _sheet = sheet;
        }

        #region ** ICollection

        int ICollection.Count 
        { 
            get { return _list.Count; } 
        }

        bool ICollection.IsSynchronized 
        { 
            get { return _list.IsSynchronized; } 
        }

        object ICollection.SyncRoot 
        { 
            get { return _list.SyncRoot; } 
        }

        void ICollection.CopyTo(Array array, int index)
        {
            _list.CopyTo(array, index);
        }

        /// <summary>
        /// Clone walks the list through this enumerator in its foreach.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() 
        {
            return _list.GetEnumerator();
        }
        #endregion

        #region ** properties

        public int Count 
        { 
            get { return _list.Count; } 
        }

        #endregion

        #region ** methods

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(XLCellRange cr)
        {
            return _list.Contains(cr);
        }

        public int IndexOf(XLCellRange cr)
        {
            return _list.IndexOf(cr);
        }

        public void Remove(XLCellRange cr)
        {
            _list.Remove(cr);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        /// <summary>
        /// Appends through Insert, so the same empty and overlap checks apply and the result may be
        /// null.
        /// </summary>
        public XLCellRange Add(XLCellRange cr)
        {
            return Insert(Count, cr);
        }
        #endregion
        
        #region ** indexer

        public XLCellRange this[int index]
        {
            get { return (XLCellRange)_list[index]; }
        }

        #endregion

        #region ** object model

        public XLSheet Sheet
        {
            get { return _sheet; }
        }

        /// <summary>
        /// Turns a start and counts into inclusive bounds: (2, 3, 4, 1) gives rows 2..5 and column
        /// 3 only. A count of zero or less returns null and adds nothing.
        /// </summary>
        public XLCellRange Add(int rowIndex, int colIndex, int rowCount, int colCount)
        {
            if (rowCount <= 0 || colCount <= 0)
            {
                return null;
            }

            return Add(new XLCellRange(rowIndex, rowIndex + rowCount - 1, colIndex, colIndex + colCount - 1));
        }

        public XLCellRange Insert(int index, XLCellRange cr)
        {
            // Only ranges built without Adjust, such as the default one, are empty here; they are
            // not stored.
            if (cr.IsEmpty)
            {
                return null;
            }

            // Reference comparison: the overlap rules apply only when this very collection is the
            // sheet's merged-cell list.
            if ((Sheet != null) && (Sheet.MergedCells == this))
            {
                for (int i = 0; i < Sheet.MergedCells.Count; i++)
                {
                    XLCellRange merged = Sheet.MergedCells[i];
                    if (merged.Intersects(cr))
                    {
                        // A partial overlap rejects cr; entries removed on earlier passes of this
                        // loop stay removed.
                        if (!cr.Contains(merged))
                        {
                            return null;
                        }
                        _list.RemoveAt(i);
                        // Removing an entry before the insert position shifts later entries down:
                        // with index 3 and entry 1 removed, cr goes in at 2. The i-- revisits the
                        // slot that now holds the next entry.
                        if (i < index)
                        {
                            index--;
                        }
                        i--;
                    }
                }
            }

            _list.Insert(index, cr);

            return cr;
        }

        #endregion

        #region ** cloneable
        /// <summary>
        /// Each range is cloned, so later edits to one collection's ranges leave the other alone;
        /// copies go straight into the list, without Insert's checks.
        /// </summary>
        internal XLCellRangeCollection Clone(XLSheet sheet)
        {
            XLCellRangeCollection clone = new XLCellRangeCollection(sheet);

            foreach (XLCellRange cr in this)
            {
                clone._list.Add(cr.Clone());
            }

            return clone;
        }
        #endregion
    }

    #endregion
}
