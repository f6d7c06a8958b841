/*
 * Presents the pivot engine's table default view to binding clients as a read-only list of
 * DataRowView that can be sorted without reordering the view itself. Rows are copied lazily into a
 * cached list. Rows added to the view are inserted into that cache at the same index, while
 * deletes and resets drop the cache so it is rebuilt from the view on next access. Sorting
 * compares one property and, when the engine reports total rows, sorts only the runs of rows
 * between them so those rows keep their positions. View changes are forwarded to ListChanged
 * subscribers, and a Reset is raised after each sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace C1.FlexPivot
{
    class C1FlexPivotDataView : IBindingList, IList, ICollection, IEnumerable, ITypedList
    {
        private C1FlexPivotEngine _fp;
        private DataView _view;
        /// <summary>
        /// Cached row order that sorting rearranges; null means it must be rebuilt from _view in
        /// the view's own order.
        /// </summary>
        private List<DataRowView> _drv;
        private PropertyDescriptor _sortProp;
        private ListSortDirection _sortDir;

        internal C1FlexPivotDataView (C1FlexPivotEngine fp)
        {
            _fp = fp;
            _view = fp.FlexPivotTable.DefaultView;
            // Subscribing here keeps the cache in step with the table for the life of this object.
            _view.ListChanged += DefaultView_ListChanged;
        }

        public event ListChangedEventHandler ListChanged;

        void DefaultView_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // When the cache is null nothing is needed, since the next rebuild picks the
                    // new row up from the view.
                    if (_drv != null)
                        _drv.Insert(e.NewIndex, _view[e.NewIndex]);
                    break;
                case ListChangedType.Reset:
                case ListChangedType.ItemDeleted:
                    // The rebuilt list follows the view's order, so the last ApplySort order is
                    // not kept even though the sort property stays set.
                    _drv = null;
                    break;
            }
            if (ListChanged != null)
                ListChanged(this, e);
        }

        private List<DataRowView> DataRowViewList
        {
            get
            {
                // Lazily fills the cache by enumerating the view, which yields rows in the view's
                // current order.
                if (_drv == null)
                {
                    _drv = new List<DataRowView>();
                    foreach (DataRowView drv in _view)
                        _drv.Add(drv);
                }
                return _drv;
            }
        }

        #region IBindingList
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        object IBindingList.AddNew()
        {
            throw new NotImplementedException();
        }

        bool IBindingList.AllowEdit
        {
            get { return false; }
        }

        bool IBindingList.AllowNew
        {
            get { return false; }
        }

        bool IBindingList.AllowRemove
        {
            get { return false; }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            _sortProp = property;
            _sortDir = direction;
            DataRowViewComparer comparer = new DataRowViewComparer(_sortProp, _sortDir);
            // Retrieve total row list
            var lockedRows = _fp.GetTotalRows();
            // Sort by the array without locked rows
            if (lockedRows != null && lockedRows.Count > 0)
            {
                // Each pass asks GetRange for the next run of non-total rows at or after start,
                // sorts just that run, then resumes after it. For six rows with totals at 2 and 5,
                // the runs are 0..1 and 3..4; starting at 5 finds no run and ends the loop.
                for (int start = 0, end = 0; GetRange(start, out start, out end, lockedRows); start = end + 1)
                {
                    DataRowViewList.Sort(start, end - start + 1, comparer);
                }
            }
            else
                DataRowViewList.Sort(comparer);
            // Let the grid know that the list needs to reset
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Skips total rows from start to find the first non-total index rs, then extends re while
        /// the following row is also non-total. Returns false when no non-total row remains at or
        /// after start.
        /// </summary>
        private bool GetRange(int start, out int rs, out int re, Dictionary<DataRow, bool> lockedRows)
        {
            var list = DataRowViewList;
            var count = list.Count;
            rs = re = start;
            while(rs < count)
            {
                if (!lockedRows.ContainsKey(list[rs].Row))
                {
                    re = rs;
                    while (re < count)
                    {
                        // The run ends at the last list element or just before the next total row.
                        if (re == count - 1 || lockedRows.ContainsKey(list[re + 1].Row))
                            return true;
                        re++;
                    }
                }
                rs++;
            }
            return false;
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotImplementedException();
        }

        bool IBindingList.IsSorted
        {
            get { return this._sortProp != null; }
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        void IBindingList.RemoveSort()
        {
            // Clearing the cache restores view order on next access; no ListChanged event is
            // raised here.
            _sortProp = null;
            _drv = null;
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return this._sortDir; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return this._sortProp; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return true; }
        }
        #endregion

        #region ITypedList
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Column descriptors come from the view, so bound columns match the table schema even
            // though rows come from the cache.
            return ((ITypedList)_view).GetItemProperties(listAccessors);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return ((ITypedList)_view).GetListName(listAccessors);
        }
        #endregion

        #region IList
        int IList.Add(object value)
        {
            throw new NotImplementedException();
        }

        void IList.Clear()
        {
            throw new NotImplementedException();
        }

        bool IList.Contains(object value)
        {
            // Values that are not DataRowView make the cast throw InvalidCastException.
            return DataRowViewList.Contains((DataRowView)value);
        }

        int IList.IndexOf(object value)
        {
            return DataRowViewList.IndexOf((DataRowView)value);
        }

        void IList.Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        void IList.Remove(object value)
        {
            throw new NotImplementedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        object IList.this[int index]
        {
            get
            {
                // Indexes the cached, possibly sorted list, not the view, so positions reflect
                // ApplySort.
                return DataRowViewList[index];
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        #region ICollection
        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        int ICollection.Count
        {
            get { return DataRowViewList.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return null; }
        }
        #endregion

        #region IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.DataRowViewList.GetEnumerator();
        }
        #endregion

        #region Helper
        class DataRowViewComparer : IComparer<DataRowView>
        {
            private PropertyDescriptor _pd;
            private ListSortDirection _dir;

            public DataRowViewComparer(PropertyDescriptor property, ListSortDirection direction)
            {
                _pd = property;
                _dir = direction;
            }

            #region IComparer<DataRowView>

            int IComparer<DataRowView>.Compare(DataRowView x, DataRowView y)
            {
                // Both values must implement IComparable and accept each other in CompareTo, or
                // the cast or comparison throws.
                var left = _pd.GetValue(x);
                var right = _pd.GetValue(y);
                // DBNull is treated as 0.0 so empty cells sort like zero: DBNull against 5.0 gives
                // 0.0.CompareTo(5.0) = -1, ascending.
                if (left == DBNull.Value) left = 0.0;
                if (right == DBNull.Value) right = 0.0;
                int result = ((IComparable)left).CompareTo(right);
                // Negating reverses the order for descending, so the DBNull against 5.0 case
                // returns 1 and the empty cell moves after 5.0.
                if (_dir != ListSortDirection.Ascending)
                    return -result;
                return result;
            }

            #endregion
        }
        #endregion
    }
}
