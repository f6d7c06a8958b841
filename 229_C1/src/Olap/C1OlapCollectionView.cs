/*
 * Keeps a flat list of DataRowView items copied from the OLAP engine table's default view and
 * exposes it as an ICollectionView with sorting and a current position. Refresh rebuilds the list
 * from the view, sorts it, then raises a Reset notification, and it runs whenever the view or the
 * sort descriptions change. DeferRefresh raises a counter that makes Refresh a no-op until the
 * returned object is disposed. When the engine reports total rows, sorting is applied only to the
 * runs of rows between them, so those rows keep their positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.Silverlight.Data;

namespace C1.Olap
{
    // provides a collection view on top of a DataView/DataTable
    internal class C1OlapCollectionView : ICollectionView
    {
        /// <summary>
        /// Sorted snapshot of the view's rows; enumeration, SourceCollection, Contains and
        /// CurrentItem all read this list rather than the DataView.
        /// </summary>
        private System.Collections.Generic.List<DataRowView> _list = new System.Collections.Generic.List<DataRowView>();
        private C1OlapEngine _olap;
        private DataView _view;
        private SortDescriptionCollection _sdc = new SortDescriptionCollection();
        /// <summary>
        /// Index into _list; it starts at 0 and is stored as given, so it may fall outside the
        /// list.
        /// </summary>
        private int _current;
        /// <summary>
        /// Nesting depth of DeferRefresh calls; Refresh does nothing while it is above zero.
        /// </summary>
        private int _updating;

        // ** ctor
        internal C1OlapCollectionView(C1OlapEngine olap)
        {
            _olap = olap;
            _view = olap.OlapTable.DefaultView;
            // Filling the list before subscribing means the view holds rows from the start rather
            // than waiting for the first change event.
            Refresh();
            _view.CollectionChanged += _view_CollectionChanged;
            _sdc.CollectionChanged += SortDescriptors_CollectionChanged;
        }
        void _view_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }
        void SortDescriptors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        // ** IEnumerable interface
        public IEnumerable SourceCollection
        {
            get { return _list; }
        }
        public SortDescriptionCollection SortDescriptions
        {
            get { return _sdc; }
        }

        // ** ICollectionView interface
        bool ICollectionView.Contains(object item)
        {
            // A non-DataRowView item becomes null through the cast and is looked up as null.
            return _list.Contains(item as DataRowView);
        }
        public bool CanFilter { get { return false; } }
        public bool CanGroup { get { return false; } }
        public bool CanSort { get { return true; } }
        public object CurrentItem
        {
            // Out-of-range positions such as -1, or a position equal to the row count, yield null
            // instead of throwing.
            get { return _current > -1 && _current < _list.Count ? _list[_current] : null; }
        }
        public int CurrentPosition
        {
            get { return _current; }
            set
            {
                // Setting the same value raises no events; otherwise a CurrentChanging handler can
                // set Cancel to keep the old position.
                if (_current != value)
                {
                    var e = new CurrentChangingEventArgs();
                    OnCurrentChanging(e);
                    if (!e.Cancel)
                    {
                        _current = value;
                        OnCurrentChanged(EventArgs.Empty);
                    }
                }
            }
        }
        public event CurrentChangingEventHandler CurrentChanging;
        protected virtual void OnCurrentChanging(CurrentChangingEventArgs e)
        {
            if (CurrentChanging != null)
            {
                CurrentChanging(this, e);
            }
        }
        public event EventHandler CurrentChanged;
        protected virtual void OnCurrentChanged(EventArgs e)
        {
            if (CurrentChanged != null)
            {
                CurrentChanged(this, e);
            }
        }
        public bool IsCurrentAfterLast
        {
            get { return _current >= _list.Count; }
        }
        public bool IsCurrentBeforeFirst
        {
            // An empty list counts as before-first even when the position is 0.
            get { return _current < 0 || _list.Count == 0; }
        }
        public bool MoveCurrentTo(object item)
        {
            throw new NotImplementedException();
        }
        public bool MoveCurrentToFirst()
        {
            CurrentPosition = 0;
            return true;
        }
        public bool MoveCurrentToLast()
        {
            // On an empty list this sets the position to -1.
            CurrentPosition = _list.Count - 1;
            return true;
        }
        public bool MoveCurrentToNext()
        {
            CurrentPosition++;
            return true;
        }
        public bool MoveCurrentToPosition(int position)
        {
            CurrentPosition = position;
            return true;
        }
        public bool MoveCurrentToPrevious()
        {
            CurrentPosition--;
            return true;
        }
        public bool IsEmpty
        {
            get { return _list == null || _list.Count == 0; }
        }
        public void Refresh()
        {
            if (_updating <= 0)
            {
                _list.Clear();
                // Rows are copied in the view's own order, and the stable part of the order is
                // then decided by ApplySort.
                foreach (DataRowView rv in _view)
                {
                    _list.Add(rv);
                }
                ApplySort();
                if (CollectionChanged != null)
                {
                    // Only a Reset is ever raised, since the whole list is rebuilt on each
                    // refresh.
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }
        public IDisposable DeferRefresh()
        {
            _updating++;
            // With nested calls the counter goes 0→1→2; the first dispose brings it to 1 and
            // Refresh is still skipped, and the second brings it to 0 and refreshes once.
            return new HoldRefresh(this);
        }
        class HoldRefresh : IDisposable
        {
            C1OlapCollectionView _view;
            public HoldRefresh(C1OlapCollectionView view)
            {
                _view = view;
            }
            public void Dispose()
            {
                _view.RestoreRefresh();
            }
        }
        private void RestoreRefresh()
        {
            // The decrement must come before Refresh, or the pending refresh would still be
            // blocked.
            _updating--;
            Refresh();
        }

        // ** ICollectionView that we don't support
        Predicate<object> ICollectionView.Filter
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        ObservableCollection<GroupDescription> ICollectionView.GroupDescriptions
        {
            get { throw new NotImplementedException(); }
        }
        ReadOnlyObservableCollection<object> ICollectionView.Groups
        {
            get { return null; }
        }
        System.Globalization.CultureInfo ICollectionView.Culture
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        // ** implementation
        void ApplySort()
        {
            // sort _list in place
            if (_sdc.Count > 0 && _list.Count > 0)
            {
                // Property lookups use the runtime type of the first row, so every row is read
                // through that type's properties.
                var comparer = new DataRowViewComparer(_sdc, _list[0].GetType());
                var lockedRows = _olap.GetTotalRows();
                if (lockedRows != null && lockedRows.Count > 0)
                {
                    int rs, re;
                    // Each pass sorts one run of unlocked rows and resumes after it; for rows [a,
                    // T, b, c, T2, d] with T and T2 locked, it sorts 0..0, then 2..3, then 5..5,
                    // and stops when GetRange finds nothing more.
                    for (int st = 0; GetRange(st, out rs, out re, lockedRows); st = re + 1)
                    {
                        _list.Sort(rs, re - rs + 1, comparer);
                    }
                }
                else
                {
                    _list.Sort(comparer);
                }
            }
        }
        /// <summary>
        /// Scans from start for the first row not in lockedRows, then extends re while the next row
        /// is also unlocked; it returns false when no unlocked row remains at or after start.
        /// </summary>
        bool GetRange(int start, out int rs, out int re, Dictionary<DataRow, bool> lockedRows)
        {
            int count = _list.Count;
            rs = re = start;
            while (rs < count)
            {
                if (!lockedRows.ContainsKey(_list[rs].GetRow()))
                {
                    re = rs;
                    while (re < count)
                    {
                        // The run ends at the last row or just before the next locked row.
                        if (re == count-1 || lockedRows.ContainsKey(_list[re + 1].GetRow()))
                        {
                            return true;
                        }
                        re++;
                    }
                }
                rs++;
            }
            return false;
        }
        private class DataRowViewComparer : IComparer<DataRowView>
        {
            /// <summary>
            /// One entry per sort key, in the order of the sort descriptions.
            /// </summary>
            List<ComparerInfo> _lci = new System.Collections.Generic.List<ComparerInfo>();

            public DataRowViewComparer(SortDescriptionCollection sdc, Type itemType)
            {
                foreach (SortDescription sd in sdc)
                {
                    ComparerInfo ci = new ComparerInfo();
                    // Sort descriptions naming a property that the row type lacks are dropped from
                    // the comparer.
                    ci.PropertyInfo = itemType.GetProperty(sd.PropertyName);
                    if (ci.PropertyInfo != null)
                    {
                        ci.Direction = sd.Direction;
                        _lci.Add(ci);
                    }
                }
            }

            int IComparer<DataRowView>.Compare(DataRowView x, DataRowView y)
            {
                // Keys are tried in order, and the first one that gives a non-zero result decides.
                foreach (var ci in _lci)
                {
                    var vx = ci.PropertyInfo.GetValue(x, null);
                    var vy = ci.PropertyInfo.GetValue(y, null);
                    // Null and DBNull are compared as 0.0, so missing values sort together with
                    // zero. Against a value of another type, a missing value sorts first.
                    bool nx = vx == System.DBNull.Value || vx == null;
                    bool ny = vy == System.DBNull.Value || vy == null;
                    if (nx)
                    {
                        vx = 0.0;
                    }
                    if (ny)
                    {
                        vy = 0.0;
                    }
                    // When the types differ and x is not missing, x sorts after y whatever y
                    // holds.
                    int c = vx.GetType() == vy.GetType() ? ((IComparable)vx).CompareTo(vy) : (nx ? -1 : 1);
                    if (c != 0)
                    {
                        // Descending order is produced by negating the ascending result.
                        return ci.Direction == ListSortDirection.Ascending ? c : -c;
                    }
                }
                return 0;
            }

            private struct ComparerInfo
            {
                public PropertyInfo PropertyInfo;
                public ListSortDirection Direction;
            }
        }
        #region INotifyCollectionChanged Members

        /// <summary>
        /// Raised only by Refresh, with a Reset action.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion
    }
}
