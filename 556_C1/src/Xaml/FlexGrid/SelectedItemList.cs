/*
 * Presents the data items of the grid's selected rows as an IList for two-way binding. Reads go
 * through a cached list that is built on first use from the rows currently selected. Add, Remove
 * and Clear change the grid's row selection and drop the cache, so the next read rebuilds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Implements a list which is used for two-way binding of selected rows in the 
    /// grid to a collection in the data source.
    /// </summary>
    internal class SelectedItemList : IList
    {
        BrateTra _flex;
        List<object> _list;
        public SelectedItemList(BrateTra flex)
        {
            _flex = flex;
        }
        /// <summary>
        /// Selected rows with a null DataItem are skipped, so positions in this list are not grid
        /// row indexes.
        /// </summary>
        private IList GetList()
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
        /// Selects only the first row whose data item equals value and returns that row's grid
        /// index, or -1 when no row matches.
        /// </summary>
        int IList.Add(object value)
        {
            foreach (var row in _flex.Rows)
            {
                if (object.Equals(value, row.DataItem)) // use Equals to compare value types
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
            var rng = _flex.Selection;
            // Row -1 clears the row selection while keeping the current column span.
            _flex.Select(-1, rng.Column, -1, rng.Column2, false);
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
            throw new NotSupportedException();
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
                if (object.Equals(value, row.DataItem))
                {
                    _list = null;
                    row.Selected = false;
                    return;
                }
            }
        }
        /// <summary>
        /// The index refers to the cached list. The removal goes by value, so it deselects the
        /// first grid row whose data item equals that entry.
        /// </summary>
        void IList.RemoveAt(int index)
        {
            var list = GetList();
            ((IList)this).Remove(list[index]);
        }
        object IList.this[int index]
        {
            get
            {
                return GetList()[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        void ICollection.CopyTo(Array array, int index)
        {
            ((IList)GetList()).CopyTo(array, index);
        }
        int ICollection.Count
        {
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
