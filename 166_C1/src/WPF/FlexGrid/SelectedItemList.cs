/*
 * Presents the data items of the grid's selected rows as a non-generic IList. Reads go through a
 * list that is built lazily from Rows.Selected in that order, skipping rows without a DataItem.
 * Add, Remove and Clear change selection on the grid and drop the cached list so the next read
 * rebuilds it. Within this class only those three members drop the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.FlexGrid
{
    internal class SelectedItemList : IList, ICollection, IEnumerable
    {
        BrateTra _flex;
        /// <summary>
        /// A null list means it must be rebuilt from the grid's selection.
        /// </summary>
        List<object> _list;

        public SelectedItemList(BrateTra flex)
        {
            _flex = flex;
        }

        IList GetList()
        {
            if (_list == null)
            {
                _list = new List<object>();
                foreach (var row in _flex.Rows.Selected)
                {
                    if (row.DataItem != null)
                    {
                        _list.Add(row.DataItem);
                    }
                }
            }
            return _list;
        }

        /// <summary>
        /// Selects the first row whose DataItem equals value and returns that row's grid index, not
        /// a position in this list; with no such row, it returns -1 and nothing changes.
        /// </summary>
        int IList.Add(object value)
        {
            foreach (var row in _flex.Rows)
            {
                if (Object.Equals(value, row.DataItem))
                {
                    _list = null;
                    row.Selected = true;
                    return row.Index;
                }
            }
            return -1;
        }

        void IList.Clear()
        {
            CellRange sel = _flex.Selection;
            _flex.Select(-1, sel.Column, -1, sel.Column2, false);
            // The cache is dropped so the next read reflects the new selection.
            _list = null;
        }

        bool IList.Contains(object value)
        {
            return GetList().Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return GetList().IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        bool IList.IsFixedSize
        {
            get { return true; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        void IList.Remove(object value)
        {
            foreach (var row in _flex.Rows)
            {
                if (Object.Equals(value, row.DataItem))
                {
                    _list = null;
                    row.Selected = false;
                    break;
                }
            }
        }

        void IList.RemoveAt(int index)
        {
            // index is a position in the selected-item list; Remove then deselects the first grid
            // row holding an equal item.
            var list = GetList();
            ((IList)this).Remove(list[index]);
        }

        object IList.this[int index]
        {
            get
            {
                var list = GetList();
                return list[index];
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            GetList().CopyTo(array, index);
        }

        int ICollection.Count
        {
            // Count builds the list first if it is stale.
            get { return GetList().Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return GetList().IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return GetList().SyncRoot; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetList().GetEnumerator();
        }
    }
}
